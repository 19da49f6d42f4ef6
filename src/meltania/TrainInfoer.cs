/*
 * Runs one training slot's info panel. The constructor caches the child widgets under the given
 * root. set_info loads a card with its remaining and total seconds and picks a state, and
 * switch_state shows the buttons for that state. update must be called every frame: it counts the
 * remaining time down and enters FINISH at zero, runs a delayed close, sweeps a level-up effect
 * along the slider and times the click cooldown. The click handlers send network requests behind
 * that shared cooldown; their success callbacks raise the card's level, show its attribute changes
 * and switch to CONTINUE.
 */
using System.Collections.Generic;
using UnityEngine;

namespace meltania
{
    public class TrainInfoer
    {
        /// <summary>
        /// set_info picks the value: NORMAL while seconds remain, FINISH when no time remains but a
        /// total time is set, and CONTINUE when both are zero and a new round can start.
        /// </summary>
        public enum state
        {
            NORMAL,
            FINISH,     //接受奖励前通知
            CONTINUE
        }

        /// <summary>
        /// Cost charged for each whole block of mc_free_time seconds still remaining, used by both
        /// update_price and quick_train.
        /// </summary>
        private const int mc_price = 2;
        /// <summary>
        /// In seconds: a remaining time at or below this makes the quick finish cost nothing.
        /// </summary>
        private const int mc_free_time = 300;
        /// <summary>
        /// Seconds that switch_active(false, false) waits before update hides the root.
        /// </summary>
        private const float mc_close_time = 0.5f;
        /// <summary>
        /// Length in seconds of the level-up sweep of the slider and head effect.
        /// </summary>
        private const float mc_fx_time = 0.65f;
        /// <summary>
        /// Minimum seconds between two clicks that send a network request.
        /// </summary>
        private const float mc_click_interval = 0.75f;

        /// <summary>
        /// A value of -1 means no close is pending; a positive value is the seconds left before the
        /// root is hidden.
        /// </summary>
        private float m_close_tick = -1;
        private float m_fx_tick = -1;
        /// <summary>
        /// Local positions between which the head effect is moved during the level-up sweep.
        /// </summary>
        private Vector3 m_fx_bpos = new Vector3(-100, 12, 0);
        private Vector3 m_fx_epos = new Vector3(310, 12, 0);
        /// <summary>
        /// A value of -1 means clicks are allowed. A value of zero or more means a cooldown is
        /// running: handlers set it to 0, and update advances it and then resets it.
        /// </summary>
        private float m_click_time_elapsed = -1;

        public state m_state;
        private GameObject m_root;
        private UISlider m_time_slider;
        /// <summary>
        /// Remaining training seconds, counted down in update; it is set to -1 once the round is
        /// finished or continued.
        /// </summary>
        private float m_ltime;
        /// <summary>
        /// Total training seconds; it is the divisor for the slider fraction in NORMAL.
        /// </summary>
        private float m_mtime;
        private NetworkFrame.Card m_raw_card;
        /// <summary>
        /// Slot index, sent as "place" in every request and used to find this slot's train player.
        /// </summary>
        private int m_place;
        private UILabel m_level_label;
        public PortraitUnitUSController m_shower;
        private GameObject m_select_b;
        private GameObject m_finish_b;
        private GameObject m_continue_b;
        private GameObject m_quick_b;
        private GameObject m_direct_b;
        private GameObject m_direct_token;
        private UIButtonNum m_quick_num;
        private UILabel m_time_label;
        private UIFx m_head_fx;
        private UIFx m_tail_fx;
        private NumFlyer m_num_flyer;

