/*
 * Result of a union PVE fight: the battle replay and its rewards.
 */
namespace NetworkFrame
{
		public class MsgUnionPveFight
		{
				public MsgReplay replay;
				public MsgPveRewardInfo rewards;

		}
}
