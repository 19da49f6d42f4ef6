/*
 * Keeps the signed-in player's session state in static fields: identity, replay counters, the
 * resource bank, owned cards and equipment, and a five-position lineup. Attribute lists pass
 * through SetBankInfo into the private UserBank. A team-experience change there makes reset_exp
 * recompute level and level progress, and then UpdataInfo subscribers are invoked. Cards sit in a
 * flat list and in a layout dictionary keyed by position 0 to 4; equipment sits in eight per-type
 * lists plus WearTable, keyed by position * EQUIPCOUNT + slot. Level, star and awakening figures
 * come from NewStaticData tables, which must be loaded first; the remaining helpers map quality or
 * position indices to sprite names and labels.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using NetworkFrame;
using UIManager;

namespace GameCore {
    /// <summary>
    /// Every member is static, so all callers share one copy of this state, and Reset clears only
    /// part of it.
    /// </summary>
    public class GameInfo {
        public static int mUserID = 0;
        public static int mOldUserID = 0;
        public static int mWorldID = 0;
        public static string mWorldName;
        public static string mUserName = string.Empty;
        public static long mPlayerID = 0;
        public static int mPlayerLogoID = 0;
        public static string mPlayerName = string.Empty;
        public static string mTeamLeader = string.Empty;
        public const int MAXEXP = 100000;
        /// <summary>
        /// Indexes TeamExpList by Bank.lv - 1, so Bank.lv must be at least 1; reset_exp sets it
        /// that way. For example, lv 3 reads row 2's energy cap.
        /// </summary>
        public static int MAXENGRY {
            get { return NewStaticData.Instance.TeamExpList[Bank.lv - 1].energy_top; }
        }
        /// <summary>
        /// Always reports NORMAL, whatever the calendar.
        /// </summary>
        public static FESTIVAL FestivalDay {
            get { return FESTIVAL.NORMAL; }
        }
        /// <summary>
        /// Falls back to 8 while SystemConfig has not been loaded, so the cap can be read before
        /// static data arrives.
        /// </summary>
        public static int MAXSP {
            get {
                if (NewStaticData.Instance.SystemConfig == null)
                    return 8;
                return NewStaticData.Instance.SystemConfig.data.spirit_top;
            }
        }
        /// <summary>
        /// The US locale allows 15 characters and every other locale allows 14.
        /// </summary>
        public static int TEAM_NAME_LENGTH {
            get {
                if (Config.mCurLocal == Local.Local_US)
                    return 15;
                return 14;
            }
        }
        //每周固定的幅度，body_ball play_ability player_ability
        public static List<int> conf;
        //封闭的幅度 exp_ball train_speed refit_speed t_500d
        public static List<int> close_conf;

        //Replay的时候记录自己的team_id
        public static int mReplaySelftSideId;
        public static double mReplayEastAddCount;
        public static double mReplayEastDecCount;
        public static double mReplayWestAddCount;
        public static double mReplayWestDecCount;

        public static string mToken = string.Empty;
        public static bool FirstPayed = false;
        public static bool init = false;
        public static int showSevenDaysReward = -1;

        //test
        public static bool mDebug = false;        
        public static bool mNet = true;
        public static string mServerIp = "http://192.168.58.241:1338/";

        /// <summary>
        /// Cleared by Reset along with mOnlineInfo and init.
        /// </summary>
        public static NetworkFrame.MsgReplay mReplayInfo = null;          
        /// <summary>
        /// Public wrapper over the private updateInfo event; handlers added here run after each
        /// bank update made through SetBankInfo and after InvokeBankInfoUpdate.
        /// </summary>
        public static event UpdateInfoCallBack UpdataInfo { add {updateInfo += value;} remove {updateInfo -= value;} }
        /// <summary>
        /// Clears init, the replay and online info, and replaces the bank with an empty one; cards,
        /// layout, equipment lists, WearTable and mLevelExp/mLevelMaxExp keep their values, so
        /// ClearCard and ClearEquip are needed to empty those.
        /// </summary>
        public static void Reset(){
            init = false;
            mReplayInfo = null;
            mOnlineInfo = null;
            // A new object replaces the old bank, so any UserBank reference or fragment dictionary
            // fetched before Reset still points at the old data.
            mBank = new NetworkFrame.UserBank();
        }
        public static int mClearedChaNum = 0;
        public static NetworkFrame.MatchRewardInfo mRewardInfo = new NetworkFrame.MatchRewardInfo();
        /// <summary>
        /// Fraction of the current level already earned, for a progress bar. For example, mLevelExp
        /// 250 and mLevelMaxExp 1000 give 0.25. Returns 1.0 when the span is 0, as it is before
        /// reset_exp has ever run, which avoids a division by zero.
        /// </summary>
        public static float get_exp_offset(){
            if(mLevelMaxExp == 0){
                return 1.0f;
            }
            return (float)mLevelExp/(float)mLevelMaxExp;
        }
        /// <summary>
        /// Returns the span of the current level as last computed by reset_exp; it is 0 until then.
        /// </summary>
        public static int get_level_max_exp(){
            return mLevelMaxExp;
        }
        /// <summary>
        /// Derives Bank.lv, mLevelExp and mLevelMaxExp from Bank.ex by treating each TeamExpList
        /// row's limit[0] as a cumulative experience threshold. Example with limits 0, 100, 300: ex
        /// 150 fails the i=1 test (150 &lt; 100), passes at i=2, so lv = 2, span = 300 - 100 = 200,
        /// progress = 150 - 100 = 50.
        /// </summary>
        public static void reset_exp(){
            // The configured level cap is clamped to the table size so GetElement(i) stays inside
            // the table.
            int _cur_team_level_max = NewStaticData.Instance.SystemConfig.data.team_level_max;
            if (_cur_team_level_max > NewStaticData.Instance.TeamExpList.size) {
                _cur_team_level_max = NewStaticData.Instance.TeamExpList.size;
            }
            // The loop starts at 1 because each level's span needs the row before it.
            for(int i=1;i<_cur_team_level_max;i++){
                if(Bank.ex < NewStaticData.Instance.TeamExpList.GetElement(i).limit[0]){
                    Bank.lv = i;
                    mLevelMaxExp = NewStaticData.Instance.TeamExpList.GetElement(i).limit[0] - NewStaticData.Instance.TeamExpList.GetElement(i-1).limit[0];
                    mLevelExp = Bank.ex - NewStaticData.Instance.TeamExpList.GetElement(i-1).limit[0];
                    return;
                }
            }
            // Experience at or above every threshold in range lands here: the level becomes the
            // cap.
            Bank.lv = _cur_team_level_max;
            // The last row used is clamped to size - 1, and the row before it is also read, so the
            // table needs at least two rows. Both progress and span are set to that row's span, so
            // get_exp_offset returns 1 at the top level.
            int _top_row = Mathf.Min(Bank.lv, NewStaticData.Instance.TeamExpList.size - 1);
            mLevelMaxExp = mLevelExp = NewStaticData.Instance.TeamExpList.GetElement(_top_row).limit[0] - NewStaticData.Instance.TeamExpList.GetElement(_top_row-1).limit[0];
        }
        /// <summary>
        /// Same threshold search as reset_exp but for an arbitrary experience value, and it leaves
        /// the bank untouched. With limits 0, 100, 300, experience 150 returns 2 and 99 returns 1.
        /// Anything beyond the last checked threshold returns the clamped cap.
        /// </summary>
        public static int get_level_frome_exp(int _exp){
            int _cur_team_level_max = NewStaticData.Instance.SystemConfig.data.team_level_max;
            if (_cur_team_level_max > NewStaticData.Instance.TeamExpList.size) {
                _cur_team_level_max = NewStaticData.Instance.TeamExpList.size;
            }
            for(int i=1;i<_cur_team_level_max;i++){
                if(_exp < NewStaticData.Instance.TeamExpList.GetElement(i).limit[0]){
                    return i;
                }
            }
            return _cur_team_level_max;
        }
        public static List<int> match_return_one;
        /// <summary>
        /// The player's resource bank; Reset replaces it, and it is read through Bank and the
        /// GetBankInfo overloads.
        /// </summary>
        private static UserBank mBank = new UserBank ();        

        /// <summary>
        /// Owned cards in insertion order; GetCard searches this list linearly.
        /// </summary>
        private static List<Card> mCards = new List<Card> ();
        /// <summary>
        /// Lineup cards keyed by their c value; UpdateLayoutCard only stores keys 0 to 4, matching
        /// PG, SG, SF, PF and C.
        /// </summary>
        private static Dictionary<int, Card> mCardsLayout = new Dictionary<int, Card> ();
        /// <summary>
        /// Stride for the worn-equipment key pos * EQUIPCOUNT + slot. Slots must stay below 20 for
        /// GetEquipSlot to decode the key: position 2, slot 3 gives 43, and 43 / 20 = 2 with 43 %
        /// 20 = 3.
        /// </summary>
        private const int EQUIPCOUNT = 20;
        /// <summary>
        /// One list per equipment type; AddEquip chooses among the eight lists by data.c from 1 to
        /// 8, in the order declared here.
        /// </summary>
        public static List<Equip> Headdress = new List<Equip>();
        public static List<Equip> BallCloth = new List<Equip>();
        public static List<Equip> Shoes = new List<Equip>();
        public static List<Equip> Medals = new List<Equip>();
        public static List<Equip> Tattoos = new List<Equip>();
        public static List<Equip> Rings = new List<Equip>();
        public static List<Equip> BiZhang = new List<Equip>();
        public static List<Equip> Logo = new List<Equip>();

        /// <summary>
        /// Worn equipment keyed by each item's s value; an s of 0 is what HasIdleEquip and
        /// GetEquipSlot treat as not worn.
        /// </summary>
        public static Dictionary<int, Equip> WearTable = new Dictionary<int, Equip>();

        public delegate void UpdateInfoCallBack ();
        /// <summary>
        /// Backing event for UpdataInfo; it is null while there are no subscribers, so every call
        /// site checks for null first.
        /// </summary>
        private static event UpdateInfoCallBack updateInfo;

        public static MsgCountDownAwardInfo mOnlineInfo = null;
        public static MsgActiveInfoRoot mActiveInfoRoot;
        public static List<CommonCardData> selectCards = new List<CommonCardData>();
        public static List<SelectItem> chapterSelectItems = new List<SelectItem> ();
        public static LegendInfo CurLegendInfo;
        public static LegendChapter ChaperInfo;
        //当前进入的游戏模式
        public static REPLAY_TYPE mReplayType = REPLAY_TYPE.PVE;
        public static FIELD_TYPE mFieldType = FIELD_TYPE.NORMAL;
        //第二个卡片存在标示
        public static bool showSecondCard = false;
        public static bool fast_mode = false;
        public static bool slam_style = false; 

        public static List<Vector3> mMatchCardList = new List<Vector3>();
        public static int mReplayLevel = -1;
        public static bool isElite = false;
        public static int curChapterId = 0;
        public static bool showNotice = false;

        public static NetworkFrame.TeamCoach mTeamCoach;
        public static bool mHasJudge = false;

        public static bool mInitedSecondPassword = false;
        public static EvoStatusElement EvolStatusResult = new EvoStatusElement ();

        public static bool mPageHelperInit = false;
        public static int mPageHelperParam = 0;

        /// <summary>
        /// Experience earned inside the current level; reset_exp writes it.
        /// </summary>
        public static int mLevelExp = 0;
        /// <summary>
        /// Experience span of the current level; reset_exp writes it, and 0 means it has not yet
        /// been computed.
        /// </summary>
        public static int mLevelMaxExp = 0;

        public static Section CurSection;

        public static string WuidUserId;
        public static string WuidUserPass;

        public static GameObject m_current_plant = null;
        public static int old_team_price = 0;
        public static bool m_plant_load_fail = false;
        public static int MainPageGuideIndex = -1;

        /// <summary>
        /// Adds up the eight type lists; WearTable is not included in the sum.
        /// </summary>
        public static int GetEquipCount () {
            return Headdress.Count + BallCloth.Count + Shoes.Count +
            Medals.Count + Tattoos.Count + Rings.Count + BiZhang.Count +
            Logo.Count;
        }

        /// <summary>
        /// Copies three fields straight from the bank message, taking ld from its k field, then
        /// applies its attribute list through SetBankInfo, which also invokes subscribers.
        /// </summary>
        public static void SetBank (UserInfoBank bankInfo) {
            mBank.e     = bankInfo.e;
            mBank.ld     = bankInfo.k;
            mBank.nu    = bankInfo.nu;
            SetBankInfo (bankInfo.ii);
        }

        /// <summary>
        /// Runs subscribers without changing the bank, for callers that used SetBankInfo(element,
        /// false) to batch several changes.
        /// </summary>
        public static void InvokeBankInfoUpdate(){
            UnityEngine.Debug.Log(">>>>>>>>>>>>>>>>>>>>>>InvokeBankInfoUpdate:");
            if (updateInfo != null)
                    updateInfo ();

        }
        /// <summary>
        /// Inclusive id range for card fragments; the default branches of SetBankInfo and
        /// GetBankInfo and GetFlagmentType use the same bounds.
        /// </summary>
        public static bool isCardFragment(int i){
            return 30201 <= i && i <= 30500;
        }

        /// <summary>
        /// Inclusive id range for equipment fragments; it directly follows the card-fragment range,
        /// so the two never overlap.
        /// </summary>
        public static bool isEquipFragment(int i){
            return 30501 <= i && i <= 30800;
        }

        /// <summary>
        /// Looks up the id's StaticDataType and accepts anything between the package start and end
        /// values inclusive; it relies on the enum's ordering.
        /// </summary>
        public static bool isItemPack(int i){
            StaticDataType t = NewStaticData.Instance.GetType(i);

            return (StaticDataType.ItemPackageStart <= t && t <= StaticDataType.ItemPackageEnd);
        }
        public static bool isItemPack(StaticDataType t){
            return (StaticDataType.ItemPackageStart <= t && t <= StaticDataType.ItemPackageEnd);
        }

        /// <summary>
        /// Inclusive 0 to 30100, below both fragment ranges.
        /// </summary>
        public static bool isCommonItem(int i){
            return 0 <= i && i <= 30100;
        }

        /// <summary>
        /// Applies a list of absolute values: each element's i selects a bank field and a replaces
        /// that field rather than adding to it. Subscribers run once after the whole list, and they
        /// run even when the list is empty. The list must not be null; AddItems checks this before
        /// calling.
        /// </summary>
        public static void SetBankInfo (List<AttElement> atts) {
            foreach (AttElement ae in atts) {
                switch (ae.i) {
                    case (int)BankAttType.Manager_Exp:
                        mBank.Mgr_Exp = ae.a;
                        break;
                    case (int)BankAttType.Team_Exp:
                        // Recomputing straight after storing ex keeps Bank.lv and the
                        // level-progress fields consistent with the new experience.
                        mBank.ex = ae.a;
                        reset_exp();
                        break;
                    case (int)BankAttType.Game_Coin:
                        mBank.yb = ae.a;
                        break;
                    case (int)BankAttType.Money_Coin:
                        mBank.jb = ae.a;
                        break;
                    case (int)BankAttType.Energy:
                        mBank.en = ae.a;
                        // The timer value is cast to int here, while the single-element overload
                        // assigns element.t unchanged.
                        mBank.en_t = (int)ae.t;
                        break;
                    case (int)BankAttType.Xunlian_Point:
                        mBank.xd = ae.a;
                        break;
                    case (int)BankAttType.Sprite:
                        mBank.sp = ae.a;
                        mBank.sp_t = ae.t;
                        break;
                    case (int)BankAttType.Friend_Point:
                        mBank.fp = ae.a;
                        break;
                    case (int)BankAttType.Renpin_Point:
                        mBank.rp = ae.a;
                        break;
                    case (int)BankAttType.Kudos:
                        mBank.Kudos = ae.a;
                        break;
                    case (int)BankAttType.Pata_Coin:
                        mBank.Pata_Coin = ae.a;
                        break;
                    case (int)BankAttType.Zhufu_Stone:
                        mBank.Zhufu_Stone = ae.a;
                        break;
                    case (int)BankAttType.Soel_Stone:
                        mBank.Soal_Stone = ae.a;
                        break;
                    case (int)BankAttType.Baohu_Stone:
                        mBank.baohu_stone = ae.a;
                        break;
                    case (int)BankAttType.Qiupiao:
                        mBank.QiuPiao = ae.a;
                        break;
                    case (int)BankAttType.Laba:
                        mBank.LabaCount = ae.a;
                        break;
                    case (int)BankAttType.TianFu_Point:
                        mBank.TalentPoints = ae.a;
                        break;
                    case (int)BankAttType.Biji:
                        mBank.bj = ae.a;
                        break;
                    case (int)BankAttType.AdBiji:
                        mBank.ad_bj = ae.a;
                        break;
                    case (int)BankAttType.Fragment_Orange:
                        mBank.fragMent_orange = ae.a;
                        break;
                    case (int)BankAttType.Fragment_Gold:
                        mBank.fragment_gold = ae.a;
                        break;
                    case (int)BankAttType.Fragment_Red:
                        mBank.fragMent_red = ae.a;
                        break;
                    case (int)BankAttType.QiangHuaStone:
                        mBank.QiangHuaStone = ae.a;
                        break;
                    case (int)BankAttType.JinJieStone:
                        mBank.JinJieStone = ae.a;
                        break;
                    case (int)BankAttType.HongBaoShi_Stone:
                        mBank.HongBaoShi_Stone = ae.a;
                        break;
                    case (int)BankAttType.LeagueA_Reward_Small:
                        mBank.LeagueA_Reward_Small = ae.a;
                        break;
                    case (int)BankAttType.LeagueA_Reward_Big:
                        mBank.LeagueA_Reward_Big = ae.a;
                        break;
                    case (int)BankAttType.LeagueA_Reward:
                        mBank.LeagueA_Reward = ae.a;
                        break;
                    case (int)BankAttType.LeagueS_Reward:
                        mBank.LeagueS_Reward = ae.a;
                        break;
                    case (int)BankAttType.Pro_Train_Token:
                        mBank.Pro_Train_Token = ae.a;
                        break;
                    case (int)BankAttType.Julebu_Gx:
                        mBank.julebu_gx = ae.a;
                        break;
                    case (int)BankAttType.Julebu_Jy:
                        mBank.julebu_exp = ae.a;
                        break;
                    case (int)BankAttType.Ladder_Point:
                        mBank.ladder_point = ae.a;
                        break;
                    case (int)BankAttType.MD_Tick1:
                        mBank.md_tick1 = ae.a;
                        break;
                    case (int)BankAttType.MD_Tick2:
                        mBank.md_tick2 = ae.a;
                        break;
                    default:
                        // Card-fragment counts: zero or less removes the entry, so this path
                        // leaves only positive counts in flagmentGroup; a positive count adds or
                        // overwrites the entry.
                        if (30201 <= ae.i && ae.i <= 30500) {
                            if (ae.a <= 0) {
                                if (mBank.flagmentGroup.ContainsKey (ae.i))
                                    mBank.flagmentGroup.Remove (ae.i);
                            } else {
                                mBank.flagmentGroup [ae.i] = ae.a;
                            }
                        } else if (30501 <= ae.i && ae.i <= 30800) {
                            if (ae.a <= 0) {
                                if (mBank.flagmentGroup1.ContainsKey (ae.i))
                                    mBank.flagmentGroup1.Remove (ae.i);
                            } else {
                                mBank.flagmentGroup1 [ae.i] = ae.a;
                            }
                        }
                        break;
                }
            }
            UnityEngine.Debug.Log(">>>>>>>>>>>>>>>>>>>>>>updateInfo.Invoke:");
            if (updateInfo != null)
                updateInfo ();
        }

        /// <summary>
        /// Same as the two-argument overload with notification on.
        /// </summary>
        public static void SetBankInfo (AttElement element) {
            SetBankInfo (element, true);
        }

        /// <summary>
        /// Applies one absolute value. Unlike the list overload, a fragment count of zero or less
        /// is stored as it is rather than removing the key, so the fragment dictionaries can hold
        /// zero entries after this path. With notice false no subscriber runs, and the caller can
        /// batch updates and then call InvokeBankInfoUpdate.
        /// </summary>
        public static void SetBankInfo (AttElement element, bool notice) {
            switch (element.i) {
                case (int)BankAttType.Manager_Exp:
                    mBank.Mgr_Exp = element.a;
                    break;
                case (int)BankAttType.Team_Exp:
                    mBank.ex = element.a;
                    reset_exp();
                    break;
                case (int)BankAttType.Game_Coin:
                    mBank.yb = element.a;
                    break;
                case (int)BankAttType.Money_Coin:
                    mBank.jb = element.a;
                    break;
                case (int)BankAttType.Energy:
                    mBank.en = element.a;
                    mBank.en_t = element.t;
                    break;
                case (int)BankAttType.Xunlian_Point:
                    mBank.xd = element.a;
                    break;
                case (int)BankAttType.Sprite:
                    mBank.sp = element.a;
                    mBank.sp_t = element.t;
                    break;
                case (int)BankAttType.Friend_Point:
                    mBank.fp = element.a;
                    break;
                case (int)BankAttType.Renpin_Point:
                    mBank.rp = element.a;
                    break;
                case (int)BankAttType.Kudos:
                    mBank.Kudos = element.a;
                    break;
                case (int)BankAttType.Pata_Coin:
                    mBank.Pata_Coin = element.a;
                    break;
                case (int)BankAttType.Zhufu_Stone:
                    mBank.Zhufu_Stone = element.a;
                    break;
                case (int)BankAttType.Soel_Stone:
                    mBank.Soal_Stone = element.a;
                    break;
                case (int)BankAttType.Baohu_Stone:
                    mBank.baohu_stone = element.a;
                    break;
                case (int)BankAttType.Qiupiao:
                    mBank.QiuPiao = element.a;
                    break;
                case (int)BankAttType.Laba:
                    mBank.LabaCount = element.a;
                    break;
                case (int)BankAttType.TianFu_Point:
                    mBank.TalentPoints = element.a;
                    break;
                case (int)BankAttType.Biji:
                    mBank.bj = element.a;
                    break;
                case (int)BankAttType.AdBiji:
                    mBank.ad_bj = element.a;
                    break;
                case (int)BankAttType.MD_Tick1:
                    mBank.md_tick1 = element.a;
                    break;
                case (int)BankAttType.MD_Tick2:
                    mBank.md_tick2 = element.a;
                    break;
                case (int)BankAttType.Fragment_Orange:
                    mBank.fragMent_orange = element.a;
                    break;
                case (int)BankAttType.Fragment_Red:
                    mBank.fragMent_red = element.a;
                    break;
                case (int)BankAttType.Fragment_Gold:
                    mBank.fragment_gold = element.a;
                    break;
                case (int)BankAttType.QiangHuaStone:
                    mBank.QiangHuaStone = element.a;
                    break;
                case (int)BankAttType.JinJieStone:
                    mBank.JinJieStone = element.a;
                    break;
                case (int)BankAttType.HongBaoShi_Stone:
                    mBank.HongBaoShi_Stone = element.a;
                    break;
                case (int)BankAttType.Pro_Train_Token:
                    mBank.Pro_Train_Token = element.a;
                    break;
                case (int)BankAttType.LeagueA_Reward_Small:
                    mBank.LeagueA_Reward_Small = element.a;
                    break;
                case (int)BankAttType.LeagueA_Reward_Big:
                    mBank.LeagueA_Reward_Big = element.a;
                    break;
                case (int)BankAttType.LeagueA_Reward:
                    mBank.LeagueA_Reward = element.a;
                    break;
                case (int)BankAttType.LeagueS_Reward:
                    mBank.LeagueS_Reward = element.a;
                    break;
                case (int)BankAttType.Ladder_Point:
                    mBank.ladder_point = element.a;
                    break;
                case (int)BankAttType.Julebu_Gx:
                    mBank.julebu_gx = element.a;
                    break;
                case (int)BankAttType.Julebu_Jy:
                    mBank.julebu_exp = element.a;
                    break;
                default:
                    if (30201 <= element.i && element.i <= 30500) {
                        mBank.flagmentGroup [element.i] = element.a;
                    } else if (30501 <= element.i && element.i <= 30800) {
                        mBank.flagmentGroup1 [element.i] = element.a;
                    }
                    break;
            }

            // Subscribers run only when notice is set and at least one is registered.
            if (notice && updateInfo != null)
                updateInfo ();
                
            
        }
        
        /// <summary>
        /// Reads the bank field selected by the element's i, ignoring its a value.
        /// </summary>
        public static int GetBankInfo (AttElement element) {
            return GetBankInfo (element.i);
        }

        public static int GetBankInfo(BankAttType _type){
            return GetBankInfo((int)_type);
        }
        /// <summary>
        /// Reverse mapping of SetBankInfo. Energy and Sprite are cast to int on the way out. A
        /// fragment id with no entry returns 0, and an id that matches nothing also returns 0, so a
        /// 0 result does not tell an unknown id from an empty balance.
        /// </summary>
        public static int GetBankInfo (int i) {
            switch (i) {
                case (int)BankAttType.Manager_Exp:
                    return mBank.Mgr_Exp;
                case (int)BankAttType.Team_Exp:
                    return mBank.ex;
                case (int)BankAttType.Game_Coin:
                    return mBank.yb;
                case (int)BankAttType.Money_Coin:
                    return mBank.jb;
                case (int)BankAttType.Energy:
                    return (int)mBank.en;
                case (int)BankAttType.Xunlian_Point:
                    return mBank.xd;
                case (int)BankAttType.Sprite:
                    return (int)mBank.sp;
                case (int)BankAttType.Friend_Point:
                    return mBank.fp;
                case (int)BankAttType.Renpin_Point:
                    return mBank.rp;
                case (int)BankAttType.Kudos:
                    return mBank.Kudos;
                case (int)BankAttType.Pata_Coin:
                    return mBank.Pata_Coin;
                case (int)BankAttType.Zhufu_Stone:
                    return mBank.Zhufu_Stone;
                case (int)BankAttType.Soel_Stone:
                    return mBank.Soal_Stone;
                case (int)BankAttType.Baohu_Stone:
                    return mBank.baohu_stone;
                case (int)BankAttType.Qiupiao:
                    return mBank.QiuPiao;
                case (int)BankAttType.Laba:
                    return mBank.LabaCount;
                case (int)BankAttType.TianFu_Point:
                    return mBank.TalentPoints;
                case (int)BankAttType.Biji:
                    return mBank.bj;
                case (int)BankAttType.AdBiji:
                    return mBank.ad_bj;
                case (int)BankAttType.MD_Tick1:
                    return mBank.md_tick1;
                case (int)BankAttType.MD_Tick2:
                    return mBank.md_tick2;
                case (int)BankAttType.Fragment_Orange:
                    return mBank.fragMent_orange;
                case (int)BankAttType.Fragment_Red:
                    return mBank.fragMent_red;
                case (int)BankAttType.Fragment_Gold:
                    return mBank.fragment_gold;
                case (int)BankAttType.QiangHuaStone:
                    return mBank.QiangHuaStone;
                case (int)BankAttType.JinJieStone:
                    return mBank.JinJieStone;
                case (int)BankAttType.HongBaoShi_Stone:
                    return mBank.HongBaoShi_Stone;
                case (int)BankAttType.Pro_Train_Token:
                    return mBank.Pro_Train_Token;
                case (int)BankAttType.LeagueA_Reward_Small:
                    return mBank.LeagueA_Reward_Small;
                case (int)BankAttType.LeagueA_Reward_Big:
                    return mBank.LeagueA_Reward_Big;
                case (int)BankAttType.LeagueA_Reward:
                    return mBank.LeagueA_Reward;
                case (int)BankAttType.LeagueS_Reward:
                    return mBank.LeagueS_Reward;
                case (int)BankAttType.Ladder_Point:
                    return mBank.ladder_point;
                case (int)BankAttType.Julebu_Gx:
                    return mBank.julebu_gx;
                case (int)BankAttType.Julebu_Jy:
                    return mBank.julebu_exp;
                default:
                    if (30201 <= i && i <= 30500) {
                        Dictionary<int, int> _card_fragment = GetFlagmentGroup();
                        return _card_fragment.ContainsKey (i) ? _card_fragment [i] : 0;
                    } else if (30501 <= i && i <= 30800) {
                        Dictionary<int, int> _equip_fragment = GetFlagmentGroup1();
                        return _equip_fragment.ContainsKey (i) ? _equip_fragment [i] : 0;
                    }
                    return 0;
            }
                
        }

        /// <summary>
        /// The values GetFlagmentType returns; Card and Object both name a card fragment.
        /// </summary>
        public static class FlagmentType {
            /// <summary>
            /// GetFlagmentType returns the literals 0, 1 and 2 rather than these constants, so the
            /// two must be kept in step by hand.
            /// </summary>
            public const int None = 0;
            public const int Card = 1;
            public const int Object = 1;
            public const int Equip = 2;
        }

        /// <summary>
        /// A skill's icons and name, from its first level row in skill_list.
        /// </summary>
        public class SkillListEntry {
            public List<int> icons;
            public string name;
        }

        /// <summary>
        /// Lazily built cache behind SkillList, filled once on first access; later changes to
        /// NewStaticData.Instance.SkillDataList are not reflected.
        /// </summary>
        private static Dictionary<int, SkillListEntry> mSkillList;
        public static Dictionary<int, SkillListEntry> SkillList {
            get {
                if (mSkillList == null) {
                    mSkillList = new Dictionary<int, SkillListEntry> ();
                    // Only the first level row of each skill is read, so every list in
                    // SkillDataList needs at least one element.
                    foreach (KeyValuePair<int, List<CommonSkillData>> pair in NewStaticData.Instance.SkillDataList) {
                        SkillListEntry entry = new SkillListEntry ();
                        entry.icons = pair.Value[0].i;
                        entry.name = pair.Value[0].n;
                        mSkillList.Add (pair.Key, entry);
                    }
                }
                return mSkillList;
            }
        }

        /// <summary>
        /// Example: 30250 returns 1 (card fragment), 30600 returns 2 (equipment fragment), and 100
        /// returns 0.
        /// </summary>
        public static int GetFlagmentType (int id) {
            if (30201 <= id && id <= 30500) {
                return 1;
            } else if (30501 <= id && id <= 30800) {
                return 2;
            }
            return 0;
        }

        /// <summary>
        /// Returns the bank's own dictionary, so a caller's changes alter the bank directly; after
        /// Reset the returned reference belongs to the discarded bank.
        /// </summary>
        public static Dictionary<int, int> GetFlagmentGroup () {
            
            return mBank.flagmentGroup;
            
        }

        public static Dictionary<int, int> GetFlagmentGroup1 () {
            
            return mBank.flagmentGroup1;
            
        }

        /// <summary>
        /// Maps a score to a rating sprite name. type selects a column of each SystemAttEvaluation
        /// row and must be 0 to 2; any other type or a negative score gives the e sprite at once.
        /// </summary>
        public static string PlayerRatings(int score, int type){
            if (type > 2 || type < 0 || score < 0)
                return "common_dengji_e";
            string ratings = "e";
            // Rows 0 to 7 are tested in order and the first whose threshold is at or below the
            // score wins, so the rows must be sorted from highest threshold down. For example, if
            // row 0 has threshold 900 and name S, a score of 950 returns common_dengji_s. Scores
            // below every threshold keep e.
            if (score >= NewStaticData.Instance.SystemAttEvaluation[0].a[type])
                ratings = NewStaticData.Instance.SystemAttEvaluation[0].n;
            else if (score >= NewStaticData.Instance.SystemAttEvaluation[1].a[type])
                ratings = NewStaticData.Instance.SystemAttEvaluation[1].n;
            else if (score >= NewStaticData.Instance.SystemAttEvaluation[2].a[type])
                ratings = NewStaticData.Instance.SystemAttEvaluation[2].n;
            else if (score >= NewStaticData.Instance.SystemAttEvaluation[3].a[type])
                ratings = NewStaticData.Instance.SystemAttEvaluation[3].n;
            else if (score >= NewStaticData.Instance.SystemAttEvaluation[4].a[type])
                ratings = NewStaticData.Instance.SystemAttEvaluation[4].n;
            else if (score >= NewStaticData.Instance.SystemAttEvaluation[5].a[type])
                ratings = NewStaticData.Instance.SystemAttEvaluation[5].n;
            else if (score >= NewStaticData.Instance.SystemAttEvaluation[6].a[type])
                ratings = NewStaticData.Instance.SystemAttEvaluation[6].n;
            else if (score >= NewStaticData.Instance.SystemAttEvaluation[7].a[type])
                ratings = NewStaticData.Instance.SystemAttEvaluation[7].n;
            // The name is lower-cased to match sprite naming, so table names may be in any case.
            return "common_dengji_" + ratings.ToLower();
        }

	    /// <summary>
	    /// Builds a new list from GetChangedElement for each input and then drops every entry whose
	    /// a is zero or less; the input list is not modified.
	    /// </summary>
	    public static List<AttElement> GetAddedBankInfo (List<AttElement> atts) {
			List<AttElement> result = new List<AttElement> ();
			
			foreach (AttElement att in atts) {
				result.Add (att.GetChangedElement ());
			}

			// Walking backwards lets RemoveAt delete items without shifting entries that have not
			// yet been checked.
			for (int i = result.Count - 1; i >= 0; i--) {
				if (result [i].a <= 0)
					result.RemoveAt (i);
			}
			
			return result;
		}

		/// <summary>
		/// Takes the first element whose i matches and returns its changed amount, clamped so a
		/// negative change or a missing id both give 0.
		/// </summary>
		public static int GetAddedBankInfo(List<AttElement> atts,int i){
			int ret = 0;
			foreach (AttElement att in atts) {
				if(att.i == i){
					ret = att.GetChangedElement().a;
					break;
				}
			}
			return Mathf.Max(ret,0);
		}

		public static UserBank Bank {
			get {
				return mBank;
			}
		}

        /// <summary>
        /// Same field mapping as GetBankInfo but keyed by the enum, and with no fragment lookup, so
        /// fragment ids return 0 here.
        /// </summary>
        public static int GetAttElement(BankAttType attType) {
            switch (attType) {
                case BankAttType.Manager_Exp:
                    return mBank.Mgr_Exp;
                case BankAttType.Team_Exp:
                    return mBank.ex;
                case BankAttType.Game_Coin:
                    return mBank.yb;
                case BankAttType.Money_Coin:
                    return mBank.jb;
                case BankAttType.Energy:
                    return (int)mBank.en;
                case BankAttType.Xunlian_Point:
                    return mBank.xd;
                case BankAttType.Sprite:
                    return (int)mBank.sp;
                case BankAttType.Friend_Point:
                    return mBank.fp;
                case BankAttType.Renpin_Point:
                    return mBank.rp;
                case BankAttType.Kudos:
                    return mBank.Kudos;
                case BankAttType.Pata_Coin:
                    return mBank.Pata_Coin;
                case BankAttType.Zhufu_Stone:
                    return mBank.Zhufu_Stone;
                case BankAttType.Soel_Stone:
                    return mBank.Soal_Stone;
                case BankAttType.Baohu_Stone:
                    return mBank.baohu_stone;
                case BankAttType.Qiupiao:
                    return mBank.QiuPiao;
                case BankAttType.Laba:
                    return mBank.LabaCount;
                case BankAttType.TianFu_Point:
                    return mBank.TalentPoints;
                case BankAttType.Biji:
                    return mBank.bj;
                case BankAttType.AdBiji:
                    return mBank.ad_bj;
                case BankAttType.MD_Tick1:
                    return mBank.md_tick1;
                case BankAttType.MD_Tick2:
                    return mBank.md_tick2;
                case BankAttType.Fragment_Orange:
                    return mBank.fragMent_orange;
                case BankAttType.Fragment_Red:
                    return mBank.fragMent_red;
                case BankAttType.Fragment_Gold:
                    return mBank.fragment_gold;
                case BankAttType.QiangHuaStone:
                    return mBank.QiangHuaStone;
                case BankAttType.JinJieStone:
                    return mBank.JinJieStone;
                case BankAttType.HongBaoShi_Stone:
                    return mBank.HongBaoShi_Stone;
                case BankAttType.Pro_Train_Token:
                    return mBank.Pro_Train_Token;
                case BankAttType.LeagueA_Reward_Small:
                    return mBank.LeagueA_Reward_Small;
                case BankAttType.LeagueA_Reward_Big:
                    return mBank.LeagueA_Reward_Big;
                case BankAttType.LeagueA_Reward:
                    return mBank.LeagueA_Reward;
                case BankAttType.LeagueS_Reward:
                    return mBank.LeagueS_Reward;
                case BankAttType.Ladder_Point:
                    return mBank.ladder_point;                    
                case BankAttType.Julebu_Gx:
                    return mBank.julebu_gx;
                case BankAttType.Julebu_Jy:
                    return mBank.julebu_exp;
                default:
                    return 0;
                    
                    
            }
        }

        /// <summary>
        /// 0 gives no sprite, 1 to 3 pick a line sprite, and larger or negative values reuse the
        /// third.
        /// </summary>
        public static string GetAwakeSprite (int x) {
            switch (x) {
                case 0:
                    return string.Empty;
                case 1:
                    return "common_line01";
                case 2:
                    return "common_line02";
                case 3:
                    return "common_line03";
                default:
                    return "common_line03";

            }
        }
        
		/// <summary>
		/// Quality 0 gives no frame; quality 6 and any unknown or negative value give the gold
		/// frame.
		/// </summary>
		public static string GetAvatarQuality (int q) {
			switch (q) {
			case 0:
				return string.Empty;
			case 1:
				return "common_avatar_green"; 		
			case 2:
				return "common_avatar_blue";

			case 3:
				return "common_avatar_purple";

			case 4:
				return "common_avatar_orange";

			case 5:
				return "common_avatar_red";

			case 6:
				return "common_avatar_gold";

			default:
				return "common_avatar_gold";

			}
		}

        /// <summary>
        /// Qualities 0 to 6 have their own sprite; any other value returns the default name.
        /// </summary>
        public static string GetPlayerListQuality (int q) {
            switch (q) {
                case 0:
                    return "selectcardraritywhite";
                case 1:
                    return "selectcardraritygreen";
                case 2:
                    return "selectcardrarityblue";
                case 3:
                    return "selectcardrarityPurple";
                case 4:
                    return "selectcardrarityorange";
                case 5:
                    return "selectcardrarityred";
                case 6:
                    return "selectcardraritygolden";

                default:
                    return "selectcardraritygold";

            }
        }

        /// <summary>
        /// Quality 6 and every unknown value share the gold sprite.
        /// </summary>
        public static string GetEquipQuality (int q) {
            switch (q) {
                case 0:
                    return "common_equip_white";
                case 1:
                    return "common_equip_green";
                case 2:
                    return "common_equip_blue";
                case 3:
                    return "common_equip_purple";
                case 4:
                    return "common_equip_orange";
                case 5:
                    return "common_equip_red";
                case 6:
                    return "common_equip_gold";

                default:
                    return "common_equip_gold";

            }
        }

        //商城父级图框背景图
        public static string GetNewShopCardFrame (int type) {
            // Any unknown type falls back to the featured frame, the same as 0.
            switch (type) {
                case 0:
                    return "SHOP_PAGE_FEATURED";
                case 1:
                    return "SHOP_PAGE_LIMITFD";
                case 2:
                    return "SHOP_PAGE_REGULAR";
                default:
                    return "SHOP_PAGE_FEATURED";
            }
        }

        /// <summary>
        /// Unknown qualities fall back to white here, while most other quality helpers fall back to
        /// gold.
        /// </summary>
        public static string GetNewEquipQuality (int q) {
            switch (q) {
                case 0:
                    return "itemBGwhite";
                case 1:
                    return "itemBGgreen";
                case 2:
                    return "itemBGblue";
                case 3:
                    return "itemBGpurple";
                case 4:
                    return "itemBGorange";
                case 5:
                    return "itemBGred";
                case 6:
                    return "itemBGGolden";
                default:
                    return "itemBGwhite";

            }
        }

        /// <summary>
        /// There is no case 6, so quality 6 and every unknown value use the gold sprite.
        /// </summary>
        public static string GetCardTopQuality (int q) {
            switch (q) {
                case 0:
                    return "card_white01";
                case 1:
                    return "card_green01";
                case 2:
                    return "card_blue01";
                case 3:
                    return "card_purple01";
                case 4:
                    return "card_orange01";
                case 5:
                    return "card_red01";
                default:
                    return "card_gold01";

            }
        }
        /// <summary>
        /// Qualities 0 to 6 have their own background; other values take the default name.
        /// </summary>
        public static string GetCardBottomQuality (int q) {
            switch (q) {
                case 0:
                    return "levelwordbg_white";
                case 1:
                    return "levelwordbg_green";
                case 2:
                    return "levelwordbg_blue";
                case 3:
                    return "levelwordbg_purple";
                case 4:
                    return "levelwordbg_orange";
                case 5:
                    return "levelwordbg_red";
                case 6:
                    return "levelwordbg_golden";

                default:
                    return "levelwordbg_gold";

            }
        }
        /// <summary>
        /// Only q selects the sprite; x has no effect on the result.
        /// </summary>
        public static string GetCardBackQuality (int q, int x) {
            switch (q) {
                case 0:
                    return "bottomcolor_white";
                case 1:
                    return "bottomcolor-green";
                case 2:
                    return "bottomcolor_blue";
                case 3:
                    return "bottomcolor_purple";
                case 4:
                    return "bottomcolor_orange";
                case 5:
                    return "bottomcolor_red";
                case 6:
                    return "bottomcolor_golden";
                default:
                    return "bottomcolor_gold";

            }
        }

        /// <summary>
        /// Skill levels 0 to 4 use the first icon, 5 to 9 the second, and 10 the third; negative
        /// values and levels above 10 give no icon.
        /// </summary>
        public static string GetSkillLV (int lv) {
            switch (lv) {
                case 0:
                case 1:
                case 2:
                case 3:
                case 4:
                    return "Skillicon 01";
                case 5:
                case 6:
                case 7:
                case 8:
                case 9:
                    return "Skillicon 02";
                case 10:
                    return "Skillicon 03";
                default:
                    return string.Empty;

            }
        }

        /// <summary>
        /// Qualities 3 to 6 have their own background and everything else uses the G variant.
        /// </summary>
        public static string GetBestPlayer (int q) {
            switch (q) {
                case 3:
                    return "LEAGUE_PlayerBG_P";
                case 4:
                    return "LEAGUE_PlayerBG_O";
                case 5:
                    return "LEAGUE_PlayerBG_R";
                case 6:
                    return "LEAGUE_PlayerBG_GN";
                default:
                    return "LEAGUE_PlayerBG_G";
            }
        }

        /// <summary>
        /// Returns the white frame for every id.
        /// </summary>
        public static string GetItemQuality (int id) {

            return "common_equip_white";
        }

        /// <summary>
        /// Linear search by instance id returning the first match, or null when none is found.
        /// </summary>
        public static Card GetCard (int id) {
            foreach (Card card in mCards) {
                if (id == card._id)
                    return card;
            }
            return null;
        }

        /// <summary>
        /// Exposes the live list, so callers that add or remove through it bypass the layout
        /// updates.
        /// </summary>
        public static List<Card> Cards {
            get {
                return mCards;
            }
        }

        public static void AddCard (Card newCard) {
            mCards.Add (newCard);
        }

        /// <summary>
        /// List.Remove on a card that is not present just returns false.
        /// </summary>
        public static void RemoveCard (Card c) {
            mCards.Remove (c);
        }

        /// <summary>
        /// When no card has the id, GetCard returns null and the remove finds nothing to delete.
        /// </summary>
        public static void RemoveCard (int id) {
            mCards.Remove (GetCard (id));
        }

        /// <summary>
        /// Replaces the stored card with the same id: removes it, refreshes the new object, appends
        /// it (so it moves to the end of the list), then re-registers it in the lineup if its c is
        /// 0 to 4.
        /// </summary>
        public static void UpdateCard (Card newCard) {
            RemoveCard (newCard._id);
            newCard.refresh ();
            AddCard (newCard);
            UpdateLayoutCard (newCard);
        }

        /// <summary>
        /// Clears the current list before swapping in the new one, so any reference previously
        /// taken from Cards becomes empty; the lineup dictionary is left as it was.
        /// </summary>
        public static void UpdateCards (List<Card> cards) {
            mCards.Clear ();
            mCards = cards;
        }

        /// <summary>
        /// A c outside 0 to 4 means the card is not in the lineup and is ignored; otherwise the
        /// card takes that position, replacing any card stored there.
        /// </summary>
        public static void UpdateLayoutCard (Card card) {
            if (card.c > 4 || card.c < 0)
                return;
            mCardsLayout [card.c] = card;
        }

        /// <summary>
        /// Swaps positions: the current occupant receives c2's old c, then c2 takes the position.
        /// The occupant must read c2.c before it is overwritten. Example: A at 1 and B at 3 with
        /// position 1 end as A at 3 and B at 1. If B was off the lineup, A gets B's outside value
        /// and UpdateLayoutCard skips it.
        /// </summary>
        public static void SwitchCard (int position, Card c2) {
            Card c1 = GetLayoutCard (position);
            if (c1 != null) {
                c1.c = c2.c;
                UpdateLayoutCard (c1);
            }
            c2.c = position;
            UpdateLayoutCard (c2);
        }

        /// <summary>
        /// Marks the item worn at pos/slot as idle (s = 0), deletes the moving item's old key, then
        /// stores it under the new key; the old occupant's table entry is overwritten by WearEquip
        /// rather than removed. Example: pos 1, slot 2 gives s = 22.
        /// </summary>
        public static void SwitchEquip (Equip equip, int pos, int slot) {
            Equip e2 = GetWearEquip (pos, slot);
            if (e2 != null) {
                e2.s = 0;
            }
            WearTable.Remove (equip.s);
            equip.s = pos * EQUIPCOUNT + slot;
            GameInfo.WearEquip (equip);
        }

        /// <summary>
        /// Live view of the lineup dictionary's values, in dictionary enumeration order rather than
        /// by position.
        /// </summary>
        public static IEnumerable<Card> GetLayoutCards () {
            return mCardsLayout.Values;
        }

        /// <summary>
        /// Compares the template id card.card._id, not the instance _id, so any lineup card of the
        /// same template counts.
        /// </summary>
        public static bool HasLayoutCard (int id) {
            foreach (Card card in mCardsLayout.Values) {
                if (card.card._id == id)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Maps a position code to its index; an unrecognised code leaves positionId at 0 and so
        /// returns the PG card.
        /// </summary>
        public static Card GetLayoutCard (string position) {
            int positionId = 0;
            switch (position) {
                case "PG": positionId = 0;
                    break;
                case "SG": positionId = 1;
                    break;
                case "SF": positionId = 2;
                    break;
                case "PF": positionId = 3;
                    break;
                case "C": positionId = 4;
                    break;
                default:
                    break;
            }
            return GetLayoutCard (positionId);
        }

        /// <summary>
        /// Inverse of the string lookup; indices outside 0 to 4 give X.
        /// </summary>
        public static string GetLayoutName (int _id) {
            switch (_id) {
                case 0:
                    return "PG";
                case 1:
                    return "SG";
                case 2:
                    return "SF";
                case 3:
                    return "PF";
                case 4:
                    return "C";
                default:
                    return "X";
            }
        }

        /// <summary>
        /// Localized text ids are not in index order: index 1 reads 28005 and index 4 reads 28003.
        /// </summary>
        public static string GetLayoutLocalizeName (int _id) {
            switch (_id) {
                case 0:
                    return NLocalizer.get_single ().get_info (28001);
                case 1:
                    return NLocalizer.get_single ().get_info (28005);
                case 2:
                    return NLocalizer.get_single ().get_info (28004);
                case 3:
                    return NLocalizer.get_single ().get_info (28002);
                case 4:
                    return NLocalizer.get_single ().get_info (28003);
                default:
                    return "X";
            }
        }

        public static string GetLayoutName (LayoutPosition _p) {
            switch (_p) {
                case LayoutPosition.LayoutPosition_PG:
                    return "PG";
                case LayoutPosition.LayoutPosition_SG:
                    return "SG";
                case LayoutPosition.LayoutPosition_SF:
                    return "SF";
                case LayoutPosition.LayoutPosition_PF:
                    return "PF";
                case LayoutPosition.LayoutPosition_C:
                    return "C";
                default:
                    return "X";
            }
        }

        /// <summary>
        /// Indices outside 0 to 4 map to C, the same as 4.
        /// </summary>
        public static LayoutPosition GetLayoutPosition (int _id) {
            switch (_id) {
                case 0:
                    return LayoutPosition.LayoutPosition_PG;
                case 1:
                    return LayoutPosition.LayoutPosition_SG;
                case 2:
                    return LayoutPosition.LayoutPosition_SF;
                case 3:
                    return LayoutPosition.LayoutPosition_PF;
                case 4:
                    return LayoutPosition.LayoutPosition_C;
                default:
                    return LayoutPosition.LayoutPosition_C;
            }
        }

        /// <summary>
        /// Indices 3 and 4 both give yellow, and every other value outside 1 and 2 gives white.
        /// </summary>
        public static Color GetQualityColor (int _index) {
            switch (_index) {
                case 0:
                    return Color.white;
                case 1:
                    return Color.green;
                case 2:
                    return Color.blue;
                case 3:
                    return Color.yellow;
                case 4:
                    return Color.yellow;
                default:
                    return Color.white;
            }
        }

        /// <summary>
        /// Uses the enum's integer value as the position index for the WearTable key.
        /// </summary>
        public static Equip GetWearEquip (LayoutPosition p, int slot) {
            return GetWearEquip ((int)p, slot);
        }

        /// <summary>
        /// typeIndex 1 to 8 selects the same list AddEquip uses for that data.c. Returns true when
        /// any item in it has an _id not among the values of PlayerTrainDatar.m_leagear_list; an
        /// unknown type returns false.
        /// </summary>
        public static bool HasIdleLeagueEquip(int typeIndex){
            switch (typeIndex) {
                case 1: //头饰
                foreach (Equip e in Headdress) {
                    if (!PlayerTrainDatar.m_leagear_list.ContainsValue(e._id))
                        return true;
                }
                break;
                case 2: //球衣球裤
                foreach (Equip e in BallCloth) {
                    if (!PlayerTrainDatar.m_leagear_list.ContainsValue(e._id))
                        return true;
                }
                break;
                case 3: //鞋子
                foreach (Equip e in Shoes) {
                    if (!PlayerTrainDatar.m_leagear_list.ContainsValue(e._id))
                        return true;
                }
                break;
                case 4: //勋章
                foreach (Equip e in Medals) {
                    if (!PlayerTrainDatar.m_leagear_list.ContainsValue(e._id))
                        return true;
                }
                break;
                case 5: //战纹
                foreach (Equip e in Tattoos) {
                    if (!PlayerTrainDatar.m_leagear_list.ContainsValue(e._id))
                        return true;
                }
                break;
                case 6: //指环
                foreach (Equip e in Rings) {
                    if (!PlayerTrainDatar.m_leagear_list.ContainsValue(e._id))
                        return true;
                }
                break;
                case 7: //臂章
                foreach (Equip e in BiZhang) {
                    if (!PlayerTrainDatar.m_leagear_list.ContainsValue(e._id))
                        return true;
                }
                break;
                case 8: //LOGO
                foreach (Equip e in Logo) {
                    if (!PlayerTrainDatar.m_leagear_list.ContainsValue(e._id))
                        return true;
                }
                break;
            }
            return false;
        }

        /// <summary>
        /// Like HasIdleLeagueEquip, but the free item must also have a strictly higher quality than
        /// equip.
        /// </summary>
        public static bool HasHighLeagueEquip(int typeIndex, Equip equip){
            switch (typeIndex) {
                case 1: //头饰
                foreach (Equip e in Headdress) {
                    if (!PlayerTrainDatar.m_leagear_list.ContainsValue(e._id) && e.data.q > equip.data.q)
                        return true;
                }
                break;
                case 2: //球衣球裤
                foreach (Equip e in BallCloth) {
                    if (!PlayerTrainDatar.m_leagear_list.ContainsValue(e._id) && e.data.q > equip.data.q)
                        return true;
                }
                break;
                case 3: //鞋子
                foreach (Equip e in Shoes) {
                    if (!PlayerTrainDatar.m_leagear_list.ContainsValue(e._id) && e.data.q > equip.data.q)
                        return true;
                }
                break;
                case 4: //勋章
                foreach (Equip e in Medals) {
                    if (!PlayerTrainDatar.m_leagear_list.ContainsValue(e._id) && e.data.q > equip.data.q)
                        return true;
                }
                break;
                case 5: //战纹
                foreach (Equip e in Tattoos) {
                    if (!PlayerTrainDatar.m_leagear_list.ContainsValue(e._id) && e.data.q > equip.data.q)
                        return true;
                }
                break;
                case 6: //指环
                foreach (Equip e in Rings) {
                    if (!PlayerTrainDatar.m_leagear_list.ContainsValue(e._id) && e.data.q > equip.data.q)
                        return true;
                }
                break;
                case 7: //臂章
                foreach (Equip e in BiZhang) {
                    if (!PlayerTrainDatar.m_leagear_list.ContainsValue(e._id) && e.data.q > equip.data.q)
                        return true;
                }
                break;
                case 8: //LOGO
                foreach (Equip e in Logo) {
                    if (!PlayerTrainDatar.m_leagear_list.ContainsValue(e._id) && e.data.q > equip.data.q)
                        return true;
                }
                break;
            }
            return false;
        }

        /// <summary>
        /// True when an item of the type has s == 0 (not worn) and a strictly higher quality than
        /// equip; equal quality does not count.
        /// </summary>
        public static bool HasHighEquip(int typeIndex, Equip equip){
            switch (typeIndex) {
                case 1: //头饰
                foreach (Equip e in Headdress) {
                    if (e.s==0 && e.data.q > equip.data.q)
                        return true;
                }
                break;
                case 2: //球衣球裤
                foreach (Equip e in BallCloth) {
                    if (e.s==0 && e.data.q > equip.data.q)
                        return true;
                }
                break;
                case 3: //鞋子
                foreach (Equip e in Shoes) {
                    if (e.s==0 && e.data.q > equip.data.q)
                        return true;
                }
                break;
                case 4: //勋章
                foreach (Equip e in Medals) {
                    if (e.s==0 && e.data.q > equip.data.q)
                        return true;
                }
                break;
                case 5: //战纹
                foreach (Equip e in Tattoos) {
                    if (e.s==0 && e.data.q > equip.data.q)
                        return true;
                }
                break;
                case 6: //指环
                foreach (Equip e in Rings) {
                    if (e.s==0 && e.data.q > equip.data.q)
                        return true;
                }
                break;
                case 7: //臂章
                foreach (Equip e in BiZhang) {
                    if (e.s==0 && e.data.q > equip.data.q)
                        return true;
                }
                break;
                case 8: //LOGO
                foreach (Equip e in Logo) {
                    if (e.s==0 && e.data.q > equip.data.q)
                        return true;
                }
                break;
            }
            return false;
        }

        /// <summary>
        /// True when at least one item of the given type is not worn (s == 0); an empty list or
        /// unknown type gives false.
        /// </summary>
        public static bool HasIdleEquip(int typeIndex){
            switch (typeIndex) {
                case 1: //头饰
                foreach (Equip e in Headdress) {
                    if (e.s==0)
                        return true;
                }
                break;
                case 2: //球衣球裤
                foreach (Equip e in BallCloth) {
                    if (e.s==0)
                        return true;
                }
                break;
                case 3: //鞋子
                foreach (Equip e in Shoes) {
                    if (e.s==0)
                        return true;
                }
                break;
                case 4: //勋章
                foreach (Equip e in Medals) {
                    if (e.s==0)
                        return true;
                }
                break;
                case 5: //战纹
                foreach (Equip e in Tattoos) {
                    if (e.s==0)
                        return true;
                }
                break;
                case 6: //指环
                foreach (Equip e in Rings) {
                    if (e.s==0)
                        return true;
                }
                break;
                case 7: //臂章
                foreach (Equip e in BiZhang) {
                    if (e.s==0)
                        return true;
                }
                break;
                case 8: //LOGO
                foreach (Equip e in Logo) {
                    if (e.s==0)
                        return true;
                }
                break;
            }
            return false;
        }

        /// <summary>
        /// Key = index * EQUIPCOUNT + slot, the same formula as GetSlotIndex; returns null when
        /// nothing is stored there.
        /// </summary>
        public static Equip GetWearEquip (int index, int slot) {
            int eIndex = index * EQUIPCOUNT + slot;
            if (WearTable.ContainsKey (eIndex))
                return WearTable [eIndex];
            return null;
        }
        /// <summary>
        /// Stores the item under its current s, replacing whatever was there, so s must already be
        /// set, as SwitchEquip does.
        /// </summary>
        public static void WearEquip (Equip equip) {

            WearTable [equip.s] = equip;

        }
        /// <summary>
        /// Removes only the table entry; the item's s value keeps its old slot, so HasIdleEquip
        /// still treats it as worn.
        /// </summary>
        public static void TakeOffEquip (LayoutPosition p, int slot) {
            int pos = (int)p;

            int eIndex = pos * EQUIPCOUNT + slot;
            if (WearTable.ContainsKey (eIndex)) {
                WearTable.Remove(eIndex);
            }

        }

        /// <summary>
        /// Searches only the list for typeIndex, so an id stored under another type, or an unknown
        /// type, returns null.
        /// </summary>
        public static Equip GetEquip(int id,int typeIndex){
            switch (typeIndex) {
                case 1: //头饰
                foreach (Equip e in Headdress) {
                    if(e._id == id)
                        return e;
                }
                break;
                case 2: //球衣球裤
                foreach (Equip e in BallCloth) {
                    if(e._id == id)
                        return e;
                }
                break;
                case 3: //鞋子
                foreach (Equip e in Shoes) {
                    if(e._id == id)
                        return e;
                }
                break;
                case 4: //勋章
                foreach (Equip e in Medals) {
                    if(e._id == id)
                        return e;
                }
                break;
                case 5: //战纹
                foreach (Equip e in Tattoos) {
                    if(e._id == id)
                        return e;
                }
                break;
                case 6: //指环
                foreach (Equip e in Rings) {
                    if(e._id == id)
                        return e;
                }
                break;
                case 7: //臂章
                foreach (Equip e in BiZhang) {
                    if(e._id == id)
                        return e;
                }
                break;
                case 8: //LOGO
                foreach (Equip e in Logo) {
                    if(e._id == id)
                        return e;
                }
                break;            
            }
            return null;
        }

        /// <summary>
        /// s 0 means not worn and returns null. Otherwise it splits s with the same stride: 43
        /// gives position index 2 (SF) and slot 3. Position indices above 4 decode as C.
        /// </summary>
        public static EquipSlot GetEquipSlot(int s){
            if (s == 0)
                return null;
            EquipSlot slot = new EquipSlot ();
            slot.position = GetLayoutPosition(s / EQUIPCOUNT);
            slot.slot = s % EQUIPCOUNT;
            return slot;
        }

        public static int GetSlotIndex (int position, int slot) {

            return position * EQUIPCOUNT + slot;
        }

        /// <summary>
        /// ET_EQUIP builds a new concatenated list in type order each call; single types return the
        /// live list, and an unknown type returns a new empty list.
        /// </summary>
        public static List<Equip> GetEquips(EQUIP_TYPE equipType){
            switch (equipType) {
                case EQUIP_TYPE.ET_EQUIP:
                return Headdress.Concat (BallCloth).Concat (Shoes).Concat (Medals).Concat(Tattoos).Concat(Rings).Concat(BiZhang).Concat(Logo).ToList();
                case EQUIP_TYPE.ET_HEADDRESS:
                return Headdress;
                case EQUIP_TYPE.ET_BALLCLOTH:
                return BallCloth;
                case EQUIP_TYPE.ET_SHOES:
                return Shoes;                
                case EQUIP_TYPE.ET_MEDAL:
                return Medals;
                case EQUIP_TYPE.ET_TATTO:
                return Tattoos;
                case EQUIP_TYPE.ET_RING:
                return Rings;
                case EQUIP_TYPE.ET_BIZHANG:
                return BiZhang;
                case EQUIP_TYPE.ET_LOGO:
                return Logo;
            }
            return new List<Equip> ();
        }

        /// <summary>
        /// Empties all eight type lists and the worn table together so no worn entry refers to an
        /// item no longer listed.
        /// </summary>
        public static void ClearEquip () {
            Headdress.Clear ();
            BallCloth.Clear ();
            Shoes.Clear ();
            Medals.Clear ();
            Tattoos.Clear ();
            Rings.Clear ();
            BiZhang.Clear ();
            Logo.Clear ();
            WearTable.Clear ();
        }

        public static void ClearCard () {
            mCards.Clear ();
            mCardsLayout.Clear ();
        }

        /// <summary>
        /// Comparison for List.Sort, where -1 puts the left item first: items whose first special
        /// entry has a positive id come first, then higher sort_value, worn before idle, higher
        /// quality, higher level; otherwise equal. data.sp must have at least one element.
        /// </summary>
        public static int _compass (Equip _l, Equip _r) {
            if (_l.data.sp [0]._id > 0 && _r.data.sp [0]._id <= 0)
                return -1;
            if (_l.data.sp [0]._id <= 0 && _r.data.sp [0]._id > 0)
                return 1;
            if (_l.sort_value > _r.sort_value)
                return -1;
            if (_l.sort_value < _r.sort_value)
                return 1;
            if (_l.s > 0 && _r.s == 0)
                return -1;
            if (_l.s == 0 && _r.s > 0)
                return 1;
            if (_l.data.q > _r.data.q)
                return -1;
            if (_l.data.q < _r.data.q)
                return 1;
            if (_l.lv > _r.lv)
                return -1;
            if (_l.lv < _r.lv)
                return 1;
            return 0;
        }
        /// <summary>
        /// Card ordering: higher sort_value, then lineup cards (c 0 to 4), higher quality, higher
        /// x, higher s, higher level, and finally name in string.Compare order.
        /// </summary>
        public static int _compass (Card _l, Card _r) {
            if (_l.sort_value > _r.sort_value)
                return -1;
            if (_l.sort_value < _r.sort_value)
                return 1;
            bool _l_in_layout = _l.c < 5 && _l.c >= 0;
            bool _r_in_layout = _r.c < 5 && _r.c >= 0;
            if (_l_in_layout && !_r_in_layout)
                return -1;
            if (_r_in_layout && !_l_in_layout)
                return 1;
            if (_l.card.q > _r.card.q)
                return -1;
            if (_l.card.q < _r.card.q)
                return 1;
            if (_l.x > _r.x)
                return -1;
            if (_l.x < _r.x)
                return 1;
            if (_l.s > _r.s)
                return -1;
            if (_l.s < _r.s)
                return 1;
            if (_l.lv > _r.lv)
                return -1;
            if (_l.lv < _r.lv)
                return 1;
            return string.Compare (_l.card.n, _r.card.n);
        }
        /// <summary>
        /// Same data.c mapping as AddEquip; an unknown value is logged and reported as the
        /// all-types ET_EQUIP.
        /// </summary>
        public static EQUIP_TYPE GetEquipType(Equip equip){
            int positionIndex = equip.data.c;
            switch (positionIndex) {
                case 1: //头饰 
                return EQUIP_TYPE.ET_HEADDRESS;
                case 2: //球衣球裤
                return EQUIP_TYPE.ET_BALLCLOTH;
                case 3: //鞋子
                return EQUIP_TYPE.ET_SHOES;
                case 4: //勋章
                return EQUIP_TYPE.ET_MEDAL;
                case 5: //战纹
                return EQUIP_TYPE.ET_TATTO;
                case 6: //指环
                return EQUIP_TYPE.ET_RING;
                case 7: //臂章
                return EQUIP_TYPE.ET_BIZHANG;
                case 8: // LOGO
                return EQUIP_TYPE.ET_LOGO;
                default:
                UnityEngine.Debug.Log ("EquipType can't find");
                return EQUIP_TYPE.ET_EQUIP;
            }
        }

        /// <summary>
        /// Items is_bizhang accepts are forced to category 7 before sorting, so they always land in
        /// BiZhang whatever their table category. The change is written into data.c, so RemoveEquip
        /// and GetEquipType later find the same list. Unknown categories are logged and the item is
        /// not stored.
        /// </summary>
        public static void AddEquip (Equip equip) {
            if (NewStaticData.is_bizhang (equip.i)) {
                equip.data.c = 7;
            }
            int positionIndex = equip.data.c;
            switch (positionIndex) {
                case 1: //头饰 
                Headdress.Add (equip);
                break;
                case 2: //球衣球裤
                BallCloth.Add (equip);
                break;
                case 3: //鞋子
                Shoes.Add (equip);
                break;
                case 4: //勋章
                Medals.Add (equip);
                break;
                case 5: //战纹
                Tattoos.Add (equip);
                break;
                case 6: //指环
                Rings.Add (equip);
                break;
                case 7: //臂章
                BiZhang.Add (equip);
                break;
                case 8: // LOGO
                Logo.Add (equip);
                break;
                default:
                UnityEngine.Debug.Log ("EquipType can't find");
                break;
            }
        }
		
        /// <summary>
        /// Removes from the list named by data.c; an item not in that list is left untouched
        /// without error, and its WearTable entry is not removed.
        /// </summary>
        public static void RemoveEquip (Equip equip) {
            int positionIndex = equip.data.c;
            switch (positionIndex) {
                case 1: //头饰
                Headdress.Remove (equip);
                break;
                case 2: //球衣球裤
                BallCloth.Remove (equip);
                break;
                case 3: //鞋子
                Shoes.Remove (equip);
                break;
                case 4: //勋章
                Medals.Remove (equip);
                break;
                case 5: //战纹
                Tattoos.Remove (equip);
                break;
                case 6: //指环
                Rings.Remove (equip);
                break;
                case 7: //臂章
                BiZhang.Remove (equip);
                break;
                case 8: // LOGO
                Logo.Remove (equip);
                break;
                default:
                UnityEngine.Debug.Log ("EquipType can't find");
                break;
            }

        }
        /// <summary>
        /// Bank-only form with no equipment or cards.
        /// </summary>
        public static void AddItems (List<AttElement> atts) {
            AddItems (atts, null, null);
        }

        /// <summary>
        /// Applies the bank first, so subscribers run before the new equipment and cards are added
        /// and see the old lists. Null or empty arguments are skipped.
        /// </summary>
        public static void AddItems (List<AttElement> atts, List<Equip> equips, List<Card> cards) {
            if (atts != null && atts.Count > 0)
                SetBankInfo (atts);
            if (equips != null && equips.Count > 0) {
                foreach (Equip equip in equips) {
                    AddEquip (equip);
                }
            }
            if (cards != null && cards.Count > 0) {
                foreach (Card card in cards) {
                    AddCard (card);
                }
                // The prompt depends on how many cards arrived in this call, not on the total
                // owned; confirming opens CoachTrainPage.
                if (cards.Count > 300) {
                    UIHandler.Instance.ShowDialog (DialogStyle.DS_ConfirmCancel, string.Empty, NLocalizer.get_single ().get_info (53258), delegate(string msg) {
                        if (msg.Equals ("confirm"))
                            UIHandler.Instance.ShowPage ("CoachTrainPage");
                    });
                }
            }
        }

        public static Card GetLayoutCard(LayoutPosition p){
            return GetLayoutCard ((int)p);
        }

        /// <summary>
        /// Returns the card at position index 0 to 4, or null when that position is empty.
        /// </summary>
        public static Card GetLayoutCard (int index) {
            if (mCardsLayout.ContainsKey (index))
                return mCardsLayout [index];
            return null;
        }

        /// <summary>
        /// Cards whose i lies in 10000 inclusive to 12000 exclusive count as players.
        /// </summary>
        public static bool is_card_player(Card _card){
            return (_card.i >= 10000 && _card.i < 12000);
        }
        /// <summary>
        /// Base cap from the quality row's config[1], plus column 1 of awakening row x - 1 when x
        /// &gt; 0. For example, config[1] = 60, x = 2 and row 1 column 1 = 10 give 70.
        /// </summary>
        public static int get_card_max_lv(Card _card){
            return NewStaticData.Instance.SystemQualityList[_card.card.q].config[1] + (_card.x > 0 ? NewStaticData.Instance.CardJueXing[_card.card.q][_card.x - 1][1] : 0);
        }
        /// <summary>
        /// Same formula with the awakening count supplied, so callers can ask about a level not yet
        /// reached.
        /// </summary>
        public static int get_card_max_lv(CommonCardData _card, int _x){
            return NewStaticData.Instance.SystemQualityList[_card.q].config[1] + (_x > 0 ? NewStaticData.Instance.CardJueXing[_card.q][_x - 1][1] : 0);
        }
        /// <summary>
        /// Base stars from config[3] plus column 0 of awakening row x - 1 when x &gt; 0.
        /// </summary>
        public static int get_card_max_star(Card _card){
            return NewStaticData.Instance.SystemQualityList[_card.card.q].config[3] + (_card.x > 0 ? NewStaticData.Instance.CardJueXing[_card.card.q][_card.x - 1][0] : 0);
        }
        public static int get_card_max_star(CommonCardData _card, int _x){
            return NewStaticData.Instance.SystemQualityList[_card.q].config[3] + (_x > 0 ? NewStaticData.Instance.CardJueXing[_card.q][_x - 1][0] : 0);
        }

		/// <summary>
		/// config[2] is the highest x a quality allows: zero or less means the quality cannot
		/// awaken, and an x at or above it means no step remains.
		/// </summary>
		public static bool CanEvolve (Card _card) {
            if (NewStaticData.Instance.SystemQualityList[_card.card.q].config[2] <= 0)
                return false;
            if (_card.x >= NewStaticData.Instance.SystemQualityList[_card.card.q].config[2] )
                return false;
            return true;
        }

		/// <summary>
		/// Picks the lineup card with the highest GetPrice; on a tie the card enumerated first is
		/// kept, and an empty lineup returns null.
		/// </summary>
		public static Card GetAcePlayer(){
			Card ret = null;
			
			foreach(Card card in GetLayoutCards()){
				if(ret == null){
					ret = card;
				}else if(ret.GetPrice() < card.GetPrice()){
					ret = card;
				}
			}
			
			return ret;
		}

		/// <summary>
		/// Returns e from the first CardJueXingExp row matching both the card's quality and its s
		/// value, or 0 when no row matches.
		/// </summary>
		public static int GetEvolCardExp(Card _card)
		{
			int quality = _card.card.q;
			int saturation = _card.s;
			for(int x = 0; x < NewStaticData.Instance.CardJueXingExp.Count ; x++)
			{
				if(NewStaticData.Instance.CardJueXingExp[x].q == quality &&	NewStaticData.Instance.CardJueXingExp[x].s == saturation)
				{
					return NewStaticData.Instance.CardJueXingExp[x].e;
				}
			}
			return 0;
		}
		
		/// <summary>
		/// Column 10 of the row for the next step (index x); when x has reached the row count, 0 is
		/// returned.
		/// </summary>
		public static int GetEvolNeededExp(Card _card)
		{
            if (_card.x < NewStaticData.Instance.CardJueXing[_card.card.q].Count)
            {
                return NewStaticData.Instance.CardJueXing[_card.card.q][_card.x][10];
            }
            return 0;
		}
		
		/// <summary>
		/// Column 9 of row x while one exists; once x equals the row count, the last row (x - 1) is
		/// read instead, which needs x of at least 1.
		/// </summary>
		public static int GetEvolMinQuality(Card _card)
		{
            if (_card.x < NewStaticData.Instance.CardJueXing[_card.card.q].Count)
            {
                return NewStaticData.Instance.CardJueXing[_card.card.q][_card.x][9];
            }
            return NewStaticData.Instance.CardJueXing[_card.card.q][_card.x - 1][9];
		}

		/// <summary>
		/// Column 11, with the same last-row fallback as GetEvolMinQuality.
		/// </summary>
		public static int GetEvolCaNeed(Card _card)
		{
            if (_card.x < NewStaticData.Instance.CardJueXing[_card.card.q].Count)
            {
                return NewStaticData.Instance.CardJueXing[_card.card.q][_card.x][11];
            }
            return NewStaticData.Instance.CardJueXing[_card.card.q][_card.x - 1][11];
		}
		
		/// <summary>
		/// Column 12, with the same last-row fallback.
		/// </summary>
		public static int GetEvolBonusAdd(Card _card)
		{
            if (_card.x < NewStaticData.Instance.CardJueXing[_card.card.q].Count)
            {
                return NewStaticData.Instance.CardJueXing[_card.card.q][_card.x][12];
            }
            return NewStaticData.Instance.CardJueXing[_card.card.q][_card.x - 1][12];
		}

		public static int GetEvolDevePointAdd(Card _card)//获取觉醒时开发点加成
		{
            // Column 2, with the same last-row fallback.
            if (_card.x < NewStaticData.Instance.CardJueXing[_card.card.q].Count)
            {
                return NewStaticData.Instance.CardJueXing[_card.card.q][_card.x][2];
            }
            return NewStaticData.Instance.CardJueXing[_card.card.q][_card.x - 1][2];
		}
		
		/// <summary>
		/// Gain in max level from one more awakening: get_card_max_lv at x + 1 minus the value at
		/// x, which reduces to the difference between rows x and x - 1 of column 1. Returns 0 for a
		/// null card or one that cannot awaken.
		/// </summary>
		public static int GetEvolMaxLevelIncreased(Card _card)
		{
			if (null == _card)
				return 0;

			// 如果无法觉醒，则为0
			if (!CanEvolve(_card))
				return 0;

			// 可以叠加的级数为将要进化后增加的等级
            int increased = get_card_max_lv(_card.card, _card.x + 1) - get_card_max_lv(_card.card ,_card.x);
			return increased;
		}
		
		/// <summary>
		/// Each allowed awakening step adds exactly one star here; a null card or one that cannot
		/// awaken gets 0.
		/// </summary>
		public static int GetEvolMaxStarIncreased(Card _card)
		{
			if (null == _card)
				return 0;
			
			// 如果无法觉醒，则为0
			if (!CanEvolve(_card))
				return 0;
			
			return 1;
		}
    }
}
