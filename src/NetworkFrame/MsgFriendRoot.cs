using System.Collections.Generic;

namespace NetworkFrame
{
    /// <summary>
    /// Experience entry of a friend; a is the team experience.
    /// </summary>
    public class MsgFriendExpInfo
    {
        public int a;
    }

    /// <summary>
    /// A player offered as a friend: id, name, logo i, last login t (server seconds), experience
    /// ex or ii[0].a.
    /// </summary>
    public class MsgFriendInfo1
    {
        public long _id;
        public string n;
        public int i;
        public int t;
        public int ex;
        public List<MsgFriendExpInfo> ii;
    }

    /// <summary>
    /// The friend list; fa holds the ids of the players the player has applied to.
    /// </summary>
    public class MsgFriendRoot : NetMsg
    {
        public List<MsgFriendInfo> data;
        public List<long> fa;
    }

    /// <summary>
    /// et: cheers given today, ct: cheers claimed today.
    /// </summary>
    public class MsgFriendTimes
    {
        public int et;
        public int ct;
    }

    /// <summary>
    /// Cheer state: the friends already cheered today, the daily limits max [give, claim] and
    /// the counts used.
    /// </summary>
    public class MsgFriendTimeRoot : NetMsg
    {
        public List<long> friends;
        public List<int> max;
        public MsgFriendTimes times;
    }

    /// <summary>
    /// What a friend action (apply, cheer, claim) gave.
    /// </summary>
    public class MsgFriendGuwuResult : NetMsg
    {
        public List<AttElement> data;
    }

    public class MsgFriendNameRoot : NetMsg
    {
        public MsgFriendInfo data;
    }

    public class MsgFriendRecommdRoot : NetMsg
    {
        public List<MsgFriendInfo1> data;
    }

    /// <summary>
    /// Side-by-side match statistics of the player and the friend.
    /// </summary>
    public class MsgFriendCompareInfo : NetMsg
    {
        public List<int> data;
    }
}
