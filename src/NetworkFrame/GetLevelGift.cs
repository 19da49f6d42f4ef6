using System.Collections.Generic;

namespace NetworkFrame
{
    /// <summary>
    /// One level gift: reached at lv, it gives the items in i.
    /// </summary>
    public class LevelGift
    {
        public int lv;
        public List<int> icon;
        public string d;        //描述
        public List<ItemSet> i;
    }

    public class GetLevelGift : NetMsg
    {
        public List<LevelGift> data;
    }

    public class ClaimLevelGift : NetMsg
    {
        public List<AttElement> i1;
        public List<Equip> i2;
        public List<Card> cards;
    }

    /// <summary>
    /// Month card state: i is the event id, d the last day it runs and l the day the daily
    /// reward was last taken (both days since 1970-01-01).
    /// </summary>
    public class GetMonthCardData
    {
        public int i;
        public int d;
        public int l;
    }

    public class GetMonthCardList : NetMsg
    {
        public List<GetMonthCardData> data;
    }

    /// <summary>
    /// data: [used today, daily limit, price].
    /// </summary>
    public class GetSponserData : NetMsg
    {
        public List<int> data;
    }

    public class BuySponserData : NetMsg
    {
        public List<AttElement> i1;
    }

    public class BuySpecialItem : NetMsg
    {
        public List<AttElement> i1;
    }

    public class FeedBackRewardData : NetMsg
    {
        public List<AttElement> i1;
        public List<Equip> i2;
        public List<Card> cards;
        public string en_url;   //评价页地址
    }

    /// <summary>
    /// One row of the recharge ranking. isSelf is set by the client for the player's own row.
    /// </summary>
    public class RankData
    {
        public string _id;
        public int r;           //名次，从0起
        public string n;
        public int total;
        public bool isSelf;
    }

    public class RechargeRankMy
    {
        public int a;           //充值总额
        public int r;           //名次
    }

    public class RechargeRankDetail
    {
        public RechargeRankMy my;
        public string m;        //活动说明
        public List<RankData> r;
    }

    public class RechargeRankData : NetMsg
    {
        public RechargeRankDetail data;
    }

    /// <summary>
    /// Recharge ranking reward row: ranks up to rank get v of item i.
    /// </summary>
    public class RechargeRewardData
    {
        public int rank;
        public int i;
        public int v;
    }

    /// <summary>
    /// Online reward row: t seconds after the previous one it gives the items in i.
    /// </summary>
    public class CountDownRewardData
    {
        public int t;
        public List<ItemSet> i;
    }

    /// <summary>
    /// Monthly sign-in row; m is the month it belongs to, d the day of that month. The reward is
    /// a of item i (quality q); on that day a player of VIP level vip or above gets it doubled
    /// (vip 0 or 99: no VIP bonus).
    /// </summary>
    public class MonthlySigningData
    {
        public int m;
        public int d;
        public int i;
        public int a;
        public int q;
        public int vip;
    }

    /// <summary>
    /// Cross-server league reward row: type 2 rows are world-league tiers ordered by serialId;
    /// win.i and lost.i are gift pack ids.
    /// </summary>
    public class KuaiFuRewardData
    {
        public int _id;
        public int type;
        public int serialId;
        public ItemChance win;
        public ItemChance lost;
    }

    /// <summary>
    /// Daily activity row. p[1] is the count needed, p[2] the points given, p[3] and p[4] the
    /// page to jump to (type and target).
    /// </summary>
    public class DailyActivity
    {
        public int id;
        public string n;
        public string d;        //描述，{0}为进度
        public string e;        //详细说明
        public List<int> p;
    }

    /// <summary>
    /// Daily activity chest: opens at id points and gives the items in reward.
    /// </summary>
    public class DailyActivityReward
    {
        public int id;
        public List<ItemSet> reward;
    }
}
