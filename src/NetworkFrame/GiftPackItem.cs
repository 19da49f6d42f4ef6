namespace NetworkFrame
{
    /// <summary>
    /// Purchases of shop pack i: a in total, da on day d (days since 1970-01-01).
    /// </summary>
    public class GiftPackItem
    {
        public int i;
        public int a;
        public int d;
        public int da;
    }
}
