/*
 * Writes exported slab, rebar, opening, embedded-part and project rows to MySQL, creating each
 * table with CREATE TABLE IF NOT EXISTS before inserting. All writers share one connection built
 * from the stored settings at construction. 写入预制板数据 opens it, inserts each slab and then calls
 * 写入洞口数据 and 写入预埋件数据 with that slab's Id; those two reuse the open connection and never open or
 * close it themselves. Every value passes through AddParameters and is stored as text, because all
 * data columns are VARCHAR.
 */
using MySql.Data.MySqlClient;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Diagnostics;
using System.Windows.Forms;
using ExportFloorData.Model;

namespace ExportFloorData.RevitUtil
{
    public class MySQLHelper
    {
        private string hostName;
        private string databaseName;
        private string userName;
        private string password;
        private string tableName_Sensordata;
        /// <summary>
        /// Every writer shares this single connection. Each writer except the opening and
        /// embedded-part ones opens it at the start and closes it at the end, so one writer must
        /// finish before the next one starts.
        /// </summary>
        MySqlConnection con = null;

        public MySQLHelper()
        {
            hostName = MySettings.Default.MySqlHost;
            databaseName = MySettings.Default.MySqlDB;
            userName = MySettings.Default.MySqlName;
            password = MySettings.Default.MySqlPwd;
            // The settings are read only once, here, so values saved later in the settings window
            // take effect only for a new instance.
            con = new MySqlConnection(string.Format("Host ={0};Database={1};Username={2};Password={3}", hostName, databaseName, userName, password));
        }

        private static void AddParameters(MySqlCommand cmd, params object[] values)
        {
            for (int i = 0; i < values.Length; i++)
            {
                cmd.Parameters.AddWithValue("@p" + i, Convert.ToString(values[i]));
            }
        }

        public void 写入预制板数据(List<预制板数据> datas,string projectId)
        {
            // Id is an auto-increment surrogate key. ElementId holds the slab's Id, and the same
            // Id is written as FloorId into the Openings and PreBurieds rows.
            string mysqlStr = " CREATE TABLE If Not Exists`PrecastFloors` (`Id` int(11) NOT NULL AUTO_INCREMENT,`ElementId` VARCHAR(255) NOT NULL,`Length` VARCHAR(32) NOT NULL,`Width` VARCHAR(32) NOT NULL,`Height` VARCHAR(32) NOT NULL,`FloorNo` VARCHAR(255) NOT NULL,`ProjectId` VARCHAR(255) NOT NULL,PRIMARY KEY(`Id`));";

            using (MySqlCommand cmd = new MySqlCommand(mysqlStr, con))
            {
                // The connection is opened here and kept open through the loop because the nested
                // opening and embedded-part writers depend on it.
                con.Open();
                try
                {
                    cmd.ExecuteNonQuery();

                    // Unlike the other writers, this loop does not catch a failed slab insert. The
                    // exception propagates out of the method, and the remaining slabs are skipped;
                    // the connection is still closed, so later writers can open it again.
                    foreach (预制板数据 tdata in datas)
                    {
                        string insertSql = "insert into PrecastFloors (ElementId,Length,Width,Height,FloorNo,ProjectId)  values (@p0,@p1,@p2,@p3,@p4,@p5)";
                        MySqlCommand cmdi = new MySqlCommand(insertSql, con);
                        AddParameters(cmdi, tdata.Id, tdata.FloorLength, tdata.FloorWidth, tdata.FloorHeight, tdata.No, projectId);
                        cmdi.ExecuteNonQuery();

                        // Each slab's children are written right after the slab itself, so they carry
                        // the Id just inserted. For example, a slab with three openings produces three
                        // Openings rows with that Id as FloorId.
                        写入洞口数据(tdata.OpeningDatas, tdata.Id);
                        写入预埋件数据(tdata.PreBuriedDatas, tdata.Id);
                    }
                }
                finally
                {
                    con.Close();
                }
            }
        }

