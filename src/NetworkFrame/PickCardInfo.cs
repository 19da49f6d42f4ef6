using System.Collections.Generic;

namespace NetworkFrame
{
    /// <summary>
    /// Draw window state: the draw counters, the daily counters, and tjShow 1 when the
    /// recommendation is to be shown.
    /// </summary>
    public class PickCardInfo : NetMsg
    {
        public List<Niudan> niudan;
        public Daily daily;
        public int tjShow;
    }
}