        /// <summary>
        /// Every named child must exist under the root, because each lookup is followed directly by
        /// a member access. Build this object before calling set_info or update.
        /// </summary>
        public TrainInfoer(GameObject _root)
        {
            m_root = _root;
            m_level_label = m_root.transform.FindChild("Panel3").FindChild("Level").GetComponent<UILabel>();
            m_time_slider = m_root.transform.FindChild("Time").GetComponent<UISlider>();
            m_time_label = m_root.transform.FindChild("TimeLabel").GetComponent<UILabel>();
            m_shower = m_root.transform.FindChild("CardShower").GetComponent<PortraitUnitUSController>();
            m_select_b = m_root.transform.FindChild("Panel3").FindChild("SelectB").gameObject;
            m_quick_b = m_root.transform.FindChild("Panel3").FindChild("QuickB").gameObject;
            m_finish_b = m_root.transform.FindChild("Panel3").FindChild("FinishB").gameObject;
            m_continue_b = m_root.transform.FindChild("Panel3").FindChild("ContinueB").gameObject;
            m_direct_b = m_root.transform.FindChild("Panel3").FindChild("DirectB").gameObject;
            m_direct_token = m_root.transform.FindChild("Panel3").FindChild("TokenLine").gameObject;
            m_quick_num = m_quick_b.GetComponent<UIButtonNum>();
            m_head_fx = m_root.transform.FindChild("Panel3").FindChild("HeadFx").GetComponent<UIFx>();
            m_tail_fx = m_root.transform.FindChild("Panel3").FindChild("TailFx").GetComponent<UIFx>();
            m_num_flyer = m_root.transform.FindChild("NumFlyer").GetComponent<NumFlyer>();
        }

        /// <summary>
        /// Computes the same price as quick_train. For example, 299 or 300 seconds cost 0; 301
        /// seconds give (int)1.003 = 1, so the cost is 2; 900 seconds give 3 * 2 = 6; 1199 seconds
        /// also give 6. The second argument tells the button whether the jb balance covers the
        /// cost.
        /// </summary>
        private void update_price()
        {
            int _tprice = 0;
            if (m_ltime > mc_free_time)
            {
                _tprice = (int)(m_ltime / mc_free_time) * mc_price;
                if (_tprice < mc_price)
                {
                    _tprice = mc_price;
                }
            }
            m_quick_num.set_cost(_tprice, GameCore.GameInfo.Bank.jb >= _tprice);
        }

