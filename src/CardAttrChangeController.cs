using System.Collections.Generic;
using UnityEngine;
using GameCore;
using NetworkFrame;

/// <summary>
/// Pop-up ("CardAttrChangeControl") that lists a card's stats before and after a training level-up
/// or a star upgrade, with the gain of each in green. The stat names are fixed in the prefab; the
/// value labels follow the stat order of Card.get_all_att_new.
/// </summary>
public class CardAttrChangeController : MonoBehaviour
{
    public enum CardAttrChangeType
    {
        LEVEL_UP,
        STAR_UP,
    }

    public GameObject LevelUpTitle;
    public GameObject StarUpTitle;
    public UILabel NameLabel;
    public UILabel FromLabel;
    public UILabel ToLabel;
    public List<UILabel> BeforeList = new List<UILabel>();
    public List<UILabel> AfterList = new List<UILabel>();

    CardAttrChangeType m_type;
    int m_from;
    int m_to;
    Card m_card;
    List<double> m_before;
    List<double> m_after;

    /// <summary>
    /// _value is the new level (LEVEL_UP) or the new star count (STAR_UP); the old one is taken as
    /// one less.
    /// </summary>
    public void SetInfo(CardAttrChangeType _type, int _value, Card _card, List<double> _before, List<double> _after)
    {
        set_info(_type, _value - 1, _value, _card, _before, _after);
    }

    /// <summary>
    /// A level-up by several levels at once, from _from_level to _to_level.
    /// </summary>
    public void SetInfo(int _from_level, int _to_level, Card _card, List<double> _before, List<double> _after)
    {
        set_info(CardAttrChangeType.LEVEL_UP, _from_level, _to_level, _card, _before, _after);
    }

    void set_info(CardAttrChangeType _type, int _from, int _to, Card _card, List<double> _before, List<double> _after)
    {
        m_type = _type;
        m_from = _from;
        m_to = _to;
        m_card = _card;
        m_before = _before ?? new List<double>();
        m_after = _after ?? new List<double>();
    }

    public void Show()
    {
        gameObject.SetActive(true);

        if (NameLabel != null && m_card != null && m_card.card != null)
        {
            NameLabel.text = m_card.card.n;
        }
        if (LevelUpTitle != null)
        {
            LevelUpTitle.SetActive(m_type == CardAttrChangeType.LEVEL_UP);
        }
        if (StarUpTitle != null)
        {
            StarUpTitle.SetActive(m_type == CardAttrChangeType.STAR_UP);
        }
        if (FromLabel != null)
        {
            FromLabel.text = m_from.ToString();
        }
        if (ToLabel != null)
        {
            ToLabel.text = Utility.GreenColor(m_to.ToString());
        }

        for (int i = 0; i < BeforeList.Count; i++)
        {
            BeforeList[i].text = i < m_before.Count ? Utility.RoundToInt(m_before[i]).ToString() : string.Empty;
        }
        for (int i = 0; i < AfterList.Count; i++)
        {
            if (i >= m_after.Count)
            {
                AfterList[i].text = string.Empty;
                continue;
            }
            int after = Utility.RoundToInt(m_after[i]);
            int gain = i < m_before.Count ? after - Utility.RoundToInt(m_before[i]) : 0;
            AfterList[i].text = gain > 0
                ? after.ToString() + Utility.GreenColor("(+" + gain + ")")
                : after.ToString();
        }
    }

    void OnClose()
    {
        UIManager.UIHandler.Instance.HideControl("CardAttrChangeControl");
    }
}
