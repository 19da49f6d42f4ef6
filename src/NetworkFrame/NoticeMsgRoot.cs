using System.Collections.Generic;

namespace NetworkFrame
{
    /// <summary>
    /// A notice: title l, text m, time t (Unix seconds).
    /// </summary>
    public class NoticeMsgInfo
    {
        public string l;
        public string m;
        public int t;
    }

    public class NoticeMsgRoot : NetMsg
    {
        public List<NoticeMsgInfo> data;
    }
}
