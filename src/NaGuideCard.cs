/*
 * Controls one selectable card on the guide table. After set_info fills it from player card data,
 * it bobs up and down with a random phase, and focus lifts it 50 units and stops the bob. show
 * starts a reveal: the card waits 1 s, then over 0.35 s fades and grows while the table shrinks.
 * It then hands off to a NaGuideFightCard through set_info and pound_in, shakes the table and
 * hides its own art. fade_out sends the card briefly up and then off the bottom.
 */
using System;

using UnityEngine;

/// <summary>
/// ガイドカード
/// </summary>
public class NaGuideCard : MonoBehaviour
{
    private const float mc_next_time        = 2f;       // 次の光る時間
    private const float mc_next_shift_dis = 10f;        // 光る距離
    private const float mc_out_dis          = 600f;
    private const float mc_down_time        = 0.8f;
    private const float mc_up_time          = 0.3f;
    private const float mc_pause_time       = 0.2f;
    private const float mc_hide_time        = 0.35f;
    private const float mc_keep_time        = 1f;
    private const float mc_max_mask_scale   = 0.5f;

    /// <summary>
    /// Update does nothing in FOCUS and SHOW; only DUMMY, KEEP and HIDE advance.
    /// </summary>
    private enum STATE
    {
        DUMMY,
        FOCUS,
        KEEP,
        HIDE,
        SHOW,
    }
    private STATE m_state = STATE.DUMMY;

    private UISprite m_back = null;
    private UISprite m_front = null;
    private UISprite m_pos = null;
    private UISprite m_mask = null;
    private UISprite m_shadow = null;

    private Vector3 m_next_raw_pos = Vector3.zero;  // 次に行く元の位置
    private Vector3 m_next_bpos = Vector3.zero;     // 次に行く始まり位置
    private Vector3 m_next_epos = Vector3.zero;     // 次に行く終わり位置

    private int     m_id = 0;

    /// <summary>
    /// Bob time in DUMMY and countdown in KEEP and HIDE; a negative value stops the bob.
    /// </summary>
    private float m_tick = -1;                          // 時間

    private GameCore.LayoutPosition m_position = GameCore.LayoutPosition.LayoutPosition_C;

    private UILabel m_name_label;                   // 名前
    private NaGuideFightCard m_fight_card;          // fight card

    void Awake()
    {
        m_back = transform.FindChild("InSide").FindChild("Back").GetComponent<UISprite>();
        m_front = transform.FindChild("InSide").FindChild("Front").GetComponent<UISprite>();
        m_name_label = transform.FindChild("Label").GetComponent<UILabel>();
        m_pos = transform.FindChild("Pos").GetComponent<UISprite>();
        m_mask = transform.FindChild("Mask").GetComponent<UISprite>();
        m_shadow = transform.FindChild("Shadow").GetComponent<UISprite>();

        // set_info sets this button's key to the card's index, so the NaGuider singleton can tell
        // the cards apart.
        m_mask.GetComponent<UIButtonKeyMessage>().target = NaGuider.get_single().gameObject;
    }

    /// <summary>
    /// データセット
    /// </summary>
    public void set_info(int _index, int _id)
    {
        m_id = _id;
        gameObject.transform.FindChild("Mask").GetComponent<UIButtonKeyMessage>().key = _index;
        m_next_raw_pos = transform.localPosition;
        m_next_bpos = m_next_raw_pos;
        m_next_epos = m_next_raw_pos + new Vector3(0, mc_next_shift_dis, 0);
        // A random start between 0 and 2 s puts each card at a different point of its 2 s bob leg,
        // so the cards don't move in step.
        m_tick = UnityEngine.Random.Range(0, mc_next_time);

        NetworkFrame.CommonCardData _data = GameCore.MyExtensions.GetElement(GameCore.NewStaticData.Instance.PlayerDataList, _id);

        m_name_label.text = _data.n;
        // The first entry of c gives the layout position, and the first entry of i builds the
        // front and background sprite names.
        m_pos.spriteName = GameCore.GameInfo.GetLayoutName(_data.c[0]);
        m_pos.MakePixelPerfect();
        m_position = (GameCore.LayoutPosition)_data.c[0];
        m_front.spriteName = "Guide_" + _data.i[0];
        m_back.spriteName = "Guide_" + _data.i[0] + "_background";
        m_front.MakePixelPerfect();

        m_back.transform.localScale = m_mask.transform.localScale;
        
    }

