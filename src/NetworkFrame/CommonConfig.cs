/*
 * Defines data-holding classes for configuration tables. Most tables have a record class and a
 * wrapper class whose data member holds the rows; a few wrappers hold a single object instead.
 * Several records implement ICloneable by calling MemberwiseClone and then copying some of their
 * list members, so a clone can add or remove elements in those lists without changing the
 * original. TalentType does not keep the list assigned to d; it adds each unit to a dictionary
 * keyed by _id. FeatureRight derives its three flags from lv and vip each time they are read.
 */
using System;
using System.Collections.Generic;

namespace NetworkFrame
{
/// <summary>
/// Pairs an int i with an int lv. CommonCardData's j list uses a separate Skill type, not this
/// class.
/// </summary>
public class CommonSkill
{
	//技能
	public int i { get; set; }
	//技能等级
	public int lv { get; set; }
}

/// <summary>
/// 球员
/// </summary>
[Serializable]
public class CommonCardData : ICloneable
{
	//编号
	public int	t { get; set; }
	public int	_id { get; set; }
	public string n { get; set; }
	//位置
	public int p { get; set; }
	//3分
	public int  sc { get; set; }
	public int  sm { get; set; }
	//修正值
	public int  lm { get; set; }
	public List<int> c { get; set; }
	public int	q { get; set; }
	public List<int> att { get; set; }
	public List<double> b { get; set; }
	/// <summary>
	/// The element type is Skill, not CommonSkill. Clone does not copy this list.
	/// </summary>
	public List<Skill> j { get; set; }
	public List<int> i { get; set; }
	public int	i1 { get; set; }
	public int	i2 { get; set; }
	public string pf { get; set; }
	public double tx { get; set; }
	public int fx { get; set; }
	public string fs { get; set; }
	//突破经验消耗
	public List<int> dx { get; set; }

    /// <summary>
    /// Returns a copy in which c, att, b and i are new lists with the same elements, so adding or
    /// removing elements on the clone leaves the original's lists unchanged. The j and dx lists are
    /// not copied, so the clone and the original keep sharing those two list objects. The result is
    /// typed object, and callers must cast it back to CommonCardData.
    /// </summary>
    public object Clone()
    {
        // MemberwiseClone copies every field, including the auto-property backing fields. At this
        // point every list member is still shared with the original, and the following lines
        // replace four of them.
        CommonCardData commonCard = MemberwiseClone() as CommonCardData;
		// The List copy constructor throws ArgumentNullException for a null source, so c, att, b
		// and i must all be set before Clone is called.
		commonCard.c = new List<int>(c);
		commonCard.att = new List<int>(att);
        commonCard.b = new List<double>(b);
        commonCard.i = new List<int>(i);

        return commonCard;
    }

}

/// <summary>
/// 球员列表
/// </summary>
public class CommonCardDataList
{
	/// <summary>
	/// Holds the card rows. Most other wrapper classes below have the same shape, a single member
	/// named data.
	/// </summary>
	public List<CommonCardData> data { get; set; }
}

//球员属性列表
public class CommonCardAttributeData
{
	public int _id { get; set; }
	public string n { get; set; }
}
public class CommonCardAttributeList
{
	/// <summary>
	/// A public field rather than a property, unlike the data members of most other wrappers here.
	/// </summary>
	public List<CommonCardAttributeData> data;
}

/// <summary>
/// 道具
/// </summary>
public class CommonItemData
{
	public int _id { get; set; }
	public string n { get; set; }
	public int q { get; set; }
	public int c { get; set; }
	public int t { get; set; }
	public int m { get; set; }
	public int	a { get; set; }
	public List<int> i { get; set; }
	public string d { get; set; }
	public int p { get; set; }
	public int	s { get; set; }
	public List<int> lv { get; set; }
}

/// <summary>
/// 道具列表
/// </summary>
public class CommonItemDataList
{
	public List<CommonItemData> data { get; set; }
}


/// <summary>
/// Cloneable so that CommonEquipData.Clone can copy its effect lists element by element.
/// </summary>
public class CommonEffect : ICloneable
{
	public string n { get; set; }
	public int	e { get; set; }
	public List<double> a { get; set; }
	public double i { get; set; }

    
    /// <summary>
    /// Gives the copy its own a list. n, e and i are already independent after MemberwiseClone,
    /// because they are a string and value types. a must be non-null, or the List constructor
    /// throws.
    /// </summary>
    public object Clone()
    {
        CommonEffect commonEffect = MemberwiseClone() as CommonEffect;
        commonEffect.a = new List<double>(a);

