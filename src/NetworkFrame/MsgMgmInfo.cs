using System.Collections.Generic;

namespace NetworkFrame
{
    /// <summary>
    /// The player's invitation state: code k; l[0] non-zero once the player's own award was
    /// taken, l[1] the friends invited.
    /// </summary>
    public class MsgMgmMyInfo
    {
        public string k;
        public List<int> l;
    }

    public class MsgMgmInfo : NetMsg
    {
        public MsgMgmMyInfo my;
        public List<MsgMgmAwardInfo> data;
    }
}
