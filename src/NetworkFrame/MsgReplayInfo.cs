using System.Collections.Generic;

namespace NetworkFrame
{
    /// <summary>
    /// Reply of the match commands that only give the match to play back.
    /// </summary>
    public class MsgReplayInfo : NetMsg
    {
        public MsgReplay replay;
    }
}
