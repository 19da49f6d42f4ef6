/*
 * Drives a match scoreboard UI, showing team names, logos, scores, period and clock, and mirrors
 * them onto a smaller mini bar. The constructor finds every widget under the board and mini-bar
 * roots, fills in the starting values, starts loading both logos and slides the board in. While
 * the match runs, the owner calls set_time_info once, then set_match_event at each period change,
 * update_time with the elapsed match time, and add_point when a side scores. update must be called
 * every frame with the frame time, because it drives the score bump animation and the info-banner
 * state machine that play_info starts. show swaps between the full board and the mini bar, and
 * while the board is hidden it also blocks new info messages.
 */
using UnityEngine;
using ResourceLoad;

namespace meltania
{
    public class MatchBoard
    {
        const float mc_fade_time = 0.5f;
        const float mc_fade_delay_time = 3;
        const float mc_adjust_delay_time = 0.03f;
        const int mc_temp_dis = 30;
        const int mc_fade_dis = 300;
        const float mc_ptime = 0.1f;
        const float mc_info_front_fade_time = 0.1f;
        const float mc_info_back_fade_time = 0.05f;
        const float mc_info_keep_time = 1.5f;
        const float mc_info_fade_out_time = 1;

        /// <summary>
        /// Stages of the info banner, advanced by update: DUMMY is idle, the front sprite slides
        /// in, then the back sprite, the text holds in SHOW, then everything fades out and the
        /// banner returns to DUMMY.
        /// </summary>
        enum InfoState
        {
            DUMMY,
            FRONT_IN,
            BACK_IN,
            SHOW,
            OUT
        }


        GameObject m_root;
        Vector3 m_root_base_pos = new Vector3(0, 0, -10);
        /// <summary>
        /// The base position shifted 20 units down; fade_in first lands the board here and then
        /// settles it on the base.
        /// </summary>
        Vector3 m_root_temp_pos;
        /// <summary>
        /// The base position shifted 100 units up, where the board sits while it is hidden or
        /// before it slides in.
        /// </summary>
        Vector3 m_root_out_pos;
        UILabel m_left_team;
        UILabel m_right_team;
        UILabel m_left_point;
        UILabel m_right_point;
        UILabel m_time_label;
        UILabel m_part_label;

        int m_left_final_point = 0;
        int m_right_final_point = 0;

        float m_time = 90;
        float m_match_time = 90;
        /// <summary>
        /// Seconds in one period, set in set_time_info to a quarter of its first argument; period n
        /// ends at n times this value.
        /// </summary>
        float mc_half_time;
        float mc_exten_time;

        /// <summary>
        /// Countdowns for the left and right score bump animations; -1 means no bump is running.
        /// </summary>
        float m_ltick = -1;
        float m_rtick = -1;
        /// <summary>
        /// Countdown for whichever timed step of the info banner is active.
        /// </summary>
        float m_info_tick = -1;

        /// <summary>
        /// Cleared by show(false); play_info ignores messages while it is false.
        /// </summary>
        bool m_show = true;

        /// <summary>
        /// Each "f" position is the raised pose a score snaps to when that side scores, and each
        /// "t" position is the resting pose update eases it back to; score labels drop 20 units and
        /// logos 24.
        /// </summary>
        Vector3 m_p_right_tpos = new Vector3(45, -20, -5);
        Vector3 m_p_right_fpos = new Vector3(45, 0, -5);
        Vector3 m_p_left_tpos = new Vector3(-45, -20, -5);
        Vector3 m_p_left_fpos = new Vector3(-45, 0, -5);
        Vector3 m_lo_right_tpos = new Vector3(100, -19, -1);
        Vector3 m_lo_right_fpos = new Vector3(100, 5, -1);
        Vector3 m_lo_left_tpos = new Vector3(-95, -19, -1);
        Vector3 m_lo_left_fpos = new Vector3(-95, 5, -1);

        UILabel m_info_label;
        UIFx m_lfx;
        UIFx m_rfx;
        UISprite m_info_back;
        UISprite m_info_front;

        UISprite m_left_logo;
        UISprite m_right_logo;

        InfoState m_info_state;
        GameObject m_info_root;

        GameObject m_mini_bar;
        UILabel m_mini_lpoint;
        UILabel m_mini_rpoint;
        UILabel m_mini_part;
        UILabel m_mini_time;
        UISprite m_mini_left_logo;
        UISprite m_mini_right_logo;

