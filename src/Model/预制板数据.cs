/*
 * One precast slab as MySQLHelper writes it to PrecastFloors: sizes in millimetres, with the
 * openings and embedded parts that the slab hosts.
 */
using System.Collections.Generic;

namespace ExportFloorData.Model
{
    public class 预制板数据
    {
        public string Id { get; set; }
        public double FloorLength { get; set; }
        public double FloorWidth { get; set; }
        public double FloorHeight { get; set; }
        public string No { get; set; }
        public List<洞口数据> OpeningDatas { get; set; } = new List<洞口数据>();
        public List<预埋件数据> PreBuriedDatas { get; set; } = new List<预埋件数据>();
    }
}
