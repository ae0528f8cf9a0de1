/*
 * One bottom rebar of a slab, written to FloorRebars; 板ID is the slab's Id.
 */
namespace ExportFloorData.Model
{
    public class 底板配筋数据
    {
        public string 编号 { get; set; }
        public string 规格 { get; set; }
        public string 实例参数 { get; set; }
        public string 钢筋类型 { get; set; }
        public double 单根长 { get; set; }
        public double 总长 { get; set; }
        public double 总重 { get; set; }
        public string 板ID { get; set; }
    }
}
