/*
 * Shows one daily activity as a detailed row: name, a progress line built from the description
 * template, detail text, a count and a jump button. Values in the activity's p array are read by
 * position: p[1] is the target count, p[2] is the number shown after "x ", and p[3] and p[4] form
 * the HowToJumpToList key p[3]*100+p[4]. set_info sets NORMAL or LIMIT from the right that the
 * jump entry requires. set_num clamps progress, and switch_state promotes the row to FINISH once
 * the target is reached. Clicks go to ActivePageController's "active_click" with the row's index,
 * and get_sort_value puts NORMAL rows first, then LIMIT, then FINISH.
 */
using UnityEngine;
using GameCore;
using NetworkFrame;

public class ActiveDetailLine
{
    /// <summary>
    /// 奖励状态分类
    /// </summary>
    private enum State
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
    GameObject m_button;
    UISprite m_finish_sprite;
    UILabel m_fobird_text;

    /// <summary>
    /// Defaults to NORMAL, the first enum value, so a row without a jump entry stays NORMAL unless
    /// its progress reaches the target.
    /// </summary>
    private State m_state;
    UILabel m_name;
    UILabel m_info;
    UILabel m_infoDetail;
    UILabel m_num;
    int m_finish_num;
    public ActiveDetailLine(GameObject _go, NetworkFrame.DailyActivity _data)
    {
        m_go = _go;
        m_data = _data;
        m_button = m_go.transform.FindChild("Button").gameObject;
        m_fobird_text = m_go.transform.FindChild("Fobird").GetComponent<UILabel>();
        m_finish_sprite = m_go.transform.FindChild("Finish").GetComponent<UISprite>();
        m_num = m_go.transform.FindChild("Num").GetComponent<UILabel>();
        m_name = m_go.transform.FindChild("Name").GetComponent<UILabel>();
        m_info = m_go.transform.FindChild("Info").GetComponent<UILabel>();
        m_infoDetail = m_go.transform.FindChild("InfoDetail").GetComponent<UILabel>();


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

    /// <summary>
    /// The index is used both as the button key and as the base of get_sort_value.
    /// </summary>
    public void set_index(int _index)
    {
        m_index = _index;
        UIButtonKeyMessage _ButtomKeyMessage = m_go.transform.FindChild("Button").GetComponent<UIButtonKeyMessage>();
        _ButtomKeyMessage.target = ActivePageController.get_single().gameObject;
        _ButtomKeyMessage.functionName = "active_click";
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
        // The {0} in template d becomes "done/target": 3 done out of 5 gives "3/5". Before any
        // set_num call, the done count is 0.
        m_info.text = (string.Format(m_data.d,((m_finish_num).ToString() + "/" + m_data.p[1])));
        m_infoDetail.text = m_data.e;
        m_num.text = "x " + m_data.p[2];
        // Runs the same rights check as check_can, but records the result as the state and copies
        // the right's msg into the forbid label when the row is limited.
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
    /// Only a NORMAL row jumps. In the LIMIT and FINISH states switch_state hides the button.
    /// </summary>
    public void click()
    {
        if (m_state == State.NORMAL)
        {
            if (NewStaticData.Instance.HowToJumpToList.ContainsKey(m_data.p[3] * 100 + m_data.p[4]))
            {
                PageMgr.FastGoTo(m_data.p[3], m_data.p[4].ToString());
            }
        }
    }

    private void switch_state()
    {
        // Reaching the target overrides LIMIT. A FINISH row whose progress drops below the target
        // becomes NORMAL, not LIMIT, until set_info runs the rights check again.
        if (m_finish_num >= m_data.p[1])
        { m_state = State.FINISH; }
        else if (m_state == State.FINISH)
        { m_state = State.NORMAL; }

        switch (m_state)
        {
            case State.NORMAL:
                m_button.SetActive(true);
                m_finish_sprite.enabled =m_fobird_text.enabled = false;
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
    /// <summary>
    /// At index 2 the value is 2 when NORMAL, 502 when LIMIT and 1002 when FINISH. The groups stay
    /// apart only while indices are below 500.
    /// </summary>
    public int get_sort_value()
    {
        if (m_state == State.FINISH)
        {
            return m_index + 1000;
        }
        else if (m_state == State.LIMIT)
        {
            return m_index + 500;
        }
        return m_index;
    }
    public int get_id() { return m_data.id; }
    /// <summary>
    /// The count is capped at the target. With p[1] = 5, a value of 8 is stored as 5, the text
    /// reads "5/5" and the row becomes FINISH.
    /// </summary>
    public void set_num(int _num) 
    {
        m_finish_num = Mathf.Min(_num, m_data.p[1]);
        m_info.text = (string.Format(m_data.d, (m_finish_num + "/" + m_data.p[1])));
        switch_state();
    }
}
