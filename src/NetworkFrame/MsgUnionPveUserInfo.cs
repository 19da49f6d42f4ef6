namespace NetworkFrame
{
		/// <summary>
		/// The player's union PVE counters; remaining challenges can be read as c minus d.
		/// </summary>
		public class MsgUnionPveUserInfo
		{
				/// <summary>
				/// 已挑战次数
				/// </summary>
				public int d;
				/// <summary>
				/// 可挑战次数
				/// </summary>
				public int c;
				/// <summary>
				/// 投注点数
				/// </summary>
				public int p;
		}
}
