/*
 * Runs the card-picking list of the awake page in one of three modes, chosen with set_choose_type:
 * picking the main card, picking material cards, or picking experience cards. For each card,
 * is_item_filter decides whether it is listed and item_check decides its tip, mark and whether it
 * can be picked, using the same rules for each mode. mclick adds or removes picks in the awake
 * system kept by AwakePageController. It also keeps a running total of experience from picked
 * cards, and update animates the blue bar toward that total each frame. Confirming through a
 * dialog sends one network request per mode, and cancelling clears the pending picks and returns
 * to the root page.
 */
using UnityEngine;
using GameCore;
using UIManager;

namespace meltania
{
    /// <summary>
    /// 选卡界面
    /// </summary>
    public class AwakeMemberListSys : IMemberList
    {
        /// <summary>
        /// Selection mode of the list, stored in m_choose_type, which decides the filter rules,
        /// tips, layout, visible extra panels and what a click does.
        /// </summary>
        public enum ChooseType
        {
            /// <summary>
            /// Mode for picking the main card; a single click sends the request directly or after a
            /// replace dialog, so the confirm button is hidden.
            /// </summary>
            OP_CARD,
            /// <summary>
            /// Mode for picking up to two material cards of the same kind as the main card.
            /// </summary>
            DATA_CARD,
            /// <summary>
            /// Mode for picking experience cards until the main card's pending experience reaches
            /// its total.
            /// </summary>
            XP_CARD,
        }

        /// <summary>
        /// Shown as the limit in the material count label; mclick enforces the same limit with a
        /// literal 2, so the two values must change together.
        /// </summary>
        public const int mc_data_max = 2;

        private const float mc_bar_anim_speed = 1;

        // 打开类型
        ChooseType m_choose_type;
        UIPanel m_member_panel;
        //卡片经验相关
        GameObject m_xp_card_extra;
        /// <summary>
        /// Label showing x + 1 of the main card in experience mode.
        /// </summary>
        UILabel m_xp_card_label;
        /// <summary>
        /// Text of the form current / total experience, rewritten every frame by update while in
        /// experience mode.
        /// </summary>
        UILabel m_xp_card_bar_label;
        /// <summary>
        /// Animated bar for current plus pending experience; its fillAmount also serves as the
        /// animation state.
        /// </summary>
        UISprite m_xp_card_bar_sprite_blue;
        /// <summary>
        /// Static bar for the main card's current experience only, without pending picks.
        /// </summary>
        UISprite m_xp_card_bar_sprite_yellow;
        /// <summary>
        /// Sum of GetEvolCardExp over the picked experience cards, not yet sent; reset to 0 when
        /// experience mode is entered and changed on each pick or unpick.
        /// </summary>
        int m_xp_card_bar_tmp_xp;

        // 素材面板
        GameObject m_catalyst_card_extra;
        /// <summary>
        /// Shows the number of picked material cards against mc_data_max.
        /// </summary>
        UILabel m_catalyst_card_label;

        // 下按钮
        GameObject m_button_confirm;
        /// <summary>
        /// Both buttons are turned on by set_choose_type before the mode-specific step can hide the
        /// confirm button.
        /// </summary>
        GameObject m_button_cancel;

        // 界面标题
        UILabel m_title_label;

        // 动画当前状态
        float m_bar_anim_cur_fillAmount;

        //下标暂时缓存
        int tmpSelectIndex;

