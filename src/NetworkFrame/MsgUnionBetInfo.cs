/*
 * One union bet record, stored as public fields and identified by the string _id.
 */
namespace NetworkFrame
{
		public class MsgUnionBetInfo
		{
				public string _id;
				public int cp;
				public int et;
				public int iId;
				public int ip;
				public int lt;
				public int mp;
				public long u;
				public string un;
				public string unId;
				public int ef;
		}
}
