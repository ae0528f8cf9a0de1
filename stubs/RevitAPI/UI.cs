// A stand-in for Revit's API (Autodesk.Revit.UI): the host's ribbon, command data and dialogs.
// The ribbon only keeps what the add-in adds to it; TaskDialog writes to standard output.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    public enum Result { Succeeded = 0, Failed = 1 }

    public interface IExternalApplication
    {
        Result OnStartup(UIControlledApplication application);
        Result OnShutdown(UIControlledApplication application);
    }

    public interface IExternalCommand
    {
        Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements);
    }

    public class UIDocument
    {
        public Document Document { get; set; }
    }

    public class UIApplication
    {
        public UIDocument ActiveUIDocument { get; set; }
    }

    public class ExternalCommandData
    {
        public UIApplication Application { get; set; }
    }

    public class RibbonItemData
    {
        public string Name { get; set; }
        public string Text { get; set; }
        public string ToolTip { get; set; }
    }

    public class PushButtonData : RibbonItemData
    {
        public PushButtonData(string name, string text, string assemblyName, string className)
        {
            Name = name;
            Text = text;
            AssemblyName = assemblyName;
            ClassName = className;
        }

        public string AssemblyName { get; set; }
        public string ClassName { get; set; }
        public System.Windows.Media.ImageSource Image { get; set; }
        public System.Windows.Media.ImageSource LargeImage { get; set; }
    }

    public class RibbonPanel
    {
        public string Name { get; set; }
        public List<RibbonItemData> Items { get; } = new List<RibbonItemData>();
        /// <summary>
        /// Returns nothing here, whereas Revit's RibbonPanel.AddItem returns the ribbon item it
        /// creates.
        /// </summary>
        public void AddItem(RibbonItemData item) => Items.Add(item);
    }

    public class UIControlledApplication
    {
        private readonly Dictionary<string, List<RibbonPanel>> tabs = new Dictionary<string, List<RibbonPanel>>();

        /// <summary>Throws when the tab exists already, as the host does.</summary>
        public void CreateRibbonTab(string tabName) => tabs.Add(tabName, new List<RibbonPanel>());

        public List<RibbonPanel> GetRibbonPanels(string tabName) => tabs[tabName].ToList();

        public RibbonPanel CreateRibbonPanel(string tabName, string panelName)
        {
            RibbonPanel panel = new RibbonPanel { Name = panelName };
            tabs[tabName].Add(panel);
            return panel;
        }
    }

    public static class TaskDialog
    {
        public static void Show(string title, string mainInstruction) => Console.WriteLine(title + ": " + mainInstruction);
    }
}