        return commonEffect;
    }
}

/// <summary>
/// Holds only an int and a string, so MemberwiseClone alone gives an independent copy: setting
/// either member on the clone does not affect the original.
/// </summary>
public class CommonSp : ICloneable
{
	public int	_id { get; set; }
	public string n { get; set; }

    public object Clone()
    {
        return MemberwiseClone();
    }
}

public class CommonEquipData : ICloneable
{
	public int	_id { get; set; }
	public string n { get; set; }
	public int	q { get; set; }
	public int	c { get; set; }
	public List<int> i { get; set; }
	public string d { get; set; }
	public int p { get; set; }
	public int	qh { get; set; }
	public List<CommonEffect> e { get; set; }
	public List<CommonSp> sp { get; set; }
	public List<CommonEffect>	se { get; set; }

    /// <summary>
    /// Copies more deeply than the other Clone methods. i gets a new list, and e, sp and se get new
    /// lists filled with a clone of each element, so the elements themselves can be edited on the
    /// clone without affecting the original. If i is null, the list constructor throws; if e, sp or
    /// se is null, its foreach throws.
    /// </summary>
    public object Clone()
    {
        CommonEquipData commonEquip = MemberwiseClone() as CommonEquipData;
        commonEquip.i = new List<int>(i);
        // The source elements are cloned in order, so the new list keeps the original's count and
        // order.
        commonEquip.e = new List<CommonEffect>();
        foreach (CommonEffect ce in e)
        {
            commonEquip.e.Add(ce.Clone() as CommonEffect);
        }

		commonEquip.sp = new List<CommonSp>();
        foreach (CommonSp commonSp in sp)
        {
            commonEquip.sp.Add(commonSp.Clone() as CommonSp);
        }

        commonEquip.se = new List<CommonEffect>();
        foreach (CommonEffect commonSe in se)
        {
            commonEquip.se.Add(commonSe.Clone() as CommonEffect);
        }

        return commonEquip;
    }
}

public class CommmonEquipDataList
{
	public List<CommonEquipData> data { get; set; }
}
/// <summary>
/// 任务
/// </summary>
public class CommonTaskData : ICloneable
{
	public int	_id { get; set; }
	public string d1 { get; set; } //v1.2.4
	public int	lv1 { get; set; }
	public int	lv2 { get; set; }
	public string d { get; set; }
	public string n { get; set; }
	public int	r { get; set; }
	public int	t { get; set; }
	public List<int> q { get; set; }
	public double p { get; set; }

    /// <summary>
    /// Gives the clone its own q list; every other member is a string, int or double and is already
    /// independent after MemberwiseClone. q must not be null.
    /// </summary>
    public object Clone()
    {
        CommonTaskData commonTask = MemberwiseClone() as CommonTaskData;
        commonTask.q = new List<int>(q);

