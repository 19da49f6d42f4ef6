/*
 * Loads one packed static-data asset and exposes each of its text tables as a collection or config
 * object that is parsed on first read and then cached. Every table takes the same path:
 * dataObject.GetText(key) returns raw text, GetData(string) rewraps it as {"data":...}, and
 * LitJson's JsonMapper deserializes it into a wrapper type. The getter then keeps the wrapper,
 * unwraps its data member, or indexes the entries into a Dictionary or list, and stores the result
 * in a private field so later reads skip the parse. One of the Load overloads has to run before
 * tables are read, because the getters read through dataObject. Id helpers near the end route an
 * id to its table by id / 1000 through StaticDataType, and the class is reached through the lazily
 * created Instance that Reset discards.
 */
namespace GameCore
{
    using System.Collections.Generic;
    using NetworkFrame;
    using ResourceLoad;
    using UnityEngine;
    using LitJson;

    public class NewStaticData
    {
        #region 超级巨星相关
        /// <summary>
        /// Maps each _id to every approach row carrying it, in table order; ids can repeat, so each
        /// value is a list rather than a single row.
        /// </summary>
        private Dictionary<int, List<SuperStarApproach>> _superStarApproachDic;
        public Dictionary<int, List<SuperStarApproach>> superStarApproachDic
        {
            get
            {
                // The dictionary is assigned before the text is fetched and parsed, so if GetText,
                // GetData or deserialization throws, an empty or partly filled dictionary stays
                // cached and later reads return it without retrying.
                if (_superStarApproachDic == null)
                {
                    _superStarApproachDic = new Dictionary<int, List<SuperStarApproach>>();
                    string info = dataObject.GetText("meltania_pvp_superstar_approach");
                    info = GetData(info);
                    SuperStarApproachList list = JsonMapper.ToObject<SuperStarApproachList>(info);
                    // A null data member in the deserialized wrapper throws here, with the empty
                    // dictionary already cached.
                    foreach (SuperStarApproach approach in list.data)
                    {
                        // The first row with an id opens its list and later rows with that id
                        // append, e.g. three rows with _id 5 give one key 5 holding those three
                        // rows in order.
                        if (!_superStarApproachDic.ContainsKey(approach._id))
                        {
                            _superStarApproachDic[approach._id] = new List<SuperStarApproach>();
                        }
                        _superStarApproachDic[approach._id].Add(approach);
                    }
                }
                return _superStarApproachDic;
            }
        }

        /// <summary>
        /// Caches the unwrapped data object of the superstar config table, not the wrapper that
        /// JsonMapper produced.
        /// </summary>
        private SuperStarConfig _superStarConfig;
        public SuperStarConfig superStarConfig
        {
            get
            {
                // If the parsed wrapper's data is null, the field stays null and every read
                // fetches and parses the table again.
                if (_superStarConfig == null)
                {
                    string info = dataObject.GetText("meltania_pvp_superstar_config");
                    info = GetData(info);
                    SuperStarConfigData data = JsonMapper.ToObject<SuperStarConfigData>(info);
                    _superStarConfig = data.data;
                }

                return _superStarConfig;
            }
        }

        /// <summary>
        /// Caches the deserialized data list itself, with no copying, keying or filtering.
        /// </summary>
        private List<SuperFan> _superFans;
        public List<SuperFan> superFans
        {
            get
            {
                if (_superFans == null)
                {
                    string info = dataObject.GetText("meltania_pvp_superstar_fans");
                    info = GetData(info);
                    SuperFans fans = JsonMapper.ToObject<SuperFans>(info);
                    _superFans = fans.data;
                }
                return _superFans;
            }
        }

        /// <summary>
        /// Same unwrap-and-cache pattern as superFans, read from the reset table; a null data
        /// member means the table is parsed again on each read.
        /// </summary>
        private List<SuperInfo> _superReset;
        public List<SuperInfo> superReset
        {
            get
            {
                if (_superReset == null)
                {
                    string info = dataObject.GetText("meltania_pvp_superstar_reset");
                    info = GetData(info);
                    SuperReset data = JsonMapper.ToObject<SuperReset>(info);
                    _superReset = data.data;
                }
                return _superReset;
            }
        }

        /// <summary>
        /// Same unwrap-and-cache pattern, read from the vip table.
        /// </summary>
        private List<SuperVip> _superVips;
        public List<SuperVip> superVips
        {
            get
            {
                if (_superVips == null)
                {
                    string info = dataObject.GetText("meltania_pvp_superstar_vip");
                    info = GetData(info);
                    SuperVips vips = JsonMapper.ToObject<SuperVips>(info);
                    _superVips = vips.data;
                }
                return _superVips;
            }
        }

        /// <summary>
        /// Maps cup _id to its row; Dictionary.Add throws ArgumentException on a repeated _id, so
        /// the table has to hold unique ids.
        /// </summary>
        private Dictionary<int, SuperStarCup> _SuperStarCupList;
        public Dictionary<int, SuperStarCup> SuperStarCupList
        {
            get
            {
                if (_SuperStarCupList == null)
                {
                    // With no dataObject loaded this returns null and caches nothing, so a read
                    // after Load builds the table normally.
                    if (dataObject == null) return null;
                    _SuperStarCupList = new Dictionary<int, SuperStarCup>();
                    string info = dataObject.GetText("meltania_pvp_superstar_cup");
                    info = GetData(info);
                    SuperStarCupDataList data = JsonMapper.ToObject<SuperStarCupDataList>(info);

                    foreach (SuperStarCup cup in data.data)
                    {
                        // If Add throws on a duplicate, the rows added so far stay in the cached
                        // dictionary.
                        _SuperStarCupList.Add(cup._id, cup);
                    }

                }
                return _SuperStarCupList;
            }
        }

        #endregion


        #region 进阶材料相关
        /// <summary>
        /// Evolution material rows keyed by _id, built like SuperStarCupList, including the null
        /// return before Load and the throw on a repeated _id.
        /// </summary>
        private Dictionary<int, AnjinEvolutionMaterial> _AnjinEvolution;
        public Dictionary<int, AnjinEvolutionMaterial> AnjinEvolution
        {
            get
            {
                if (_AnjinEvolution == null)
                {
                    if (dataObject == null) return null;
                    _AnjinEvolution = new Dictionary<int, AnjinEvolutionMaterial>();
                    string info = dataObject.GetText("card_evolution");
                    info = GetData(info);
                    AnjinEvolutionMaterialList data = JsonMapper.ToObject<AnjinEvolutionMaterialList>(info);

                    foreach (AnjinEvolutionMaterial cup in data.data)
                    {
                        _AnjinEvolution.Add(cup._id, cup);
                    }

                }
                return _AnjinEvolution;
            }
        }
        #endregion

        #region staticType
        /// <summary>
        /// Integer division drops the last three digits, so 60123 gives 60 and returns true, while
        /// 61000 gives 61 and returns false; negative ids truncate toward zero, e.g. -60123 gives
        /// -60.
        /// </summary>
        public static bool is_bizhang(int _id)
        {
            return (_id / 1000) == 60;
        }
        #endregion

        #region  msglist_hotfix
        /// <summary>
        /// Needs a loaded dataObject. The hotfix text goes to NLocalizer as GetText returns it,
        /// without the GetData rewrap the other tables get, and GetText is called twice, once for
        /// the null check and once for the value.
        /// </summary>
        public void MsgListHotFixInit()
        {
            if (dataObject.GetText("msglist_hotfix") != null)
            {
                NLocalizer.get_single().init_hotfix(Config.mCurLocal, dataObject.GetText("msglist_hotfix"));
            }
        }
        #endregion
        #region PlayerDataList
        /// <summary>
        /// Cards keyed by _id. This getter shares playerDataList with PlayerDataListPre and
        /// PlayerDataListParse, so once Pre has run, the non-null empty dictionary makes this
        /// getter skip its own load and return whatever Parse has added so far.
        /// </summary>
        public Dictionary<int, CommonCardData> PlayerDataList
        {
            get
            {
                if (playerDataList == null)
                {
                    playerDataList = new Dictionary<int, CommonCardData>();

                    string info = dataObject.GetText("card_list");
                    info = GetData(info);
                    CommonCardDataList list = JsonMapper.ToObject<CommonCardDataList>(info);

                    foreach (CommonCardData data in list.data)
                    {
                        playerDataList.Add(data._id, data);
                    }
                }
                return playerDataList;
            }
        }

        /// <summary>
        /// Rewrapped card JSON stored by PlayerDataListPre, waiting for PlayerDataListParse to
        /// deserialize it.
        /// </summary>
        private string playerDataListRaw;

        private Dictionary<int, CommonCardData> playerDataList;

        /// <summary>
        /// First half of a two-step load. It replaces playerDataList with an empty dictionary,
        /// dropping anything cached, and stores the rewrapped text. It has to run before
        /// PlayerDataListParse, which reads both.
        /// </summary>
        public void PlayerDataListPre()
        {
            playerDataList = new Dictionary<int, CommonCardData>();

            string info = dataObject.GetText("card_list");

            playerDataListRaw = GetData(info);
        }

        /// <summary>
        /// Second half: deserializes the text stored by Pre and adds each card. Running it twice
        /// without another Pre throws on the first repeated _id, because Dictionary.Add rejects
        /// existing keys.
        /// </summary>
        public void PlayerDataListParse()
        {
            CommonCardDataList list = JsonMapper.ToObject<CommonCardDataList>(playerDataListRaw);

            foreach (CommonCardData data in list.data)
            {
                playerDataList.Add(data._id, data);
            }
        }

        #endregion

        #region ItemDataList
        /// <summary>
        /// Items keyed by _id; a repeated _id throws from Add and leaves the partly filled
        /// dictionary cached, since the field was assigned first.
        /// </summary>
        public Dictionary<int, CommonItemData> ItemDataList
        {
            get
            {
                if (itemDataList == null)
                {
                    itemDataList = new Dictionary<int, CommonItemData>();

                    string info = dataObject.GetText("item_list");
                    info = GetData(info);
                    CommonItemDataList list = JsonMapper.ToObject<CommonItemDataList>(info);

                    foreach (CommonItemData item in list.data)
                    {
                        itemDataList.Add(item._id, item);
                    }
                }
                return itemDataList;
            }
        }

        private Dictionary<int, CommonItemData> itemDataList;

        #endregion

        #region EquipDataList
        /// <summary>
        /// Equipment keyed by _id, filled by index over list.data. It shares equipDataList with
        /// EquipDataListPre and EquipDataListParse, and MagicPropDic and the id helpers below read
        /// it.
        /// </summary>
        public Dictionary<int, CommonEquipData> EquipDataList
        {
            get
            {
                if (equipDataList == null)
                {
                    equipDataList = new Dictionary<int, CommonEquipData>();

                    string info = dataObject.GetText("equip_list");
                    info = GetData(info);
                    CommmonEquipDataList list = JsonMapper.ToObject<CommmonEquipDataList>(info);
                    for (int i = 0; i < list.data.Count; i++)
                    {
                        equipDataList.Add(list.data[i]._id, list.data[i]);
                    }
                }
                return equipDataList;
            }
        }

        /// <summary>
        /// Text rewrapped by EquipDataListPre and consumed by EquipDataListParse.
        /// </summary>
        private string equipDataListRaw;

        private Dictionary<int, CommonEquipData> equipDataList;

        /// <summary>
        /// Resets equipDataList to empty and stores the text, and has to come before
        /// EquipDataListParse; until Parse runs, EquipDataList returns the empty dictionary.
        /// </summary>
        public void EquipDataListPre()
        {
            equipDataList = new Dictionary<int, CommonEquipData>();

            string info = dataObject.GetText("equip_list");

            equipDataListRaw = GetData(info);
        }

