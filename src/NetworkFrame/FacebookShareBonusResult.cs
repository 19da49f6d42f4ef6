/*
 * Share-bonus reply with attribute, equipment and card reward lists, plus luck, c and s.
 */
using System.Collections.Generic;

namespace NetworkFrame
{
		public class FacebookShareBonusResult : NetMsg
		{
				public int luck;
				public int c;
				public string s;
				public List<AttElement> i1;
				public List<Equip> i2;
				public List<Card> cards;
		}
}
