using System;
using System.Collections.Generic;

namespace NetworkFrame
{
    /// <summary>
    /// Reply of 10102: the draft (gacha) offers.
    /// </summary>
    public class NiuDanList : NetMsg
    {
        public List<NiuDan> data;
    }

    /// <summary>
    /// A draft offer. Prices: jb (coin), djb a discounted coin price valid from dt1 to dt2 (server
    /// seconds, 0 = open), fp (other currency); count cards per pull, rp lucky points a card.
    /// Show window t1..t2, order seq. Free pulls: f, free count fc, cool down t. The en_* fields
    /// are the shop card's look.
    /// </summary>
    public class NiuDan
    {
        public int _id;
        public int i;
        public string n;
        public string d;
        public string d1;
        public int q;
        public int e;
        public int f;
        public int fc;
        public int sc;
        public int t;
        public int t1;
        public int t2;
        public int seq;
        public int count;
        public int rp;
        public int jb;
        public int djb;
        public int dt1;
        public int dt2;
        public int fp;
        public double en_c;
        public string en_dt;
        public int en_fid;
        public int en_fq;
        public string en_n2;
        public int en_nb;
        public int en_nt;
        public NiuDanGift gift;
        /// <summary>
        /// The cards a pull gives ([0].a == 1: a single card).
        /// </summary>
        public List<ItemChance> card1;

        /// <summary>
        /// The coin price now: djb while its discount runs, else jb.
        /// </summary>
        public int JB
        {
            get
            {
                int now = (int)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
                if (djb < jb && (dt1 == 0 || dt1 < now) && (dt2 == 0 || dt2 > now))
                {
                    return djb;
                }
                return jb;
            }
        }

        public int FP
        {
            get { return fp; }
        }
    }

    /// <summary>
    /// Gift that comes with a pull (valid == 1): a times the items i1, equipment i2 and cards;
    /// shown with icon, quality q, label iconTxt and popup text msg.
    /// </summary>
    public class NiuDanGift
    {
        public int valid;
        public int a;
        public int q;
        public string icon;
        public string iconTxt;
        public string msg;
        public List<ItemChance> i1;
        public List<ItemChance> i2;
        public List<ItemChance> cards;
    }
}