        /// <summary>
        /// Adds every parsed row to the dictionary Pre created; skipping Pre leaves the raw text or
        /// the dictionary null, and this then throws.
        /// </summary>
        public void EquipDataListParse()
        {
            CommmonEquipDataList list = JsonMapper.ToObject<CommmonEquipDataList>(equipDataListRaw);

            for (int i = 0; i < list.data.Count; i++)
            {
                equipDataList.Add(list.data[i]._id, list.data[i]);
            }
        }

        #endregion

        #region TaskDataList
        /// <summary>
        /// Tasks keyed by _id, built the same way as ItemDataList, with the same throw on a
        /// repeated _id.
        /// </summary>
        public Dictionary<int, CommonTaskData> TaskDataList
        {
            get
            {
                if (taskDataList == null)
                {
                    taskDataList = new Dictionary<int, CommonTaskData>();

                    string info = dataObject.GetText("task_list");
                    info = GetData(info);
                    CommonTaskDataList list = JsonMapper.ToObject<CommonTaskDataList>(info);

                    foreach (CommonTaskData task in list.data)
                    {
                        taskDataList.Add(task._id, task);
                    }
                }
                return taskDataList;
            }
        }

        private Dictionary<int, CommonTaskData> taskDataList;

        #endregion

        #region SkillDataList
        /// <summary>
        /// Skills grouped by _id, each list holding every row for that id in table order;
        /// GetName(id, level) scans one of these lists for the matching lv.
        /// </summary>
        public Dictionary<int, List<CommonSkillData>> SkillDataList
        {
            get
            {
                if (skillDataList == null)
                {
                    skillDataList = new Dictionary<int, List<CommonSkillData>>();

                    string info = dataObject.GetText("skill_list");
                    info = GetData(info);
                    CommonSkillDataList list = JsonMapper.ToObject<CommonSkillDataList>(info);

                    foreach (CommonSkillData skillData in list.data)
                    {
                        // Rows sharing an _id are expected here, so no duplicate throws; each
                        // extra row lengthens that id's list.
                        if (!skillDataList.ContainsKey(skillData._id))
                        {
                            skillDataList[skillData._id] = new List<CommonSkillData>();
                        }
                        skillDataList[skillData._id].Add(skillData);
                    }
                }
                return skillDataList;
            }
        }

        /// <summary>
        /// Resets skillDataList and stores rewrapped text for SkillDataListParse, following the
        /// same contract as the card Pre.
        /// </summary>
        public void SkillDataListPre()
        {
            skillDataList = new Dictionary<int, List<CommonSkillData>>();

            string info = dataObject.GetText("skill_list");

            skillDataListRaw = GetData(info);
        }

        /// <summary>
        /// Appends rows to per-id lists. Unlike the single-value tables, a second call without Pre
        /// does not throw; it appends every row again, so each list doubles.
        /// </summary>
        public void SkillDataListParse()
        {
            CommonSkillDataList list = JsonMapper.ToObject<CommonSkillDataList>(skillDataListRaw);

            foreach (CommonSkillData skillData in list.data)
            {
                if (!skillDataList.ContainsKey(skillData._id))
                {
                    skillDataList[skillData._id] = new List<CommonSkillData>();
                }
                skillDataList[skillData._id].Add(skillData);
            }
        }

        private string skillDataListRaw;

        private Dictionary<int, List<CommonSkillData>> skillDataList;

        #endregion

        /// <summary>
        /// Pool of given names, kept in table order.
        /// </summary>
        private BetterList<string> firstNameDataList;

        public BetterList<string> FirstNameDataList
        {
            get
            {
                if (firstNameDataList == null)
                {
                    firstNameDataList = new BetterList<string>();

                    string info = dataObject.GetText("first_name_list");
                    info = GetData(info);
                    CommonFirstNameDataList list = JsonMapper.ToObject<CommonFirstNameDataList>(info);

                    foreach (CommonFirstNameData data in list.data)
                    {
                        // Rows with a null or empty n are skipped, so the pool can be shorter than
                        // the table.
                        if (!string.IsNullOrEmpty(data.n))
                        {
                            firstNameDataList.Add(data.n);
                        }
                    }

                    // Trim runs once, after the last Add.
                    firstNameDataList.Trim();
                }
                return firstNameDataList;
            }
        }

        private BetterList<string> secondNameDataList;

        /// <summary>
        /// Pool of family names from last_name_list, built like FirstNameDataList with empty names
        /// dropped.
        /// </summary>
        public BetterList<string> SecondNameDataList
        {
            get
            {
                if (secondNameDataList == null)
                {
                    secondNameDataList = new BetterList<string>();

                    string info = dataObject.GetText("last_name_list");
                    info = GetData(info);
                    CommonSccondNameDataList list = JsonMapper.ToObject<CommonSccondNameDataList>(info);

                    foreach (CommonSecondNameData data in list.data)
                    {
                        if (!string.IsNullOrEmpty(data.n))
                        {
                            secondNameDataList.Add(data.n);
                        }
                    }

                    secondNameDataList.Trim();
                }
                return secondNameDataList;
            }
        }

        private BetterList<string> keyWordList;

        /// <summary>
        /// Filter words copied one by one from the table's string array; unlike the name pools,
        /// empty strings are kept.
        /// </summary>
        public BetterList<string> KeyWordList
        {
            get
            {
                if (keyWordList == null)
                {
                    keyWordList = new BetterList<string>();

                    string info = dataObject.GetText("keyword_filter_list");
                    info = GetData(info);
                    KeyWordList list = JsonMapper.ToObject<KeyWordList>(info);

                    foreach (string word in list.data)
                    {
                        keyWordList.Add(word);
                    }

                    keyWordList.Trim();
                }
                return keyWordList;
            }
        }

        private BetterList<GoldencupData> goldCupList;
        /// <summary>
        /// Golden cup rows copied in table order, with no key and no filtering.
        /// </summary>
        public BetterList<GoldencupData> GoldCupList
        {
            get
            {
                if (goldCupList == null)
                {
                    goldCupList = new BetterList<GoldencupData>();

                    string info = dataObject.GetText("pvp_goldencup_list");
                    info = GetData(info);
                    GoldencupList list = JsonMapper.ToObject<GoldencupList>(info);

                    foreach (GoldencupData data in list.data)
                    {
                        goldCupList.Add(data);
                    }

                    goldCupList.Trim();
                }
                return goldCupList;
            }
        }

        private Dictionary<int, CommonVipData> vipDataList;

        /// <summary>
        /// VIP rows keyed by their vip field rather than _id; a repeated vip value throws from Add.
        /// </summary>
        public Dictionary<int, CommonVipData> VipDataList
        {
            get
            {
                if (vipDataList == null)
                {
                    vipDataList = new Dictionary<int, CommonVipData>();

                    string info = dataObject.GetText("vip_config");
                    info = GetData(info);

                    CommonVipDataList list = JsonMapper.ToObject<CommonVipDataList>(info);

                    foreach (CommonVipData data in list.data)
                    {
                        vipDataList.Add(data.vip, data);
                    }
                }
                return vipDataList;
            }
        }

        private BetterList<CommonTeamExpData> teamExpList;
        /// <summary>
        /// Team experience rows copied in table order, so a row's position in the list matches its
        /// position in the table.
        /// </summary>
        public BetterList<CommonTeamExpData> TeamExpList
        {
            get
            {
                if (teamExpList == null)
                {
                    teamExpList = new BetterList<CommonTeamExpData>();

                    string info = dataObject.GetText("system_team_exp");
                    info = GetData(info);

                    CommonTeamExpList list = JsonMapper.ToObject<CommonTeamExpList>(info);

                    foreach (CommonTeamExpData data in list.data)
                    {
                        teamExpList.Add(data);
                    }

                    teamExpList.Trim();
                }
                return teamExpList;
            }
        }

        private BetterList<CommonCardRelationship> cardRelationshipList;
        /// <summary>
        /// Card relationship rows copied in table order.
        /// </summary>
        public BetterList<CommonCardRelationship> CardRelationshipList
        {
            get
            {
                if (cardRelationshipList == null)
                {
                    cardRelationshipList = new BetterList<CommonCardRelationship>();

                    string info = dataObject.GetText("card_relationship");
                    info = GetData(info);

                    CommonCardRelationshipList list = JsonMapper.ToObject<CommonCardRelationshipList>(info);

                    foreach (CommonCardRelationship data in list.data)
                    {
                        cardRelationshipList.Add(data);
                    }

                    cardRelationshipList.Trim();
                }
                return cardRelationshipList;
            }
        }

        private Dictionary<int, CommonTalentType> talent_type;
        /// <summary>
        /// Talent types keyed by _id; a repeated _id throws from Add.
        /// </summary>
        public Dictionary<int, CommonTalentType> Talent_type
        {
            get
            {
                if (talent_type == null)
                {
                    talent_type = new Dictionary<int, CommonTalentType>();

                    string info = dataObject.GetText("talent_type");

                    info = GetData(info);

                    CommonTalentTypeList list = JsonMapper.ToObject<CommonTalentTypeList>(info);

                    foreach (CommonTalentType _data in list.data)
                    {
                        talent_type.Add(_data._id, _data);
                    }
                }
                return talent_type;
            }
        }

        private BetterList<CommomTalentReset> talent_reset;

        /// <summary>
        /// Talent reset rows copied in table order.
        /// </summary>
        public BetterList<CommomTalentReset> Talent_reset
        {
            get
            {
                if (talent_reset == null)
                {
                    talent_reset = new BetterList<CommomTalentReset>();
                    string info = dataObject.GetText("talent_reset");
                    info = GetData(info);
                    CommonTalentResetList list = JsonMapper.ToObject<CommonTalentResetList>(info);
                    foreach (CommomTalentReset _data in list.data)
                    {
                        talent_reset.Add(_data);
                    }
                    talent_reset.Trim();
                }
                return talent_reset;
            }
        }

        private Dictionary<int, FeatureRight> featureList;

        /// <summary>
        /// Feature rows keyed by _id; the JSON binds through the ActionRightList wrapper while its
        /// entries are FeatureRight.
        /// </summary>
        public Dictionary<int, FeatureRight> FeatureList
        {
            get
            {
                if (featureList == null)
                {
                    featureList = new Dictionary<int, FeatureRight>();

                    string info = dataObject.GetText("features_control_list");
                    info = GetData(info);

                    ActionRightList list = JsonMapper.ToObject<ActionRightList>(info);

                    foreach (FeatureRight featureRight in list.data)
                    {
                        featureList.Add(featureRight._id, featureRight);
                    }
                }
                return featureList;
            }
        }

        private Dictionary<int, CommonCardAttributeData> cardAttributeList;

        /// <summary>
        /// Card attribute rows keyed by _id; a repeated _id throws from Add.
        /// </summary>
        public Dictionary<int, CommonCardAttributeData> CardAttributeList
        {
            get
            {
                if (cardAttributeList == null)
                {
                    cardAttributeList = new Dictionary<int, CommonCardAttributeData>();

                    string info = dataObject.GetText("card_attribute_list");
                    info = GetData(info);

                    CommonCardAttributeList list = JsonMapper.ToObject<CommonCardAttributeList>(info);

                    foreach (CommonCardAttributeData attributeData in list.data)
                    {
                        cardAttributeList.Add(attributeData._id, attributeData);
                    }
                }
                return cardAttributeList;
            }
        }

        private BetterList<int> teamCoachTexunCardExp;
        /// <summary>
        /// Plain int values from the table, copied in order.
        /// </summary>
        public BetterList<int> TeamCoachTexunCardExp
        {
            get
            {
                if (teamCoachTexunCardExp == null)
                {
                    teamCoachTexunCardExp = new BetterList<int>();

                    string info = dataObject.GetText("team_coach_texun_card_exp");
                    info = GetData(info);

                    team_coach_texun_card_exp list = JsonMapper.ToObject<team_coach_texun_card_exp>(info);

                    foreach (int texunExp in list.data)
                    {
                        teamCoachTexunCardExp.Add(texunExp);
                    }
                }
                return teamCoachTexunCardExp;
            }
        }

