/*
 * Shows the daily-activity reward rows, one per entry of DailyActivityRewardList, and tracks
 * whether each can be claimed. ActiveAwarder clones a template row for each entry and pairs rows
 * with entries by position. get_need_num passes the current point total to every row, which turns
 * it claimable (NORMAL) or locked (LIMIT). Clicking a claimable row sends a network request. On
 * success the returned items are shown in a popup and added to the player, the row is hidden, and
 * the awarder recounts claimable rows, sends the count as a "TaskHint" event and shows the no-item
 * label once every row is hidden. Each row's button key equals its position in m_award_list, which
 * ActiveAwarder.click uses to find the row.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GameCore;
using NetworkFrame;

public class ActiveAwardLine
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
    /// <summary>
    /// this go universal name
    /// </summary>
    GameObject m_go;
    /// <summary>
    /// 状态为已完成时的对号
    /// </summary>
    UISprite                    m_finish_sprite;
    /// <summary>
    /// 状态为未完成时的领取按钮的背景图片
    /// </summary>
    UISprite                    m_available_sprite;
    GameObject m_button;
    UISprite m_back;
    /// <summary>
    /// 显示奖励名称
    /// </summary>
    UILabel m_name;
    UISprite                    m_s1;
    UISprite                    m_q1;
    UISprite m_numbg;
    UILabel                     m_n1;
    NetworkFrame.DailyActivityReward m_data;

    /// <summary>
    /// Rows start locked. The first switch_state call, made from set_info, applies the LIMIT look
    /// until set_num sees enough points.
    /// </summary>
    private State m_state = State.LIMIT;
    /// <summary>
    /// Each named child must exist under _go, and the ActivePageController singleton must already
    /// exist, because the button's message target is taken from it here.
    /// </summary>
    public ActiveAwardLine(GameObject _go,int _index)
    {
        m_go = _go;
        m_button = m_go.transform.FindChild("Button").gameObject;
        m_finish_sprite = m_go.transform.FindChild("Geted").GetComponent<UISprite>();
        m_available_sprite = m_go.transform.FindChild("Available").GetComponent<UISprite>();
        m_n1 = m_go.transform.FindChild("N1").GetComponent<UILabel>();
        m_s1 = m_go.transform.FindChild("S1").GetComponent<UISprite>();
        m_q1 = m_go.transform.FindChild("BgSprite").GetComponent<UISprite>();
        m_name = m_go.transform.FindChild("Info").GetComponent<UILabel>();
        m_back = m_go.transform.FindChild("Back").GetComponent<UISprite>();
        m_numbg = m_go.transform.FindChild("NumBgSprite").GetComponent<UISprite>();
        UIButtonKeyMessage _ButtomKeyMessage = m_go.transform.FindChild("Button").GetComponent<UIButtonKeyMessage>();
        _ButtomKeyMessage.target = ActivePageController.get_single().gameObject;
        _ButtomKeyMessage.functionName = "award_click";
        _ButtomKeyMessage.key = _index;
    }
   
    public GameObject get_go() { return m_go; }

	public NetworkFrame.DailyActivityReward get_data() { return m_data; }
    /// <summary>
    /// 设置每一行活动奖励的信息
    /// </summary>
    /// <param name="_data"></param>
    public void set_info(NetworkFrame.DailyActivityReward _data)
    {
        m_data = _data;
        // The label shows the reward id, which set_num also uses as the point threshold for
        // claiming.
        m_name.text = m_data.id.ToString();


        // Every ItemSet with a non-empty i list writes to the same icon, quality and amount
        // widgets, so the last such entry is the one shown. Entries with a null or empty i are
        // skipped.
        foreach (ItemSet _b1 in m_data.reward)
        {
            if (_b1.i != null && _b1.i.Count>0)
            {
                m_s1.spriteName = _b1.icon[0].ToString();
                m_s1.MakePixelPerfect();
                m_q1.spriteName = GameInfo.GetNewEquipQuality((int)_b1.q);
                m_n1.text = _b1.a.ToString();
            }
        }
        switch_state();
    }

    /// <summary>
    /// Only a NORMAL row sends a request. LIMIT and FINISH rows ignore clicks. The reply goes to
    /// info_del, and a failure goes to error_del.
    /// </summary>
    public void click()
    {
        if (m_state == State.NORMAL)
        {
            NetworkFrame.NetworkArgument _arg = new NetworkFrame.NetworkArgument();
            _arg.AddParam("uid", GameInfo.mUserID.ToString());
            _arg.AddParam("lid", m_data.id.ToString());
            NetworkFrame.NetworkHandler.Instance.Request(162001u, _arg, info_del, error_del);
        }
    }

    /// <summary>
    /// Runs when the claim succeeds. It logs a "DailyReward" event with the row id, opens
    /// ItemGroupInfoControl filled with the returned items and adds the same items to the player's
    /// data.
    /// </summary>
    void info_del(uint msgId, object msg)
    {
        NetworkFrame.MsgMgmAwardResult _mmar = (NetworkFrame.MsgMgmAwardResult)msg;
        Dictionary<String, System.Object> _param = new Dictionary<string, object>();
        _param.Add("itemId", m_data.id);
        Single<TalkingDataMgr>.Instance.EventOnEvent("DailyReward", _param);
        List<AttElement> _i1 = GameInfo.GetAddedBankInfo(_mmar.i1);
        UIManager.UIHandler.Instance.ShowControl("ItemGroupInfoControl", (obj) => {
            ItemGroupInfoController ctrl = obj.GetComponent<ItemGroupInfoController>();
            ctrl.Init().SetItems(_i1, _mmar.i2, _mmar.cards, null, null);
            ctrl.Title = NLocalizer.get_single().get_info(9000317);
            obj.transform.localPosition = Vector3.forward * -100;
        });
        GameInfo.AddItems(_mmar.i1, _mmar.i2, _mmar.cards);
        // The local set_finish hides this row. The awarder call then finishes every row with the
        // same id and refreshes the claimable count, hint event, empty label and layout.
        set_finish();
        ActivePageController.get_single().Awarder.set_finish(m_data.id);
        ActivePageController.get_single().checkNew();
    }
    /// <summary>
    /// Shows the server's error text in a dialog that has only a confirm button.
    /// </summary>
    void error_del(uint msgId, object msg)
    {
        NetworkFrame.ErrMessage _emsg = msg as NetworkFrame.ErrMessage;
        UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, null, _emsg.msg);
    }

    /// <summary>
    /// Only NORMAL resets the tints to white. A grey background set by FINISH, or a grey name set
    /// by LIMIT, stays until the row becomes NORMAL again.
    /// </summary>
    private void switch_state()
    {
        switch (m_state)
        {
            case State.NORMAL:
                m_back.color = Color.white; ;
                m_q1.color = Color.white;
                m_n1.color = Color.white;
                m_name.color = Color.white;
                m_s1.color = Color.white;
                m_numbg.color = Color.white; ;
                // NORMAL shows only the claim marker. set_finish hides the whole row anyway, so the
                // FINISH visuals are seen only while the object is still active.
                m_finish_sprite.enabled = false;
                m_available_sprite.enabled = true;
                 break;
            case State.FINISH:
                m_back.color = Color.grey;
                m_finish_sprite.enabled = true;
                m_available_sprite.enabled = false;
                break;
            case State.LIMIT:
                m_name.color = new Color(0.63671f, 0.63671f, 0.63671f);
                m_finish_sprite.enabled = false;
                m_available_sprite.enabled = false;
                break;
        }
    }

    /// <summary>
    /// Deactivating the object is what is_all_claimed checks, so a finished row counts as claimed.
    /// </summary>
    public void set_finish() { m_state = State.FINISH; switch_state(); m_go.SetActive(false); }
    public void set_active(bool active) { m_go.SetActive(active); }
    public bool get_active() { return m_go.activeSelf; }
    /// <summary>
    /// Uses the reward id as the threshold. With id 40, a total of 45 gives NORMAL and 30 gives
    /// LIMIT. It replaces any earlier state, FINISH included, but leaves the object's active flag
    /// alone.
    /// </summary>
    public void set_num(int _num) 
	{
        if (_num >= m_data.id)
        {
            m_state = State.NORMAL;
        }
        else
        {
            m_state = State.LIMIT;
        }
        switch_state();
	}
    public bool get_state_normal()
    {
        if (m_state == State.NORMAL)
        { return true; }
        return false;
    }
}

public class ActiveAwarder
{
    GameObject m_go;
    GameObject m_no_item;
    UIDraggablePanel m_draggable;
    UIGrid m_grid;
    /// <summary>
    /// Order matches DailyActivityRewardList.data, and each row's button key is its index here.
    /// </summary>
    List<ActiveAwardLine> m_award_list = new List<ActiveAwardLine>();

    public ActiveAwarder(GameObject _go)
    {
        m_go = _go;
        // The template already in the scene becomes row 0 with key 0, so the loop below starts at
        // 1.
        GameObject _award_item = m_go.transform.FindChild("UIPanel/Grid/AwardItem").gameObject;
        m_award_list.Add(new ActiveAwardLine(_award_item, 0));
        m_grid = m_go.transform.FindChild("UIPanel/Grid").GetComponent<UIGrid>();
        m_draggable = m_go.transform.FindChild("UIPanel").GetComponent<UIDraggablePanel>();
        m_no_item = m_go.transform.FindChild("NoItemLabel").gameObject;
		// Clones one row for each remaining entry. With 5 entries, that is the template plus 4
		// clones.
		for (int i = 1; i < NewStaticData.Instance.DailyActivityRewardList.data.Count; i++)
		{
            GameObject _obj = GameObject.Instantiate(_award_item) as GameObject;
            _obj.transform.parent = _award_item.transform.parent;
            // Stacks clones 90 units apart downward. Clone 3 sits at the template's y minus 270.
            _obj.transform.localPosition = _award_item.transform.localPosition + new Vector3(0,i * (-90),0);
            _obj.transform.localScale = _award_item.transform.localScale;

            ActiveAwardLine _newobj = new ActiveAwardLine(_obj,i);
            m_award_list.Add(_newobj);
		}

        int _index = 0;
        // Hands out entries in list order. The clone loop made exactly one row per entry, so the
        // indices line up.
        foreach (NetworkFrame.DailyActivityReward _donedata in NewStaticData.Instance.DailyActivityRewardList.data)
        {
            m_award_list[_index].set_info(_donedata);
            ++_index;
        }
    }
    public void set_active(bool _active) { m_go.SetActive(_active); }
    public void click(int _index)
    {
        m_award_list[_index].click();
    }
    /// <summary>
    /// 返回 距离最近的下一个 积分领取条 的达成需求 若所有领取条 均已领取 则返回 0
    /// </summary>
    /// <param name="_current_num">当前积分</param>
    /// <returns></returns>
    public int get_need_num(int _current_num)
    {
        foreach (ActiveAwardLine _d in m_award_list)
        {
            _d.set_num(_current_num);
        }
        foreach (ActiveAwardLine _line in m_award_list)
        {
            if (_line.get_data().id > _current_num)
            { return _line.get_data().id - _current_num; }
        }
        return 0;
    }

    /// <summary>
    /// Reads each row's activeSelf, which set_finish clears. An empty list also returns true.
    /// </summary>
    bool is_all_claimed()
    {
        foreach(var _line in m_award_list)
        {
            if(_line.get_active() == true)
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// 将指定活动奖励条 状态设为 已领取
    /// </summary>
    /// <param name="_id"></param>
    public void set_finish(int _id)
    {
        int _num = 0;
        foreach (ActiveAwardLine _line in m_award_list)
        {
            if (_line.get_data().id == _id)
            { _line.set_finish(); }
        }
        foreach (ActiveAwardLine _line in m_award_list)
        {
            if (_line.get_state_normal())
            { _num++; }
        }
        EventManager.Instance.SendEvent<int>("TaskHint",_num);
        m_no_item.SetActive(is_all_claimed());
        m_grid.Reposition();
        SpringPanel.Begin(m_draggable.gameObject, new Vector3((float)28.12027, -88.1f, 1), 35);
    }
    /// <summary>
    /// 将所有已获取的活动奖励条 状态设为 已领取
    /// </summary>
    /// <param name="_ids"></param>
    public void set_finish(List<int> _ids)
    {
        foreach (ActiveAwardLine _line in m_award_list)
        {
            if (_ids.Contains(_line.get_data().id))
            { _line.set_finish(); }
            else
            { _line.set_active(true); }
        }
        int _num = 0;
        foreach (ActiveAwardLine _line in m_award_list)
        {
            if (_line.get_state_normal())
            { _num++; }
        }
        EventManager.Instance.SendEvent<int>("TaskHint", _num);
        m_no_item.SetActive(is_all_claimed());
        m_grid.Reposition();
        SpringPanel.Begin(m_draggable.gameObject, new Vector3((float)28.12027, -88.1f, 1), 35);
    }

    /// <summary>
    /// Reports whether any row is still in the NORMAL state.
    /// </summary>
    public bool checkNew()
    {
        foreach (ActiveAwardLine _line in m_award_list)
        {
            if (_line.get_state_normal())
            { 
                return true; 
            }
        }
        return false;
    }

    /// <summary>
    /// Passes 0 to every row, which makes each row whose id is above 0 LIMIT. A row with id 0 or
    /// lower would still become NORMAL, since 0 &gt;= id.
    /// </summary>
    public void clear()
    {
        foreach (ActiveAwardLine _line in m_award_list)
        {
            _line.set_num(0);
        }
    }
}
