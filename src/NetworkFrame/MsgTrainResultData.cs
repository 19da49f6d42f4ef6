using System.Collections.Generic;

namespace NetworkFrame
{
    /// <summary>
    /// A training result: data is the gold spent, ql the potential gained.
    /// </summary>
    public class MsgTrainResultData : NetMsg
    {
        public int data;
        public int ql;
    }

    public class MsgProTrainResultData : NetMsg
    {
        public List<AttElement> ii;
        public int ql;
    }

    /// <summary>
    /// A plain integer reply (name check, ladder check).
    /// </summary>
    public class MsgTrainIntResult : NetMsg
    {
        public int data;
    }

    /// <summary>
    /// Description of a training slot; nothing reads its fields yet.
    /// </summary>
    public class MsgTrainDesc
    {
    }
}