        return commonTask;
    }
}

public class CommonTaskDataList
{
	public List<CommonTaskData> data { get; set; }
}

/// <summary>
/// 技能
/// </summary>
public class CommonSkillData
{
	public int	c { get; set; }
	public int _id { get; set; }
	public int	e1 { get; set; }
	public int	e2 { get; set; }
	public int	e3 { get; set; }
	public string n { get; set; }
	public int	lv { get; set; }
	public List<int> i { get; set; }
	public string d { get; set; }
}

public class CommonSkillDataList
{
	public List<CommonSkillData> data { get; set; }
}

public class CommonFirstNameData
{
	public int _id { get; set; }
	public string n { get; set; }
}
public class CommonFirstNameDataList
{
	public List<CommonFirstNameData> data { get; set; }
}
public class CommonSecondNameData
{
	public int _id { get; set; }
	public string n { get; set; }
}
public class CommonSccondNameDataList
{
	public List<CommonSecondNameData> data { get; set; }
}


//vip

public class CommonVipData
{
	public int challenge_times { get; set; }
	public int sponser_buytimes { get; set; }
	public int vip { get; set; }
	public string msg { get; set; }
	public int pay_amount { get; set; }
	public int legend_reset_times { get; set; }
	public int pata_auto_sw { get; set; }
	public int	task_refresh_sw { get; set; }
	public int buy_xunlian_sw { get; set; }
	public int energy_buytimes { get; set; }
	public int sprit_buytimes { get; set; }
	public int legend_reset_price { get; set; }
	public int pata_fail_price { get; set; }
	public int pata_double_price { get; set; }
	public int pata_auto_price { get; set; }
	public int gold_cup { get; set; }
	public int cd { get; set; }
	public int friend_claim_energy { get; set; }
	public int task_refresh { get; set; }
	public int item_fusion_sw { get; set; }
	public int will_sw { get; set; }
	public int qiupiao_sw { get; set; }
	public int xunlian_sw { get; set; }
	public int gift_id { get; set; }
	public int gear_up { get; set; }
	/// <summary>
	/// A field with an explicit initializer of 0, not an auto-property like the other members of
	/// this class.
	/// </summary>
	public int equip_hb_xl_count = 0;  //一件装备上限
}

public class CommonVipDataList
{
	public List<CommonVipData> data { get; set; }
}


/// <summary>
/// 经验值管理
/// </summary>
public class CommonTeamExpData
{
	public List<int> limit { get; set; }
	public List<ItemSet> sponser { get; set; }
	public int energy_top { get; set; }
	public int energy_recovery { get; set; }
	public int spirit_recovery { get; set; }
}
public class CommonTeamExpList
{
	public List<CommonTeamExpData> data { get; set; }
}
public class Eff
{
	public int e { get; set; }
	public List<int> a { get; set; }
	public string n { get; set; }
}
public class CommonCardRelationship
{
	public int _id { get; set; }
	public string n { get; set; }
	public List<int> group { get; set; }
	public List<Eff> e { get; set; }
}
public class CommonCardRelationshipList
{
	public List<CommonCardRelationship> data { get; set; }
}
/// <summary>
/// 球队天赋
/// </summary>
public class SkillElement
{
	public int	j { get; set; }
	public int	c { get; set; }
	public int	t { get; set; }
}
public class SubElement
{
	public int c { get; set; }
	public int e { get; set; }
	public List<int> a { get; set; }
}
public class TalentLvl
{
	public string n { get; set; }
	public int p { get; set; }
	public string d { get; set; }
	public string ed { get; set; }
	public List<int> pos { get; set; }
	public List<int> i { get; set; }
	public int lv { get; set; }
	public List<int> con { get; set; }
	public int tj { get; set; }
	public List<SubElement> e { get; set; }
	public List<SkillElement> j { get; set; }
}
public class TalentUnit
{
	public int _id { get; set; }
	public List<TalentLvl> d { get; set; }
}

public class TalentType
{
	/// <summary>
	/// Backing store for TalentUnits, keyed by each unit's _id. Only the d setter fills it.
	/// </summary>
	private Dictionary<int, TalentUnit> talents = new Dictionary<int, TalentUnit>();

	public string sub { get; set; }
	/// <summary>
	/// Write-only. Assigning a list adds each unit to talents instead of replacing what is there,
	/// so later assignments keep earlier units. For example, assigning units with _id 1 and 2, then
	/// a list with _id 3, leaves three entries. Dictionary.Add throws ArgumentException if an _id
	/// is already present, whether it repeats within one list or across assignments. A null list
	/// throws in the foreach.
	/// </summary>
	public List<TalentUnit>	d 
	{ 
		set
		{
			foreach (TalentUnit talent in value)
			{
				talents.Add(talent._id, talent);
			}
		}
			
	}

