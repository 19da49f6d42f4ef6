using System.Collections.Generic;

namespace NetworkFrame
{
    /// <summary>
    /// Reply of check-in (10002, 10005).
    /// </summary>
    public class CheckIn : NetMsg
    {
        public CheckInData data;
        public string n;
    }

    public class CheckInData
    {
        /// <summary>
        /// Game user id.
        /// </summary>
        public int tu;
        /// <summary>
        /// 0: the world is closed to this team.
        /// </summary>
        public int e;
        /// <summary>
        /// [0] vip level, [3] 1 once the first payment was made.
        /// </summary>
        public List<int> vip;
        /// <summary>
        /// Team logo id.
        /// </summary>
        public int i;
        public UserInfoBank userbank;
        /// <summary>
        /// Server time: [unix seconds, time zone minutes].
        /// </summary>
        public List<int> t;
    }
}
