/*
 * Draws one analysis row: a caption and one bar, or two bars when isPvP is set. Each bar's fill
 * animates from empty up to a target rate. init computes the target rates, picks each bar's colour
 * sprite and starts the timers; Update then advances those timers every frame. get_rate gives the
 * owning page the first bar's target.
 */
using UnityEngine;

public class MatchAnalyseLine : MonoBehaviour
{
    public UILabel HeadLabel;
    public UILabel OffsetLabel;
    public UILabel OffsetLabel2;
    public UISprite Line;
    public UISprite Line2;
    /// <summary>
    /// Targets for Line and Line2, capped at 1 by init.
    /// </summary>
    private float m_target_rate;
    private float m_target_rate2;
    public bool isPvP;

    /// <summary>
    /// Animation length in seconds. A timer value of -1 means the bar is idle.
    /// </summary>
    const float mc_dyn_tick = 2.0f;
    private float m_dyn_tick = -1;
    private float m_dyn_tick2 = -1;

    void Start()
    {
    }


    // Update is called once per frame
    void Update()
    {
        // Fill grows linearly with elapsed time. With target 0.6, after 0.5 s the timer reads 1.5
        // and fill is (1 - 1.5/2) * 0.6 = 0.15. When the timer runs out, the exact target is
        // assigned, so the bar ends on its target and not on the last frame's partial value.
        if (m_dyn_tick > 0)
        {
            m_dyn_tick -= Time.deltaTime;
            if (m_dyn_tick <= 0)
            {
                m_dyn_tick = -1;
                Line.fillAmount = m_target_rate;

            }
            else
            {
                Line.fillAmount = (1 - m_dyn_tick / mc_dyn_tick) * m_target_rate;
            }
        }

        // The second bar animates only in PvP rows.
        if (isPvP && m_dyn_tick2 > 0)
        {
            m_dyn_tick2 -= Time.deltaTime;
            if (m_dyn_tick2 <= 0)
            {
                m_dyn_tick2 = -1;
                Line2.fillAmount = m_target_rate2;
            }
            else
            {
                Line2.fillAmount = (1 - m_dyn_tick2 / mc_dyn_tick) * m_target_rate2;
            }
        }
    }


    /// <summary>
    /// In PvE, _value is divided by _max_value, and a non-positive max becomes 1 so it is never
    /// zero; 30 of 40 gives 0.75. In PvP, both arguments are percentages for the two bars, floored
    /// at 0 and divided by 100.
    /// </summary>
    public void init(int _msg_index, float _value, float _max_value)
    {
        if (!isPvP)
        {
            if (_max_value <= 0)
            {
                _max_value = 1;
            }
            m_target_rate = _value / _max_value;
            if (m_target_rate >= 1.0f)
            {
                m_target_rate = 1.0f;
            }
            HeadLabel.text = NLocalizer.get_single().get_info(_msg_index);
            OffsetLabel.text = string.Empty;

            // Colour bands: up to 0.4 is red, up to 0.8 is blue, above that is green. So 0.75 gets
            // the blue bar.
            if (m_target_rate <= 0.4)
            {
                Line.spriteName = "match_red_bar";
            }
            else if (m_target_rate <= 0.8)
            {
                Line.spriteName = "match_lose_blue_bar";
            }
            else
            {
                Line.spriteName = "match_lose_green_bar";
            }
            // Rates at or below 0.02, negative ones included, show a fixed sliver with no
            // animation. Otherwise the bar is emptied and the 2 s timer starts.
            if (m_target_rate <= 0.02f)
            {
                Line.fillAmount = 0.02f;
                m_dyn_tick = -1;
            }
            else
            {
                m_dyn_tick = mc_dyn_tick;
                Line.fillAmount = 0;
            }
        }
        else
        {
            HeadLabel.text = NLocalizer.get_single().get_info(_msg_index);
            if (_max_value <= 0)
            {
                _max_value = 0;
            }
            if (_value <= 0)
            {
                _value = 0;
            }
            // For example, 85 and 30 give 0.85 (green bar) and 0.30 (red bar).
            m_target_rate = _value / 100f;
            m_target_rate2 = _max_value / 100f;
            if (m_target_rate >= 1.0f)
            {
                m_target_rate = 1.0f;
            }
            if (m_target_rate2 >= 1.0f)
            {
                m_target_rate2 = 1.0f;
            }
            OffsetLabel.text = string.Empty;
            OffsetLabel2.text = string.Empty;
            if (m_target_rate <= 0.4)
            {
                Line.spriteName = "match_red_bar";
            }
            else if (m_target_rate <= 0.8)
            {
                Line.spriteName = "match_lose_blue_bar";
            }
            else
            {
                Line.spriteName = "match_lose_green_bar";
            }
            if (m_target_rate2 <= 0.4)
            {
                Line2.spriteName = "match_red_bar";
            }
            else if (m_target_rate2 <= 0.8)
            {
                Line2.spriteName = "match_lose_blue_bar";
            }
            else
            {
                Line2.spriteName = "match_lose_green_bar";
            }
            if (m_target_rate <= 0.02f)
            {
                Line.fillAmount = 0.02f;
                m_dyn_tick = -1;
            }
            else
            {
                m_dyn_tick = mc_dyn_tick;
                Line.fillAmount = 0;
            }
            if (m_target_rate2 <= 0.02f)
            {
                Line2.fillAmount = 0.02f;
                m_dyn_tick2 = -1;
            }
            else
            {
                m_dyn_tick2 = mc_dyn_tick;
                Line2.fillAmount = 0;
            }
        }
    }
    /// <summary>
    /// Returns the first bar's capped target, not its current animated fill.
    /// </summary>
    public float get_rate()
    {
        return m_target_rate;
    }
}
