/*
 * A Unity page with three tabs for one equipment item: strengthening raises its level with
 * QiangHuaStone, evolving raises its quality tier with JinJieStone, and washing rerolls its
 * attribute lines for jb. set_info stores the item, then OnSelectView(0) activates one tab root
 * and repaints it from the static quality tables and the bank. Each action checks local limits and
 * balances, then sends a numbered network request. Its callback deducts the cost locally, updates
 * the item and repaints. The wash tab first fetches the used reroll count, then combines it with
 * the lock flags of four HubiWashLine rows to price the next reroll.
 */
using System;
using System.Collections.Generic;
using UIManager;
using UnityEngine;

public class HubiQiangHuaPageController : Page
{
    public GameObject rootStrength = null;
    public GameObject rootEvo = null;
    public GameObject rootWash = null;
    /// <summary>
    /// Tab hit areas; OnSelectView disables the collider of the selected tab and enables the other
    /// two.
    /// </summary>
    public BoxCollider	Label_TitleC1;
    public BoxCollider	Label_TitleC2;
    public BoxCollider	Label_TitleC3;
    /// <summary>
    /// Normal and bold titles for each tab; OnSelectView shows the bold one only for the selected
    /// tab.
    /// </summary>
    public GameObject	Label_Title1;
    public GameObject	Label_Title2;
    public GameObject	Label_Title3;
    public GameObject	Label_Title1_Bold;
    public GameObject	Label_Title2_Bold;
    public GameObject	Label_Title3_Bold;


    /// <summary>
    /// Widgets suffixed 0 belong to the strengthen tab (index 0), those suffixed 2 to the evolve
    /// tab (index 2), and those suffixed 1 to the wash tab (index 1).
    /// </summary>
    public UILabel level_label0 = null;
    public UILabel level_max_label0 = null;
    public UILabel total_stone_label0 = null;
    public UILabel cost_stone_label0 = null;
    public UILabel name_label0 = null;
    public UISprite item_sprite0 = null;
    public UISprite quilty_sprite0 = null;
    /// <summary>
    /// Both lists are indexed 0 to 3 unconditionally by the drawing loops, so each needs at least
    /// four labels.
    /// </summary>
    public List<UILabel> base_att_list0 = null;
    public List<UILabel> ad_att_list0 = null;

    public UILabel level_max_label2 = null;
    public UILabel level_label2 = null;
    public UILabel total_stone_label2 = null;
    public UILabel cost_stone_label2 = null;
    public UILabel name_label2 = null;
    public UISprite item_sprite2 = null;
    public UISprite quilty_sprite2 = null;
    public List<UILabel> base_att_list2 = null;
    public List<UILabel> ad_att_list2 = null;

    public UISprite m_coin_sprite = null;
    public UILabel m_max_quality = null;

    public UILabel level_label1 = null;
    public UILabel level_max_label1 = null;
    public UILabel money_label1 = null;
    public UILabel name_label1 = null;
    public UISprite item_sprite1 = null;
    public UISprite quilty_sprite1 = null;
    /// <summary>
    /// Rows are indexed 0 to 3 by wash_b and both refresh_ui overloads, so four entries are
    /// expected.
    /// </summary>
    public List<HubiWashLine> wash_line_list = null;

    /// <summary>
    /// True while the wash tab shows extension attributes; wash_b sends it as request type "2",
    /// otherwise type "1".
    /// </summary>
    bool m_in_ad = false;
    public UISprite normal_back = null;
    public UISprite ad_back = null;
    public UILabel total_num_label = null;
    /// <summary>
    /// Rerolls already used: set from the 10409 reply in num_del and incremented by each successful
    /// wash, so refresh_cost can tell when free rerolls run out.
    /// </summary>
    int m_use_num = 0;
    int m_free_num = 0;
    public UIButtonNum button_num = null;
    /// <summary>
    /// Price of the next reroll in jb, computed by refresh_cost; wash_b compares the balance
    /// against it and wash_del subtracts it.
    /// </summary>
    int m_cost = 0;

    public GameObject button_go = null;

    /// <summary>
    /// Handed back to LineUpPageController.Init by OnClose when the previous page is the lineup
    /// page.
    /// </summary>
    int now_state = 0;
    private NetworkFrame.Equip m_current_ep = null;

