/*
 * Builds the climb award exchange page. PataAwarder shows up to five level-group tabs at a time
 * and, for the selected group, a row of PataAwardItem entries. Those entries are filled from award
 * data requested from the server once. Each entry shows its cost and required level, marks in red
 * what the player lacks, and sends an exchange request when clicked. Entry buttons send their
 * index as key to PataPageControl, and PataAwarder's award_click and item_click take such an index
 * into its entry list. After a successful exchange the rewards are applied locally and every entry
 * rechecks the new coin balance.
 */
using UnityEngine;
using System.Collections.Generic;

using UIManager;

using ResourceLoad;

using meltania;

namespace meltania
{
	public class PataAwardItem
	{
		GameObject m_go = null;
		
		UISprite m_item = null;
		
		UILabel m_level_value = null;
		
		UILabel m_point_value = null;
		
		UILabel m_name = null;
		
		NetworkFrame.MsgPataAwardItem m_item_info = null;
		
		GameObject m_button = null;
		
		/// <summary>
		/// Floor the player must have reached for this entry, taken from PataSys for the group
		/// level.
		/// </summary>
		int m_need_level;
		
		UIButtonSwitch m_switch = null;
		
		public PataAwardItem(GameObject _go)
		{
			m_go = _go;
			
			m_level_value = m_go.transform.FindChild("LevelValue").GetComponent<UILabel>();
			
			m_point_value = m_go.transform.FindChild("PointValue").GetComponent<UILabel>();
			
			m_item = m_go.transform.FindChild("Item").GetComponent<UISprite>();
			
			m_name = m_go.transform.FindChild("Name").GetComponent<UILabel>();
			
			m_button = m_go.transform.FindChild("Button").gameObject;
			
			m_switch = m_button.GetComponent<UIButtonSwitch>();
		}
		
		/// <summary>
		/// Fills the entry for group _level at slot _index: icon, texts, button wiring and an x
		/// offset of _index × 260. It then applies the affordability state through refresh.
		/// </summary>
		public void update_info(NetworkFrame.MsgPataAwardItem _item, 
			int _index, int _level)
		{
			m_need_level = PataSys.get_pata_level_num(_level);
			
			m_item_info = _item;
			
			// The icon arrives through a callback, so the sprite may appear after the texts.
			SpriteHandler.Instance.LoadIcon(m_item_info.icon[0].ToString(), spirit_load_del);
			
			m_level_value.text = string.Format(NLocalizer.get_single().get_element(532).get_info(),
				m_need_level);
			
			m_point_value.text = string.Format(NLocalizer.get_single().get_element(531).get_info(),
				m_item_info.a2);
			
			m_name.text = m_item_info.n;
			
			// Both buttons carry the entry index as key; that index is how this entry is found
			// again in the page's list.
			m_switch.GetComponent<UIButtonKeyMessage>().target = PataPageControl.get_single().gameObject;
			m_switch.GetComponent<UIButtonKeyMessage>().functionName = "award_click";
			m_switch.GetComponent<UIButtonKeyMessage>().key = _index;
			UIButtonKeyMessage button = m_go.transform.FindChild("ItemBack").GetComponent<UIButtonKeyMessage>();
			button.target = PataPageControl.get_single().gameObject;
			button.functionName = "item_click";
			button.key = _index;
					
			
			m_go.transform.localPosition = new Vector3(_index * PataAwarder.mc_award_dis, 0, 0);
			
			refresh();
		}
		
		/// <summary>
		/// The exchange button is active only when the reached floor h meets m_need_level and the
		/// coin balance covers a2. Each unmet value turns red on its own label.
		/// </summary>
		public void refresh()
		{
		    if (m_switch != null)
		    {
			    if (PataPageControl.get_single().get_sys().get_pata_info().data.h >= m_need_level &&
				    GameCore.GameInfo.Bank.Pata_Coin >= m_item_info.a2)
			    {
				    m_switch.set_active(true);
			    }
			    else
			    {
				    m_switch.set_active(false);
			    }
			    
				if (PataPageControl.get_single().get_sys().get_pata_info().data.h >= m_need_level)
				{
					m_level_value.text = string.Format(NLocalizer.get_single().get_element(532).get_info(),
					    m_need_level);
				}
				else
				{
					m_level_value.text = string.Format(NLocalizer.get_single().get_element(532).get_info(),
					    Utility.RedColor(m_need_level.ToString()));
				}
				
				if (GameCore.GameInfo.Bank.Pata_Coin >= m_item_info.a2)
				{
				    m_point_value.text = string.Format(NLocalizer.get_single().get_element(531).get_info(),
				    	m_item_info.a2);
				}
				else
				{
					m_point_value.text = string.Format(NLocalizer.get_single().get_element(531).get_info(),
				    	Utility.RedColor(m_item_info.a2.ToString()));
				}
			}
		}
		
