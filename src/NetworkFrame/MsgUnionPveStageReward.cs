namespace NetworkFrame
{
		/// <summary>
		/// One bet detail: points bet and the reward tied to it.
		/// </summary>
		public class MsgUnionPveStageReward
		{
				/// <summary>
				/// 投注点数
				/// </summary>
				public int p;
				/// <summary>
				/// 投注信息
				/// </summary>
				public EventMsgReward r;

		}
}
