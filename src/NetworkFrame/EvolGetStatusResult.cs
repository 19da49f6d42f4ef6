namespace NetworkFrame
{
    /// <summary>
    /// Card evolution status; cata is the catalyst count, sent as a floating value.
    /// </summary>
    public class EvolGetStatusResult : NetMsg
    {
        public EvoStatusElement data;
        public double cata;
    }

    public class EvolSetXpCardResult : NetMsg
    {
        public Card data;
    }
}
