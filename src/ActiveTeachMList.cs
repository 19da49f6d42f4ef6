using UnityEngine;
using GameCore;
using UIManager;
using meltania;

/// <summary>
/// Card picker of the master-teach page. A card can be chosen while its quality still has teach
/// gain left (limit[q - 1] - qla > 0); choosing one hands it to ActiveTeachController and returns
/// to the tier view. Row clicks reach ActiveTeachController.mclick, which forwards them here.
/// </summary>
public class ActiveTeachMList : IMemberList
{
    public ActiveTeachMList(GameObject _root)
        : base(_root)
    {
        m_parent = ActiveTeachController.get_single().gameObject;
        m_pref = ActiveTeachController.get_single().TrainHeadPref;
    }

    /// <summary>
    /// Gain still open to the card, as ActiveTeachController counts it; 0 without teach data.
    /// </summary>
    int get_left(NetworkFrame.Card _card)
    {
        NetworkFrame.MsgMasterTeach _info = ActiveTeachController.get_single().m_teach_info;
        if (_info == null || _info.limit == null)
        {
            return 0;
        }
        int q = _card.card.q - 1;
        if (q < 0 || q >= _info.limit.Count)
        {
            return 0;
        }
        return _info.limit[q] - _card.qla;
    }

    public override void item_check(NetworkFrame.Card _card, SelectCardUnit _scu)
    {
        _scu.set_mark(false);
        if (_card == ActiveTeachController.get_single().g_current_op_player)
        {
            _scu.set_current_select();
            _scu.set_can_select(false);
            _scu.set_tip(string.Empty);
        }
        else if (get_left(_card) <= 0)
        {
            _scu.set_can_select(false);
            _scu.set_tip(NLocalizer.get_single().get_info(3000046));
        }
        else
        {
            _scu.set_can_select(true);
            _scu.set_tip(string.Empty);
        }
    }

    /// <summary>
    /// The chosen card first, then cards that can still be taught, each group in the usual card
    /// order.
    /// </summary>
    public override void sort()
    {
        foreach (NetworkFrame.Card _card in m_cards)
        {
            if (_card == ActiveTeachController.get_single().g_current_op_player)
            {
                _card.sort_value = 2;
            }
            else if (get_left(_card) > 0)
            {
                _card.sort_value = 1;
            }
            else
            {
                _card.sort_value = 0;
            }
        }
        m_cards.Sort(GameInfo._compass);
    }

    public override void switch_active(bool _active)
    {
        base.switch_active(_active);
        if (_active)
        {
            reset_pos();
        }
    }

    public override void mclick(int _index)
    {
        base.mclick(_index);
        if (_index < 0 || _index >= m_member_list.Count || !m_member_list[_index].get_can_select())
        {
            return;
        }
        m_current_card = m_member_list[_index];
        ActiveTeachController.get_single().set_player(m_current_card.get_raw_card());
        ActiveTeachController.get_single().back_enter_root();
    }

    public override void info_click(int _index)
    {
        UIHandler.Instance.ShowControl("CardInfoControl", delegate(GameObject control)
        {
            control.GetComponent<CardInfoController>().SetInfo(m_member_list[_index].get_raw_card(), ControlStyle.CS_SCAN);
        });
    }
}
