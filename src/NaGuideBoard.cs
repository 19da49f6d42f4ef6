/*
 * Drives the tutorial dialogue panel. The panel is built from a prefab on first use and holds a
 * guide girl, two sliding light bars, a title, a typewriter text label, a bouncing next marker, a
 * chat bubble, a skip button and an award area run by NaGuideAwarder. Callers push one or more
 * strings, then call play, which takes the first string and starts the fade-in. After that, update
 * must be called every frame to run the IN, MSG, NEXT and OUT phases. Clicks on a collider tagged
 * "Guide" either finish the current line or move to the next queued one. Once the queue is empty
 * the panel fades out and calls the finish delegate.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class NaGuideBoard
{
    /// <summary>
    /// Delay in seconds between revealed characters; at 0.02 a 50-character line takes about one
    /// second to type out.
    /// </summary>
    private const float mc_msg_time = 0.02f;                // msg出力スピード
    private const float mc_msg_quick_time = 0.005f;
    /// <summary>
    /// Seconds per leg of the next marker's bob, so one full up-and-down cycle takes 0.6 s.
    /// </summary>
    private const float mc_next_time = 0.3f;                // 次のシグナルが動くスピード
    private const float mc_next_shift_dis    = 10f;         // 次のシグナルは上下に動くの感じを出すたに
    /// <summary>
    /// Shared by the iTween slides and the alpha ramps in update, so position and fade finish
    /// together.
    /// </summary>
    private const float mc_fade_time = 0.5f;                // フェイドスピード
    private const float mc_chat_time = 1f;                  // おんなのこhanasu
    /// <summary>
    /// Girl clicks needed before the skip button is shown; checked in girl_click and again in
    /// fade_in.
    /// </summary>
    private const int   mc_girl_clik_num = 10;              // left dis skip

    /// <summary>
    /// Phases advanced by update: IN fades in, MSG types text, NEXT waits for a click while the
    /// marker bobs, and OUT fades out. DUMMY is idle and update does nothing in it.
    /// </summary>
    private enum STATE
    {
        IN,
        MSG,
        NEXT,
        OUT,
        DUMMY,
    }

    private STATE m_state = STATE.DUMMY;

    private Transform           m_parent = null;                // 親
    private GuideMsgFinishDel   m_finish_del = null;            // 終わったらデリゲ
    private GameObject          m_go = null;                    // 本体
    private UISprite            m_girl_spirit = null;           // 女の子精霊
    private UISprite            m_top_light = null;             // 上光
    private UISprite            m_bottom_light = null;          // 下光
    private string              m_info = null;                  // 出力テキスト
    /// <summary>
    /// One more than the number of characters shown. It runs from 1 to one past the string length,
    /// and at that point the line is complete.
    /// </summary>
    private int                 m_index = 0;                    // msg index
    private float               m_msg_time = 0;                 // msg time
    /// <summary>
    /// Countdown to the next character; -1 means no countdown is running.
    /// </summary>
    private float               m_msg_tick = -1;                // msg time
    private UILabel             m_info_label = null;            // テキストラベル
    private UISprite            m_next_sprite = null;           // 次に行くシグナル
    private UISprite            m_next_light = null;
    private Vector3             m_next_raw_pos = Vector3.zero;  // 次に行く元の位置
    private Vector3             m_next_bpos = Vector3.zero;     // 次に行く始まり位置
    private Vector3             m_next_epos = Vector3.zero;     // 次に行く終わり位置
    private Vector3             m_girl_raw_pos = Vector3.zero;  // おんなのこの元位置
    private Vector3             m_girl_out_pos = Vector3.zero;  // おんなのこのフェイド出位置
    private float               m_tick = 0;                     // フェイドタイム
    private Vector3             m_top_raw_pos = Vector3.zero;   // 上光元位置
    private Vector3             m_top_out_pos = Vector3.zero;   // 上光out位置
    private Vector3             m_bottom_raw_pos = Vector3.zero;// 下光元位置
    private Vector3             m_bottom_out_pos = Vector3.zero;// 下光out位置
    /// <summary>
    /// Elapsed time on the current leg of the marker bob.
    /// </summary>
    private float               m_next_tick = -1;               // 次へ
    private UISprite            m_title_back;
    private UILabel             m_title;
    private UISprite            m_light;
    private UISprite            m_back;

    private GameObject          m_skip_go;                      // skip

    private UISprite            m_chat_back;
    private UILabel             m_chat_label;
    /// <summary>
    /// Remaining seconds the chat bubble stays visible; -1 while hidden.
    /// </summary>
    private float               m_chat_tick = -1;

    /// <summary>
    /// Reset only by set_skip_dis, not by close or release, so the count carries across dialogues.
    /// </summary>
    private int                 m_girl_clicks = 0;
    
    private NaGuideAwarder      m_awarder = null;               // 報酬

    /// <summary>
    /// While true, click_logic ignores every click, so text can be neither finished early nor
    /// advanced.
    /// </summary>
    private bool                m_lock = false;

    /// <summary>
    /// Lines waiting to be shown; play takes the first, and each click in NEXT takes the next.
    /// </summary>
    private Queue<string>       m_msg_que = new Queue<string>();

    public NaGuideBoard(Transform _parent)
    {
        m_parent = _parent;
    }

    /// <summary>
    /// Builds the panel from the prefab the first time it is needed. Only a call that actually
    /// loads the prefab does the work; later calls, and calls where the prefab can't be loaded,
    /// return without changing anything. Each public method that touches the panel calls this
    /// first.
    /// </summary>
    void check()
    {
        if (m_go == null)
        {
            var obj = Resources.Load("Prefabs/Others/GuideBoard") as GameObject;
            if (obj != null)
            {
                m_go = GameObject.Instantiate(obj) as GameObject; 
                m_go.transform.parent = m_parent;
                m_go.transform.localPosition = Vector3.zero;
                m_go.transform.localScale = Vector3.one;
            }
            else
                return;
        }
        else
            return;

        m_girl_spirit = m_go.transform.FindChild("Girl").GetComponent<UISprite>();
        // Clicks on the girl and on the skip button go to the NaGuider singleton, so that
        // singleton must exist before the panel is built.
        m_girl_spirit.GetComponent<UIButtonMessage>().target = NaGuider.get_single().gameObject;
        m_skip_go = m_go.transform.FindChild("Skip").gameObject;
        m_skip_go.transform.FindChild("Back").GetComponent<UIButtonMessage>().target = NaGuider.get_single().gameObject;
        m_info_label = m_go.transform.FindChild("Msg").GetComponent<UILabel>();
        m_next_sprite = m_go.transform.FindChild("Next").GetComponent<UISprite>();
        m_next_light = m_go.transform.FindChild("NextLight").GetComponent<UISprite>();
        m_back = m_go.transform.FindChild("Back").GetComponent<UISprite>();
        m_light = m_go.transform.FindChild("Light").GetComponent<UISprite>();

        // Rest positions are read from the prefab before the parts are moved off-screen, so
        // fade_in and fade_out can slide between the two recorded points.
        m_next_raw_pos = m_next_sprite.transform.localPosition;
        m_girl_raw_pos = m_girl_spirit.transform.localPosition;
        // The girl starts 300 units to the left of her rest position and fully transparent.
        m_girl_out_pos = m_girl_raw_pos + new Vector3(-300, 0, 0);
        m_girl_spirit.transform.localPosition = m_girl_out_pos;
        m_girl_spirit.alpha = 0;

        m_top_light = m_go.transform.FindChild("TopLight").GetComponent<UISprite>();
        m_top_light.alpha = 0;
        m_bottom_light = m_go.transform.FindChild("BottomLight").GetComponent<UISprite>();
        m_bottom_light.alpha = 0;

        m_top_raw_pos = m_top_light.transform.localPosition;
        // The top bar hides 800 units to the left and the bottom bar 800 units to the right, so on
        // fade-in they slide in from opposite sides.
        m_top_out_pos = m_top_raw_pos + new Vector3(-800, 0, 0);
        m_top_light.transform.localPosition = m_top_out_pos;
        m_bottom_raw_pos = m_bottom_light.transform.localPosition;
        m_bottom_out_pos = m_bottom_raw_pos + new Vector3(800, 0, 0);
        m_bottom_light.transform.localPosition = m_bottom_out_pos;

        m_title = m_go.transform.FindChild("Title").GetComponent<UILabel>();
        m_title_back = m_go.transform.FindChild("TitleBack").GetComponent<UISprite>();

        m_chat_label = m_go.transform.FindChild("Chat").GetComponent<UILabel>();
        m_chat_back = m_go.transform.FindChild("ChatBack").GetComponent<UISprite>();

        m_awarder = new NaGuideAwarder(m_go.transform.FindChild("Award").gameObject);

        m_next_sprite.enabled =
        m_next_light.enabled =
        m_chat_label.enabled =
        m_chat_back.enabled = false;

        m_skip_go.SetActive(false);

        // The panel stays inactive until fade_in turns it on.
        m_go.SetActive(false);

        m_light.alpha = m_back.alpha = m_title_back.alpha = m_title.alpha = 0;
    }

    /// <summary>
    /// Forwards to the award area, building the panel first if needed.
    /// </summary>
    public void award_first_in()
    {
        check();

        m_awarder.first_in();
    }

    public void award_out()
    {
        check();

        m_awarder.last_out();
    }

    // 台詞フェイドイン
    public void fade_in()
    {
        // Slides the girl and both bars back to rest while update ramps alpha from 0 to 1 over the
        // same 0.5 s. Resetting m_tick here restarts that ramp.
        check();

        m_go.SetActive(true);

        iTween.MoveTo(m_girl_spirit.gameObject,
            iTween.Hash(
                "position", m_girl_raw_pos,
                "time", mc_fade_time,
                "islocal", true,
                "ignoretimescale",false));

        iTween.MoveTo(m_top_light.gameObject,
            iTween.Hash(
                "position", m_top_raw_pos,
                "time", mc_fade_time,
                "islocal", true,
                "ignoretimescale", false));

        iTween.MoveTo(m_bottom_light.gameObject,
            iTween.Hash(
                "position", m_bottom_raw_pos,
                "time", mc_fade_time,
                "islocal", true,
                "ignoretimescale", false));

        m_tick = 0;
        m_state = STATE.IN;

        // The skip button and award area are handled only when the guider reports more than 0
        // steps. Skip shows when the CBT setting is on and no replay is loaded, or once the girl
        // has been clicked 10 times; the second check can only turn it on, never off.
        if (NaGuider.get_single().get_steps() > 0) 
        {
            if(PrefsConfig.Instance.CBT && GameCore.GameInfo.mReplayInfo == null)
            {
                m_skip_go.SetActive(true);
            }
            else
            {
                m_skip_go.SetActive(false);
            }

            if(m_girl_clicks >= mc_girl_clik_num)
            {
                m_skip_go.SetActive(true);
            }

            m_awarder.fade_in();
        }
    }

    // 台詞フェイドアウト
    public void fade_out()
    {
        // Reverses fade_in: the parts slide back to their hidden positions while update ramps
        // alpha to 0, and then the panel is deactivated and the finish delegate runs. The chat
        // bubble and skip button are hidden at once instead of fading.
        check();

        iTween.MoveTo(m_girl_spirit.gameObject,
            iTween.Hash(
                "position", m_girl_out_pos,
                "time", mc_fade_time,
                "islocal", true,
                "ignoretimescale", false));
        
        iTween.MoveTo(m_top_light.gameObject,
            iTween.Hash(
                "position", m_top_out_pos,
                "time", mc_fade_time,
                "islocal", true,
                "ignoretimescale", false));

        iTween.MoveTo(m_bottom_light.gameObject,
            iTween.Hash(
                "position", m_bottom_out_pos,
                "time", mc_fade_time,
                "islocal", true,
                "ignoretimescale", false));

        m_tick = 0;
        m_state = STATE.OUT;
        m_chat_tick = -1;
        m_chat_back.enabled = m_chat_label.enabled = false;
        m_skip_go.SetActive(false);
    }

    // 終了
    public void close()
    {
        // Stops at once, with no fade and no call to the finish delegate; the built panel is kept
        // for reuse.
        m_msg_que.Clear();
        if (m_go != null)
            m_go.SetActive(false);
        m_state = STATE.DUMMY;
    }

    public void push(string _info)
    {
        m_msg_que.Enqueue(_info);
    }

    // 情報をセット
    public void play(GuideMsgFinishDel _del, bool _3d = false)
    {
        // At least one string must have been pushed, since Queue.Dequeue throws on an empty queue.
        // The arrow is closed and the mask applied before the text starts.
        check();

        NaGuider.get_single().get_arrower().close();

        NaGuider.get_single().get_masker().mask(_3d, true);

        m_finish_del = _del;
        m_info = m_msg_que.Dequeue();
        // Starting at 1 makes the first tick show one character. The countdown only runs in MSG,
        // so that character appears 0.02 s after the fade-in ends.
        m_index = 1;
        m_info_label.text = string.Empty;
        m_msg_time = mc_msg_time;
        m_msg_tick = m_msg_time;

        fade_in();
    }

    public void update()
    {
        switch (m_state)
        {
            case STATE.IN:  // フェイドイン
                {
                    m_tick += Time.deltaTime;
                    if (m_tick < mc_fade_time)
                    {
                        // Example: 0.25 s into the fade, 0.25 / 0.5 gives alpha 0.5 for every
                        // part. The else branch pins alpha to exactly 1, because the last frame
                        // usually overshoots 0.5 s.
                        float l_scale = Mathf.Lerp(0, 1, m_tick / mc_fade_time);
                        m_girl_spirit.alpha = l_scale;
                        m_top_light.alpha = l_scale;
                        m_bottom_light.alpha = l_scale;
                        m_title.alpha = m_info_label.alpha = m_light.alpha = m_back.alpha = m_title_back.alpha = l_scale;
                        m_awarder.set_alpha(l_scale);
                    }
                    else
                    {
                        m_girl_spirit.alpha = 1;
                        m_top_light.alpha = 1;
                        m_bottom_light.alpha = 1;
                        m_title.alpha = m_info_label.alpha = m_light.alpha = m_back.alpha = m_title_back.alpha = 1;
                        m_awarder.set_alpha(1);
                        m_state = STATE.MSG;
                    }
                    break;
                }
            case STATE.OUT: // フェイドアウト
                {
                    m_tick += Time.deltaTime;
                    if (m_tick < mc_fade_time)
                    {
                        // Same ramp reversed, from 1 down to 0.
                        float l_scale = Mathf.Lerp(1, 0, m_tick / mc_fade_time);
                        m_girl_spirit.alpha = l_scale;
                        m_top_light.alpha = l_scale;
                        m_bottom_light.alpha = l_scale;
                        m_title.alpha = m_info_label.alpha = m_light.alpha = m_back.alpha = m_title_back.alpha = l_scale;
                        m_awarder.set_alpha(l_scale);
                    }
                    else
                    {
                        m_girl_spirit.alpha = 0;
                        m_top_light.alpha = 0;
                        m_bottom_light.alpha = 0;
                        m_title.alpha = m_info_label.alpha = m_light.alpha = m_back.alpha = m_title_back.alpha = 0;
                        m_awarder.set_alpha(0);
                        // The delegate runs after the panel is deactivated and the state is DUMMY,
                        // so calling play from inside it starts a fresh fade-in.
                        m_state = STATE.DUMMY;
                        m_go.SetActive(false);
                        if (m_finish_del != null)
                            m_finish_del();
                    }
                    break;
                }
            case STATE.MSG: // メッセージ出力
                {
                    // Each time the countdown expires, the label shows the first m_index
                    // characters and m_index grows by one. Example with "abc": the ticks show "a",
                    // "ab", "abc"; on the fourth tick m_index is 4, which is greater than 3, so
                    // the state moves to NEXT and the marker starts bobbing.
                    if (m_msg_tick > 0)
                    {
                        m_msg_tick -= Time.deltaTime;
                        if (m_msg_tick <= 0)
                        {
                            if (m_index > m_info.Length)
                            {
                                m_msg_tick = -1;
                                m_state = STATE.NEXT;
                                m_next_sprite.enabled =
                                m_next_light.enabled = true;
                                m_next_bpos = m_next_raw_pos;
                                // The marker bobs between its rest position and 10 units above it.
                                m_next_epos = m_next_raw_pos + new Vector3(0, mc_next_shift_dis, 0);
                                m_next_tick = 0;
                            }
                            else
                            {
                                m_msg_tick = m_msg_time;
                                m_info_label.text = m_info.Substring(0, m_index);
                                m_index++;
                            }
                        }
                    }

                    // Clicks are read only in MSG and NEXT, so taps during a fade are ignored.
                    click_update();
                    break;
                }
            case STATE.NEXT:    // 次へシグナル移動
                m_next_tick += Time.deltaTime;
                // At the end of each 0.3 s leg the marker snaps to its target and the target
                // flips. A target above rest becomes rest, and any other target becomes rest plus
                // 10, giving an endless bob.
                if (m_next_tick >= mc_next_time)
                {
                    m_next_sprite.transform.localPosition = m_next_epos;
                    m_next_bpos = m_next_epos;
                    if (m_next_epos.y > m_next_raw_pos.y)
                        m_next_epos = m_next_raw_pos;
                    else
                        m_next_epos = m_next_raw_pos + new Vector3(0, mc_next_shift_dis, 0);
                    m_next_tick = 0;
                }
                else
                {
                    m_next_sprite.transform.localPosition = Vector3.Lerp(m_next_bpos, m_next_epos, m_next_tick / mc_next_time);
                }

                click_update();
                break;
        }

        // お喋りする
        if (m_chat_tick > 0)
        {
            // The chat bubble timer runs regardless of the panel state.
            m_chat_tick -= Time.deltaTime;
            if (m_chat_tick <= 0)
            {
                m_chat_tick = -1;
                m_chat_back.enabled = m_chat_label.enabled = false;
            }
        }

        // The award area is updated only once the panel exists.
        if (m_go != null)
            m_awarder.update();
    }

    /// <summary>
    /// In MSG or NEXT, a tap makes the girl show one of three localized chat lines for 1 s, shake
    /// and play one of three sounds. The click count and the sprite swap apply in any state.
    /// </summary>
    public void girl_click()
    {
        switch (m_state)
        {
            case STATE.MSG:
            case STATE.NEXT:
                // Integer Random.Range excludes its upper bound, so this picks 607, 608 or 609.
                m_chat_label.text = NLocalizer.get_single().get_element(UnityEngine.Random.Range(607, 610)).get_info();
                m_chat_label.enabled = m_chat_back.enabled = true;
                m_chat_tick = mc_chat_time;
                iTween.ShakePosition(m_girl_spirit.gameObject, new Vector3(0.01f, 0.01f, 0), mc_fade_time);
                int _random = UnityEngine.Random.Range(0, 3);
                // The three click sounds are assumed to be consecutive SeType values after
                // UI_GIRL1.
                SoundMgr.get_single().play_se(SeType.UI_GIRL1 + _random);
                break;
        }

        m_girl_clicks++;
        if(m_girl_clicks >= mc_girl_clik_num)
        {
            m_skip_go.SetActive(true);
        }

        // Integer Range(1, 10) yields 1 to 9, so the girl toggles between her two sprites with a
        // chance of 2 in 9 per click. MakePixelPerfect then resizes the sprite to the new image.
        if(UnityEngine.Random.Range(1, mc_girl_clik_num) <= 2)
        {
            if(m_girl_normal)
            {
                m_girl_spirit.spriteName = "Guide_npc5";
                m_girl_normal = false;
            }
            else
            {
                m_girl_spirit.spriteName = "Guide_npc";
                m_girl_normal = true;
            }
            m_girl_spirit.MakePixelPerfect();
        }
        
    }

    /// <summary>
    /// Hides the skip button and restarts the click count, so 10 more girl clicks are needed before
    /// the click rule shows it again.
    /// </summary>
    public void set_skip_dis()
    {
        if(m_go != null)
        {
            m_skip_go.SetActive(false);
        }
        m_girl_clicks = 0;
    }

    /// <summary>
    /// クリックし
    /// </summary>
    void click_update()
    {
        // A mouse press and each touch that began this frame are each passed to click_logic as a
        // separate click.
        if (Input.GetMouseButtonDown(0))
            click_logic(Input.mousePosition.x, Input.mousePosition.y);

        foreach (var touch in Input.touches)
        {
            switch (touch.phase)
            {
                case TouchPhase.Began:
                    click_logic(touch.position.x, touch.position.y);
                    break;
            }
        }
    }

    /// <summary>
    /// Casts a ray from the UI camera through the screen point and acts only when the first
    /// collider hit is tagged "Guide".
    /// </summary>
    void click_logic(float _x, float _y)
    {
        if (m_lock)
            return;

        RaycastHit _hit = new RaycastHit();
        Ray _ray = UICamera.currentCamera.ScreenPointToRay(new Vector3(_x, _y, 0));

        if (Physics.Raycast(_ray, out _hit))
            if (_hit.collider.tag == "Guide")
            {
                switch (m_state)
                {
                    case STATE.MSG:
                        // Setting m_index to the length makes the next tick show the full line.
                        // One tick later it passes the length and the state moves to NEXT.
                        m_index = m_info.Length;
                        break;
                    case STATE.NEXT:
                        // Another queued line restarts the typewriter the same way play does; with
                        // none left, the panel fades out. In both cases the marker is hidden.
                        if (m_msg_que.Count > 0)
                        {
                            m_info = m_msg_que.Dequeue();
                            m_index = 1;
                            m_info_label.text = string.Empty;
                            m_msg_time = mc_msg_time;
                            m_msg_tick = m_msg_time;
                            m_state = STATE.MSG;
                        }
                        else
                        {
                            fade_out();
                        }

                        m_next_sprite.enabled = m_next_light.enabled = false;

                        break;
                }
            }
    }

    /// <summary>
    /// While locked, panel clicks are ignored, but girl clicks and update still run.
    /// </summary>
    public void set_lock(bool _lock)
    {
        m_lock = _lock;
    }

    /// <summary>
    /// Destroys the panel; with m_go null, the next check rebuilds it from the prefab. Unlike
    /// close, queued lines are kept.
    /// </summary>
    public void release()
    {
        if (m_go)
        {
            GameObject.Destroy(m_go);
        }
        m_go = null;
        m_state = STATE.DUMMY;
        m_chat_tick = -1;
    }
    /// <summary>
    /// Tracks which of the two girl sprites is showing; true means "Guide_npc".
    /// </summary>
    private bool m_girl_normal = true;
}