        public void 写入底板配筋数据(List<底板配筋数据> datas, string projectId)
        {
            string mysqlStr = " CREATE TABLE If Not Exists`FloorRebars` (`Id` int(11) NOT NULL AUTO_INCREMENT,`No` VARCHAR(50) NOT NULL,`Specs` VARCHAR(32) NOT NULL,`InstanceParameters` VARCHAR(80) NOT NULL,`RebarType` VARCHAR(50) NOT NULL,`SingleLength` VARCHAR(32) NOT NULL,`TotalLength` VARCHAR(32) NOT NULL,`TotalWeight` VARCHAR(32) NOT NULL,`FloorId` VARCHAR(255) NOT NULL,`ProjectId` VARCHAR(255) NOT NULL,PRIMARY KEY(`Id`));";

            using (MySqlCommand cmd = new MySqlCommand(mysqlStr, con))
            {
                con.Open();
                cmd.ExecuteNonQuery();

                // Each row is inserted separately. A failing row is written to the debug output
                // and skipped, so the remaining rows are still stored.
                foreach (底板配筋数据 tdata in datas)
                {
                   try
                   {
                        string insertSql = "insert into FloorRebars (No,Specs,InstanceParameters,RebarType,SingleLength,TotalLength,TotalWeight,FloorId,ProjectId)  values (@p0,@p1,@p2,@p3,@p4,@p5,@p6,@p7,@p8)";
                        MySqlCommand cmdi = new MySqlCommand(insertSql, con);
                        // 板ID links each rebar row to its slab through the FloorId column.
                        AddParameters(cmdi, tdata.编号, tdata.规格, tdata.实例参数, tdata.钢筋类型, tdata.单根长, tdata.总长, tdata.总重, tdata.板ID, projectId);
                        cmdi.ExecuteNonQuery();
                   }
                   catch(Exception e)
                   {
                       Debug.WriteLine(e.Message);
                   }
                }

                con.Close();
            }
        }

        public void 写入桁架钢筋数据(List<桁架钢筋数据> datas, string projectId)
        {
            string mysqlStr = " CREATE TABLE If Not Exists`TrussRebars` (`Id` int(11) NOT NULL AUTO_INCREMENT,`Specs` VARCHAR(50) NOT NULL,`LanesCount` VARCHAR(32) NOT NULL,`SingleLength` VARCHAR(32) NOT NULL,`SingleWeight` VARCHAR(32) NOT NULL,`TotalLength` VARCHAR(32) NOT NULL,`TotalWeight` VARCHAR(32) NOT NULL,`FloorId` VARCHAR(255) NOT NULL,`ProjectId` VARCHAR(255) NOT NULL,PRIMARY KEY(`Id`));";

            using (MySqlCommand cmd = new MySqlCommand(mysqlStr, con))
            {
                con.Open();
                cmd.ExecuteNonQuery();

                foreach (桁架钢筋数据 tdata in datas)
                {
                    try
                    {
                        string insertSql = "insert into TrussRebars (Specs,LanesCount,SingleLength,SingleWeight,TotalLength,TotalWeight,FloorId,ProjectId)  values (@p0,@p1,@p2,@p3,@p4,@p5,@p6,@p7)";
                        MySqlCommand cmdi = new MySqlCommand(insertSql, con);
                        // The argument order follows the column list: 规格 goes to Specs, 道数 to
                        // LanesCount, and so on, with ProjectId last.
                        AddParameters(cmdi, tdata.规格, tdata.道数, tdata.单根长度, tdata.单根重, tdata.总长, tdata.总重, tdata.板ID, projectId);
                        cmdi.ExecuteNonQuery();
                    }
                    catch (Exception e)
                    {
                        Debug.WriteLine(e.Message);
                    }
                }

                con.Close();
            }
        }

        public void 写入洞口数据(List<洞口数据> datas, string floorId)
        {
            string mysqlStr = " CREATE TABLE If Not Exists`Openings` (`Id` int(11) NOT NULL AUTO_INCREMENT,`ElementId` VARCHAR(255) NOT NULL,`Shape` VARCHAR(32) NOT NULL,`Diameter` VARCHAR(32) NOT NULL,`Coordinate` VARCHAR(50) NOT NULL,`FloorId` VARCHAR(255) NOT NULL,PRIMARY KEY(`Id`));";

            using (MySqlCommand cmd = new MySqlCommand(mysqlStr, con))
            {
                // This command runs on the connection the caller already opened. Called on its own
                // while the connection is closed, ExecuteNonQuery throws.
                cmd.ExecuteNonQuery();

                foreach (洞口数据 tdata in datas)
                {
                    try
                    {
                        string insertSql = "insert into Openings (ElementId,Shape,Diameter,Coordinate,FloorId)  values (@p0,@p1,@p2,@p3,@p4)";
                        MySqlCommand cmdi = new MySqlCommand(insertSql, con);
                        // RefeXYZ and Diameter are stored as the text that their string conversion
                        // gives, not as separate numeric columns.
                        AddParameters(cmdi, tdata.Id, tdata.ShapeStr, tdata.Diameter, tdata.RefeXYZ, floorId);
                        cmdi.ExecuteNonQuery();
                    }
                    catch (Exception e)
                    {
                        Debug.WriteLine(e.Message);
                    }
                }
            }
        }

