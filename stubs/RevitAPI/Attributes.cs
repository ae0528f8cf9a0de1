// A stand-in for Revit's API (Autodesk.Revit.Attributes): the attributes that mark an add-in's
// commands and applications. Revit reads them; here they only carry their value.
using System;

namespace Autodesk.Revit.Attributes
{
    public enum TransactionMode { Manual }

    public enum RegenerationOption { Manual }

    [AttributeUsage(AttributeTargets.Class)]
    public class TransactionAttribute : Attribute
    {
        public TransactionAttribute(TransactionMode mode) { Mode = mode; }
        public TransactionMode Mode { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class RegenerationAttribute : Attribute
    {
        public RegenerationAttribute(RegenerationOption option) { Option = option; }
        public RegenerationOption Option { get; }
    }
}

namespace Autodesk.Revit.ApplicationServices
{
    /// <summary>The Revit session; the add-in imports its namespace and calls none of it.</summary>
    public class Application
    {
    }
}
