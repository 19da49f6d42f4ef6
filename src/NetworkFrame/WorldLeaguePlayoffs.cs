/*
 * Playoff match records, each with every WorldLeagueMatchDetail field plus sf, with list and
 * message wrappers.
 */
using System.Collections.Generic;

namespace NetworkFrame
{
		public class WorldLeaguePlayoffs : WorldLeagueMatchDetail
		{
				public int sf;
		}

		public class WorldLeaguePlayoffsList
		{
				public List<WorldLeaguePlayoffs> matches;
		}

		public class WorldLeaguePlayoffsInfo : NetMsg
		{
				public WorldLeaguePlayoffsList data;
		}
}
