/*
 * Drives a card-training panel: it shows one card's attributes, potential and portrait, sends a
 * training request of one of four kinds, and deducts currency locally once the server replies.
 * set_player fills or clears the view, and switch_active applies the same card/no-card visibility
 * whenever the panel is shown. train checks the balance against TexunList costs, remembers the
 * training kind in m_train_type and calls request 152000. ok_del passes the result to
 * WashPageController, subtracts the cost matching that stored kind, logs an analytics event and
 * refreshes the money display.
 */
using GameCore;
using NetworkFrame;
using System.Collections.Generic;
using UIManager;
using UnityEngine;

namespace meltania
{
	public class WashSys {
		/// <summary>
		/// Number of attribute rows. set_player indexes both get_show_att() and the card's h up to
		/// this count, so both must hold at least 8 entries.
		/// </summary>
		public const int mc_value_num = 8;
		/// <summary>
		/// Multiplier for AD_TRAIN, used both as the request count and as the cost factor.
		/// </summary>
		private const int mc_mul_num = 10;
		/// <summary>
		/// Multiplier for TRAIN_10 and AD_TRAIN_10, used as the request count and the cost factor.
		/// </summary>
		private const int mc_mul_num2 = 20;
    
		private NetworkFrame.Card				m_raw_card;
		private List<UILabel>					m_value_list = new List<UILabel>(8);
		private GameObject						m_root;
		private UILabel							m_name_label;
		private UILabel							m_level_label;
		private UILabel							m_tip_label;
		private UITexture						m_front;
		private UISprite						m_add;
		private UILabel							m_ql;
		private UILabel							m_xl;
		/// <summary>
		/// Set by train and read by ok_del to pick which costs to subtract after the reply.
		/// </summary>
		WashPageController.TrainType			m_train_type;
		private GameObject m_infoer; private GameObject m_atter;

		public WashSys(GameObject _go) {
			m_root = _go;
			m_atter = m_root.transform.FindChild("Att").gameObject;

			Transform att_trans = m_root.transform.FindChild("Att");

            m_name_label = _go.transform.FindChild("Head").FindChild("Name").GetComponent<UILabel>();
            m_level_label = _go.transform.FindChild("Head").FindChild("Info").GetComponent<UILabel>();
            
			m_tip_label = _go.transform.FindChild("Head").FindChild("Tip").GetComponent<UILabel>();
            m_front = _go.transform.FindChild("Head").FindChild("Front").GetComponent<UITexture>();
			// Each child Att0 to Att7 under Att must have a Value label; list position matches the
			// attribute index.
			for(int i=0; i<8; i++) { m_value_list.Add(att_trans.FindChild("Att" + i).FindChild("Value").GetComponent<UILabel>()); }

			m_ql = _go.transform.FindChild("PotentialValue").GetComponent<UILabel>();
			m_xl = _go.transform.FindChild("PointValue").GetComponent<UILabel>();
			m_xl.text = GameInfo.Bank.xd.ToString();

			m_name_label.text = m_level_label.text = "";
			m_ql.text = NLocalizer.get_single().get_info(206) + ": 0";//潜力
			m_add = _go.transform.FindChild("Head").FindChild("Add").GetComponent<UISprite>();

				m_infoer = _go.transform.FindChild("Infoer").gameObject;
		}

		// 显示Panel
		public void switch_active(bool _active) {
			m_root.SetActive(_active);
			if (_active)
			{
				m_xl.text = GameInfo.Bank.xd.ToString();
				// With no card the portrait and attribute block hide and the tip label shows, the
				// same rule set_player applies.
				if (m_raw_card != null) {			
					m_front.enabled = true;
					m_atter.SetActive(true);
					m_tip_label.enabled = false;
				} else {
					m_front.enabled = false;
					m_atter.SetActive(false);
					m_tip_label.enabled = true;
				}

				// Sent every time the panel is shown, whether or not a card is set.
				ClientEventSys.get_single().send_event(ClientEventType.ENTER_WASH);
			}
		}

