using System;
using System.Collections.Generic;

namespace NetworkFrame
{
    /// <summary>
    /// Reply of 14500: the prices and today's purchases of stamina and energy.
    /// </summary>
    public class ViewSpecialItem : NetMsg
    {
        public ViewSpecialItemData data;
    }

    /// <summary>
    /// Stamina: price p1, bought en1 of en2 allowed today; energy: price p2, bought sp1 of sp2.
    /// </summary>
    public class ViewSpecialItemData
    {
        public int p1;
        public int en1;
        public int en2;
        public int p2;
        public int sp1;
        public int sp2;
    }
}
