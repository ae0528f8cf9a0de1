/*
 * The ribbon button's command. Execute shows the MySQL settings window, then 导出数据 collects the
 * precast slabs that the active view shows, with their openings, embedded parts, bottom rebar and
 * truss rebar, and writes them with one project row through MySQLHelper. 导出数据 touches no WPF
 * type, so the export runs without the window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using ExportFloorData;
using ExportFloorData.Model;
using ExportFloorData.RevitUtil;

namespace dragon.rvt.checking.Data
{
    /// <summary>
    /// Manual transaction mode means Revit opens no transaction for this command, and the command
    /// starts none itself because the export only reads the model.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class ExportFloorDataCommand : IExternalCommand
    {
        /// <summary>
        /// The settings window's result is ignored, so the export runs whether the user saves or
        /// cancels. Any exception, from the window or from any step of the export, is caught, shown
        /// in a dialog, copied into message and turned into Result.Failed.
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            try
            {
                Document doc = commandData.Application.ActiveUIDocument.Document;
                // Cancel closes the window without saving, so the stored settings are used.
                new ServerSettingForm().ShowDialog();
                导出数据(doc, doc.ActiveView);
                TaskDialog.Show("提示", "导出完成。");
                return Result.Succeeded;
            }
            catch (Exception e)
            {
                message = e.Message;
                TaskDialog.Show("提示", e.Message);
                return Result.Failed;
            }
        }

        /// <summary>
        /// All openings, family instances and rebars of the whole document are collected once, then
        /// filtered per slab by host. Children therefore need not be visible themselves; only their
        /// slab must be shown in the view. Every row is gathered before anything is written, so a
        /// read that throws (for example a missing length parameter) leaves the database untouched.
        /// </summary>
        public void 导出数据(Document doc, View view)
        {
            List<Opening> openings = FilterUtil.FilterType(doc, typeof(Opening)).Cast<Opening>().ToList();
            List<FamilyInstance> instances = FilterUtil.FilterType(doc, typeof(FamilyInstance)).Cast<FamilyInstance>().ToList();
            List<Rebar> rebars = FilterUtil.FilterType(doc, typeof(Rebar)).Cast<Rebar>().ToList();

            List<预制板数据> floorDatas = new List<预制板数据>();
            List<底板配筋数据> rebarDatas = new List<底板配筋数据>();
            List<桁架钢筋数据> trussDatas = new List<桁架钢筋数据>();
            // Only slabs that the view shows are taken. A slab that is hidden in this view is
            // skipped together with all of its openings, parts, rebar and trusses.
            foreach (Element floor in FilterUtil.FilterType(doc, typeof(Floor), view))
            {
                string floorId = floor.Id.ToString();
                // The family instances that the slab hosts: trusses (family name with "桁架") or embedded parts.
                ILookup<bool, FamilyInstance> hosted = instances.Where(i => i.Host?.Id == floor.Id).ToLookup(i => i.Symbol.FamilyName.Contains("桁架"));
                // Length is the larger of the X and Y extents and width the smaller, so a slab
                // gives the same row whichever way it lies. Example: a 5 × 10 ft box gives Length
                // 3048 and Width 1524, and a Z extent of 0.25 ft gives Height 76.2.
                BoundingBoxXYZ box = floor.get_BoundingBox(null);
                double dx = box.Max.X - box.Min.X;
                double dy = box.Max.Y - box.Min.Y;
                floorDatas.Add(new 预制板数据
                {
                    Id = floorId,
                    FloorLength = UnitsConvertor.ConvertFeetToMM(Math.Max(dx, dy)),
                    FloorWidth = UnitsConvertor.ConvertFeetToMM(Math.Min(dx, dy)),
                    FloorHeight = UnitsConvertor.ConvertFeetToMM(box.Max.Z - box.Min.Z),
                    No = floor.LookupParameter("编号")?.AsString(),
                    OpeningDatas = openings.Where(o => o.Host?.Id == floor.Id).Select(读取洞口).ToList(),
                    PreBuriedDatas = hosted[false].Select(i => new 预埋件数据 { Id = i.Id.ToString(), Type = i.Name, RefeXYZ = UnitsConvertor.ConvertFromXYZ(((LocationPoint)i.Location).Point) })
                        .ToList()
                });
                // Bottom rebar is matched to the slab through its host id. Each matching bar
                // becomes one row that carries this slab's id.
                rebarDatas.AddRange(rebars.Where(r => r.GetHostId() == floor.Id).Select(r => 读取底板配筋(r, floorId)));
                // A lookup yields an empty sequence for a missing key, so a slab without trusses
                // adds no truss rows. Trusses are grouped by type name, so two A80 instances give
                // one row with a count of 2.
                trussDatas.AddRange(hosted[true].GroupBy(i => i.Symbol.Name).Select(g => 读取桁架钢筋(g.Key, g.ToList(), floorId)));
            }

            // The project row is written first. Every table is keyed by the project information's
            // UniqueId. FloorText is the view's level name, or an empty string when the view has
            // no level.
            MySQLHelper helper = new MySQLHelper();
            string projectId = doc.ProjectInformation.UniqueId;
            helper.写入项目信息(projectId, doc.Title, view.GenLevel?.Name ?? "");
            helper.写入预制板数据(floorDatas, projectId);
            helper.写入底板配筋数据(rebarDatas, projectId);
            helper.写入桁架钢筋数据(trussDatas, projectId);
            helper.DisposeCon();
        }

        /// <summary>
        /// A rectangle's centre is the midpoint of its two BoundaryRect corners, and its Diameter
        /// stays 0. Example: corners (1,0,0) and (3,2,0) give (2,1,0) ft, which is (609.6, 304.8,
        /// 0) mm. Any other boundary uses its first arc: radius 0.5 ft gives diameter 304.8 mm. A
        /// boundary with no arc makes First throw, which aborts the whole export.
        /// </summary>
        private static 洞口数据 读取洞口(Opening opening)
        {
            洞口数据 data = new 洞口数据 { Id = opening.Id.ToString() };
            if (opening.IsRectBoundary)
            {
                XYZ a = opening.BoundaryRect[0];
                XYZ b = opening.BoundaryRect[1];
                data.ShapeStr = "矩形";
                data.RefeXYZ = UnitsConvertor.ConvertFromXYZ(new XYZ((a.X + b.X) / 2, (a.Y + b.Y) / 2, (a.Z + b.Z) / 2));
            }
            else
            {
                Arc arc = opening.BoundaryCurves.OfType<Arc>().First();
                data.ShapeStr = "圆形";
                data.Diameter = UnitsConvertor.ConvertFeetToMM(arc.Radius * 2);
                data.RefeXYZ = UnitsConvertor.ConvertFromXYZ(arc.Center);
            }
            return data;
        }

        /// <summary>
        /// The string parameters may be absent and then give null. The three numeric parameters
        /// must exist, or the whole export stops. Both lengths are converted from feet to
        /// millimetres, while 总重 is stored as read. Example: 1 ft and 4 ft become 304.8 and 1219.2,
        /// and 12.5 stays 12.5.
        /// </summary>
        private static 底板配筋数据 读取底板配筋(Rebar rebar, string floorId)
        {
            return new 底板配筋数据
            {
                编号 = rebar.LookupParameter("编号")?.AsString(),
                规格 = rebar.LookupParameter("规格")?.AsString(),
                实例参数 = rebar.LookupParameter("实例参数")?.AsString(),
                钢筋类型 = rebar.LookupParameter("钢筋类型")?.AsString(),
                单根长 = UnitsConvertor.ConvertFeetToMM(rebar.LookupParameter("单根长").AsDouble()),
                总长 = UnitsConvertor.ConvertFeetToMM(rebar.LookupParameter("总长").AsDouble()),
                总重 = rebar.LookupParameter("总重").AsDouble(),
                板ID = floorId
            };
        }

        /// <summary>
        /// Per-piece length and weight are read from the first instance of the group only, so every
        /// instance of one type is taken to share them. Totals are the count times these values.
        /// Example: two pieces of 2 ft (609.6 mm) and 3.5 give 1219.2 and 7.
        /// </summary>
        private static 桁架钢筋数据 读取桁架钢筋(string typeName, List<FamilyInstance> trusses, string floorId)
        {
            double 单根长度 = UnitsConvertor.ConvertFeetToMM(trusses[0].LookupParameter("单根长度").AsDouble());
            double 单根重 = trusses[0].LookupParameter("单根重").AsDouble();
            return new 桁架钢筋数据
            {
                规格 = typeName,
                道数 = trusses.Count,
                单根长度 = 单根长度,
                单根重 = 单根重,
                总长 = trusses.Count * 单根长度,
                总重 = trusses.Count * 单根重,
                板ID = floorId
            };
        }
    }
}
