using System.Collections.Generic;

namespace NetworkFrame
{
		/// <summary>
		/// Bet pool result for one union PVE stage, with the per-entry bet details in r.
		/// </summary>
		public class MsgUnionPveStageRewardInfo
		{
				public string _id;
				public int eId;
				public string unId;
				/// <summary>
				/// 投注奖池
				/// </summary>
				public int p;
				/// <summary>
				/// 副本id
				/// </summary>
				public int gkId;
				/// <summary>
				/// 投注详细信息
				/// </summary>
				public List<MsgUnionPveStageReward> r;
		}
}