        /// <summary>
        /// Looks up every child widget by fixed hierarchy paths, so a renamed or moved child makes
        /// a lookup return null and construction fails at the following member access; the
        /// AwakePageController singleton must already exist.
        /// </summary>
        public AwakeMemberListSys(GameObject _root)
            : base( _root )
        {
            m_parent = AwakePageController.get_single().gameObject;
            m_pref = AwakePageController.get_single().HeadPref;

            // Cached panel of the scrolling card view.
            m_member_panel = m_root.transform.FindChild( "Window Root" ).FindChild( "UIPanel (Clipped View)" ).GetComponent<UIPanel>();

            m_xp_card_extra = m_root.transform.FindChild("XpCardEx").gameObject;
            m_xp_card_label = m_xp_card_extra.transform.FindChild("ProgressBar").FindChild("ProgressLabel").GetComponent<UILabel>();
            m_xp_card_bar_label = m_xp_card_extra.transform.FindChild("ProgressBar").FindChild("ProgressText").GetComponent<UILabel>();
            m_xp_card_bar_sprite_blue = m_xp_card_extra.transform.FindChild("ProgressBar").FindChild("ProgressBar").FindChild("Bar1").GetComponent<UISprite>();
            m_xp_card_bar_sprite_yellow = m_xp_card_extra.transform.FindChild("ProgressBar").FindChild("ProgressBar").FindChild("Bar").GetComponent<UISprite>();

            m_catalyst_card_extra = m_root.transform.FindChild( "CatalystCardEx" ).gameObject;
            m_catalyst_card_label = m_catalyst_card_extra.transform.FindChild( "CatalystNum" ).GetComponent<UILabel>();

            m_button_confirm = m_root.transform.FindChild( "ButtonConfirm" ).gameObject;
            m_button_cancel = m_root.transform.FindChild( "ButtonCancel" ).gameObject;
            m_title_label = m_root.transform.FindChild( "Label" ).GetComponent<UILabel>();
        }

        /// <summary>
        /// Comparison for sorting cards in descending order on sort_value, then card.q, x, s and
        /// lv, with the first difference deciding; only when all five are equal does it fall back
        /// to an ascending, culture-aware string.Compare on card.n. Example: two cards with equal
        /// sort_value and q where one has x 2 and the other x 1 returns -1, placing the first one
        /// earlier.
        /// </summary>
        public static int _awake_compass(NetworkFrame.Card _l, NetworkFrame.Card _r)
        {
            // 1 强制上阵卡牌
            int left = _l.sort_value;
            int right = _r.sort_value;
            if (left > right)
            {
                return -1;
            }
            else if (left < right)
            {
                return 1;
            }

            // 星级
            left = _l.card.q;
            right = _r.card.q;

            if (left > right)
            {
                return -1;
            }
            else if (left < right)
            {
                return 1;
            }

            // 突破次数
            left = _l.x;
            right = _r.x;
            if (left > right)
            {
                return -1;
            }
            else if (left < right)
            {
                return 1;
            }

            // 升级次数
            left = _l.s;
            right = _r.s;
            if (left > right)
            {
                return -1;
            }
            else if (left < right)
            {
                return 1;
            }

			// 按强化度排序
            left = _l.lv;
            right = _r.lv;
            if (left > right)
            {
                return -1;
            }
            else if (left < right)
            {
                return 1;
            }

            // 最后按 "名称" 排序
            return string.Compare(_l.card.n, _r.card.n);
        }

        // 刷新UI
        private void refresh_data(bool isFirstTime = false)
        {
            // Material mode only updates the count label; the count comes from the awake system's
            // pending material list.
            if(m_choose_type == ChooseType.DATA_CARD)
            {
                m_catalyst_card_label.text = string.Format(NLocalizer.get_single().get_info(9000060), AwakePageController.get_single().get_awake_sys().get_cata_card_tmp_count(), AwakeMemberListSys.mc_data_max);
            }
            else if (m_choose_type == ChooseType.XP_CARD)
            {
                // Pending experience is clamped to the range 0 to EvolCardAllXp for display.
                // Example: current 800, pending 450, total 1000 gives 1000, not 1250.
                int tmpxp = Mathf.Clamp(AwakePageController.get_single().get_awake_sys().EvolCardCurXp + m_xp_card_bar_tmp_xp, 0, AwakePageController.get_single().get_awake_sys().EvolCardAllXp);
                // x of the main card shown plus one.
                m_xp_card_label.text = string.Format(NLocalizer.get_single().get_info(9000062), AwakePageController.get_single().get_awake_sys().get_raw_card().x + 1);
                // Yellow bar reflects only the current experience and is set on every refresh,
                // since it does not animate.
                m_xp_card_bar_sprite_yellow.fillAmount = 1.0f * AwakePageController.get_single().get_awake_sys().EvolCardCurXp / AwakePageController.get_single().get_awake_sys().EvolCardAllXp;

                //第一次进入
                if(isFirstTime)
                {
                    m_xp_card_bar_label.text = string.Format(NLocalizer.get_single().get_info(9000063), tmpxp, AwakePageController.get_single().get_awake_sys().EvolCardAllXp);
                    m_xp_card_bar_sprite_blue.fillAmount = 1.0f * tmpxp / AwakePageController.get_single().get_awake_sys().EvolCardAllXp;
                }
            }
        }

