/*
 * A union PVP stronghold whose arena setter indexes its arenas into areaDic by _id.
 */
using System.Collections.Generic;

namespace NetworkFrame
{
		public class UnionPVPArenaPoint
		{
				public int _id { get; set; } // 据点ID
				public Dictionary<int,UnionPVPArena> areaDic = new Dictionary<int, UnionPVPArena> ();

				/// <summary>
				/// This property is write-only. Each assignment clears areaDic first, and a
				/// repeated _id makes Add throw.
				/// </summary>
				public List<UnionPVPArena> arena { 
						set { 
								areaDic.Clear (); 
							foreach (UnionPVPArena a in value) { 
										areaDic.Add(a._id, a); 
								}
						} 
				} 
				public int t;
				public int tp; // 再次领取奖励时间
				public string unIcon;
				public string unId;
				public string unName;
				public int v;
        public int endTime;// 据点争夺倒计时结束时间
		}
}
