/*
 * Fills one shared detail popup for an equipment instance, a static equipment record, an item, an
 * item set or a skill. Each SetInfo overload switches which of the EquipInfo, ItemInfo and
 * SkillInfo panels is active and which action buttons the given ControlStyle shows. Only the Equip
 * overload stores an equipment in mEquip and a state value; every other overload resets mEquip to
 * null. The button handlers read those fields afterwards to open the strengthen page or the
 * equipment list for the stored equipment, then hide this control through UIHandler. A SetInfo
 * call with an equipment instance must come before a button press for the handlers to act on it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GameCore;
using NetworkFrame;

public class DetailInfoController : MonoBehaviour 
{
    #region UI组件
    public UILabel LabelTitle;          // 标题
    public UILabel Labelname;           // 名字
    public UILabel LabelLv;             // 等级
    public UILabel BaseAttribute;       // 基础属性
    public UILabel SpecialAttribute;    // 特殊属性
    public UILabel Description;         // 描述
    public UILabel DedicatedPlayer;     // 专用人物
    public UILabel DedicatedAtt;        // 专用人物属性
    public GameObject BtnStrengthen;    // 强化按钮
    public GameObject BtnUpgrade;       // 升级按钮
    public GameObject BtnSwitch;        // 替换按钮
    public GameObject BtnClose;         // 关闭按钮
    #endregion

    #region UI组件 道具
    public UILabel ItemDes;             // 道具描述
    #endregion

    #region UI组件 技能
    public SkillUnitController skillUnit;
    public UILabel Skill_Lv;            // 技能等级
    public UILabel Skill_Eff;           // 技能效果
    public UILabel Skill_Des;           // 技能描述
    #endregion

    #region UI组件 道具强化
    public ItemUnitController itemUnit;                     // 道具 
    public EquipUnitController equipUnit;                   // 装备详情
    public GameObject EquipInfo;
    public GameObject ItemInfo;
    public GameObject SkillInfo;
    #endregion
    
    private CommonSkillData mCommonSkill;
    /// <summary>
    /// Equipment the strengthen, upgrade and switch handlers act on; only the Equip overload can
    /// leave it non-null, and each other overload sets it back to null.
    /// </summary>
    private Equip mEquip;
    /// <summary>
    /// Value received as now_state and forwarded unchanged to the strengthen pages and the
    /// equipment list; in OnSwitch a value above 0 makes the slot come from
    /// PlayerTrainDatar.m_leagear_list instead of mEquip.s.
    /// </summary>
    private int state;
    
    /// <summary>
    /// Reads and writes the title label text directly, so the next SetInfo call overwrites any
    /// value set here.
    /// </summary>
    public string Title
    {
        get {return LabelTitle.text;}
        set {LabelTitle.text = value;}
    }

    /// <summary>
    /// The equipment list's detail view: read-only, with the close button.
    /// </summary>
    public void SetInfo(Equip equip)
    {
        // Delegates with CS_SCAN and the default state 0, so only the close button shows and a
        // later OnSwitch would look up the slot through mEquip.s.
        SetInfo(equip, UIManager.ControlStyle.CS_SCAN);
    }

    /// <summary>
    /// 设置装备详细信息
    /// </summary>
    /// <param name="equip">装备</param>
    /// <param name="style">控制</param>
    public void SetInfo(Equip equip, UIManager.ControlStyle style,int now_state = 0)
    {
        // Title, panels and buttons are set before the null check, so a null equip still shows the
        // equipment panel with the buttons for the style.
        LabelTitle.text = NLocalizer.get_single().get_info(9000036);
        state = now_state;
        EquipInfo.SetActive(true);
        ItemInfo.SetActive(false);
        SkillInfo.SetActive(false);
        mEquip = equip;

        // CS_READ hides all three buttons here, while the other overloads keep close and
        // strengthen visible for it; a style matching none of these branches leaves the buttons as
        // the previous call set them.
        if (style == UIManager.ControlStyle.CS_READ)
        {
            BtnSwitch.SetActive(false);
            BtnClose.SetActive(false);
            BtnStrengthen.SetActive(false);
        }
        else if (style == UIManager.ControlStyle.CS_SWITCH)
        {
            BtnClose.SetActive(false);
            BtnSwitch.SetActive(true);
            BtnStrengthen.SetActive(true);
        }
        else if (style == UIManager.ControlStyle.CS_SCAN)
        {
            BtnStrengthen.SetActive(false);
            BtnSwitch.SetActive(false);
            BtnClose.SetActive(true);
        }

        // Returning here leaves every label holding what the previous call wrote, and no
        // ENTER_EQUIP_INFO event is sent.
        if (equip == null) return;
        meltania.ClientEventSys.get_single().send_event(meltania.ClientEventType.ENTER_EQUIP_INFO);
        // The strengthen button is enabled for any equipment whose data._id passes is_bizhang;
        // otherwise it is disabled once lv reaches the static qh value, e.g. lv 10 with qh 10
        // disables it while lv 9 keeps it enabled.
        if (NewStaticData.is_bizhang(equip.data._id))
        {
            BtnStrengthen.GetComponent<UIButton>().isEnabled = true;
        }
        else 
		{
            if (equip.lv >= (NewStaticData.Instance.GetData (equip.data._id) as CommonEquipData).qh)
			{
				BtnStrengthen.GetComponent<UIButton>().isEnabled = false;
			}
			else 
			{
				BtnStrengthen.GetComponent<UIButton>().isEnabled = true;
			}
		}
        // The button label gets the same dark grey whether the button ended up enabled or not.
        BtnStrengthen.transform.Find("Label").GetComponent<UILabel>().color = new Color(0.25f, 0.25f, 0.25f);
        Labelname.text = Utility.QualityColorFonts(equip.data.n, equip.data.q);

        // Level reads as current over maximum, both formatted with string 20001; the maximum comes
        // from BiZhangQuality at q when equip.i passes is_bizhang, and from the static qh value
        // otherwise.
        if (NewStaticData.is_bizhang( equip.i))
        {
            LabelLv.text = String.Format(NLocalizer.get_single().get_info(20001), equip.lv)
            + " / " + String.Format(NLocalizer.get_single().get_info(20001), NewStaticData.Instance.BiZhangQuality[equip.data.q].maxLevel);
        }
        else 
		{
			CommonEquipData mEquipStatic = NewStaticData.Instance.GetData ( equip.data._id) as CommonEquipData;
			LabelLv.text = String.Format(NLocalizer.get_single().get_info(20001), equip.lv)
				+ " / " + String.Format(NLocalizer.get_single().get_info(20001), mEquipStatic.qh);
		}

        // baseAttInfo is reused as a buffer: first for the base line, then cleared and refilled
        // for the special lines in the is_bizhang branch.
        string baseAttInfo = string.Empty;
        int attCount = 0;//属性项数量
        int extCount = 0;//附加属性数量
        // Counts lines for the layout: in the is_bizhang branch it counts shown base entries,
        // elsewhere it gains 1 when there is no special attack, and in either branch it gains 2
        // more when no dedicated players are listed.
        int equipDesPosType = 0;//装备描述位置

        //基本属性
        SpecialAttribute.transform.localPosition = new Vector3(-175f, 22f, 0f);
        if (NewStaticData.is_bizhang(equip.i))
        {
            SpecialAttribute.transform.localPosition = new Vector3(-175f, 5f, 0f);
            #region 必壮配置
            // Each base entry with a[0] above 0 adds the string at id 540 + i and a level-scaled
            // value RoundToInt(a[0] + attrGrow * lv), e.g. a[0] 10, attrGrow 1.5, lv 4 gives 16;
            // a[1] of 0 prints it flat, any other a[1] appends a percent sign.
            foreach (BiZhangEffectBase item in equip.e._base)
            {
                if (item.a[0] > 0)
                {
                    if (item.a[1] == 0)
                    {
                        baseAttInfo = baseAttInfo
                            + NLocalizer.get_single().get_info(540 + item.i)
                            + "+"
                            + Utility.RoundToInt(item.a[0] + NewStaticData.Instance.BiZhangQuality[equip.data.q].attrGrow * equip.lv)//计算成长 
                            + "   ";
                    }
                    else
                    {
                        baseAttInfo = baseAttInfo
                            + NLocalizer.get_single().get_info(540 + item.i)
                            + "+"
                            + Utility.RoundToInt(item.a[0] + NewStaticData.Instance.BiZhangQuality[equip.data.q].attrGrow * equip.lv)
                            + "%   ";
                    }

                    // A newline goes in only after the second shown entry, so the first two share
                    // a line and all later ones share the next.
                    equipDesPosType++;
                    if (equipDesPosType == 2)
                    {
                        baseAttInfo = baseAttInfo + "\n";
                    }
                }
            }
            #endregion
            BaseAttribute.text = NLocalizer.get_single().get_format_info(3000100, baseAttInfo);


            baseAttInfo = string.Empty;
            #region 特殊配置
            // Each ext entry with a[0] above 0 raises extCount and looks up its text in
            // BiZhangAttList by ei; when that record's i is 48 the text is used as is, otherwise
            // a[0] is formatted into it, and each entry ends with a newline.
            foreach (BiZhangExt item2 in equip.e.ext)
            {
                if (item2.a[0] > 0)
                {
                    extCount++;
                    BiZhangAttInfo bi = NewStaticData.Instance.BiZhangAttList[item2.ei];
                    if (bi.i == 48)
                    {
                        baseAttInfo = baseAttInfo + bi.d;
                    }
                    else 
                    {
                        baseAttInfo = baseAttInfo + string.Format(bi.d, item2.a[0]);
                    }
                    baseAttInfo = baseAttInfo + "\n";
                }
            }
            #endregion
            // With at least one special line the buffer is wrapped in string 20009 after a leading
            // newline; with none the label gets the empty buffer.
            if (extCount > 0)
            {
                SpecialAttribute.text = string.Format(NLocalizer.get_single().get_info(20009), "\n" + baseAttInfo);
            }
            else
            {
                SpecialAttribute.text = baseAttInfo;
            }
        }
        else 
        {
            // Static effects for this equipment: indexes 0 and 1 feed the base line and index 2
            // the special attack, so the list needs at least three entries.
            List<CommonEffect> attList = NewStaticData.Instance.EquipDataList.GetElement(equip.data._id).e;

            for (int i = 0; i < 2; i++)
            {
                // Value grows linearly with level as RoundToInt(a[0] + i * lv), e.g. a[0] 20, i 3,
                // lv 5 gives 35; entries with a[0] of 0 or less are left out.
                if (attList[i].a[0] > 0)
                {
                    //攻防血
                    baseAttInfo = baseAttInfo + string.Format(attList[i].n, Utility.RoundToInt(attList[i].a[0] + attList[i].i * equip.lv)) + "   ";
                }
            }
            BaseAttribute.text = NLocalizer.get_single().get_format_info(3000100, baseAttInfo);

            // A missing special attack blanks the label and counts one freed line for the
            // description position.
            if (attList[2].a[0] > 0)
            {
                //特攻
                string specialAttOne =
                    Utility.GreenColor(string.Format(attList[2].n, Utility.RoundToInt(attList[2].a[0] + attList[2].i * equip.lv)));
                SpecialAttribute.text = String.Format(NLocalizer.get_single().get_info(20009), specialAttOne);
            }
            else
            {
                SpecialAttribute.text = string.Empty;
                equipDesPosType++;
            }
        }

        Description.text = String.Format(NLocalizer.get_single().get_info(20002), equip.data.d);
        equipUnit.SetInfo(equip);//装备按钮组件

        // Dedicated players are listed only when sp exists and its first id is above 0; the loop
        // then reads sp and se at indexes 0 and 1, so both need two entries.
        if (equip.data.sp != null && equip.data.sp[0]._id > 0)
        {
            string specil = string.Empty;
            string specilAtt = string.Empty;
            for (int u = 0; u < 2; u++)
            {
                if (equip.data.sp[u]._id > 0)
	            {
                    string att = string.Empty;
                    // Text gets the level-scaled value when a[0] is above 0; otherwise the raw
                    // text is used without formatting.
                    if (equip.data.se[u].a[0] > 0)
                    {
                        att = string.Format(equip.data.se[u].n,
                            Utility.RoundToInt(equip.data.se[u].a[0] + equip.data.se[u].i * equip.lv));
                    }
                    else
                    {
                        att = equip.data.se[u].n;
                    }
                    // An entry is highlighted only when s is above 0 and the card laid out at that
                    // slot's position has the same _id as the dedicated player; it is then
                    // coloured by that player's q with string 3000104 appended, otherwise both
                    // parts are greyed.
                    if (equip.s > 0
                        && GameInfo.GetLayoutCard(GameInfo.GetEquipSlot(equip.s).position).card._id == equip.data.sp[u]._id)
                    {
                        int player_quality = NewStaticData.Instance.PlayerDataList[equip.data.sp[u]._id].q;
                        specil = specil + Utility.QualityColorFonts(equip.data.sp[u].n, player_quality) + "   ";
                        specilAtt = specilAtt + Utility.QualityColorFonts(att + NLocalizer.get_single().get_info(3000104), player_quality);
                    }
                    else
                    {
                        specil = specil + Utility.GreyColor(equip.data.sp[u].n) + "   ";
                        specilAtt = specilAtt + Utility.GreyColor(att);
                    }
                }
                
            }
            Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>>atts:" + specilAtt);
            DedicatedPlayer.text = NLocalizer.get_single().get_format_info(3000102, specil);
            DedicatedAtt.text = NLocalizer.get_single().get_format_info(3000103, specilAtt);
        }
        else
        {
            DedicatedPlayer.text = string.Empty;
            DedicatedAtt.text = string.Empty;
            // No dedicated players adds two freed lines for the description position.
            equipDesPosType = equipDesPosType + 2;
        }

        // Description y: the is_bizhang layout steps 20 per line, e.g. attCount 0 and extCount 2
        // give -(0 + 2 + 1) * 20 = -60; the other starts at -100 and rises 30 per freed line, e.g.
        // no special attack and no dedicated players give -100 + 3 * 30 = -10.
        if (NewStaticData.is_bizhang(equip.i))
        {
            Description.transform.localPosition = new Vector3(-175f, -(attCount + extCount + 1) * 20, 0f);
        }
        else
        {
            Description.transform.localPosition = new Vector3(-175f, -100 + equipDesPosType * 30, 0f);
        }    
    }

    void OnEnable()
    {
        // The check lets this control open without a sound manager instance, in which case no
        // sound plays.
        if (SoundMgr.get_single() != null)
            SoundMgr.get_single().play_se(SeType.UI_OPEN, 0f);
    }

    /// <summary>
    /// 设置装备详细信息
    /// </summary>
    /// <param name="equip">装备</param>
    /// <param name="style">控制</param>
    public void SetInfo(CommonEquipData equip, UIManager.ControlStyle style)
    {
        // Static-data variant: with mEquip cleared, the strengthen and switch handlers return at
        // once even when their buttons are shown.
        LabelTitle.text = NLocalizer.get_single().get_info(20005);
        mEquip = null;
        EquipInfo.SetActive(true);
        ItemInfo.SetActive(false);
        SkillInfo.SetActive(false);

        if (style == UIManager.ControlStyle.CS_READ)
        {
            BtnSwitch.SetActive(false);
            BtnClose.SetActive(true);
            BtnStrengthen.SetActive(true);
        }
        else if (style == UIManager.ControlStyle.CS_SWITCH)
        {
            BtnStrengthen.SetActive(true);
            BtnSwitch.SetActive(true);
            BtnClose.SetActive(false);
        }
        else if (style == UIManager.ControlStyle.CS_SCAN)
        {
            BtnStrengthen.SetActive(false);
            BtnSwitch.SetActive(false);
            BtnClose.SetActive(true);
        }

        // A null record returns after the buttons are set, before any label is written.
        if (equip == null) return;
        meltania.ClientEventSys.get_single().send_event(meltania.ClientEventType.ENTER_EQUIP_INFO);
        Labelname.text = Utility.QualityColorFonts(equip.n,equip.q);
        // A static record carries no level, so the level label is emptied.
        LabelLv.text = String.Empty;

        // Effects are re-read from EquipDataList by _id rather than taken from the passed record.
        CommonEquipData mEquipStatic = NewStaticData.Instance.EquipDataList.GetElement(equip._id);
        List<CommonEffect> attList = mEquipStatic.e;
        string baseAttInfo = string.Empty;
        for (int i = 0; i < 2; i++)
        {
            // Growth is multiplied by 0, so only a[0] is printed, e.g. a[0] 20 prints 20 whatever
            // i is.
            if (attList[i].a[0] > 0)
            {
                //攻防血
                baseAttInfo = baseAttInfo + string.Format(attList[i].n, attList[i].a[0] + (int)(attList[i].i * 0)) + "   ";
            }
        }
        BaseAttribute.text = NLocalizer.get_single().get_format_info(3000100, baseAttInfo);

        int equipDesPosType = 0;
        // Same counting as the instance overload: no special attack adds 1 to the description
        // offset.
        if (attList[2].a[0] > 0)
        {
            //特攻
            string specialAttOne = Utility.GreenColor(string.Format(attList[2].n, attList[2].a[0] + (int)(attList[2].i * 0)));
            SpecialAttribute.text = String.Format(NLocalizer.get_single().get_info(20009), specialAttOne);
        }
        else
        {
            SpecialAttribute.text = string.Empty;
            equipDesPosType++;
        }

        Description.text = String.Format(NLocalizer.get_single().get_info(20002), equip.d);
        equipUnit.SetInfo(equip);//装备按钮组件

        if (equip.sp != null && equip.sp[0]._id > 0)
        {
            string specil = string.Empty;
            string specilAtt = string.Empty;
            for (int u = 0; u < 2; u++)
            {
                if (equip.sp[u]._id > 0)
                {
                    string att = string.Empty;
                    if (equip.se[u].a[0] > 0)
                    {
                        att = string.Format(equip.se[u].n,
                            Utility.RoundToInt(equip.se[u].a[0] + equip.se[u].i * 0));
                    }
                    else
                    {
                        att = equip.se[u].n;
                    }
                    // Names and effects are listed without quality or grey colouring, as there is
                    // no slotted instance to match against.
                    specil = specil + equip.sp[u].n + "   ";
                    specilAtt = specilAtt + att;
                }

            }
                DedicatedPlayer.text = NLocalizer.get_single().get_format_info(3000102, specil);
                DedicatedAtt.text = NLocalizer.get_single().get_format_info(3000103, specilAtt);
        }
        else
        {
            DedicatedPlayer.text = string.Empty;
            DedicatedAtt.text = string.Empty;
            // No dedicated players adds 2, so the description y ends at -100, -70, -40 or -10 for
            // offsets 0 to 3.
            equipDesPosType = equipDesPosType + 2;
        }

        Description.transform.localPosition = new Vector3(-175f,  -100 + equipDesPosType * 30, 0f);     
    }

    /// <summary>
    /// 设置道具详细信息
    /// </summary>
    /// <param name="Item">道具</param>
    /// <param name="style">控制</param>
    public void SetInfo(CommonItemData Item, UIManager.ControlStyle style)
    {
        // Item variant shows only the ItemInfo panel and reads Item without a null check, so Item
        // must be non-null.
        LabelTitle.text = NLocalizer.get_single().get_info(20005);
        mEquip = null;
        EquipInfo.SetActive(false);
        ItemInfo.SetActive(true);
        SkillInfo.SetActive(false);

        if (style == UIManager.ControlStyle.CS_READ)
        {
            BtnSwitch.SetActive(false);
            BtnClose.SetActive(true);
            BtnStrengthen.SetActive(true);
        }
        else if (style == UIManager.ControlStyle.CS_SWITCH)
        {
            BtnStrengthen.SetActive(true);
            BtnSwitch.SetActive(true);
            BtnClose.SetActive(false);
        }
        else if (style == UIManager.ControlStyle.CS_SCAN)
        {
            BtnStrengthen.SetActive(false);
            BtnSwitch.SetActive(false);
            BtnClose.SetActive(true);
        }

        Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>Item.q:" + Item.q);
        Labelname.text = Utility.QualityColorFonts(Item.n, Item.q);
        ItemDes.text = Item.d;

        itemUnit.SetInfo(Item, 0);//个数为0时无个数显示
    }

    /// <summary>
    /// 设置技能详细信息
    /// </summary>
    /// <param name="skill">技能</param>
    /// <param name="style">控制</param>
    public void SetInfo(CommonSkillData skill, UIManager.ControlStyle style)
    {
        // The skill is stored in mCommonSkill before the null check, so a null skill still
        // replaces the stored one.
        LabelTitle.text = NLocalizer.get_single().get_info(21008);
        EquipInfo.SetActive(false);
        ItemInfo.SetActive(false);
        SkillInfo.SetActive(true);

        mCommonSkill = skill;
        mEquip = null;
        if (style == UIManager.ControlStyle.CS_READ)
        {
            BtnSwitch.SetActive(false);
            BtnClose.SetActive(true);
            BtnStrengthen.SetActive(true);
        }
        else if (style == UIManager.ControlStyle.CS_SWITCH)
        {
            BtnStrengthen.SetActive(true);
            BtnSwitch.SetActive(true);
            BtnClose.SetActive(false);
        }
        else if (style == UIManager.ControlStyle.CS_SCAN)
        {
            BtnStrengthen.SetActive(false);
            BtnSwitch.SetActive(false);
            BtnClose.SetActive(true);
        }
        // A null skill stops after the buttons are set, leaving the labels from the previous call.
        if (skill == null) return;

        Labelname.text = mCommonSkill.n;            // 技能名称
        Skill_Lv.text = String.Format(NLocalizer.get_single().get_info(21004), mCommonSkill.lv);
        
        //技能
        string skillData = string.Empty;

        // skillData stays empty here, so string 21006 is formatted with an empty string.
        Skill_Eff.text = String.Format(NLocalizer.get_single().get_info(21006), skillData);
        Skill_Des.text = String.Format(NLocalizer.get_single().get_info(21005) , mCommonSkill.d);

        skillUnit.SetInfo(skill);
    }

    /// <summary>
    /// 设置道具组合信息
    /// </summary>
    /// <param name="Item">道具</param>
    /// <param name="style">控制</param>
    public void SetInfo(ItemSet Item, UIManager.ControlStyle style)
    {
        // Item-set variant reuses the item panel and passes Item.a instead of 0 as itemUnit's
        // second argument.
        LabelTitle.text = NLocalizer.get_single().get_info(9030018);
        mEquip = null;
        EquipInfo.SetActive(false);
        ItemInfo.SetActive(true);
        SkillInfo.SetActive(false);

        if (style == UIManager.ControlStyle.CS_READ)
        {
            BtnSwitch.SetActive(false);
            BtnClose.SetActive(true);
            BtnStrengthen.SetActive(true);
        }
        else if (style == UIManager.ControlStyle.CS_SWITCH)
        {
            BtnStrengthen.SetActive(true);
            BtnSwitch.SetActive(true);
            BtnClose.SetActive(false);
        }
        else if (style == UIManager.ControlStyle.CS_SCAN)
        {
            BtnStrengthen.SetActive(false);
            BtnSwitch.SetActive(false);
            BtnClose.SetActive(true);
        }

        Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>Item.q:" + Item.q);
        Labelname.text = Utility.QualityColorFonts(Item.n, Item.q);
        ItemDes.text = Item.d;

        itemUnit.SetInfo(Item, Item.a);
    }

    /// <summary>
    /// 强化按钮
    /// </summary>
    private void OnStrengthen()
    {
        // The button is shown in CS_SWITCH style for every overload, but only the Equip overload
        // sets mEquip. After a different overload it is null and the press does nothing.
        if (mEquip == null) return;
        // Equipment passing is_bizhang goes to HubiQiangHuaPage with true and state, any other to
        // EquipStrengthenPage with state; each page is configured inside the ShowPage callback.
        if (NewStaticData.is_bizhang(mEquip.i))
        {
            UIManager.UIHandler.Instance.ShowPage("HubiQiangHuaPage", page =>
            {
                page.GetComponent<HubiQiangHuaPageController>().set_info(mEquip,true,state);
            });
        }
        else 
		{
			UIManager.UIHandler.Instance.ShowPage("EquipStrengthenPage", page =>
			{
				page.GetComponent<EquipStrengthenPageController>().SetInfo(mEquip, state);
			});
		}
        // This control is hidden after the page request in both branches.
        OnClose();
    }

    /// <summary>
    /// 进化按钮
    /// </summary>
    private void OnUpgrade()
    {
        // Routes exactly like OnStrengthen but reads mEquip.i directly, so mEquip must have been
        // set by the Equip overload before this runs.
        if (NewStaticData.is_bizhang(mEquip.i))
        {
            UIManager.UIHandler.Instance.ShowPage("HubiQiangHuaPage", page =>
            {
                page.GetComponent<HubiQiangHuaPageController>().set_info(mEquip,true,state);
            });
        }
        else
        {
			UIManager.UIHandler.Instance.ShowPage("EquipStrengthenPage", page =>
			{
				page.GetComponent<EquipStrengthenPageController>().SetInfo(mEquip, state);
			});
        }
        OnClose();
    }

    /// <summary>
    /// 替换按钮
    /// </summary>
    private void OnSwitch()
    {
        if (mEquip == null) return;
        EquipSlot es = null;
        // With state above 0 the slot key is taken from the first m_leagear_list entry whose value
        // equals mEquip._id; otherwise mEquip.s gives the slot.
        if (state > 0)
        {
            foreach (var item in PlayerTrainDatar.m_leagear_list)
            {
                if (item.Value == mEquip._id)
                {
                    es = GameInfo.GetEquipSlot(item.Key);
                    break;
                }
            }
        }
        else 
        { 
            es = GameInfo.GetEquipSlot(mEquip.s); 
        }
        UIManager.UIHandler.Instance.ShowPage("EquipListPage", page =>
        {
            // The equipment list opens in PS_SWITCH mode for that slot's position and slot,
            // forwarding state.
            page.GetComponent<EquipListPageController>().SetInfo(UIManager.PageStyle.PS_SWITCH, es.position, es.slot, false, state);
        });

        OnClose();
    }

    /// <summary>
    /// 关闭按钮
    /// </summary>
    private void OnClose()
    {
        // Closes by control name through HideControl; nothing on this component, such as mEquip or
        // state, is cleared here.
        UIManager.UIHandler.Instance.HideControl("DetailInfoControl");
    }
}
