/*
 * Defines several kinds of entries for an event list, each a subclass of NaEvent that overrides
 * how it binds to its row object, redraws for its state, positions itself and handles clicks. The
 * shared m_new flag separates unread entries from handled ones: handlers clear it and call
 * switch_state to redraw, and most also call EventPageController.refresh_new. Encouragement
 * entries send requests to the server and grant rewards, combination entries open a sub view,
 * platform message entries open platform message views, and league reward entries list up to four
 * reward icons.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UIManager;
using NetworkFrame;
using GameCore;

namespace meltania
{
	public class NaeEncourage : NaEvent
	{
		private NumFlyer m_flyer;
		public NaeEncourage()
		{
		}

		/// <summary>
		/// The flyer is looked up on the first redraw and then cached; the reward handlers skip the
		/// flying text while it is still null.
		/// </summary>
		public override void switch_state()
		{
			if(null == m_flyer)
			{
				m_flyer = m_go.transform.FindChild("NumFlyer").GetComponent<NumFlyer>();
			}

			// An unread entry offers to claim the encouragement. A handled one offers to encourage
			// the sender back, but only while can_enconrage allows it and the sender has not been
			// encouraged yet. An event code of 700 hides the main button in either state.
			if(m_new)
			{
				m_info.color = titleColor;
				m_time.color = timeColor;
				m_button_label.text = NLocalizer.get_single().get_info(407);
				m_button.SetActive(true);
			}
			else
			{
				m_info.color = m_time.color = Color.grey;
				m_button_label.text = NLocalizer.get_single().get_info(272001);
				if(FriendDatar.get_single().can_enconrage() && !FriendDatar.get_single().is_enconraged(m_event_msg.f))
				{
				    m_button.SetActive(true);
				}
				else
				{
				    m_button.SetActive(false);
				}
			}
			
			m_sub_button.SetActive(false);

			if(m_event_msg.c == 700)
			{
				m_button.SetActive(false);
			}
		}

		/// <summary>
		/// For an unread entry, sends request 154010 accepting this event if can_get_enconrage
		/// allows it, otherwise shows a dialog. For a handled entry, sends request 154005 naming
		/// the sender, or shows a dialog and hides the button.
		/// </summary>
		public override void click(bool _main)
		{
			if(m_new)
			{
				if(FriendDatar.get_single().can_get_enconrage())
				{
					NetworkFrame.NetworkArgument nae = new NetworkFrame.NetworkArgument();
					nae.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
					nae.AddParam("mcid", m_id);
					nae.AddParam("yesno", "1");
					NetworkFrame.NetworkHandler.Instance.Request(154010u, nae, encourage_del, fail_del);
				}
				else
				{
					UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, null, NLocalizer.get_single().get_info(2880004));
				}
			}
			else
			{
				if(FriendDatar.get_single().can_enconrage() && !FriendDatar.get_single().is_enconraged(m_event_msg.f))
				{
					NetworkFrame.NetworkArgument arg = new NetworkFrame.NetworkArgument();
					arg.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
					arg.AddParam("twuid", m_event_msg.f.ToString());
					NetworkFrame.NetworkHandler.Instance.Request(154005u, arg, ok_del, fail_del);
				}
				else
				{					
					UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, null, NLocalizer.get_single().get_info(2880003));
					m_button.SetActive(false);
				}
			}
		}

		/// <summary>
		/// m_new is cleared before switch_state so the row redraws in the handled state, which may
		/// offer encouraging back. Each reward with a positive amount is queued on the flyer as
		/// name plus amount before the items are added.
		/// </summary>
		private void encourage_del(UInt32 msgId, object msg)
		{
			MsgFriendGuwuResult mfgr = msg as MsgFriendGuwuResult;

			m_new = false;
			switch_state();
			FriendDatar.get_single().add_get_enconrage();

			EventPageController.get_single().refresh_new(m_id);

			if (null != m_flyer)
			{
				List<AttElement> awards = GameInfo.GetAddedBankInfo(mfgr.data);
				foreach (var attr in awards) 
				{
					if (attr.a > 0)
					{
						m_flyer.push(NewStaticData.Instance.GetName(attr.i) + "+" + attr.a);
					}
				}
				m_flyer.fly();
			}
			
			GameInfo.AddItems(mfgr.data);
		}

		/// <summary>
		/// Error code 201 also moves the entry to the handled state; every failure shows the
		/// server's message.
		/// </summary>
		private void fail_del(UInt32 msgId, object err)
		{
			if((err as NetworkFrame.ErrMessage).code == 201)
			{
				m_new = false;
				switch_state();
			}
			UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, null, (err as NetworkFrame.ErrMessage).msg);
		}

		/// <summary>
		/// Records the sender as encouraged and grants rewards the same way encourage_del does. It
		/// then hides the button and clears m_new without calling switch_state.
		/// </summary>
		private void ok_del(UInt32 msgId, object msg)
		{
			MsgFriendGuwuResult mfgr = msg as MsgFriendGuwuResult;

			FriendDatar.get_single().add_enconrage(m_event_msg.f);
			if (null != m_flyer)
			{
				List<AttElement> awards = GameInfo.GetAddedBankInfo(mfgr.data);
				foreach (var attr in awards) 
				{
					if (attr.a > 0)
					{
						m_flyer.push(NewStaticData.Instance.GetName(attr.i) + "+" + attr.a);
					}
				}
				m_flyer.fly();
			}
			GameInfo.AddItems(mfgr.data);
			m_button.SetActive(false);
			m_new = false;
		}
	}

	public class NaeIntegration : NaEvent
	{
		protected GameObject m_integrationObj;
        protected UILabel m_integrationlabel;
        protected UISprite m_newSprite;
        protected bool m_init;

		public NaeIntegration(){}

        /// <summary>
        /// Runs once per instance. It finds the Integration child, its text label and its icon,
        /// then copies the info text into the label.
        /// </summary>
        public void init()
        {
            if (m_init)
            {
                return;
            }

            m_integrationObj = m_go.transform.FindChild("Integration").gameObject;
            m_integrationlabel = m_go.transform.FindChild("Integration/text").GetComponent<UILabel>();
            m_newSprite = m_go.transform.FindChild("Integration/icon").GetComponent<UISprite>();

			m_integrationlabel.text = m_info.text;

			m_init = true;
		}

		public override void bound_root(Transform _root, NetworkFrame.EventMsgInfo _info)
        {
            base.bound_root(_root, _info);
            init();
        }

		/// <summary>
		/// Only the friend and league combination subtypes are redrawn. All row children are hidden
		/// and only the Integration child is shown: white with the new icon while unread, grey
		/// without it once handled.
		/// </summary>
		public override void switch_state()
		{
			if (m_sub_event_type == NaEventSubType.Friend_Combination || m_sub_event_type == NaEventSubType.League_Combination)
            {
                for (int i = 0, j = m_go.transform.childCount; i < j; i++)
                {
                    m_go.transform.GetChild(i).gameObject.SetActive(false);
                }

                init();

                m_integrationObj.SetActive(true);
				if (m_new)
                {
                    m_integrationlabel.color = Color.white;
                    m_newSprite.enabled = true;
                }
                else
                {
                    m_integrationlabel.color = Color.gray;
                    m_newSprite.enabled = false;
                }
			}
		}

        /// <summary>
        /// Points the Integration child's key message at EventPageController's OnClick with the row
        /// index, so a click there reaches the page with this entry's position.
        /// </summary>
        public override void update_index(int _index)
        {
            base.update_index(_index);

			m_integrationObj.GetComponent<UIButtonKeyMessage>().target = EventPageController.get_single().gameObject;
			m_integrationObj.GetComponent<UIButtonKeyMessage>().functionName = "OnClick";
			m_integrationObj.GetComponent<UIButtonKeyMessage>().key = _index;
		}

		/// <summary>
		/// Handled entries ignore clicks; unread ones open the sub view for their subtype and ID.
		/// </summary>
		public override void click(bool _main)
		{
			if(m_new)
            {
                EventPageController.get_single().OpenSubView(m_sub_event_type, m_id);				
			}
		}
	}

	public class NaeLanvoVanMsg : NaEvent
	{
		public NaeLanvoVanMsg() {}

		/// <summary>
		/// Builds its own row from the K9MsgItem prefab instead of calling the base binding. It
		/// sets up only the info label and the button, and the entry always starts unread.
		/// </summary>
		public override void bound_root(Transform _root, EventMsgInfo _info)
		{
			m_go = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/CustomItem/K9MsgItem")) as GameObject;
			m_go.transform.parent = _root;
			m_go.transform.localPosition = Vector3.one;
			m_go.transform.localScale = Vector3.one;

			m_info = m_go.transform.FindChild("Info").GetComponent<UILabel>();

			m_button = m_go.transform.FindChild("Button").gameObject;
			m_button_label = m_button.transform.FindChild("Label").GetComponent<UILabel>();
			
			m_event_msg = _info;			
			m_go.SetActive(true);
			m_new = true;
			m_sub_event_type = (NaEventSubType)_info.t;
			
			m_button_label.text = NLocalizer.get_single().get_info(400);
			m_info.text = _info.m;
			switch_state();
		}

		/// <summary>
		/// Rows are stacked 106 units apart going down, so index 3 sits at y = -318; the button's
		/// key message carries the index to EventPageController.
		/// </summary>
		public override void update_index(int _index)
		{
			m_index = _index;
			m_go.transform.localPosition = new Vector3(0, m_index * -106);

			m_button.GetComponent<UIButtonKeyMessage>().target = EventPageController.get_single().gameObject;
			m_button.GetComponent<UIButtonKeyMessage>().functionName = "OnClick";
			m_button.GetComponent<UIButtonKeyMessage>().key = _index;
		}

		public override void switch_state()
		{
			if(m_new)
			{
				m_info.color = titleColor;
				m_button.SetActive(true);
			}
			else
			{
				m_info.color = Color.grey;
				m_button.SetActive(false);
			}
		}

		/// <summary>
		/// Only the customer service and system message subtypes react. Each marks the entry
		/// handled, refreshes the page, zeroes the matching platform message counter and opens the
		/// matching platform view.
		/// </summary>
		public override void click(bool _main)
		{
			if(m_sub_event_type == NaEventSubType.Kick9_Msg_CS)
			{
				m_new = false;
				switch_state();
				EventPageController.get_single().refresh_new();

				KNPlatformHandler.CustomerServiceMessageCount = 0;

				KNPlatformHandler.enterPlatformCenter(KNPlatformCenterType.KNPlatformCenterCustomerView);

			}
			else if(m_sub_event_type == NaEventSubType.Kick9_Msg_System)
			{
				m_new = false;
				switch_state();
				EventPageController.get_single().refresh_new();

				KNPlatformHandler.SystemMessageCount = 0;

				KNPlatformHandler.enterPlatformCenter(KNPlatformCenterType.KNPlatformCenterSystemMessageView);

			}
		}
	}

	public class NaeLeagueReward : NaEvent
	{
		private const int c_item_num = 4;
		protected ItemGroupInfoItem[] m_items;
		protected bool m_init;
		public NaeLeagueReward() { }

		/// <summary>
		/// Runs once per instance. It gathers the four item slots, widens the Black background by
		/// 100 on x and moves the Items group to x = -20.
		/// </summary>
		public void init()
		{
			if (m_init)
            {
                return;
            }

			m_init = true;

			m_items = new ItemGroupInfoItem[c_item_num];
			for (int i = 0; i < c_item_num; ++i)
			{
				m_items[i] = m_go.transform.FindChild("Items/Item" + i.ToString()).GetComponent<ItemGroupInfoItem>();
			}			

			var bgIndex = m_go.transform.FindChild("Black");
			m_go.transform.FindChild("Black").localScale = new Vector3(bgIndex.localScale.x + 100f, bgIndex.localScale.y, bgIndex.localScale.z);

			m_go.transform.FindChild("Items").transform.localPosition = new Vector3(-20f, m_go.transform.FindChild("Items").transform.localPosition.y, m_go.transform.FindChild("Items").transform.localPosition.z);
		}

		public override void bound_root(Transform _root, EventMsgInfo _info)
		{
			base.bound_root(_root, _info);
			init();
		}

		public override void switch_state()
		{

		}

		/// <summary>
		/// Fills up to four slots in a fixed order: cards, then equipment from i2, then items from
		/// i1, with each count multiplied by o.a. Cards with the same ID share one slot and their
		/// counts add up, even after the slots are full, while equipment and items are never
		/// merged. With o.a = 2 and two cards of ID 5 with amounts 1 and 3, one slot shows 2 + 6 =
		/// 8.
		/// </summary>
		public override void update_index(int _index)
		{
			base.update_index(_index);

			int idx = 0;
			var Items = new ShowElement[c_item_num];
		
			Dictionary<int, ShowElement> CardDic = new Dictionary<int, ShowElement>();
            foreach (var _card in m_event_msg.o.cards)
            {
                if (!CardDic.ContainsKey(_card.i))
                {
                    if (idx >= c_item_num)
                    {
                        continue;
                    }

                    Items[idx] = new ShowElement(NewStaticData.Instance.GetIconID(_card.i), string.Empty, m_event_msg.o.a * _card.a,
                    NewStaticData.Instance.PlayerDataList.GetElement(_card.i).q);
                    CardDic.Add(_card.i, Items[idx]);
                    ++idx;
                }
                else
                {
                    CardDic[_card.i].count += m_event_msg.o.a * _card.a;
                }
            }
		
			foreach (var _equip in m_event_msg.o.i2)
            {
				if (idx >= c_item_num)
				{
					continue;
				}
                Items[idx] = new ShowElement(NewStaticData.Instance.GetIconID(_equip.i), string.Empty, m_event_msg.o.a * _equip.a,
                    NewStaticData.Instance.EquipDataList.GetElement(_equip.i).q);
				++idx;
            }

            foreach (var _item in m_event_msg.o.i1)
            {
				if(idx >= c_item_num)
				{
					continue;
				}
                Items[idx] = new ShowElement(NewStaticData.Instance.GetIconID(_item.i), string.Empty, m_event_msg.o.a * _item.a, NewStaticData.Instance.GetQuality(_item.i));
				++idx;
            }
            
			// Only the filled slots are activated and shown; slots past idx are left as they were.
			for (int i = 0; i < idx; ++i)
			{
				m_items[i].gameObject.SetActive(true);
				m_items[i].Show(Items[i], true, true, false);
			}

			// Reward entries show neither the main nor the secondary button, and their
			// switch_state and click do nothing.
			m_button.SetActive(false);
			m_sub_button.SetActive(false);
		}

		public override void click(bool _main)
		{

		}

	}
}
