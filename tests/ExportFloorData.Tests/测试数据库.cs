// Points MySettings at the test database that .ci/run creates, and reads rows back from it.
using System.Collections.Generic;
using System.Linq;
using ExportFloorData;
using MySql.Data.MySqlClient;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ExportFloorData.Tests
{
    internal static class 测试数据库
    {
        internal const string Host = "localhost", Database = "exportfloordata_test", User = "exportfloor", Password = "exportfloor";

        /// <summary>Points the settings at the test database and empties the add-in's tables.</summary>
        internal static void 准备()
        {
            MySettings.Default.MySqlHost = Host;
            MySettings.Default.MySqlDB = Database;
            MySettings.Default.MySqlName = User;
            MySettings.Default.MySqlPwd = Password;
            查询("DROP TABLE IF EXISTS RevitProjects, PrecastFloors, Openings, PreBurieds, FloorRebars, TrussRebars");
        }

        /// <summary>The rows of a query, each as its column values joined by "|".</summary>
        internal static List<string> 查询(string sql)
        {
            using (var con = new MySqlConnection($"Host={Host};Database={Database};Username={User};Password={Password}"))
            using (var cmd = new MySqlCommand(sql, con))
            {
                con.Open();
                var rows = new List<string>();
                using (var reader = cmd.ExecuteReader())
                    while (reader.Read())
                        rows.Add(string.Join("|", Enumerable.Range(0, reader.FieldCount).Select(i => reader.GetValue(i))));
                return rows;
            }
        }
    }
}
