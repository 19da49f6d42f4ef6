using System;
using System.Collections.Generic;

namespace NetworkFrame
{
    /// <summary>
    /// Reply of the shop purchases: items i1, equipment i2, cards.
    /// </summary>
    public class BuyShopItem : NetMsg
    {
        public List<AttElement> i1;
        public List<Equip> i2;
        public List<Card> cards;
    }
}
