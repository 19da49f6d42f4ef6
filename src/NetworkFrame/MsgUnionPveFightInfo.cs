/*
 * Network message whose data holds one union PVE fight result.
 */
namespace NetworkFrame
{
		public class MsgUnionPveFightInfo : NetMsg
		{
				public MsgUnionPveFight data;

		}
}
