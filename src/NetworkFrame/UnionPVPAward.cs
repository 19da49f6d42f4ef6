/*
 * Award payload with reward-element, equipment and card lists, plus the network message that
 * carries it.
 */
using System.Collections.Generic;

namespace NetworkFrame
{
		public class AwardItemData
		{
				public List<EventMsgRewardElement> i1 { get; set; }
				public List<Equip> i2 { get; set; }
				public List<Card> cards { get; set; }
		}

		public class UnionPVPAward : NetMsg
		{
				public AwardItemData data { get; set; }
		}
}