        /// <summary>
        /// Each frame in experience mode, moves the blue bar toward the unclamped fraction (current
        /// + pending) / total by at most Time.deltaTime, about one full bar per second, and
        /// rewrites the label from the bar's position.
        /// </summary>
        public override void update()
        {
            base.update();

            if(m_choose_type == ChooseType.XP_CARD)
            {
                float cur = m_xp_card_bar_sprite_blue.fillAmount;
                float dest = 1.0f * (AwakePageController.get_single().get_awake_sys().EvolCardCurXp + m_xp_card_bar_tmp_xp) / AwakePageController.get_single().get_awake_sys().EvolCardAllXp;
                if (cur < dest)
                {
                    // Stepping up then snapping to dest keeps the bar from overshooting on a long
                    // frame; the branch below does the same going down.
                    m_xp_card_bar_sprite_blue.fillAmount += 1.0f * Time.deltaTime;
                    if (m_xp_card_bar_sprite_blue.fillAmount > dest)
                        m_xp_card_bar_sprite_blue.fillAmount = dest;
                }
                else if (cur > dest)
                {
                    m_xp_card_bar_sprite_blue.fillAmount -= 1.0f * Time.deltaTime;
                    if (m_xp_card_bar_sprite_blue.fillAmount < dest)
                        m_xp_card_bar_sprite_blue.fillAmount = dest;
                }

                    
                // While the bar moves, the shown value is derived from it and truncated. Example:
                // fill 0.4567 with total 1000 shows 456.
                int curxp = (int)(m_xp_card_bar_sprite_blue.fillAmount * AwakePageController.get_single().get_awake_sys().EvolCardAllXp);
                // Once the bar has reached its target the exact sum is used instead, so float
                // rounding cannot leave the label one point off.
                if (m_xp_card_bar_sprite_blue.fillAmount == dest)
                    curxp = AwakePageController.get_single().get_awake_sys().EvolCardCurXp + m_xp_card_bar_tmp_xp;
                m_xp_card_bar_label.text = string.Format(NLocalizer.get_single().get_info(9000063), curxp, AwakePageController.get_single().get_awake_sys().EvolCardAllXp);
            }
        }

        /// <summary>
        /// 设置选卡类型
        /// </summary>
        /// <param name="_type"></param>
        public void set_choose_type(ChooseType _type)
        {
            // The mode must be stored before the switch and before refresh_data, both of which
            // read it.
            m_choose_type = _type;
            m_button_cancel.SetActive(true);
            m_button_confirm.SetActive(true);

            switch(m_choose_type)
            {
                case ChooseType.OP_CARD:
                    // Main-card mode uses a clip range of 5 and reset_pos in switch_active; the
                    // other two modes use 4 and reset_pos_4, and both pairs must match.
                    reset_panel_clip_range(5);
                    // Every mode resets the scroll bar to 0.01f when it is entered.
                    ScrollBar.scrollValue = 0.01f;
                    m_xp_card_extra.SetActive(false);
                    m_catalyst_card_extra.SetActive(false);
                    m_button_confirm.SetActive(false);
                    m_title_label.text = NLocalizer.get_single().get_info( 9000076 );
                    break;
                case ChooseType.DATA_CARD:
                    reset_panel_clip_range(4);
                    ScrollBar.scrollValue = 0.01f;
                    m_xp_card_extra.SetActive(false);
                    m_catalyst_card_extra.SetActive(true);
                    m_title_label.text = NLocalizer.get_single().get_info( 9000077 );
                    break;
                case ChooseType.XP_CARD:
                    reset_panel_clip_range(4);
                    ScrollBar.scrollValue = 0.01f;
                    m_xp_card_extra.SetActive(true);
                    m_catalyst_card_extra.SetActive(false);
                    // Pending experience is cleared before refresh_data(true) so the bar starts
                    // from the current experience alone.
                    m_xp_card_bar_tmp_xp = 0;
                    m_title_label.text = NLocalizer.get_single().get_info( 9000078 );
                    break;
            }

            // Passing true snaps the blue bar instead of animating it from a value left by an
            // earlier mode.
            refresh_data(true);
        }

