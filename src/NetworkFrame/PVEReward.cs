/*
 * Per-team PVE reward entries with regular and weekend item sets, plus their list wrapper.
 */
using System.Collections.Generic;

namespace NetworkFrame
{
		public class PVEReward
		{
				public int teamId;
				public int point;
				public List<ItemSet> reward;
				public List<ItemSet> weekendReward;
		}
		public class PVERewardList
		{
				public List<PVEReward> data;
		}
}
