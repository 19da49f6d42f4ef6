/*
 * Static card-soul rows that map an _id to a cardId, plus their list root.
 */
using System.Collections.Generic;

namespace NetworkFrame
{
		public class StaticCardSoul
		{
				public int _id;
				public int cardId;
				public string n;
		}

		public class StaticCardSoulRoot
		{
				public List<StaticCardSoul> data;
		}
}
