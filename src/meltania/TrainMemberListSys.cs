/*
 * Lets the player choose the card for a training slot from the global card list, building on the
 * IMemberList base. item_check decides for each card whether it can be picked and which tip
 * explains why not. sort ranks cards before the list is shown. mclick either readies the chosen
 * card at once or, when the operating player already holds a card, asks for confirmation; on
 * confirm it cancels that training on the server and readies the new card in the reply. m_index
 * and m_place, set in mclick, carry the choice into these callbacks.
 */
using UnityEngine;


namespace meltania
{
    public class TrainMemberListSys : IMemberList
    {

        /// <summary>
        /// Set in mclick from the operating player's index and sent as "place" in the cancel
        /// request.
        /// </summary>
        private int m_place;

        /// <summary>
        /// Takes the parent object and the head prefab from the page controller singleton, which
        /// must already exist.
        /// </summary>
        public TrainMemberListSys(GameObject _root) : base(_root)
        {
            m_parent = TrainPageController.get_single().gameObject;
            m_pref = TrainPageController.get_single().TrainHeadPref;
        }

        /// <summary>
        /// ENTER_TRAIN_CHOOSE is sent only when the list opens, not when it closes.
        /// </summary>
        public override void switch_active(bool _active)
        {
            base.switch_active(_active);
            if (_active)
            {
                ClientEventSys.get_single().send_event(ClientEventType.ENTER_TRAIN_CHOOSE);
            }
        }

        /// <summary>
        /// The checks run in order and the first match wins. For example, a card at its maximum
        /// level that is also training shows the maximum-level tip, not the in-training tip. The
        /// operating player's own card is marked as the current choice with an empty tip, and it
        /// cannot be selected.
        /// </summary>
        public override void item_check(NetworkFrame.Card _card, SelectCardUnit _scu)
        {
            if (_card == TrainPageController.get_single().g_current_op_player.get_card())
            {
                _scu.set_current_select();
                _scu.set_tip(string.Empty, false);
                _scu.set_can_select(false);
            }
            else if (_card.lv >= GameCore.GameInfo.get_card_max_lv(_card))
            {
                _scu.set_can_select(false);
                _scu.set_tip(NLocalizer.get_single().get_info(204002), false);
            }
            else if (_card.lv >= GameCore.GameInfo.Bank.lv)//玩家等级
            {
                _scu.set_can_select(false);
                _scu.set_tip(NLocalizer.get_single().get_info(9000373), false);//玩家等级不足，不能继续培养
            }
            else if (TrainPageController.get_single().is_in_train(_card._id))
            {
                _scu.set_can_select(false);
                _scu.set_tip(NLocalizer.get_single().get_info(168), false);
            }
            else if (TrainPageController.get_single().is_in_ready(_card._id))
            {
                _scu.set_can_select(false);
                _scu.set_tip(NLocalizer.get_single().get_info(51036), false);
            }
            else
            {
                _scu.set_can_select(true);
                _scu.set_tip(string.Empty, false);
            }
        }

        /// <summary>
        /// Ranks the operating player's card 2, training cards 1 and all others 0, then sorts the
        /// global card list in place with the _compass comparer.
        /// </summary>
        public override void sort()
        {
            foreach (NetworkFrame.Card _item in GameCore.GameInfo.Cards)
            {
                if (_item == TrainPageController.get_single().g_current_op_player.get_card())
                {
                    _item.sort_value = 2;
                }
                else if (TrainPageController.get_single().is_in_train(_item._id))
                {
                    _item.sort_value = 1;
                }
                else
                {
                    _item.sort_value = 0;
                }
            }
            GameCore.GameInfo.Cards.Sort(GameCore.GameInfo._compass);
        }

        private void cancel_check_del(string _msg)
        {
            // Only the "confirm" result goes on to cancel; any other dialog result leaves
            // everything unchanged.
            if (_msg == "confirm")
            {
                real_cancel_train();
            }
        }

