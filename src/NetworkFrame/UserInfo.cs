/*
 * Player records. UserInfo holds id, name and a UserBank, and DetailUserInfo adds cards.
 * UserInfoBank is a smaller set of bank fields with attribute, Niudan and effect lists.
 */
using System.Collections.Generic;

namespace NetworkFrame
{
		public class UserInfoBank
		{
				public int vip { get; set; }
				public int k { get; set; }
				public int v { get; set; }
				public List<AttElement> ii { get; set; }
				public List<Niudan> nu{ get; set; }
				public List<AttEffect> e{ get; set; }
		}

		public class UserInfo
		{
				public long id { get; set;}

				public string name { get; set;}

				public UserBank userbank{ get; set; }
		}

		public class DetailUserInfo:UserInfo
		{
				public List<Card> cards{ get; set; }
		}
}