	/// <summary>
	/// Returns the live dictionary, not a copy, so any change a caller makes is seen by every other
	/// reader of this TalentType.
	/// </summary>
	public Dictionary<int, TalentUnit> TalentUnits
	{
		get
		{
			return talents;
		}
	}
}
public class CommonTeamTalent
{
	public string t { get; set; }
	public List<TalentType>	d { get; set; }
}
public class CommonTeamTalentList
{
	public List<CommonTeamTalent> data { get; set; }
}

public class CardJueXingList
{
	/// <summary>
	/// Three levels of nested int lists.
	/// </summary>
	public List<List<List<int>>>  data { get; set; }
}

public class CardJueXingExpList
{
	public List<CardJueXingExpElement> data { get; set; }
}

public class CardJueXingExpElement
{
	public int q;
	public int s; //升级概率
	public int e;
}

public class CommonTalentType
{
	public int _id { get; set; }
	public string n { get; set; }
	public string d { get; set; }
	public List<int> i { get; set; }
}
public class CommonTalentTypeList
{
	public List<CommonTalentType> data { get; set; }
}
public class CommomTalentReset
{
	public int _id { get; set; }
	public string n { get; set; }
	public int yb { get; set; }
	public int jb { get; set; }
}
public class CommonTalentResetList
{
	public List<CommomTalentReset> data { get; set; }
}

public class FeatureRight
{
	public int _id { get; set; }
	public string n { get; set; }
	public int lv { get; set; }
	public int vip { get; set; }
	public int btn { get; set; }
	public string msg { get; set; }
	public int andor { get; set; }
	/// <summary>
	/// True only when both lv and vip are positive. For lv = 10 and vip = 0 it is false, while
	/// IsLevel is true and IsVipLevel is false. None of the three flags reads andor.
	/// </summary>
	public bool IsLevelAndVip
	{
		get
		{
			return lv > 0 && vip > 0;
		}
	}
	/// <summary>
	/// Any positive lv gives true; 0 or a negative value gives false.
	/// </summary>
	public bool IsLevel
	{
		get
		{
			return lv > 0 ;
		}
	}
	/// <summary>
	/// Same test as IsLevel, applied to vip.
	/// </summary>
	public bool IsVipLevel
	{
		get
		{
			return vip > 0;
		}
	}
}
public class ActionRightList
{
	public List<FeatureRight> data { get; set; }
}


//加速命中
public class team_coach_texun_card_exp
{
	public List<int> data { get; set; }
}
//system_config
//{
//	"team_level_max":100,
//	"meltania_upgrade_level_time":200,
//	"meltania_upgrade_level_jb":300,
//	"meltania_upgrade_star_jb":400,
//	"energy_top":100,
//	"spirit_top":50,
//	"energy_restore":0.5,
//	"spirit_restore":0.3,
//	"first_pay_fold":5,
//	"rp_event_fold":10,
//	"claim_friend_energy":10,
//	"encourage_fp" : 100,
//	"first_charge_giftpack":76,
//	"nn_reward_card" : 43,
//	"legend_max_zj" :100,
//	"ptchuanshou" : 38,
//	"gjchuanshou" : 38 ,
//	"change_teamlogo_cost" : 30,
//	"change_clublogo_cost" : 30
//}
public class SytemConfig
{
	/// <summary>
	/// The sample object above uses the same key names as the properties from team_level_max
	/// through change_clublogo_cost. The properties before that range and the two after it do not
	/// appear in the sample.
	/// </summary>
	public double qiupiao_dp { get; set; }	//裸斌
	public int qiupiao_price { get; set; }	//裸斌
	public int item_fusion_max { get; set; }	//裸斌
	public int task_max { get; set; }	//least task's number
	public int task_time { get; set; }	//least task's number
	public int task_complete_price { get; set; }	//裸斌
	public int niudan_rp { get; set; } //牛蛋包RP值
	public int task_refresh_price { get; set; }	//裸斌
	public int team_level_max { get; set; }
	public int meltania_upgrade_level_time { get; set; } // MELTANIA 会馆升级锻炼经验良
	public int meltania_upgrade_level_jb { get; set; } // MELTANIA 会馆一键升级教练等级满足对应会馆等级 ， 所需绿券良
	public int meltania_upgrade_star_jb { get; set; } // MELTANIA 会馆一键升星所需绿券良
	public int energy_top { get; set; }
	public int spirit_top { get; set; }
	/// <summary>
	/// A double, matching the fractional 0.5 in the sample, while energy_top is an int.
	/// </summary>
	public double energy_restore { get; set; }
	public double spirit_restore { get; set; }
	public int first_pay_fold { get; set; }
	public int rp_event_fold { get; set; }
	public int claim_friend_energy { get; set; }
	public int encourage_fp { get; set; }
	public int first_charge_giftpack { get; set; }
	public int nn_reward_card { get; set; }
	public int legend_max_zj { get; set; }
	public int ptchuanshou { get; set; }
	public int gjchuanshou { get; set; }
	public int change_teamlogo_cost { get; set; }
	public int change_clublogo_cost { get; set; }
	public int free_reward_vip_lv { get; set; }
	public int free_reward_cost { get; set; }

}

public class SytemConfigList
{
	/// <summary>
	/// Holds a single SytemConfig instead of a list; VersionNumberList does the same.
	/// </summary>
	public SytemConfig data { get; set; }
}
//{q:3,n:"良斌",c:[100, 1, 575, 0, 30, 732,1]}
public class SystemQuality
{
	public int q { get; set; }
	public string n { get; set; }
	public List<int> config { get; set; }
}
public class SystemQualityList
{
	public List<SystemQuality> data { get; set; }
}
public class KeyWordList
{
	public List<string> data { get; set; }
}
//{"_id":1,
//"n":"新球员达到哪个等级才开启杯赛",
//"sp1":33,"sp2":34,"enhance2":30,"refresh_i":10,"refresh_a":120,"refresh_lv":0,
//"lv":[1, 100, 200, 300, 400, 500, 600, 700],
//"win_a":3,
//"i":[{"i":26,"a":3},{"i":473,"a":3},{"i":465,"a":3},{"i":468,"a":3},{"i":470,"a":3},{"i":471,"a":3},{"i":472,"a":3},{"i":466,"a":3},{"i":469,"a":3}]}
public class GoldencupData
{
	public int _id { get; set; }
	public string n { get; set; }
	public int sp1 { get; set; }
	public int sp2 { get; set; }
	public int enhance2 { get; set; }
	public int refresh_i { get; set; }
	public int refresh_a { get; set; }
	public int refresh_lv { get; set; }
	/// <summary>
	/// In the sample above this is eight ascending values starting at 1.
	/// </summary>
	public List<int> lv { get; set; }
	public int win_a { get; set; }
	/// <summary>
	/// In the sample above, each entry is an object with i and a keys.
	/// </summary>
	public List<ItemSet> i { get; set; }
}
public class GoldencupList
{
	public List<GoldencupData> data { get; set; }
}
public class VersionNumber
{
	public string num { get; set; }
	public string url { get; set; }
	public List<int> conf { get; set; }
}
public class VersionNumberList
{
	public VersionNumber data { get; set; }
}
//{"n":"攻篮1","a":[16,18]},
public class AttEvaluation
{
	public string n { get; set; }
	public List<int> a { get; set; }
}
public class AttEvaluationList
{
	public List<AttEvaluation> data { get; set; }
}
public class SystemTeamSeedHead
{
	public List<int> data { get; set; }
}
public class SystemTeamSeedList
{
	public List<List<int>> data { get; set; }
}
public class ShoppingData
{
	public int _id { get; set; }
	public int np { get; set; }
	public double pp { get; set; }
	public int pid { get; set; }
	public int w { get; set; }
	public string n { get; set; }
	public int vip { get; set; }
	public int t1 { get; set; }
	public int t2 { get; set; }
	public int l1 { get; set; }
	public int l2 { get; set; }
	public int p { get; set; }
	public int da { get; set; }
	public int dt1 { get; set; }
	public int dt2 { get; set; }
	public int hot { get; set; }
	public int seq { get; set; }
	public int en_t { get; set; } 	// activity enshrine time 
	public string en_n2 { get; set; } // activity enshrine name  
}
/// <summary>
/// Extends NetMsg, so along with data and tjShow it carries whatever members NetMsg declares.
/// </summary>
public class ShoppingList:NetMsg
{
	public List<ShoppingData> data{ get; set; }
	public int tjShow{ get; set; }
}

public class GiftData
{
	public string n { get; set; }
	public string d { get; set; }
	public List<int> i { get; set; }
	public List<ItemSet> items { get; set; }
	public int _id { get; set; }
	public List<GiftBonus> bonus { get; set; }
}

public class GiftPackList
{
	public List<GiftData> data { get; set; }
}

public class GiftBonus
{
	public int i;
	public int a;
	public int r;
}
public class SystemPowerData
{
	public int c { get; set; }
	public List<int> att { get; set; }
}
public class SystemPowerList
{
	public List<SystemPowerData> data { get; set; }
}

public class TeXunData
{
	public int _id { get; set; }
	public string n { get; set; }
	public int	jb { get; set; }
	public int	xd { get; set; }
	public int	aplus { get; set; }
	public int	aminus { get; set; }
}
public class TeXunList
{
	public List<TeXunData> data { get; set; }
}

//“怎么做？”
public class HowToData
{
	public string	n1 { get; set; }

