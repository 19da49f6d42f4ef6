/*
 * PVE reward bundle with attribute, equipment and card lists, plus a second attribute list uI1.
 */
using System.Collections.Generic;

namespace NetworkFrame
{
		public class MsgPveRewardInfo
		{
				public List<AttElement> i1;
				public List<Equip> i2;
				public List<Card> cards;
				public List<AttElement> uI1;
		}
}
