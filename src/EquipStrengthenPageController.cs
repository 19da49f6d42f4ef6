using UnityEngine;
using NetworkFrame;
using UIManager;

/// <summary>
/// Strengthen page of an ordinary equipment piece (hubi gear has its own page). It shows the piece
/// it was given; closing it goes back to the page it came from, as the hubi page does.
/// </summary>
public class EquipStrengthenPageController : Page
{
    public UILabel NameLabel;
    public UILabel LevelLabel;

    Equip m_equip = null;
    int now_state = 0;

    /// <summary>
    /// _state is the line-up state of the caller, handed back to the line-up page on close.
    /// </summary>
    public void SetInfo(Equip _equip, int _state = 0)
    {
        m_equip = _equip;
        now_state = _state;
        refresh();
    }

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
        if (LevelLabel != null)
        {
            LevelLabel.text = m_equip.lv.ToString();
        }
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
