using UnityEngine;
using System.Collections.Generic;
using NetworkFrame;
using UIManager;
using GameCore;



/// <summary>
/// 订阅消息页
/// </summary>


namespace meltania
{
	public class NaEventPage
	{
		private int m_request_seq;
		private const float mc_wait_time = 5.0f;
		private const int mc_page_num = 10;
		
        private NaEventType m_event_type;

		private GameObject m_root;
		private Transform m_member_root;
		private Transform m_trans;
		
		
		private string m_bottom_index;
		private UIScrollBar m_bar;
		private UISprite m_new_spirite;
		
		private bool m_busy;
		private LinkedList<NaEvent> m_event_list = new LinkedList<NaEvent>();
		private float m_wait_tick = -1.0f;

		private GameObject m_tiper;

		public NaEventPage(NaEventType _type, GameObject _root)
		{
            m_event_type = _type;
			
			m_root = _root;
			m_member_root = m_root.transform.FindChild("MemberList/Window Root/UIPanel (Clipped View)/UIGrid");
			m_trans = m_member_root.transform.parent;
			m_bar = m_root.transform.FindChild("MemberList/Window Root/Scroll Bar").GetComponent<UIScrollBar>();
			m_new_spirite = m_root.transform.parent.FindChild("new").GetComponent<UISprite>();
			m_new_spirite.enabled = false;
			m_tiper = m_root.transform.parent.FindChild("View/Tiper").gameObject;
		}
		
		public GameObject get_go()
		{
			return m_root;
		}
		
		public void set_active(bool _active)
		{
			// Entries refresh their visuals before the page is shown, so read state changed while
			// hidden is picked up.
			if(_active)
			{
				foreach(NaEvent ne in m_event_list)
				{
					ne.switch_state();
				}
			}
			
			m_root.SetActive(_active);
		}
		
		public bool refresh_new()
		{
			foreach(NaEvent ne in m_event_list)
			{
				if(ne.is_new())
				{
					m_new_spirite.enabled = true;
					return true;
				}
			}
			
			m_new_spirite.enabled = false;
			return false;
		}
		
		/// <summary>
		/// Marks every entry with this id as read, then updates the page marker from what is still
		/// new.
		/// </summary>
		public bool refresh_new(string _id)
		{
			foreach(NaEvent ne in m_event_list)
			{
				if(ne.get_id() == _id)
				{
					ne.set_readed();
				}
			}
			
			foreach(NaEvent ne in m_event_list)
			{
				if(ne.is_new())
				{
					m_new_spirite.enabled = true;
					return true;
				}
			}
			
			m_new_spirite.enabled = false;
			return false;
		}
		
		public void refresh_data()
		{
			// Clearing the cursor makes the next request fetch the first page; entries are
			// released before the list is cleared so their UI is freed.
			m_bottom_index = null;
			
			foreach( NaEvent ne in m_event_list )
			{
				ne.release();
			}
			
			m_event_list.Clear();
			// KVPlatfrom
			if(m_event_type == NaEventType.SYSTERM && KNPlatformHandler.CheckMessage())
			{
				if(KNPlatformHandler.CustomerServiceMessageCount > 0)
				{
					NetworkFrame.EventMsgInfo em = new NetworkFrame.EventMsgInfo();
					// 100 and 101 are cast to the sub type in build_event and map to the two
					// platform message kinds.
					em.t = 100;
					em.m = string.Format(NLocalizer.get_single().get_info(9000371), KNPlatformHandler.CustomerServiceMessageCount);
					m_event_list.AddLast(build_event(em));
				}
				if(KNPlatformHandler.SystemMessageCount > 0)
				{
					NetworkFrame.EventMsgInfo em = new NetworkFrame.EventMsgInfo();
					em.t = 101;
					em.m = string.Format(NLocalizer.get_single().get_info(9000372), KNPlatformHandler.SystemMessageCount);
					m_event_list.AddLast(build_event(em));
				}
				check();
			}
			// A request still in flight is dropped, so its reply cannot land in the cleared list.
			m_request_seq ++;
			m_busy = false;
			refresh_down_dir();
		}
		