		void spirit_load_del(UIAtlas _atlas, UIAtlas.Sprite _us)
		{
			m_item.atlas = _atlas;
			
			m_item.spriteName = _us.name;
			
			m_item.MakePixelPerfect();
		}
		
		/// <summary>
		/// Copies the award, with its chance list, into an ItemSet so the shared item group dialog
		/// can preview it; nothing is spent.
		/// </summary>
		public void item_click()
		{
			NetworkFrame.ItemSet _its = new NetworkFrame.ItemSet();
			
			_its.a = m_item_info.a;
			
			_its.d = m_item_info.d;
			
			_its.i = new List<NetworkFrame.ItemChance>();
			
			foreach (NetworkFrame.MsgPataAwardItemInfo _eit in m_item_info.i)
			{
				NetworkFrame.ItemChance _ic = new NetworkFrame.ItemChance();
				_ic.a = _eit.a;
				_ic.i = _eit.i;
				_ic.r = _eit.r;
				
				_its.i.Add(_ic);
			}
			
			_its.icon = m_item_info.icon;
			_its.n = m_item_info.n;
			_its.q = m_item_info.q;
			_its.r = m_item_info.r;
			_its.t = m_item_info.t;
			
			List<NetworkFrame.ItemSet> _list = new List<NetworkFrame.ItemSet>();
			
			_list.Add(_its);
			
			UIHandler.Instance.ShowControl("ItemGroupInfoControl", (obj) =>{
				ItemGroupInfoController _igic = obj.GetComponent<ItemGroupInfoController>();
				
				_igic.Init().SetItems(_list, 1,null,null);
			});
		}
		
		/// <summary>
		/// Checks the level before the coins, so a player short on both sees the level message.
		/// Only when both hold is request 159004 sent with the user id and award id.
		/// </summary>
		public void click()
		{
			if (PataPageControl.get_single().get_sys().get_pata_info().data.h >= m_need_level)
			{
			    if (GameCore.GameInfo.Bank.Pata_Coin >= m_item_info.a2)
			    {
				    NetworkFrame.NetworkArgument _na = new NetworkFrame.NetworkArgument();
			
				    _na.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
			
				    _na.AddParam("iid", m_item_info.i1.ToString());
	            
				    NetworkFrame.NetworkHandler.Instance.Request(159004u, 
					    _na, ok_del, error_del);
			    }
			    else
			    {
				    UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly,
					    string.Empty, NLocalizer.get_single().get_element(583).get_info());
			    }
			}
			else
			{
				UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly,
					    string.Empty, NLocalizer.get_single().get_element(584).get_info());
			}
		}
		
		/// <summary>
		/// On success it records the exchange event, shows the rewards and applies them to local
		/// data. Then it refreshes every entry so buttons and red texts match the new balance.
		/// </summary>
		void ok_del(uint msgId, object msg)
		{
			NetworkFrame.MsgBaseRewardRoot _lri =
				(NetworkFrame.MsgBaseRewardRoot)msg;
			
			Dictionary<string, object> eventData = new Dictionary<string, object>();
        	eventData.Add("itemId", m_item_info.i1);
        	Single<TalkingDataMgr>.Instance.EventOnEvent("BadgesExchange", eventData);
			
			// This list is built before AddItems applies the same rewards to local data.
			List<NetworkFrame.AttElement> _list = GameCore.GameInfo.GetAddedBankInfo(_lri.i1);
			
	        UIHandler.Instance.ShowControl("ItemGroupInfoControl", (obj) =>{
				ItemGroupInfoController _igic = obj.GetComponent<ItemGroupInfoController>();
				
				_igic.Init().SetItems(_list, _lri.i2, _lri.cards, null, null);
				
				_igic.Title = NLocalizer.get_single().get_element(9000313).get_info();
			});
			
			GameCore.GameInfo.AddItems(_lri.i1, _lri.i2, _lri.cards);
			
			PataPageControl.get_single().refresh_award();
		}
		
		/// <summary>
		/// Shows the server's error text in a confirm-only dialog.
		/// </summary>
		void error_del(uint msgId, object err)
		{
			NetworkFrame.ErrMessage _lri =
				(NetworkFrame.ErrMessage)err;
			
			UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly,
				null, _lri.msg);
		}
		
		public void set_enable(bool _enable)
		{
			m_go.SetActive(_enable);
		}
	}
}