        private BetterList<SystemQuality> systemQualityList;

        /// <summary>
        /// Quality rows copied in table order.
        /// </summary>
        public BetterList<SystemQuality> SystemQualityList
        {
            get
            {
                if (systemQualityList == null)
                {
                    systemQualityList = new BetterList<SystemQuality>();

                    string info = dataObject.GetText("system_quality_list");
                    info = GetData(info);

                    SystemQualityList list = JsonMapper.ToObject<SystemQualityList>(info);

                    foreach (SystemQuality systemQuality in list.data)
                    {
                        systemQualityList.Add(systemQuality);
                    }
                    systemQualityList.Trim();
                }
                return systemQualityList;
            }
        }

        private BetterList<AttEvaluation> systemAttEvaluation;

        /// <summary>
        /// Attribute evaluation rows copied in table order.
        /// </summary>
        public BetterList<AttEvaluation> SystemAttEvaluation
        {
            get
            {
                if (systemAttEvaluation == null)
                {
                    systemAttEvaluation = new BetterList<AttEvaluation>();

                    string info = dataObject.GetText("system_att_evaluation");
                    info = GetData(info);

                    AttEvaluationList list = JsonMapper.ToObject<AttEvaluationList>(info);

                    foreach (AttEvaluation attEvaluation in list.data)
                    {
                        systemAttEvaluation.Add(attEvaluation);
                    }
                }
                return systemAttEvaluation;
            }
        }

        /// <summary>
        /// Text stored by GiftPackListPre for GiftPackListParse.
        /// </summary>
        private string giftPackListRaw;

        private Dictionary<int, GiftData> giftPackList;

        /// <summary>
        /// Gift packs keyed by _id, read from the gitfpack_list key as spelled here; GetName and
        /// GetIconID use this table for item-pack ids.
        /// </summary>
        public Dictionary<int, GiftData> GiftPackList
        {
            get
            {
                if (giftPackList == null)
                {
                    giftPackList = new Dictionary<int, GiftData>();

                    string info = dataObject.GetText("gitfpack_list");
                    info = GetData(info);

                    GiftPackList list = JsonMapper.ToObject<GiftPackList>(info);

                    foreach (GiftData data in list.data)
                    {
                        giftPackList.Add(data._id, data);
                    }
                }
                return giftPackList;
            }
        }

        /// <summary>
        /// Same two-step contract as the card Pre: clears the dictionary and stores the text, and
        /// GiftPackListParse has to follow.
        /// </summary>
        public void GiftPackListPre()
        {
            giftPackList = new Dictionary<int, GiftData>();

            string info = dataObject.GetText("gitfpack_list");

            giftPackListRaw = GetData(info);
        }

        /// <summary>
        /// Adds each parsed pack; a second call after a single Pre throws on the first repeated
        /// _id.
        /// </summary>
        public void GiftPackListParse()
        {
            GiftPackList list = JsonMapper.ToObject<GiftPackList>(giftPackListRaw);

            foreach (GiftData data in list.data)
            {
                giftPackList.Add(data._id, data);
            }
        }

        /// <summary>
        /// Groups how-to rows by their n1 text while keeping groups in the order each n1 first
        /// appears, which a Dictionary does not promise.
        /// </summary>
        private List<KeyValuePair<string, List<HowToData>>> howToList;

        public List<KeyValuePair<string, List<HowToData>>> HowToList
        {
            get
            {
                if (howToList == null)
                {
                    howToList = new List<KeyValuePair<string, List<HowToData>>>();

                    string info = dataObject.GetText("howto_list");
                    info = GetData(info);
                    HowToList list = JsonMapper.ToObject<HowToList>(info);
                    foreach (HowToData data in list.data)
                    {
                        bool existed = false;
                        // This reads the HowToList property, which returns the howToList field now
                        // that it is non-null; each row scans every group built so far.
                        foreach (KeyValuePair<string, List<HowToData>> pair in HowToList)
                        {
                            // Exact string match on n1: rows with n1 "a", "b", "a" give two
                            // groups, "a" holding rows 1 and 3 and "b" holding row 2.
                            if (pair.Key == data.n1)
                            {
                                pair.Value.Add(data);
                                existed = true;
                                break;
                            }
                        }
                        // A row whose n1 matched no group starts a new group at the end of the
                        // list.
                        if (!existed)
                        {
                            List<HowToData> datas = new List<HowToData>() { data };
                            KeyValuePair<string, List<HowToData>> temp = new KeyValuePair<string, List<HowToData>>(data.n1, datas);
                            howToList.Add(temp);
                        }
                    }
                }

                return howToList;
            }
        }

        private Dictionary<int, HowToJumpToData> howToJumpToList;
        /// <summary>
        /// Jump targets keyed by one number combined from typeid and the parsed targetid.
        /// </summary>
        public Dictionary<int, HowToJumpToData> HowToJumpToList
        {
            get
            {
                if (howToJumpToList == null)
                {
                    howToJumpToList = new Dictionary<int, HowToJumpToData>();

                    string info = dataObject.GetText("howto_jumpto");
                    info = GetData(info);

                    HowToJumpToList list = JsonMapper.ToObject<HowToJumpToList>(info);

                    foreach (HowToJumpToData data in list.data)
                    {
                        // The key is typeid * 100 + targetid, e.g. typeid 3 and targetid "7" give
                        // 307. int.Parse throws on a non-numeric targetid. A targetid of 100 or
                        // more runs into the next type's range, so typeid 3 with "107" and typeid
                        // 4 with "7" both give 407, and Add then throws.
                        howToJumpToList.Add(data.typeid * 100 + int.Parse(data.targetid), data);
                    }
                }

                return howToJumpToList;
            }
        }

        /// <summary>
        /// Activity tasks copied in table order.
        /// </summary>
        private BetterList<ActivityTask> eventList;
        /// <summary>
        /// Created with the instance; the EventList build adds every task _id to it, so repeated
        /// ids are stored once.
        /// </summary>
        private HashSet<int> temp = new HashSet<int>();
        public BetterList<ActivityTask> EventList
        {
            get
            {
                if (eventList == null)
                {
                    eventList = new BetterList<ActivityTask>();

                    string info = dataObject.GetText("event_list");
                    info = GetData(info);
                    ActivityTaskList list = JsonMapper.ToObject<ActivityTaskList>(info);

                    foreach (ActivityTask task in list.data)
                    {
                        eventList.Add(task);
                        temp.Add(task._id);
                    }

                    eventList.Trim();
                }
                return eventList;
            }
        }

        /// <summary>
        /// Chapters keyed by _id, capped by SystemConfig.data.legend_max_zj.
        /// </summary>
        private Dictionary<int, LegendInfo> zhangjieList;
        public Dictionary<int, LegendInfo> ZhangjieList
        {
            get
            {
                if (zhangjieList == null)
                {
                    zhangjieList = new Dictionary<int, LegendInfo>();

                    string info = dataObject.GetText("pve_legend_zhangjie");
                    info = GetData(info);

                    LegendZhangJie list = JsonMapper.ToObject<LegendZhangJie>(info);

                    int i = 0;
                    foreach (LegendInfo info0 in list.data)
                    {
                        // Logs each chapter id as it is added.
                        UnityEngine.Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>>>>zhangjie id" + info0._id);
                        zhangjieList.Add(info0._id, info0);
                        // The counter is raised after each Add and then compared, so with
                        // legend_max_zj at 3, four chapters are added before the break. Reading
                        // SystemConfig here can trigger that table's own first load.
                        if (++i > SystemConfig.data.legend_max_zj)
                            break;
                    }

                }
                return zhangjieList;
            }
        }

        /// <summary>
        /// Stages grouped by their z field, each list in table order.
        /// </summary>
        private Dictionary<int, List<Section>> guanqiaList;
        public Dictionary<int, List<Section>> GuanqiaList
        {
            get
            {
                if (guanqiaList == null)
                {
                    guanqiaList = new Dictionary<int, List<Section>>();

                    string info = dataObject.GetText("pve_legend_guanqia");
                    info = GetData(info);

                    LegendGuanQia list = JsonMapper.ToObject<LegendGuanQia>(info);

                    foreach (Section item in list.data)
                    {
                        if (!guanqiaList.ContainsKey(item.z))
                        {
                            guanqiaList[item.z] = new List<Section>();
                        }

                        guanqiaList[item.z].Add(item);
                    }
                }
                return guanqiaList;
            }
        }

        /// <summary>
        /// Text stored by GuanqiaListPre for GuanqiaListParse.
        /// </summary>
        private string guanqiaListRaw;

        /// <summary>
        /// Clears guanqiaList and stores the rewrapped text, and GuanqiaListParse has to follow;
        /// until then GuanqiaList returns the empty dictionary.
        /// </summary>
        public void GuanqiaListPre()
        {
            guanqiaList = new Dictionary<int, List<Section>>();

            string info = dataObject.GetText("pve_legend_guanqia");

            guanqiaListRaw = GetData(info);
        }

        /// <summary>
        /// Like SkillDataListParse, a repeat without Pre appends each stage to its list a second
        /// time instead of throwing.
        /// </summary>
        public void GuanqiaListParse()
        {
            LegendGuanQia list = JsonMapper.ToObject<LegendGuanQia>(guanqiaListRaw);

            foreach (Section item in list.data)
            {
                if (!guanqiaList.ContainsKey(item.z))
                {
                    guanqiaList[item.z] = new List<Section>();
                }

                guanqiaList[item.z].Add(item);
            }
        }

        /// <summary>
        /// Text stored by LegendGuanQiaRewardListPre for the matching Parse.
        /// </summary>
        private string legendGuanQiaRewardListRaw;

        private Dictionary<int, LegendGuanQiaReward> legendGuanQiaRewardList;

        /// <summary>
        /// Stage reward rows keyed by their k field; a repeated k throws from Add.
        /// </summary>
        public Dictionary<int, LegendGuanQiaReward> LegendGuanQiaRewardList
        {
            get
            {
                if (legendGuanQiaRewardList == null)
                {
                    legendGuanQiaRewardList = new Dictionary<int, LegendGuanQiaReward>();

                    string info = dataObject.GetText("pve_legend_guanqia_card_reward_list");
                    info = GetData(info);

                    LegendGuanQiaRewardList list = JsonMapper.ToObject<LegendGuanQiaRewardList>(info);

                    foreach (LegendGuanQiaReward data in list.data)
                    {
                        legendGuanQiaRewardList.Add(data.k, data);
                    }
                }
                return legendGuanQiaRewardList;
            }
        }

        /// <summary>
        /// Clears the reward dictionary and stores the text, and has to come before
        /// LegendGuanQiaRewardListParse.
        /// </summary>
        public void LegendGuanQiaRewardListPre()
        {
            legendGuanQiaRewardList = new Dictionary<int, LegendGuanQiaReward>();

            string info = dataObject.GetText("pve_legend_guanqia_card_reward_list");

            legendGuanQiaRewardListRaw = GetData(info);
        }

        /// <summary>
        /// Adds the parsed rewards; running it twice after one Pre throws on the first repeated k.
        /// </summary>
        public void LegendGuanQiaRewardListParse()
        {
            LegendGuanQiaRewardList list = JsonMapper.ToObject<LegendGuanQiaRewardList>(legendGuanQiaRewardListRaw);

            foreach (LegendGuanQiaReward data in list.data)
            {
                legendGuanQiaRewardList.Add(data.k, data);
            }
        }

        private Dictionary<int, TianTiData> tianTiDic;
        /// <summary>
        /// Schedule rows keyed by _id; a repeated _id throws from Add.
        /// </summary>
        public Dictionary<int, TianTiData> TianTiDic
        {
            get
            {
                if (tianTiDic == null)
                {
                    tianTiDic = new Dictionary<int, TianTiData>();

                    string info = dataObject.GetText("pvp_tianti_schedule");
                    info = GetData(info);

                    TianTiDataList list = JsonMapper.ToObject<TianTiDataList>(info);

                    foreach (TianTiData data in list.data)
                    {
                        tianTiDic.Add(data._id, data);
                    }
                }
                return tianTiDic;
            }
        }