    void Update()
    {
        switch (m_state)
        {
            case STATE.DUMMY:
                // Bobs 10 units up over 2 s, then back down, snapping to the target and flipping
                // it at the end of each leg.
                if (m_tick >= 0)
                {
                    m_tick += Time.deltaTime;
                    if (m_tick >= mc_next_time)
                    {
                        transform.localPosition = m_next_epos;
                        m_next_bpos = m_next_epos;
                        if (m_next_epos.y > m_next_raw_pos.y)
                            m_next_epos = m_next_raw_pos;
                        else
                            m_next_epos = m_next_raw_pos + new Vector3(0, mc_next_shift_dis, 0);
                        m_tick = 0;
                    }
                    else
                    {
                        transform.localPosition = Vector3.Lerp(m_next_bpos, m_next_epos, m_tick / mc_next_time);
                    }
                }
                break;
            case STATE.KEEP:
                m_tick -= Time.deltaTime;
                // When the keep time ends, the table's shrink runs for the same 0.35 s as this
                // card's hide.
                if (m_tick <= 0)
                {
                    m_state = STATE.HIDE;
                    m_tick = mc_hide_time;

                    // shrink
                    NaGuider.get_single().get_table().begin_scale(mc_hide_time);
                }

                break;
            case STATE.HIDE:
                m_tick -= Time.deltaTime;
                if (m_tick <= 0)
                {
                    m_state = STATE.SHOW;
                    m_tick = 0;
                    m_mask.alpha = m_pos.alpha = m_name_label.alpha = 0;
                    // 1.5 matches the scale reached at the end of HIDE.
                    transform.localScale = new Vector3(1.5f, 1.5f, 1);

                    m_fight_card.set_info(m_id);
                    m_fight_card.pound_in();

                    NaGuider.get_single().get_table().shake();

                    m_front.enabled = m_back.enabled = m_shadow.enabled = false;

                }
                else
                {
                    // Example: halfway through, m_tick is 0.175, giving alpha 0.5 and scale (1 -
                    // 0.5) * 0.5 + 1 = 1.25. Alpha falls to 0 as the scale reaches 1.5.
                    m_mask.alpha = m_pos.alpha = m_name_label.alpha = m_tick / mc_hide_time;
                    float l_scale = (1 - m_tick / mc_hide_time) * mc_max_mask_scale + 1f;
                    transform.localScale = new Vector3(l_scale, l_scale, 1);
                }
                break;
        }


    }

    /// <summary>
    /// カードフェイドアウト
    /// </summary>
    public void fade_out()
    {
        // Two moves on the same object: a 20-unit lift over 0.3 s, then, after a 0.5 s delay, a
        // 600-unit drop over 0.8 s. Setting m_tick to -1 keeps Update's DUMMY bob from moving the
        // card.
        iTween.MoveTo(this.gameObject,
                    iTween.Hash(
                        "position", this.gameObject.transform.localPosition + new Vector3(0, 20, 0),
                        "time", mc_up_time,
                        "islocal", true,
                        "ignoretimescale", false
                    ));

        iTween.MoveTo(this.gameObject,
                    iTween.Hash(
                        "position", this.gameObject.transform.localPosition - new Vector3(0, mc_out_dis, 0),
                        "delay", 0.5f,
                        "time", mc_down_time,
                        "islocal", true,
                        "ignoretimescale", false
                    ));

        m_tick = -1;
    }

    /// <summary>
    /// カードを再びだす
    /// </summary>
    public void show(NaGuideFightCard _fc)
    {
        // Puts the card back at its rest position and starts the 1 s KEEP countdown. The fight
        // card passed in here is used when HIDE ends.
        m_fight_card = _fc;
        this.gameObject.transform.localPosition = m_next_raw_pos;
        m_tick = mc_keep_time;
        m_state = STATE.KEEP;
    }

    public void focus(bool _focus)
    {
        // Focus lifts the card 50 units and freezes it. Unfocus returns it to rest and to DUMMY,
        // where it bobs again only if m_tick is not negative.
        if(_focus)
        {
            m_state = STATE.FOCUS;
            transform.localPosition = m_next_raw_pos + new Vector3(0, 50, 0);
        }
        else
        {
            m_state = STATE.DUMMY;
            transform.localPosition = m_next_raw_pos;
        }
    }

    public GameCore.LayoutPosition get_position()
    {
        return m_position;
    }
}