        /// <summary>
        /// Everything is looked up by child name under the two roots, so renaming those children in
        /// the scene breaks construction. The red team is always placed on the left and the blue
        /// team on the right.
        /// </summary>
        public MatchBoard(MatchInitInfo _info)
        {
            m_mini_bar = MatchMain.get_single().match_mini_root;
            //board
            m_root = MatchMain.get_single().match_board_root;
            m_root_temp_pos = m_root_base_pos + new Vector3(0, -20, 0);
            m_root_out_pos = m_root_base_pos + new Vector3(0, 100, 0);

            //info
            m_info_root = MatchMain.get_single().match_board_root.transform.FindChild("Info").gameObject;
            m_info_label = m_info_root.transform.FindChild("Text").GetComponent<UILabel>();
            m_info_back = m_info_root.transform.FindChild("Back").GetComponent<UISprite>();
            m_info_front = m_info_root.transform.FindChild("Front").GetComponent<UISprite>();

            //title
            m_left_team = MatchMain.get_single().match_board_root.transform.FindChild("LeftTeam").GetComponent<UILabel>();
            m_right_team = MatchMain.get_single().match_board_root.transform.FindChild("RightTeam").GetComponent<UILabel>();
            m_left_point = MatchMain.get_single().match_board_root.transform.FindChild("LeftPoint").GetComponent<UILabel>();
            m_right_point = MatchMain.get_single().match_board_root.transform.FindChild("RightPoint").GetComponent<UILabel>();
            m_time_label = MatchMain.get_single().match_board_root.transform.FindChild("Time").GetComponent<UILabel>();
            m_part_label = MatchMain.get_single().match_board_root.transform.FindChild("Part").GetComponent<UILabel>();

            m_left_logo = MatchMain.get_single().match_board_root.transform.FindChild("LeftLogo").GetComponent<UISprite>();
            m_right_logo = MatchMain.get_single().match_board_root.transform.FindChild("RightLogo").GetComponent<UISprite>();

            m_left_team.text = _info.red_team.get_name();
            m_right_team.text = _info.blue_team.get_name();
            m_right_point.text = m_left_point.text = "0";
            // Localized name of the first period, with a fixed fallback when the lookup returns an
            // empty string.
            m_part_label.text = NLocalizer.get_single().get_element(9000003).get_info();
            if (string.IsNullOrEmpty(m_part_label.text))
                m_part_label.text = "1ST";

            m_lfx = MatchMain.get_single().match_board_root.transform.FindChild("LFx").GetComponent<UIFx>();
            m_rfx = MatchMain.get_single().match_board_root.transform.FindChild("RFx").GetComponent<UIFx>();

            m_info_label.enabled = m_info_front.enabled = m_info_back.enabled = false;

            m_mini_lpoint = m_mini_bar.transform.FindChild("LeftPoint").GetComponent<UILabel>();
            m_mini_rpoint = m_mini_bar.transform.FindChild("RightPoint").GetComponent<UILabel>();
            m_mini_part = m_mini_bar.transform.FindChild("Part").GetComponent<UILabel>();
            m_mini_time = m_mini_bar.transform.FindChild("Time").GetComponent<UILabel>();
            m_mini_left_logo = m_mini_bar.transform.FindChild("LeftLogo").GetComponent<UISprite>();
            m_mini_right_logo = m_mini_bar.transform.FindChild("RightLogo").GetComponent<UISprite>();

            m_mini_lpoint.text = m_left_point.text;
            m_mini_rpoint.text = m_right_point.text;
            m_mini_part.text = "1";
            // At this point the time label still holds whatever text the board widget already had,
            // because set_time_info has not yet run.
            m_mini_time.text = m_time_label.text;

            // The logos load asynchronously; each callback writes the loaded sprite to both the
            // board logo and the mini-bar logo on its side.
            SpriteHandler.Instance.LoadIcon(_info.red_team.get_logo(), llogo_load_del);
            SpriteHandler.Instance.LoadIcon(_info.blue_team.get_logo(), rlogo_load_del);

            fade_in();
        }

        void llogo_load_del(UIAtlas _atlas, UIAtlas.Sprite _sprite)
        {
            m_left_logo.atlas = _atlas;
            m_left_logo.spriteName = _sprite.name;
            // MakePixelPerfect resizes the widget to the sprite's native size, so logos with
            // different dimensions each show at their own scale.
            m_left_logo.MakePixelPerfect();
            m_mini_left_logo.atlas = _atlas;
            m_mini_left_logo.spriteName = _sprite.name;
            m_mini_left_logo.MakePixelPerfect();
        }

