using System.Collections.Generic;

namespace NetworkFrame
{
    /// <summary>
    /// Reply of 14708: how many of each pack were bought.
    /// </summary>
    public class GiftPackSet : NetMsg
    {
        public List<GiftPackItem> data;
    }
}