        private BetterList<CommonTeamTalent> teamTalentList;

        /// <summary>
        /// Team talent rows copied in table order.
        /// </summary>
        public BetterList<CommonTeamTalent> TeamTalentList
        {
            get
            {
                if (teamTalentList == null)
                {
                    teamTalentList = new BetterList<CommonTeamTalent>();

                    string info = dataObject.GetText("team_talent");
                    info = GetData(info);

                    CommonTeamTalentList list = JsonMapper.ToObject<CommonTeamTalentList>(info);

                    foreach (CommonTeamTalent data in list.data)
                    {
                        teamTalentList.Add(data);
                    }

                    teamTalentList.Trim();
                }
                return teamTalentList;
            }
        }

        private SystemTeamSeedHead systemTeamSeedHead;

        /// <summary>
        /// Caches the whole deserialized wrapper, so callers reach the rows through its own
        /// members.
        /// </summary>
        public SystemTeamSeedHead SystemTeamSeedHead
        {
            get
            {
                if (systemTeamSeedHead == null)
                {
                    string info = dataObject.GetText("system_team_seed_head");
                    info = GetData(info);

                    systemTeamSeedHead = JsonMapper.ToObject<SystemTeamSeedHead>(info);
                }
                return systemTeamSeedHead;
            }
        }

        private SystemTeamSeedList systemTeamSeedList;

        /// <summary>
        /// Caches the whole wrapper, like SystemTeamSeedHead.
        /// </summary>
        public SystemTeamSeedList SystemTeamSeedList
        {
            get
            {
                if (systemTeamSeedList == null)
                {
                    string info = dataObject.GetText("system_team_seed_list");
                    info = GetData(info);

                    systemTeamSeedList = JsonMapper.ToObject<SystemTeamSeedList>(info);
                }
                return systemTeamSeedList;
            }
        }

        private SytemConfigList systemConfig;

        /// <summary>
        /// The type is spelled SytemConfigList. With no dataObject this returns null and caches
        /// nothing; ZhangjieList reads its data member for the chapter cap.
        /// </summary>
        public SytemConfigList SystemConfig
        {
            get
            {
                if (systemConfig == null)
                {
                    if (dataObject == null) return null;

                    string info = dataObject.GetText("system_config");
                    info = GetData(info);

                    systemConfig = JsonMapper.ToObject<SytemConfigList>(info);
                }
                return systemConfig;
            }
        }

        private List<List<List<int>>> cardJueXing;
        /// <summary>
        /// Three levels of nested int lists, kept exactly as deserialized.
        /// </summary>
        public List<List<List<int>>> CardJueXing
        {
            get
            {
                if (cardJueXing == null)
                {
                    string info = dataObject.GetText("meltania_card_juexing_list");
                    info = GetData(info);
                    CardJueXingList list = JsonMapper.ToObject<CardJueXingList>(info);

                    cardJueXing = list.data;
                }
                return cardJueXing;
            }
        }

        private List<CardJueXingExpElement> cardJueXingExp;
        /// <summary>
        /// Experience rows kept as the deserialized list.
        /// </summary>
        public List<CardJueXingExpElement> CardJueXingExp
        {
            get
            {
                if (cardJueXingExp == null)
                {
                    string info = dataObject.GetText("meltania_card_juexing_experience");
                    info = GetData(info);
                    CardJueXingExpList list = JsonMapper.ToObject<CardJueXingExpList>(info);

                    cardJueXingExp = list.data;
                }
                return cardJueXingExp;
            }
        }

        private SystemPowerList systemPowerList;

        /// <summary>
        /// Caches the whole wrapper; a table that deserializes to null is parsed again on the next
        /// read, as with every wrapper-caching getter here.
        /// </summary>
        public SystemPowerList SystemPowerList
        {
            get
            {
                if (systemPowerList == null)
                {
                    string info = dataObject.GetText("system_power_index");
                    info = GetData(info);

                    systemPowerList = JsonMapper.ToObject<SystemPowerList>(info);
                }
                return systemPowerList;
            }
        }

        private TeXunList texunList;

        /// <summary>
        /// Caches the whole wrapper for the texun table.
        /// </summary>
        public TeXunList TexunList
        {
            get
            {
                if (texunList == null)
                {
                    string info = dataObject.GetText("meltania_card_texun");
                    info = GetData(info);

                    texunList = JsonMapper.ToObject<TeXunList>(info);
                }
                return texunList;
            }
        }

        private VersionNumberList versionNumber;

        /// <summary>
        /// Caches the whole wrapper read from the version_number table.
        /// </summary>
        public VersionNumberList VersionNumber
        {
            get
            {
                if (versionNumber == null)
                {
                    string info = dataObject.GetText("version_number");
                    info = GetData(info);

                    versionNumber = JsonMapper.ToObject<VersionNumberList>(info);
                }
                return versionNumber;
            }
        }

        private UpdateLevelList updateLevelList;

        /// <summary>
        /// Caches the whole wrapper for the upgrade-level table.
        /// </summary>
        public UpdateLevelList UpdateLevelList
        {
            get
            {
                if (updateLevelList == null)
                {
                    string info = dataObject.GetText("meltania_card_upgrade_level");
                    info = GetData(info);

                    updateLevelList = JsonMapper.ToObject<UpdateLevelList>(info);
                }
                return updateLevelList;
            }
        }

        private UpdateStareList updateStareList;

        /// <summary>
        /// Caches the whole wrapper for the upgrade-star config table.
        /// </summary>
        public UpdateStareList UpdateStareList
        {
            get
            {
                if (updateStareList == null)
                {
                    string info = dataObject.GetText("meltania_card_upgrade_star_config");
                    info = GetData(info);
                    updateStareList = JsonMapper.ToObject<UpdateStareList>(info);
                }
                return updateStareList;
            }
        }

        private PromotionCodeDataList promotionCodeDataList;
        /// <summary>
        /// Caches the whole wrapper for the promotion code table.
        /// </summary>
        public PromotionCodeDataList PromotionCodeDataList
        {
            get
            {
                if (promotionCodeDataList == null)
                {
                    string info = dataObject.GetText("promotion_code_list");
                    info = GetData(info);
                    promotionCodeDataList = JsonMapper.ToObject<PromotionCodeDataList>(info);

                }
                return promotionCodeDataList;
            }
        }

        private CoachTexunList coachTexunList;

        /// <summary>
        /// Caches the whole wrapper for the coach texun table.
        /// </summary>
        public CoachTexunList CoachTexunList
        {
            get
            {
                if (coachTexunList == null)
                {
                    string info = dataObject.GetText("team_coach_texun");
                    info = GetData(info);

                    coachTexunList = JsonMapper.ToObject<CoachTexunList>(info);
                }
                return coachTexunList;
            }
        }

        private CoachTexunUpgradeList coachTexunUpgradeList;

        /// <summary>
        /// Caches the whole wrapper for the coach texun upgrade table.
        /// </summary>
        public CoachTexunUpgradeList CoachTexunUpgradeList
        {
            get
            {
                if (coachTexunUpgradeList == null)
                {
                    string info = dataObject.GetText("team_coach_texun_upgrade_list");
                    info = GetData(info);

                    coachTexunUpgradeList = JsonMapper.ToObject<CoachTexunUpgradeList>(info);
                }
                return coachTexunUpgradeList;
            }
        }

        private TeamSkillTypeList teamSkillTypeList;

        /// <summary>
        /// Caches the whole wrapper for the team skill type table.
        /// </summary>
        public TeamSkillTypeList TeamSkillTypeList
        {
            get
            {
                if (teamSkillTypeList == null)
                {
                    string info = dataObject.GetText("team_skill_type");
                    info = GetData(info);

                    teamSkillTypeList = JsonMapper.ToObject<TeamSkillTypeList>(info);
                }
                return teamSkillTypeList;
            }
        }

        private TeamSkillCostList teamSkillCostList;

        /// <summary>
        /// Caches the whole wrapper for the team skill upgrade cost table.
        /// </summary>
        public TeamSkillCostList TeamSkillCostList
        {
            get
            {
                if (teamSkillCostList == null)
                {
                    string info = dataObject.GetText("team_skill_upgrade_cost");
                    info = GetData(info);

                    teamSkillCostList = JsonMapper.ToObject<TeamSkillCostList>(info);
                }
                return teamSkillCostList;
            }
        }

        private TaskStarRewardList taskStarReward;
        /// <summary>
        /// Caches the whole wrapper for the task star reward table.
        /// </summary>
        public TaskStarRewardList TaskStarReward
        {
            get
            {
                if (taskStarReward == null)
                {
                    string info = dataObject.GetText("task_star_reward");
                    info = GetData(info);
                    taskStarReward = JsonMapper.ToObject<TaskStarRewardList>(info);
                }
                return taskStarReward;
            }
        }

        private EventMonthlyBuyList eventMonthBuy;
        /// <summary>
        /// Caches the whole wrapper for the monthly buy event table.
        /// </summary>
        public EventMonthlyBuyList EventMonthBuy
        {
            get
            {
                if (eventMonthBuy == null)
                {
                    string info = dataObject.GetText("event_monthly_buy");
                    info = GetData(info);
                    eventMonthBuy = JsonMapper.ToObject<EventMonthlyBuyList>(info);
                }
                return eventMonthBuy;
            }
        }

        private DailyActivityList dailyActivityList;
        /// <summary>
        /// Caches the whole wrapper for the daily activity table.
        /// </summary>
        public DailyActivityList DailyActivityList
        {
            get
            {
                if (dailyActivityList == null)
                {
                    string info = dataObject.GetText("daily_activity_list");
                    info = GetData(info);
                    dailyActivityList = JsonMapper.ToObject<DailyActivityList>(info);
                }
                return dailyActivityList;
            }
        }

        private DailyActivityRewardList dailyActivityRewardList;
        /// <summary>
        /// Caches the whole wrapper for the daily activity reward table.
        /// </summary>
        public DailyActivityRewardList DailyActivityRewardList
        {
            get
            {
                if (dailyActivityRewardList == null)
                {
                    string info = dataObject.GetText("daily_activity_reward");
                    info = GetData(info);
                    dailyActivityRewardList = JsonMapper.ToObject<DailyActivityRewardList>(info);
                }
                return dailyActivityRewardList;
            }
        }

        private GoodFeedBackRewardList goodFeedBackRewardList;
        /// <summary>
        /// Caches the whole wrapper for the feedback reward table.
        /// </summary>
        public GoodFeedBackRewardList GoodFeedBackRewardList
        {
            get
            {
                if (goodFeedBackRewardList == null)
                {
                    string info = dataObject.GetText("good_feedback_reward");
                    info = GetData(info);
                    goodFeedBackRewardList = JsonMapper.ToObject<GoodFeedBackRewardList>(info);
                }
                return goodFeedBackRewardList;
            }
        }

        private DksRewardList dksRewardList;
        /// <summary>
        /// The property name is spelled DksRwardList; it caches the whole wrapper.
        /// </summary>
        public DksRewardList DksRwardList
        {
            get
            {
                if (dksRewardList == null)
                {
                    string info = dataObject.GetText("dks_reward");
                    info = GetData(info);
                    dksRewardList = JsonMapper.ToObject<DksRewardList>(info);
                }
                return dksRewardList;
            }
        }

        private DksSystemConfigData dksSystemConfig;
        /// <summary>
        /// Unwraps the data member of the DksSystemConfig wrapper; if data is null the cache stays
        /// null and the table is parsed again on each read.
        /// </summary>
        public DksSystemConfigData DksSystemConfig
        {
            get
            {
                if (dksSystemConfig == null)
                {
                    string info = dataObject.GetText("dks_system_config");
                    info = GetData(info);
                    DksSystemConfig data = JsonMapper.ToObject<DksSystemConfig>(info);

                    dksSystemConfig = data.data;
                }
                return dksSystemConfig;
            }
        }