        /// <summary>
        /// Applies button visibility for m_state; states outside the three cases change nothing.
        /// Call it after every change to m_state.
        /// </summary>
        public void switch_state()
        {
            switch (m_state)
            {
                case state.NORMAL:
                    m_time_label.enabled = true;
                    m_select_b.SetActive(true);
                    m_quick_b.SetActive(true);
                    m_finish_b.SetActive(false);
                    m_continue_b.SetActive(false);
                    m_direct_b.SetActive(false);
                    m_direct_token.SetActive(false);
                    update_price();
                    break;

                // Finished: only the finish button stays visible, and the slider is pinned full
                // until the reward is claimed.
                case state.FINISH:
                    m_time_label.enabled = false;
                    m_select_b.SetActive(false);
                    m_quick_b.SetActive(false);
                    m_finish_b.SetActive(true);
                    m_continue_b.SetActive(false);
                    m_direct_b.SetActive(false);
                    m_direct_token.SetActive(false);

                    m_ltime = -1;
                    m_time_slider.sliderValue = 1;
                    break;

                // Continue: the slider is reset to empty, and the label shows what the next round
                // will cost and how long it will take.
                case state.CONTINUE:
                    m_select_b.SetActive(true);
                    m_quick_b.SetActive(false);
                    m_finish_b.SetActive(false);
                    m_continue_b.SetActive(true);
                    m_direct_b.SetActive(true);
                    m_direct_token.SetActive(true);
                    m_time_label.enabled = true;
                    m_ltime = -1;
                    m_time_slider.sliderValue = 0;

                    {//设置等级
                        // Shows the current level and the next level through a localized format.
                        m_level_label.text = string.Format(NLocalizer.get_single().get_info(199), m_raw_card.lv, m_raw_card.lv + 1);
                        TrainPageController.get_single().refreashTokenNum();
                        // Each UpdateLevelList row is indexed by the card's current level. For
                        // quality q, column q*2 holds minutes and column q*2+1 holds the token
                        // cost. For example, q = 2 reads columns 4 and 5.
                        int token = GameCore.NewStaticData.Instance.UpdateLevelList.data[m_raw_card.lv][m_raw_card.card.q * 2 + 1];
                        int btime = GameCore.NewStaticData.Instance.UpdateLevelList.data[m_raw_card.lv][m_raw_card.card.q * 2] * 60;
                        string time_str = string.Empty;
                        System.TimeSpan _span = System.TimeSpan.FromSeconds(btime);
                        // Past a day, days are folded into hours. For example, 1500 minutes make
                        // 90000 seconds, which is 1 day and 1 hour, so 25, 0 and 0 are each passed
                        // to FormatIndex2.
                        if (_span.Days > 0)
                        {
                            time_str = Utility.FormatIndex2(_span.Hours + _span.Days * 24) + ":" + Utility.FormatIndex2(_span.Minutes) + ":" + Utility.FormatIndex2(_span.Seconds);
                        }
                        else
                        {
                            time_str = Utility.FormatIndex2(_span.Hours) + ":" + Utility.FormatIndex2(_span.Minutes) + ":" + Utility.FormatIndex2(_span.Seconds);
                        }
						
						// At the card's maximum level, a fixed localized message replaces the time
						// and cost text. begin_train makes the same check.
						if(m_raw_card.lv >= GameCore.GameInfo.get_card_max_lv(m_raw_card))
						{
							m_time_label.text = NLocalizer.get_single().get_info(9000374);
						}
						else
						{
							m_time_label.text = string.Format(NLocalizer.get_single().get_info(204003), time_str, token);
						}
                    }
                    break;
            }
        }

        /// <summary>
        /// Stores the slot and the card, then chooses the state from the two times. For example,
        /// (120, 600) gives NORMAL, (0, 600) gives FINISH and raises a focus event, and (0, 0)
        /// gives CONTINUE. It ends by pushing the card's price to the page's price controller and
        /// applying switch_state.
        /// </summary>
        public void set_info(float _ltime, float _mtime, NetworkFrame.Card _card, int _index)
        {
            m_place = _index;
            m_ltime = _ltime;
            m_mtime = _mtime;
            m_level_label.text = m_ltime.ToString();
            m_raw_card = _card;

            m_level_label.text = string.Format(NLocalizer.get_single().get_info(199), m_raw_card.lv, m_raw_card.lv + 1);
            
			// Shows the card's portrait in the shower.
			m_shower.SetUnit(_card, -1);
            if (_ltime > 0)
            {
                m_state = state.NORMAL;
            }
            else if (_mtime > 0)
            {
                ClientEventSys.get_single().send_event(ClientEventType.FOCUS_FINISH_CARD);
                m_state = state.FINISH;
                m_time_slider.sliderValue = 1;
            }
            else
            {
                m_state = state.CONTINUE;
                m_time_slider.sliderValue = 0;
            }

            //设置动态价格
            TrainPageController.get_single().price_controller.SetInfo(_card.GetPrice(), false);
            switch_state();
        }

