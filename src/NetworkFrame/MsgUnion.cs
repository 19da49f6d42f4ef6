using System.Collections.Generic;

namespace NetworkFrame
{
    /// <summary>
    /// A union in the lists: id, leader l, leader name ln, details u, and whether the player
    /// applied to it (client side).
    /// </summary>
    public class MsgUnion
    {
        public string _id;
        public long l;
        public string ln;
        public MsgUnionProfile u;
        public bool is_apply;
    }

    /// <summary>
    /// Union details: name n, flag i, level lv, experience exp, member count mc, value v, notice txt.
    /// </summary>
    public class MsgUnionProfile
    {
        public string n;
        public int i;
        public int lv;
        public int exp;
        public int mc;
        public int v;
        public string txt;
    }
}
