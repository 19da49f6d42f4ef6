/*
 * Message shapes made of public fields. Most award and result types extend NetMsg, and
 * MsgMgmAwardInfo nests MsgMgmAwardColl entries that in turn hold lists of MsgMgmAwardUnit.
 * MsgMgmMy, the unit type and the collection type are plain containers with no base class.
 */
using System.Collections.Generic;

namespace NetworkFrame
{
    public class MsgMgmMy
    {
        public string	k;
        public List<int>	l;
    }

    public class MsgMgmAwardUnit
    {
        public int	i;
        public int	a;
        public int	r;
    }

    public class MsgMgmAwardColl
    {
        public List<MsgMgmAwardUnit> i;
        public int a; //钻石
        public int r; //绿券
        public List<int> icon;
        public int q;
        public string n;
        public string d;
        public int t;
    }

    public class MsgMgmAwardInfo : NetMsg
    {
        public int _id;
        public List<MsgMgmAwardColl> i;
    }

    public class MsgCountDownAwardInfo : NetMsg
    {
        public int t;
        public int ind;
        public List<ItemSet> data;
    }

    public class MsgMgmAwardResult : NetMsg
    {
        public List<AttElement>	i1;
        public List<Equip> i2;
        public List<Card>  cards;
    }

    public class MsgMgmCheckResult : NetMsg
    {
        public int data; //是否领取成功
    }
}
