/*
 * World league join status and the message that carries it; its flags are ints, not bools.
 */
namespace NetworkFrame
{
		public class WorldLeagueJoinState
		{
				public int nextEventStartDate;
				public int totalApplyCount;
				public int isApplied;
				public int canApply;
		}

		public class WorldLeagueJoinInfo : NetMsg
		{
				public WorldLeagueJoinState data;
		}
}
