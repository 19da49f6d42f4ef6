/*
 * PVE ranking rows, each with a numeric _id, and the network message that lists them.
 */
using System.Collections.Generic;

namespace NetworkFrame
{
		public class PVERankInfo
		{
				public long _id;
				public int i;
				public string n;
				public int lv;
				public int p;
		}

		public class PVERankInfoList : NetMsg
		{
				public List<PVERankInfo> data;
		}
}
