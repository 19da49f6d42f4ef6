using System.Collections.Generic;
using UnityEngine;
using NetworkFrame;
using GameCore;
using UIManager;
using meltania;

/// <summary>
/// Data and logic of the awaken page: the main card being awakened, the catalyst cards (same-name
/// copies) and experience cards picked in the card list, the catalysts already used and the
/// experience gathered so far, and the evolve request with its effect.
/// The home panel (Offset/Home of the page) carries the main card as child "Main" (a CardShower)
/// and the two catalyst slots as "Data1" and "Data2" (AwakeDatar).
/// </summary>
public class AwakeSys
{
    GameObject m_root;
    CardShower m_main = null;
    AwakeDatar m_data1 = null;
    AwakeDatar m_data2 = null;
    AwakeEffecter m_effecter = null;

    Card m_raw_card = null;
    List<Card> m_cata_cards = new List<Card>();
    List<Card> m_xp_cards = new List<Card>();

    /// <summary>
    /// Catalysts already handed to the server for the current step.
    /// </summary>
    public int UsedCataCardNum = 0;

    /// <summary>
    /// Experience gathered toward the current step.
    /// </summary>
    public int EvolCardCurXp = 0;

    public AwakeSys(GameObject _root)
    {
        m_root = _root;
        Transform main = m_root.transform.FindChild("Main");
        Transform data1 = m_root.transform.FindChild("Data1");
        Transform data2 = m_root.transform.FindChild("Data2");
        if (main != null)
        {
            m_main = main.GetComponent<CardShower>();
        }
        if (data1 != null)
        {
            m_data1 = data1.GetComponent<AwakeDatar>();
        }
        if (data2 != null)
        {
            m_data2 = data2.GetComponent<AwakeDatar>();
        }
        if (m_main != null && m_data1 != null && m_data2 != null)
        {
            m_effecter = new AwakeEffecter(m_main, m_data1, m_data2);
        }
    }

    /// <summary>
    /// Experience the current step needs; 0 with no main card or once fully awakened.
    /// </summary>
    public int EvolCardAllXp
    {
        get { return m_raw_card != null ? GameInfo.GetEvolNeededExp(m_raw_card) : 0; }
    }

    /// <summary>
    /// Lowest quality an experience card may have for the current step.
    /// </summary>
    public int MinQuality
    {
        get { return m_raw_card != null ? GameInfo.GetEvolMinQuality(m_raw_card) : 0; }
    }

    /// <summary>
    /// Catalysts the current step takes in all; no more can be added once UsedCataCardNum reaches
    /// it. Without a main card it is the number of catalyst slots.
    /// </summary>
    public int mc_data_max
    {
        get { return m_raw_card != null ? GameInfo.GetEvolCaNeed(m_raw_card) : AwakeMemberListSys.mc_data_max; }
    }

    public Card get_raw_card()
    {
        return m_raw_card;
    }

    /// <summary>
    /// Sets the main card (null for none) with the catalysts and experience it already has, and
    /// drops any picks of the card list.
    /// </summary>
    public void set_awake_player(Card _card, int _cata_num, int _cur_xp)
    {
        m_raw_card = _card;
        UsedCataCardNum = _card != null ? _cata_num : 0;
        EvolCardCurXp = _card != null ? _cur_xp : 0;
        m_cata_cards.Clear();
        m_xp_cards.Clear();
        refresh();
    }

    public bool is_main_card(Card _card)
    {
        return _card != null && m_raw_card != null && _card._id == m_raw_card._id;
    }

    public bool is_cata_card(Card _card)
    {
        return index_of(m_cata_cards, _card) >= 0;
    }

    public bool is_xp_card(Card _card)
    {
        return index_of(m_xp_cards, _card) >= 0;
    }

    public void push_cata_card(Card _card)
    {
        if (_card != null && !is_cata_card(_card))
        {
            m_cata_cards.Add(_card);
        }
    }

    public void remove_cata_card(Card _card)
    {
        int index = index_of(m_cata_cards, _card);
        if (index >= 0)
        {
            m_cata_cards.RemoveAt(index);
        }
    }

    public void push_xp_card(Card _card)
    {
        if (_card != null && !is_xp_card(_card))
        {
            m_xp_cards.Add(_card);
        }
    }

    public void remove_xp_card(Card _card)
    {
        int index = index_of(m_xp_cards, _card);
        if (index >= 0)
        {
            m_xp_cards.RemoveAt(index);
        }
    }

    /// <summary>
    /// Catalysts picked in the list and not yet sent.
    /// </summary>
    public int get_cata_card_tmp_count()
    {
        return m_cata_cards.Count;
    }

