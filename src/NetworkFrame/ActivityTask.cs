using System.Collections.Generic;

namespace NetworkFrame
{
    /// <summary>
    /// An event of the event list: id, type t, name n, display order sq, start and end (server
    /// seconds, 0 = open), and for timed events the weekdays open_day with the daily window
    /// open_time ([start hour, start minute, end hour, end minute]).
    /// </summary>
    public class ActivityTask
    {
        public int _id;
        public int t;
        public string n;
        public int sq;
        public int start;
        public int end;
        public List<int> open_day;
        public List<int> open_time;
    }
}
