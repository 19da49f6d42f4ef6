using System.Collections.Generic;
using GameCore;

namespace NetworkFrame
{
    /// <summary>
    /// A real match to bet on: teams (name, logo, value, talent tf, line-ups in format: home 0-4,
    /// away 5-9), bonus ratios, tickets and bonuses bet so far, times (server seconds).
    /// </summary>
    public class MatchBetItem
    {
        public string _id;
        public string foreignId;
        public int type;
        public int hotFlag;
        public int betEndTime;
        public int gameStartTime;
        public string homeTeamName;
        public int homeTeamLogo;
        public int homeValue;
        public int homeTf;
        public double homeTeamBonusRatio;
        public int homeTeamBetTicketNumber;
        public int homeTeamBetBonusNumber;
        public string awayTeamName;
        public int awayTeamLogo;
        public int awayValue;
        public int awayTf;
        public double awayTeamBonusRatio;
        public int awayTeamBetTicketNumber;
        public int awayBeamBetBonusNumber;
        public List<Card> format;
    }
}