        /// <summary>
        /// Sets one list unit's mark, tip and whether it can be picked for the current mode. The
        /// checks run in order and the first failing rule supplies the tip, so their order decides
        /// which message a player sees.
        /// </summary>
        public override void item_check(NetworkFrame.Card _card, SelectCardUnit _scu )
        {
            // Mark and experience label are cleared first so nothing from an earlier call on the
            // same unit remains; they are turned back on only in the branches below.
            _scu.set_mark( false );
            _scu.xp_label.enabled = false;
            // 主卡选择
            if ( AwakePageController.get_single().get_awake_sys().is_main_card( _card ) )
            {
                _scu.set_current_select();
                _scu.set_can_select( false );
                _scu.set_tip( string.Empty );
            }
            else
            {
                // 主卡选择
                if ( m_choose_type == AwakeMemberListSys.ChooseType.OP_CARD )
                {
                    // Same two rules as the main-card branch of is_item_filter, so cards failing
                    // them are normally filtered out before reaching here.
                    if (_card.card.q < 3)
                    {
                        _scu.set_can_select(false);
                        _scu.set_tip(NLocalizer.get_single().get_info(3000070));
                    }
                    else if (_card.x >= GameCore.NewStaticData.Instance.SystemQualityList[_card.card.q].config[2])
                    {
                        _scu.set_can_select(false);
                        _scu.set_tip(NLocalizer.get_single().get_info(164));
                    }
                    else
                    {
                        _scu.set_tip(string.Empty);
                        _scu.set_can_select(true);
                    }
                }
                // 素材卡
                else if (m_choose_type == AwakeMemberListSys.ChooseType.DATA_CARD)
                {
                    // Mark is set before the rule checks, so a picked card that now fails a rule
                    // is still marked but can no longer be toggled through mclick.
                    if( AwakePageController.get_single().get_awake_sys().is_cata_card( _card ) )
                    {
                        _scu.set_mark( true );
                    }

                    // 判断同名卡, 判断星级
                    if (_card.card.i != AwakePageController.get_single().get_awake_sys().get_raw_card().card.i)
                    {
                        _scu.set_tip(NLocalizer.get_single().get_element(9000070).get_info());
                        _scu.set_can_select(false);
                    }
                    else if (_card.c < 5)
                    {
                        _scu.set_tip(NLocalizer.get_single().get_element(570).get_info());
                        _scu.set_can_select(false);
                    }
                    else if (PlayerTrainDatar.m_train_list.Contains(_card._id))
                    {
                        _scu.set_tip(NLocalizer.get_single().get_element(168).get_info());
                        _scu.set_can_select(false);
                    }
                    else if (PlayerTrainDatar.m_starup == _card._id)
                    {
                        _scu.set_tip(NLocalizer.get_single().get_element(9000364).get_info());
                        _scu.set_can_select(false);
                    }
                    else
                    {
                        _scu.set_tip(string.Empty);
                        _scu.set_can_select(true);
                    }
                }
                //素材卡
                else if(m_choose_type == AwakeMemberListSys.ChooseType.XP_CARD)
                {
                    // Mark reflects the awake system's pending experience picks, so it survives a
                    // redraw of the list.
                    if(AwakePageController.get_single().get_awake_sys().is_xp_card(_card))
                    {
                        _scu.set_mark(true);
                    }

                    //质量
                    if(_card.card.q < AwakePageController.get_single().get_awake_sys().MinQuality)
                    {
                        _scu.set_tip(NLocalizer.get_single().get_element(9000069).get_info());
                        _scu.set_can_select(false);
                    }
                    else if (_card.c < 5)
                    {
                        _scu.set_tip(NLocalizer.get_single().get_element(570).get_info());
                        _scu.set_can_select(false);
                    }
                    else if (PlayerTrainDatar.m_train_list.Contains(_card._id))
                    {
                        _scu.set_tip(NLocalizer.get_single().get_element(168).get_info());
                        _scu.set_can_select(false);
                    }
                    else if (PlayerTrainDatar.m_starup == _card._id)
                    {
                        _scu.set_tip(NLocalizer.get_single().get_element(9000364).get_info());
                        _scu.set_can_select(false);
                    }
                    else
                    {
                        _scu.set_tip(string.Empty);
                        _scu.set_can_select(true);
                        // Only pickable experience cards show how much experience they would add,
                        // from GameInfo.GetEvolCardExp.
                        _scu.xp_label.enabled = true;
                        int xpnum = GameInfo.GetEvolCardExp(_card);
                        _scu.xp_label.text = string.Format(NLocalizer.get_single().get_element(9000071).get_info(), xpnum);
                    }
                }
            }
        }

