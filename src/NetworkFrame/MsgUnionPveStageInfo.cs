/*
 * Network message whose data holds one union PVE stage snapshot.
 */
namespace NetworkFrame
{
		public class MsgUnionPveStageInfo : NetMsg
		{
				public MsgUnionPveStage data;
		}
}
