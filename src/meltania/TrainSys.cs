/*
 * Models the five training slots and the root that owns them. TrainRootSys builds one TrainPlayer
 * per slot, feeds each one its server place entry, ticks them every frame, and routes clicks and
 * train commands to a shared TrainInfoer panel. Each TrainPlayer is a small state machine: FORBIRD
 * when its right is locked, FREE when empty, IDLE when a card is chosen but not training, USE
 * while a countdown runs, and FINISH when time is up. update_info sets the state from the server
 * time t, update counts USE down locally, and update_state redraws the slot. Slots call back into
 * TrainPageController through its singleton.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using NetworkFrame;

namespace meltania
{
    /// <summary>
    /// One training slot: owns an instantiated unit with its tip label, add sprite and portrait,
    /// plus the card and countdown.
    /// </summary>
    public class TrainPlayer
    {
        private ButtonRightFilter m_filter;
        /// <summary>
        /// Seconds left while in USE; update_info, the only place that enters USE, always replaces
        /// it from the server timestamp first.
        /// </summary>
        private float m_cd_time = 20 * 60;
        private State m_state;
        private GameObject m_go;
        private UISprite m_add_spirite;
        private UILabel m_tip_label;
        /// <summary>
        /// Full training duration in seconds, passed to the info panel alongside the remaining
        /// time.
        /// </summary>
        private float m_max_time;
        private int m_index;
        private UITexture m_front;
        private Vector3 m_pos;
        private Card m_card;
        public enum State
        {
            FORBIRD,
            FREE,
            IDLE,
            USE,
            FINISH,
        }

		/// <summary>
		/// Every slot starts as FORBIRD, the enum's default, until update_info runs.
		/// </summary>
		public TrainPlayer(Transform _trans, int _index, int rightID, GameObject _unit_pref)
        {
            m_index = _index;
            m_go = GameObject.Instantiate(_unit_pref) as GameObject;
            m_go.transform.parent = _trans;
            m_go.name = "Unit" + _index;
            m_go.transform.localScale = Vector3.one;
            m_go.transform.FindChild("Clicker").GetComponent<UIButtonKeyMessage>().key = _index;
            m_go.transform.FindChild("Clicker").GetComponent<UIButtonKeyMessage>().target = TrainPageController.get_single().gameObject;
            // Looks the children up by the name set above, so the instance must already be
            // parented and renamed.
            m_tip_label = _trans.FindChild("Unit" + _index).FindChild("Tip").GetComponent<UILabel>();
            m_add_spirite = _trans.FindChild("Unit" + _index).FindChild("Add").GetComponent<UISprite>();
            m_front = _trans.FindChild("Unit" + _index).FindChild("Front").GetComponent<UITexture>();
            // Fixed positions for slots 0 to 4 at alternating heights; any other index keeps the
            // prefab's position.
            switch (_index)
            {
                case 0:
                    m_go.transform.localPosition = new Vector3(-368, 66, -10);
                    break;
                case 1:
                    m_go.transform.localPosition = new Vector3(-205, 110, -10);
                    break;
                case 2:
                    m_go.transform.localPosition = new Vector3(-36, 66, -10);
                    break;
                case 3:
                    m_go.transform.localPosition = new Vector3(130, 110, -10);
                    break;
                case 4:
                    m_go.transform.localPosition = new Vector3(293, 66, -10);
                    break;
            }
            // Saved so update_state can put the unit back after a shake tween.
            m_pos = m_go.transform.localPosition;
            m_filter = m_go.transform.FindChild("Clicker").GetComponent<ButtonRightFilter>();
            m_filter.IsFilterd = false;
            m_filter.enabled = true;
			m_filter.Refresh(rightID + _index);
            if (!m_filter.IsEnabled)
            {
                m_state = State.FORBIRD;
            }
        }

        public int get_index()
        {
            return m_index;
        }

        public void finish()
        {
            m_state = State.IDLE;
            update_state();
        }

        public void reset_free()
        {
            m_state = State.FREE;
            m_card = null;
            update_state();
        }

        public void update_info(MsgTrainPlace _p, MsgTrainDesc _d)
        {
            // t = int.MaxValue means no training is running. An unlocked slot goes FREE or IDLE
            // depending on whether a card was chosen locally, and t is rewritten to 0 in the
            // shared message.
            if (_p.t == int.MaxValue)
            {
                if (m_filter.IsEnabled)
                {
                    if (m_card == null)
                    {
                        m_state = State.FREE;
                    }
                    else
                    {
                        m_state = State.IDLE;
                    }
                    _p.t = 0;
                }
                else
                {
                    m_state = State.FORBIRD;
                }
            }
            else if (_p.t == 0)
            {
                // t = 0 is an empty place; a locally chosen card is kept only if GameInfo still
                // has it, and if this is the current slot its info panel reopens.
                m_state = State.FREE;
                if (m_card != null)
                {
                    m_card = GameCore.GameInfo.GetCard(m_card._id);
                    if (m_card != null)
                    {
                        m_state = State.IDLE;
                        if (TrainPageController.get_single().g_current_op_player == this)
                        {
                            click();
                        }
                    }
                }
            }
            else
            {
                // Any other t is an end time in Unix seconds: the slot takes card k and goes
                // FINISH if that time has passed, otherwise USE with the remainder, so t = 1000 at
                // now = 400 leaves 600 seconds.
                m_card = GameCore.GameInfo.GetCard(_p.k);
                if (m_card != null)
                {
                    double chuo = Utility.ConvertToUnixTimestamp(System.DateTime.Now);
                    if (_p.t <= chuo)
                    {
                        m_state = State.FINISH;
                    }
                    else
                    {
                        m_cd_time = _p.t - (int)chuo;
                        m_state = State.USE;
                    }
                    // Minutes come from the level table row for the card's level at column quality
                    // × 2, times 60; quality 3 reads column 6.
                    m_max_time = GameCore.NewStaticData.Instance.UpdateLevelList.data[m_card.lv][m_card.card.q * 2] * 60;
                    ResourceLoad.TextureHandler.Instance.LoadPortrait(m_card.card._id.ToString(), tex_load);
                    if (TrainPageController.get_single().g_current_op_player == this)
                    {
                        click();
                    }
                }
                else
                {
                    // A card the client doesn't have is treated as an empty place.
                    _p.t = 0;
                    m_state = State.FREE;
                    Debug.Log("CardNull " + _p.k);
                }
            }
            update_state();
        }

        /// <summary>
        /// The portrait is shown only when the load returned a texture.
        /// </summary>
        private void tex_load(Texture2D _tex)
        {
            m_front.mainTexture = _tex;
            if (_tex != null)
            {
                m_front.enabled = true;
            }
            else
            {
                m_front.enabled = false;
            }
        }

        /// <summary>
        /// Stops any shake and restores the saved position, then sets the tip text, colour and
        /// sprites for the state; USE leaves the text for update to fill each frame.
        /// </summary>
        public void update_state()
        {
            iTween.Stop(m_go);
            m_go.transform.localPosition = m_pos;
            switch (m_state)
            {
                case State.FORBIRD:
                    // Locked-slot hint: andor 1 shows both level and VIP requirements, otherwise
                    // VIP if one is set, else the level alone.
                    if (RightsMgr.GetRight(m_filter.ID).andor == 1)
                    {
                        m_tip_label.text = string.Format(NLocalizer.get_single().get_info(203004), RightsMgr.GetRight(m_filter.ID).lv, RightsMgr.GetRight(m_filter.ID).vip);
                    }
                    else if (RightsMgr.GetRight(m_filter.ID).vip > 0)
                    {
                        m_tip_label.text = string.Format(NLocalizer.get_single().get_info(203002), RightsMgr.GetRight(m_filter.ID).vip);
                    }
                    else
                    {
                        m_tip_label.text = string.Format(NLocalizer.get_single().get_info(203001), RightsMgr.GetRight(m_filter.ID).lv);
                    }
                    m_tip_label.color = Color.red;
                    m_add_spirite.enabled = false;
                    break;
                case State.FREE:
                    m_front.enabled = false;
                    m_add_spirite.enabled = true;
                    m_tip_label.text = NLocalizer.get_single().get_info(193);
                    m_tip_label.color = Color.green;
                    break;
                case State.IDLE:
                    m_front.enabled = true;
                    m_add_spirite.enabled = false;
                    m_tip_label.text = NLocalizer.get_single().get_info(204004);
                    m_tip_label.color = Color.green;
                    break;
                case State.USE:
                    m_front.enabled = true;
                    m_add_spirite.enabled = false;
                    m_tip_label.color = Color.yellow;
                    break;
                case State.FINISH:
                    m_add_spirite.enabled = false;
                    m_tip_label.text = NLocalizer.get_single().get_element(197).get_info();
                    m_tip_label.color = Color.green;
                    break;
            }
        }

        /// <summary>
        /// Counts down only in USE, using frame time, and flips to FINISH at zero.
        /// </summary>
        public void update()
        {
            switch (m_state)
            {
                case State.USE:
                    m_cd_time -= Time.deltaTime;
                    var ie = (int)m_cd_time;
                    var time = TimeSpan.FromSeconds(ie);
                    // Past a day, the hours are printed as a total, so 1 day 2 h 5 min 9 s prints
                    // 26:05:09.
                    if (time.Days > 0)
                    {
                        m_tip_label.text = Utility.FormatIndex2(time.Hours + time.Days * 24) + ":" + Utility.FormatIndex2(time.Minutes) + ":" + Utility.FormatIndex2(time.Seconds);
                    }
                    else
                    {
                        m_tip_label.text = Utility.FormatIndex2(time.Hours) + ":" + Utility.FormatIndex2(time.Minutes) + ":" + Utility.FormatIndex2(time.Seconds);
                    }
                    // The span is built from whole seconds, so FINISH fires once less than one
                    // second remains.
                    if (time.Ticks <= 0)
                    {
                        m_state = State.FINISH;

                        update_state();
                    }
                    break;
            }
        }

        public State get_state()
        {
            return m_state;
        }

        /// <summary>
        /// Makes this the current slot unless it is locked and shakes it unless it is empty. FREE
        /// then opens the card picker in select mode, and every other state with a card opens the
        /// info panel.
        /// </summary>
        public void click()
        {
            if (m_state != State.FORBIRD)
                TrainPageController.get_single().g_current_op_player = this;
            if (m_state != State.FREE)
                iTween.ShakePosition(m_go, new Vector3(0.01f, 0.01f, 0), 0.5f);
            switch (m_state)
            {
                case State.FORBIRD:
                    break;
                case State.FREE:
                    UIManager.UIHandler.Instance.ShowPage("PlayerListPage", page =>
                    {
                        page.GetComponent<PlayerListPageController>().SetInfo(UIManager.PageStyle.PS_SELECT, 1);
                    });
                    break;
                case State.IDLE:
                    TrainPageController.get_single().show_train_infoer(-100, -100, m_card, m_index);
                    break;
                case State.USE:
                    if (m_card != null)
                    {
                        TrainPageController.get_single().show_train_infoer(m_cd_time, m_max_time, m_card, m_index);
                        ClientEventSys.get_single().send_event(ClientEventType.FOCUS_TRIAN_CARD);
                    }
                    break;
                case State.FINISH:
                    if (m_card != null)
                        TrainPageController.get_single().show_train_infoer(-100, 100, m_card, m_index);
                    break;
            }
        }


        public float get_cd_time()
        {
            return m_cd_time;
        }

        public float get_max_time()
        {
            return m_max_time;
        }

        public Card get_card()
        {
            return m_card;
        }

        /// <summary>
        /// Chooses a card locally with no server call: sets IDLE, draws that look directly, and
        /// opens the info panel.
        /// </summary>
        public void set_ready(Card _card)
        {
            m_card = _card;
            ResourceLoad.TextureHandler.Instance.LoadPortrait(m_card.card._id.ToString(), tex_load);
            m_state = State.IDLE;
            m_front.enabled = true;
            m_add_spirite.enabled = false;
            m_tip_label.text = NLocalizer.get_single().get_info(204004);
            m_tip_label.color = Color.green;
            TrainPageController.get_single().show_train_infoer(-100, -100, m_card, m_index);
        }

        /// <summary>
        /// Frees the slot only if it holds this exact card and is still IDLE.
        /// </summary>
        public void clear_ready(Card _card)
        {
            if (m_card == _card && m_state == State.IDLE)
            {
                m_card = null;
                m_state = State.FREE;
                update_state();
            }
        }

        /// <summary>
        /// Frees any held card whatever the state; this is local only and sends nothing to the
        /// server.
        /// </summary>
        public void clear_ready()
        {
            if (m_card != null)
            {
                m_card = null;
                m_state = State.FREE;
                update_state();
            }
        }
    }
    /// <summary>
    /// Owns the five slots and the info panel and fans the page's calls out to them.
    /// </summary>
    public class TrainRootSys
    {
        private GameObject m_root;
		private TrainInfoer m_infoer;
        private List<TrainPlayer> m_player_list = new List<TrainPlayer>();

		public TrainRootSys(GameObject _root,int rightID)
        {
            m_root = _root;
            // The slot count of 5 matches update_info, which reads place[0..4] and desc[0..4], so
            // each reply must carry at least five of each.
            for (int i = 0; i < 5; ++i)
            {
				var p = new TrainPlayer(m_root.transform.FindChild("FieldRoot"), i, rightID,  TrainPageController.get_single().TrainUnitPref);
                m_player_list.Add(p);
            }
            // Runs after the slots are created so that they are also put on the GameUI layer.
            foreach (var t in m_root.GetComponentsInChildren<Transform>())
            {
                t.gameObject.layer = LayerMask.NameToLayer("GameUI");
            }
            // The info panel sits beside the root under the same parent and starts hidden.
            m_infoer = new TrainInfoer(_root.transform.parent.FindChild("TrainInfoer").gameObject);
            m_infoer.switch_active(false, true);
        }

        public void update_info(MsgTrainInfo _ti)
        {
            for (int i = 0; i < 5; ++i)
            {
                m_player_list[i].update_info(_ti.place[i], _ti.desc[i]);
            }
        }

        /// <summary>
        /// Hides the panel and removes IDLE slots' cards from the train list; USE and FINISH cards
        /// stay listed.
        /// </summary>
        public void page_leave()
        {
            m_infoer.switch_active(false, true);
            foreach (var v in m_player_list)
            {
                if (v.get_card() != null && v.get_state() == TrainPlayer.State.IDLE)
                {
                    PlayerTrainDatar.m_train_list.Remove(v.get_card()._id);
                }
            }
        }

        /// <summary>
        /// Hiding the root also hides the info panel; showing it leaves the panel as it was.
        /// </summary>
        public void switch_active(bool _active)
        {
            m_root.SetActive(_active);
            if (!_active)
            {
                m_infoer.switch_active(false, true);
            }
        }

        public void update()
        {
            foreach (var v in m_player_list)
            {
                v.update();
            }
            m_infoer.update();
        }

        /// <summary>
        /// _v is the slot index sent by the unit's clicker key, 0 to 4.
        /// </summary>
        public void pclick(int _v)
        {
            m_player_list[_v].click();
        }

        public void show_infoer(float _time, float _mtime, Card _c, int _index)
        {
            m_infoer.set_info(_time, _mtime, _c, _index);
            m_infoer.switch_active(true, false);
        }

        public void close_infoer()
        {
            m_infoer.switch_active(false, true);
        }

        public TrainInfoer get_infoer()
        {
            return m_infoer;
        }

        public void quick_train()
        {
            m_infoer.quick_train();
        }

        public void cancel_train()
        {
            m_infoer.cancel_train();
        }

        /// <summary>
        /// Finishing a train goes through the info panel's send_ok.
        /// </summary>
        public void finish_train()
        {
            m_infoer.send_ok();
        }

        public void begin_train()
        {
            m_infoer.begin_train();
        }

        public TrainPlayer get_train_player(int _id)
        {
            return m_player_list[_id];
        }

        public void clear_ready_player(Card _c)
        {
            foreach (var v in m_player_list)
            {
                v.clear_ready(_c);
            }
        }

        public void clear_all_ready_player()
        {
            foreach (var v in m_player_list)
            {
                v.clear_ready();
            }
        }

        /// <summary>
        /// Linear scan of the slots by card id; an empty slot is skipped.
        /// </summary>
        public bool is_in_ready(int _id)
        {
            foreach (var v in m_player_list)
            {
                if (v.get_card() != null)
                {
                    if (v.get_card()._id == _id)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
