/*
 * Plays the large card reveal that follows a guide card's hide. pound_in shows an effect that
 * grows from scale 3 to 7 over 0.3 s. Meanwhile the card display shrinks from 6 times to 1.5 times
 * its raw scale over 0.15 s, holds and shakes for 0.5 s, then shrinks from 1.5 to 1 over another
 * 0.15 s and stops in FINISH. fade_in is a separate entry that drops the card in from 500 units
 * above its recorded position.
 */
using UnityEngine;

/// <summary>
/// ファイトカード
/// </summary>
public class NaGuideFightCard : MonoBehaviour
{
    private const float mc_out_dis           = 500f;
    private const float mc_time              = 0.5f;
    private const float mc_hide_time         = 0.15f;
    private const float mc_max_back_scale    = 6f;
    private const float mc_show_time         = 0.5f;
    
    private const float mc_fx_time           = 0.3f;

    private enum STATE
    {
        DUMMY,
        CARD_IN,
        SHOW,
        IN,
        FINISH,
    }
    private STATE m_state = STATE.DUMMY;

    private CardShower m_shower         = null;
    private Vector3    m_raw_pos        = Vector3.zero;
    private float      m_tick           = -1;
    private Vector3    m_back_raw_scale;
    private Vector3    m_frame_raw_scale;
                       
    private float      m_b_scale        = 1;
    private float      m_e_scale        = 1;

    private GameObject m_fx             = null; 
    private float      m_fx_tick        = -1;

    private float      mc_fx_bscale = 3f;
    private float      mc_fx_escale = 7f;

    void Awake()
    {
        m_shower = transform.GetComponentInChildren<CardShower>();
        m_fx = transform.FindChild("Fx").gameObject;
        m_fx.SetActive(false);
    }
    /// <summary>
    /// Fills the card display from player data and records the current position as the rest point
    /// for fade_in, so it must run before fade_in.
    /// </summary>
    public void set_info(int _id)
    {
        NetworkFrame.CommonCardData _data = GameCore.NewStaticData.Instance.PlayerDataList[_id];
        m_shower.set_info(_data, (GameCore.LayoutPosition)_data.c[0], GameCore.GameInfo.mPlayerLogoID, 0, 0, 1);

        m_raw_pos = gameObject.transform.localPosition;
    }

    // カードが現れる
    public void pound_in()
    {
        m_fx_tick = mc_fx_time;
        m_fx.SetActive(true);
        m_state = STATE.CARD_IN;

        // The raw scale is read before enlarging, so each later frame scales from it instead of
        // compounding.
        m_back_raw_scale = m_shower.transform.localScale;
        m_b_scale = mc_max_back_scale;
        m_e_scale = 1.5f;
        
        m_shower.transform.localScale = new Vector3(m_b_scale * m_back_raw_scale.x,
                                                    m_b_scale * m_back_raw_scale.y, 
                                                    m_b_scale * m_back_raw_scale.z);
        
        m_tick = mc_hide_time;
    }

    // カードは前にある
    public void fade_in(float _dtime)
    {
        // Moves the card 500 units up at once, then tweens it back over 0.5 s, after the given
        // delay, to the position recorded in set_info.
        gameObject.transform.localPosition = gameObject.transform.localPosition + new Vector3(0, mc_out_dis, 0);

        iTween.MoveTo(this.gameObject,
            iTween.Hash(
                    "position", m_raw_pos,
                    "delay", _dtime,
                    "time", mc_time,
                    "islocal", true,
                    "ignoretimescale", false
                ));
    }

    void Update()
    {
        if (m_fx_tick > 0)
        {
            m_fx_tick -= Time.deltaTime;
            if (m_fx_tick <= 0)
            {
                m_fx.SetActive(false);
                m_fx_tick = -1;
            }
            else
            {
                // Example: with 0.15 s of 0.3 s left, 1 - 0.5 gives 0.5 and a scale of 5.
                float _scale = Mathf.Lerp(mc_fx_bscale, mc_fx_escale, 1 - m_fx_tick / mc_fx_time);
                m_fx.transform.localScale = new Vector3(_scale, _scale, 1);
            }
        }

        switch (m_state)
        {
            case STATE.CARD_IN:
                m_tick -= Time.deltaTime;
                float _back_scale = 0;
                if (m_tick <= 0)
                {
                    _back_scale = m_e_scale;
                    m_state = STATE.SHOW;
                    m_tick = mc_show_time;

                    // Moves the effect's parent object out from under this card so it becomes the
                    // card's sibling.
                    m_fx.transform.parent.parent = transform.parent;

                    iTween.ShakePosition(this.gameObject,
                        new Vector3(0,0.02f,0),
                        mc_show_time);

                }
                else
                {
                    // Example: with 0.075 s of 0.15 s left, Lerp(6, 1.5, 0.5) gives 3.75 times the
                    // raw scale.
                    _back_scale = Mathf.Lerp(m_b_scale, m_e_scale,  1 - m_tick / mc_hide_time);
                }

                m_shower.transform.localScale = new Vector3(_back_scale * m_back_raw_scale.x,
                                                            _back_scale * m_back_raw_scale.y,
                                                            _back_scale * m_back_raw_scale.z);
                break;
            case STATE.SHOW:
                m_tick -= Time.deltaTime;
                if (m_tick <= 0)
                {
                    // After the hold, the next phase shrinks the card from 1.5 to 1.
                    m_state = STATE.IN;
                    m_tick = mc_hide_time;
                    m_b_scale = 1.5f;
                    m_e_scale = 1f;
                }
                break;
            case STATE.IN:
                m_tick -= Time.deltaTime;
                float _scale = 0;
                if (m_tick <= 0)
                {
                    // FINISH has no case in the switch, so the card stays at its raw scale.
                    _scale = 1;
                    m_state = STATE.FINISH;
                    m_tick = mc_hide_time;
                    
                }
                else
                {
                    // Halfway through, Lerp(1.5, 1, 0.5) gives 1.25.
                    _scale = Mathf.Lerp(m_b_scale, m_e_scale,  1 - m_tick / mc_hide_time);
                }

                m_shower.transform.localScale = new Vector3(   _scale * m_back_raw_scale.x,
                                                            _scale * m_back_raw_scale.y,
                                                            _scale * m_back_raw_scale.z);
                break;
        }
    }
}
