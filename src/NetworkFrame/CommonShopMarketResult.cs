using System.Collections.Generic;

namespace NetworkFrame
{
    /// <summary>
    /// Player-side state of one common shop slot: id is the static item, curr_c the amount
    /// bought so far.
    /// </summary>
    public class CommonShopItemResult
    {
        public int id;
        public int curr_c;
    }

    /// <summary>
    /// One common shop's market: t is the next refresh time (server seconds), p the shop's own
    /// currency, refresh_c the refreshes bought today.
    /// </summary>
    public class CommonShopMarketResultData
    {
        public int t;
        public int p;
        public int refresh_c;
        public List<CommonShopItemResult> infoList;
    }

    public class CommonShopMarketResult : NetMsg
    {
        public CommonShopMarketResultData data;
    }

    public class CommonShopRefreshResultData
    {
        public CommonShopMarketResultData data;
        public List<AttElement> i1;
    }

    public class CommonShopRefreshResult : NetMsg
    {
        public CommonShopRefreshResultData data;
    }

    public class CommonShopAwardResultData
    {
        public List<AttElement> i1;
        public List<Equip> i2;
        public List<Card> cards;
    }

    public class CommonShopAwardResult : NetMsg
    {
        public CommonShopAwardResultData data;
    }

    /// <summary>
    /// Static row: the slot grid of shop type t carries an event tag when tag is 1.
    /// </summary>
    public class CommonShopGridInfo
    {
        public int t;
        public int grid;
        public int tag;
    }

    /// <summary>
    /// Static row: the count-th refresh of shop type t costs cost[0].
    /// </summary>
    public class CommonShopRefreshCostInfo
    {
        public int t;
        public int count;
        public List<ItemChance> cost;
    }
}