        /// <summary>
        /// Card crumbs keyed by _id; GetQuality resolves a card fragment to its card through this
        /// table's pid.
        /// </summary>
        private Dictionary<int, MeltaniaCardCrumbData> meltaniaCardCrumbList;
        public Dictionary<int, MeltaniaCardCrumbData> MeltaniaCardCrumbList
        {
            get
            {
                if (meltaniaCardCrumbList == null)
                {
                    meltaniaCardCrumbList = new Dictionary<int, MeltaniaCardCrumbData>();

                    string info = dataObject.GetText("meltania_card_crumb");
                    info = GetData(info);
                    MeltaniaCardCrumbList list = JsonMapper.ToObject<MeltaniaCardCrumbList>(info);

                    foreach (MeltaniaCardCrumbData data in list.data)
                    {
                        meltaniaCardCrumbList.Add(data._id, data);
                    }

                }
                return meltaniaCardCrumbList;
            }
        }

        private PvePataConfig pvePataConfig;
        /// <summary>
        /// Caches the whole wrapper for the tower config.
        /// </summary>
        public PvePataConfig PvePataConfig
        {
            get
            {
                if (pvePataConfig == null)
                {
                    string info = dataObject.GetText("pve_pata_config");
                    info = GetData(info);
                    pvePataConfig = JsonMapper.ToObject<PvePataConfig>(info);
                }

                return pvePataConfig;
            }
        }

        private LuckRingConfig luckRingConfig;
        /// <summary>
        /// Caches the whole wrapper for the lucky ring config.
        /// </summary>
        public LuckRingConfig LuckRingConfig
        {
            get
            {
                if (luckRingConfig == null)
                {
                    string info = dataObject.GetText("lucky_ring_config");
                    info = GetData(info);
                    luckRingConfig = JsonMapper.ToObject<LuckRingConfig>(info);

                }
                return luckRingConfig;
            }
        }

        /// <summary>
        /// Lucky ring rows keyed by _id; reading them triggers the first load.
        /// </summary>
        private Dictionary<int, LuckRingData> luckRingList;
        public Dictionary<int, LuckRingData> LuckRingList
        {
            get
            {
                if (luckRingList == null)
                {
                    string info = dataObject.GetText("lucky_ring_list");
                    info = GetData(info);

                    LuckRingList list = JsonMapper.ToObject<LuckRingList>(info);
                    // The dictionary is created only after deserialization succeeds, so a parse
                    // failure leaves the field null and the next read retries; a repeated _id
                    // still throws partway through, with the dictionary already stored.
                    luckRingList = new Dictionary<int, LuckRingData>();
                    foreach (LuckRingData luckRingData in list.data)
                    {
                        luckRingList.Add(luckRingData._id, luckRingData);
                    }
                }
                return luckRingList;
            }
        }

        private CardFusionList cardFusionList;
        /// <summary>
        /// Caches the whole wrapper for the card fusion table.
        /// </summary>
        public CardFusionList CardFusionList
        {
            get
            {
                if (cardFusionList == null)
                {
                    string info = dataObject.GetText("meltania_card_fusion");
                    info = GetData(info);
                    cardFusionList = JsonMapper.ToObject<CardFusionList>(info);
                }
                return cardFusionList;
            }
        }

        private Dictionary<int, EventRechargeReward> rechargeRewardList;
        /// <summary>
        /// Recharge reward rows keyed by _id, created after parsing like LuckRingList.
        /// </summary>
        public Dictionary<int, EventRechargeReward> RechargeRewardList
        {
            get
            {
                if (rechargeRewardList == null)
                {
                    string info = dataObject.GetText("recharge_reward");
                    info = GetData(info);
                    RechargeRewardList list = JsonMapper.ToObject<RechargeRewardList>(info);
                    rechargeRewardList = new Dictionary<int, EventRechargeReward>();
                    foreach (EventRechargeReward ClearanceReward in list.data)
                    {
                        rechargeRewardList.Add(ClearanceReward._id, ClearanceReward);

                    }
                }
                return rechargeRewardList;
            }
        }

        // 成就系统 begin

        private Dictionary<int, AchCateData> achCateList;
        /// <summary>
        /// Achievement categories keyed by their mid field, not an _id; a repeated mid throws from
        /// Add.
        /// </summary>
        public Dictionary<int, AchCateData> AchCateList
        {
            get
            {
                if (achCateList == null)
                {
                    string info = dataObject.GetText("achievement_category");
                    info = GetData(info);
                    AchCateList list = JsonMapper.ToObject<AchCateList>(info);
                    achCateList = new Dictionary<int, AchCateData>();
                    foreach (AchCateData data in list.data)
                    {
                        achCateList.Add(data.mid, data);
                    }
                }
                return achCateList;
            }
        }

        private Dictionary<int, AchListData> achList;
        /// <summary>
        /// Achievements keyed by id; a repeated id throws from Add.
        /// </summary>
        public Dictionary<int, AchListData> AchList
        {
            get
            {
                if (achList == null)
                {
                    string info = dataObject.GetText("achievement_list");
                    info = GetData(info);
                    AchList list = JsonMapper.ToObject<AchList>(info);
                    achList = new Dictionary<int, AchListData>();
                    foreach (AchListData data in list.data)
                    {
                        achList.Add(data.id, data);
                    }
                }
                return achList;
            }
        }

        private Dictionary<int, AchRewardData> chRewardList;
        /// <summary>
        /// Achievement rewards keyed by id, cached in the chRewardList field.
        /// </summary>
        public Dictionary<int, AchRewardData> AchRewardList
        {
            get
            {
                if (chRewardList == null)
                {
                    string info = dataObject.GetText("achievement_reward");
                    info = GetData(info);
                    AchRewardList list = JsonMapper.ToObject<AchRewardList>(info);
                    chRewardList = new Dictionary<int, AchRewardData>();
                    foreach (AchRewardData data in list.data)
                    {
                        chRewardList.Add(data.id, data);
                    }
                }
                return chRewardList;
            }
        }
        // 成就系统 end
        #region MonthlySigning
        private MonthlySigningList monthlySigningList;
        /// <summary>
        /// Returns null without caching while no dataObject is loaded, then caches the whole
        /// wrapper.
        /// </summary>
        public MonthlySigningList MonthlySigningList
        {
            get
            {
                if (monthlySigningList == null)
                {
                    if (dataObject == null) return null;

                    string info = dataObject.GetText("event_monthly_signing_list");
                    info = GetData(info);

                    monthlySigningList = JsonMapper.ToObject<MonthlySigningList>(info);
                }
                return monthlySigningList;
            }
        }
        #endregion

        #region countdown
        private BetterList<CountDownRewardData> countDownRewardList;
        /// <summary>
        /// Countdown reward rows in table order; returns null without caching before Load, and the
        /// list is created only after the parse succeeds.
        /// </summary>
        public BetterList<CountDownRewardData> CountDownRewardList
        {
            get
            {
                if (countDownRewardList == null)
                {
                    if (dataObject == null) return null;

                    string info = dataObject.GetText("count_down_reward");
                    info = GetData(info);

                    CountDownRewardList list = JsonMapper.ToObject<CountDownRewardList>(info);

                    countDownRewardList = new BetterList<CountDownRewardData>();

                    foreach (CountDownRewardData data in list.data)
                    {
                        countDownRewardList.Add(data);
                    }
                }
                return countDownRewardList;
            }
        }
        #endregion

        #region nbaequip_crumb
        /// <summary>
        /// Equipment crumbs keyed by _id; GetQuality resolves an equipment fragment through this
        /// table's pid.
        /// </summary>
        private Dictionary<int, MeltaniaEquipCrumb> meltaniaEquipCrumbList;
        public Dictionary<int, MeltaniaEquipCrumb> MeltaniaEquipCrumbList
        {
            get
            {
                if (meltaniaEquipCrumbList == null)
                {
                    string info = dataObject.GetText("meltania_equip_crumb");
                    info = GetData(info);
                    MeltaniaEquipCrumbList list = JsonMapper.ToObject<MeltaniaEquipCrumbList>(info);

                    meltaniaEquipCrumbList = new Dictionary<int, MeltaniaEquipCrumb>();
                    foreach (MeltaniaEquipCrumb data in list.data)
                    {
                        meltaniaEquipCrumbList.Add(data._id, data);

                    }
                }
                return meltaniaEquipCrumbList;
            }
        }
        #endregion

        #region eticfusion
        private EquipFusionCostList equipFusionList;
        /// <summary>
        /// Fusion cost wrapper; GetEquipSellPrice indexes its data to sum upgrade costs.
        /// </summary>
        public EquipFusionCostList EquipFusionCostList
        {
            get
            {
                if (equipFusionList == null)
                {
                    string info = dataObject.GetText("equip_fusion_cost");
                    info = GetData(info);
                    equipFusionList = JsonMapper.ToObject<EquipFusionCostList>(info);
                }
                return equipFusionList;
            }
        }
        #endregion

        #region kuaifu
        /// <summary>
        /// Fast-server reward rows keyed by _id.
        /// </summary>
        private Dictionary<int, KuaiFuRewardData> kuaiFuRewardList;
        public Dictionary<int, KuaiFuRewardData> KuaiFuRewardList
        {
            get
            {
                if (kuaiFuRewardList == null)
                {
                    string info = dataObject.GetText("kuaifu_reward");
                    info = GetData(info);
                    KuaiFuRewardList list = JsonMapper.ToObject<KuaiFuRewardList>(info);
                    kuaiFuRewardList = new Dictionary<int, KuaiFuRewardData>();
                    foreach (KuaiFuRewardData KuaiFu in list.data)
                    {
                        // Rows with _id 0 are left out, so any number of them never collide in
                        // Add.
                        if (KuaiFu._id != 0)
                        {
                            kuaiFuRewardList.Add(KuaiFu._id, KuaiFu);
                        }
                    }
                }
                return kuaiFuRewardList;
            }
        }
        #endregion

        #region static union-data

        private StaticUnionLevel staticUnionLevel; // 公会等级
        /// <summary>
        /// Caches the whole union level wrapper.
        /// </summary>
        public StaticUnionLevel UnionLevel
        {
            get
            { 
                if (staticUnionLevel == null)
                {
                    string info = dataObject.GetText("union_level");
                    info = GetData(info);

                    staticUnionLevel = JsonMapper.ToObject<StaticUnionLevel>(info);
                }

                return staticUnionLevel;
            }
        }

        private StaticUnionConfig staticUnionConfig; // 公会数据表
        /// <summary>
        /// Caches the whole union config wrapper.
        /// </summary>
        public StaticUnionConfig UnionConfig
        {
            get
            {
                if (staticUnionConfig == null)
                {
                    string info = dataObject.GetText("union_config");
                    info = GetData(info);

                    staticUnionConfig = JsonMapper.ToObject<StaticUnionConfig>(info);
                }

                return staticUnionConfig;
            }
        }
        /// <summary>
        /// Contribution rows split into three lists by their t field.
        /// </summary>
        private List<List<StaticUnionDenoteInfo>> staticUnionDenoteList = null; 
        public List<List<StaticUnionDenoteInfo>> UnionDenote
        {
            get
            {
                if (staticUnionDenoteList == null)
                {
                    string info = dataObject.GetText("union_contribution");
                    info = GetData(info);

                    StaticUnionDenote staticUnionDenote = JsonMapper.ToObject<StaticUnionDenote>(info);

                    staticUnionDenoteList = new List<List<StaticUnionDenoteInfo>>();
                    // Exactly three buckets are created up front, at indices 0, 1 and 2.
                    staticUnionDenoteList.Add(new List<StaticUnionDenoteInfo>());
                    staticUnionDenoteList.Add(new List<StaticUnionDenoteInfo>());
                    staticUnionDenoteList.Add(new List<StaticUnionDenoteInfo>());

                    foreach (StaticUnionDenoteInfo info0 in staticUnionDenote.data)
                    {
                        // t is 1-based, so a row with t 2 lands in index 1; a t outside 1 to 3
                        // throws ArgumentOutOfRangeException from the list indexer.
                        staticUnionDenoteList[info0.t - 1].Add(info0);
                    }
                }
                return staticUnionDenoteList;
            }
        }

