/*
 * Converts Revit internal lengths, which are in feet, to millimetres, either as single values or
 * per coordinate of a point; 1 foot becomes 304.8 mm.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.ApplicationServices;
using Document = Autodesk.Revit.DB.Document;

namespace ExportFloorData.RevitUtil
{
    public class UnitsConvertor
    {
        public static double ConvertFeetToMM(double value)
        {
            return UnitUtils.ConvertFromInternalUnits(value, DisplayUnitType.DUT_MILLIMETERS);
        }

        public static XYZ ConvertFromXYZ(XYZ xYZ)
        {
            // Each axis is converted separately, so (1, 0, 2) ft becomes (304.8, 0, 609.6) mm.
            return new XYZ(ConvertFeetToMM(xYZ.X), ConvertFeetToMM(xYZ.Y), ConvertFeetToMM(xYZ.Z));
        }

    }
}
