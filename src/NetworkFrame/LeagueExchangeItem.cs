using System.Collections.Generic;
using GameCore;

namespace NetworkFrame
{
    /// <summary>
    /// Goods of the league shop: id, name n, texts des and des2, icon, price cost in currency type,
    /// amount left (below 0 = unlimited).
    /// </summary>
    public class LeagueExchangeItem
    {
        public int id;
        public string n;
        public string des;
        public string des2;
        public List<int> icon;
        public int cost;
        public BankAttType type;
        public int amount;
    }
}