		private void refresh_down_dir()
		{
			// Only one page request may be in flight; the flag is cleared in bottom_del and
			// fail_del, so a reply that never arrives blocks further paging until the next refresh.
			if(m_busy)
			{ return; }
			
			m_busy = true;
			
			NetworkFrame.NetworkArgument t_netArgv = new NetworkFrame.NetworkArgument();
			t_netArgv.AddParam("uid",GameInfo.mUserID.ToString());
			t_netArgv.AddParam("thetype", "0");
			t_netArgv.AddParam("category", ((int)m_event_type).ToString());
			
			if(m_bottom_index != null)
			{
				t_netArgv.AddParam("ind", m_bottom_index);
			}
			
			
			
			
			int t_seq = m_request_seq;
			NetworkFrame.NetworkHandler.Instance.Request(155001,t_netArgv,
				(uint _id, object _msg) => { if(t_seq == m_request_seq) { bottom_del(_id, _msg); } },
				(uint _id, object _err) => { if(t_seq == m_request_seq) { fail_del(_id, _err); } });
		}
		
		private void check()
		{
			bool t_new_flag = false;
			
			int _index = 0;
			
			// The paging cursor is rebuilt from scratch each time; it ends as the id of the last
			// server entry in the list and stays null when only platform entries are present.
			m_bottom_index = null;
			
			foreach( NaEvent ne in m_event_list )
			{
				// KVPlatform
				if(ne.get_type() != NaEventSubType.Kick9_Msg_CS && ne.get_type() != NaEventSubType.Kick9_Msg_System)
				{
					m_bottom_index = ne.get_id();
				}
				if(ne.is_new())
				{
					t_new_flag = true;
				}
				// Each entry gets its position in the list; click finds its target by counting to
				// that same position, so the two must stay in step.
				ne.update_index(_index);
				_index ++;
			}
			
			m_new_spirite.enabled = t_new_flag;
			
			// The page marker is set first, then the controller recomputes the overall marker,
			// which presumably reads this page's state.
			EventPageController.get_single().refresh_new();
		}
		
		
		private void bottom_del(uint msgId, object msg){
			NetworkFrame.EventMsgData _emd = (NetworkFrame.EventMsgData)msg;
			
			// An empty reply leaves the list and cursor unchanged, so later drags ask for the same
			// page again once the cooldown ends.
			if(_emd.data.Count > 0)
			{
				foreach(NetworkFrame.EventMsgInfo _em in _emd.data)
				{
					m_event_list.AddLast(build_event(_em));
				}
				
				check();
			}
			m_busy = false;
			m_wait_tick = mc_wait_time;
			
			// The empty-list tip is shown only after the server answers, so platform entries alone
			// are enough to hide it.
			if(m_event_list.Count == 0)
			{
				m_tiper.SetActive(true);
			}
			else
			{
				m_tiper.SetActive(false);
			}
		}
		
		private NaEvent build_event(NetworkFrame.EventMsgInfo _e)
		{
			NaEvent ret = null;
			NaEventSubType _type = (NaEventSubType)_e.t;
			switch(_type)
			{
			case NaEventSubType.Friend_Combination:
			case NaEventSubType.League_Combination:
                ret = new NaeIntegration();
				break;
			case NaEventSubType.Friend_Encourage:
				ret = new NaeEncourage();
				break;
			case NaEventSubType.Kick9_Msg_CS:
			case NaEventSubType.Kick9_Msg_System:
				ret = new NaeLanvoVanMsg();
				break;
			default:
				ret = new NaeDummy();
				break;
			}
			ret.bound_root(m_member_root, _e);
			return ret;
		}
		
		private void fail_del(uint msgId, object err)
		{
			m_busy = false;
			m_wait_tick = mc_wait_time;
			
			UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, null, ((err as ErrMessage).msg));
		}
		
		public void fix_update()
		{
			if(m_wait_tick > 0.0f)
			{
				// The cooldown counts down in the fixed step and is read in update; it is set to
				// mc_wait_time after every reply, success or failure.
				m_wait_tick -= Time.deltaTime;
			}
		}
		