        /// <summary>
        /// Cancels the training of the card the operating player now holds, at the slot saved in
        /// m_place.
        /// </summary>
        private void real_cancel_train()
        {
            NetworkFrame.Card _c = TrainPageController.get_single().g_current_op_player.get_card();

            NetworkFrame.NetworkArgument argument = new NetworkFrame.NetworkArgument();
            argument.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
            argument.AddParam("ucid", _c._id.ToString());
            argument.AddParam("level", _c.lv.ToString());
            argument.AddParam("place", m_place.ToString());
            argument.AddParam("name", _c.card.n);
            NetworkFrame.NetworkHandler.Instance.Request(150002u, argument, cancel_train_info_del, fail_del);
        }

        /// <summary>
        /// After the server accepts the cancel, the card clicked in mclick (m_index) is readied.
        /// </summary>
        private void cancel_train_info_del(uint msgId, object msg)
        {
            TrainPageController.get_single().clear_train_player();
            train_player(m_index);
        }

        /// <summary>
        /// Order of steps: clear the train player, remember the member, remove its card from the
        /// ready list, return to the root view, ready it on the operating player, then send
        /// CHOOSE_TRAINER.
        /// </summary>
        private void train_player(int _index)
        {
            TrainPageController.get_single().clear_train_player();
            m_current_card = m_member_list[_index];
            TrainPageController.get_single().clear_ready_player(m_current_card.get_raw_card());
            TrainPageController.get_single().back_enter_root();
            TrainPageController.get_single().g_current_op_player.set_ready(m_current_card.get_raw_card());
            ClientEventSys.get_single().send_event(ClientEventType.CHOOSE_TRAINER);
        }
        /**********************************   event    **********************************/
        public override void info_click(int _index)
        {
            // Opens the card info control in scan style for the clicked member.
            UIManager.UIHandler.Instance.ShowControl("CardInfoControl", delegate(GameObject control)
			{
                control.GetComponent<CardInfoController>().SetInfo(m_member_list[_index].get_raw_card(), UIManager.ControlStyle.CS_SCAN, 0, false);
            });
        }

        /// <summary>
        /// Clicks on cards that cannot be selected do nothing. Each card name in the swap tip is
        /// wrapped in its quality colour string and a closing "[-]".
        /// </summary>
        public override void mclick(int _index)
        {
            m_index = _index;
            if (m_member_list[_index].get_can_select())
            {
                if (TrainPageController.get_single().g_current_op_player.get_state() == TrainPlayer.State.USE)
                {
                    //切换提示
                    m_place = TrainPageController.get_single().g_current_op_player.get_index();
                    string _str = TrainPageController.get_single().g_current_op_player.get_card().card.n;
                    string _strcc = Utility.GetQualityColorStr((Utility.QualityColor)TrainPageController.get_single().g_current_op_player.get_card().card.q);
                    _str = _strcc + _str + "[-]";

                    string _strc = m_member_list[_index].get_raw_card().card.n;
                    _strcc = Utility.GetQualityColorStr((Utility.QualityColor)m_member_list[_index].get_raw_card().card.q);
                    _strc = _strcc + _strc + "[-]";
                    string _tip = string.Format(NLocalizer.get_single().get_info(204001), _strc, _str);
                    UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmCancel, (string)null, _tip, cancel_check_del);
                }
                else
                {
                    train_player(_index);
                }
            }
        }

        /*****************************************   发送请求    *************************************************/
        private void ok_del(uint msgId, object msg)
        {
            m_current_card.set_mark(false, false);
            TrainPageController.get_single().refresh_data();
            TrainPageController.get_single().back_enter_root();
            ClientEventSys.get_single().send_event(ClientEventType.TRAIN_A_CARD);

            // The yb deducted is read from the row one above the card's current level, in the
            // token column for its quality.
            int _itmp = GameCore.NewStaticData.Instance.UpdateLevelList.data[m_current_card.get_raw_card().lv + 1][m_current_card.get_raw_card().card.q * 2 + 1];
            GameCore.GameInfo.Bank.yb -= _itmp;
            TrainPageController.get_single().refresh_money();
        }

        private void fail_del(uint msgId, object err)
        {
            // Shows the server's error text in a confirm-only dialog.
            UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, (string)null, (err as NetworkFrame.ErrMessage).msg);
        }
    }
}
