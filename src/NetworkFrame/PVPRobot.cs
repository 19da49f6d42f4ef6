/*
 * PVP robot definition whose players setter also builds typed CardUnit entries from the raw
 * integer rows.
 */
using System.Collections.Generic;

namespace NetworkFrame
{
		public class PVPRobot
		{
				public int s;
				public int id;
				public int areaId;
				public int arenaId;
				public string n;
				public int i;
				private List<List<int>> cards_data;

				public List<List<int>> players {
						get{ return cards_data; }
						// Each row needs at least four ints, read as i, lv, s and x, and c takes
						// the row index. For example, row 2 [1001,5,3,80] gives i=1001, lv=5, s=3,
						// x=80 and c=2.
						set {
								this.cards = new List<CardUnit>();

								int i = 0;
								foreach (List<int> ele in value) {
										this.cards.Add (new CardUnit ());
										this.cards [i].i = ele [0];
										this.cards [i].lv = ele [1];
										this.cards [i].s = ele [2];
										this.cards [i].x = ele [3];
										this.cards [i].c = i;

										i++;
								}
						}
				}

				public List<CardUnit> cards;
		}

		public class PVPRobotList
		{
				public List<PVPRobot> data;
		}
}
