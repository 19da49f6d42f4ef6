/*
 * Drives one card slot on the awake page. set_info fills the slot with a card and starts a
 * vertical bobbing loop that Update plays, and clear empties the slot again. get_rate_add works
 * out the two rate bonuses the card gives and writes their sum into the tip label. fade moves the
 * slot between the position passed to set_base_pos and the position it had in Awake.
 * set_effect_ready and play_fx let the awake effect sequence stop the bobbing and play the slot's
 * effects.
 */
using System;
using System.Collections.Generic;
using GameCore;
using UIManager;
using UnityEngine;

public class AwakeDatar : MonoBehaviour
{
    enum State
    {
        DUMMY,
        READY,
        UP,
        DOWN,
    }

    const float mc_move_time = 1;
    const float mc_next_time = 2;
    const float mc_next_shift_dis = 10;
    /// <summary>
    /// Update animates only in READY. set_info sets READY, set_effect_ready sets DUMMY and drop_hit
    /// sets UP.
    /// </summary>
    State m_state;
    NetworkFrame.Card m_raw_card;
    UILabel m_tip;
    UILabel m_tip1;
    Vector3 m_base_pos;
    Vector3 m_out_pos;
    /// <summary>
    /// Bobbing clock in seconds. A negative value pauses the loop even while the state is READY,
    /// and that is how clear stops it.
    /// </summary>
    float m_tick = -1;
    public CardShower card_shower;
    public UISprite back_sprite;
    public UISprite add_spirite;
    public UILabel add_tiper;
    public GameObject extern_sprite;
    Vector3 m_next_raw_pos;
    Vector3 m_next_bpos;
    Vector3 m_next_epos;
    UIFx m_fx;
    UIFx m_fx1;
    void Awake()
    {
        m_tip = transform.FindChild("Tip").
                  GetComponent<UILabel>();
        m_tip.text = string.Empty;
        m_tip1 = transform.FindChild("Tip1").
                  GetComponent<UILabel>();
        m_tip1.text = NLocalizer.get_single().get_info(53275);
        m_tip1.enabled = false;
        m_fx =  transform.FindChild("Fx").GetComponentInChildren<UIFx>();
        m_fx1 =  transform.FindChild("Fx1").GetComponentInChildren<UIFx>();
        // The slot's starting local position becomes the spot that fade(false) snaps back to.
        m_out_pos = gameObject.transform.localPosition;

        extern_sprite.transform.Find("Label").GetComponent<UILabel>().text = NLocalizer.get_single().get_element(53061).get_info();

        extern_sprite.SetActive(false);
    }
    // Update is called once per frame
    private void Update()
    {
        switch (m_state)
        {
            case State.READY:
                    if (m_tick >= 0)
                    {
                        m_tick += UnityEngine.Time.deltaTime;
                        // Each leg lasts mc_next_time seconds. At the end of a leg the slot snaps
                        // to the target, and the target flips between the raw position and 10
                        // units above it. With a raw y of 0, the first leg runs from 0 to 10. Then
                        // 10 > 0, so the next leg runs back to 0, and the one after that goes up
                        // again.
                        if(m_tick >= mc_next_time)
                        {
            
                            transform.localPosition = m_next_epos;
                            m_next_bpos = m_next_epos;
                            if(m_next_epos.y > m_next_raw_pos.y)
                            {
                                m_next_epos = m_next_raw_pos;
                            }
                            else
                            {
                                m_next_epos = m_next_raw_pos + new Vector3(0, mc_next_shift_dis, 0);
                            }
                            m_tick= 0;
                        }
                        else
                        {
                            transform.localPosition
                                = Vector3.Lerp(m_next_bpos, m_next_epos, m_tick / mc_next_time);
                        }
                    }
                    break;
        }
    }
    public void set_base_pos(Vector3 _pos)
    {
        m_base_pos = _pos;
    }
    public void fade(bool _in)
    {
        if (_in)
        {
            // Tweens over mc_move_time to the position from set_base_pos, so set_base_pos must be
            // called first.
            iTween.MoveTo(gameObject,
                          iTween.Hash(
                              "position", m_base_pos,
                              "time", mc_move_time,
                              "islocal", true,
                              "ignoretimescale", false
                              )
                     );
        }
        else
        {
            gameObject.transform.localPosition = m_out_pos;
        }
    }
    public void set_info(NetworkFrame.Card _card)
    {
        m_raw_card = _card;
        card_shower.set_info(_card);
        back_sprite.enabled = add_spirite.enabled = false;
        m_state = State.READY;
        
        // The bobbing is anchored to wherever the slot sits at the moment the card is set.
        m_next_raw_pos = transform.localPosition;
        m_next_bpos = m_next_raw_pos;
        m_next_epos = m_next_raw_pos
            + new Vector3(0, mc_next_shift_dis, 0);

        // A random start phase keeps several slots from bobbing in step. Update lerps from that
        // fraction of the first leg.
        m_tick = UnityEngine.Random.Range(0f, mc_next_time);

        // The extra marker shows only when this card has the same _id as the raw card held by the
        // awake system.
        if (_card.card._id == AwakePageController.get_single().get_awake_sys().get_raw_card().card._id)
        {
            extern_sprite.SetActive(true);
        }
        else
        {
            extern_sprite.SetActive(false);
        }
        add_tiper.enabled = false;
        if(_card != null)
        {
            m_tip1.enabled = true;
        }
        else
        {
            m_tip1.enabled = false;
        }
    }
    public NetworkFrame.Card get_raw_card()
    {
        return m_raw_card;
    }
    public void clear()
    {
        add_tiper.enabled = true;
        card_shower.set_info(null);
        m_raw_card = null;
        m_tip.text = string.Empty;
        back_sprite.enabled = add_spirite.enabled = true;
        m_tick = -1;
        extern_sprite.SetActive(false);
        m_tip1.enabled = false;
    }
    public void drop_hit()
    {
        m_state = State.UP;
    }
    public void get_rate_add(
        out int _nrate,
        out int _srate)
    {
        _nrate = _srate = 0;
        if (m_raw_card != null)
        {
            // The bonus row is looked up by the card's q and x fields, and only its entries 3 to 7
            // are used.
            List<int> si = GameCore.NewStaticData.Instance.CardJueXing[m_raw_card.card.q][m_raw_card.x];
            _srate = si[4] * m_raw_card.s;
            // Example with lv 12: the level term is si[6] * 2. Reaching max level adds si[7], and
            // reaching max star adds si[5] to the s rate.
            _nrate += si[3] + si[6] * Mathf.FloorToInt(m_raw_card.lv / 5);
            _srate += m_raw_card.s >= GameInfo.get_card_max_star(m_raw_card) ? si[5] : 0;
            _nrate += m_raw_card.lv >= GameInfo.get_card_max_lv(m_raw_card) ? si[7] : 0;
        }
        // The tip is written even with no card, and then it shows a sum of 0.
        m_tip.text = string.Format(NLocalizer.get_single().get_info(233), _nrate + _srate);

    }
    public void set_effect_ready()
    {
        m_state = State.DUMMY;
        // DUMMY halts Update's bobbing. The slot stays where it is, and only the stored target is
        // reset.
        m_next_epos = m_next_raw_pos ;
        m_tip.text = string.Empty;
        card_shower.set_font_show(false);
    }
    public void play_fx(int id)
    {
        switch (id)
        {
        // Id 1 plays m_fx, while 0 and every other id play m_fx1.
        case 0:
        default:
            m_fx1.play(1, -1);
            break;
        case 1:
            m_fx.play(2, -1);
            break;
        }
    }
}
