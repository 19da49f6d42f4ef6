/*
 * Manages one row of a friend or apply list. The constructor clones the row prefab under the list
 * root and caches its widgets. The list type picks the button label, whether the challenge button
 * shows, and what a click does. `update_info` fills the name, level, last-seen text and head
 * texture, places the row by index, and wires three buttons to send that index to a target object.
 * A successful request, or `set_finish`, locks the row until `update_info` runs again. `cclick`
 * fetches a replay and opens the match page.
 */
using UnityEngine;
using System.Collections.Generic;
using NetworkFrame;
using ResourceLoad;
using GameCore;
using System;

namespace meltania
{
	public class SelectFriendUnit
	{
		/// <summary>
		/// Chooses the button label, the challenge button's visibility and the request that `click`
		/// sends.
		/// </summary>
		private FriendMemeberListType m_type;
		private MsgFriendInfo m_raw_card;
		
		private Transform m_root;
		private GameObject m_go;
		private UILabel m_name_label;
		private UILabel m_level_label;
		private UILabel m_time_label;
		private UITexture m_head;

		/// <summary>
		/// The other player's id, sent as `twuid`.
		/// </summary>
		private long m_wuid;
		private Transform m_button_root;

		/// <summary>
		/// While true, `click` does nothing. `update_info` clears it so that a reused row is
		/// clickable again.
		/// </summary>
		private bool m_finish;
		private NumFlyer m_flyer;
		
		
		public SelectFriendUnit(GameObject _pref, Transform _root, FriendMemeberListType _type)
		{

			m_type = _type;
			m_root = _root;
			
			m_go = GameObject.Instantiate (_pref) as GameObject;		

			m_go.transform.parent = m_root;
			m_go.transform.localScale = Vector3.one;
			m_name_label=m_go.transform.FindChild("Name").GetComponent<UILabel>();
			m_level_label=m_go.transform.FindChild("Level").GetComponent<UILabel>();
			m_time_label=m_go.transform.FindChild("Time").GetComponent<UILabel>();
			m_flyer=m_go.transform.FindChild("NumFlyer").GetComponent<NumFlyer>();

			m_head=m_go.transform.FindChild("Head").GetComponent<UITexture>();

			m_button_root=m_go.transform.FindChild("Button");
			m_button_root.FindChild("Back").GetComponent<UISprite>().enabled=true;
			m_button_root.GetComponent<BoxCollider>().enabled=true;
			switch (_type)
			{
			case FriendMemeberListType.APPLY:
				m_button_root.FindChild("Label").GetComponent<UILabel>().text=NLocalizer.get_single().get_element(271).get_info();
				break;
			case FriendMemeberListType.FRIEND:
				m_button_root.FindChild("Label").GetComponent<UILabel>().text=NLocalizer.get_single().get_element(270).get_info();
				break;
			}

		}

		/// <summary>
		/// Converts the short message into a MsgFriendInfo with one exp entry so the main overload
		/// can compute the level. The `t` field is not copied over, so the time label is recomputed
		/// below from `_card.t`.
		/// </summary>
		public void update_info(MsgFriendInfo1 _card, int _index, GameObject _target)
		{
			MsgFriendInfo _info = new MsgFriendInfo();
			_info.n = _card.n;
			_info.i = _card.i;
			_info._id = _card._id;
			_info.ii = new List<MsgFriendExpInfo>();
			MsgFriendExpInfo _e = new MsgFriendExpInfo();
			_e.a = _card.ex;
			_info.ii.Add(_e);

			update_info(_info, _index, _target);

			TimeSpan _ts = MonoTimer.CurServerTime - MonoTimer.ServerTimeToClientTimeBySecond(_card.t);
			
			// Time tiers: 1–99 days uses the day text, over 99 days a fixed text, otherwise the
			// hour text. Examples: 2 days 5 hours shows 2 days; 3 hours shows 3; 40 minutes shows
			// 1 hour.
			if (_ts.Days > 0 && _ts.Days <= 99)
			{
				m_time_label.text = string.Format(NLocalizer.get_single().get_element(268).get_info(), _ts.Days);
			}else if (_ts.Days > 99)
			{
				m_time_label.text = string.Format(NLocalizer.get_single().get_element(9030047).get_info());
			}else if (_ts.Hours > 0)
			{
				m_time_label.text = string.Format(NLocalizer.get_single().get_element(9030048).get_info(), _ts.Hours);
			}else
			{
				m_time_label.text = string.Format(NLocalizer.get_single().get_element(9030048).get_info(), 1);
			}
		}


