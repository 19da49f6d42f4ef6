using System.Collections.Generic;
using UnityEngine;
using GameCore;
using NetworkFrame;
using UIManager;

/// <summary>
/// The daily activity page ("ActivePage"): a grid of the day's tasks (ActiveLine tiles made from
/// line_pref, one per row of the daily_activity_list table), the detail of the selected task
/// (ActiveDetailLine on detail_go) and the point chests (ActiveAwarder on award_root). Each start
/// asks the server for the day's progress (active_get_info): the points, the count done of each
/// task and the chests already opened.
/// </summary>
public class ActivePageController : Page
{
    private static ActivePageController instance = null;

    public static ActivePageController get_single()
    {
        if (!instance)
        {
            instance = (ActivePageController)FindObjectOfType(typeof(ActivePageController));
            if (!instance)
            {
                Debug.LogError("There needs to be one active test script on a ActivePageController in your scene.");
            }
        }
        return instance;
    }

    public GameObject offset;
    public GameObject line_pref;
    public UIGrid line_grid;
    public GameObject detail_go;
    public GameObject award_root;
    /// <summary>
    /// The day's activity points.
    /// </summary>
    public UILabel point_label;
    /// <summary>
    /// Points still needed for the next chest (empty once every chest is reached).
    /// </summary>
    public UILabel need_label;
    /// <summary>
    /// Lit while a chest can be opened.
    /// </summary>
    public GameObject award_new;

    public ActiveAwarder Awarder = null;

    List<ActiveLine> m_lines = new List<ActiveLine>();
    ActiveDetailLine m_detail = null;
    MsgActiveInfoRoot m_info = null;
    int m_select = 0;
    bool m_init = false;

    void Awake()
    {
        instance = this;
        if (line_pref != null)
        {
            line_pref.SetActive(false);
        }
        if (offset != null)
        {
            offset.SetActive(false);
        }
    }

    public override void PageStart()
    {
        NetworkArgument _arg = new NetworkArgument();
        _arg.AddParam("uid", GameInfo.mUserID.ToString());
        NetworkHandler.Instance.Request(162000u, _arg, info_del, error_del);
    }

    /// <summary>
    /// Builds the tiles and the chests once, from the static tables.
    /// </summary>
    void init()
    {
        if (m_init)
        {
            return;
        }
        m_init = true;
        DailyActivityList _list = NewStaticData.Instance.DailyActivityList;
        if (_list != null && _list.data != null && line_pref != null && line_grid != null)
        {
            foreach (DailyActivity _data in _list.data)
            {
                GameObject _go = Object.Instantiate(line_pref) as GameObject;
                _go.transform.parent = line_grid.transform;
                _go.transform.localPosition = Vector3.zero;
                _go.transform.localRotation = Quaternion.identity;
                _go.transform.localScale = line_pref.transform.localScale;
                _go.SetActive(true);
                m_lines.Add(new ActiveLine(_go, _data));
            }
        }
        if (award_root != null)
        {
            Awarder = new ActiveAwarder(award_root);
        }
    }

    void info_del(uint msgId, object msg)
    {
        m_info = msg as MsgActiveInfoRoot;
        if (m_info == null || m_info.data == null)
        {
            return;
        }
        if (offset != null)
        {
            offset.SetActive(true);
        }
        init();
        m_select = 0;
        refresh();
    }

    void error_del(uint msgId, object msg)
    {
        ErrMessage _em = msg as ErrMessage;
        UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, null, _em.msg);
    }

    /// <summary>
    /// Applies the server progress: counts to the tiles (then sorted: open, done, locked), the
    /// points to the chests, and the opened chests.
    /// </summary>
    void refresh()
    {
        MsgActiveInfo _data = m_info.data;
        foreach (ActiveLine _line in m_lines)
        {
            _line.set_info();
            int _num = 0;
            if (_data.i != null)
            {
                foreach (MsgActiveLine _l in _data.i)
                {
                    if (_l.i == _line.get_id())
                    {
                        _num = _l.c;
                        break;
                    }
                }
            }
            _line.set_num(_num);
        }
        // The sort value depends on the index, so every tile gets its table position first.
        for (int i = 0; i < m_lines.Count; i++)
        {
            m_lines[i].set_index(i);
        }
        m_lines.Sort(ActiveLine._compass);
        for (int i = 0; i < m_lines.Count; i++)
        {
            m_lines[i].set_index(i);
            m_lines[i].get_go().name = "Line" + i.ToString("D3");
        }
        if (line_grid != null)
        {
            line_grid.sorted = true;
            line_grid.Reposition();
        }

        if (point_label != null)
        {
            point_label.text = _data.c.ToString();
        }
        if (Awarder != null)
        {
            int _need = Awarder.get_need_num(_data.c);
            if (need_label != null)
            {
                need_label.text = _need > 0 ? _need.ToString() : string.Empty;
            }
            Awarder.set_finish(_data.l != null ? _data.l : new List<int>());
        }

        select(m_select);
        checkNew();
    }

    void select(int _index)
    {
        if (_index < 0 || _index >= m_lines.Count)
        {
            if (detail_go != null)
            {
                detail_go.SetActive(false);
            }
            return;
        }
        m_select = _index;
        for (int i = 0; i < m_lines.Count; i++)
        {
            m_lines[i].isSelected(i == _index, i);
        }
        if (detail_go != null)
        {
            detail_go.SetActive(true);
            ActiveLine _line = m_lines[_index];
            m_detail = new ActiveDetailLine(detail_go, _line.get_data());
            m_detail.set_index(_index);
            m_detail.set_info();
            m_detail.set_num(_line.get_finish_num());
        }
    }

    /// <summary>
    /// Lights award_new while a reached chest is still closed.
    /// </summary>
    public void checkNew()
    {
        bool _new = Awarder != null && Awarder.checkNew();
        if (award_new != null)
        {
            award_new.SetActive(_new);
        }
    }

    /// <summary>
    /// Tile button: selects the task; tapping the selected tile again goes to its feature.
    /// </summary>
    void select_click(int _index)
    {
        if (_index == m_select && _index < m_lines.Count)
        {
            m_lines[_index].click();
            return;
        }
        select(_index);
    }

    /// <summary>
    /// The go button of the detail.
    /// </summary>
    void active_click(int _index)
    {
        if (m_detail != null)
        {
            m_detail.click();
        }
    }

    /// <summary>
    /// A chest's open button.
    /// </summary>
    void award_click(int _index)
    {
        if (Awarder != null)
        {
            Awarder.click(_index);
        }
    }
}
