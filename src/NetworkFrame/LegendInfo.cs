using System;
using System.Collections.Generic;

namespace NetworkFrame
{
    /// <summary>
    /// A legend chapter: card ids i (i[1] the logo), for a duo chapter i2 with positions c and c2,
    /// level lv, reward r; retired chapters need r_s stars (and r_d).
    /// </summary>
    public class LegendInfo
    {
        public int _id;
        public string n;
        public int lv;
        public int r;
        public List<int> i;
        public List<int> i2;
        public string c;
        public string c2;
        public int r_s;
        public int r_d;

        public bool isDuo()
        {
            return i2 != null && i2.Count > 1;
        }

        public bool isRetired()
        {
            return r_s > 0;
        }
    }
}
