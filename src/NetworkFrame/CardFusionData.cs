using System.Collections.Generic;

namespace NetworkFrame
{
    /// <summary>
    /// Static row of a card fusion tier: reached at _id points, it costs yb, succeeds with rate
    /// r and can give the cards listed.
    /// </summary>
    public class CardFusionData
    {
        public int _id;
        public int yb;
        public int r;
        public List<int> cards;
    }

    /// <summary>
    /// Fusion event state: data maps a fusion tier id to the players on event in that tier, each
    /// player id to the event's name.
    /// </summary>
    public class FusionEventInfo : NetMsg
    {
        public Dictionary<string, Dictionary<string, string>> data;

        /// <summary>
        /// The event name for the player in the tier, or null when the player is not on event.
        /// </summary>
        public string IsPlayerOnEvent(int fusionId, int playerId)
        {
            if (data == null)
            {
                return null;
            }
            Dictionary<string, string> players;
            if (!data.TryGetValue(fusionId.ToString(), out players) || players == null)
            {
                return null;
            }
            string name;
            if (players.TryGetValue(playerId.ToString(), out name))
            {
                return name;
            }
            return null;
        }
    }
}
