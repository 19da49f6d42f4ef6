using System.Collections.Generic;

namespace NetworkFrame
{
    /// <summary>
    /// The latest matches and notices of the east-west event.
    /// </summary>
    public class DksActivity
    {
        public List<DksLastestMatch> lastestMatch;
        public List<DksNotification> notification;
    }

    /// <summary>
    /// East-west event state. eventStatus is the phase; sideId 0 = no side yet, 1 = east,
    /// 2 = west; the count-downs are in seconds; redeemFlag is 1 once the reward was taken.
    /// </summary>
    public class DksIndexInfo
    {
        public int eventStatus;
        public int eventStartCountDown;
        public int eventEndCountDown;
        public int sideId;
        public int eastPoint;
        public int westPoint;
        public int point;
        public int amCounter;       //购买次数
        public int winCounter;
        public int lostCounter;
        public int maxB2bWins;      //最大连胜
        public int redeemFlag;
        public List<ItemSet> EventReward;
        public DksActivity activity;
    }

    public class DksIndexData : NetMsg
    {
        public DksIndexInfo data;
    }

    public class DksBuyAMData : NetMsg
    {
        public List<AttElement> data;
    }

    public class DksFightData : NetMsg
    {
        public DksFight data;
    }

    public class DksEventReward
    {
        public List<AttElement> i1;
        public List<Equip> i2;
        public List<Card> cards;
    }

    public class DksRedeemData : NetMsg
    {
        public DksEventReward data;
    }

    /// <summary>
    /// Static reward tier of the east-west event, from point points up.
    /// </summary>
    public class DksRewardData
    {
        public int point;
        public List<ItemSet> win;
        public List<ItemSet> lost;
        public List<ItemSet> draw;
    }
}
