using System;
using System.Collections.Generic;
using GameCore;

namespace NetworkFrame
{
		/// <summary>
		///  用户资金对象
		/// </summary>
		public class UserBank
		{
		#region Normal Gameplay experience
				/// <summary>
				/// 等级
				/// </summary>
				public int lv { get; set; }

				/// <summary>
				/// vip
				/// </summary>
				public int vip { get; set; }

				/// <summary>
				/// EXP
				/// </summary>
				public int ex { get; set; }

				/// <summary>
				/// 体力
				/// </summary>
				public double en_t;
				/// <summary>
				/// Energy refills lazily on read: elapsed seconds times energy_restore are added
				/// and capped at MAXENGRY. With a rate of 0.01 and 300 s elapsed, 10 energy becomes
				/// 13. A zero timestamp or a full bar returns the stored value unchanged.
				/// </summary>
				public float en { 
						get {
								if ( en_t == 0) { return en_val; }
								if ( en_val >= GameInfo.MAXENGRY) { en_t = Utility.ConvertToUnixTimestamp (DateTime.Now); return en_val; }
								// The Max against en_val keeps a clock that moved backwards from
								// draining energy.
								en_val = Math.Max (en_val, en_val + (float)((Utility.ConvertToUnixTimestamp (DateTime.Now) - en_t) * NewStaticData.Instance.SystemConfig.data.energy_restore));
								en_val = Math.Min (GameInfo.MAXENGRY, en_val);
								en_val = Math.Max (en_val, 0);
								// The stamp moves forward on every read, so the same time span is
								// never counted twice.
								en_t = Utility.ConvertToUnixTimestamp (DateTime.Now);
								return en_val;
						} 
						set { 
								en_val = value; 
						} 
				}

				/// <summary>
				/// 精力
				/// </summary>
				public double sp_t;
				/// <summary>
				/// Spirit refills the same way with spirit_restore, but a zero timestamp means full
				/// spirit (MAXSP). Like energy, the stamp also updates when spirit is already
				/// full.
				/// </summary>
				public float sp {
						get {
								if (sp_t == 0)
										sp_val = GameInfo.MAXSP;
								else {
										if (sp_val < GameInfo.MAXSP) {
												sp_val = Math.Min (GameInfo.MAXSP, Math.Max (sp_val, sp_val + (float)((Utility.ConvertToUnixTimestamp (DateTime.Now) - sp_t) * NewStaticData.Instance.SystemConfig.data.spirit_restore)));
										}
										sp_val = Math.Max (sp_val, 0);
								}
								sp_t = Utility.ConvertToUnixTimestamp (DateTime.Now);
								return sp_val;
						} 
						set {
								sp_val = value;
						} 
				}

				public int v{ get; set; } //钻石
				public int xd{ get; set; } //vip
				public int mp{ get; set; } //魔魂
				public int k{ get; set; } //K
				public int jb{ get; set; } //金币
				public int yb{ get; set; } //钞票
				public int fp{ get; set; }
				public int rp{ get; set; }
				#endregion

				public int Kudos { get; set; }

				/// <summary>
				/// 我是土豪
				/// </summary>
				public int Zhufu_Stone { get; set; } //祝福神石
				public int HongBaoShi_Stone { get; set; } //红包石
				public int Soal_Stone { get; set; } //灵魂石

				/// <summary>
				/// 魂之轮回
				/// </summary>

				public int Pata_Coin { get; set; }	// ATK卡片基因
				public int QiangHuaStone { get; set; }	// 强化石
				public int JinJieStone { get; set; }	// 晋级石

				/// <summary>
				/// 天下第一
				/// </summary>
				public int LabaCount { get; set; } //TAoResponse

				/// <summary>
				/// 世界联赛
				/// </summary>
				public int LeagueA_Reward_Small { get; set; } //3 world league coin
				public int LeagueA_Reward_Big { get; set; } //1 world league coin big

				// 排行奖励的代币
				public int LeagueA_Reward { get; set; } // 世界联赛     代币

				public int LeagueS_Reward { get; set; } //暂时不用
				/// <summary>
				/// 我是摸金达人
				/// </summary>
				public int QiuPiao { get; set; }	//球票
				/// <summary>
				/// 训练家的卡片
				/// </summary>
				public int Pro_Train_Token { get; set; }	// 卡片教练代币
				public int Mgr_Exp { get; set; } // 经理经验

				public int LeagueType { get; set; } // 0,无联赛参加 1，我参加联赛就是每年9月份到12月

				/// <summary>
				/// Read from the team level table at index lv-1, so lv must be at least 1. The
				/// setter ignores writes so deserialization does not fail.
				/// </summary>
				public int TalentPoints { get { return NewStaticData.Instance.TeamExpList [lv - 1].limit [4]; } set {} }

				/// <summary>
				/// OFFLINE Stamina
				/// </summary>
				public int ld { get; set; } //offlineStamina 离线体力

				public int md_tick1 { get; set; } // 钞票石 energy
				public int md_tick2 { get; set; } // 卷轴 Material
				public int fragment_gold { get; set; } //金块碎片 gold
				public int fragMent_orange { get; set; } //橙色碎片 orange
				public int fragMent_red { get; set; } //红色碎片 Red

				public Dictionary<int,int> flagmentGroup = new Dictionary<int,int>();
				public Dictionary<int,int> flagmentGroup1 = new Dictionary<int,int>();

				public int baohu_stone { get; set; } //保护石
				public int julebu_gx { get; set; } //俱乐部贡献
				public int julebu_exp { get; set; } //俱乐部经验
				public int ladder_point { get; set; } //积分赛积分

				/// 扭蛋
				public Dictionary<int, Niudan> nuDic = new Dictionary<int, Niudan> ();
				/// <summary>
				/// Write-only: rebuilds nuDic keyed by i; a later duplicate overwrites the earlier
				/// one.
				/// </summary>
				public List<Niudan> nu { set { nuDic.Clear (); foreach (var a in value) { nuDic [a.i] = a; } }}

				private float en_val;
				private float sp_val;
		
				private List<AttEffect> e_val;
				private List<AttEffect> e_val_lea;

				/// <summary>
				/// 监控属性
				/// </summary>

				public int bj{get;set;}
				public int ad_bj { get; set; }
		
				public Daily dailyInfo {
						get;
						set;
				}

				/// <summary>
				/// Null writes are ignored, so a reply without effects keeps the last known list.
				/// </summary>
				public List<AttEffect> e 
				{
						get { return e_val; }
						set { if (value != null) { e_val = value; } } }


				public List<AttEffect> e_lea 
				{
						get { return e_val_lea; }
						set { if (value != null) { e_val_lea = value; } } }

		}
}