		public void update_info(MsgFriendInfo _card, int _index, GameObject _target)
		{
			m_finish = false;
			// Restores the button backing and collider, which a previous success or `set_finish`
			// may have disabled.
			m_button_root.FindChild("Back").GetComponent<UISprite>().enabled=true;
			m_button_root.GetComponent<BoxCollider>().enabled=true;
			switch (m_type)
			{
			case FriendMemeberListType.APPLY:
				m_go.transform.FindChild("ButtonCha").gameObject.SetActive(false);
				m_button_root.FindChild("Label").GetComponent<UILabel>().text=NLocalizer.get_single().get_element(271).get_info();
				break;
			case FriendMemeberListType.FRIEND:
				m_go.transform.FindChild("ButtonCha").gameObject.SetActive(true);
				m_button_root.FindChild("Label").GetComponent<UILabel>().text=NLocalizer.get_single().get_element(270).get_info();
				break;
			}
			m_raw_card = _card;
			m_name_label.text = _card.n;
			m_wuid = _card._id;
			// Requires `ii` to have at least one entry.
			m_level_label.text="Lv. "+GameInfo.get_level_frome_exp(_card.ii[0].a).ToString();
			TimeSpan _ts = MonoTimer.CurServerTime - MonoTimer.ServerTimeToClientTimeBySecond(_card.t);

			if (_ts.Days > 0 && _ts.Days <= 99)
			{
				m_time_label.text = string.Format(NLocalizer.get_single().get_element(268).get_info(), _ts.Days);
			}else if (_ts.Days > 99)
			{
				m_time_label.text = string.Format(NLocalizer.get_single().get_element(9030047).get_info());
			}else if (_ts.Hours > 0)
			{
				m_time_label.text = string.Format(NLocalizer.get_single().get_element(9030048).get_info(), _ts.Hours);
			}else
			{
				m_time_label.text = string.Format(NLocalizer.get_single().get_element(9030048).get_info(), 1);
			}
			ResourceLoad.TextureHandler.Instance.LoadLogo(_card.i.ToString(), logo_load_del);
			
			// Rows are stacked 89 units apart, so index 3 sits at y = -267.
			m_go.transform.localPosition = new Vector3 (0, _index * -89, 0);
			// Each button sends its function name with the row index as the key. The target's
			// `mclick`, `cclick` and `hclick` handlers receive that index.
			UIButtonKeyMessage _um = m_go.transform.FindChild ("Button").GetComponent<UIButtonKeyMessage>();
			_um.target = _target;
			_um.functionName = "mclick";
			_um.key = _index;

			_um = m_go.transform.FindChild ("ButtonCha").GetComponent<UIButtonKeyMessage>();
			_um.target = _target;
			_um.functionName = "cclick";
			_um.key = _index;

			_um = m_go.transform.FindChild ("HeadBack").GetComponent<UIButtonKeyMessage>();
			_um.target = _target;
			_um.functionName = "hclick";
			_um.key = _index;

			set_enable (true);
		}

		void logo_load_del(Texture2D _tex)
		{
			if (_tex == null)
			{
				m_head.enabled=false;
			}else
			{
				m_head.mainTexture=_tex;
			}
		}

		public MsgFriendInfo get_raw_card()
		{
			return m_raw_card;
		}

		public void set_enable(bool _active)
		{
			m_go.SetActive(_active);
		}
		
