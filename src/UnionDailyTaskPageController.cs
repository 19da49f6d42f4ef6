/*
 * Row views for the union daily task page. UnionActiveDetailLine and UnionActiveLine each wrap a
 * row GameObject and a UnionTaskData and find their child widgets by path. They show one of three
 * states: NORMAL, FINISH or LIMIT. The expected call order is: construct, set_index to wire the
 * row's click to the UnionDailyTaskPageController singleton with the row index as key, set_info to
 * fill text and reset the state, then set_num to record progress. The rows are ordered with
 * get_sort_value and _compass. check_can tests a jump target against the player's level and VIP
 * rights.
 */
using System;
using System.Linq;
using UnityEngine;
using UIManager;
using GameCore;
using NetworkFrame;
/// <summary>
/// Detail row with its own button; the Fobird label marks the limited state.
/// </summary>
public class UnionActiveDetailLine
{
    int m_index;
    GameObject m_go;
    UnionTaskData m_data;
    GameObject m_button;
    UISprite m_finish_sprite;
    UILabel m_fobird_text;

    public UnionActiveDetailLine(GameObject _go, UnionTaskData _data)
    {
        m_go = _go;
        m_data = _data;
        // FindChild returns null for a missing child, and the GetComponent call then throws, so
        // the prefab must contain every named child.
        m_button = m_go.transform.FindChild("Button").gameObject;
        m_fobird_text = m_go.transform.FindChild("Fobird").GetComponent<UILabel>();
        m_finish_sprite = m_go.transform.FindChild("Finish").GetComponent<UISprite>();

        m_num = m_go.transform.FindChild("Num").GetComponent<UILabel>();
        m_name = m_go.transform.FindChild("Name").GetComponent<UILabel>();
        m_info = m_go.transform.FindChild("Info").GetComponent<UILabel>();
        m_infoDetail = m_go.transform.FindChild("InfoDetail").GetComponent<UILabel>();

    }

    /// <summary>
    /// Three-way comparison on get_sort_value for use as a sort comparison; for example, 3 against
    /// 502 returns -1.
    /// </summary>
    public static int _compass(UnionActiveLine _l, UnionActiveLine _r)
    {
        if (_l.get_sort_value() > _r.get_sort_value())
        {
            return 1;
        }
        if (_l.get_sort_value() < _r.get_sort_value())
        {
            return -1;
        }
        return 0;
    }

    public void set_index(int _index)
    {
        m_index = _index;
        UIButtonKeyMessage _message = m_go.transform.FindChild("Button").GetComponent<UIButtonKeyMessage>();
        _message.target = UnionDailyTaskPageController.get_single().gameObject;
        _message.functionName = "active_click";
        // The key carries the row index, so active_click can tell which row was pressed.
        _message.key = _index;

    }
    public GameObject get_go()
    {
        return m_go;
    }

    /// <summary>
    /// The lookup key is _t1 * 100 + _t2, so (5, 3) becomes 503. With no entry, or a right of
    /// another kind, the result is true. IsLevel compares the level, IsVipLevel compares VIP, and
    /// IsLevelAndVip needs both. int.Parse throws if access is not numeric.
    /// </summary>
    public static bool check_can(int _t1, int _t2)
    {
        if (GameCore.NewStaticData.Instance.HowToJumpToList.ContainsKey(_t1 * 100 + _t2))
        {
            int _access = 0;

            _access = int.Parse(GameCore.MyExtensions.GetElement<int, HowToJumpToData>(GameCore.NewStaticData.Instance.HowToJumpToList, _t1 * 100 + _t2).access);
            if (RightsMgr.GetRight(_access).IsLevel)
            {
                if (GameInfo.Bank.lv >= RightsMgr.GetRight(_access).lv)
                {
                    return true;
                }
                return false;
            }
            else if (RightsMgr.GetRight(_access).IsVipLevel)
            {
                if (GameInfo.Bank.vip >= RightsMgr.GetRight(_access).vip)
                {
                    return true;
                }
                return false;
            }
            else if (RightsMgr.GetRight(_access).IsLevelAndVip)
            {
                if (GameInfo.Bank.vip >= RightsMgr.GetRight(_access).vip &&
                    GameInfo.Bank.lv >= RightsMgr.GetRight(_access).lv)
                {
                    return true;
                }
                return false;
            }
        }
        return true;
    }

    UILabel m_name;

    UILabel m_info;
    UILabel m_infoDetail;
    UILabel m_num;