        /// <summary>
        /// Call once per frame. Four independent parts run in sequence: the NORMAL countdown, the
        /// delayed close, the level-up sweep and the click cooldown.
        /// </summary>
        public void update()
        {
            switch (m_state)
            {
                case state.NORMAL:
                    if (m_ltime > 0)
                    {
                        // The label shows whole seconds only, because the value is truncated
                        // before the TimeSpan is built.
                        m_ltime -= Time.deltaTime;
                        System.TimeSpan _span = System.TimeSpan.FromSeconds((int)m_ltime);
                        if (_span.Days > 0)
                        {
                            m_time_label.text = Utility.FormatIndex2(_span.Hours + _span.Days * 24) + ":" + Utility.FormatIndex2(_span.Minutes) + ":" + Utility.FormatIndex2(_span.Seconds);
                        }
                        else
                        {
                            m_time_label.text = Utility.FormatIndex2(_span.Hours) + ":" + Utility.FormatIndex2(_span.Minutes) + ":" + Utility.FormatIndex2(_span.Seconds);
                        }
                        // Crossing below zero ends the round: the slider is filled, the state
                        // becomes FINISH and CARD_TRAIN_FINISH is sent before the buttons switch.
                        if (m_ltime < 0)
                        {
                            m_time_slider.sliderValue = 1;
                            m_ltime = -1;
                            m_state = state.FINISH;
                            ClientEventSys.get_single().send_event(ClientEventType.CARD_TRAIN_FINISH);
                            switch_state();
                        }
                        else
                        {
                            // Fraction elapsed: 150 seconds left of 600 gives 1 - 0.25 = 0.75. The
                            // price is refreshed every frame so the quick-finish cost falls as
                            // time runs down.
                            m_time_slider.sliderValue = 1 - m_ltime / m_mtime;
                            update_price();
                        }

                    }
                    break;

                case state.FINISH:
                    break;

                case state.CONTINUE:
                    break;
            }

            // Counts down a close started by switch_active(false, false) and hides the root when
            // the count reaches zero.
            if (m_close_tick > 0)
            {
                m_close_tick -= Time.deltaTime;
                if (m_close_tick <= 0)
                {
                    m_close_tick = -1;
                    m_root.SetActive(false);
                }
            }

            // Runs the sweep started by level_up_fx. Halfway through, at a tick of 0.325, the
            // slider is 0.5 and the head effect is at x = 105. At the end the head effect hides,
            // the tail effect plays and the slider returns to 0.
            if (m_fx_tick > 0)
            {
                m_fx_tick -= Time.deltaTime;
                if (m_fx_tick <= 0)
                {
                    m_fx_tick = -1;
                    m_head_fx.switch_active(false);
                    m_tail_fx.play(1, -1);
                    m_time_slider.sliderValue = 0;
                }
                else
                {
                    m_time_slider.sliderValue = (mc_fx_time - m_fx_tick) / mc_fx_time;
                    m_head_fx.transform.localPosition = Vector3.Lerp(m_fx_bpos, m_fx_epos, (mc_fx_time - m_fx_tick) / mc_fx_time);
                }
            }
            
            //速度提升按钮点击间隔
            if (m_click_time_elapsed >= 0)
            {
                // Once more than 0.75 seconds have passed, the value is set to -1. Adding this
                // frame's delta afterwards leaves it negative for any frame shorter than a second,
                // so clicks are enabled again.
                if (m_click_time_elapsed > mc_click_interval)
                {
                    m_click_time_elapsed = -1;
                }
                m_click_time_elapsed += Time.deltaTime;
            }
        }

        /// <summary>
        /// Activating refreshes the buttons and cancels any pending close. Deactivating either
        /// hides the root now or arms the 0.5 second close that update carries out.
        /// </summary>
        public void switch_active(bool _active, bool _right_now)
        {
            if (_active)
            {
                m_root.SetActive(true);
                switch_state();
                m_close_tick = -1;
            }
            else
            {
                if (_right_now)
                {
                    m_close_tick = -1;
                    m_root.SetActive(false);
                }
                else
                {
                    m_close_tick = mc_close_time;
                }
            }
        }

        public NetworkFrame.Card get_raw_card()
        {
            return m_raw_card;
        }

        public int get_place()
        {
            return m_place;
        }