		public void click()
		{
			if (m_finish)
			{
				return;
			}
			switch (m_type)
			{
			case FriendMemeberListType.FRIEND:
				// Encouraging sends a request only when the cached count allows it, otherwise it
				// shows a dialog.
				if (FriendDatar.get_single().can_enconrage())
				{
					NetworkArgument na = new NetworkArgument();
					na.AddParam("uid", GameInfo.mUserID.ToString());
					na.AddParam("twuid", m_wuid.ToString());
					NetworkHandler.Instance.Request(154005, na,
					                                new NetworkCallback(ok_del),
					                                new NetworkErrorCallback(error_del));
				}else
				{
					UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, null, NLocalizer.get_single().get_info(2880003));
				}
				break;
			case FriendMemeberListType.APPLY:
				// Adding yourself is refused. Otherwise the page cap is checked before the add
				// request is sent.
				if (m_wuid == GameInfo.mPlayerID)
				{
					UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, null, NLocalizer.get_single().get_info(2880001));
				}else
				{
					if (FriendPageController.get_single().can_add())
					{
						NetworkArgument na = new NetworkArgument();
						na.AddParam("uid", GameInfo.mUserID.ToString());
						na.AddParam("twuid", m_wuid.ToString());
						NetworkHandler.Instance.Request(154001, na,
						                                new NetworkCallback(ok_del),
						                                new NetworkErrorCallback(error_del));
					}else
					{
						UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, null, NLocalizer.get_single().get_info(2880002));
					}
				}
				break;
			}
		}

		void ok_del(uint msgId, object msg)
		{
			switch (m_type)
			{
			case FriendMemeberListType.APPLY:
				// The label gets an NGUI color tag, and the id is recorded so the applied state
				// shows after refreshes.
				m_button_root.FindChild("Label").GetComponent<UILabel>().text = "[888888]" + NLocalizer.get_single().get_element(272).get_info();
				FriendDatar.get_single().add_applyed(m_wuid);
				break;
			case FriendMemeberListType.FRIEND:
				MsgFriendGuwuResult _result = (MsgFriendGuwuResult)msg;
				m_button_root.FindChild("Back").GetComponent<UISprite>().enabled=false;
				m_button_root.GetComponent<BoxCollider>().enabled=false;

				m_button_root.FindChild("Label").GetComponent<UILabel>().text="[00ff00]"+NLocalizer.get_single().get_element(2700001).get_info();
				FriendDatar.get_single().add_enconrage(m_wuid);
				
				// Each reward with a positive amount is queued on the flyer as "name+amount", for
				// example "Name+50". The queue then flies, and the items are added to the player's
				// holdings.
				List<AttElement> _reward = GameInfo.GetAddedBankInfo(_result.data);
				foreach (AttElement t in _reward) {
					if (t.a>0)
					{
						m_flyer.push(NewStaticData.Instance.GetName(t.i)+"+"+t.a,100);
					}
				}
				m_flyer.fly();
				GameInfo.AddItems(_result.data);
				break;
			}
			
			// Set for both types, which blocks repeat requests from this row.
			m_finish=true;
		}

		void error_del(uint msgId, object err)
		{
			UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, null, (err as ErrMessage).msg);
		}

		/// <summary>
		/// Applies the same finished look as `ok_del` without sending any request.
		/// </summary>
		public void set_finish()
		{
			m_finish = true;
			switch (m_type)
			{
			case FriendMemeberListType.APPLY:
				m_button_root.FindChild("Label").GetComponent<UILabel>().text="[888888]"+NLocalizer.get_single().get_element(272).get_info();
				break;
			case FriendMemeberListType.FRIEND:
				m_button_root.FindChild("Back").GetComponent<UISprite>().enabled=false;
				m_button_root.GetComponent<BoxCollider>().enabled=false;
				m_button_root.FindChild("Label").GetComponent<UILabel>().text="[00ff00]"+NLocalizer.get_single().get_element(2700001).get_info();
				break;
			}
		}

		public void sclick()
		{
			switch (m_type)
			{
			case FriendMemeberListType.FRIEND:
				break;
			case FriendMemeberListType.APPLY:
				break;
			}
		}
		
		public void hclick()
		{

			// Only friend rows open the detail popup.
			if (m_type == FriendMemeberListType.FRIEND)
			{
				FriendPageController.get_single().show_friend(m_raw_card);
			}
		}

		public void cclick()
		{
			// Sends no type check; it uses the id from the stored card.
			NetworkArgument na = new NetworkArgument();
			na.AddParam("uid", GameInfo.mUserID.ToString());
			na.AddParam("twuid", m_raw_card._id.ToString());
			NetworkHandler.Instance.Request(154006, na,
			                                new NetworkCallback(fight_ok_del),
			                                new NetworkErrorCallback(error_del));
		}

		void fight_ok_del(uint msgId, object msg)
		{
			MsgReplayInfo _info = (MsgReplayInfo)msg;

			// Stores the replay and sets the replay and field type before opening MatchReadyPage.
			GameInfo.mReplayInfo = _info.replay;
			GameInfo.mReplayType = REPLAY_TYPE.FRIEND;
			GameInfo.mFieldType = FIELD_TYPE.TRAIN;
			
			UIManager.UIHandler.Instance.ShowPage("MatchReadyPage");
		}
	}
}
