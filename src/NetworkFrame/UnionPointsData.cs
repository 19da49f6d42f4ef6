/*
 * Static stronghold config rows with name, icon ids, reward interval and item rewards, plus their
 * list wrapper.
 */
using System.Collections.Generic;

namespace NetworkFrame
{
		public class UnionPointsData
		{
				public int _id;
				public string areaName;
				public List<int> areaIcon;
				public int rewardInterval;
				public List<ItemSet> reward;
				public int q;
		}

		public class UnionPointsList
		{
				public List<UnionPointsData> data;
		}
}
