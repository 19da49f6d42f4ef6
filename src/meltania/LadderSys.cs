/*
 * Runs the ladder main panel. The constructor finds the labels under the root, starts loading the
 * player logo and builds the history, ranking and banner helpers, and several methods simply
 * forward to these helpers. The owner must call update every frame, because it drives the banner
 * and the join-button countdown that set_dtime starts. The set_info overloads fill the season,
 * history and personal stats, and can_cancel reports whether the countdown has run out.
 */
using UnityEngine;
using meltania;
using NetworkFrame;

namespace meltania
{
    public class LadderSys
    {
        /// <summary>
        /// Length in seconds of the countdown that set_dtime starts on the join button.
        /// </summary>
        const float mc_cancel_time = 5.0f;
        GameObject m_root;
        UITexture m_logo;
        UISprite m_back;
        UISprite m_man;
        UILabel m_name_label;
        UILabel m_season_label;
        UILabel m_date_label;
        UILabel m_match_num_label;
        UILabel m_point_change_label;
        UILabel m_point_label;
        UILabel m_honor_label;
        UILabel m_rate_label;
        UILabel m_need_num_label;
        UILabel m_join_label;
        UILabel m_will_honor_label;
        LadderHistory m_history;
        LadderRanker m_ranker;
        LadderBannerMgr m_banner;
        bool m_active = true;
        /// <summary>
        /// Countdown time left; -1 means no countdown is running.
        /// </summary>
        float m_cancel_tick = -1.0f;

        public LadderSys(GameObject _root)
        {
            m_root = _root;
            m_back = _root.transform.FindChild("JoinButton").FindChild("Back").GetComponent<UISprite>();
            m_man = _root.transform.FindChild("JoinButton").FindChild("Man").GetComponent<UISprite>();
            m_logo = _root.transform.FindChild("Info").FindChild("Logo").GetComponent<UITexture>();
            m_name_label = _root.transform.FindChild("Info").FindChild("NameValue").GetComponent<UILabel>();
            m_season_label = _root.transform.FindChild("Info").FindChild("SeasonTip").GetComponent<UILabel>();
            m_date_label = _root.transform.FindChild("Info").FindChild("DateTip").GetComponent<UILabel>();
            m_match_num_label = _root.transform.FindChild("Info").FindChild("MatchNumValue").GetComponent<UILabel>();
            m_point_change_label = _root.transform.FindChild("Info").FindChild("PointChangeValue").GetComponent<UILabel>();
            m_point_label = _root.transform.FindChild("Info").FindChild("PointValue").GetComponent<UILabel>();
            m_honor_label = _root.transform.FindChild("Info").FindChild("HonorValue").GetComponent<UILabel>();
            m_rate_label = _root.transform.FindChild("Info").FindChild("RateValue").GetComponent<UILabel>();
            m_need_num_label = _root.transform.FindChild("Tip2").GetComponent<UILabel>();
            m_join_label = _root.transform.FindChild("JoinButton").FindChild("Label").GetComponent<UILabel>();

            m_will_honor_label = _root.transform.FindChild("WillHonorValue").GetComponent<UILabel>();
            // The logo arrives asynchronously through logo_load, which shows it at half alpha.
            ResourceLoad.TextureHandler.Instance.LoadLogo(GameCore.GameInfo.mPlayerLogoID.ToString(), logo_load);

            m_name_label.text = GameCore.GameInfo.mPlayerName;
            m_join_label.text = NLocalizer.get_single().get_info(51002);

            m_history = new LadderHistory(m_root.transform.FindChild("Histroy"));
            m_ranker = new LadderRanker(m_root.transform.FindChild("Rank").gameObject);
            m_banner = new LadderBannerMgr(m_root.transform.FindChild("Banner").gameObject);
        }

        public void update()
        {
            m_banner.update();
            // Counts down by frame time and shows the whole seconds left: 5.0 minus 1.3 seconds of
            // frames leaves 3.7 and shows 3. On reaching zero, the tick resets to -1 and the
            // button colours return to white, while the label keeps the same localized text
            // without a number.
            if (m_cancel_tick > 0.0f)
            {
                m_cancel_tick -= Time.deltaTime;
                if (m_cancel_tick <= 0.0f)
                {
                    m_cancel_tick = -1.0f;
                    m_join_label.text = NLocalizer.get_single().get_info(51005);
                    m_back.color = Color.white;
                    m_man.color = Color.white;
                }
                else
                {
                    m_join_label.text = NLocalizer.get_single().get_info(51005) + " " + (int)m_cancel_tick;
                }
            }
        }

