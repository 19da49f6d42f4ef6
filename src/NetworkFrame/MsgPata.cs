/*
 * Message shapes whose names start with MsgPata. MsgPataInfo bundles the history, the reward lists
 * and the rank entries, while the level, fight, award, auto and double-buy results each have their
 * own NetMsg type. Several result types repeat the same three lists, i1, i2 and cards.
 * MsgPataAutoResult adds a helper that fills such a result with empty lists.
 */
using System.Collections.Generic;

namespace NetworkFrame
{
    public class MsgPataBuffer
    {
        public int i; //奖励
        public int a; //奖励数量
    }
    public class MsgPataReward
    {
        public List<MsgPataBuffer> a1;//未领取
        public List<MsgPataBuffer> a2;//已领取
    }
    public class MsgPataHistory
    {
        public int c; //c 当前层数
        public int d; //d 当前层数对应的数据库的层数
        public int h; //h 最高纪录
        public int j; //j 自动扫荡奖励已领取次数
        public int t; //t 即时排行发放奖励次数
        public int y; //y 是否达到最高层
    }

    public class MsgPataRank
    {
        public int i;
        public int v;
        public int p;
        public int f;
        public string n;
        /// <summary>
        /// The only member here declared as a property, and a long, unlike the int fields around
        /// it.
        /// </summary>
        public long u { get; set; }
    }

    public class MsgPataInfo : NetMsg
    {
        public MsgPataHistory data;
        public MsgPataReward reward;
        public List<MsgPataRank> rank;
        public int dp;                     //通天塔当前属性压制值
        public List<int> autocost;         //通天塔自动扫荡花费列表
    }

    public class MsgPataLevelInfo : NetMsg
    {
        public List<List<int>> players;
        public List<NormalRewardData> normalReward;//a2 通关奖励
        public List<NormalRewardData> firstClearReward;//a3 初次通关奖励
        public List<NormalRewardData> eventReward;//a4 通天塔战斗活动
        public List<int> benchmark; //角色按职业排序的角色培养值
        public int	teamId;

    }

    public class MsgPataFightInfo
    {
        /// <summary>
        /// c1 战斗结果 1—胜利0—失败
        /// </summary>
        public int win;

        public List<AttElement>	i1;
        public List<Equip> i2;
        public List<Card> cards;
        public int star; //本层获得的星级
    }

    public class MsgPataResult : NetMsg
    {
        /// <summary>
        /// Pairs a replay with a MsgPataFightInfo, which does not itself extend NetMsg.
        /// </summary>
        public MsgReplay  replay;
        public MsgPataFightInfo data;
    }

    public class MsgPataAwardItem
    {
        public List<MsgPataAwardItemInfo> i;
        public int i1; //i1 进度
        public int i2; //i2 每天最大领取次数
        public int a2; //a2 钻石奖励
        public string f; //f 显示数据库刷新时间
        public List<int> icon;
        public int	q;
        public string	n;
        public string	d;
        public int r;
        public int	a;
        public int	t;
    }
    public class MsgPataAwardItemInfo
    {
        public int i;
        public int a;
        public int r;
    }

    public class MsgPataAwardInfo:NetMsg
    {
        /// <summary>
        /// Nested lists: each outer entry is itself a list of MsgPataAwardItem.
        /// </summary>
        public List<List<MsgPataAwardItem>> data;
    }


    public class MsgPataAutoResult : NetMsg
    {
        public List<AttElement> i1;
        public List<Equip> i2;
        public List<Card> cards;
        public int a;  //a每日扣除的钻石
        public int floor;
        /// <summary>
        /// Sets floor from the argument and replaces i1, i2 and cards with new empty lists,
        /// discarding any earlier contents. It does not touch a, so on a new object a stays 0.
        /// </summary>
        public void debug_create(int _floor)
        {
            this.floor = _floor;
            i1 = new List<AttElement>();
            i2 = new List<Equip>();
            cards = new List<Card>();
        }
    }

    public class MsgPataRewardInfo
    {
        public List<AttElement>	i1;
        public List<Equip> i2;
        public List<Card> cards;
    }

    public class MsgPataBuyDoubleResult:NetMsg
    {
        //data: a	该次重置消耗钻石
        public int data;
    }
}
