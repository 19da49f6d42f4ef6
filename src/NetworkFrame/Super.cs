using System;
using System.Collections.Generic;

namespace NetworkFrame
{
    /// <summary>
    /// A super star invitation: the card p and its owner u.
    /// </summary>
    public class Super
    {
        public Card p;
        public UInfo u;
    }
}
