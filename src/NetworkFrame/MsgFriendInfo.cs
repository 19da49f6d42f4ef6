using System.Collections.Generic;

namespace NetworkFrame
{
    /// <summary>
    /// A friend (or a union member seen as one): team id, name n, logo i, experience ii[0].a, last
    /// login t (server seconds), ex; replay when a friendly match was played.
    /// </summary>
    public class MsgFriendInfo : NetMsg
    {
        public long _id;
        public string n;
        public int i;
        public int ex;
        public int t;
        public List<MsgFriendExpInfo> ii;
        public MsgReplay replay;
    }
}