        /*************************************************   event    *********************************************************/
        public void quick_train()
        {
            //的钱是否够
            int _tprice = 0;
            // Uses the same price rule as update_price, recomputed at click time from the current
            // remaining seconds.
            if (m_ltime > mc_free_time)
            {
                _tprice = (int)(m_ltime / mc_free_time) * mc_price;
                if (_tprice < mc_price)
                {
                    _tprice = mc_price;
                }
            }

            if (GameCore.GameInfo.Bank.jb >= _tprice)
            {
                // The funds check happens before the cooldown check inside real_quick_train, so
                // the recharge dialog can still appear during a cooldown.
                real_quick_train();
            }
            else
            {
                UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_RechargeCancel, 9000323, NLocalizer.get_single().get_element(615).get_info(), false);
            }
        }

        /// <summary>
        /// Returns at once while a cooldown runs; otherwise it starts one. It sends the same
        /// request id as begin_train, with an extra "js" parameter.
        /// </summary>
        private void real_quick_train()
        {
            if (m_click_time_elapsed >= 0)
            {
                return;
            }
            m_click_time_elapsed = 0;
            
            NetworkFrame.NetworkArgument argument = new NetworkFrame.NetworkArgument();
            argument.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
            argument.AddParam("ucid", m_raw_card._id.ToString());
            argument.AddParam("level", m_raw_card.lv.ToString());
            argument.AddParam("place", m_place.ToString());
            argument.AddParam("name", m_raw_card.card.n);
            argument.AddParam("js", "1");
            NetworkFrame.NetworkHandler.Instance.Request(150001u, argument, quick_train_info_del, quick_train_info_fail_del);
        }

        /// <summary>
        /// Success of the quick finish. The amount deducted from jb comes from the reply's data
        /// field, not from the locally shown price. The card's new level, attributes, effect and
        /// CONTINUE buttons follow. CLAIM_TRAIN_RESULT is sent even when no card is held.
        /// </summary>
        private void quick_train_info_del(uint msgId, object msg)
        {
            NetworkFrame.MsgTrainResultData data = (NetworkFrame.MsgTrainResultData)msg;
            Dictionary<string, object> dict = new Dictionary<string, object>();
            Single<TalkingDataMgr>.Instance.EventOnEvent("TrainAccelate", dict);
            GameCore.GameInfo.Bank.jb -= data.data;
            GameCore.GameInfo.InvokeBankInfoUpdate();
            TrainPageController.get_single().refresh_money();
            if (m_raw_card != null)
            {
                List<double> _old_list = new List<double>();
                List<double> _new_list = new List<double>();

                List<double> _att = m_raw_card.get_all_att();
                _att = m_raw_card.get_all_att_new();
                for (int i = 0; i < _att.Count; ++i)
                {
                    _old_list.Add(_att[i]);
                }

                // The level rises between the two attribute snapshots, which is what makes the old
                // and new lists differ for ShowCardAttrChanges.
                m_raw_card.lv++;

                _att = m_raw_card.get_all_att();
                _att = m_raw_card.get_all_att_new();
                for (int i = 0; i < _att.Count; ++i)
                {
                    _new_list.Add(_att[i]);
                }
                TrainPageController.get_single().ShowCardAttrChanges(m_raw_card, m_raw_card.lv, _old_list, _new_list);

                // Adds the reply's ql to the card before refresh recalculates it.
                m_raw_card.ql += data.ql;
                m_raw_card.refresh();

                List<double> _change_list = new List<double>();
                // The loop runs as many times as get_show_att has entries but reads card.b, so
                // card.b must have at least that many entries. level_up_fx then reads eight of
                // them.
                for (int i = 0; i < m_raw_card.get_show_att().Count; ++i)
                {
                    _change_list.Add(m_raw_card.card.b[i]);
                }

                level_up_fx(_change_list);

                //设置等级
				m_shower.SetUnit(m_raw_card, -1);
                // Tells this slot's train player that its round is done, then shows the card's new
                // price with the true flag.
                TrainPageController.get_single().get_train_player(m_place).finish();
                TrainPageController.get_single().price_controller.SetInfo(m_raw_card.GetPrice(), true);
                m_state = state.CONTINUE;
                switch_state();
            }
            ClientEventSys.get_single().send_event(ClientEventType.CLAIM_TRAIN_RESULT);
        }