        /// <summary>
        /// Sets sort_value to 1 for the current main card and 0 for all others on every call, so no
        /// value from an earlier main card remains, then sorts with GameInfo._compass.
        /// </summary>
        public override void sort()
        {
            foreach(NetworkFrame.Card card in m_cards)
            {
                if(AwakePageController.get_single().get_awake_sys().is_main_card(card))
                {
                    card.sort_value = 1;
                }
                else
                {
                    card.sort_value = 0;
                }
            }

            base.m_cards.Sort( GameInfo._compass );
        }

        /// <summary>
        /// Filtering runs before the base activation so the list is built from the current mode's
        /// rules; the position reset runs after it and matches the clip range chosen in
        /// set_choose_type.
        /// </summary>
        public override void switch_active(bool _active)
        {
			if( _active)
			{
				filter_items();
			}

            base.switch_active(_active);

            if(m_choose_type == ChooseType.OP_CARD)
                reset_pos();
            else if (m_choose_type == ChooseType.DATA_CARD )
                reset_pos_4();
            else if (m_choose_type == ChooseType.XP_CARD)
                reset_pos_4();
        }

        /// <summary>
        /// Returns false to leave a card out of the list and true to keep it. The rules must match
        /// item_check for the same mode. The main card is not removed here; in material mode it
        /// passes the same-kind check and item_check shows it as the current pick.
        /// </summary>
        public override bool is_item_filter(NetworkFrame.Card _card)
        {
            // 主卡选择列表
            if (m_choose_type == ChooseType.OP_CARD)
            {
                if (_card.card.q < 3)
                {
                    return false;
                }
                else if (_card.x >= GameCore.NewStaticData.Instance.SystemQualityList[_card.card.q].config[2])
                {
                    return false;
                }
            }
            // 素材卡选择
            else if (m_choose_type == ChooseType.DATA_CARD)
            {
                // In material mode the main card must already be set, since its card.i is read for
                // every card.
                NetworkFrame.Card main_card = AwakePageController.get_single().get_awake_sys().get_raw_card();

                // 判断同名卡, 判断星级
                if (_card.card.i != main_card.card.i)
                {
                    return false;
                }
                else if (_card.c < 5)
                {
                    return false;
                }
                else if (PlayerTrainDatar.m_train_list.Contains(_card._id))
                {
                    return false;
                }
                else if (PlayerTrainDatar.m_starup == _card._id)
                {
                    return false;
                }
            }
            //经验选择
            else if (m_choose_type == ChooseType.XP_CARD)
            {
                //质量
                if (_card.card.q < AwakePageController.get_single().get_awake_sys().MinQuality)
                {
                    return false;
                }
                else if (_card.c < 5)
                {
                    return false;
                }
                else if (PlayerTrainDatar.m_train_list.Contains(_card._id))
                {
                    return false;
                }
                else if (PlayerTrainDatar.m_starup == _card._id)
                {
                    return false;
                }
            }

            // Any case not rejected above is kept, including a mode value not listed.
            return true;
        }

        /// <summary>
        /// 发送主卡选择消息
        /// </summary>
        void send_main_card_msg()
        {
            // Reads tmpSelectIndex, which mclick sets before any dialog opens, and stores the
            // chosen card in the controller before the request returns.
            AwakePageController.get_single().set_awake_player(m_member_list[tmpSelectIndex].get_raw_card(), 0, 0);

            NetworkFrame.NetworkArgument arg = new NetworkFrame.NetworkArgument();
            arg.AddParam("uid", GameInfo.mUserID.ToString());
            arg.AddParam("type", "2");
            arg.AddParam("ucid", m_member_list[tmpSelectIndex].get_raw_card()._id.ToString());
            // Request with type 2 and the chosen card's id; success and failure go to the
            // controller's main-confirm callbacks.
            NetworkFrame.NetworkHandler.Instance.Request(153102u, arg, AwakePageController.get_single().add_main_confirm_ok_del, AwakePageController.get_single().add_main_confirm_fail_del);
        }

