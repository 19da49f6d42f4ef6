using System.Collections.Generic;
using UnityEngine;
using GameCore;
using NetworkFrame;
using UIManager;

/// <summary>
/// Strengthen page of an ordinary equipment piece (hubi gear has its own page). It previews the
/// next level (pre_equip) and strengthens for coins once (play_equip) or automatically
/// (autoplay_equip) up to the table cap qh; closing it goes back to the page it came from, as the
/// hubi page does.
/// </summary>
public class EquipStrengthenPageController : Page
{
    public UILabel NameLabel;
    public UILabel LevelLabel;
    public UILabel MaxLabel;
    public UILabel AttLabel;
    public UILabel CostLabel;
    public UIButton BtnStrengthen;
    public UIButton BtnAuto;

    Equip m_equip = null;
    int now_state = 0;
    int m_cost = 0;

    /// <summary>
    /// _state is the line-up state of the caller, handed back to the line-up page on close.
    /// </summary>
    public void SetInfo(Equip _equip, int _state = 0)
    {
        m_equip = _equip;
        now_state = _state;
        refresh();
    }

    /// <summary>
    /// Below the cap the buttons are enabled and the next level is asked for; at the cap they are
    /// disabled, as DetailInfoController disables its strengthen button.
    /// </summary>
    void refresh()
    {
        if (m_equip == null)
        {
            return;
        }
        if (NameLabel != null)
        {
            NameLabel.text = m_equip.data != null ? m_equip.data.n : string.Empty;
        }
        int max_level = (NewStaticData.Instance.GetData(m_equip.data._id) as CommonEquipData).qh;
        MaxLabel.text = NLocalizer.get_single().get_info(9000619) + ":" + max_level.ToString();
        LevelLabel.text = NLocalizer.get_single().get_format_info(103, m_equip.lv);
        AttLabel.text = base_att(m_equip.lv);
        CostLabel.text = "X0";
        BtnStrengthen.isEnabled = m_equip.lv < max_level;
        BtnAuto.isEnabled = m_equip.lv < max_level;
        if (m_equip.lv < max_level)
        {
            NetworkArgument arg = new NetworkArgument();
            arg.AddParam("uid", GameInfo.mUserID.ToString());
            arg.AddParam("uiid", m_equip._id.ToString());
            NetworkHandler.Instance.Request(10404u, arg, pre_del);
        }
    }

    void pre_del(uint _msgid, object _msg)
    {
        EquipPreData pre = _msg as EquipPreData;
        m_cost = pre.yb;
        LevelLabel.text = NLocalizer.get_single().get_format_info(103, m_equip.lv + " > [ff0000]" + pre.lv + "[-]");
        AttLabel.text = base_att(m_equip.lv) + "\n> [ff0000]" + base_att(pre.lv) + "[-]";
        CostLabel.text = "X" + m_cost.ToString();
    }

    /// <summary>
    /// The base stats at a level, as DetailInfoController shows them: a[0] + i * lv.
    /// </summary>
    string base_att(int _lv)
    {
        string info = string.Empty;
        List<CommonEffect> attList = NewStaticData.Instance.EquipDataList.GetElement(m_equip.data._id).e;
        for (int i = 0; i < 2; i++)
        {
            if (attList[i].a[0] > 0)
            {
                info = info + string.Format(attList[i].n, Utility.RoundToInt(attList[i].a[0] + attList[i].i * _lv)) + "   ";
            }
        }
        return info;
    }

    void OnStrengthen()
    {
        play(10405u);
    }

    void OnAutoStrengthen()
    {
        play(10406u);
    }

    /// <summary>
    /// Both strengthen only when the coins cover the previewed cost of the next level.
    /// </summary>
    void play(uint _msgid)
    {
        if (GameInfo.Bank.yb < m_cost)
        {
            UIHandler.Instance.ShowDialog(DialogStyle.DS_BuyCoinCancel, string.Empty, string.Format(NLocalizer.get_single().get_info(11206), m_cost));
            return;
        }
        NetworkArgument arg = new NetworkArgument();
        arg.AddParam("uid", GameInfo.mUserID.ToString());
        arg.AddParam("uiid", m_equip._id.ToString());
        NetworkHandler.Instance.Request(_msgid, arg, play_del);
    }

    void play_del(uint _msgid, object _msg)
    {
        EquipPlayData data = _msg as EquipPlayData;
        m_equip.lv = data.lv;
        GameInfo.SetBankInfo(data.i1);
        refresh();
    }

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
}
