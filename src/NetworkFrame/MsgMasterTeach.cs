/*
 * Declares three payload classes. Each has a NetMsg subclass whose single data field holds that
 * payload, so a caller reads the payload through data after receiving the root message.
 */
using System.Collections.Generic;

namespace NetworkFrame
{
    public class MsgMasterTeach
    {
        public int left;
        public int clv;
        public int price;
        public List<int> lv_points;
        public List<int> limit;
    }
    public class MsgMasterTeachResult
    {
        public int ql;//3-开4-联5-始
    }
    public class MsgMasterTeachRefreshResult
    {
        public int clv;
        public int price;
    }

    public class MsgMasterTeachRoot : NetMsg
    {
        public MsgMasterTeach data;
    }
    public class MsgMasterTeachResultRoot : NetMsg
    {
        public MsgMasterTeachResult data;
    }
    public class MsgMasterTeachRefreshResultRoot : NetMsg
    {
        public MsgMasterTeachRefreshResult data;
    }
}
