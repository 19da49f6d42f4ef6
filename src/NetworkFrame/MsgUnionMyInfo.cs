using System.Collections.Generic;

namespace NetworkFrame
{
    /// <summary>
    /// The player's guild (null when in none); quit is true when the player was removed from it.
    /// </summary>
    public class MsgUnionMyInfo : NetMsg
    {
        public MsgUnion data;
        public List<AttElement> ii;
        public bool quit;
    }

    /// <summary>
    /// a: the guilds the player applied to; u: the guilds offered.
    /// </summary>
    public class MsgUnionListData
    {
        public List<MsgUnion> a;
        public List<MsgUnion> u;
    }

    public class MsgUnionList : NetMsg
    {
        public MsgUnionListData data;
    }

    public class MsgUnionSearchList : NetMsg
    {
        public MsgUnion data;
    }

    public class MsgUnionRank : NetMsg
    {
        public List<MsgUnion> data;
    }

    /// <summary>
    /// A plain result code of a guild action.
    /// </summary>
    public class MsgUnionSimpleInfo : NetMsg
    {
        public int data;
    }

    /// <summary>
    /// Donations of one kind made today.
    /// </summary>
    public class MsgUnionDenoteData
    {
        public int a;
    }

    public class MsgUnionDenoteInfo : NetMsg
    {
        public List<MsgUnionDenoteData> data;
    }

    /// <summary>
    /// The club's training levels, one a skill in union_gym_list order.
    /// </summary>
    public class MsgUnionTrainInfo : NetMsg
    {
        public List<int> data;
    }

    /// <summary>
    /// A member who left the guild; isFired is true when the member was removed.
    /// </summary>
    public class MsgUnionMemeberInfo
    {
        public long _id;
        public bool isFired;
    }

    public class MsgUnionMemeberList : NetMsg
    {
        public List<MsgUnionMemeber> data;
        public List<MsgUnionMemeberInfo> quit;
    }

    public class UnionTaskInfo : NetMsg
    {
        public List<UnionTask> data;
    }

    /// <summary>
    /// A slot of the guild shop: static item i, bought a times.
    /// </summary>
    public class UnionShopItemInfo
    {
        public int i;
        public int a;
    }

    /// <summary>
    /// The guild shop; c is the refreshes bought today.
    /// </summary>
    public class UnionShopItemListInfo : NetMsg
    {
        public int c;
        public List<UnionShopItemInfo> data;
    }

    public class ChangeUnionLogoData : NetMsg
    {
        public List<AttElement> ii;
    }
}
