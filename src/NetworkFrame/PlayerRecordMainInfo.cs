using System.Collections.Generic;

namespace NetworkFrame
{
    /// <summary>
    /// Reply of 199004: the record page's red and orange points and the cards with a new record.
    /// </summary>
    public class PlayerRecordMainInfo : NetMsg
    {
        public PlayerRecordMainData data;
    }

    public class PlayerRecordMainData
    {
        public int red_point;
        public int orange_point;
        public List<int> players;
    }
}
