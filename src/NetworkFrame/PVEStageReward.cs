/*
 * Per-stage PVE rewards with item sets for win and for lose, each in a plain and a U variant.
 */
using System.Collections.Generic;

namespace NetworkFrame
{
		public class PVEStageReward
		{
				public int _id;
				public List<ItemSet> win;
				public List<ItemSet> lose;
				public List<ItemSet> winU;
				public List<ItemSet> loseU;
		}

		public class PVEStageRewardList
		{
				public List<PVEStageReward> data;
		}
}
