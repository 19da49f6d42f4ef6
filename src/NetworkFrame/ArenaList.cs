/*
 * Holds union PVP arena state from the server, with strongholds indexed by a zero-based id.
 */
using System.Collections.Generic;

namespace NetworkFrame
{
		public class RewardInfo{
				public int t { get; set; }
				public AwardItemData r { get; set; }
		}

		public class ArenaList
		{
				// 工會据点 pointArea
				public Dictionary<int,UnionPVPArenaPoint> pointDic = new Dictionary<int,UnionPVPArenaPoint>();
				/// <summary>
				/// Setting areaList rebuilds pointDic and first decrements each point's own _id, so
				/// server id 1 becomes key 0; a repeated id makes Dictionary.Add throw.
				/// </summary>
				public List<UnionPVPArenaPoint> areaList { set { pointDic.Clear (); foreach (UnionPVPArenaPoint a in value) { a._id--; pointDic.Add (a._id, a); } } }


				public int cdCount { get; set; }	// 防守cd次数
				public int cdTime{ get; set; }	//防守cd结束时间

				public List<RewardInfo> rewardList{ get; set; }	//读取可否领取奖励的据点信息

				public int myId{ get; set; }
				/// <summary>
				/// MyId applies the same minus-one shift to myId, so it matches the pointDic keys.
				/// </summary>
				public int MyId{ get { return myId - 1; } }

		}
}