    int m_finish_num;
    public void set_info()
    {
        m_name.text = m_data.n;
        m_info.text = m_data.n;
        // d is a format string that receives the target count c as {0} and the current progress as
        // {1}.
        m_infoDetail.text = string.Format(m_data.d, m_data.c, m_finish_num);
        // Uses the first entries of p and u, so both lists need at least one element.
        m_num.text = string.Format(NLocalizer.get_single().get_info(9010141),
                                      NewStaticData.Instance.GetName(m_data.p[0].i),
                                      m_data.p[0].a,
                                      NewStaticData.Instance.GetName(m_data.u[0].i),
                                      m_data.u[0].a);
        // set_info resets the state to NORMAL, after which switch_state may move it to FINISH from
        // the current progress.
        m_state = State.NORMAL;
        switch_state();
    }

    
    public void click()
    {
        if (m_state == State.NORMAL)
        {

        }
    }


    enum State
    {
        NORMAL,
        FINISH,
        LIMIT,
    }
    void switch_state()
    {
        // switch_state only ever moves the state to FINISH. A lower count passed later does not
        // return the row to NORMAL; only set_info resets it.
        if (m_finish_num >= m_data.c)
        {
            m_state = State.FINISH;
        }

        switch (m_state)
        {
            case State.NORMAL:

                m_button.SetActive(true);

                m_finish_sprite.enabled = m_fobird_text.enabled = false;
                break;
            case State.FINISH:

                m_button.SetActive(false);
                m_finish_sprite.enabled = true;
                m_fobird_text.enabled = false;
                break;
            case State.LIMIT:
                m_button.SetActive(false);
                m_fobird_text.enabled = true;
                m_finish_sprite.enabled = false;
                break;
        }
    }

    State m_state;
    /// <summary>
    /// Sort order in this class: NORMAL rows first, then LIMIT (+500), then FINISH (+1000). For
    /// example, a finished row with index 2 sorts as 1002. Groups stay separate while indices stay
    /// below 500.
    /// </summary>
    public int get_sort_value()
    {
        if (m_state == State.FINISH)
        {
            return m_index + 1000;
        }
        if (m_state == State.LIMIT)
        {
            return m_index + 500;
        }
        return m_index;
    }
    public int get_id()
    {
        return m_data.id;
    }
    
    
    public void set_num(int _num)
    {
        // Progress is capped at the target; 7 with c = 5 stores 5.
        m_finish_num = Mathf.Min(_num, m_data.c);
        m_infoDetail.text = string.Format(m_data.d, m_data.c, m_finish_num);
        switch_state();
    }

}

public class UnionActiveLine
{
    /// <summary>
    /// START is an alias with the same value as NORMAL.
    /// </summary>
    public enum State
    {
        NORMAL,
        FINISH,
        LIMIT,
        START = NORMAL,
    }
    int m_index;
    GameObject m_go;
    UnionTaskData m_data;
    UISprite m_finish_sprite;
    UISprite m_bg;
    UILabel m_fobird_text;
    GameObject m_forbid_object;
    public UnionActiveLine(GameObject _go, UnionTaskData _data)
    {
        m_go = _go;
        m_data = _data;
        // Fobird sits under LimitMask, and the LIMIT state shows both of them together.
        m_fobird_text = m_go.transform.FindChild("LimitMask/Fobird").GetComponent<UILabel>();
        m_finish_sprite = m_go.transform.FindChild("Finish").GetComponent<UISprite>();
        m_num = m_go.transform.FindChild("Num").GetComponent<UILabel>();
        m_name = m_go.transform.FindChild("Name").GetComponent<UILabel>();
        m_forbid_object = m_go.transform.FindChild("LimitMask").gameObject;
        m_bg = m_go.transform.FindChild("Back").GetComponent<UISprite>();
    }

    public static int _compass(UnionActiveLine _l, UnionActiveLine _r)
    {
        if (_l.get_sort_value() > _r.get_sort_value())
        {
            return 1;
        }
        if (_l.get_sort_value() < _r.get_sort_value())
        {
            return -1;
        }
        return 0;
    }

    public void set_index(int _index)
    {
        m_index = _index;
        // The click component sits on the row root and calls select_click with the row index.
        UIButtonKeyMessage _message = m_go.GetComponent<UIButtonKeyMessage>();
        _message.target = UnionDailyTaskPageController.get_single().gameObject;
        _message.functionName = "select_click";
        _message.key = _index;

    }

    public GameObject get_go()
    {
        return m_go;
    }

