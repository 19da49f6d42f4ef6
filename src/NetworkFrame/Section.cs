using System;
using System.Collections.Generic;

namespace NetworkFrame
{
    /// <summary>
    /// A legend stage: chapter z, group g, level lv, energy en, tries per day m (&lt;0 =
    /// unlimited), reset price p, rewards r1 (coin, a[1] its factor) and r2, star texts, the story
    /// dialog shown before the first play; pick is set on the client.
    /// </summary>
    public class Section
    {
        public int _id;
        public int z;
        public int g;
        public string n;
        public string d;
        public string l;
        public int lv;
        public int en;
        public int m;
        public int p;
        public List<float> a;
        public List<ItemSet> r1;
        public List<ItemSet> r2;
        public List<SectionStar> star;
        public List<Story> dialog;
        public bool pick;
    }

    public class SectionStar
    {
        public string d;
    }
}
