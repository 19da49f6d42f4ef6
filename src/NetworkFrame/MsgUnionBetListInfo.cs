/*
 * Network message that wraps a list of union bet records in data.
 */
using System.Collections.Generic;

namespace NetworkFrame
{
		public class MsgUnionBetListInfo : NetMsg
		{
				public List<MsgUnionBetInfo> data;
				/// <summary>
				/// =1 or -1 有没有在公会
				/// </summary>
				public int rCb;
		}
}
