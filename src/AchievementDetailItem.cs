/*
 * Drives one row of the achievement list over a GameObject that is reused between uses. The chain
 * of achievements for one group is pushed into a queue. set_claim drops the entries already
 * claimed, raising a level counter as it goes, and shows the next unclaimed entry. set_num stores
 * progress, and refresh_num turns it into a state (IDLE, LIMIT, CLAIM or FINISH). That state picks
 * the button text, the head sprite, the sort order in _compass and what click_b does. Expanding
 * the row builds a detail panel once, listing up to four rewards. A claim goes to the server, and
 * on success the reward popup shows and the page control is told.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using GameCore;
using NetworkFrame;

public class AchievementDetailItem
{
	bool m_claim = false;

	GameObject				m_go;

    AchListData             m_data;
	UILabel					m_name_label;
	UILabel					m_info_label;

	int						m_max_num;			//item任务的目标值
	int						m_current_num;		//item任务当前可更新的值

	/// <summary>
	/// Progress fraction from 0 to 1, set by set_num and read only as the second sort key in
	/// _compass.
	/// </summary>
	float					m_finish_offset;

	UILabel					m_num_label;
	UISprite				m_offset;

	UILabel					m_button_label;
	UISprite				m_finish_sprite;
	UISprite				m_head_sprite;

	UISprite				m_arrow_sprite;

	/// <summary>
	/// Chain of entries for this group; the head of the queue is the entry on display.
	/// </summary>
	Queue<AchListData>      m_ach_queue = new Queue<AchListData>();
	List<ItemGroupInfoItemUS>
							item_list = new List<ItemGroupInfoItemUS>();

	/// <summary>
	/// Vertical spacing that refresh_pos leaves below this row, for expanded and collapsed mode.
	/// </summary>
	int						mc_indev_d_height = 235;
	int						mc_indev_s_height = 140;
	UISprite				m_head_s_sprite;
	UISprite				m_back_sprite;
	
	/// <summary>
	/// Full width of the progress foreground; refresh_num scales it by current / max.
	/// </summary>
	float					m_max_lenght = 301.42f;

	AchievementItem.State	m_state = AchievementItem.State.IDLE; 
	UILabel					m_tip_label;

	UIDraggablePanel		m_draggable_panel;
	bool					m_detail = true;

	GameObject				m_detail_p;
	GameObject				m_simple_p;
	int						m_index;

	/// <summary>
	/// Number of claimed entries that still had a successor; the level number shows it plus one.
	/// </summary>
	int						m_level = 0;
	PataNumer				m_level_num;
	int						m_cid;
	int						m_mid;

	public AchievementDetailItem(GameObject go)
	{
		m_go = go;
		m_go.transform.localScale = Vector3.one;
        m_simple_p = m_go.transform.Find("SimpleM").gameObject;
		m_name_label = m_go.transform.Find("Name").GetComponent<UILabel>();
		m_info_label = m_go.transform.Find("Info").GetComponent<UILabel>();
		m_tip_label = m_go.transform.Find("Tip").GetComponent<UILabel>();

		m_num_label = m_go.transform.Find("Num").GetComponent<UILabel>();

		m_offset = m_go.transform.Find("Progress Bar/Foreground").GetComponent<UISprite>();

		m_button_label = m_go.transform.Find("Button/Label").GetComponent<UILabel>();
		m_finish_sprite = m_go.transform.Find("Finish").GetComponent<UISprite>();

		m_head_sprite = m_go.transform.Find("Head").GetComponent<UISprite>();
		m_head_s_sprite = m_go.transform.Find("HeadS").GetComponent<UISprite>();
		m_back_sprite = m_go.transform.Find("Back").GetComponent<UISprite>();
		m_level_num = m_go.transform.Find("LevelNum").GetComponent<PataNumer>();

		m_arrow_sprite = m_go.transform.Find("Arrow").GetComponent<UISprite>();
		m_level_num.tail_str = "h";
	}
	//排序函数 传入两个比较的类型 以成就信息容器为索引
	public static int _compass(AchievementDetailItem _it1, AchievementDetailItem _it2)
	{
		// Rows with a greater State value sort first, then rows with more progress, so of two
		// equal-state rows at 0.8 and 0.5 the 0.8 one comes first.
		if (_it1.m_state > _it2.m_state)
		{
			return -1;
		}
		if (_it1.m_state < _it2.m_state)
		{
			return 1;
		}
		if (_it1.m_finish_offset > _it2.m_finish_offset)
		{
			return -1;
		}
		if (_it1.m_finish_offset < _it2.m_finish_offset)
		{
			return 1;
		}
        // Ties fall back to get_name, which returns the d text, in ascending order.
        return string.Compare(_it1.get_name(), _it2.get_name());
	}

	//获取成就名称
	public string get_name()
	{
		return m_data.d;
	}

	//重置
	public void reset()
	{
		// Only the queue and level are cleared; the claim flag is cleared separately by
		// close_claim.
		m_ach_queue.Clear();
		m_level = 0;
	}

	//设置成就所在成就组中的编号
	public void set_index(int _index)
	{
		m_index = _index;
		// Both the Button and the Back object carry the row index as key, so a click on either
		// reaches the page control with the same index.
		UIButtonKeyMessage tbk = m_go.transform.Find("Button").GetComponent<UIButtonKeyMessage>();
		if (tbk != null)
		{
			tbk.target = AchievementPageControl.get_single().gameObject;
			tbk.key = _index;
		}
		tbk = m_go.transform.Find("Back").GetComponent<UIButtonKeyMessage>();
		if (tbk != null)
		{
			tbk.target = AchievementPageControl.get_single().gameObject;
			tbk.key = _index;
		}
	}

	//放入成就队列
	public void push(AchListData _data)
	{
		m_ach_queue.Enqueue(_data);
		// Each push overwrites the group and category ids, so the last pushed entry decides them.
		m_cid = _data.c;
		m_mid = _data.mid;
	}

	//设置成就数据
	public void set_info(AchListData _data)
	{
		// Progress restarts at 0 here, so the row shows 0/p until set_num and then refresh_num run
		// again. The row also starts collapsed.
		m_go.SetActive(true);
		m_data = _data;
		m_name_label.text = _data.t;
		m_info_label.text = _data.d;
        m_max_num = m_data.p;
        m_current_num = 0;
		refresh_num();
		switch_mode(false); 
	}

	//初始化成就奖励物品
	void init_award()
	{
		// Reward slots are collected from the detail panel's children once and reused on later
		// calls.
		if (item_list.Count <= 0)
		{
			foreach (ItemGroupInfoItemUS a in m_detail_p.GetComponentsInChildren<ItemGroupInfoItemUS>())
			{
				item_list.Add(a);
			}
		}

		foreach (ItemGroupInfoItemUS a in item_list)
		{
			a.gameObject.SetActive(false);
		}//获得奖励
        AchRewardData _data = null;
		// Linear search for the reward entry whose id matches this achievement; with no match
		// every slot stays hidden.
		foreach(KeyValuePair<int,AchRewardData> _kv in NewStaticData.Instance.AchRewardList)
		{
			if(_kv.Value.id == m_data.id)
			{
				_data = _kv.Value;break;
			}
		}
        if (_data != null)
        {
            int index = 0;
            if (_data.reward != null)
            {
                foreach (ItemSet _is in _data.reward)
                {
                    // Only rewards with a positive amount take a slot, and filling stops after
                    // four.
                    if (_is.a > 0)
                    {
                        if (index >= 4)
                        {
                            break;
                        }
                        // Uses the first icon when the list has one, otherwise 0.
                        item_list[index].Show(new ShowElement(_is.icon != null && _is.icon.Count > 0 ? _is.icon[0] : 0, _is.n, _is.a, _is.q));
                        item_list[index].gameObject.SetActive(true);
                        index++;
                    }
                }
            }
        }

		// Scrolls the reward panel back to its start after the slots change.
		m_draggable_panel.ResetPosition();
	}

	//刷新实例化对象的坐标
	public Vector3 refresh_pos(Vector3 _bpos)
	{
		// Returns the position for the next row, so rows can be stacked by chaining calls: from y
		// = 0 the next row gets y = -235 when expanded or -140 when collapsed.
		m_go.transform.localPosition = _bpos;
		
		//根据不同模式计算下一个成就组实例化对象的高度位置
		if (m_detail)
		{
			return _bpos - new Vector3(0, mc_indev_d_height, 0);
		}
		else
		{
			return _bpos - new Vector3(0, mc_indev_s_height, 0);
		}
	}

	//切换显示模式
	public void switch_mode(bool _detail)
	{
		m_detail = _detail;
		if (m_detail)
		{
			// The detail panel is created on first expand only and parented under SimpleM; it is
			// kept and toggled afterwards.
			if (m_detail_p == null)
			{
				m_detail_p = GameObject.Instantiate(AchievementPageControl.get_single().detail_detail_pref) as GameObject;
				m_detail_p.transform.parent = m_simple_p.transform;
				m_detail_p.transform.localScale = Vector3.one;
				m_detail_p.transform.localPosition = Vector3.zero;
				m_draggable_panel = m_detail_p.GetComponent<UIDraggablePanel>();
			}
			init_award();
		}
		if (m_detail_p != null)
		{
			m_detail_p.SetActive(_detail);
		}
		if (m_detail)
		{
			// The arrow points the other way (180 degrees) while the row is expanded.
			m_arrow_sprite.transform.localRotation = Quaternion.Euler(0, 0, 180);
		}
		else
		{
			m_arrow_sprite.transform.localRotation = Quaternion.identity;
		}
	}

	//切换显示模式
	public void switch_mode()
	{
		switch_mode(!m_detail);
	}

	//释放对象池对象
	public void release()
	{
		m_go.SetActive(false);
	}

	//获取成就大类ID
	public int get_mid()
	{
		return m_mid;
	}

	//获取成就ID
	public int get_id()
	{
		return m_data.id;
	}

    //检查是否可以前往
	bool check_can_go()
	{

        // Jump table key is typeID * 100 + targetID, e.g. typeID 3 and targetID 12 give 312. Its
        // access string is parsed as the rights id. Level, VIP, and both together are checked in
        // that order, and the first kind that applies decides. A failed check puts the right's
        // message in the tip label; a right of none of these kinds passes.
        int access = int.Parse(GameCore.NewStaticData.Instance.HowToJumpToList.GetElement(m_data.typeID * 100 + m_data.targetID).access);
        if(RightsMgr.GetRight(access).IsLevel)
		{
            if (GameCore.GameInfo.Bank.lv >= RightsMgr.GetRight (access).lv)
			{
                return true;
			}
            else
			{
                m_tip_label.text = RightsMgr.GetRight (access).msg;
				return false;
			}
		}
        if(RightsMgr.GetRight(access).IsVipLevel)
		{
            if (GameCore.GameInfo.Bank.vip >= RightsMgr.GetRight (access).vip)
			{
                return true;
			}
            else
			{
                m_tip_label.text = RightsMgr.GetRight (access).msg;
				return false;
			}
		}
        if(RightsMgr.GetRight(access).IsLevelAndVip)
		{
            if (GameCore.GameInfo.Bank.vip >= RightsMgr.GetRight (access).vip &&
                GameCore.GameInfo.Bank.lv >= RightsMgr.GetRight (access).lv )
			{
                return true;
			}
            else
			{
                m_tip_label.text = RightsMgr.GetRight (access).msg;
				return false;
			}
		}
		return true;
	}

	public void refresh_num()
	{
		// While unfinished, the jump button appears only when a jump entry exists and the rights
		// allow it; otherwise the row is LIMIT. Once finished, the claim flag chooses FINISH (no
		// button) or CLAIM (claim button).
		if (m_current_num < m_max_num)
		{
			m_state = AchievementItem.State.IDLE;
            if (m_data.typeID > 0)
			{
                if (GameCore.NewStaticData.Instance.HowToJumpToList.ContainsKey(m_data.typeID * 100 + m_data.targetID) && check_can_go())
				{
					m_button_label.text = NLocalizer.get_single().get_info(53173);
					m_button_label.transform.parent.gameObject.SetActive(true);
					m_state = AchievementItem.State.IDLE;
				}
				else
				{
					m_button_label.transform.parent.gameObject.SetActive(false);
					m_state = AchievementItem.State.LIMIT;
				}
			}
			else
			{
				m_button_label.transform.parent.gameObject.SetActive(false);
				m_state = AchievementItem.State.LIMIT;
			}
			m_finish_sprite.enabled = false;
			m_level_num.tail_str = "h";
		}
		else
		{
			if (m_claim)
			{
				m_state = AchievementItem.State.FINISH;
				m_button_label.transform.parent.gameObject.SetActive(false);
				m_finish_sprite.enabled = true;
			}
			else
			{
				m_button_label.transform.parent.gameObject.SetActive(true);
				m_button_label.text = NLocalizer.get_single().get_info(53178);
				m_state = AchievementItem.State.CLAIM;
				m_finish_sprite.enabled = false;
			}
			m_level_num.tail_str = string.Empty;
		}
		m_num_label.text = m_current_num + "/" + m_max_num;
        // Bar width is the fraction times the full length, e.g. 3/10 gives 0.3 * 301.42 = 90.426.
        m_offset.transform.localScale = new Vector3((float)m_current_num / (float)m_max_num * m_max_lenght, 32.87f, 1);

		refresh_head();
	}

	//刷新成就图标
	void refresh_head()
	{
		// The category id is clamped to 1..5 for the sprite name, so m_mid 7 in IDLE gives
		// "wangchao_button_005h"; CLAIM and FINISH use the name without "h" and a green info text.
		int _mid = m_mid;
		if (_mid < 1)
		{
			_mid = 1;
		}
		else if (_mid > 5)
		{
			_mid = 5;
		}
		string _string = "wangchao_button_00" + _mid;
		if (m_state == AchievementItem.State.IDLE || m_state == AchievementItem.State.LIMIT || m_state == AchievementItem.State.ACTIVITY)
		{
			_string = _string + "h";
			m_head_s_sprite.spriteName = "wangchao_kuangb05_bg";
			m_info_label.color = Color.white;
		}
		else
		{
			m_head_s_sprite.spriteName = "wangchao_kuangb04_bg";
			m_info_label.color = Color.green;
		}
		// The tip is shown only for LIMIT, the case where check_can_go may have written a message.
		if (m_state == AchievementItem.State.LIMIT)
		{
			m_tip_label.enabled = true;
		}
		else
		{
			m_tip_label.enabled = false;
		}
		m_head_sprite.spriteName = _string;
        m_head_sprite.MakePixelPerfect();
		m_level_num.set_number(m_level + 1);
	}

	//设置成就信息的当前值
	public void set_num(int id, int _num)
	{
		// An update for another achievement id is ignored. Values are clamped to 0..max, so max 10
		// and _num 15 store 10 and a fraction of 1.0. The display is not refreshed here.
		if (m_data.id != id)
		{
			return;
		}
		m_current_num = _num;
		if (m_current_num > m_max_num)
		{
			m_current_num = m_max_num;
		}
		if (m_current_num < 0)
		{
			m_current_num = 0;
		}
		m_finish_offset = (float)m_current_num / (float)m_max_num;
	}

	//获取成就组ID
	public int get_cid()
	{
		return m_cid;
	}

	//清理成就领取状态
	public void close_claim()
	{
		m_claim = false;
	}

	//设置成就领取状态
	public void set_claim(List<int> _claim_list)
	{
		AchListData _data = null;
		// Dequeues while the head is in the claim list. The level rises only when an entry remains
		// after the removal. Queue [A,B,C] with {A,B} claimed ends at level 2 showing C. With
		// {A,B,C} claimed it also ends at level 2, and C is kept as the claimed entry to show.
		while (true)
		{
			if (m_ach_queue.Count > 0)
			{
				if (_claim_list.Contains(m_ach_queue.Peek().id))
				{
					_data = m_ach_queue.Dequeue();
					if (m_ach_queue.Count > 0)
					{
						m_level++;
					}
				}
				else
				{
					break;
				}
			}
			else
			{
				break;
			}
		}
		// The claim flag is set before set_info, so a later refresh_num at full progress reports
		// FINISH instead of CLAIM.
		if (m_ach_queue.Count > 0)
		{
			set_info(m_ach_queue.Peek());
		}
		else if (_data != null)
		{
			m_claim = true;
			set_info(_data);
		}
	}

	//成就鼠标点击动作
	public void click_b()
	{
		switch (m_state)
		{
			// IDLE jumps to the target page; CLAIM sends the claim request; LIMIT and FINISH do
			// nothing.
			case AchievementItem.State.IDLE:

				if (m_data.typeID <= 0)
				{
					return;
				}
				if (NewStaticData.Instance.HowToJumpToList.ContainsKey(m_data.typeID * 100 + m_data.targetID))
				{
                    PageMgr.FastGoTo(m_data.typeID, m_data.targetID.ToString());
				}
				break;
			case AchievementItem.State.CLAIM:
				// Claim request 165001 carries the user id and this achievement's id, answered
				// through info_del or error_del.
				NetworkArgument arg = new NetworkArgument();
				arg.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
				arg.AddParam("lid", m_data.id.ToString());
				NetworkHandler.Instance.Request(165001, arg, info_del, error_del);
				break;
			default:
				break;

		}
	}

	//领取奖励成功以后
	void info_del(uint msgId, object msg)
	{
		// Only the state and claim flag change here; the row's widgets keep their look until
		// refresh_num runs again.
		m_state = AchievementItem.State.FINISH;
		m_claim = true;

        NetworkFrame.MsgMgmAwardResult _mmar = (NetworkFrame.MsgMgmAwardResult)msg;
        // The added items are computed from i1 before AddItems puts the rewards into the player's
        // data.
        List<AttElement> items = GameInfo.GetAddedBankInfo(_mmar.i1);
	    UIManager.UIHandler.Instance.ShowControl("ItemGroupInfoControl", delegate(GameObject obj){
            ItemGroupInfoController controller = obj.GetComponent<ItemGroupInfoController>();
            controller.Init().SetItems(items,_mmar.i2,_mmar.cards).Description = NLocalizer.get_single().get_info(53209);
            controller.Title = NLocalizer.get_single().get_info(53208);
	    });
		 GameCore.GameInfo.AddItems(_mmar.i1, _mmar.i2, _mmar.cards);

		// The page control records the claimed id and then runs its own check.
		AchievementPageControl.get_single().add_claim(m_data.id);
		AchievementPageControl.get_single().checkNew();
	}

	//领取奖励失败以后
	void error_del(uint msgId, object msg)
	{//错误处理
		// The server error text is shown in a dialog with only a confirm button.
		ErrMessage err = msg as ErrMessage;
        UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, null, err.msg);
	}
    
    //内存调用
	public void SyncData(AchievementItem achiItem)
	{
		m_go.SetActive(true);

		// Queue<T> is a reference type, so this row and achiItem share one queue object from here
		// on.
		m_ach_queue = achiItem.m_ach_queue;
		// The copied state is recomputed by refresh_num below. m_finish_offset is not copied, so
		// the progress sort key keeps this row's earlier value until set_num runs.
		m_state = achiItem.m_state;
		m_claim = achiItem.m_claim;
		m_data = achiItem.m_data;
		m_max_num = achiItem.m_max_num;
		m_current_num = achiItem.m_current_num;
		m_index = achiItem.m_index;
		m_level = achiItem.m_level;
		m_cid = achiItem.m_cid;
		m_mid = achiItem.m_mid;

		m_name_label.text = m_data.t;
		m_info_label.text = m_data.d;

		set_index(m_index);
		refresh_num();
		// Data copied this way always opens expanded.
		switch_mode(true);
		refresh_head();
	}
}