    public void clear_all_cata_card()
    {
        m_cata_cards.Clear();
    }

    public void clear_all_xp_card()
    {
        m_xp_cards.Clear();
    }

    /// <summary>
    /// The server took the picked catalysts: they leave the card store and count as used.
    /// </summary>
    public void consume_all_cata_card()
    {
        foreach (Card card in m_cata_cards)
        {
            GameInfo.RemoveCard(card._id);
        }
        UsedCataCardNum += m_cata_cards.Count;
    }

    /// <summary>
    /// Card ids joined by "-", the form the awaken commands take (e.g. "12-40").
    /// </summary>
    public string get_cata_card_ids_to_string()
    {
        return ids_to_string(m_cata_cards);
    }

    public string get_xp_card_ids_to_string()
    {
        return ids_to_string(m_xp_cards);
    }

    /// <summary>
    /// Clears what the last awakening left: the picks and the progress toward the step.
    /// </summary>
    public void clear_data()
    {
        m_cata_cards.Clear();
        m_xp_cards.Clear();
        UsedCataCardNum = 0;
        EvolCardCurXp = 0;
    }

    /// <summary>
    /// Shows or hides the panel's widgets (buttons, labels) while the awaken effect plays; the
    /// cards and effect objects ("Main", "Data*", "Fx*") stay, since the effect moves them.
    /// </summary>
    public void set_awake_show(bool _show)
    {
        foreach (Transform child in m_root.transform)
        {
            string name = child.name;
            if (name == "Main" || name.StartsWith("Data") || name.StartsWith("Fx"))
            {
                continue;
            }
            child.gameObject.SetActive(_show);
        }
    }

    /// <summary>
    /// Only shows or hides the view: the page enables it before the slots' own Awake has run, and
    /// set_awake_player fills them.
    /// </summary>
    public void switch_active(bool _active)
    {
        m_root.SetActive(_active);
    }

    /// <summary>
    /// Asks the server to awaken the main card once it has all its catalysts; the effect then
    /// plays the result.
    /// </summary>
    public void play_evolve()
    {
        if (m_raw_card == null)
        {
            return;
        }
        if (!GameInfo.CanEvolve(m_raw_card))
        {
            UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, null, NLocalizer.get_single().get_info(164));
            return;
        }
        if (UsedCataCardNum < GameInfo.GetEvolCaNeed(m_raw_card))
        {
            return;
        }
        NetworkArgument arg = new NetworkArgument();
        arg.AddParam("uid", GameInfo.mUserID.ToString());
        arg.AddParam("ucid", m_raw_card._id.ToString());
        NetworkHandler.Instance.Request(153104u, arg, evolve_del, error_del);
    }

    void evolve_del(uint msgId, object msg)
    {
        EvolSetXpCardResult result = msg as EvolSetXpCardResult;
        Card new_card = result != null ? result.data : null;
        if (new_card != null)
        {
            GameInfo.UpdateCard(new_card);
        }
        if (m_effecter != null)
        {
            m_effecter.play(new_card);
        }
        else
        {
            // Without the effect panel the page goes straight to the end of the effect.
            clear_data();
            AwakePageController.get_single().play_evolve_finish();
        }
    }

    void error_del(uint msgId, object err)
    {
        ErrMessage error = err as ErrMessage;
        if (error != null)
        {
            UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, null, error.msg);
        }
    }

    public void update()
    {
        if (m_effecter != null)
        {
            m_effecter.update();
        }
    }

    /// <summary>
    /// The main card shows in the middle; each slot holds one used catalyst (a copy of the main
    /// card) or stays empty.
    /// </summary>
    void refresh()
    {
        if (m_main != null)
        {
            m_main.set_info(m_raw_card);
        }
        refresh_slot(m_data1, 0);
        refresh_slot(m_data2, 1);
    }

    void refresh_slot(AwakeDatar _slot, int _index)
    {
        if (_slot == null)
        {
            return;
        }
        if (m_raw_card != null && _index < UsedCataCardNum)
        {
            _slot.set_info(m_raw_card);
        }
        else
        {
            _slot.clear();
        }
    }

    static int index_of(List<Card> _list, Card _card)
    {
        if (_card == null)
        {
            return -1;
        }
        for (int i = 0; i < _list.Count; i++)
        {
            if (_list[i]._id == _card._id)
            {
                return i;
            }
        }
        return -1;
    }

    static string ids_to_string(List<Card> _list)
    {
        string ids = string.Empty;
        foreach (Card card in _list)
        {
            if (ids.Length > 0)
            {
                ids += "-";
            }
            ids += card._id.ToString();
        }
        return ids;
    }
}
