/*
 * Plays the timed awake animation on the main card and its two data slots. play records the
 * current scale and positions, hides the awake UI and queues steps, each with a start time. The
 * owner must call update every frame. update advances a clock, runs each step once its time is
 * reached, and calls finish at the end time. A non-null new card gives the success timeline, which
 * swaps the card in and ends at 6 s. A null card skips to the drop and ends at 4.3 s.
 */
using System.Collections.Generic;
using UnityEngine;
using GameCore;
using UIManager;
/// <summary>
/// One timeline step: fun runs once at begin_time seconds into the sequence and is then cleared,
/// while update, if set, runs on every tick.
/// </summary>
class SimpleEffectC
{
    public float begin_time = 0;
    public SimpleEffectCDel fun = null;
    public SimpleEffectCDel update = null;
}

public class AwakeEffecter
{
    NetworkFrame.Card m_card;
    CardShower m_main;
    AwakeDatar m_data1, m_data2;
    Vector3 m_main_raw_scale;
    Vector3 m_left_raw_pos, m_right_raw_pos;
    /// <summary>
    /// Sequence clock in seconds. -1 means idle, and play sets it to 0 to start.
    /// </summary>
    float m_time = -1;
    float m_end_time = 6.0f;
    List<SimpleEffectC> m_effect_list = new List<SimpleEffectC>();
    UIFx m_fx, m_fx1, m_fx2;
    
    public AwakeEffecter(CardShower _main,
                         AwakeDatar _d1,
                         AwakeDatar _d2)
    {
        m_main = _main;
        m_data1 = _d1;
        m_data2 = _d2;
        // Each effect is the Fx component under a like-named sibling of the main card, so the main
        // card's parent must hold Fx, Fx1 and Fx2 children.
        m_fx = m_main.transform.parent.FindChild("Fx").FindChild("Fx").
                    GetComponent<UIFx>();
        m_fx1 = m_main.transform.parent.FindChild("Fx1").FindChild("Fx").
                    GetComponent<UIFx>();
        m_fx2 = m_main.transform.parent.FindChild("Fx2").FindChild("Fx").
                    GetComponent<UIFx>();
    }
    public void play(NetworkFrame.Card _new_card)
    {
        AwakePageController.get_single().get_awake_sys().set_awake_show(false);
        AwakePageController.get_single().set_head_show(false);
        UIHandler.Instance.HideControl("MenuBarControl");
        m_card = _new_card;

        // Captured before any tween starts, so that finish can undo the scaling, the shake and the
        // slot moves.
        m_main_raw_scale = m_main.transform.localScale;
        m_left_raw_pos = m_data1.transform.localPosition;
        m_right_raw_pos = m_data2.transform.localPosition;

        m_time = 0;

        //big...
        SimpleEffectC se = new SimpleEffectC();
        se.fun = main_card_big;
        se.begin_time = 0.3f;
        m_effect_list.Add(se);

        //small..
        se = new SimpleEffectC();
        se.fun = main_card_small;
        se.begin_time = 0.5f;
        m_effect_list.Add(se);

        se = new SimpleEffectC();
        se.fun = right_light;
        se.begin_time = 0.9f;
        m_effect_list.Add(se);
        se = new SimpleEffectC();
        se.fun = left_light;
        se.begin_time = 0.9f;
        m_effect_list.Add(se);

        se = new SimpleEffectC();
        se.fun = shake;
        se.begin_time = 2f;
        m_effect_list.Add(se);
        se = new SimpleEffectC();
        se.fun = bomb;
        se.begin_time = 2.5f;
        m_effect_list.Add(se);

        // Success path: the card swap at 2.7 s comes right after the bomb effect at 2.5 s, and the
        // two finish effects follow.
        if (m_card != null)
        {
            se = new SimpleEffectC();
            se.fun = card_change;
            se.begin_time = 2.7f;
            m_effect_list.Add(se);

            se = new SimpleEffectC();
            se.fun = finish_fx1;
            se.begin_time = 4f;
            m_effect_list.Add(se);
            se = new SimpleEffectC();
            se.fun = finish_fx2;
            se.begin_time = 4.3f;
            m_effect_list.Add(se);

            se = new SimpleEffectC();
            se.fun = main_card_drop;
            se.begin_time = 5.5f;
            m_effect_list.Add(se);

            m_end_time = 6;
        }
        else
        {
            // Failure path: there is no swap. The card shrinks back at 4 s and the sequence ends
            // 0.3 s later.
            se = new SimpleEffectC();
            se.fun = main_card_drop;
            se.begin_time = 4;
            m_effect_list.Add(se);
            m_end_time = 4.3f;
        }


    }
    void main_card_big()
    {
         // The pop to 1.6 is followed by a scale to 1.4 at 0.5 s, so the card overshoots before it
         // settles.
         iTween.ScaleTo(m_main.gameObject,
                          new Vector3(1.6f,1.6f,1.6f),
                          0.2f);
    }
    void datar_up()
    {
        // Stops both slots' bobbing, then slides them vertically over 0.2 s to the main card's
        // world height.
        m_data1.set_effect_ready();
        m_data2.set_effect_ready();
        Vector3 tp = m_data1.gameObject.transform.position;
        tp.y = m_main.gameObject.transform.position.y;
        iTween.MoveTo(m_data1.gameObject,
                          tp,
                          0.2f);
        tp = m_data2.gameObject.transform.position;
        tp.y = m_main.gameObject.transform.position.y;
        iTween.MoveTo(m_data2.gameObject,
                      tp,
                      0.2f);
    }
    void main_card_small()
    {
        iTween.ScaleTo(m_main.gameObject,
                          new Vector3(1.4f,1.4f,1.4f),
                          0.1f);
    }
	void right_light()
    {
        m_data2.play_fx(0);
        m_data2.play_fx(1);
    }
    