        void rlogo_load_del(UIAtlas _atlas, UIAtlas.Sprite _sprite)
        {
            m_right_logo.atlas = _atlas;
            m_right_logo.spriteName = _sprite.name;
            m_right_logo.MakePixelPerfect();
            m_mini_right_logo.atlas = _atlas;
            m_mini_right_logo.spriteName = _sprite.name;
            m_mini_right_logo.MakePixelPerfect();
        }

        /// <summary>
        /// Stores the period and overtime lengths as a quarter of each argument and shows the first
        /// period's length. For example, _hnum 480 gives 120 seconds; TimeSpan prints "00:02:00",
        /// and Substring(3, 5) keeps "02:00", so hours are never shown.
        /// </summary>
        public void set_time_info(int _hnum, int _enum)
        {
            mc_half_time = _hnum * 0.25f;
            mc_exten_time = _enum * 0.25f;
            m_match_time = mc_half_time;
            m_time_label.text = System.TimeSpan.FromSeconds((int)m_match_time).ToString().Substring(3, 5).ToString();
        }

        /// <summary>
        /// m_match_time becomes the cumulative end time of the new period, so update_time with the
        /// total elapsed time counts down within that period. For example, with 120-second periods,
        /// the second quarter sets it to 240, and an elapsed 130 shows "01:50". For the quarters,
        /// the label is written from the previous m_match_time before that value is replaced.
        /// Overtime instead uses only the overtime length, not a cumulative total.
        /// </summary>
        public void set_match_event(NcGameEvent _event)
        {
            switch (_event)
            {
                case NcGameEvent.SECOND_QUARTER:
                    m_part_label.text = NLocalizer.get_single().get_element(9000004).get_info();
                    if (string.IsNullOrEmpty(m_part_label.text))
                        m_part_label.text = "2ND";
                    m_mini_part.text = "2";
                    m_time_label.text = System.TimeSpan.FromSeconds((int)m_match_time).ToString().Substring(3, 5).ToString();
                    m_match_time = mc_half_time * 2;
                    break;
                case NcGameEvent.THIRD_QUARTER:
                    m_part_label.text = NLocalizer.get_single().get_element(9000005).get_info();
                    if (string.IsNullOrEmpty(m_part_label.text))
                        m_part_label.text = "3RD";
                    m_mini_part.text = "3";
                    m_time_label.text = System.TimeSpan.FromSeconds((int)m_match_time).ToString().Substring(3, 5).ToString();
                    m_match_time = mc_half_time * 3;
                    break;
                case NcGameEvent.FOURTH_QUARTER:
                    m_part_label.text = NLocalizer.get_single().get_element(9000006).get_info();
                    if (string.IsNullOrEmpty(m_part_label.text))
                        m_part_label.text = "4TH";
                    m_mini_part.text = "4";
                    m_time_label.text = System.TimeSpan.FromSeconds((int)m_match_time).ToString().Substring(3, 5).ToString();
                    m_match_time = mc_half_time * 4;
                    break;
                case NcGameEvent.EXTEND:
                    m_part_label.text = "OT";
                    m_mini_part.text = "E";
                    m_match_time = mc_exten_time;
                    m_time_label.text = System.TimeSpan.FromSeconds((int)m_match_time).ToString().Substring(3, 5).ToString();
                    break;
            }
        }

        /// <summary>
        /// Shows the time left as m_match_time minus _time, with the fraction cut off by the int
        /// cast, and copies it to the mini bar.
        /// </summary>
        public void update_time(float _time)
        {
            m_time = m_match_time - _time;
            m_time_label.text = System.TimeSpan.FromSeconds((int)m_time).ToString().Substring(3, 5).ToString();
            m_mini_time.text = m_time_label.text;
        }

        /// <summary>
        /// A true _team is the left, red side. The score adds up and is copied to both boards, then
        /// the number and logo snap to their raised poses and update eases them back down over
        /// mc_ptime.
        /// </summary>
        public void add_point(bool _team, int _point)
        {
            if (_team)
            {
                m_left_final_point += _point;
                m_left_point.text = m_mini_lpoint.text = m_left_final_point.ToString();

                // If a bump is already running, its countdown is not restarted; the snap still
                // happens, and the next update resumes the eased path from the remaining time.
                if (m_ltick == -1)
                    m_ltick = mc_ptime;
                m_left_point.transform.localPosition = m_p_left_fpos;
                m_left_logo.transform.localPosition = m_lo_left_fpos;
                m_lfx.play(1);
            }
            else
            {
                m_right_final_point += _point;
                m_right_point.text = m_mini_rpoint.text = m_right_final_point.ToString();
                if (m_rtick == -1)
                    m_rtick = mc_ptime;                
                m_right_point.transform.localPosition = m_p_right_fpos;
                m_right_logo.transform.localPosition = m_lo_right_fpos;
                m_rfx.play(1);
            }
        }
        