        private Dictionary<int, UnionTaskData> unionTaskDic;
        /// <summary>
        /// Union activities keyed by id; a repeated id throws from Add.
        /// </summary>
        public Dictionary<int, UnionTaskData> UnionTask
        {
            get
            {
                if (unionTaskDic == null)
                {
                    string info = dataObject.GetText("union_activity_list");
                    info = GetData(info);
                    UnionTaskList list = JsonMapper.ToObject<UnionTaskList>(info);

                    unionTaskDic = new Dictionary<int, UnionTaskData>();
                    foreach (UnionTaskData data in list.data)
                    {
                        unionTaskDic.Add(data.id, data);
                    }
                }
                return unionTaskDic;
            }
        }

        private Dictionary<int, StaticUnionShopItemInfo> staticUnionShopMap;
        /// <summary>
        /// Union shop items keyed by _id; the first row with an id is kept and later rows with that
        /// id are dropped, so nothing throws on duplicates.
        /// </summary>
        public Dictionary<int, StaticUnionShopItemInfo> UnionShopData
        {
            get
            {
                if(staticUnionShopMap == null)
                {
                    staticUnionShopMap = new Dictionary<int, StaticUnionShopItemInfo>();

                    string info = dataObject.GetText("union_shop");
                    info = GetData(info);
                    // Only the wrapper's data list is kept; a null data member throws in the
                    // foreach below.
                    List<StaticUnionShopItemInfo> list = JsonMapper.ToObject<StaticUnionShopListInfo>(info).data;
                    foreach (StaticUnionShopItemInfo info0 in list)
                    {
                        if (!staticUnionShopMap.ContainsKey(info0._id))
                        {
                            staticUnionShopMap.Add(info0._id, info0);
                        }
                    }
                }
                return staticUnionShopMap;
            }
        } // 杂货店

        private Dictionary<int, StaticUnionMarketItemRefreshInfo> staticUnionMarketRefreshMap;
        /// <summary>
        /// Refresh settings keyed by _id, with the first row for an id kept and later duplicates
        /// dropped, like UnionShopData.
        /// </summary>
        public Dictionary<int, StaticUnionMarketItemRefreshInfo> UnionMarketRefreshData
        {
            get
            {
                if (staticUnionMarketRefreshMap == null)
                {
                    staticUnionMarketRefreshMap = new Dictionary<int, StaticUnionMarketItemRefreshInfo>();

                    string info = dataObject.GetText("union_shop_column");
                    info = GetData(info);
                    List<StaticUnionMarketItemRefreshInfo> list = JsonMapper.ToObject<StaticUnionMarketRefreshInfo>(info).data;
                    foreach (StaticUnionMarketItemRefreshInfo info0 in list)
                    {
                        if (!staticUnionMarketRefreshMap.ContainsKey(info0._id))
                        {
                            staticUnionMarketRefreshMap.Add(info0._id, info0);
                        }
                    }
                }
                return staticUnionMarketRefreshMap;
            }
        } // 杂货店刷新配置

        private List<StaticUnionSkillInfo> UnionSkillInfo;
        /// <summary>
        /// Caches the data list of the gym table; a null list is parsed again on the next read.
        /// </summary>
        public List<StaticUnionSkillInfo> UnionSkillList
        {
            get
            {
                if (UnionSkillInfo == null)
                {
                    string info = dataObject.GetText("union_gym_list");
                    info = GetData(info);
                    StaticUnionSkill staticUnionInfo = JsonMapper.ToObject<StaticUnionSkill>(info);
                    UnionSkillInfo = staticUnionInfo.data;
                }
                return UnionSkillInfo;
            }
        }
        #endregion

        #region static BiZhang-data

        /// <summary>
        /// BiZhang rows keyed by _id; the wrapped JSON is logged on the first build.
        /// </summary>
        private Dictionary<int, StaticBiZhang> _bizhang_list;
        public Dictionary<int, StaticBiZhang> BiZhangList
        {
            get
            {
                if (_bizhang_list == null)
                {
                    _bizhang_list = new Dictionary<int, StaticBiZhang>();

                    string info = dataObject.GetText("equip_hb_list");
                    info = GetData(info);
                    Debug.Log(info);
                    StaticBiZhangRoot list = JsonMapper.ToObject<StaticBiZhangRoot>(info);

                    foreach (StaticBiZhang data in list.data)
                    {
                        _bizhang_list.Add(data._id, data);
                    }
                }
                return _bizhang_list;
            }
        }

        /// <summary>
        /// Builds a CommonEquipData from a BiZhang row so the equipment-shaped lookups below can
        /// return it; a null row throws NullReferenceException at the first field read. Each call
        /// returns a new object.
        /// </summary>
        public CommonEquipData BiZhangToEquipData(StaticBiZhang _bizhang)
        {
            CommonEquipData _equip_data = new CommonEquipData();
            _equip_data._id = _bizhang._id;
            _equip_data.i = _bizhang.i;
            _equip_data.n = _bizhang.n;
            _equip_data.d = _bizhang.d;
            _equip_data.q = _bizhang.q;
            _equip_data.p = _bizhang.p;
            // sp gets one entry with _id 0, so code reading sp finds a list that is not empty.
            _equip_data.sp = new List<CommonSp>();
            CommonSp sp = new CommonSp();
            sp._id = 0;
            _equip_data.sp.Add(sp);

            _equip_data.c = 7;//装备石的csv里没有c这个属性
            return _equip_data;
        }

        /// <summary>
        /// BiZhang attribute rows keyed by _id; a repeated _id throws from Add.
        /// </summary>
        private Dictionary<int, BiZhangAtt> _bizhang_att_list;
        public Dictionary<int, BiZhangAtt> BiZhangAttList
        {
            get
            {
                if (_bizhang_att_list == null)
                {
                    _bizhang_att_list = new Dictionary<int, BiZhangAtt>();

                    string info = dataObject.GetText("equip_hb_extend_attr_list");
                    info = GetData(info);
                    BiZhangAttRoot list = JsonMapper.ToObject<BiZhangAttRoot>(info);

                    foreach (BiZhangAtt data in list.data)
                    {
                        _bizhang_att_list.Add(data._id, data);
                    }
                }
                return _bizhang_att_list;
            }
        }

        /// <summary>
        /// Adds no members; everything comes from BiZhangAttInfo, and this nested type is the
        /// element type of BiZhangAttList.
        /// </summary>
        public class BiZhangAtt : BiZhangAttInfo
        {
        }

        private Dictionary<int, BiZhangQuality> _bizhang_quality_list;
        /// <summary>
        /// BiZhang quality rows keyed by _id, logging the wrapped JSON on the first build.
        /// </summary>
        public Dictionary<int, BiZhangQuality> BiZhangQuality
        {
            get
            {
                if (_bizhang_quality_list == null)
                {
                    _bizhang_quality_list = new Dictionary<int, BiZhangQuality>();

                    string info = dataObject.GetText("equip_hb_quality_config");
                    info = GetData(info);
                    Debug.Log(info);
                    BiZhangQualityRoot list = JsonMapper.ToObject<BiZhangQualityRoot>(info);

                    foreach (BiZhangQuality data in list.data)
                    {
                        _bizhang_quality_list.Add(data._id, data);
                    }
                }
                return _bizhang_quality_list;
            }
        }

        /// <summary>
        /// The empty list assigned first is replaced by the deserialized data, so a null data
        /// member leaves the field null and the next read parses again.
        /// </summary>
        private List<int> _bizhang_qianghua_cost_list;
        public List<int> BiZhangQiangHuaCostList
        {
            get
            {
                if (_bizhang_qianghua_cost_list == null)
                {
                    _bizhang_qianghua_cost_list = new List<int>();
                    string info = dataObject.GetText("equip_hb_fusion_cost");
                    info = GetData(info);
                    BiZhangQianghuaCostRoot list = JsonMapper.ToObject<BiZhangQianghuaCostRoot>(info);
                    _bizhang_qianghua_cost_list = list.data;
                }
                return _bizhang_qianghua_cost_list;
            }
        }

        private List<int> _bizhang_jinhua_cost_list;
        /// <summary>
        /// Same pattern for advance costs: the empty list is replaced by data, and the wrapped text
        /// is logged.
        /// </summary>
        public List<int> BiZhangJinjJieCostList
        {
            get
            {
                if (_bizhang_jinhua_cost_list == null)
                {
                    _bizhang_jinhua_cost_list = new List<int>();

                    string info = dataObject.GetText("equip_hb_advance_cost");
                    info = GetData(info);
                    Debug.Log(info);
                    BiZhangJinjieCostRoot list = JsonMapper.ToObject<BiZhangJinjieCostRoot>(info);
                    _bizhang_jinhua_cost_list = list.data;
                }
                return _bizhang_jinhua_cost_list;
            }
        }

        private BiZhangBaseConfig _BiZhangBaseConfig;
        /// <summary>
        /// Unwraps the BiZhang system config; a null data member means a re-parse on each read.
        /// </summary>
        public BiZhangBaseConfig BiZhangConfig
        {
            get
            {
                if (_BiZhangBaseConfig == null)
                {
                    string info = dataObject.GetText("equip_hb_system_config");
                    info = GetData(info);
                    BiZhangBaseConfigRoot list = JsonMapper.ToObject<BiZhangBaseConfigRoot>(info);
                    _BiZhangBaseConfig = list.data;
                }

                return _BiZhangBaseConfig;
            }
        }

        #endregion

        #region static union-pvp data

        private List<RankRewardInfo> rankRewards;
        /// <summary>
        /// Ranking reward list unwrapped from its wrapper, logging the wrapped JSON on the first
        /// build.
        /// </summary>
        public List<RankRewardInfo> RankRewards
        {
            get
            {
                if (rankRewards == null)
                {
                    string info = dataObject.GetText("union_pvp_ranking_reward");
                    info = GetData(info);
                    Debug.Log(info);
                    RankRewardList rankRewardList = JsonMapper.ToObject<RankRewardList>(info);
                    rankRewards = rankRewardList.data;
                }

                return rankRewards;
            }
        }

        private List<UnionPointsData> unionPointsList;
        /// <summary>
        /// Points rows unwrapped from the union pvp reward wrapper.
        /// </summary>
        public List<UnionPointsData> UnionPvpPointsList
        {
            get
            {
                if (unionPointsList == null)
                {
                    string info = dataObject.GetText("union_pvp_reward");
                    info = GetData(info);
                    UnionPointsList unionPvpReward = JsonMapper.ToObject<UnionPointsList>(info);
                    unionPointsList = unionPvpReward.data;
                }

                return unionPointsList;
            }
        }