		// 设置当前需要训练CARD
		public void set_player(NetworkFrame.Card _card) {
            m_raw_card = _card;
			if (m_raw_card != null) {
				// Refreshed before its name, level and attributes are read for display.
				m_raw_card.refresh();
                
				m_name_label.text = _card.card.n;
				m_level_label.text = "Lv" + _card.lv;

				// The portrait arrives through the tex_load callback, which hides the front
				// texture if loading returns null.
				ResourceLoad.TextureHandler.Instance.LoadPortrait(_card.card._id.ToString(), tex_load);
				List<int> att_list = _card.get_show_att();
				for(int _idx=0; _idx<mc_value_num; _idx++) {	
					// Shows the display value in blue, then h in green in brackets, using NGUI
					// colour tags; values 120 and 5 give "[40c0ff]120[-][40ff00](5)[-]".
					m_value_list[_idx].text = "[40c0ff]" + att_list[_idx] + "[-][40ff00](" + _card.h[_idx] + ")[-]";	
				}
                
				m_ql.text = NLocalizer.get_single().get_info(206) + ": " + m_raw_card.ql;
				m_xl.text = GameInfo.Bank.xd.ToString();
				m_front.enabled = true;
				m_add.enabled = false;
				m_atter.SetActive(true);
				m_tip_label.enabled = false;
			}
			else {
				m_name_label.text = m_level_label.text = "";
				// Rows read "0" rather than blank in the empty state.
				for(int _idx=0; _idx<mc_value_num; _idx++) { m_value_list[_idx].text = "0"; }
				m_ql.text = NLocalizer.get_single().get_info(206) + ": 0";//潜力
				m_front.enabled = false;
				m_add.enabled = true;
				m_atter.SetActive(false);
				m_tip_label.enabled = true;
			}
		}
		void tex_load(Texture2D _tex) {
			m_front.mainTexture = _tex;
			if(_tex != null) {            
				m_front.enabled = true;
			}
			else {
				m_front.enabled = false;
			}
		}