        /// <summary>
        /// 发送XP卡选择消息
        /// </summary>
        void send_xp_card_msg()
        {
            NetworkFrame.NetworkArgument arg = new NetworkFrame.NetworkArgument();
            arg.AddParam("uid", GameInfo.mUserID.ToString());
            arg.AddParam("type", "3");
            arg.AddParam("ucid", AwakePageController.get_single().get_awake_sys().get_raw_card()._id.ToString());
            // Sends the main card's id plus the awake system's pending experience card ids as one
            // string, with type 3.
            arg.AddParam("ucids", AwakePageController.get_single().get_awake_sys().get_xp_card_ids_to_string());
            NetworkFrame.NetworkHandler.Instance.Request(153103u, arg, AwakePageController.get_single().add_material_confirm_ok_del, AwakePageController.get_single().add_material_confirm_fail_del);
        }

        /// <summary>
        /// 发送素材卡选择消息
        /// </summary>
        void send_cata_card_msg()
        {
            NetworkFrame.NetworkArgument arg = new NetworkFrame.NetworkArgument();
            arg.AddParam("uid", GameInfo.mUserID.ToString());
            arg.AddParam("type", "4");
            arg.AddParam("ucid", AwakePageController.get_single().get_awake_sys().get_raw_card()._id.ToString());
            // Sends the main card's id plus the pending material card ids, with type 4.
            arg.AddParam("ucidc", AwakePageController.get_single().get_awake_sys().get_cata_card_ids_to_string());
            NetworkFrame.NetworkHandler.Instance.Request(153101u, arg, AwakePageController.get_single().add_catalyst_confirm_ok_del, AwakePageController.get_single().add_catalyst_confirm_fail_del);
        }

        /// <summary>
        /// Dialog callback shared by all three confirm dialogs; any result other than "confirm"
        /// does nothing. It chooses the request from the controller's AwakeState, not from
        /// m_choose_type, so the two must agree when the dialog closes.
        /// </summary>
        void dialog_del( string _msg )
        {
            if ( _msg == "confirm" )
            {
                if ( AwakePageController.get_single().AwakeState == AwakePageState.SELECT_MAIN_CARD )
                {
                    send_main_card_msg();
                }
                else if ( AwakePageController.get_single().AwakeState == AwakePageState.SELECT_XP_CARD )
                {
                    send_xp_card_msg();
                }
                else if(AwakePageController.get_single().AwakeState == AwakePageState.SELECT_CATALYST_CARD)
                {
                    send_cata_card_msg();
                }
            }
        }

        /// <summary>
        /// 处理确认按钮
        /// </summary>
        public void click_member_list_confirm()
        {
            // The main-card state does nothing here, since that mode hides the confirm button and
            // picks through mclick.
            if ( AwakePageController.get_single().AwakeState == AwakePageState.SELECT_MAIN_CARD )
            {
            }
            else if ( AwakePageController.get_single().AwakeState == AwakePageState.SELECT_XP_CARD )
            {
                string title = NLocalizer.get_single().get_info( 9000065 );
                string content = NLocalizer.get_single().get_info( 9000066 );
                // Nothing is sent until the player confirms; dialog_del then sends the request for
                // the current state.
                UIHandler.Instance.ShowDialog( DialogStyle.DS_ConfirmCancel, title, content, dialog_del );
            }
            else if(AwakePageController.get_single().AwakeState == AwakePageState.SELECT_CATALYST_CARD)
            {
                string title = NLocalizer.get_single().get_info( 9000065 );
                string content = NLocalizer.get_single().get_info( 9000067 );
                UIHandler.Instance.ShowDialog( DialogStyle.DS_ConfirmCancel, title, content, dialog_del );
            }
        }

