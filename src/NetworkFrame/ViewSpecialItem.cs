using System;
using System.Collections.Generic;

namespace NetworkFrame
{
    /// <summary>
    /// Reply of 14500 (data: [0] sponsor start, [1] sponsor end, [2] price) and of the supply
    /// purchase (i1 the new items).
    /// </summary>
    public class ViewSpecialItem : NetMsg
    {
        public List<int> data;
        public List<AttElement> i1;
    }
}