		// TRAIN
		public void train(WashPageController.TrainType _train_type) {
			ClientEventSys.get_single().send_event(ClientEventType.WASH_CARD);
			m_train_type = _train_type;
			// 训练
			string thetype = "0";
			string count = "1";
			int gold = 0;
			// Only AD_TRAIN_10 sends thetype "1". An unmatched kind keeps thetype "0", count "1"
			// and gold 0, so the later xd check compares against zero.
			switch (_train_type)
			{ 
				case WashPageController.TrainType.TRAIN:
					thetype = "0";
					count = "1";
					gold = 1;
					break;
				case WashPageController.TrainType.AD_TRAIN:
					thetype = "0";
					count = mc_mul_num.ToString();
					gold = mc_mul_num;
					break;
				case WashPageController.TrainType.TRAIN_10:
					thetype = "0";
					count = mc_mul_num2.ToString();
					gold = mc_mul_num2;
					break;
				case WashPageController.TrainType.AD_TRAIN_10:
					thetype = "1";
					count = mc_mul_num2.ToString();
					gold = mc_mul_num2;
					break;
				default:
					break;
			}
			// Reached after the WASH_CARD event and the switch, so the event is sent even when no
			// card is set.
			if(m_raw_card == null) { UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, NLocalizer.get_single().get_info(9000315), NLocalizer.get_single().get_info(51034)); }
			else
			{
				
				if (_train_type == WashPageController.TrainType.AD_TRAIN_10)
				{
					// AD_TRAIN_10 checks both jb and xd against TexunList.data[1] times 20; if
					// data[1].xd is 3, at least 60 xd is needed.
					if (GameInfo.Bank.jb < NewStaticData.Instance.TexunList.data[1].jb * gold)
					{
						UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, NLocalizer.get_single().get_info(9000315), NLocalizer.get_single().get_element(615).get_info());
						return;
					}
					if (GameInfo.Bank.xd < NewStaticData.Instance.TexunList.data[1].xd * gold)
					{
						UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, NLocalizer.get_single().get_info(9000315), NLocalizer.get_single().get_info(51033));
						return;
					}
				}
				else
				{
					// The other kinds check only xd, against data[0] times gold.
					if (GameInfo.Bank.xd < (NewStaticData.Instance.TexunList.data[0].xd * gold))
					{
						UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, NLocalizer.get_single().get_info(9000315), NLocalizer.get_single().get_info(51033));
						return;
					}
				}
				NetworkArgument arg = new NetworkArgument();
				arg.AddParam("uid", GameInfo.mUserID.ToString());
				arg.AddParam("ucid", m_raw_card._id.ToString());
				arg.AddParam("thetype", thetype.ToString());
				arg.AddParam("count", count);
				// The reply goes to ok_del on success or fail_del on error.
				NetworkHandler.Instance.Request(152000u, arg, ok_del, fail_del);
			}
		}
		void ok_del(uint msgId, System.Object msg) {
				UIHandler.Instance.HideControl("TopTitleControl");
			
			// The cast expects the reply to be a WashResult.
			NetworkFrame.WashResult result = (NetworkFrame.WashResult)msg;
			WashPageController.get_single().enter_result(m_raw_card, result.data);
			Dictionary<string, object> item = new Dictionary<string, object>();
			// Mirrors the request: TRAIN subtracts data[0] once, AD_TRAIN data[0] times 10,
			// TRAIN_10 data[0] times 20 and AD_TRAIN_10 data[1] times 20, for both jb and xd.
			switch(m_train_type)
			{ 
				case WashPageController.TrainType.TRAIN:
					item.Add("type","oneWithoutDiamond");
					GameInfo.Bank.jb = GameInfo.Bank.jb - NewStaticData.Instance.TexunList.data[0].jb;
					GameInfo.Bank.xd = GameInfo.Bank.xd - NewStaticData.Instance.TexunList.data[0].xd;
					break;
				case WashPageController.TrainType.TRAIN_10:
					item.Add("type", "twentyWithoutDiamond");
					GameInfo.Bank.jb = GameInfo.Bank.jb - NewStaticData.Instance.TexunList.data[0].jb * mc_mul_num2;
					GameInfo.Bank.xd = GameInfo.Bank.xd - NewStaticData.Instance.TexunList.data[0].xd * mc_mul_num2;
					break;
				case WashPageController.TrainType.AD_TRAIN:
					item.Add("type","tenWithDiamond");
					GameInfo.Bank.jb = GameInfo.Bank.jb - NewStaticData.Instance.TexunList.data[0].jb * mc_mul_num;
					GameInfo.Bank.xd = GameInfo.Bank.xd - NewStaticData.Instance.TexunList.data[0].xd * mc_mul_num;
					break;
				case WashPageController.TrainType.AD_TRAIN_10:
					item.Add("type", "twentyWithDiamond");
					GameInfo.Bank.jb = GameInfo.Bank.jb - NewStaticData.Instance.TexunList.data[1].jb * mc_mul_num2;
					GameInfo.Bank.xd = GameInfo.Bank.xd - NewStaticData.Instance.TexunList.data[1].xd * mc_mul_num2;
					break;
			}
			Single<TalkingDataMgr>.Instance.EventOnEvent("Development", item);
			// Runs after the local balance change so the shown money matches the subtraction.
			WashPageController.get_single().refresh_money();
			m_xl.text = GameInfo.Bank.xd.ToString();
		}
		void fail_del(uint msgId, System.Object err) {
			// Shows the server's message from the ErrMessage with no title.
			UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, null, (err as ErrMessage).msg);
		}

		public NetworkFrame.Card get_current_card() { return m_raw_card; }

		public void page_leave() {
			// Leaving the page resets the panel to its empty, no-card state.
			set_player(null);
		}
        // 显示成长 
        public void set_info(bool isOpen)
        {
            // Turns the Infoer collider on or off, which controls whether it receives touch input.
            m_infoer.GetComponent<BoxCollider>().enabled = isOpen;
        }
	}
}
