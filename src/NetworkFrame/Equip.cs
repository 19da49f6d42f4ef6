using System.Collections.Generic;

namespace NetworkFrame
{
    /// <summary>
    /// An owned equipment piece: id _id, item id i, level lv, the card slot s it is worn in
    /// (0 = not worn), its table row data, armlet effects e; num is the amount in reward lists.
    /// </summary>
    public class Equip
    {
        public int _id;
        public int i;
        public int lv;
        public int s;
        public int num;
        public CommonEquipData data;
        public BiZhangEffect e;
        /// <summary>
        /// Client-side sort key (1 = selected first).
        /// </summary>
        public int sort_value;
    }

    /// <summary>
    /// Armlet attributes: the base ones and the extra ones.
    /// </summary>
    public class BiZhangEffect
    {
        public List<BiZhangEffectBase> _base;
        public List<BiZhangExt> ext;
    }

    /// <summary>
    /// Base attribute i with values a ([0] the amount).
    /// </summary>
    public class BiZhangEffectBase
    {
        public int i;
        public List<double> a;
    }

    /// <summary>
    /// Extra attribute ei (row of BiZhangAttList) with values a.
    /// </summary>
    public class BiZhangExt
    {
        public int ei;
        public List<double> a;
    }
}