        public void on_click_ranker(int key)
        {
            m_ranker.on_click(key);
        }

        public void set_info(TianTiData _season, System.DateTime _b, System.DateTime _e)
        {
            m_season_label.text = string.Format(NLocalizer.get_single().get_element(343).get_info(), _season._id);
            // Begin and end dates are formatted as yyyy/MM/dd.
            m_date_label.text = string.Format(NLocalizer.get_single().get_element(344).get_info(), _b.ToString("yyyy/MM/dd"), _e.ToString("yyyy/MM/dd"));
        }

        public void set_info(LadderHistroyRoot _hr)
        {
            m_history.set_info(_hr);
        }

        public void set_info(LadderMsgSelfInfoRoot _self)
        {
            m_match_num_label.text = string.Format(NLocalizer.get_single().get_element(337).get_info(), _self.my.d.w + _self.my.d.l);
            m_point_change_label.text = string.Format(NLocalizer.get_single().get_element(338).get_info(), (_self.my.d.p));
            m_point_label.text = string.Format(NLocalizer.get_single().get_element(340).get_info(), _self.my.p);
            m_honor_label.text = string.Format(NLocalizer.get_single().get_element(342).get_info(), _self.my.r);
            // The rate is w over w + l, truncated to a whole percent, so w 7 and l 3 give 70. When
            // both are zero, it shows 0 instead of dividing by zero.
            if (_self.my.w + _self.my.l > 0)
            {
                float t = (float)(_self.my.w) / (float)(_self.my.w + _self.my.l);
                m_rate_label.text = string.Format(NLocalizer.get_single().get_element(341).get_info(), (int)(t * 100));
            }
            else
            {
                m_rate_label.text = string.Format(NLocalizer.get_single().get_element(341).get_info(), 0);
            }
            // The needed count is minRound minus d.w + d.l, clamped at 0. The tip shows only while
            // that sum is 0, so with minRound 10 it shows 10, and any nonzero sum clears it.
            int _num = _self.minRound - (_self.my.d.w + _self.my.d.l);
            if (_num < 0)
            {
                _num = 0;
            }
            if (_self.my.d.w + _self.my.d.l > 0)
            {
                m_need_num_label.text = string.Empty;
            }
            else
            {
                m_need_num_label.text = string.Format(NLocalizer.get_single().get_element(347).get_info(), _num);
            }

            m_will_honor_label.text = _self.my.d.r.ToString();
        }

        void logo_load(Texture2D _tex)
        {
            m_logo.mainTexture = _tex;
            m_logo.alpha = 0.5f;
            m_logo.enabled = true;
        }

        public void switch_active(bool _active)
        {
            m_active = _active;
            m_root.SetActive(m_active);
            m_ranker.switch_active(m_active);
        }

        public void update_honor(int _h)
        {
            m_honor_label.text = _h.ToString();
        }

        public void history_click(int _index)
        {
            m_history.history_click(_index);
        }

        public void set_dtime(float _time)
        {
            // Only the sign of _time matters. Zero or more starts a fresh five-second countdown
            // and greys the button. A negative value cancels any countdown and restores the join
            // text and white colours.
            if (_time >= 0.0f)
            {
                m_cancel_tick = mc_cancel_time;
                m_join_label.text = NLocalizer.get_single().get_info(51005) + (int)m_cancel_tick;
                m_back.color = Color.gray;
                m_man.color = Color.gray;
            }
            else
            {
                m_cancel_tick = -1.0f;
                m_join_label.text = NLocalizer.get_single().get_info(51002);
                m_back.color = Color.white;
                m_man.color = Color.white;
            }
        }

        public void get_my_info_del(LadderRankRoot _info)
        {
            m_ranker.get_my_info_del(_info);
        }

        public void get_top_info_del(LadderRankRoot msg)
        {
            m_ranker.get_top_info_del(msg);
        }

        public void refresh_info()
        {
            m_banner.refresh_info();
        }

        /// <summary>
        /// True when no countdown runs or it has finished; false during the five seconds after
        /// set_dtime is given a non-negative time.
        /// </summary>
        public bool can_cancel()
        {
            return m_cancel_tick <= 0.0f;
        }
    }
}
