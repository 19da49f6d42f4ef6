/*
 * One countdown icon for a talent. begin starts the timer and loads the icon, MatchTalenter calls
 * update each frame, and is_work reports false once the time is used up so the owner can remove
 * the icon.
 */
using UnityEngine;

public class MatchTalentUnit : MonoBehaviour {

    public UISprite m_light;
    public UISprite m_hp;
    public UILabel m_time_label;
    public UISprite m_talent;

    private int m_talent_id;

    /// <summary>
    /// Total duration and elapsed time; elapsed is capped at the total.
    /// </summary>
    private float m_time;
    private float m_ctime;

    private float m_ftick;//闪烁时间控制器

    private const float mc_flash_tick = 0.5f;//持续0.5秒亮,0.5恢复正

    public void begin (int _talent_id, float _time)
    {
        m_talent_id = _talent_id;
        m_time = _time;

        m_ctime = 0f;

        m_light.alpha = 0f;
        m_light.enabled = true;

        m_ftick = 0f;

        ResourceLoad.SpriteHandler.Instance.LoadIcon(m_talent_id, icon_load_del);
    }

    private void icon_load_del(UIAtlas _atlas, UIAtlas.Sprite _sprite)
    {
        m_talent.atlas = _atlas;
        m_talent.spriteName = _sprite.name;
        m_talent.pivot = UIWidget.Pivot.Center;
        m_talent.transform.localPosition = new Vector3(0, 16, 0);
        m_talent.transform.localScale = new Vector3(40, 40, 1);
    }

    /// <summary>
    /// Elapsed time advances by the passed delta, but the flash uses Time.deltaTime, so its pace
    /// ignores match speed. The light fades in over 0.5 seconds, then fades out: at 0.75 seconds
    /// alpha is (1 - 0.75) / 0.5 = 0.5. At one second it is disabled until the next begin.
    /// </summary>
    public void update (float _detal)
    {
        m_ctime += _detal;
        if (m_ctime >= m_time)
        {
            m_ctime = m_time;
        }

        if (m_ftick < mc_flash_tick)
        {
            m_ftick += Time.deltaTime;

            if (m_ftick >= mc_flash_tick)
            {
                m_light.alpha = 1f;
            }
            else
            {
                m_light.alpha = m_ftick / mc_flash_tick;
            }
        }
        else
        {
            m_ftick += Time.deltaTime;
            if (m_ftick >= (mc_flash_tick * 2f))
            {
                m_light.enabled = false;
                m_ftick = 0f;
            }
            else
            {
                m_light.alpha = (1f - m_ftick) / mc_flash_tick;
            }
        }

        // Fill and label show the share that remains; with 10 seconds total and 3.4 elapsed, fill
        // is 0.66 and the label reads 6s after truncation.
        m_hp.fillAmount = 1f - m_ctime / m_time;

        m_time_label.text = (int)(m_time - m_ctime) + "s";
    }

    public bool is_work()
    {
        return m_ctime < m_time;
    }

    public MatchTalentUnit ()
    {

    }
}
