/*
 * Makes the add-in's own folder a place the runtime looks for assemblies it cannot find, then
 * builds the ribbon UI when Revit starts. The constructor attaches ResolveAssembly before any
 * startup work. OnStartup then records the add-in DLL path, makes sure the tab and panel exist,
 * and adds one push button bound to ExportFloorDataCommand. That path must be stored before
 * InitCommands runs, because the button data reads it to find the command's assembly.
 */
using System;
using System.Linq;
using System.IO;
using System.Reflection;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using dragon.rvt.checking.Data;
using ExportFloorData.Properties;

namespace ExportFloorData.App
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class StartupApp : IExternalApplication
    {
        /// <summary>
        /// Holds the full path of the add-in DLL file rather than a folder, as built by
        /// GetAssemblyPath, and is passed to PushButtonData as the assembly path.
        /// </summary>
        public static string AssemblyPath;
        private string tabName = "mellavan数据中台";
        private string panelName = "预制叠合板";//第一列
        private string btnName_ExportFloorData = "导出叠合板mellavan数据";
        public StartupApp()
        {
            // Both events use the same handler, so reflection-only loads and normal loads both
            // look in the add-in folder; a reflection-only load gets a reflection-only assembly.
            AppDomain.CurrentDomain.ReflectionOnlyAssemblyResolve += (sender, args) => ResolveAssembly(sender, args, true);
            AppDomain.CurrentDomain.AssemblyResolve += (sender, args) => ResolveAssembly(sender, args, false);
        }
        public Result OnShutdown(UIControlledApplication application)
        {
            return Result.Succeeded;
        }
        public Result OnStartup(UIControlledApplication application)
        {
            //创建选项卡
            //创建面板
            //创建按钮
            //绑定指令
            //当前目录
            AssemblyPath = GetAssemblyPath();
            // The tab has to exist before a panel can be looked up or created under tabName.
            InitRibbonTab(application);
            RibbonPanel floorPanel = CreateFloorPanel(application);

            if (floorPanel != null) //创建面板-预制叠合板面板
            {
                try
                {

                    //预制叠合板面板
                    InitCommands(application, floorPanel);//绑定导出指令
                    
                }
                catch (Exception e)
                {
                    TaskDialog.Show("提示",e.Message);
                    // Rethrowing after the dialog lets the failure leave OnStartup instead of
                    // returning Succeeded with a half-built panel.
                    throw;
                }
            }

            return Result.Succeeded;
        }

        private void InitRibbonTab(UIControlledApplication application)
        {
            // Any failure, such as a tab with this name already existing, is ignored so startup
            // can go on to reuse the tab.
            try
            {
                application.CreateRibbonTab(tabName);
            }
            catch
            {
                // ignored
            }
        }
        private RibbonPanel CreateFloorPanel(UIControlledApplication application)
        {
            // Reuses a panel of the same name on this tab, so running startup again does not add a
            // duplicate panel.
            RibbonPanel panel =
                application.GetRibbonPanels(tabName).FirstOrDefault(x => x.Name == panelName);
            if (panel == null)
            {
                panel = application.CreateRibbonPanel(tabName, panelName);
            }
            return panel;
        }
        /// <summary>
        /// 绑定导出指令
        /// </summary>
        /// <param name="application"></param>
        /// <param name="panel"></param>
        private void InitCommands(UIControlledApplication application, RibbonPanel panel)
        {
            if (panel != null)
            {
                //预制叠合板面板
                PushButtonData exportButtonData = new PushButtonData("levelComponentMng2",
                      btnName_ExportFloorData,
                    AssemblyPath,
                    typeof(ExportFloorDataCommand).FullName)
                {
                    Image = ConvertToImageSource(Resources.btn_export4),
                    LargeImage = ConvertToImageSource(Resources.btn_export4),
                    ToolTip = "导出预制板数据。"
                };
                // The command class is named through typeof(...).FullName, so the button stays
                // bound to ExportFloorDataCommand if that class is renamed.
                panel.AddItem(exportButtonData);
            }
            
        }
        

        public static System.Windows.Media.ImageSource ConvertToImageSource(System.Drawing.Icon iconResource)
        {
            // Writes the icon into a memory stream so that WPF's ImageSourceConverter can decode
            // it into an image the ribbon accepts.
            MemoryStream ms = new MemoryStream();
            iconResource.Save(ms);
            System.Windows.Media.ImageSourceConverter converter = new System.Windows.Media.ImageSourceConverter();
            return (System.Windows.Media.ImageSource)converter.ConvertFrom(ms);
        }

        public static string GetAssemblyPath()
        {
            string assemblyFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            // The file name is fixed, so the returned path points at this assembly only while the
            // DLL keeps that name.
            return Path.Combine(assemblyFolder, "ExportFloorData2016.dll");
        }

        private Assembly ResolveAssembly(object sender, ResolveEventArgs args, bool reflectionOnly)
        {
            Assembly execAssembly = Assembly.GetExecutingAssembly();
            string assemblyFolder = Path.GetDirectoryName(execAssembly.Location);
            string[] parts = args.Name.Split(',');
            string name = parts[0];
            string fileName = name + ".dll";
            string fileres = string.Empty;
            if (name.EndsWith(".resources")) //判断是位资源文件 
            {
                // When a resources name has no Culture part, fileres stays empty and the
                // File.Exists check makes the method return null.
                string culture = string.Empty;
                if (parts.Length > 1)
                {
                    for (int i = 1; i < parts.Length; i++)
                    {
                        string part = parts[i];
                        if (part.Contains('='))
                        {
                            string[] vals = part.Split('=');
                            if (vals.Length == 2 && vals[0].Trim() == "Culture")
                            {
                                culture = vals[1].Trim();
                                string path = Path.Combine(assemblyFolder, culture);
                                fileres = Path.Combine(path, fileName);
                                break;
                            }
                        }
                    }
                }
            }
            else
            {
                fileres = Path.Combine(assemblyFolder, fileName);
            }
            if (!string.IsNullOrEmpty(name) && File.Exists(fileres))
            {
                return reflectionOnly ? Assembly.ReflectionOnlyLoadFrom(fileres) : Assembly.LoadFrom(fileres);
            }
            // Returning null leaves the load as unresolved and falls back to the runtime's normal
            // failure handling.
            return null;
        }

    }
}
