using System.Collections.Generic;

namespace NetworkFrame
{
    /// <summary>
    /// A news entry: title ti, content co (text or picture URL), button text bn with action bt
    /// (0 close, 1 go to page bp, 2 open URL bp, 3 open the second page) and sbp; icon sht; shown
    /// from st to et, counting down to eet (server seconds, 0 = none); sub the second page (a news
    /// entry of its own, whose button bt/bp the detail view runs).
    /// </summary>
    public class NewsData
    {
        public int id;
        public string ti;
        public string co;
        public string bn;
        public int bt;
        public string bp;
        public string sbp;
        public int sht;
        public int st;
        public int et;
        public int eet;
        public NewsData sub;
    }
}
