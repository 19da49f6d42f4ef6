/*
 * World league match listing. WorldLeagueMatch has win counts and betFlag, while
 * WorldLeagueMatchDetail has scores, a start time and fid. The two share no base type, so their
 * common fields must be changed separately. The wrapper adds canApply and hasMe.
 */
using System.Collections.Generic;

namespace NetworkFrame
{
		public class WorldLeagueMatch
		{
				public string _id;
				public string eventId;
				public int homeWin;
				public long homeWuid;
				public int homeWorld;
				public string homeName;
				public int homeLogo;
				public int awayWin;
				public long awayWuid;
				public int awayWorld;
				public string awayName;
				public int awayLogo;
				public int type;
				public int groupId;
				public int serialId;
				public int matchId;
				public int betFlag;
		}

		public class WorldLeagueMatches
		{
				public int canApply;
				public int hasMe;
				public List<WorldLeagueMatch> matches;
		}

		public class WorldLeagueMatchesInfo : NetMsg
		{
				public WorldLeagueMatches data;
		}
}
