using System.Collections.Generic;

namespace NetworkFrame
{
    /// <summary>
    /// A union member: team id, name n, logo i, level lv, value v, contribution cb, last login t,
    /// effects e; sort_value is set on the client (1 = the leader first).
    /// </summary>
    public class MsgUnionMemeber
    {
        public long _id;
        public string n;
        public int i;
        public int lv;
        public int v;
        public int cb;
        public int t;
        public List<AttEffect> e;
        public int sort_value;
    }
}
