// Equipment stone (equip_hb_*) static data tables read by GameCore.NewStaticData.
using System.Collections.Generic;

namespace NetworkFrame
{
    public class StaticBiZhangRoot
    {
        public List<StaticBiZhang> data { get; set; }
    }

    /// <summary>
    /// equip_hb_list row; NewStaticData.BiZhangToEquipData copies it into a CommonEquipData.
    /// </summary>
    public class StaticBiZhang
    {
        public int _id { get; set; }
        public string n { get; set; }
        public string d { get; set; }
        public int q { get; set; }
        public int p { get; set; }
        public List<int> i { get; set; }
    }

    /// <summary>
    /// equip_hb_extend_attr_list. Its rows are read as GameCore.NewStaticData.BiZhangAtt, the
    /// BiZhangAttInfo that HuBiJinJiePageController takes from BiZhangAttList.
    /// </summary>
    public class BiZhangAttRoot
    {
        public List<GameCore.NewStaticData.BiZhangAtt> data { get; set; }
    }

    public class BiZhangQualityRoot
    {
        public List<BiZhangQuality> data { get; set; }
    }

    /// <summary>
    /// equip_hb_fusion_cost: stones needed to strengthen to each level.
    /// </summary>
    public class BiZhangQianghuaCostRoot
    {
        public List<int> data { get; set; }
    }

    /// <summary>
    /// equip_hb_advance_cost: stones needed to advance from each quality.
    /// </summary>
    public class BiZhangJinjieCostRoot
    {
        public List<int> data { get; set; }
    }

    public class BiZhangBaseConfigRoot
    {
        public BiZhangBaseConfig data { get; set; }
    }
}