    public static bool check_can(int _t1, int _t2)
    {
        if (GameCore.NewStaticData.Instance.HowToJumpToList.ContainsKey(_t1 * 100 + _t2))
        {
            int _access = 0;

            _access = int.Parse(GameCore.MyExtensions.GetElement<int, HowToJumpToData>(GameCore.NewStaticData.Instance.HowToJumpToList, _t1 * 100 + _t2).access);
            if (RightsMgr.GetRight(_access).IsLevel)
            {
                if (GameInfo.Bank.lv >= RightsMgr.GetRight(_access).lv)
                {
                    return true;
                }
                return false;
            }
            else if (RightsMgr.GetRight(_access).IsVipLevel)
            {
                if (GameInfo.Bank.vip >= RightsMgr.GetRight(_access).vip)
                {
                    return true;
                }
                return false;
            }
            else if (RightsMgr.GetRight(_access).IsLevelAndVip)
            {
                if (GameInfo.Bank.vip >= RightsMgr.GetRight(_access).vip &&
                    GameInfo.Bank.lv >= RightsMgr.GetRight(_access).lv)
                {
                    return true;
                }
                return false;
            }
        }
        return true;
    }

    UILabel m_name;

    UILabel m_num;

    int m_finish_num;


    public void set_info()
    {
        m_name.text = m_data.n;
        // Shows the amount of the first p entry.
        m_num.text = m_data.p[0].a.ToString();
        m_state = State.NORMAL;
        switch_state();
    }

    public void click()
    {
        // NORMAL and FINISH rows both navigate and LIMIT rows ignore the click. The daily task
        // page is cached first so it can be returned to, then FastGoTo opens typeID with targetID
        // as text.
        if (m_state == State.NORMAL || m_state == State.FINISH)
        {
            Single<UIHelper>.Instance.SaveCachePageParams(new UIManager.BaseUiParams(UIManager.UIType.UI_PAGE, "UnionDailyTaskPage"), null);
            PageMgr.FastGoTo(m_data.typeID, m_data.targetID.ToString());
        }
    }

    void switch_state()
    {
        if (m_finish_num >= m_data.c)
        {
            m_state = State.FINISH;
        }

        switch (m_state)
        {
            case State.NORMAL:
                m_finish_sprite.enabled = m_fobird_text.enabled = false;
                m_forbid_object.SetActive(false);
                break;
            case State.FINISH:
                m_finish_sprite.enabled = true;
                m_fobird_text.enabled = false;
                m_forbid_object.SetActive(false);
                break;
            case State.LIMIT:
                m_fobird_text.enabled = true;
                m_forbid_object.SetActive(true);
                m_finish_sprite.enabled = false;
                break;
        }
    }

    State m_state;
    /// <summary>
    /// The order here differs from the detail row: NORMAL first, then FINISH (+500), then LIMIT
    /// (+1000).
    /// </summary>
    public int get_sort_value()
    {
        if (m_state == State.FINISH)
        {
            return m_index + 500;
        }
        if (m_state == State.LIMIT)
        {
            return m_index + 1000;
        }
        return m_index;
    }
    public NetworkFrame.UnionTaskData get_data()
    {
        return m_data;
    }
    public int get_id()
    {
        return m_data.id;
    }
    public int get_finish_num()
    {
        return m_finish_num;
    }

    public void set_num(int _num)
    {
        // Unlike the detail row, this updates no text; only the state may change.
        m_finish_num = Mathf.Min(_num, m_data.c);
        switch_state();
    }

    public State get_state()
    {
        return m_state;
    }

	public UISprite BgSprite {
		get {
			return m_bg;
		}
	}
	
	/// <summary>
	/// Checkerboard over a three-column grid. For example, index 4 is row 1, column 1, an odd row
	/// and odd column, so its background shows. Selection switches the sprite to "selectingSMALL",
	/// forces the background on and lifts it to y = 3. y is reset to 0 first so that deselecting
	/// restores it.
	/// </summary>
	public void isSelected(bool visible, int index)
	{
		// For non-negative indices, flooring index / 3f equals integer division.
		int row = Mathf.FloorToInt(index / 3f);
		int col = index % 3;
		if(row % 2 == 0)
		{
			m_bg.enabled = col %2 == 0;	
		}
		else
		{
			m_bg.enabled = col % 2 == 1;	
		}
		m_bg.spriteName = visible ? "selectingSMALL" : "common_selectblock_ninegride";
		m_bg.transform.localPosition = new Vector3(m_bg.transform.localPosition.x, 0, m_bg.transform.localPosition.z);
		if(visible)
		{
			m_bg.enabled = true;
			m_bg.transform.localPosition = new Vector3(m_bg.transform.localPosition.x, 3, m_bg.transform.localPosition.z);	
		}
	}
}
