/*
 * Redeem reply whose data holds the attribute, equipment and card items received, in one list
 * each.
 */
using System.Collections.Generic;

namespace NetworkFrame
{
		public class ReceiveItemData
		{
				public List<AttElement> i1 { get; set; }
				public List<Equip> i2 { get; set; }
				public List<Card> cards { get; set; }
		}

		public class UnionPVPRedeem : NetMsg
		{
				public ReceiveItemData data { get; set; }
		}
}
