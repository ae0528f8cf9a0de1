/*
 * One embedded part of a slab, written to PreBurieds: its type and its location in millimetres.
 */
using Autodesk.Revit.DB;

namespace ExportFloorData.Model
{
    public class 预埋件数据
    {
        public string Id { get; set; }
        public string Type { get; set; }
        public XYZ RefeXYZ { get; set; }
    }
}
