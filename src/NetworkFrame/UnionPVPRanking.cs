/*
 * Union PVP ranking reply with the top union rows, plus the caller's own rank in selfRank.
 */
using System.Collections.Generic;

namespace NetworkFrame
{
		public class RankItem
		{
				public int sort_index;

				public string unid { get; set; }
				/// <summary>
				/// point is typed as a string, so comparing two values orders them as text, which
				/// puts "9" after "10".
				/// </summary>
				public string point  { get; set; }
				public string unName { get; set; }
				public string unIcon  { get; set; }
				public int lv  { get; set; }
				public string ln  { get; set; }

				public bool is_apply;
				public int rank_order  { get; set; }//The rank of the Guild
		}

		public class RankInfo
		{
				public List<RankItem> topRank  { get; set; }
				public int selfRank  { get; set; }
		}

		public class UnionPVPRanking : NetMsg
		{
				public RankInfo data { get; set; }
		}
}