    #region Mono

    private static HubiQiangHuaPageController instance = null;
    /// <summary>
    /// Finds the first active instance on the first call and caches it; if none exists it logs an
    /// error and returns null, and the lookup repeats on the next call.
    /// </summary>
    public static HubiQiangHuaPageController get_single()
    {
        if (!instance)
        {
            instance = FindObjectOfType(typeof(HubiQiangHuaPageController)) as HubiQiangHuaPageController;

            if (!instance)
            {
                Debug.LogError("There needs to be one active HubiQiangHuaPageController script on a HubiQiangHuaPageController in your scene.");
            }
        }

        return instance;
    }


    /// <summary>
    /// Registers OnClose as the back handler while the page is visible; OnDisable clears it again.
    /// </summary>
    void OnEnable()
    {
        UIHandler.Instance.SwitchBG("BG08", isAnim); 
        Single<UIHelper>.Instance.BackCallback = OnClose;   
    }
    void OnDisable()
    {
        Single<UIHelper>.Instance.BackCallback = null;   
    }

    public override void PageStart()
    {
        
    }


    /// <summary>
    /// Returns to the previous page and, depending on that page's name, refreshes the equipment
    /// list or re-initialises the lineup with now_state.
    /// </summary>
    void OnClose()
    {
        UIHandler.Instance.ShowLastPage((page) =>
            {
                if (UIHandler.Instance.GetCurrentPageName() == "EquipListPage")
                {
                    page.GetComponent<EquipListPageController>().UpdateInfo();
                }
                else if (UIHandler.Instance.GetCurrentPageName() == "LineUpPage")
                {
                    page.GetComponent<LineUpPageController>().Init(now_state);
                }
            }
        );
    }

    /// <summary>
    /// Two guards run in order: an item already at its quality's maxLevel gets a dialog, then the
    /// stone balance is checked against the cost of level lv+1. For example, at lv 3 the price is
    /// BiZhangQiangHuaCostList[4], and the reply goes to ok_del.
    /// </summary>
    void OnStrengthen()
    {
        if (m_current_ep.lv >= GameCore.NewStaticData.Instance.BiZhangQuality[m_current_ep.data.q].maxLevel)
        {
            UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, null, 9030025);
            return;
        }

