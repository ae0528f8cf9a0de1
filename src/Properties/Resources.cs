/*
 * The add-in's embedded images. btn_export4 is the ribbon button's icon, a blank placeholder.
 */
using System.Drawing;

namespace ExportFloorData.Properties
{
    internal static class Resources
    {
        internal static Icon btn_export4
        {
            get { return new Icon(typeof(Resources).Assembly.GetManifestResourceStream("ExportFloorData.Properties.btn_export4.ico")); }
        }
    }
}
