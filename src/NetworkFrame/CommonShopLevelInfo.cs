using System.Collections.Generic;

namespace NetworkFrame
{
    /// <summary>
    /// Unlock level of a common shop type t: level lv at value v, text des ({0} = v).
    /// </summary>
    public class CommonShopLevelInfo
    {
        public int t;
        public int lv;
        public int v;
        public string des;
    }
}
