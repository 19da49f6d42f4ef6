/*
 * Union PVP fight reply whose data holds the fight type, replay and rewards. The reward lists have
 * the same shape as MsgPveRewardInfo. UniontElement is a separate i/a pair.
 */
using System.Collections.Generic;

namespace NetworkFrame
{
		public class FightingData
		{
				public int fightingType;
				public UnionPvpRewardInfo rewards { get; set; }
				public MsgReplay replay;
		}

		public class UnionPvpRewardInfo
		{
				public List<AttElement> i1;
				public List<Equip> i2;
				public List<Card> cards;
				public List<AttElement> uI1;
		}

		public class UniontElement
		{
				public int i;
				public int a;
		}

		public class UnionPVPFighting : NetMsg
		{
				public FightingData data;
		}
}
