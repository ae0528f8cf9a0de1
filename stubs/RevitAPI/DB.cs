// A stand-in for Revit's API (Autodesk.Revit.DB): a document holds its elements in a plain list
// that a test fills; only the members that the add-in calls are here.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class ElementId
    {
        public ElementId(int id) { IntegerValue = id; }
        public int IntegerValue { get; }
        public override bool Equals(object obj) => obj is ElementId other && other.IntegerValue == IntegerValue;
        public override int GetHashCode() => IntegerValue;
        public override string ToString() => IntegerValue.ToString();
        public static bool operator ==(ElementId a, ElementId b) => Equals(a, b);
        public static bool operator !=(ElementId a, ElementId b) => !Equals(a, b);
    }

    public class XYZ
    {
        public XYZ(double x, double y, double z) { X = x; Y = y; Z = z; }
        public double X { get; }
        public double Y { get; }
        public double Z { get; }
        public override string ToString() => "(" + X + ", " + Y + ", " + Z + ")";
    }

    public class BoundingBoxXYZ
    {
        public XYZ Min { get; set; }
        public XYZ Max { get; set; }
    }

    public class Parameter
    {
        public string StringValue { get; set; }
        public double DoubleValue { get; set; }
        public string AsString() => StringValue;
        public double AsDouble() => DoubleValue;
    }

    public class Location
    {
    }

    public class LocationPoint : Location
    {
        public XYZ Point { get; set; }
    }

    public class Element
    {
        public ElementId Id { get; set; }
        public string Name { get; set; }
        public string UniqueId { get; set; }
        public Location Location { get; set; }
        public BoundingBoxXYZ BoundingBox { get; set; }
        public Dictionary<string, Parameter> Parameters { get; } = new Dictionary<string, Parameter>();

        public Parameter LookupParameter(string name) => Parameters.TryGetValue(name, out var p) ? p : null;

        /// <summary>The same box in every view.</summary>
        public BoundingBoxXYZ get_BoundingBox(View view) => BoundingBox;
    }

    public class ProjectInfo : Element
    {
    }

    public class Level : Element
    {
    }

    public class View : Element
    {
        public Level GenLevel { get; set; }
        /// <summary>The elements that this view shows.</summary>
        public List<Element> ShownElements { get; } = new List<Element>();
    }

    public class Floor : Element
    {
    }

    public class Curve
    {
    }

    public class Arc : Curve
    {
        public XYZ Center { get; set; }
        public double Radius { get; set; }
    }

    public class CurveArray : List<Curve>
    {
    }

    public class Opening : Element
    {
        public Element Host { get; set; }
        public bool IsRectBoundary { get; set; }
        public IList<XYZ> BoundaryRect { get; set; }
        public CurveArray BoundaryCurves { get; set; }
    }

    public class FamilySymbol : Element
    {
        public string FamilyName { get; set; }
    }

    public class FamilyInstance : Element
    {
        public Element Host { get; set; }
        public FamilySymbol Symbol { get; set; }
    }

    public class Document
    {
        public string Title { get; set; }
        public ProjectInfo ProjectInformation { get; set; }
        public View ActiveView { get; set; }
        public List<Element> Elements { get; } = new List<Element>();
    }

    public class ElementSet
    {
    }

    /// <summary>Keeps the document's elements, or only those that one view shows.</summary>
    public class FilteredElementCollector
    {
        private IEnumerable<Element> elements;

        public FilteredElementCollector(Document document) { elements = document.Elements; }

        public FilteredElementCollector(Document document, ElementId viewId)
        {
            View view = document.Elements.OfType<View>().First(v => v.Id == viewId);
            elements = document.Elements.Where(view.ShownElements.Contains);
        }

        /// <summary>Keeps the elements of exactly this class, not of its subclasses.</summary>
        public FilteredElementCollector OfClass(Type type)
        {
            elements = elements.Where(e => e.GetType() == type);
            return this;
        }

        public IList<Element> ToElements() => elements.ToList();
    }

    public enum DisplayUnitType { DUT_MILLIMETERS }

    /// <summary>
    /// The unit argument is ignored, and this stub always multiplies by 304.8. Revit's
    /// ConvertFromInternalUnits converts to whichever unit is passed.
    /// </summary>
    public static class UnitUtils
    {
        /// <summary>Revit keeps lengths in feet; one foot is 304.8 mm.</summary>
        public static double ConvertFromInternalUnits(double value, DisplayUnitType unit) => value * 304.8;
    }
}

namespace Autodesk.Revit.DB.Structure
{
    public class Rebar : Element
    {
        public ElementId HostId { get; set; }
        public ElementId GetHostId() => HostId;
    }
}