        #endregion
        #region  商店杂货店
        #region  商店等级经验
        private List<CommonShopLevelInfo> commonShopLevelInfoList;
        /// <summary>
        /// Shop level rows kept as the deserialized list.
        /// </summary>
        public List<CommonShopLevelInfo> CommonShopLevelInfoList
        {
            get
            {
                if (commonShopLevelInfoList == null)
                {
                    string info = dataObject.GetText("shop_lv_up");
                    info = GetData(info);
                    StaticCommonShopLevelInfo _shop_lv_up = JsonMapper.ToObject<StaticCommonShopLevelInfo>(info);
                    commonShopLevelInfoList = _shop_lv_up.data;
                }
                return commonShopLevelInfoList;
            }
        }
        #endregion
        #region  商品
        private List<CommonShopItemInfo> commonShopItemInfoList;
        /// <summary>
        /// Shop item rows kept as the deserialized list.
        /// </summary>
        public List<CommonShopItemInfo> CommonShopItemInfoList
        {
            get
            {
                if (commonShopItemInfoList == null)
                {
                    string info = dataObject.GetText("shop_item_list");
                    info = GetData(info);
                    StaticCommonShopItemInfo _shop_item_list = JsonMapper.ToObject<StaticCommonShopItemInfo>(info);
                    commonShopItemInfoList = _shop_item_list.data;
                }
                return commonShopItemInfoList;
            }
        }
        #endregion
        #region  刷新花费
        private List<CommonShopRefreshCostInfo> commonShopRefreshCostInfoList;
        /// <summary>
        /// Refresh cost rows kept as the deserialized list.
        /// </summary>
        public List<CommonShopRefreshCostInfo> CommonShopRefreshCostInfoList
        {
            get
            {
                if (commonShopRefreshCostInfoList == null)
                {
                    string info = dataObject.GetText("shop_refresh_price");
                    info = GetData(info);
                    StaticCommonShopRefreshCostInfo _shop_refresh = JsonMapper.ToObject<StaticCommonShopRefreshCostInfo>(info);
                    commonShopRefreshCostInfoList = _shop_refresh.data;
                }
                return commonShopRefreshCostInfoList;
            }
        }
        #endregion
        #region  刷新时间
        private List<CommonShopRefreshTimeInfo> commonShopRefreshTimeInfoList;
        /// <summary>
        /// Refresh time rows kept as the deserialized list.
        /// </summary>
        public List<CommonShopRefreshTimeInfo> CommonShopRefreshTimeInfoList
        {
            get
            {
                if (commonShopRefreshTimeInfoList == null)
                {
                    string info = dataObject.GetText("shop_refresh");
                    info = GetData(info);
                    StaticCommonShopRefreshTimeInfo _shop_refresh_time = JsonMapper.ToObject<StaticCommonShopRefreshTimeInfo>(info);
                    commonShopRefreshTimeInfoList = _shop_refresh_time.data;
                }
                return commonShopRefreshTimeInfoList;
            }
        }
        #endregion
        #region  商品栏
        private List<CommonShopGridInfo> commonShopGridInfoList;
        /// <summary>
        /// Shop grid rows kept as the deserialized list.
        /// </summary>
        public List<CommonShopGridInfo> CommonShopGridInfoList
        {
            get
            {
                if (commonShopGridInfoList == null)
                {
                    string info = dataObject.GetText("shop_tag");
                    info = GetData(info);
                    StaticCommonShopGridInfo _shop_tag = JsonMapper.ToObject<StaticCommonShopGridInfo>(info);
                    commonShopGridInfoList = _shop_tag.data;
                }
                return commonShopGridInfoList;
            }
        }
        #endregion
        #endregion
        #region  新服7日登陆奖励
        /// <summary>
        /// Orders by day, ascending, for List.Sort: day 2 against day 5 gives -1, and day 5 against
        /// day 2 gives 1. Equal days give 0, and List.Sort is unstable, so rows sharing a day can
        /// come out in either order.
        /// </summary>
        public static int SevenDayRewardInfoCompass(SevenDayRewardInfo _l, SevenDayRewardInfo _r)
        {
            if (_l.day < _r.day)
            {
                return -1;
            }
            else if (_l.day > _r.day)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }

        private List<SevenDayRewardInfo> sevenDayRewardInfoList;
        /// <summary>
        /// On the first build the deserialized list is sorted in place by day, so the cached list
        /// is that same list reordered.
        /// </summary>
        public List<SevenDayRewardInfo> SevenDayRewardInfoList
        {
            get
            {
                if (sevenDayRewardInfoList == null)
                {
                    string info = dataObject.GetText("new_server_reward");
                    info = GetData(info);
                    StaticSevenDayRewardInfo _shop_refresh_time = JsonMapper.ToObject<StaticSevenDayRewardInfo>(info);
                    sevenDayRewardInfoList = _shop_refresh_time.data;
                    sevenDayRewardInfoList.Sort(SevenDayRewardInfoCompass);
                }
                return sevenDayRewardInfoList;
            }
        }
        #endregion

        #region  玩家生涯比拼
        private PlayerRecordMaxPoint playerRecordMaxPoint;
        /// <summary>
        /// Caches the whole career threshold wrapper.
        /// </summary>
        public PlayerRecordMaxPoint PlayerRecordMaxPoint
        {
            get
            {
                if (playerRecordMaxPoint == null)
                {
                    string info = dataObject.GetText("player_career_threshold");
                    info = GetData(info);
                    playerRecordMaxPoint = JsonMapper.ToObject<PlayerRecordMaxPoint>(info);
                }
                return playerRecordMaxPoint;
            }
        }

        private Dictionary<int, PlayerRecordExchange> playerRecordExchangeList;
        /// <summary>
        /// Exchange rows keyed by exchange_id; the first row for an id is kept and later rows with
        /// that id are dropped.
        /// </summary>
        public Dictionary<int, PlayerRecordExchange> PlayerRecordExchangeList
        {
            get
            {
                if (playerRecordExchangeList == null)
                {
                    string info = dataObject.GetText("player_career_exchange_items");
                    info = GetData(info);
                    PlayerRecordExchangeList list = JsonMapper.ToObject<PlayerRecordExchangeList>(info);
                    playerRecordExchangeList = new Dictionary<int, PlayerRecordExchange>();
                    foreach (PlayerRecordExchange playerRecordExchange in list.data)
                    {
                        if (!playerRecordExchangeList.ContainsKey(playerRecordExchange.exchange_id))
                        {
                            playerRecordExchangeList.Add(playerRecordExchange.exchange_id, playerRecordExchange);
                        }
                    }
                }
                return playerRecordExchangeList;
            }
        }
        #endregion

        #region static union_pvp_system_config

        /// <summary>
        /// Unwrapped union pvp config; a null data member means a re-parse on each read.
        /// </summary>
        UnionPvpConfigData unionPvpConfigInfo;
        public UnionPvpConfigData UnionPvpSystemConfig
        {
            get
            {
                if (unionPvpConfigInfo == null)
                {
                    string info = dataObject.GetText("union_pvp_system_config");
                    info = GetData(info);
                    UnionPvpConfig unionPvpConfig = JsonMapper.ToObject<UnionPvpConfig>(info);
                    unionPvpConfigInfo = unionPvpConfig.data;
                }

                return unionPvpConfigInfo;
            }
        }
        #endregion

        #region static union_pve_system_config

        /// <summary>
        /// Unwrapped union pve config, with the same re-parse on null data.
        /// </summary>
        UnionPveConfigData unionPveConfigInfo;
        public UnionPveConfigData UnionPveSystemConfig
        {
            get
            {
                if (unionPveConfigInfo == null)
                {
                    string info = dataObject.GetText("union_pve_system_config");
                    info = GetData(info);
                    UnionPveConfig unionPveConfig = JsonMapper.ToObject<UnionPveConfig>(info);
                    unionPveConfigInfo = unionPveConfig.data;
                }

                return unionPveConfigInfo;
            }
        }
        #endregion

        #region UnionRobot
        Dictionary<int, PVPRobot> pvp_robots;
        /// <summary>
        /// Union pvp robots keyed by id; a repeated id throws from Add.
        /// </summary>
        public Dictionary<int, PVPRobot> PVPRobots
        {
            get
            {
                if (pvp_robots == null)
                {
                    string info = dataObject.GetText("union_pvp_robots");
                    info = GetData(info);
                    PVPRobotList _data = JsonMapper.ToObject<PVPRobotList>(info);
                    pvp_robots = new Dictionary<int, PVPRobot>();
                    foreach (PVPRobot _robot in _data.data)
                    {
                        pvp_robots.Add(_robot.id, _robot);
                    }
                }
                return pvp_robots;
            }
        }
        #endregion

        #region UnionPVE_Robot
        Dictionary<int, PVERobot> pve_robots;
        /// <summary>
        /// Union pve robots keyed by _id, with the first row per id kept.
        /// </summary>
        public Dictionary<int, PVERobot> PVERobots
        {
            get
            {
                if (pve_robots == null)
                {
                    string info = dataObject.GetText("union_pve_robots");
                    info = GetData(info);
                    PVERobotList _data = JsonMapper.ToObject<PVERobotList>(info);
                    pve_robots = new Dictionary<int, PVERobot>();
                    foreach (PVERobot _robot in _data.data)
                    {
                        if (!pve_robots.ContainsKey(_robot._id))
                        {
                            pve_robots.Add(_robot._id, _robot);
                        }
                    }
                }
                return pve_robots;
            }
        }
        #endregion
        #region UnionPVEReward
        Dictionary<int, List<PVEReward>> pve_rewards;
        /// <summary>
        /// Pve rewards grouped by teamId, each list in table order.
        /// </summary>
        public Dictionary<int, List<PVEReward>> PVERewards
        {
            get
            {
                if (pve_rewards == null)
                {
                    string info = dataObject.GetText("union_pve_reward");
                    info = GetData(info);
                    PVERewardList _data = JsonMapper.ToObject<PVERewardList>(info);
                    pve_rewards = new Dictionary<int, List<PVEReward>>();
                    foreach (PVEReward _reward in _data.data)
                    {
                        if (!pve_rewards.ContainsKey(_reward.teamId))
                        {
                            pve_rewards.Add(_reward.teamId, new List<PVEReward>());
                        }
                        pve_rewards[_reward.teamId].Add(_reward);
                    }
                }
                return pve_rewards;
            }
        }
        #endregion
        #region StageReward
        Dictionary<int, PVEStageReward> pve_stage_rewards;
        /// <summary>
        /// Stage drop rows keyed by _id, with the first row per id kept.
        /// </summary>
        public Dictionary<int, PVEStageReward> PVEStageRewardMap
        {
            get
            {
                if (pve_stage_rewards == null)
                {
                    string info = dataObject.GetText("union_pve_diaoluo");
                    info = GetData(info);
                    PVEStageRewardList _data = JsonMapper.ToObject<PVEStageRewardList>(info);
                    pve_stage_rewards = new Dictionary<int, PVEStageReward>();
                    foreach (PVEStageReward _item in _data.data)
                    {
                        if (!pve_stage_rewards.ContainsKey(_item._id))
                        {
                            pve_stage_rewards.Add(_item._id, _item);
                        }
                    }
                }
                return pve_stage_rewards;
            }
        }
        #endregion


        #region new_league_msg
        NewLeagueStaticConfig new_league_config;
        /// <summary>
        /// Caches the whole league config wrapper.
        /// </summary>
        public NewLeagueStaticConfig NewLeagueConfig
        {
            get
            {
                if (new_league_config == null)
                {
                    string info = dataObject.GetText("nleague_config");
                    info = GetData(info);
                    NewLeagueStaticConfig _data = JsonMapper.ToObject<NewLeagueStaticConfig>(info);
                    new_league_config = _data;
                }
                return new_league_config;
            }
        }

        List<NewLeagueStaticSection> new_league_section;
        /// <summary>
        /// League section rows copied into a new list in table order.
        /// </summary>
        public List<NewLeagueStaticSection> NewLeagueSection
        {
            get
            {
                if (new_league_section == null)
                {
                    string info = dataObject.GetText("nleague_section");
                    info = GetData(info);
                    NewLeagueStaticSectionList _data = JsonMapper.ToObject<NewLeagueStaticSectionList>(info);
                    new_league_section = new List<NewLeagueStaticSection>();
                    foreach (NewLeagueStaticSection _item in _data.data)
                    {
                        new_league_section.Add(_item);
                    }
                }
                return new_league_section;
            }
        }