        private void quick_train_info_fail_del(uint msgId, object err)
        {
            // The error object is cast to ErrMessage, and its text is shown in a confirm-only
            // dialog.
            UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, (string)null, (err as NetworkFrame.ErrMessage).msg);
        }

        /// <summary>
        /// Opens the player list in select mode. If the current operating player is in USE, it
        /// passes that player's card id (0 without a card) and this slot; otherwise it passes zeros
        /// for both.
        /// </summary>
        public void cancel_train()
        {
            if (TrainPageController.get_single().g_current_op_player.get_state() == TrainPlayer.State.USE)
            {
                int _index = 0;
                if (TrainPageController.get_single().g_current_op_player.get_card() != null)
                {
                    _index = TrainPageController.get_single().g_current_op_player.get_card()._id;
                }
				UIManager.UIHandler.Instance.ShowPage("PlayerListPage", delegate(GameObject page)
				{
					page.GetComponent<PlayerListPageController>().SetInfo(UIManager.PageStyle.PS_SELECT, 1, _index, m_place, false);
				});
            }
            else
            {
				UIManager.UIHandler.Instance.ShowPage("PlayerListPage", delegate(GameObject page)
				{
					page.GetComponent<PlayerListPageController>().SetInfo(UIManager.PageStyle.PS_SELECT, 1, 0, 0, false);
				});
            }
        }

        /// <summary>
        /// Claims a finished round. It does nothing without a card or during a cooldown, and
        /// otherwise starts the cooldown before sending.
        /// </summary>
        public void send_ok()
        {
            if (m_raw_card != null)
            {
                if (m_click_time_elapsed >= 0)
                {
                    return;
                }
                m_click_time_elapsed = 0;
                
                //发送确定信息
                NetworkFrame.NetworkArgument argument = new NetworkFrame.NetworkArgument();
                argument.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
                argument.AddParam("ucid", m_raw_card._id.ToString());
                argument.AddParam("level", m_raw_card.lv.ToString());
                argument.AddParam("place", m_place.ToString());
                NetworkFrame.NetworkHandler.Instance.Request(150003u, argument, ok_del, fail_del);
            }
        }

        /// <summary>
        /// Success of the claim. It follows the same level-up steps as quick_train_info_del but
        /// changes no currency, and it refreshes the page data before sending CLAIM_TRAIN_RESULT.
        /// </summary>
        private void ok_del(uint msgId, object msg)
        {
            NetworkFrame.MsgTrainResultData data = (NetworkFrame.MsgTrainResultData)msg;
            if (m_raw_card != null)
            {
                List<double> _old_list = new List<double>();
                List<double> _new_list = new List<double>();

                List<double> _att = m_raw_card.get_all_att();
                _att = m_raw_card.get_all_att_new();
                for (int i = 0; i < _att.Count; ++i)
                {
                    _old_list.Add(_att[i]);
                }

                m_raw_card.lv++;

                _att = m_raw_card.get_all_att();
                _att = m_raw_card.get_all_att_new();
                for (int i = 0; i < _att.Count; ++i)
                {
                    _new_list.Add(_att[i]);
                }
                TrainPageController.get_single().ShowCardAttrChanges(m_raw_card, m_raw_card.lv, _old_list, _new_list);

                m_raw_card.ql += data.ql;
                m_raw_card.refresh();

                List<double> _change_list = new List<double>();
                for (int i = 0; i < m_raw_card.get_show_att().Count; ++i)
                {
                    _change_list.Add(m_raw_card.card.b[i]);
                }
                TrainPageController.get_single().price_controller.SetInfo(m_raw_card.GetPrice(), true);
                level_up_fx(_change_list);
                m_shower.SetUnit(m_raw_card, -1);
                TrainPageController.get_single().get_train_player(m_place).finish();
                m_state = state.CONTINUE;
                switch_state();
            }
            TrainPageController.get_single().refresh_data();
            ClientEventSys.get_single().send_event(ClientEventType.CLAIM_TRAIN_RESULT);
        }

        private void fail_del(uint msgId, object err)
        {
            UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, (string)null, (err as NetworkFrame.ErrMessage).msg);
        }

        public void begin_train()
        {
            // The token cost comes from the level row's q*2+1 column, the same cell that
            // switch_state shows and train_del deducts.
            int _itmp = GameCore.NewStaticData.Instance.UpdateLevelList.data[m_raw_card.lv][m_raw_card.card.q * 2 + 1];
            if (GameCore.GameInfo.Bank.yb >= _itmp)
            {
                //其他检测
                if (m_raw_card.lv < GameCore.GameInfo.get_card_max_lv(m_raw_card)
                    && m_raw_card.lv < GameCore.GameInfo.Bank.lv)
                {
                    if (m_click_time_elapsed >= 0)
                    {
                        return;
                    }
                    m_click_time_elapsed = 0;

                    NetworkFrame.NetworkArgument argument = new NetworkFrame.NetworkArgument();
                    argument.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
                    argument.AddParam("ucid", m_raw_card._id.ToString());
                    argument.AddParam("level", m_raw_card.lv.ToString());
                    argument.AddParam("place", m_place.ToString());
                    argument.AddParam("name", m_raw_card.card.n);
                    NetworkFrame.NetworkHandler.Instance.Request(150001u, argument, train_del, fail_del);
                }
                else if (m_raw_card.lv >= GameCore.GameInfo.get_card_max_lv(m_raw_card))
                {
                    string _str = NLocalizer.get_single().get_info(169);
					UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, 9000323, _str, false);
                }
                else
                {
                    string _str = NLocalizer.get_single().get_info(9000374);//玩家等级不足，不能继续培养
                    UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, 9000323, _str, false);
                }
            }
            else
            {
                // Shown when the yb balance is below the token cost.
                UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_BuyCoinCancel, 9000323, NLocalizer.get_single().get_element(614).get_info(), false);
            }
        }

        /// <summary>
        /// Success of a start request. The panel closes after the delay, and the level is unchanged
        /// here, so the deducted yb amount is the same cell that begin_train checked.
        /// </summary>
        private void train_del(uint msgId, object msg)
        {
            Dictionary<string, object> dict = new Dictionary<string, object>();
            Single<TalkingDataMgr>.Instance.EventOnEvent("TrainStart", dict);
            TrainPageController.get_single().refresh_data();
            switch_active(false, false);

            int _itmp = GameCore.NewStaticData.Instance.UpdateLevelList.data[m_raw_card.lv][m_raw_card.card.q * 2 + 1];
            GameCore.GameInfo.Bank.yb -= _itmp;
            GameCore.GameInfo.InvokeBankInfoUpdate();
            TrainPageController.get_single().refresh_money();
            ClientEventSys.get_single().send_event(ClientEventType.TRAIN_A_CARD);
        }

        /// <summary>
        /// Reads exactly eight entries, so the list must hold at least eight. Each positive value
        /// is queued as the attribute name followed by "+" and the value; for example, 12 becomes
        /// "name+12". All queued texts then fly together, and setting m_fx_tick starts the sweep
        /// that update animates.
        /// </summary>
        public void level_up_fx(List<double> _change_list)
        {
            for (int i = 0; i < 8; ++i)
            {
                if (_change_list[i] > 0)
                {
                    m_num_flyer.push(GameCore.NewStaticData.Instance.CardAttributeList[i].n + "+" + _change_list[i], 100);
                }
            }
            m_num_flyer.fly();
            m_head_fx.play(1, -1);
            m_fx_tick = mc_fx_time;
        }
    }
}
