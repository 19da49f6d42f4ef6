using System.Collections.Generic;

namespace NetworkFrame
{
    public class BroadCastInfo : NetMsg
    {
        public List<StreamData> data;
    }

    /// <summary>
    /// c is 1 when the message was posted.
    /// </summary>
    public class BroadCastPut : NetMsg
    {
        public int c;
    }
}
