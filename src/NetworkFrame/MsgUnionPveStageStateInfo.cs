namespace NetworkFrame
{
		/// <summary>
		/// Stage state of the union PVE: current stage, the stage open for bets, and the previous
		/// one.
		/// </summary>
		public class MsgUnionPveStageStateInfo
		{
				/// <summary>
				/// 当前副本
				/// </summary>
				public int pveGk;
				/// <summary>
				/// 能投注副本Id
				/// </summary>
				public int selPveGk;
				/// <summary>
				/// 上阶段ID
				/// </summary>
				public int pvePreGkId;

		}
}
