using System;
using System.Collections.Generic;

namespace NetworkFrame
{
    /// <summary>
    /// Equipment fragment: c fragments make equipment pid.
    /// </summary>
    public class MeltaniaEquipCrumb
    {
        public int _id;
        public int c;
        public string n;
        public int pid;
    }
}
