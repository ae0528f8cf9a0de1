/*
 * Collects every element of one exact Revit class from a document, optionally limited to the
 * elements visible in a given view.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using ExportFloorData.Model;
using Autodesk.Revit.UI;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
namespace ExportFloorData.RevitUtil
{
    public class FilterUtil
    {
        public static IEnumerable<Element> FilterType(Document revitDoc, Type filterType, View view = null)
        {
            var col = new FilteredElementCollector(revitDoc);
            // When a view is given, the collector is rebuilt on that view's Id, so only elements
            // visible in that view are returned.
            if (view != null)
                col = new FilteredElementCollector(revitDoc, view.Id);
            col.OfClass(filterType);
            return col.ToElements();
        }
    }
}