		public void update()
		{
			// Polling is skipped while the cooldown runs, so one long drag at the bottom sends at
			// most one page request every mc_wait_time seconds.
			if(m_wait_tick <= 0.0f)
			{
				
				foreach (Touch touch in Input.touches)
				{
					if (touch.phase == TouchPhase.Moved)
					{
						drag();
						break;
					}
				}
				// Pressing the mouse button (drag finger) 
				if (Input.GetMouseButton(0))
				{
					drag();
				}
			}
		}
		
		private void drag()
		{
			// Loads the next page only when the list is dragged past 600 units and the scroll bar
			// is fully at the bottom, so ordinary scrolling inside the list never triggers a
			// request.
			if(m_trans.localPosition.y >= 600 && m_bar.scrollValue == 1.0f)
			{ refresh_down_dir(); }
		}
		
		public void click(bool _main, int _index)
		{
			int t_count = 0;
			
			foreach(NaEvent ne in m_event_list)
			{
				if(t_count == _index)
				{
					ne.click(_main);
					break;
				}
				
				t_count ++;
			}
		}
	}
	
	/// <summary>
	/// 拜访次数用的子页
	/// </summary>
	public class NaEventSubPage
	{
		private int m_request_seq;
		private const float mc_wait_time = 5.0f;
		private const int mc_page_num = 10;
		
		private NaEventType m_event_type;
		
		private GameObject m_root;
		private Transform m_member_root;
		private Transform m_trans;
		
		private string m_bottom_index; // 日志部分
		private UIScrollBar m_bar;
		private UISprite m_new_spirite;
		
		private bool m_busy;
		private LinkedList<NaEvent> m_event_list = new LinkedList<NaEvent>();
		private float m_wait_tick = -1.0f;

		private GameObject m_tiper;
		
		private int m_click_time; // 点击了几次按钮
		private NaEventSubType m_event_sub_type;
		private GameObject m_button_obj;
		private UILabel  m_button_label;
		private string m_id;
		private NumFlyer m_flyer;
		
		
		public NaEventSubPage(NaEventType _type, GameObject _root)
		{
			m_event_type = _type;
			
			m_root = _root;
			m_member_root = m_root.transform.FindChild("MemberList/Window Root/UIPanel (Clipped View)/UIGrid");
			m_trans = m_member_root.transform.parent;
			m_bar = m_root.transform.FindChild("MemberList/Window Root/Scroll Bar").GetComponent<UIScrollBar>();
			m_new_spirite = m_root.transform.parent.FindChild("new").GetComponent<UISprite>();
			m_new_spirite.enabled = false;
			m_tiper = m_root.transform.parent.FindChild("View/Tiper").gameObject;
			m_button_obj = m_root.transform.parent.FindChild("View/Button").gameObject;
			m_button_label = m_root.transform.parent.FindChild("View/Button/Label").GetComponent<UILabel>();
			m_flyer = m_root.transform.parent.FindChild("View/NumFlyer").GetComponent<NumFlyer>();
		}
		
		public GameObject get_go()
		{
			return m_root;
		}
		
		/// <summary>
		/// Each activation resets the claim step and shows the button again; sub types other than
		/// the two combinations keep the previous label.
		/// </summary>
		public void set_active(bool _active, NaEventSubType sub_type = NaEventSubType.Friend_Combination, string id = "")
		{
			m_root.SetActive(_active);
			if(_active)
			{
				m_event_sub_type = sub_type;
				m_id = id;
				m_click_time = 0;
				m_button_obj.SetActive(true);
				
				if(m_event_sub_type == NaEventSubType.Friend_Combination)
				{
                    m_button_label.text = NLocalizer.get_single().get_info(9000079);
				}
				else if(m_event_sub_type == NaEventSubType.League_Combination)
				{
                   
                    m_button_label.text = NLocalizer.get_single().get_info(9000081); 
				}
				
				foreach(NaEvent ne in m_event_list)
				{
					ne.switch_state();
				}
			}
		}
		
		/// <summary>
		/// For friends the first press claims all encouragements and the second returns them all;
		/// the counter only advances in encourage_del, so a failed claim can be retried and a third
		/// press does nothing.
		/// </summary>
		public void OnClick()
		{
			if(m_event_sub_type == NaEventSubType.Friend_Combination)
			{
				
				if(m_click_time == 0)
				{
					SendClaimAllEncourage();
                }
                else if (m_click_time == 1)
				{
					SendAllEncourageBack();
				}
			}
			else if(m_event_sub_type == NaEventSubType.League_Combination)
			{
				SendAllClaimRewards();
			}
		}
		
		private void SendClaimAllEncourage()
		{
			NetworkFrame.NetworkArgument t_netArgv = new NetworkFrame.NetworkArgument();
			t_netArgv.AddParam("uid",GameInfo.mUserID.ToString());
			NetworkFrame.NetworkHandler.Instance.Request(154110,t_netArgv, encourage_del, encourage_fail_del);
		}
		
		private void encourage_del(uint msgId, object msg)
		{
			NetworkFrame.MsgFriendGuwuResult _br = (NetworkFrame.MsgFriendGuwuResult)msg;

            // The label switches to the return action only after the claim succeeds.
            m_button_label.text = NLocalizer.get_single().get_info(9000080);
			EventPageController.get_single().refresh_new(m_id);
			
			m_click_time ++;
			
			
			// 添加物品
			if(m_flyer != null)
			{
				List<AttElement> t_added_list = GameInfo.GetAddedBankInfo(_br.data);
				foreach(AttElement _ae in t_added_list)
				{
					// Only positive gains are shown and added to the encouragement tally.
					if(_ae.a > 0)
					{
						m_flyer.push(NewStaticData.Instance.GetName(_ae.i)+"+"+_ae.a, 100);
						FriendDatar.get_single().add_get_enconrage(_ae.a);
					}
				}
				m_flyer.fly();
			}
			
			GameInfo.AddItems(_br.data);
		}
		
		private void encourage_fail_del(uint msgId, object err)
		{
			UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, null, ((err as ErrMessage).msg));
		}
		
		private void SendAllEncourageBack()
		{
			NetworkFrame.NetworkArgument t_netArgv = new NetworkFrame.NetworkArgument();
			
			t_netArgv.AddParam("uid", GameInfo.mUserID.ToString());
			
			NetworkFrame.NetworkHandler.Instance.Request(154111,t_netArgv, encourage_back_del, encourage_fail_del);
		}
		
		private void encourage_back_del(uint msgId, object msg)
		{
			NetworkFrame.MsgFriendGuwuResult _br = (NetworkFrame.MsgFriendGuwuResult)msg;
			
			// After the return step the button is hidden, ending the two-step sequence until the
			// page is reactivated.
			m_button_obj.SetActive(false);
			
			// 添加物品
			if(m_flyer != null)
			{
				List<AttElement> t_added_list = GameInfo.GetAddedBankInfo(_br.data);
				foreach(AttElement _ae in t_added_list)
				{
					if(_ae.a > 0)
					{
						m_flyer.push(NewStaticData.Instance.GetName(_ae.i)+"+"+_ae.a, 100);
						FriendDatar.get_single().add_enconrage_life(_ae.a);
					}
				}
				m_flyer.fly();
			}
			
			GameInfo.AddItems(_br.data);
		}
		
		private void SendAllClaimRewards()
		{
			NetworkFrame.NetworkArgument t_netArgv = new NetworkFrame.NetworkArgument();
			t_netArgv.AddParam("uid", GameInfo.mUserID.ToString());
			
			// A failure here also clears the paging flag and restarts the cooldown, since the
			// page's shared failure handler is used.
			NetworkFrame.NetworkHandler.Instance.Request(155102,t_netArgv, claim_del, fail_del);
		}
		
		private void claim_del(uint msgId, object msg)
		{
			NetworkFrame.MsgBaseRewardRoot _br = (NetworkFrame.MsgBaseRewardRoot)msg;
			EventPageController.get_single().refresh_new(m_id);
			
			m_button_obj.SetActive(false);
			
			
			// Gains are computed before AddItems for the same reason as in encourage_del.
			List<NetworkFrame.AttElement> atts = GameInfo.GetAddedBankInfo(_br.i1);
			GameInfo.AddItems(_br.i1, _br.i2, _br.cards);
			
			UIHandler.Instance.ShowControl("ItemGroupInfoControl",  (GameObject obj) =>{
				ItemGroupInfoController t_controller = obj.GetComponent<ItemGroupInfoController>();
				t_controller.Init().SetItems(atts, _br.i2, _br.cards);
				
			});
		}
		
		
		//---- 下载日志记录------
		
		
		public void refresh_data()
		{
			m_bottom_index = null;
			
			foreach( NaEvent ne in m_event_list )
			{
				ne.release();
			}
			
			m_event_list.Clear();
			// KVPlatform
			if(m_event_type == NaEventType.SYSTERM && KNPlatformHandler.CheckMessage())
			{
				if(KNPlatformHandler.CustomerServiceMessageCount > 0)
				{
					NetworkFrame.EventMsgInfo em = new NetworkFrame.EventMsgInfo();
					em.t = 100;
					em.m = "You have " + KNPlatformHandler.CustomerServiceMessageCount + " unread Customer Services messages.";
					m_event_list.AddLast(build_event(em));
				}
				if(KNPlatformHandler.SystemMessageCount > 0)
				{
					NetworkFrame.EventMsgInfo em = new NetworkFrame.EventMsgInfo();
					em.t = 101;
					em.m = "You have " + KNPlatformHandler.SystemMessageCount + " unread System messages.";
					m_event_list.AddLast(build_event(em));
				}
				check();
			}
			// A request still in flight is dropped, so its reply cannot land in the cleared list.
			m_request_seq ++;
			m_busy = false;
			refresh_down_dir();
		}
		
		private void refresh_down_dir()
		{
			if(m_busy)
			{ return; }
			
			m_busy = true;
			
			NetworkFrame.NetworkArgument t_netArgv = new NetworkFrame.NetworkArgument();
			
			t_netArgv.AddParam("uid",GameInfo.mUserID.ToString());
			// This page filters by the sub type from set_active instead of by page category, so
			// set_active must run before the first refresh.
			t_netArgv.AddParam("type", ((int)m_event_sub_type).ToString());
			
			if(m_bottom_index != null)
			{
				t_netArgv.AddParam("ind", m_bottom_index);
			}
			
			int t_seq = m_request_seq;
			NetworkFrame.NetworkHandler.Instance.Request(155101,t_netArgv,
				(uint _id, object _msg) => { if(t_seq == m_request_seq) { bottom_del(_id, _msg); } },
				(uint _id, object _err) => { if(t_seq == m_request_seq) { fail_del(_id, _err); } });
		}
		
		private void check()
		{
			int _index = 0;
			
			// Unlike the main page, this check does not touch any new-marker; only the cursor and
			// indices are rebuilt.
			m_bottom_index = null;
			
			foreach( NaEvent ne in m_event_list )
			{
				// KVPlatform
				if(ne.get_type() != NaEventSubType.Kick9_Msg_CS && ne.get_type() != NaEventSubType.Kick9_Msg_System)
				{
					m_bottom_index = ne.get_id();
				}
				ne.update_index(_index);

				
				_index ++;
			}


		}
		
		
		private void bottom_del(uint msgId, object msg){
			NetworkFrame.EventMsgData _emd = (NetworkFrame.EventMsgData)msg;
			
			if(_emd.data.Count > 0)
			{
				foreach(NetworkFrame.EventMsgInfo _em in _emd.data)
				{
					m_event_list.AddLast(build_event(_em));
				}
				
				check();
			}
			m_busy = false;
			m_wait_tick = mc_wait_time;
			
			if(m_event_list.Count == 0)
			{
				m_tiper.SetActive(true);
			}
			else
			{
				m_tiper.SetActive(false);
			}
		}
		
		private NaEvent build_event(NetworkFrame.EventMsgInfo _e)
		{
			NaEvent ret = null;
			NaEventSubType _type = (NaEventSubType)_e.t;
			switch(_type)
			{
			case NaEventSubType.Friend_Encourage:
				ret = new NaeEncourage();
				break;
			case NaEventSubType.League_Reward:
				ret = new NaeLeagueReward();
				break;
			case NaEventSubType.Kick9_Msg_CS:
			case NaEventSubType.Kick9_Msg_System:
				ret = new NaeLanvoVanMsg();
				break;
			default:
				ret = new NaeDummy();
				break;
			}
			ret.bound_root(m_member_root, _e);
			return ret;
		}
		
		private void fail_del(uint msgId, object err)
		{
			m_busy = false;
			m_wait_tick = mc_wait_time;
			
			UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, null, ((err as ErrMessage).msg));
		}
		
		public void fix_update()
		{
			if(m_wait_tick > 0.0f)
			{
				m_wait_tick -= Time.deltaTime;
			}
		}
		
		public void update()
		{
			if(m_wait_tick <= 0.0f)
			{
				
				foreach (Touch touch in Input.touches)
				{
					if (touch.phase == TouchPhase.Moved)
					{
						drag();
						break;
					}
				}
				// Pressing the mouse button (drag finger) 
				if (Input.GetMouseButton(0))
				{
					drag();
				}
			}
		}
		
		private void drag()
		{
			if(m_trans.localPosition.y >= 600 && m_bar.scrollValue == 1.0f)
			{ refresh_down_dir(); }
		}
		
	}
	
	
	public class NaeDummy : NaEvent
	{
		public NaeDummy()
        {}
		
		public override void switch_state()
		{
			// Read entries are greyed out; new ones use the title and time colours.
			if(m_new)
			{
				m_info.color = titleColor;
				m_time.color = timeColor;
			}
			else
			{m_time.color =m_info.color = UnityEngine.Color.grey;}
			
			switch(m_sub_event_type)
			{
			default:
				if(m_new)
				{
					m_button_label.text = NLocalizer.get_single().get_info(95);
					m_button.SetActive(true);
					m_sub_button.SetActive(false);
				}
				else
				{
					m_button.SetActive(false);
					m_sub_button.SetActive(false);
				}
				break;
			case NaEventSubType.Friend_Apply:
				if(m_new)
				{
					m_button_label.text = NLocalizer.get_single().get_info(405);
					m_button.SetActive(true);
					m_sub_button_label.text = NLocalizer.get_single().get_info(406);
					m_sub_button.SetActive(true);
				}
				else
				{
					m_button.SetActive(false);
					m_sub_button.SetActive(false);
				}
				break;
			case NaEventSubType.SYS_GIFT:
				if(m_new)
				{
					// Paid gifts swap the claim button for the pay buttons; once read, the extra
					// pay button stays visible but greyed.
					if(m_isPay)
					{
						m_button_label.text = NLocalizer.get_single().get_info(407);
						m_button.SetActive(false);
						
						m_pay_button.SetActive(true);
						m_pay_button_ex.SetActive(true);
						
						m_pay_button_ex.transform.FindChild("Background").gameObject.GetComponent<UISprite>().color = UnityEngine.Color.white;
						m_pay_button_ex.transform.FindChild("Diamond").gameObject.GetComponent<UISprite>().color = UnityEngine.Color.white;
						m_pay_button_ex.transform.FindChild("Label").gameObject.GetComponent<UILabel>().color = UnityEngine.Color.white;
					}
					else
					{
						m_button_label.text = NLocalizer.get_single().get_info(407);
						m_button.SetActive(true);
						
						m_pay_button.SetActive(false);
						m_pay_button_ex.SetActive(false);
					}
					
					
					m_sub_button_label.text = NLocalizer.get_single().get_info(1064);
					m_sub_button.SetActive(true);
				}
				else
				{
					m_button.SetActive(false);
					m_sub_button.SetActive(false);
					if(m_isPay)
					{
						m_pay_button.SetActive(false);
						m_pay_button_ex.SetActive(true);
						m_pay_button_ex.transform.FindChild("Background").gameObject.GetComponent<UISprite>().color = UnityEngine.Color.gray;
						m_pay_button_ex.transform.FindChild("Diamond").gameObject.GetComponent<UISprite>().color = UnityEngine.Color.gray;
						m_pay_button_ex.transform.FindChild("Label").gameObject.GetComponent<UILabel>().color = UnityEngine.Color.gray;
					}
					
				}
				break;
				
				
				
			case NaEventSubType.Friend_Fighting:
				m_button_label.text = NLocalizer.get_single().get_info(408);
				m_button.SetActive(true);
				
				// en_w of 1 shows Win and 0 shows Loss; other values show neither.
				if(m_event_msg.en_w == 1)
				{
					m_win_loss_obj.transform.FindChild("Win").gameObject.SetActive(true);
				}
				else if (m_event_msg.en_w == 0)
				{
					m_win_loss_obj.transform.FindChild("Loss").gameObject.SetActive(true);
				}
				
				if(m_new)
				{
					m_sub_button_label.text = NLocalizer.get_single().get_info(95);
					m_sub_button.SetActive(true);
				}
				else
				{
					m_sub_button.SetActive(false);
				}
				break;
			}
		}
		
		/// <summary>
		/// 点击
		/// </summary>
		/// <param name="_main">If set to <c>true</c> this is a main button (领取按钮).</param>
		public override void click(bool _main)
		{
			switch(m_sub_event_type)
			{
			default:
				NetworkFrame.NetworkArgument t_netArgv = new NetworkFrame.NetworkArgument();
				t_netArgv.AddParam("uid", GameInfo.mUserID.ToString());
				t_netArgv.AddParam("mcid", m_id);
				t_netArgv.AddParam("yesno", "1");
				NetworkFrame.NetworkHandler.Instance.Request(155002,t_netArgv, ok_del, fail_del);
				break;
			case NaEventSubType.SYS_GIFT:
				if(_main)
				{
					NetworkFrame.NetworkArgument t_netArgv2 = new NetworkFrame.NetworkArgument();
					
					t_netArgv2.AddParam("uid", GameInfo.mUserID.ToString());
					t_netArgv2.AddParam("mcid", m_id);
					t_netArgv2.AddParam("yesno", "1");
					NetworkFrame.NetworkHandler.Instance.Request(155004,t_netArgv2, claim_del, fail_del);
				}
				else
				{
					List<NetworkFrame.AttElement> _alist = new List<NetworkFrame.AttElement>();
					foreach(NetworkFrame.EventMsgRewardElement _e in m_event_msg.o.i1 )
					{
						NetworkFrame.AttElement ae = new NetworkFrame.AttElement();
						ae.notCheckDirty = true;
						
						ae.i = _e.i;
						// Preview amounts are the gift count o.a times each item amount, for
						// example 3 gifts of 5 coins preview as 15.
						ae.a = m_event_msg.o.a * _e.a;
						_alist.Add(ae);
					}
					
					List<NetworkFrame.Equip> _elist = new List<NetworkFrame.Equip>();
					foreach(NetworkFrame.EventMsgRewardElement _e in m_event_msg.o.i2)
					{
						NetworkFrame.Equip eq = new NetworkFrame.Equip();
						eq.i = _e.i;
						eq.num = m_event_msg.o.a * _e.a;
						_elist.Add(eq);
					}
					
					List<NetworkFrame.Card> _clist = new List<NetworkFrame.Card>();
					foreach(NetworkFrame.EventMsgRewardElement _e in m_event_msg.o.cards)
					{
						NetworkFrame.Card cd = new NetworkFrame.Card();
						cd.i = _e.i;
						cd.num = m_event_msg.o.a * _e.a;
						_clist.Add(cd);
					}
					
					UIHandler.Instance.ShowControl( "ItemGroupInfoControl", (GameObject obj) =>
					                               {
						ItemGroupInfoController t_controller = obj.GetComponent<ItemGroupInfoController>();
						t_controller.Init().SetItems(_alist, _elist, _clist, m_event_msg.en_ct);
					});
				}
				
				break;
				
			case NaEventSubType.Friend_Apply:
				//申请好友
				NetworkFrame.NetworkArgument friend_apply_argument = new NetworkFrame.NetworkArgument();
				
				friend_apply_argument.AddParam("uid", GameInfo.mUserID.ToString());
				friend_apply_argument.AddParam("mcid", m_id);
				
				// The same request accepts or declines the friend request, with yesno set to 1 or
				// 0.
				if(_main)
				{
					friend_apply_argument.AddParam("yesno", "1");
				}
				else
				{
					friend_apply_argument.AddParam("yesno", "0");
				}
				
				NetworkFrame.NetworkHandler.Instance.Request(155002,friend_apply_argument, friend_apply_del, fail_del);
				
				break;
				
			case NaEventSubType.Friend_Fighting:
				if(_main)
				{
					// The replay is fetched once and kept in m_replay_info, so later clicks open
					// it without another request.
					if(m_replay_info == null)
					{
						NetworkFrame.NetworkArgument t_netArgv2 = new NetworkFrame.NetworkArgument();
						t_netArgv2.AddParam("uid", GameInfo.mUserID.ToString());
						t_netArgv2.AddParam("fid", m_att1);
						NetworkFrame.NetworkHandler.Instance.Request(155003,t_netArgv2, fight_ok_del, fail_del);
					}
					else
					{
						GameCore.GameInfo.mReplayInfo = m_replay_info;
						UIManager.UIHandler.Instance.ShowPage("MatchReadyPage");
					}
				}
				
				// Watching a replay and marking it read are separate requests; a new entry sends
				// both on the same click.
				if(m_new)
				{
					NetworkFrame.NetworkArgument t_netArgv3 = new NetworkFrame.NetworkArgument();
					t_netArgv3.AddParam("uid", GameInfo.mUserID.ToString());
					t_netArgv3.AddParam("mcid", m_id);
					t_netArgv3.AddParam("yesno", "1");
					NetworkFrame.NetworkHandler.Instance.Request(155002,t_netArgv3, ok_del, fail_del);
				}
				
				break;
			}
			
			
		}
		
		private void friend_apply_del(uint msgId, object msg)
		{
			m_new = false;
			switch_state();
			EventPageController.get_single().refresh_new(m_id);
		}
		
		private void ok_del(uint msgId, object msg)
		{
			m_new = false;
			switch_state();
			EventPageController.get_single().refresh_new(m_id);
		}
		
		private void fail_del(uint msgId, object err)
		{
			ErrMessage eMsg =(err as ErrMessage);
			// Code 201 also marks the entry as read, so the buttons hide even though the request
			// failed.
			if(eMsg.code == 201)
			{
				m_new = false;
				switch_state();
			}
			UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, null, ((err as ErrMessage).msg));
		}
		
		
		private void claim_del(uint msgId, object msg)
		{
			m_new = false;
			switch_state();
			
			NetworkFrame.MsgBaseRewardRoot _br = (NetworkFrame.MsgBaseRewardRoot)msg;
			EventPageController.get_single().refresh_new(m_id);
			
			
			List<NetworkFrame.AttElement> atts = GameInfo.GetAddedBankInfo(_br.i1);
			GameInfo.AddItems(_br.i1, _br.i2, _br.cards);
			
			UIHandler.Instance.ShowControl("ItemGroupInfoControl",  (GameObject obj) =>{
				ItemGroupInfoController t_controller = obj.GetComponent<ItemGroupInfoController>();
				t_controller.Init().SetItems(atts, _br.i2, _br.cards, m_event_msg.en_ct);
				
			});
			
		}
		
		private void fight_ok_del(uint msgId, object msg)
		{
			m_new = false;
			switch_state();
			
			// The replay is stored both globally for the match page and on the entry for later
			// clicks; the type and field are set only on this path.
			NetworkFrame.MsgReplayInfo _mri = (NetworkFrame.MsgReplayInfo)msg;
			GameCore.GameInfo.mReplayInfo = _mri.replay;
			GameCore.GameInfo.mReplayType = GameCore.REPLAY_TYPE.EVENT;
			GameCore.GameInfo.mFieldType = GameCore.FIELD_TYPE.TRAIN;
			UIManager.UIHandler.Instance.ShowPage("MatchReadyPage");
			
			m_replay_info = _mri.replay;
		}
	}
}
