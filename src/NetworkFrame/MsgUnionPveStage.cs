/*
 * Union PVE stage snapshot with the stage state, the betting result and the user's counters.
 */
namespace NetworkFrame
{
		public class MsgUnionPveStage
		{
				public MsgUnionPveStageStateInfo unionInfo;
				public MsgUnionPveStageRewardInfo pveResult;
				public MsgUnionPveUserInfo pveUser;
		}
}