public class PataAwarder
{
	/// <summary>
	/// Horizontal spacing between award entries.
	/// </summary>
	public const float mc_award_dis = 260.0f;
	
	/// <summary>
	/// Horizontal spacing between level tabs, also used to move the focus marker.
	/// </summary>
	const float mc_dis = 120;
	
	GameObject m_root = null;
	
	GameObject m_focus_go = null;
	
	Vector3 m_focus_bpos;
	
	GameObject m_left_button = null;
	
	GameObject m_right_button = null;
	
	NetworkFrame.MsgPataAwardInfo m_award_info = null;
	
	/// <summary>
	/// Visible tab window over level groups: from m_bindex up to but not including m_eindex, at
	/// most five wide.
	/// </summary>
	int m_bindex = 0;
	int m_eindex = 5;
	
	/// <summary>
	/// Selected level group, used as the index into m_award_info.data.
	/// </summary>
	int m_level;
	
	List<UILabel> m_top_list = new List<UILabel>();
	
	List<PataAwardItem> m_award_list = new List<PataAwardItem>();
	
	GameObject m_award_unit = null;
	
	/// <summary>
	/// Builds five tabs from one template plus four clones spaced 120 apart, with keys 1 to 4 on
	/// the clones. A tab's key is therefore its position in the window, 0 to 4.
	/// </summary>
	public PataAwarder(GameObject _root)
	{
		m_root = _root;
		
		m_left_button = m_root.transform.FindChild("LeftButton").gameObject;
		
		m_right_button = m_root.transform.FindChild("RightButton").gameObject;
		
		GameObject _top_init_unit = 
			m_root.transform.FindChild("LevelUnit").gameObject;
		
		m_top_list.Add(_top_init_unit.transform.FindChild("Label").GetComponent<UILabel>());
		
		for (int i = 0; i < 4; i++)
		{
			GameObject _tmp_top = GameObject.Instantiate(_top_init_unit) as GameObject;

		    _tmp_top.transform.parent = _top_init_unit.transform.parent;
		
		    _tmp_top.transform.localPosition = 
			    _top_init_unit.transform.localPosition + new Vector3((i + 1) * mc_dis, 0);
			
			_tmp_top.transform.localScale = Vector3.one;
			
			_tmp_top.transform.FindChild("Label").GetComponent<UIButtonKeyMessage>().key = i + 1;
			
			m_top_list.Add(_tmp_top.transform.FindChild("Label").GetComponent<UILabel>());
		}
   
        m_focus_go = m_root.transform.FindChild("Focus").gameObject;
		
		m_focus_bpos = m_focus_go.transform.localPosition;
		
		m_award_unit = m_root.transform.FindChild("Window Root").
			FindChild("UIPanel (Clipped View)").FindChild("UIGrid").
			FindChild("AwardUnit").gameObject;
			
		m_award_list.Add(new PataAwardItem(m_award_unit));
		
		// The paging arrows are only switched on here, and only when there are more than five
		// groups.
		if (PataDater.LevelCollNum > 5)
		{
		    m_left_button.SetActive(true);
		
		    m_right_button.SetActive(true);
		}
		
		refresh_top();
	}
	
	/// <summary>
	/// Hides all five tabs, then labels and shows eindex − bindex of them; with twelve groups the
	/// third window (10 to 12) shows two.
	/// </summary>
	void refresh_top()
	{ 
		for (int i = 0; i < 5; i++)
		{
			m_top_list[i].transform.parent.gameObject.SetActive(false);
		}
		
		for (int i = m_bindex; i < m_eindex; i++)
		{
			m_top_list[i - m_bindex].text = string.Format(
		            NLocalizer.get_single().get_element(532).get_info ()
		            , PataSys.get_pata_level_num(i));
			
			m_top_list[i - m_bindex].transform.parent.gameObject.SetActive(true);
		}
		
		refresh_level();
	}
	
