/*
 * Union PVE settings such as daily challenge count, cooldown and bet parameters, with their config
 * wrapper and an effect-update message that carries AttEffect lists.
 */
using System.Collections.Generic;

namespace NetworkFrame
{
		public class UnionPveConfigData
		{
				public int challenge_number_per_day;
				public int cooldown_sec;

				public int bet_min_inc { get; set; }
				public int bet_determine_internal { get; set; }
				public int bet_during;
		}

		public class MsgUpdateEffectResult : NetMsg
		{
				public List<AttEffect> e;
		}

		public class UnionPveConfig
		{
				public UnionPveConfigData data;
		}
}
