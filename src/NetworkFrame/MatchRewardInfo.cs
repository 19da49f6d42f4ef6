using System.Collections.Generic;

namespace NetworkFrame
{
    /// <summary>
    /// What the last match brought, kept for the result pages (filled on the client).
    /// </summary>
    public class MatchRewardInfo
    {
        public int ex;
        public int yb;
        public int begin_lv;
        public int end_lv;
        public float ex_begin_offset;
        public float ex_end_offset;
        public List<AttElement> i1;
        public List<Equip> i2;
        public List<AttElement> unionFall;
        public int luck;
        public int star;
        public float star_exp_offset;
        public float star_money_offset;
        public int magic_num;
        /// <summary>
        /// Item id, amount, item id, amount, ...
        /// </summary>
        public List<int> magic_str;
    }
}
