using System.Collections.Generic;

namespace NetworkFrame
{
    /// <summary>
    /// Union daily task row: id, name n, text d ({0} target c, {1} done), rewards p and u, page
    /// typeID/targetID.
    /// </summary>
    public class UnionTaskData
    {
        public int id;
        public string n;
        public string d;
        public int c;
        public List<ItemChance> p;
        public List<ItemChance> u;
        public int typeID;
        public int targetID;
    }
}
