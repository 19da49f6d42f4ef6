/*
 * Cooldown reset reply whose data carries a list ii of attribute values.
 */
using System.Collections.Generic;

namespace NetworkFrame
{
		public class ResetCDData
		{
				public List<AttElement> ii { get; set; }
		}

		public class UnionPVPResetCD : NetMsg
		{
				public ResetCDData data { get; set; }
		}
}