        List<NewLeagueStaticReward> new_league_reward;
        /// <summary>
        /// League reward rows copied into a new list in table order.
        /// </summary>
        public List<NewLeagueStaticReward> NewLeagueReward
        {
            get
            {
                if (new_league_reward == null)
                {
                    string info = dataObject.GetText("nleague_reward");
                    info = GetData(info);
                    NewLeagueStaticRewardList _data = JsonMapper.ToObject<NewLeagueStaticRewardList>(info);
                    new_league_reward = new List<NewLeagueStaticReward>();
                    foreach (NewLeagueStaticReward _item in _data.data)
                    {
                        new_league_reward.Add(_item);
                    }
                }
                return new_league_reward;
            }
        }

        #endregion

        private static NewStaticData instance;
        /// <summary>
        /// Lazily created single instance shared by every caller.
        /// </summary>
        public static NewStaticData Instance
        {
            get
            {
                if (instance == null)
                {
                    // The new object has no dataObject and no cached tables; a Load overload has
                    // to run on it before tables are read.
                    instance = new NewStaticData();
                }
                return instance;
            }
        }

        /// <summary>
        /// Source of every table's text, set only by the two Load overloads.
        /// </summary>
        private StaticDataObject dataObject;

        /// <summary>
        /// Asynchronous load: asks ResourceHandler for StaticData/StaticData and, when it arrives,
        /// stores it, runs the hotfix init and then calls finishedCallBack if one was given.
        /// </summary>
        public void Load(NewStaticDataFinish finishedCallBack)
        {
            ResourceHandler.Instance.LoadStaticData("StaticData/StaticData", new ResLoadedCallBack
            (
                (asset) =>
                {
                    // The as-cast gives null for an asset of another type, and MsgListHotFixInit
                    // then dereferences that null.
                    dataObject = asset as StaticDataObject;
                    MsgListHotFixInit();
                    if (finishedCallBack != null)
                    {
                        // Runs after the hotfix init, so by the time the callback runs, NLocalizer
                        // has already received the hotfix text.
                        finishedCallBack();
                    }
                }
            ));
        }

        /// <summary>
        /// Synchronous variant for an asset the caller already holds. Neither overload clears the
        /// cached tables, so tables read before a second Load keep the earlier asset's data.
        /// </summary>
        public void Load(StaticDataObject dataObject)
        {
            this.dataObject = dataObject;
            MsgListHotFixInit();
        }

        /// <summary>
        /// Drops the first 13 characters and the last one, then wraps the rest as the value of a
        /// data member that the wrapper types bind to; a 20-character text keeps its characters at
        /// indices 13 through 18. Text shorter than 14 characters throws
        /// ArgumentOutOfRangeException, and null throws NullReferenceException.
        /// </summary>
        private string GetData(string origion)
        {
            origion = origion.Remove(0, 13);
            origion = origion.Remove(origion.Length - 1, 1);
            return "{\"data\":" + origion + "}";
        }

        /// <summary>
        /// Returns true whether or not a Load has completed.
        /// </summary>
        public bool HasFinished()
        {
            return true;
        }

        #region 资源型静态数据

        /// <summary>
        /// Divides by 1000 and casts to StaticDataType, e.g. 12345 gives the enum value 12. A
        /// quotient with no named member still casts, and the switches below then fall through to
        /// default.
        /// </summary>
        public StaticDataType GetType(int id)
        {
            StaticDataType type = (StaticDataType)(id / 1000);
            return type;
        }

        /// <summary>
        /// Returns the table entry for an id according to its type; for skill ids that entry is the
        /// whole per-level list. Reading a table property here triggers that table's first load.
        /// </summary>
        public object GetData(int id)
        {
            StaticDataType type = GetType(id);
            switch (type)
            {
                case StaticDataType.Player0:
                case StaticDataType.Player1:
                    return PlayerDataList.GetElement(id);
                case StaticDataType.Item0:
                case StaticDataType.Item1:
                case StaticDataType.ItemPack0:
                case StaticDataType.ItemPack1:
                case StaticDataType.ItemPack2:
                case StaticDataType.ItemPack3:
                    return ItemDataList.GetElement(id);
                case StaticDataType.Equip0:
                case StaticDataType.Equip1:
                case StaticDataType.Equip2:
                case StaticDataType.Equip3:
                    return EquipDataList.GetElement(id);
                case StaticDataType.BiZhang:
                    // Each call converts the row again, so it returns a new CommonEquipData every
                    // time.
                    return BiZhangToEquipData(BiZhangList.GetElement(id));
                case StaticDataType.Skill:
                    return SkillDataList.GetElement(id);

                default:
                    return null;
            }
        }

        /// <summary>
        /// Display name by type. Item-pack ids are read from GiftPackList here, while GetData reads
        /// them from ItemDataList; skill ids have no case here and return null.
        /// </summary>
        public string GetName(int id)
        {
            StaticDataType type = GetType(id);
            switch (type)
            {
                case StaticDataType.Player0:
                case StaticDataType.Player1:
                    return PlayerDataList.GetElement(id).n;
                case StaticDataType.Item0:
                case StaticDataType.Item1:
                    return ItemDataList.GetElement(id).n;
                case StaticDataType.ItemPack0:
                case StaticDataType.ItemPack1:
                case StaticDataType.ItemPack2:
                case StaticDataType.ItemPack3:
                    return GiftPackList.GetElement(id).n;
                case StaticDataType.Equip0:
                case StaticDataType.Equip1:
                case StaticDataType.Equip2:
                case StaticDataType.Equip3:
                    return EquipDataList.GetElement(id).n;
                case StaticDataType.BiZhang:
                    return BiZhangToEquipData(BiZhangList.GetElement(id)).n;
                default:
                    return null;
            }
        }

        /// <summary>
        /// For skill ids, returns n from the first row whose lv equals level, or null when the id
        /// is absent or no row matches; all other ids go to GetName(id).
        /// </summary>
        public string GetName(int id, int level)
        {
            StaticDataType type = GetType(id);
            if (type == StaticDataType.Skill)
            {
                if (SkillDataList.ContainsKey(id))
                {
                    foreach (CommonSkillData data in SkillDataList[id])
                    {
                        if (data.lv == level)
                        {
                            return data.n;
                        }
                    }
                }
                return null;
            }
            else
            {
                return GetName(id);
            }
        }

        /// <summary>
        /// Quality by type, or 0 for any type with no case.
        /// </summary>
        public int GetQuality(int id)
        {
            StaticDataType type = GetType(id);
            switch (type)
            {
                case StaticDataType.Item0:
                case StaticDataType.Item1:
                    // Item ids of fragment kind 1 go through the card crumb's pid to the card's q,
                    // kind 2 goes through the equipment crumb's pid to the equipment's q, and any
                    // other kind gives 0.
                    if (GameInfo.GetFlagmentType(id) == 1)
                        return PlayerDataList.GetElement(Instance.MeltaniaCardCrumbList.GetElement(id).pid).q;
                    else if (GameInfo.GetFlagmentType(id) == 2)
                        return EquipDataList.GetElement(Instance.MeltaniaEquipCrumbList.GetElement(id).pid).q;
                    else return 0;
                case StaticDataType.Player0:
                case StaticDataType.Player1:
                    return PlayerDataList.GetElement(id).q;
                case StaticDataType.Equip0:
                case StaticDataType.Equip1:
                case StaticDataType.Equip2:
                case StaticDataType.Equip3:
                    return EquipDataList.GetElement(id).q;
                case StaticDataType.BiZhang:
                    return BiZhangToEquipData(BiZhangList.GetElement(id)).q;

                default:
                    return 0;
            }
        }

        /// <summary>
        /// Icon id by type. Cards give i1, plain items give their own id, and packs, equipment and
        /// BiZhang give the first element of i, so an empty i throws.
        /// </summary>
        public int GetIconID(int id)
        {
            StaticDataType type = GetType(id);
            switch (type)
            {
                case StaticDataType.Player0:
                case StaticDataType.Player1:
                    return PlayerDataList.GetElement(id).i1;
                case StaticDataType.Item0:
                case StaticDataType.Item1:
                    return id;
                case StaticDataType.ItemPack0:
                case StaticDataType.ItemPack1:
                case StaticDataType.ItemPack2:
                case StaticDataType.ItemPack3:
                    return GiftPackList.GetElement(id).i[0];
                case StaticDataType.Equip0:
                case StaticDataType.Equip1:
                case StaticDataType.Equip2:
                case StaticDataType.Equip3:
                    return EquipDataList.GetElement(id).i[0];
                case StaticDataType.BiZhang:
                    return BiZhangList.GetElement(id).i[0];

                default:
                    return 0;
            }
        }

        /// <summary>
        /// True only for the two Player types.
        /// </summary>
        public bool IsCardByID(int id)
        {
            StaticDataType type = GetType(id);
            switch (type)
            {
                case StaticDataType.Player0:
                case StaticDataType.Player1:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// True only for Item0 and Item1; item packs are not counted here.
        /// </summary>
        public bool IsItemByID(int id)
        {
            StaticDataType type = GetType(id);
            switch (type)
            {
                case StaticDataType.Item0:
                case StaticDataType.Item1:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Compares enum values as a range, so any StaticDataType value between ItemPack0 and
        /// ItemPack3 also counts as a pack.
        /// </summary>
        public bool IsItemPackByID(int id)
        {
            StaticDataType type = GetType(id);
            if (type >= StaticDataType.ItemPack0 && type <= StaticDataType.ItemPack3)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// BiZhang ids count as equipment alongside the four equipment types.
        /// </summary>
        public bool IsEquipByID(int id)
        {
            StaticDataType type = GetType(id);
            switch (type)
            {
                case StaticDataType.Equip0:
                case StaticDataType.Equip1:
                case StaticDataType.Equip2:
                case StaticDataType.Equip3:
                case StaticDataType.BiZhang:
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// BiZhang ids return their own p with no level adjustment. Other equipment adds a tenth of
        /// the summed fusion costs for the first level steps. level must not exceed the number of
        /// cost entries, or the indexer throws.
        /// </summary>
        public int GetEquipSellPrice(int id, int level)
        {
            if (is_bizhang(id))
            {
                return BiZhangList.GetElement(id).p;
            }
            else
            {
                int price = EquipDataList.GetElement(id).p;
                int sum = 0;
                for (int i = 0, end = level; i < end; i++)
                {
                    sum += EquipFusionCostList.data[i];
                }
                // For example, p 100 with level 2 and first costs 30 and 45 sums to 75, then 75 /
                // 10f is 7.5, the cast truncates it to 7, and the result is 107; a level of 0 or
                // less returns p unchanged.
                return price + (int)(sum / 10f);
            }

        }

        public Dictionary<int, NiuDan> niudanDic = new Dictionary<int, NiuDan>();
        public List<NiuDan> niudanList = new List<NiuDan>();

        /// <summary>
        /// Equipment names by equip_list _id, built on first read (GoldCupPageController names
        /// the equipment a reward gave).
        /// </summary>
        private Dictionary<int, MagicProp> magicPropDic;
        /// <summary>
        /// Copies each equipment row's n into a new MagicProp under the same _id. Reading it
        /// triggers the equipment table's first load, and later changes to EquipDataList do not
        /// reach this cache.
        /// </summary>
        public Dictionary<int, MagicProp> MagicPropDic
        {
            get
            {
                if (magicPropDic == null)
                {
                    magicPropDic = new Dictionary<int, MagicProp>();
                    foreach (CommonEquipData equip in EquipDataList.Values)
                    {
                        MagicProp prop = new MagicProp();
                        prop.name = equip.n;
                        magicPropDic.Add(equip._id, prop);
                    }
                }
                return magicPropDic;
            }
        }

        /// <summary>
        /// Holds only an equipment name.
        /// </summary>
        public class MagicProp
        {
            public string name;
        }

        #endregion
        /// <summary>
        /// Sets the static instance to null, so the next Instance read builds a new object with no
        /// dataObject and empty caches; references already held to the old object keep working with
        /// its data.
        /// </summary>
        public void Reset()
        {
            instance = null;
        }

    }
}
