using System.Collections.Generic;

namespace NetworkFrame
{
    /// <summary>
    /// A reward package: a times each entry of i (an item id with a chance r in percent), shown
    /// with icon, name n, quality q and description d.
    /// </summary>
    public class ItemSet
    {
        public int a;
        public string d;
        public List<ItemChance> i;
        public List<int> icon;
        public string n;
        public int q;
        public int r;
        public int t;
    }

    /// <summary>
    /// One entry of an ItemSet: item id i, amount a, chance r (100 = always), optional name n.
    /// </summary>
    public class ItemChance
    {
        public int a;
        public int i;
        public string n;
        public int r;
    }
}
