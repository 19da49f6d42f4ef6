using System;
using System.Collections.Generic;

namespace NetworkFrame
{
    /// <summary>
    /// Card fragment: c fragments make card pid; u == 1 shown in the fragment list.
    /// </summary>
    public class MeltaniaCardCrumbData
    {
        public int _id;
        public int c;
        public string n;
        public int pid;
        public int u;
    }
}
