/*
 * World league match records with home and away side data, scores and a start time, wrapped in a
 * list and a network message. WorldLeaguePlayoffs extends this type, so fields added here also
 * reach playoff records.
 */
using System.Collections.Generic;

namespace NetworkFrame
{
		public class WorldLeagueMatchDetail
		{
				public string _id;
				public string eventId;
				public int homeScore;
				public long homeWuid;
				public int homeWorld;
				public string homeName;
				public int homeLogo;
				public int awayScore;
				public long awayWuid;
				public int awayWorld;
				public string awayName;
				public int awayLogo;
				public int type;
				public int groupId;
				public int serialId;
				public int matchId;
				public int matchSeq;
				public int matchStartTime;
				public string fid;
		}

		public class WorldLeagueMatchDetailList
		{
				public List<WorldLeagueMatchDetail> matches;
		}

		public class MyWorldLeagueInfo : NetMsg
		{
				public WorldLeagueMatchDetailList data;
		}
}
