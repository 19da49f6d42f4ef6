using System.Collections.Generic;

namespace NetworkFrame
{
    /// <summary>
    /// A player of the record book: is_break above 0 once one of the player's records was broken.
    /// max_card_star is filled by the client.
    /// </summary>
    public class RecordSimpleInfo
    {
        public int player_id;
        public int is_break;
        public int max_card_star;
    }

    public class PlayerRecordAllInfo : NetMsg
    {
        public List<RecordSimpleInfo> data;
    }

    public class PlayerRecordOneInfo : NetMsg
    {
        public RecordInfo data;
    }

    public class ExchangePointResult : NetMsg
    {
        public List<AttElement> i1;
        public List<Equip> i2;
        public List<Card> cards;
    }

    /// <summary>
    /// A row of the trending players: icon _id, name n, quality q; rankState 0 = up, 1 = down,
    /// 2 = same, else new.
    /// </summary>
    public class PlayerTrendRankUnitData
    {
        public int _id;
        public string n;
        public int q;
        public int rankState;
    }

    public class PlayerTrendRankInfo : NetMsg
    {
        public List<PlayerTrendRankUnitData> data;
    }
}