        if (GameCore.GameInfo.Bank.QiangHuaStone >= GameCore.NewStaticData.Instance.BiZhangQiangHuaCostList[m_current_ep.lv + 1])
        {
            NetworkFrame.NetworkArgument arg = new NetworkFrame.NetworkArgument();
            arg.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
            arg.AddParam("uiid", m_current_ep._id.ToString());
            NetworkFrame.NetworkHandler.Instance.Request(10408u, arg, ok_del);
        }
        else
        {
            UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, null, NLocalizer.get_single().get_info(9000615));
            return;
        }
    }

    /// <summary>
    /// Only the bank's e field comes from the reply; level and stone balance are updated locally.
    /// </summary>
    void ok_del(uint _msgid, object _msg)
    {
        NetworkFrame.BiZhangQiangHuaRoot root = _msg as NetworkFrame.BiZhangQiangHuaRoot;
        if (null != root.data.e)
        {
            GameCore.GameInfo.Bank.e = root.data.e;
        }
        // The deduction must run before lv++ so that it uses the same lv+1 cost index that
        // OnStrengthen checked.
        GameCore.GameInfo.Bank.QiangHuaStone -= GameCore.NewStaticData.Instance.BiZhangQiangHuaCostList[m_current_ep.lv + 1];
        m_current_ep.lv++;
        // After the increment the label shows the price of the following level, or X0 once the cap
        // is reached.
        if (m_current_ep.lv >= GameCore.NewStaticData.Instance.BiZhangQuality[m_current_ep.data.q].maxLevel)
        {
            cost_stone_label0.text = "X0";
        }
        else
        {
            cost_stone_label0.text = "X" + GameCore.NewStaticData.Instance.BiZhangQiangHuaCostList[m_current_ep.lv + 1].ToString();
        }
        total_stone_label0.text = GameCore.GameInfo.Bank.QiangHuaStone.ToString();
        set_info(m_current_ep, false);
    }

    /// <summary>
    /// Always opens the strengthen tab. showAdvanceCostLabel runs first so the evolve tab's cost
    /// widgets already match the item's tier.
    /// </summary>
    public void set_info(NetworkFrame.Equip _eq, bool _record, int state = 0)
    {
        now_state = state;
        m_current_ep = _eq;
        showAdvanceCostLabel();
        OnSelectView(0);
    }

    /// <summary>
    /// Draws the current level (plus a red next-level preview below the cap) and up to four base
    /// attributes. Each value is a[0] + attrGrow * lv: with a[0]=10, attrGrow=2.5 and lv=4 it shows
    /// 20, previewing 10+2.5*5=22.5 passed through Utility.RoundToInt. A nonzero a[1] marks a
    /// percentage, so "%" follows both numbers.
    /// </summary>
    void refresh_ui(NetworkFrame.Equip _eq)
    {
        // 如果达到最大强化等级
        if (m_current_ep.lv >= GameCore.NewStaticData.Instance.BiZhangQuality[_eq.data.q].maxLevel)
        {
            level_label0.text = NLocalizer.get_single().get_format_info(103, _eq.lv);
        }
        else
        {
            level_label0.text = NLocalizer.get_single().get_format_info(103, _eq.lv + " > [ff0000]" + (_eq.lv + 1).ToString() + "[-]");
        }


        int i=0;
        // Entries with a[0] <= 0 are skipped without using a slot, so the shown labels stay
        // contiguous; the name comes from localization key 540 + i.
        foreach (NetworkFrame.BiZhangEffectBase baseInfo in _eq.e._base)
        {
            if (baseInfo.a[0] <= 0)
            {
                continue;
            }
            base_att_list0[i].text = NLocalizer.get_single().get_info(540 + baseInfo.i) + "+" + Utility.RoundToInt(baseInfo.a[0] + GameCore.NewStaticData.Instance.BiZhangQuality[_eq.data.q].attrGrow * _eq.lv);
            if (_eq.lv < GameCore.NewStaticData.Instance.BiZhangQuality[_eq.data.q].maxLevel)
            {
                if (baseInfo.a[1] == 0)
                {
                    base_att_list0[i].text += " > [ff0000]" + (Utility.RoundToInt(baseInfo.a[0] + GameCore.NewStaticData.Instance.BiZhangQuality[_eq.data.q].attrGrow * (_eq.lv + 1))).ToString() + " ( +" + GameCore.NewStaticData.Instance.BiZhangQuality[_eq.data.q].attrGrow + " )" + "[-]";
                }
                else
                {
                    base_att_list0[i].text += "% > [ff0000]" + (Utility.RoundToInt(baseInfo.a[0] + GameCore.NewStaticData.Instance.BiZhangQuality[_eq.data.q].attrGrow * (_eq.lv + 1))).ToString() + " ( +" + GameCore.NewStaticData.Instance.BiZhangQuality[_eq.data.q].attrGrow + "% )" + "[-]";
                }
            }
            base_att_list0[i].enabled = true;

            i++;
            if (i >= 4)
            {
                break;
            }
        }
        // Hides the remaining slots so text left over from another item is not shown.
        for (int j = i; j < 4; j++)
        {
            base_att_list0[j].enabled = false;
        }
    }

    /// <summary>
    /// Fills the strengthen tab's header: cap, stone balance, next cost, icon, quality frame and
    /// coloured name, plus up to four extension attributes. It ends with refresh_ui for the level
    /// and base attributes.
    /// </summary>
    void OnStrengthView()
    {
        level_max_label0.text = NLocalizer.get_single().get_info(9000619) + ":" + GameCore.NewStaticData.Instance.BiZhangQuality[m_current_ep.data.q].maxLevel.ToString();

        total_stone_label0.text = GameCore.GameInfo.Bank.QiangHuaStone.ToString();
        if (m_current_ep.lv >= GameCore.NewStaticData.Instance.BiZhangQuality[m_current_ep.data.q].maxLevel)
        {
            cost_stone_label0.text = "X0";
        }
        else
        {
            cost_stone_label0.text = "X" + GameCore.NewStaticData.Instance.BiZhangQiangHuaCostList[m_current_ep.lv + 1].ToString();
        }
        
        // The icon loads asynchronously and is keyed by the item's first icon id, so the sprite is
        // assigned only when the callback fires.
        ResourceLoad.SpriteHandler.Instance.LoadIcon(m_current_ep.data.i[0].ToString(), (atlas, sprite) =>
        {
            item_sprite0.atlas = atlas;
            item_sprite0.spriteName = sprite.name;
            item_sprite0.MakePixelPerfect();
        }
);
        string _tempStr = GameCore.GameInfo.GetNewEquipQuality(m_current_ep.data.q);
        quilty_sprite0.spriteName = _tempStr;
        // An empty quality sprite name hides the frame.
        quilty_sprite0.enabled = _tempStr == string.Empty ? false : true;
        name_label0.text = Utility.GetQualityColorStr((Utility.QualityColor)m_current_ep.data.q) + m_current_ep.data.n + "[-]";

        int i=0;
        foreach (NetworkFrame.BiZhangExt ext in m_current_ep.e.ext)
        {
            if (ext.a[0] <= 0)
            {
                continue;
            }

            NetworkFrame.BiZhangAttInfo info = GameCore.NewStaticData.Instance.BiZhangAttList[ext.ei];
            // For attribute id 48 the description is shown as is; for any other id it is a format
            // string that receives a[0].
            if (info.i == 48)
            {
                ad_att_list0[i].text =  info.d;
            }
            else
            {
                ad_att_list0[i].text = string.Format(info.d, ext.a[0]);
            }
            ad_att_list0[i].enabled = true;

            i++;
            if (i >= 4)
            {
                break;
            }
        }
        for (int j = i; j < 4; j++)
        {
            ad_att_list0[j].enabled = false;
        }

        refresh_ui(m_current_ep);
    }

    /// <summary>
    /// With is_show false, each value gets a red preview for the next tier whenever the item is
    /// below the last BiZhangQuality index. With true, only the current state is shown, as
    /// jinjie_del does after a successful evolve.
    /// </summary>
    void OnEvoView(bool is_show)
    {
        level_label2.text = NLocalizer.get_single().get_format_info(103, m_current_ep.lv);
        level_max_label2.text = NLocalizer.get_single().get_info(9000619) + ":" + GameCore.NewStaticData.Instance.BiZhangQuality[m_current_ep.data.q].maxLevel.ToString();
        if (m_current_ep.data.q < GameCore.NewStaticData.Instance.BiZhangQuality.Count - 1 && is_show == false)
        {
            level_max_label2.text += " > [ff0000]" + GameCore.NewStaticData.Instance.BiZhangQuality[m_current_ep.data.q + 1].maxLevel.ToString();
        }

        total_stone_label2.text = GameCore.GameInfo.Bank.JinJieStone.ToString();
        cost_stone_label2.text = "X" + GameCore.NewStaticData.Instance.BiZhangJinjJieCostList[m_current_ep.data.q].ToString();
        ResourceLoad.SpriteHandler.Instance.LoadIcon(m_current_ep.data.i[0].ToString(), (atlas, sprite) =>
        {
            item_sprite2.atlas = atlas;
            item_sprite2.spriteName = sprite.name;
            item_sprite2.MakePixelPerfect();
        }
        );
        
        string _tempStr = GameCore.GameInfo.GetNewEquipQuality(m_current_ep.data.q);
        quilty_sprite2.spriteName = _tempStr;
        quilty_sprite2.enabled = _tempStr == string.Empty ? false : true;
        name_label2.text = Utility.GetQualityColorStr((Utility.QualityColor)m_current_ep.data.q) + m_current_ep.data.n + "[-]";

        int i=0;
        foreach (NetworkFrame.BiZhangEffectBase baseInfo in m_current_ep.e._base)
        {
            if (baseInfo.a[0] <= 0)
            {
                continue;
            }
            base_att_list2[i].text = NLocalizer.get_single().get_info(540 + baseInfo.i) + "+" + Utility.RoundToInt(baseInfo.a[0] + GameCore.NewStaticData.Instance.BiZhangQuality[m_current_ep.data.q].attrGrow * m_current_ep.lv);
            if (m_current_ep.data.q < GameCore.NewStaticData.Instance.BiZhangQuality.Count - 1 && is_show == false)
            {
                // The preview keeps the current level and swaps in the next tier's attrGrow:
                // a[0]=10, lv 5, grow 2 then 3 shows 20 > 25.
                base_att_list2[i].text += " > [ff0000]" + NLocalizer.get_single().get_info(540 + baseInfo.i) + "+" + (Utility.RoundToInt(baseInfo.a[0] + GameCore.NewStaticData.Instance.BiZhangQuality[m_current_ep.data.q + 1].attrGrow * m_current_ep.lv)).ToString() + "[-]";
            }
            base_att_list2[i].enabled = true;
            i++;
            if (i >= 4)
            {
                break;
            }
        }
        for (int j = i; j < 4; j++)
        {
            base_att_list2[j].enabled = false;
        }
        // If the next tier allows more base attributes than are shown now, the notice text goes
        // into slot count-1. For example, with two shown and count 3, slot 2 gets it; with two
        // shown and count 4, slot 3 gets it and slot 2 stays hidden.
        if (m_current_ep.data.q < GameCore.NewStaticData.Instance.BiZhangQuality.Count - 1 && is_show == false)
        {
            int count = GameCore.NewStaticData.Instance.BiZhangQuality[m_current_ep.data.q + 1].baseAttrCount;
            if (count > i)
            {
                base_att_list2[count - 1].text = NLocalizer.get_single().get_info(9030024);
                base_att_list2[count - 1].enabled = true;
            }
        }

        i=0;
        foreach (NetworkFrame.BiZhangExt ext in m_current_ep.e.ext)
        {
            if (ext.a[0] <= 0)
            {
                continue;
            }

            NetworkFrame.BiZhangAttInfo info = GameCore.NewStaticData.Instance.BiZhangAttList[ext.ei];
            if (info.i == 48)
            {
                ad_att_list2[i].text =  info.d;
            }
            else
            {
                ad_att_list2[i].text = string.Format(info.d, ext.a[0]);
            }
            ad_att_list2[i].enabled = true;

            i++;
            if (i >= 4)
            {
                break;
            }
        }
        for (int j = i; j < 4; j++)
        {
            ad_att_list2[j].enabled = false;
        }
        // Same notice rule for extension attributes, using the next tier's extentAttrCount.
        if (m_current_ep.data.q < GameCore.NewStaticData.Instance.BiZhangQuality.Count - 1 && is_show == false)
        {
            int count = GameCore.NewStaticData.Instance.BiZhangQuality[m_current_ep.data.q + 1].extentAttrCount;
            if (count > i)
            {
                ad_att_list2[count - 1].text = NLocalizer.get_single().get_info(9000620);
                ad_att_list2[count - 1].enabled = true;
            }
        }
    }

    /// <summary>
    /// Checks run in a fixed order, each failure with its own dialog: the item must be below the
    /// top tier, at its tier's maxLevel, and the player must hold enough JinJieStone for the cost
    /// indexed by the current tier. Only then is request 10411 sent.
    /// </summary>
    void jinjie_b()
    {
        if (m_current_ep.data.q < GameCore.NewStaticData.Instance.BiZhangQuality.Count - 1)
        {
            if (m_current_ep.lv >= GameCore.NewStaticData.Instance.BiZhangQuality[m_current_ep.data.q].maxLevel)
            {
                if (GameCore.GameInfo.Bank.JinJieStone >= GameCore.NewStaticData.Instance.BiZhangJinjJieCostList[m_current_ep.data.q])
                {
                    NetworkFrame.NetworkArgument arg = new NetworkFrame.NetworkArgument();
                    arg.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
                    arg.AddParam("uiid", m_current_ep._id.ToString());
                    NetworkFrame.NetworkHandler.Instance.Request(10411u, arg, jinjie_del);
                }
                else
                {
                    UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, null, NLocalizer.get_single().get_info(9000616));
                }
            }
            else
            {
                UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, null, NLocalizer.get_single().get_info(9000617));
            }
        }
        else
        {
            UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, null, NLocalizer.get_single().get_info(9000618));
        }
         
    }
    void jinjie_del(uint _msgid, object _msg)
    {
        // The cost is read with the item's current data.q; the reply's attribute data and i then
        // replace the item's own.
        GameCore.GameInfo.Bank.JinJieStone -= GameCore.NewStaticData.Instance.BiZhangJinjJieCostList[m_current_ep.data.q];
        NetworkFrame.BiZhangWashResultRoot root = _msg as NetworkFrame.BiZhangWashResultRoot;
        m_current_ep.e = root.data.item.e;
        m_current_ep.i = root.data.item.i;
        if (null != root.data.e)
        {
            GameCore.GameInfo.Bank.e = root.data.e;
        }
        // Re-evaluates the cost widgets for the item, then repaints without the next-tier preview.
        showAdvanceCostLabel();
        OnEvoView(true);
    }

    /// <summary>
    /// 是否显示“进阶”的花费标签（后排三个）
    /// </summary>
    void showAdvanceCostLabel()
    {
        // Below the top tier the cost and coin icon show; at the top tier only the max-quality
        // label does.
        if (m_current_ep.data.q < GameCore.NewStaticData.Instance.BiZhangQuality.Count - 1)
        {
            cost_stone_label2.enabled = true;
            m_coin_sprite.enabled = true;
            m_max_quality.enabled = false;
        }
        else
        {
            cost_stone_label2.enabled = false;
            m_coin_sprite.enabled = false;
            m_max_quality.enabled = true;
        }
        
    }

    /// <summary>
    /// Counts active rows and locked rows; is_lock only reports active rows. A wash is refused when
    /// no row is active or when every active row is locked. The balance check uses the m_cost last
    /// computed by refresh_cost.
    /// </summary>
    void wash_b()
    {
        int lock_num = 0;
        int active_num = 0;
        for (int i = 0; i < 4; i++)
        {
            if (wash_line_list[i].is_lock())
            {
                lock_num++;
            }
            if (wash_line_list[i].is_active())
            {
                active_num++;
            }
        }

        if (active_num == 0)
        {
            UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, null, NLocalizer.get_single().get_info(9030022));
            return;
        }

        if (lock_num == active_num)
        {
            UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, null, NLocalizer.get_single().get_info(9000623));
            return;
        }

        if (GameCore.GameInfo.Bank.jb >= m_cost)
        {
            NetworkFrame.NetworkArgument arg = new NetworkFrame.NetworkArgument();
            arg.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
            arg.AddParam("uiid", m_current_ep._id.ToString());
            if (m_in_ad)
            {
                arg.AddParam("type", "2");
            }
            else
            {
                arg.AddParam("type", "1");
            }
            // Locked row indices are joined with "-": rows 0 and 2 build "0-2-", trimmed to "0-2".
            // The parameter is omitted when nothing is locked.
            string lockstr = string.Empty;
            for (int i = 0; i < 4; i++)
            {
                if (wash_line_list[i].is_lock())
                {
                    lockstr +=  i + "-";
                }
            }
            if (lockstr.Length > 0)
            {
                lockstr = lockstr.Substring(0, lockstr.Length - 1);
                arg.AddParam("locks", lockstr);
            }
            NetworkFrame.NetworkHandler.Instance.Request(10410u, arg, wash_del);
        }
        else
        {
            UIHandler.Instance.ShowDialog(DialogStyle.DS_RechargeCancel, null, NLocalizer.get_single().get_info(1030));
        }
    }
    /// <summary>
    /// Replaces the item's attribute data, charges m_cost and notifies bank listeners. The use
    /// count rises, which can end the free rerolls. The tab then redraws without refetching and
    /// keeps the current base or extension mode.
    /// </summary>
    void wash_del(uint _msgid, object _msg)
    {
        NetworkFrame.BiZhangWashResultRoot root = _msg as NetworkFrame.BiZhangWashResultRoot;
        m_current_ep.e = root.data.item.e;
        m_current_ep.i = root.data.item.i;
        if (null != root.data.e)
        {
            GameCore.GameInfo.Bank.e = root.data.e;
        }
        GameCore.GameInfo.Bank.jb-=m_cost;
        GameCore.GameInfo.InvokeBankInfoUpdate();
        m_use_num++;
        OnWashView(false, m_in_ad);
    }

    /// <summary>
    /// Stores the server's used-reroll count, then draws the tab in base mode through real_in's
    /// default.
    /// </summary>
    void num_del(uint _msgid, object _msg)
    {
        NetworkFrame.BiZhangWashNumResut root = _msg as NetworkFrame.BiZhangWashNumResut;
        m_use_num = root.data;
        real_in();
    }

    /// <summary>
    /// Rerolls are free while m_use_num is below xlFreeCount, and locks add nothing then. After
    /// that the cost is xlBase plus xlLock[k-1] for the k-th locked row: xlBase 100 with xlLock
    /// {50, 100, …} and two locks gives 250. The button is flagged by whether jb covers the cost.
    /// </summary>
    void refresh_cost()
    {
        if (m_use_num < GameCore.NewStaticData.Instance.BiZhangConfig.xlFreeCount)
        {
            m_cost = 0;
            button_num.set_cost(0, true);
        }
        else
        {
            m_cost = GameCore.NewStaticData.Instance.BiZhangConfig.xlBase;
            int now_num = 0;
            foreach (HubiWashLine line in wash_line_list)
            {
                if (line.is_lock())
                {
                    now_num++;
                    switch (now_num)
                    {
                        case 1:
                            m_cost += GameCore.NewStaticData.Instance.BiZhangConfig.xlLock[0];
                            break;
                        case 2:
                            m_cost += GameCore.NewStaticData.Instance.BiZhangConfig.xlLock[1];
                            break;
                        case 3:
                            m_cost += GameCore.NewStaticData.Instance.BiZhangConfig.xlLock[2];
                            break;
                        case 4:
                            m_cost += GameCore.NewStaticData.Instance.BiZhangConfig.xlLock[3];
                            break;
                        default:
                            break;
                    }
                }
            }
            button_num.set_cost(m_cost, GameCore.GameInfo.Bank.jb >= m_cost);
        }
    }


    /// <summary>
    /// With _force (opening the tab), all locks are cleared and request 10409 is sent; drawing
    /// finishes in num_del once the count arrives. Otherwise the lines redraw at once with the
    /// given mode.
    /// </summary>
    void OnWashView(bool _force = true, bool _ad = false)
    {
        level_max_label1.text = NLocalizer.get_single().get_info(9000619) + ":" + GameCore.NewStaticData.Instance.BiZhangQuality[m_current_ep.data.q].maxLevel.ToString();
        money_label1.text = GameCore.GameInfo.Bank.jb.ToString();
        ResourceLoad.SpriteHandler.Instance.LoadIcon(m_current_ep.data.i[0].ToString(), (atlas, sprite) =>
        {
            item_sprite1.atlas = atlas;
            item_sprite1.spriteName = sprite.name;
            item_sprite1.MakePixelPerfect();
        }
);
        string _tempStr = GameCore.GameInfo.GetNewEquipQuality(m_current_ep.data.q);
        quilty_sprite1.spriteName = _tempStr;
        quilty_sprite1.enabled = _tempStr == string.Empty ? false : true;
        name_label1.text = Utility.GetQualityColorStr((Utility.QualityColor)m_current_ep.data.q) + m_current_ep.data.n + "[-]";
        if (_force)
        {
            NetworkFrame.NetworkArgument arg = new NetworkFrame.NetworkArgument();
            arg.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
            NetworkFrame.NetworkHandler.Instance.Request(10409u, arg, num_del);
            foreach (HubiWashLine line in wash_line_list)
            {
                line.reset_lock();
            }
        }
        else
        {
            real_in(_ad);
        }
    }

    void real_in(bool _ad = false)
    {
        refresh_ui(m_current_ep, _ad);
        refresh_cost();
    }

    /// <summary>
    /// Wash-tab overload: swaps the two mode button backgrounds to mark the chosen mode. It then
    /// fills up to four rows with either extension descriptions or base values, activating used
    /// rows and deactivating the rest. In base mode the "%" suffix for a nonzero a[1] is appended
    /// only while lv is below maxLevel.
    /// </summary>
    void refresh_ui(NetworkFrame.Equip _eq, bool _ad)
    {
        button_go.SetActive(true);
        m_in_ad = _ad;
        if (m_in_ad)
        {
            normal_back.spriteName = "chuanqi_jingyingbutton01";
            ad_back.spriteName = "chuanqi_jingyingbutton02";
        }
        else
        {
            normal_back.spriteName = "chuanqi_jingyingbutton02";
            ad_back.spriteName = "chuanqi_jingyingbutton01";
        }
        if (_ad)
        {
            int i=0;
            foreach (NetworkFrame.BiZhangExt ext in _eq.e.ext)
            {
                if (ext.a[0] <= 0)
                {
                    continue;
                }
                NetworkFrame.BiZhangAttInfo info = GameCore.NewStaticData.Instance.BiZhangAttList[ext.ei];
                if (info.i == 48)
                {
                    wash_line_list[i].info_label.text =  info.d;
                }
                else
                {
                    wash_line_list[i].info_label.text = string.Format(info.d, ext.a[0]);
                }
                wash_line_list[i].set_active(true);

                i++;
                if (i >= 4)
                {
                    break;
                }
            }
            for (int j = i; j < 4; j++)
            {
                wash_line_list[j].set_active(false);
            }
        }
        else
        {
            level_label1.text = NLocalizer.get_single().get_format_info(103, _eq.lv);

            int i=0;
            foreach (NetworkFrame.BiZhangEffectBase baseInfo in _eq.e._base)
            {
                if (baseInfo.a[0] <= 0)
                {
                    continue;
                }
                wash_line_list[i].info_label.text = NLocalizer.get_single().get_info(540 + baseInfo.i) + "+" + Utility.RoundToInt(baseInfo.a[0] + GameCore.NewStaticData.Instance.BiZhangQuality[_eq.data.q].attrGrow * _eq.lv);
                if (_eq.lv < GameCore.NewStaticData.Instance.BiZhangQuality[_eq.data.q].maxLevel)
                {
                    if (baseInfo.a[1] == 0)
                    {
                        wash_line_list[i].info_label.text += string.Empty;
                    }
                    else
                    {
                        wash_line_list[i].info_label.text += "%";
                    }
                }
                wash_line_list[i].set_active(true);

                i++;
                if (i >= 4)
                {
                    break;
                }
            }
            for (int j = i; j < 4; j++)
            {
                wash_line_list[j].set_active(false);
            }
        }

    }


    /// <summary>
    /// Switching mode clears every lock, since locks are tied to row indices and the rows now hold
    /// different attributes; the cost is then recomputed.
    /// </summary>
    void base_b()
    {
        refresh_ui(m_current_ep, false);
        foreach (HubiWashLine line in wash_line_list)
        {
            line.reset_lock();
        }
        refresh_cost();
    }

    void ad_b()
    {
        refresh_ui(m_current_ep, true);
        foreach (HubiWashLine line in wash_line_list)
        {
            line.reset_lock();
        }
        refresh_cost();
    }

    /// <summary>
    /// Toggles one row's lock and reprices, because each lock adds to the cost once free rerolls
    /// are used up.
    /// </summary>
    void lock_b(int i)
    {
        wash_line_list[i].switch_lock();
        refresh_cost();
    }
    
    /// <summary>
    /// Shows the wash help text in a confirm-only dialog.
    /// </summary>
    void info_b()
    {
        UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, NLocalizer.get_single().get_info(9000626), NLocalizer.get_single().get_info(9000627), null, false, true, null, true);
    }

    /// <summary>
    /// Index 0 is strengthen, 1 is wash and 2 is evolve. Only the selected tab's root is active
    /// before its view is drawn, and the wash tab is opened with a forced count fetch.
    /// </summary>
    void OnSelectView(int index)
    {
        Label_TitleC1.enabled = index != 0;
        Label_TitleC2.enabled = index != 1;
        Label_TitleC3.enabled = index != 2;
        Label_Title1.SetActive(index != 0);
        Label_Title2.SetActive(index != 1);
        Label_Title3.SetActive(index != 2);
        Label_Title1_Bold.SetActive(index == 0);
        Label_Title2_Bold.SetActive(index == 1);
        Label_Title3_Bold.SetActive(index == 2);

        rootStrength.SetActive(index == 0);
        rootEvo.SetActive(index == 2);
        rootWash.SetActive(index == 1);
        switch (index)
        {
            case 0:
                OnStrengthView();
                break;
            case 1:
                OnWashView();
                break;
            case 2:
            default:
                OnEvoView(false);
                break;
        }
    }
    #endregion
}
