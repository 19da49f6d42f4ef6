using System.Collections.Generic;

namespace NetworkFrame
{
    /// <summary>
    /// A message of the event (mail) page: id, type t, sender f, state s (0 = new), text m, time
    /// (server seconds), d (price), c (kind), att, reward o; en_ct the reward popup text, en_w
    /// whether it can be claimed.
    /// </summary>
    public class EventMsgInfo
    {
        public string _id;
        public int t;
        public int s;
        public int c;
        public int d;
        public long f;
        public string m;
        public string att;
        public int time;
        public EventMsgReward o;
        public string en_ct;
        public int en_w;
    }
}
