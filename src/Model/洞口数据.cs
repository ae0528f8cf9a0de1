/*
 * One opening of a slab, written to Openings: its shape, its diameter in millimetres (0 for a
 * rectangle) and its centre in millimetres.
 */
using Autodesk.Revit.DB;

namespace ExportFloorData.Model
{
    public class 洞口数据
    {
        public string Id { get; set; }
        public string ShapeStr { get; set; }
        public double Diameter { get; set; }
        public XYZ RefeXYZ { get; set; }
    }
}
