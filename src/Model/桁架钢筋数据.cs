/*
 * The truss rebar of one type in a slab, written to TrussRebars: how many the slab holds and
 * their totals; 板ID is the slab's Id.
 */
namespace ExportFloorData.Model
{
    public class 桁架钢筋数据
    {
        public string 规格 { get; set; }
        public int 道数 { get; set; }
        public double 单根长度 { get; set; }
        public double 单根重 { get; set; }
        public double 总长 { get; set; }
        public double 总重 { get; set; }
        public string 板ID { get; set; }
    }
}