        public void 写入预埋件数据(List<预埋件数据> datas, string floorId)
        {
            string mysqlStr = " CREATE TABLE If Not Exists`PreBurieds` (`Id` int(11) NOT NULL AUTO_INCREMENT,`ElementId` VARCHAR(32) NOT NULL,`Type` VARCHAR(120) NOT NULL,`Coordinate` VARCHAR(120) NOT NULL,`FloorId` VARCHAR(255) NOT NULL,PRIMARY KEY(`Id`));";

            using (MySqlCommand cmd = new MySqlCommand(mysqlStr, con))
            {
                // The same precondition as 写入洞口数据 applies: the shared connection must already be
                // open.
                cmd.ExecuteNonQuery();

                foreach (预埋件数据 tdata in datas)
                {
                    try
                    {
                        string insertSql = "insert into PreBurieds (ElementId,Type,Coordinate,FloorId)  values (@p0,@p1,@p2,@p3)";
                        MySqlCommand cmdi = new MySqlCommand(insertSql, con);
                        AddParameters(cmdi, tdata.Id, tdata.Type, tdata.RefeXYZ, floorId);
                        cmdi.ExecuteNonQuery();
                    }
                    catch (Exception e)
                    {
                        Debug.WriteLine(e.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Adds one RevitProjects row per call. Calling it again with the same id adds another row,
        /// because ProjectId has no unique key.
        /// </summary>
        public void 写入项目信息(string id, string projectName, string levelStr)
        {
            string mysqlStr = " CREATE TABLE If Not Exists`RevitProjects` (`Id` int(11) NOT NULL AUTO_INCREMENT,`ProjectId` VARCHAR(255) NOT NULL,`ProjectName` VARCHAR(50) NOT NULL,`FloorText` VARCHAR(255) NOT NULL,`CreateTime` VARCHAR(50) NOT NULL,PRIMARY KEY(`Id`));";


            using (MySqlCommand cmd = new MySqlCommand(mysqlStr, con))
            {
                con.Open();
                try
                {
                    cmd.ExecuteNonQuery();
                    string insertSql = "insert into RevitProjects (ProjectId,ProjectName,FloorText,CreateTime)  values (@p0,@p1,@p2,@p3)";
                    MySqlCommand cmdi = new MySqlCommand(insertSql, con);
                    // CreateTime is the local time, formatted by the current culture and stored as
                    // text.
                    AddParameters(cmdi, id, projectName, levelStr, DateTime.Now.ToString());
                    cmdi.ExecuteNonQuery();
                }
                finally
                {
                    con.Close();
                }
            }
        }

        private void ExecuteSQL(string sqlStr)
        {
            using (MySqlTransaction trans = con.BeginTransaction())
            {
                using (MySqlCommand cmd = new MySqlCommand(sqlStr, con))
                {
                    con.Open();
                    cmd.ExecuteNonQuery();
                    con.Close();
                }

                trans.Commit();
            }
        }

        /// <summary>
        /// 获取传感器数据
        /// </summary>
        /// <returns></returns>
        public List<double> ReadSensorData()
        {
            List<double> sensorDatas = new List<double>();
            using (MySqlConnection conn = new MySqlConnection(string.Format("Host ={0};Database={1};Username={2};Password={3}",
                hostName, databaseName, userName, password)))
            {
                MySqlCommand cmd = null;
                conn.Open();
                cmd = conn.CreateCommand();
                cmd.CommandText = string.Format("select * from {0} ", tableName_Sensordata);
                MySqlDataAdapter sda = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                sda.Fill(ds);

                string mysqlStr = string.Format("select * from {0} ", tableName_Sensordata);

                cmd.CommandText = mysqlStr;
                cmd.CommandType = System.Data.CommandType.Text;
                MySqlDataReader rdr = cmd.ExecuteReader();
                while (rdr.Read())
                {
                    try
                    {
                        // Reads the Id_ column of each row. A value that cannot be parsed as a
                        // double is dropped by the empty catch.
                        sensorDatas.Add(Convert.ToDouble(rdr["Id_"].ToString()));
                    }
                    catch (Exception)
                    {
                    }
                }
                conn.Close();
                conn.Dispose();
            }
            return sensorDatas;
        }

        public void DisposeCon()
        {
            // Disposes the shared connection only when it is not closed, so after a writer has
            // closed it normally this call does nothing.
            if (con != null && con.State != ConnectionState.Closed)
            {
                con.Dispose();
            }
        }
    }
}