        /// <summary>
        /// Builds the message as the player's name wrapped in a colour tag chosen by team, followed
        /// by the text. The new text always replaces the label text, but the banner timing reacts
        /// according to the current stage.
        /// </summary>
        public void play_info(NPlayer _p, string _msg)
        {
            if (!m_show)
                return;

            string str;
            if (_p.get_team())
                str = "[ff591a]" + _p.get_name() + "[-]";
            else
                str = "[30b8ff]" + _p.get_name() + "[-]";
            str += " " + _msg;

            m_info_label.text = str;

            switch (m_info_state)
            {
                // From idle, both sprites are reset to the origin and the front sprite slides down
                // from 100 units above while its alpha starts at 0. The text and back sprite stay
                // hidden until the later stages.
                case InfoState.DUMMY:
                    m_info_back.transform.localPosition = m_info_front.transform.localPosition = Vector3.zero;
                    iTween.MoveFrom(m_info_front.gameObject, iTween.Hash("position", new Vector3(0, 100, 0), "time", mc_info_front_fade_time,
                        "islocal", true, "ignoretimescale", false));
                    m_info_tick = mc_info_front_fade_time;

                    m_info_label.enabled = m_info_back.enabled = false;
                    m_info_front.enabled = true;
                    m_info_front.alpha = 0;
                    m_info_state = InfoState.FRONT_IN;
                    break;
                // During the intro stages only the text changes; it appears once BACK_IN finishes.
                case InfoState.FRONT_IN:
                    break;
                case InfoState.BACK_IN:
                    break;
                // A message during the hold restarts the 1.5 second hold.
                case InfoState.SHOW:
                    m_info_tick = mc_info_keep_time;
                    break;
                // A message during the fade-out returns the banner to full opacity and holds it
                // again.
                case InfoState.OUT:
                    m_info_state = InfoState.SHOW;
                    m_info_tick = mc_info_keep_time;
                    m_info_label.alpha = m_info_front.alpha = m_info_back.alpha = 1;
                    break;
            }
        }

