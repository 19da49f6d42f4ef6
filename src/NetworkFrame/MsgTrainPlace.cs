namespace NetworkFrame
{
    /// <summary>
    /// A training place: card k trains until t (server seconds); 0 = empty, int.MaxValue = locked.
    /// </summary>
    public class MsgTrainPlace
    {
        public int k;
        public int t;
    }
}
