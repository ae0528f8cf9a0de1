/*
 * These tests run the export and MySQLHelper against a real MySQL test database, using documents
 * built from stub elements. xunit makes a new instance for each test, and the constructor points
 * the settings at the test database and drops the add-in's tables. The first test builds three
 * slabs, shows two of them in the view, and checks every table's rows. The second test writes
 * values too long for the database, to check which writers skip a refused row and which ones
 * throw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using dragon.rvt.checking.Data;
using ExportFloorData.Model;
using ExportFloorData.RevitUtil;
using MySql.Data.MySqlClient;
using Xunit;

namespace ExportFloorData.Tests
{
    public class ExportFloorDataCommandTests
    {
        /// <summary>
        /// Runs before each test, so every test starts with no rows left from another test.
        /// </summary>
        public ExportFloorDataCommandTests() => 测试数据库.准备();

        /// <summary>
        /// The box starts at the origin, so x and y are the slab's extents in feet. Height is
        /// always 0.25 ft, which is 76.2 mm.
        /// </summary>
        private static Floor 板(int id, string no, double x, double y) => new Floor
        {
            Id = new ElementId(id),
            BoundingBox = new BoundingBoxXYZ { Min = new XYZ(0, 0, 0), Max = new XYZ(x, y, 0.25) },
            Parameters = { ["编号"] = new Parameter { StringValue = no } }
        };

        /// <summary>
        /// Every instance sits at (4, 8, 0.25) ft and carries a per-piece length of 2 ft and a
        /// weight of 3.5. These give the expected coordinates and truss totals.
        /// </summary>
        private static FamilyInstance 族实例(int id, Element host, string typeName, string familyName) => new FamilyInstance
        {
            Id = new ElementId(id), Name = typeName, Host = host,
            Symbol = new FamilySymbol { Name = typeName, FamilyName = familyName },
            Location = new LocationPoint { Point = new XYZ(4, 8, 0.25) },
            Parameters = { ["单根长度"] = new Parameter { DoubleValue = 2 }, ["单根重"] = new Parameter { DoubleValue = 3.5 } }
        };

        private static Rebar 钢筋(int id, Element host) => new Rebar
        {
            Id = new ElementId(id), HostId = host.Id,
            Parameters =
            {
                ["编号"] = new Parameter { StringValue = "B1-1" }, ["规格"] = new Parameter { StringValue = "HRB400" },
                ["实例参数"] = new Parameter { StringValue = "C8@200" }, ["钢筋类型"] = new Parameter { StringValue = "底筋" },
                ["单根长"] = new Parameter { DoubleValue = 1 }, ["总长"] = new Parameter { DoubleValue = 4 },
                ["总重"] = new Parameter { DoubleValue = 12.5 }
            }
        };

        [Fact]
        public void 导出数据_writes_the_slabs_that_the_view_shows_with_their_children()
        {
            // The slab hidden from the view hosts truss 503 and rebar 402, and neither may appear
            // in the output. The 2 × 1 ft slab checks that Length takes the larger extent.
            Floor shown = 板(101, "B1", 5, 10), small = 板(102, "B2", 2, 1), hidden = 板(103, "B3", 4, 4);
            var level = new Level { Id = new ElementId(1), Name = "F1" };
            var view = new View { Id = new ElementId(2), GenLevel = level, ShownElements = { shown, small } };
            string projectId = Guid.NewGuid().ToString();
            var doc = new Document { Title = "测试项目", ActiveView = view, ProjectInformation = new ProjectInfo { UniqueId = projectId } };
            // The view must be among the document's elements, since the stub's view-scoped
            // collector looks it up there.
            doc.Elements.AddRange(new Element[]
            {
                level, view, shown, small, hidden,
                new Opening { Id = new ElementId(201), Host = shown, BoundaryCurves = new CurveArray { new Arc { Center = new XYZ(2, 4, 0), Radius = 0.5 } } },
                new Opening { Id = new ElementId(202), Host = shown, IsRectBoundary = true, BoundaryRect = new List<XYZ> { new XYZ(1, 0, 0), new XYZ(3, 2, 0) } },
                族实例(301, shown, "吊钉", "预埋吊钉"), 族实例(501, shown, "A80", "桁架钢筋"), 族实例(502, shown, "A80", "桁架钢筋"),
                族实例(503, hidden, "A80", "桁架钢筋"), 钢筋(401, shown), 钢筋(402, hidden)
            });

            new ExportFloorDataCommand().导出数据(doc, doc.ActiveView);

            Assert.Equal(new[] { $"{projectId}|测试项目|F1" }, 测试数据库.查询("SELECT ProjectId, ProjectName, FloorText FROM RevitProjects"));
            // Slab 102 is 2 × 1 ft, giving 609.6 and 304.8 mm.
            Assert.Equal(new[] { $"101|3048|1524|76.2|B1|{projectId}", $"102|609.6|304.8|76.2|B2|{projectId}" },
                测试数据库.查询("SELECT ElementId, Length, Width, Height, FloorNo, ProjectId FROM PrecastFloors ORDER BY Id"));
            Assert.Equal(new[] { "201|圆形|304.8|(609.6, 1219.2, 0)|101", "202|矩形|0|(609.6, 304.8, 0)|101" },
                测试数据库.查询("SELECT ElementId, Shape, Diameter, Coordinate, FloorId FROM Openings ORDER BY Id"));
            // Only the instance whose family name lacks "桁架" is an embedded part. Its point (4, 8,
            // 0.25) ft becomes (1219.2, 2438.4, 76.2) mm.
            Assert.Equal(new[] { "301|吊钉|(1219.2, 2438.4, 76.2)|101" }, 测试数据库.查询("SELECT ElementId, Type, Coordinate, FloorId FROM PreBurieds"));
            Assert.Equal(new[] { $"B1-1|HRB400|C8@200|底筋|304.8|1219.2|12.5|101|{projectId}" },
                测试数据库.查询("SELECT No, Specs, InstanceParameters, RebarType, SingleLength, TotalLength, TotalWeight, FloorId, ProjectId FROM FloorRebars"));
            // Trusses 501 and 502 merge into one A80 row with a count of 2. Truss 503 is dropped
            // with its hidden slab.
            Assert.Equal(new[] { $"A80|2|609.6|3.5|1219.2|7|101|{projectId}" },
                测试数据库.查询("SELECT Specs, LanesCount, SingleLength, SingleWeight, TotalLength, TotalWeight, FloorId, ProjectId FROM TrussRebars"));
        }

        [Fact]
        public void A_refused_rebar_row_is_skipped_and_a_refused_slab_or_project_row_throws_and_frees_the_connection()
        {
            // A 51-character 编号 is refused by the database. The rebar writer skips that row and
            // goes on, so only B2-1 is stored.
            var helper = new MySQLHelper();
            helper.写入底板配筋数据(new List<底板配筋数据>
            {
                new 底板配筋数据 { 编号 = new string('长', 51), 板ID = "1" },
                new 底板配筋数据 { 编号 = "B2-1", 板ID = "2" }
            }, "p");
            Assert.Equal(new[] { "B2-1|2" }, 测试数据库.查询("SELECT No, FloorId FROM FloorRebars"));

            // A refused project row or slab row throws instead. The slab table stays empty even
            // though the second slab is valid.
            Assert.Throws<MySqlException>(() => helper.写入项目信息("p", new string('长', 51), "F1"));
            Assert.Throws<MySqlException>(() => helper.写入预制板数据(new List<预制板数据>
            {
                new 预制板数据 { Id = new string('1', 256), No = "B1" },
                new 预制板数据 { Id = "2", No = "B2" }
            }, "p"));
            Assert.Empty(测试数据库.查询("SELECT * FROM PrecastFloors"));
            // The same helper still writes after both throws, which shows the connection was
            // freed.
            helper.写入桁架钢筋数据(new List<桁架钢筋数据> { new 桁架钢筋数据 { 规格 = "A80", 板ID = "2" } }, "p");
            Assert.Equal(new[] { "A80|2" }, 测试数据库.查询("SELECT Specs, FloorId FROM TrussRebars"));
        }
    }
}
