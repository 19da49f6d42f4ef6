/*
 * Union market refresh entry with refresh hours, display order and icon.
 */
using System.Collections.Generic;

namespace NetworkFrame
{
		public class StaticUnionMarketItemRefreshInfo
		{
				public int _id;
				public List<int> refresh_hour;
				public int order;
				public int icon;
		}
}
