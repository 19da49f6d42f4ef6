using System.Collections.Generic;

namespace NetworkFrame
{
    /// <summary>
    /// Row of the common shop: item id, shop type t, grid, unlock level lv, buy limit max, name n,
    /// description d, is_show == 1 listed on the unlock page, price cost (item i, amount a), the
    /// goods item.
    /// </summary>
    public class CommonShopItemInfo
    {
        public int id;
        public int t;
        public int grid;
        public int lv;
        public int max;
        public string n;
        public string d;
        public int is_show;
        public List<ItemChance> cost;
        public List<ItemSet> item;
    }
}
