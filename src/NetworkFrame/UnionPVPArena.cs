/*
 * Union PVP card slots and arenas. CardUnit works out its role from the slot index c and fetches
 * static card data by the card id i.
 */
using System.Collections.Generic;
using GameCore;

namespace NetworkFrame
{
		public class CardUnit
		{
				public int i { get; set; } //cardId
				public int x { get; set; } //str
				public int lv { get; set; } //level;
				public int s { get; set; }
				public int c { get; set; } //position

				public CommonCardData card
				{
						get
						{
								// The static data is looked up again on every access and is not
								// cached.
								return GameCore.NewStaticData.Instance.PlayerDataList.GetElement(this.i);
						}
				}

				/// <summary>
				/// Slots 0–4 are main and slots 5–9 are bench, and both count as applied. So c=7 is
				/// applied and bench, while -1 or 10 is neither.
				/// </summary>
				public bool isApply{
						get{
								return c >= 0 && c <= 9;
						}
				}

				public bool isMain{
						get{
								return c >= 0 && c <= 4;
						}
				}

				public bool isBench{
						get{
								return c >= 5 && c <= 9;
						}
				}
		}

		public class UnionPVPArena
		{
				public List<NetworkFrame.skillEle> skill { get; set; }

				public int _id;
				public int i;
				public int strT { get; set; }
				public string wuid;
				public string n;
				public int dc; // 防守cd
				public int t; // 领取奖励时间
				public List<CardUnit> cards;

				public string unId;
				public string unName;
				public string unIcon;
		}
}