	void left_light()
    {
        m_data1.play_fx(0);
        m_data1.play_fx(1);
    }
    void right_in()
    {
        // Moves the slot onto the main card's world position while keeping its own depth.
        Vector3 tp = m_main.gameObject.transform.position;
        tp.z = m_data2.gameObject.transform.position.z;
        iTween.MoveTo(m_data2.gameObject,
                          tp,
                          0.2f);
    }
    void left_in()
    {
        Vector3 tp = m_main.gameObject.transform.position;
        tp.z = m_data1.gameObject.transform.position.z;
        iTween.MoveTo(m_data1.gameObject,
                      tp,
                          0.2f);
    }
    void shake()
    {
        // The slots stay hidden for the rest of the sequence, and finish shows them again.
        m_data1.gameObject.SetActive(false);
        m_data2.gameObject.SetActive(false);
        // Shakes the whole group for 1 s by up to 0.04 on each axis.
        iTween.ShakePosition(
            m_main.transform.parent.gameObject,
            new Vector3(0.04f,0.04f,0.04f),
            1);
    }
    void bomb()
    {
        m_fx.play(1, -1);
    }
    void card_change()
    {
        if (m_card != null)
            m_main.set_info(m_card);
    }
    void finish_fx1()
    {
        m_fx1.play(2, -1);
    }
    
    void finish_fx2()
    {
        m_fx2.play(2, -1);
    }
    void main_card_drop()
    {

        iTween.ScaleTo(m_main.gameObject,
                          new Vector3(1f,1f,1f),
                          0.05f);
    }
    void finish()
    {
        if (m_card != null)
        {
            ScreenTiper.get_single().play(ScreenTiper.TipType.AWAKE_SUC, false);
            // The card is refreshed only on the success path.
            m_card.refresh();
        }
        else
        {
            ScreenTiper.get_single().play(ScreenTiper.TipType.AWAKE_FAIL, false);
        }
        AwakePageController.get_single().get_awake_sys().set_awake_show(true);
        AwakePageController.get_single().get_awake_sys().clear_data();
        AwakePageController.get_single().set_head_show(true);
        AwakePageController.get_single().play_evolve_finish() ;
        UIHandler.Instance.ShowControl("MenuBarControl", true);
        m_data1.gameObject.SetActive(true);
        m_data2.gameObject.SetActive(true);
        // The tweens are stopped before the positions are restored, so a still-running move cannot
        // overwrite the restored local positions.
        iTween.Stop(m_data1.gameObject);
        iTween.Stop(m_data2.gameObject);
        m_main.gameObject.transform.localScale = m_main_raw_scale;
        m_data1.transform.localPosition = m_left_raw_pos;
        m_data2.transform.localPosition = m_right_raw_pos;
    }
    public void update()
    {
        if (m_time >= 0)
        {
            m_time += Time.deltaTime;
            // Steps run in list order, so steps that share a time, such as the two lights at 0.9
            // s, fire in the same frame in the order they were queued. A long frame can fire
            // several steps at once.
            for (int i = 0; i < m_effect_list.Count; ++i)
            {
                if (m_effect_list[i].fun != null
                    && m_time >= m_effect_list[i].begin_time)
                {
                    m_effect_list[i].fun();
                    // Clearing fun keeps the step from running again on later ticks.
                    m_effect_list[i].fun = null;
                }
                if(m_effect_list[i].update != null)
                {
                    m_effect_list[i].update();
                }
            }
            if (m_time >= m_end_time)
            {
                // The clock is reset before finish runs, so finish runs only once and later ticks
                // do nothing until play starts again.
                m_time = -1;
                finish();
            }
        }
    }
}
