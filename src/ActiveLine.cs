/*
 * Shows one daily activity as a compact tile with the same NORMAL, LIMIT and FINISH rules as
 * ActiveDetailLine, plus a LimitMask overlay and a selection highlight. set_info chooses NORMAL or
 * LIMIT from the right tied to the jump entry at key p[3]*100+p[4]. set_num clamps progress, and
 * switch_state promotes the tile to FINISH at the target count p[1]. Tile clicks go to
 * ActivePageController's "select_click" with the tile's index. click() then jumps from both NORMAL
 * and FINISH tiles, with special handling for some jump targets. Sorting puts NORMAL first, FINISH
 * second and LIMIT last.
 */
using System;
using UnityEngine;
using GameCore;
using NetworkFrame;



public class ActiveLine 
{
    /// <summary>
    /// 活动状态分类
    /// </summary>
    public enum State
    {
        NORMAL,
        FINISH,
        LIMIT
    }
    int m_index;
    /// <summary>
    /// this go universal name
    /// </summary>
    GameObject m_go;
    DailyActivity m_data;
    UISprite  m_finish_sprite;
    UISprite m_bg;
    UILabel  m_fobird_text;
    GameObject m_forbid_object;
    private State m_state;
    UILabel  m_name;
    UILabel  m_num;
    int      m_finish_num;
    public ActiveLine(GameObject _go, NetworkFrame.DailyActivity _data)
    {
        m_go = _go;
        m_data = _data;
        // The forbid label sits under LimitMask, so switch_state toggles both the label and the
        // mask object.
        m_fobird_text = m_go.transform.FindChild("LimitMask/Fobird").GetComponent<UILabel>();
        m_finish_sprite = m_go.transform.FindChild("Finish").GetComponent<UISprite>();
        m_num = m_go.transform.FindChild("Num").GetComponent<UILabel>();
        m_name = m_go.transform.FindChild("Name").GetComponent<UILabel>();
        m_forbid_object = m_go.transform.FindChild("LimitMask").gameObject;
        m_bg = m_go.transform.FindChild("Back").GetComponent<UISprite>();
    }
    /// <summary>
    /// 格式排序
    /// </summary>
    /// <param name="_l"></param>
    /// <param name="_r"></param>
    /// <returns></returns>
    public static int _compass(ActiveLine _l, ActiveLine _r)
    {
        if (_l.get_sort_value() > _r.get_sort_value()) { return 1; }
        else if (_l.get_sort_value() < _r.get_sort_value()) { return -1; }
        return 0;
    }

    public void set_index(int _index)
    {
        m_index = _index;
        // The message component is read from the tile root rather than from a button child, so the
        // whole tile is the click area.
        UIButtonKeyMessage _ButtomKeyMessage = m_go.GetComponent<UIButtonKeyMessage>();
        _ButtomKeyMessage.target = ActivePageController.get_single().gameObject;
        _ButtomKeyMessage.functionName = "select_click";
        _ButtomKeyMessage.key = _index;
    }

    public GameObject get_go() { return m_go; }

	/// <summary>
	/// 判定是否达到跳转限制条件
	/// </summary>
	/// <param name="_t1"></param>
	/// <param name="_t2"></param>
	/// <returns></returns>
	public static bool check_can(int _t1, int _t2)
	{
		if (NewStaticData.Instance.HowToJumpToList.ContainsKey(_t1 * 100 + _t2))
		{
			int _check = 0;
			_check = int.Parse(NewStaticData.Instance.HowToJumpToList.GetElement(_t1 * 100 + _t2).access);
			if (RightsMgr.GetRight(_check).IsLevel)
			{
				if (GameInfo.Bank.lv >= RightsMgr.GetRight(_check).lv)
				{
					return true;
				}
				else
				{ 
					return false;
				}
			}
			else if (RightsMgr.GetRight(_check).IsVipLevel)
			{
				if (GameInfo.Bank.vip >= RightsMgr.GetRight(_check).vip)
				{
					return true;
				}
				else
				{ 
					return false; 
				}
			}
			else if (RightsMgr.GetRight(_check).IsLevelAndVip)
			{ 
				if (GameInfo.Bank.vip >= RightsMgr.GetRight(_check).vip && GameInfo.Bank.lv >= RightsMgr.GetRight(_check).lv)
				{ 
					return true; 
				}
				else
				{ 
					return false;
				}
			}
		}
		return true;
	}