        /// <summary>
        /// _time is the frame's elapsed time. Score bumps ease linearly from the raised pose to the
        /// resting pose: with mc_ptime 0.1, a remaining tick of 0.025 gives lerp factor 0.75. When
        /// a tick reaches zero the pose is set exactly and the tick returns to -1.
        /// </summary>
        public void update(float _time)
        {
            // point
            if (m_ltick > 0)
            {
                m_ltick -= _time;
                if (m_ltick <= 0)
                {
                    m_left_point.transform.localPosition = m_p_left_tpos;
                    m_left_logo.transform.localPosition = m_lo_left_tpos;
                    m_ltick = -1;
                }
                else
                {
                    m_left_point.transform.localPosition = Vector3.Lerp(m_p_left_fpos, m_p_left_tpos, 1 - m_ltick / mc_ptime);
                    m_left_logo.transform.localPosition = Vector3.Lerp(m_lo_left_fpos, m_lo_left_tpos, 1 - m_ltick / mc_ptime);
                }
            }
            if (m_rtick > 0)
            {
                m_rtick -= _time;
                if (m_rtick <= 0)
                {
                    m_right_point.transform.localPosition = m_p_right_tpos;
                    m_right_logo.transform.localPosition = m_lo_right_tpos;
                    m_rtick = -1;
                }
                else
                {
                    m_right_point.transform.localPosition = Vector3.Lerp(m_p_right_fpos, m_p_right_tpos, 1 - m_rtick / mc_ptime);
                    m_right_logo.transform.localPosition = Vector3.Lerp(m_lo_right_fpos, m_lo_right_tpos, 1 - m_rtick / mc_ptime);
                }
            }

            // info
            switch (m_info_state)
            {
                case InfoState.DUMMY:
                    break;
                // The front alpha rises linearly; for example, a remaining tick of 0.05 out of 0.1
                // gives alpha 0.5. When the tick runs out, the back sprite starts sliding up from
                // 30 units below over 0.05 seconds.
                case InfoState.FRONT_IN:
                    m_info_tick -= _time;
                    if (m_info_tick <= 0)
                    {
                        m_info_front.alpha = 1;
                        m_info_state = InfoState.BACK_IN;
                        m_info_tick = mc_info_back_fade_time;
                        m_info_back.enabled = true;
                        m_info_back.alpha = 0;
                        iTween.MoveFrom(m_info_back.gameObject, iTween.Hash("position", new Vector3(0, -30, 0), "time", mc_info_back_fade_time,
                            "islocal", true, "ignoretimescale", false));
                    }
                    else
                        m_info_front.alpha = (mc_info_front_fade_time - m_info_tick) / mc_info_front_fade_time;
                    break;
                // When the back sprite is fully shown, the text label is enabled at full alpha and
                // the hold begins.
                case InfoState.BACK_IN:
                    m_info_tick -= _time;
                    if (m_info_tick <= 0)
                    {
                        m_info_back.alpha = 1;
                        m_info_state = InfoState.SHOW;
                        m_info_tick = mc_info_keep_time;
                        m_info_label.enabled = true;
                        m_info_label.alpha = 1;
                    }
                    else
                        m_info_back.alpha = (mc_info_back_fade_time - m_info_tick) / mc_info_back_fade_time;
                    break;
                // After the 1.5 second hold the banner starts fading without changing any alpha
                // yet.
                case InfoState.SHOW:
                    m_info_tick -= _time;
                    if (m_info_tick <= 0)
                    {
                        m_info_tick = mc_info_fade_out_time;
                        m_info_state = InfoState.OUT;
                    }
                    break;
                // All three parts fade together in proportion to the remaining tick; for example,
                // 0.25 seconds left of 1 gives alpha 0.25. At zero they are disabled and the
                // banner becomes idle, ready for play_info to start over.
                case InfoState.OUT:
                    m_info_tick -= _time;
                    if (m_info_tick <= 0)
                    {
                        m_info_state = InfoState.DUMMY;
                        m_info_label.enabled = m_info_front.enabled = m_info_back.enabled = false;
                    }
                    else
                        m_info_label.alpha = m_info_front.alpha = m_info_back.alpha = m_info_tick / mc_info_fade_out_time;
                    break;
            }
        }

        /// <summary>
        /// Any running board tween is stopped first so the two tweens here don't stack with earlier
        /// ones. After a 3 second delay, the board moves from the out position to the temp position
        /// over 0.5 seconds, and a second tween timed to start as that one ends settles it on the
        /// base position in 0.03 seconds.
        /// </summary>
        public void fade_in()
        {
            iTween.Stop(m_root);
            m_root.transform.localPosition = m_root_temp_pos;

            iTween.MoveFrom(m_root, iTween.Hash("position", m_root_out_pos, "time", mc_fade_time, "delay", mc_fade_delay_time,
                "islocal", true, "ignoretimescale", false));

            iTween.MoveTo(m_root, iTween.Hash("position", m_root_base_pos, "time", mc_adjust_delay_time, "delay", mc_fade_delay_time + mc_fade_time,
                "islocal", true, "ignoretimescale", false));
        }

        /// <summary>
        /// Showing the board slides it to its base position and moves the mini bar to x 250, while
        /// hiding slides the board up to the out position and brings the mini bar to the origin.
        /// Only the board's tweens are stopped here, not the mini bar's.
        /// </summary>
        public void show(bool _show)
        {
            m_show = _show;
            iTween.Stop(m_root);

            if (_show)
            {
                iTween.MoveTo(m_root, iTween.Hash("position", m_root_base_pos, "time", mc_fade_time, 
                    "islocal", true, "ignoretimescale", false));

                iTween.MoveTo(m_mini_bar, iTween.Hash("position", new Vector3(250, 0, 0), "time", mc_fade_time, "islocal", true, "ignoretimescale", false));
            }
            else
            {
                iTween.MoveTo(m_root, iTween.Hash("position", m_root_out_pos, "time", mc_fade_time
                    , "islocal", true, "ignoretimescale", false));
                iTween.MoveTo(m_mini_bar, iTween.Hash("position", Vector3.zero, "time", mc_fade_time, "islocal", true, "ignoretimescale", false));
            }
        }

        /// <summary>
        /// Puts the board back on its base position right away, with no animation.
        /// </summary>
        public void release()
        {
            m_root.transform.localPosition = m_root_base_pos;
        }
    }
}
