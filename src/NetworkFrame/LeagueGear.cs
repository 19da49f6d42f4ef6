namespace NetworkFrame
{
    /// <summary>
    /// Equipment _id worn in league slot s.
    /// </summary>
    public class LeagueGear
    {
        public int s;
        public int _id;
    }
}