	/// <summary>
	/// Asks the server (159003) for the award lists; the reply lands in pata_award_del.
	/// </summary>
	public void refresh_info()
	{
		NetworkFrame.NetworkArgument _na = new NetworkFrame.NetworkArgument();
		
		_na.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
		
	    NetworkFrame.NetworkHandler.Instance.Request(159003u, 
			_na, pata_award_del, error_del);
	}
	
	public void refresh_award()
	{
		PataPageControl.get_single().m_money_line.text = GameCore.GameInfo.Bank.Pata_Coin.ToString();
		
		foreach (PataAwardItem _pai in m_award_list)
		{
			_pai.refresh();
		}
	}
	
	/// <summary>
	/// On the first show the award data is fetched; later shows only recheck affordability against
	/// the stored data.
	/// </summary>
	public void switch_active(bool _active)
	{
		m_root.SetActive(_active);
		
		if (_active)
		{
		    PataPageControl.get_single().m_money_line.text = GameCore.GameInfo.Bank.Pata_Coin.ToString();
		
		    if (m_award_info == null)
		    {
			    refresh_info();
		    }
		    else
		    {
			    refresh_award();
		    }
			
			ClientEventSys.get_single().send_event(ClientEventType.ENTER_PATA_AWARD_PAGE);
		}
	}
	
	/// <summary>
	/// Moves the focus marker under the tab for _level, counted in tab steps from its starting
	/// position.
	/// </summary>
	public void focus_index(int _level)
	{
		m_focus_go.transform.localPosition = m_focus_bpos + 
			new Vector3((_level - m_bindex)* mc_dis, 0);
	}
	
	void pata_award_del(uint msgId, object msg)
	{
		m_award_info = (NetworkFrame.MsgPataAwardInfo)msg;
		
		refresh_level();
	}
	
	void error_del(uint msgId, object err)
	{
		NetworkFrame.ErrMessage _error = (NetworkFrame.ErrMessage)err;
		
		// Error code 201 is dropped without a dialog.
		if (_error.code != 201)
		{
		    UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, 
			    null, (err as NetworkFrame.ErrMessage).msg);
		}
	}
	
	/// <summary>
	/// Returns until award data has arrived. Otherwise it reuses pooled entries for the selected
	/// group, cloning the template when the pool runs short. Entries beyond the group's count are
	/// hidden.
	/// </summary>
	void refresh_level()
	{
		if (m_award_info == null)
			return;
		
		focus_index(m_level);
		
		int _award_index = 0;
		
		foreach (NetworkFrame.MsgPataAwardItem _pai in m_award_info.data[m_level])
		{
			if (m_award_list.Count <= _award_index)
			{
				GameObject _tmp_award = GameObject.Instantiate(m_award_unit) as GameObject;
			
		        _tmp_award.transform.parent = m_award_unit.transform.parent;
		
		        _tmp_award.transform.localScale = Vector3.one;
			
			    m_award_list.Add(new PataAwardItem(_tmp_award));
			}
		
		    m_award_list[_award_index].update_info(_pai, _award_index, m_level);
		
		    m_award_list[_award_index].set_enable(true);
			
			_award_index++;
		}
		
		for (int i = _award_index; i < m_award_list.Count; i++)
		{
			m_award_list[i].set_enable(false);
		}
		
		refresh_award();
	}
	
	/// <summary>
	/// _index is the tab key 0 to 4, so the group is the window start plus it.
	/// </summary>
	public void level_b(int _index)
	{
		m_level = m_bindex + _index;
		
		refresh_level();
	}
	
	public void award_click(int _index)
	{
		m_award_list[_index].click();
	}
	
	public void item_click(int _index)
	{
		m_award_list[_index].item_click();
	}
	
	/// <summary>
	/// Moves back one window of five and selects its last tab.
	/// </summary>
	public void left_b()
	{
		if (m_bindex >= 5)
		{
			  m_bindex -= 5;
			
			  m_eindex = m_bindex + 5;
			
			  m_level = m_eindex - 1;
			
		    refresh_top();	
		}
	}
	
	/// <summary>
	/// Moves forward one window, clamping the end to the group count, and selects its first tab;
	/// with 12 groups, window 5–10 becomes 10–12.
	/// </summary>
	public void right_b()
	{
		if (m_eindex < PataDater.LevelCollNum)
		{
			m_bindex += 5;
			
			m_eindex += 5;
			
			if (m_eindex > PataDater.LevelCollNum)
			{
				m_eindex = PataDater.LevelCollNum;
			}
			
			m_level = m_bindex;
			
			refresh_top();
		}
	}
}