        /// <summary>
        /// 处理取消按钮
        /// </summary>
        public void click_member_list_cancel()
        {
            // Cancel discards pending experience or material picks in the awake system and then
            // always returns to the root page; m_xp_card_bar_tmp_xp is left as it is and is reset
            // the next time experience mode is set.
            if ( AwakePageController.get_single().AwakeState == AwakePageState.SELECT_MAIN_CARD )
            {
            }
            else if ( AwakePageController.get_single().AwakeState == AwakePageState.SELECT_XP_CARD )
            {
                AwakePageController.get_single().get_awake_sys().clear_all_xp_card();
            }
            else if(AwakePageController.get_single().AwakeState == AwakePageState.SELECT_CATALYST_CARD)
            {
                AwakePageController.get_single().get_awake_sys().clear_all_cata_card();
            }

            AwakePageController.get_single().enter_root();
        }

        /// <summary>
        /// Handles a click on a list unit; units that cannot be picked are ignored, and every other
        /// click ends with refresh_data() so the labels and bar target follow the change.
        /// </summary>
        public override void mclick(int _index)
        {
            if ( !m_member_list[_index].get_can_select() )
            {
                return;
            }

            //选择主卡
            if ( m_choose_type == ChooseType.OP_CARD )
            {
                // Index is kept because the request may be sent later from dialog_del.
                tmpSelectIndex = _index;

                // With a main card already set, a confirm dialog is shown before replacing it;
                // otherwise the request is sent at once.
                if ( AwakePageController.get_single().get_awake_sys().get_raw_card() != null )
                {
                    string title1 = NLocalizer.get_single().get_info( 9000065 );
                    string content1 = NLocalizer.get_single().get_info( 9000068 );
                    UIHandler.Instance.ShowDialog( DialogStyle.DS_ConfirmCancel, title1, content1, dialog_del);
                }
                else
                {
                    send_main_card_msg();
                }
            }
            //选择素材卡
            else if(m_choose_type == ChooseType.DATA_CARD)
            {
                //已经选取此卡
                if(m_member_list[_index].get_mark())
                {
                    m_member_list[_index].set_mark(false);
                    AwakePageController.get_single().get_awake_sys().remove_cata_card(m_member_list[_index].get_raw_card());
                }
                else
                {
                    //判断数量
                    if ( AwakePageController.get_single().get_awake_sys().get_cata_card_tmp_count() < 2 )
                    {
                        m_member_list[_index].set_mark( true );
                        AwakePageController.get_single().get_awake_sys().push_cata_card( m_member_list[_index].get_raw_card() );
                    }
                    else
                    {
                        UIHandler.Instance.ShowDialog( DialogStyle.DS_ConfirmOnly, 9000326, NLocalizer.get_single().get_info( 163003 ), false );
                    }
                }
            }
            else if(m_choose_type == ChooseType.XP_CARD)
            {
                //已经选取此卡,只能减选
                if (m_member_list[_index].get_mark())
                {
                    m_member_list[_index].set_mark(false);
                    AwakePageController.get_single().get_awake_sys().remove_xp_card(m_member_list[_index].get_raw_card());

                    int xpnum = GameInfo.GetEvolCardExp(m_member_list[_index].get_raw_card());
                    m_xp_card_bar_tmp_xp -= xpnum;
                }
                else
                {
                    //经验卡个数最大
                    if (AwakePageController.get_single().get_awake_sys().EvolCardCurXp + m_xp_card_bar_tmp_xp >= AwakePageController.get_single().get_awake_sys().EvolCardAllXp)
                    {
                        UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, 9000326, NLocalizer.get_single().get_info(9000083), false);
                    }
                    else
                    {
                        m_member_list[_index].set_mark(true);
                        AwakePageController.get_single().get_awake_sys().push_xp_card(m_member_list[_index].get_raw_card());
                        int xpnum = GameInfo.GetEvolCardExp(m_member_list[_index].get_raw_card());
                        m_xp_card_bar_tmp_xp += xpnum;
                    }
                }
            }

            // Called without true, so the blue bar animates toward the new total in update.
            refresh_data();
        }

        /// <summary>
        /// 处理详细信息
        /// </summary>
        /// <param name="_index"></param>
        public override void info_click(int _index)
        {
            // Opens the card info control in scan mode; the lambda reads m_member_list[_index]
            // only when the control is ready, so the list must still hold that index then.
            UIHandler.Instance.ShowControl("CardInfoControl", delegate( GameObject control ) 
            {
                control.GetComponent<CardInfoController>().SetInfo(m_member_list[_index].get_raw_card(), ControlStyle.CS_SCAN);
            });
        }
    }
}