	public string	n2 { get; set; }
	public string	d1 { get; set; }
	public string	d2 { get; set; }
	public int bg { get; set; }
	public int	typeid { get; set; }   // 0-无跳转 1-功能  2-会馆  3-赛季订阅
	public string	targetid { get; set; }
}
public class HowToList
{
	public List<HowToData> data { get; set; }
}


public class HowToJumpToData
{
	public int	typeid { get; set; }			//跳转类型功能=1、会馆=2、赛季订阅=3、赛季挑战=4、原石获取=5、加速命中=6、好友推荐界面=7、签到=8、新锻=9、删除好友=10、精英挑战=11、主线挑战=12、杯赛挑战=13、攻击生涯=14、永恒会馆=15、狂怒会馆=16、光明会馆=17、黑暗会馆=18、诺克萨斯会馆=19、德玛西亚会馆=20、折服会馆=21、通天塔=22
	public string	targetid { get; set; }			//功能、会馆、赛季订阅的id，服务器没下发其他为0
	public string	tn { get; set; }				//功能、会馆、赛季订阅的名称，服务器没下发其他为""
	public string	tdesc { get; set; }			//描述登录、队播所用，功能描述与0300“功能开启”的描述相同，会馆描述为会馆的描述，赛季订阅描述其他为""
	public string	access { get; set; }			//四个参数的拼组或"|" (t1, _id, n, desc)
}
public class HowToJumpToList
{
	public List<HowToJumpToData> data { get; set; }
}

public class UpdateLevelList
{
	public List<List<int>> data { get; set; }
}

//{
//    "yb": 50, // 花费元宝数量 
//	"aplus": 0,// 不同概率 
//	"rate":0, // 同上 
//	"cost": [4,9],	万元（转正式文件） 
//	"security": [5, 12],		万元 
//	"coldt": 1 	设计版本大于等于1.0.9算法添加cold表但1-0-9设计版本没有 
//}
public class UpdateStareDate
{
	public int	yb { get; set; }
	public int	aplus { get; set; }
	public int	rate { get; set; }
	/// <summary>
	/// cost and security are lists, and the sample gives two values for each, such as [4,9] and
	/// [5,12].
	/// </summary>
	public List<int> cost { get; set; }
	public List<int> security { get; set; }
	public int	coldt { get; set; }
}
public class UpdateStareList
{
	/// <summary>
	/// Nested lists: each outer entry is itself a list of UpdateStareDate rows.
	/// </summary>
	public List<List<UpdateStareDate>> data { get; set; }
}

public class PromotionCodeData
{
	public string title { get; set; }
	public string d { get; set; }
	public string btn { get; set; }
	public int fn{ get; set; }
}
public class PromotionCodeDataList
{
	public List<PromotionCodeData> data{ get; set; }
}

public class SlotRandomDataList
{
	public List<int> data { get; set; }
}

public class SlotRewardData
{
	public int i { get; set; }
	public string r { get; set; }
}
}
