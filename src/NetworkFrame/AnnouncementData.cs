using System.Collections.Generic;

namespace NetworkFrame
{
    /// <summary>
    /// An announcement: title l, text m, place nt (1 top, 2 left, 3 right), pictures i, hot h,
    /// end et, link t/att (mf == 1 shows m in full), bonus sl.
    /// </summary>
    public class AnnouncementData
    {
        public string l;
        public string m;
        public int nt;
        public int h;
        public int et;
        public int t;
        public string att;
        public int mf;
        public List<string> i;
        public AnnouncementBonus sl;
    }

    /// <summary>
    /// A sale shown on the left panel: item i, old price pr, new price np, and the benefit shown
    /// as l (when nonzero) or else as p.
    /// </summary>
    public class AnnouncementBonus
    {
        public int l;
        public int p;
        public int pr;
        public int np;
        public int i;
    }
}