    public void set_info()
    {
        m_name.text = m_data.n;
        // Shows p[2] as a bare number, with no "x " prefix.
        m_num.text = m_data.p[2].ToString();
        if (NewStaticData.Instance.HowToJumpToList.ContainsKey(m_data.p[3] * 100 + m_data.p[4]))
        {
            int _check = 0;
			_check = int.Parse(NewStaticData.Instance.HowToJumpToList.GetElement(m_data.p[3] * 100 + m_data.p[4]).access);
			if (RightsMgr.GetRight(_check).IsLevel)
			{
				if (GameInfo.Bank.lv >= RightsMgr.GetRight(_check).lv)
				{
					m_state = State.NORMAL;
				}
				else
				{
					m_fobird_text.text = RightsMgr.GetRight(_check).msg;
					m_state = State.LIMIT;
				}
			}
			else if (RightsMgr.GetRight(_check).IsVipLevel)
			{
				if (GameInfo.Bank.vip >= RightsMgr.GetRight(_check).vip)
				{
					m_state = State.NORMAL;
				}
				else
				{
					m_fobird_text.text = RightsMgr.GetRight(_check).msg;
					m_state = State.LIMIT;
				}
			}
			else if (RightsMgr.GetRight(_check).IsLevelAndVip)
			{
				if (GameInfo.Bank.vip >= RightsMgr.GetRight(_check).vip && GameInfo.Bank.lv >= RightsMgr.GetRight(_check).lv)
				{
					m_state = State.NORMAL;
				}
				else
				{
					m_fobird_text.text = RightsMgr.GetRight(_check).msg;
					m_state = State.LIMIT;
				}
			}
        }
        switch_state();
    }

    /// <summary>
    /// LIMIT tiles do nothing. The pair p[3] = 1011 and p[4] = 12 opens SupplyControl with
    /// parameter 3 and does not call FastGoTo. When p[3] is 1001 or 1111, ActivePage is saved as
    /// the cached page parameters before the jump.
    /// </summary>
    public void click()
    {
        if (m_state == State.NORMAL || m_state == State.FINISH)
        {
            if (NewStaticData.Instance.HowToJumpToList.ContainsKey(m_data.p[3] * 100 + m_data.p[4]))
            {
                if (m_data.p[3] == 1011 && m_data.p[4] == 12)
                {
                    Single<UIManager.UIHelper>.Instance.CurPagePrams = new UIManager.SupplyParams(UIManager.UIType.UI_CONRTOL, "SupplyControl", 3);
                    UIManager.UIHandler.Instance.ShowControl("SupplyControl");
                }
                else
                {
                    if (m_data.p[3] == 1001 || m_data.p[3] == 1111)
                    {
                        Single<UIManager.UIHelper>.Instance.SaveCachePageParams(new UIManager.BaseUiParams(UIManager.UIType.UI_PAGE, "ActivePage"), null);
                    }
                    PageMgr.FastGoTo(m_data.p[3], m_data.p[4].ToString());
                }
            }
        }
    }

    /// <summary>
    /// Reaching the target overrides LIMIT. A FINISH tile that drops below the target becomes
    /// NORMAL.
    /// </summary>
    private void switch_state()
    {
        if (m_finish_num >= m_data.p[1])
        { m_state = State.FINISH; }
        else if (m_state == State.FINISH)
        { m_state = State.NORMAL; }

        switch (m_state)
        {
            case State.NORMAL:
                m_finish_sprite.enabled =m_fobird_text.enabled = false;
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
    /// <summary>
    /// The order is the reverse of ActiveDetailLine's. At index 4 the value is 4 when NORMAL, 504
    /// when FINISH and 1004 when LIMIT.
    /// </summary>
    public int get_sort_value()
    {
        if (m_state == State.FINISH)
        {
            return m_index + 500;
        }
        else if (m_state == State.LIMIT)
        {
            return m_index + 1000;
        }
        return m_index;
    }
    public NetworkFrame.DailyActivity get_data()
    {
        return m_data;
    }
    public int get_id() { return m_data.id; }
    public int get_finish_num() { return m_finish_num; }
    /// <summary>
    /// Clamps progress to p[1] without updating any text. Only the state and visuals change.
    /// </summary>
    public void set_num(int _num)
    {
        m_finish_num = Mathf.Min(_num, m_data.p[1]);
        switch_state();
    }
    public State get_state() { return m_state; }

    public UISprite BgSprite { get { return m_bg; } }
    /// <summary>
    /// Lays a checkerboard over a 3-column grid. Row = index/3 and column = index%3. Even rows show
    /// the background in columns 0 and 2, and odd rows show it in column 1. Index 4 (row 1, column
    /// 1) is shown, and index 5 (row 1, column 2) is hidden. A selected tile always shows the
    /// "selectingSMALL" sprite at y 3. Otherwise the sprite is reset to y 0.
    /// </summary>
    public void isSelected(bool visible, int index)
    {

        int _row = Mathf.FloorToInt(index / 3f);
        int _col = index % 3;
        if (_row % 2 == 0)
        {
            m_bg.enabled = _col % 2 == 0;
        }
        else
        {
            m_bg.enabled = _col % 2 == 1;
        }
        m_bg.spriteName = !visible ? "common_selectblock_ninegride" : "selectingSMALL";
        m_bg.transform.localPosition = new Vector3(m_bg.transform.localPosition.x, 0, m_bg.transform.localPosition.z);
        if (visible)
        {
            m_bg.enabled = true;
            m_bg.transform.localPosition = new Vector3(m_bg.transform.localPosition.x, 3, m_bg.transform.localPosition.z);
         }
    }
}
