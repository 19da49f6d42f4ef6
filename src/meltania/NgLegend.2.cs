/*
 * Two step-driven tutorial guides take the player from the main page into a legend chapter,
 * through one match and out of its result screen. NgLegend2 and NgLegend3 follow the same flow and
 * differ in the chapter threshold, texts, tracked ids, the closing delay and one highlight. In
 * each, m_step chooses what talk_finish does, and talk_finish is the callback of every dialog the
 * board plays; talk_finish advances the step by one, and a few events set it directly. event_del
 * reacts to client events, mostly only at the step it expects, often by playing a dialog whose end
 * calls talk_finish. update runs start once and drives two countdowns: one delays the step after
 * MATCH_BEGIN, the other waits at step 4 before the closing dialog and the match UI.
 */
using System.Collections.Generic;
using UnityEngine;
using UIManager;
using GameCore;
namespace meltania
{
    //第一次进入历史战役（第二天）
    public class NgLegend2 : NaGuide
    {
        //比赛开始延时
        const float mc_time = 30f;
        /// <summary>
        /// Seconds between MATCH_BEGIN and the talk_finish call that, at step 3, closes the mask
        /// and starts the longer countdown.
        /// </summary>
        const float mc_match_begin_time = 1f;
        /// <summary>
        /// Guards start, which update calls every frame, so the opening dialog is pushed only once.
        /// </summary>
        private bool m_begin = false;
        /// <summary>
        /// Step-4 countdown in seconds; -1 means idle. talk_finish sets it to mc_time at step 3,
        /// and MATCH_OVER clears it.
        /// </summary>
        private float m_tick = -1;
        /// <summary>
        /// Countdown armed by MATCH_BEGIN; -1 means idle.
        /// </summary>
        private float m_match_begin_tick = -1f;
        /// <summary>
        /// Dialog 645001's end runs talk_finish at step 0, which presses the main page's first
        /// bottom button and highlights the all-match entry.
        /// </summary>
        public override void start()
        {
            if (!m_begin)
            {
                m_begin = true;
                NaGuider.get_single().get_board().push(NLocalizer.get_single().get_element(645001).get_info());
                NaGuider.get_single().get_board().play(talk_finish);
            }
        }

        public override void update()
        {
            start();
            // When the one-second delay after MATCH_BEGIN runs out, talk_finish runs at whatever
            // step is current; in the expected flow that is step 3.
            if (m_match_begin_tick > 0)
            {
                m_match_begin_tick -= Time.deltaTime;
                if (m_match_begin_tick <= 0)
                {
                    // Reset to -1 so the call happens once per MATCH_BEGIN.
                    m_match_begin_tick = -1f;
                    talk_finish();
                }
            }

            // Only at step 4. MATCH_OVER moves the step to 5 and clears m_tick, so a match that
            // ends within 30 s never shows dialog 597.
            if (m_step == 4)
            {
                if (m_tick > 0)
                {
                    m_tick -= Time.deltaTime;
                    if (m_tick <= 0)
                    {
                        m_tick = -1;
                        NaGuider.get_single().get_board().push(NLocalizer.get_single().get_element(597).get_info());
                        // This dialog's end runs talk_finish at step 4, which closes the mask,
                        // shows the arrow at (110, 100) aligned LEFT_DOWN and moves to step 5.
                        NaGuider.get_single().get_board().play(talk_finish, false);

                        MatchMain.get_single().set_ui_show(true);
                        MatchMain.get_single().set_hide_switch(false);
                    }
                }
            }
        }
        /// <summary>
        /// Most cases check m_step, so an event that comes at another point of the flow does
        /// nothing. ENTER_LEGEND_CHAPTER_B, MATCH_LOADING, MATCH_BEGIN, MATCH_OVER, ENTER_RESULT
        /// and LEAVE_RESULT act at any step.
        /// </summary>
        public override void event_del(ClientEventType _type)
        {
            switch (_type)
            {
                case ClientEventType.ENTER_MATCH_MENU:
                    // The menu can be entered again later; the LegendMatch highlight is redrawn
                    // only while the flow is still at step 1.
                    if (m_step == 1)
                    {
                        NaGuider.get_single().get_masker().mask(NaGuideSnippet.Instance.LegendMatch.masker);
                        NaGuider.get_single().get_arrower().show(NaGuideSnippet.Instance.LegendMatch.arrow);
                    }
                    break;
                case ClientEventType.ENTER_LEGEND:
                    // Sends a Tutorial event with id 5 through TalkingDataMgr, then plays dialog
                    // 593, whose end runs talk_finish at step 1 and moves to step 2.
                    if (m_step == 1)
                    {
                        Dictionary<string, object> eventValues = new Dictionary<string, object>();
                        eventValues.Add("id", "5");
                        TalkingDataMgr.Instance.EventOnEvent("Tutorial", eventValues);

                        NaGuider.get_single().get_board().push(NLocalizer.get_single().get_element(593).get_info());
                        NaGuider.get_single().get_board().play(talk_finish, true);
                    }
                    break;
                case ClientEventType.ENTER_LEGEND_CHAPTER_B:
                    // Clears the arrow and mask without changing the step.
                    NaGuider.get_single().get_arrower().close();
                    NaGuider.get_single().get_masker().mask(false, false);
                    break;
                case ClientEventType.ENTER_LEGEND_CHAPTER:
                    // A player who has cleared two or more chapters skips the rest: the guide ends
                    // once MainPage is shown, and the break leaves the case before the step-2
                    // dialog.
                    if (GameInfo.mClearedChaNum >= 2) 
                    {
                        UIHandler.Instance.ShowControl("BroadcastControl");
                        // The arrow is closed and the guide finished in the callback given to
                        // ShowPage, not right away.
                        UIHandler.Instance.ShowPage("MainPage", delegate(GameObject a)
                        {
                            NaGuider.get_single().get_arrower().close();
                            NaGuider.get_single().finish();
                        });
                        break;
                    }
                    if (m_step == 2)
                    {
                        // Dialog 595's end runs talk_finish at step 2, which highlights the level
                        // entry and moves to step 3.
                        NaGuider.get_single().get_board().push(NLocalizer.get_single().get_element(595).get_info());
                        NaGuider.get_single().get_board().play(talk_finish);
                    }
                    break;
                case ClientEventType.ENTER_LEGEND_LEVEL:
                    // At step 3 a wide mask replaces the level highlight and the arrow is removed;
                    // the step stays 3 until the match begins.
                    if (m_step == 3)
                    {
                        NaGuider.get_single().get_masker().mask(new Vector2(-60, -240), new Vector2(800, 150), NaGuideAli.CENTER, false);
                        NaGuider.get_single().get_arrower().close();
                    }

                    break;
                case ClientEventType.MATCH_LOADING:
                    // While the match loads, at any step: tracked id 6, then save().
                    Dictionary<string, object> eventValues5 = new Dictionary<string, object>();
                    eventValues5.Add("id", "6");
                    TalkingDataMgr.Instance.EventOnEvent("Tutorial", eventValues5);

                    save();
                    break;
                case ClientEventType.MATCH_BEGIN:
                    // Arms the one-second delay that update turns into the step-3 talk_finish
                    // call.
                    m_match_begin_tick = mc_match_begin_time;
                    break;
                case ClientEventType.MATCH_OVER:
                    // Forces step 5 at any step and clears m_tick, so the step-4 countdown cannot
                    // fire later.
                    m_step = 5;
                    m_tick = -1;
                    break;
                case ClientEventType.ENTER_RESULT:
                    // Dialog 626's end runs talk_finish at step 5, which highlights the button at
                    // (315, -250) and moves to step 6, where talk_finish has no case.
                    m_step = 5;
                    NaGuider.get_single().get_board().push(NLocalizer.get_single().get_element(626).get_info());
                    NaGuider.get_single().get_board().play(talk_finish,false);
                    break;
                case ClientEventType.LEAVE_RESULT:
                    // Leaving the result screen ends the guide at any step.
                    NaGuider.get_single().get_arrower().close();
                    NaGuider.get_single().finish();
                    break;
            }
        }
        /// <summary>
        /// Each case sets up the mask and arrow for the next action and then increments m_step.
        /// Steps 6 and above match no case, so later calls do nothing.
        /// </summary>
        private void talk_finish()
        {
            switch (m_step)
            {
                case 0:
                    // The slide is disabled before the highlight, so the main page stays on the
                    // view the mask points at.
                    UIHandler.Instance.GetPage("MainPage").GetComponent<MainPageController>().EnableSlide(false);
                    UIHandler.Instance.GetPage("MainPage").GetComponent<MainPageController>().OnPressBottomBtn(0);
                    NaGuider.get_single().get_masker().mask(NaGuideSnippet.Instance.AllMatch.masker);
                    NaGuider.get_single().get_arrower().show(NaGuideSnippet.Instance.AllMatch.arrow);
                    m_step++;
                    break;
                case 1:
                    NaGuider.get_single().get_masker().mask(new Vector2(-60, -7), new Vector2(380, 250), NaGuideAli.CENTER);
                    NaGuider.get_single().get_arrower().show(new Vector2(-40, 120), NaGuideArrower.Dir.BOTTOM, NaGuideAli.CENTER);
                    m_step++;
                    break;
                case 2:
                    NaGuider.get_single().get_masker().mask(new Vector2(264, 4), new Vector2(120, 72), NaGuideAli.CENTER, false);
                    NaGuider.get_single().get_arrower().show(new Vector2(264, 64), NaGuideArrower.Dir.BOTTOM, NaGuideAli.CENTER);
                    m_step++;
                    break;
                case 3:
                    NaGuider.get_single().get_masker().close();
                    // Arms the 30-second countdown, which update checks only at step 4, the step
                    // entered on the next line.
                    m_tick = mc_time;
                    m_step++;
                    break;
                case 4:
                    // Reached from dialog 597's end; the mask closes and only the arrow remains
                    // during the match.
                    NaGuider.get_single().get_masker().close();
                    NaGuider.get_single().get_arrower().show(new Vector2(110, 100), NaGuideArrower.Dir.BOTTOM, NaGuideAli.LEFT_DOWN);
                    m_step++;
                    break;
                case 5:
                    NaGuider.get_single().get_masker().mask(new Vector2(315, -250), new Vector2(150, 60), NaGuideAli.CENTER, false);
                    NaGuider.get_single().get_arrower().show(new Vector2(323, -200), NaGuideArrower.Dir.BOTTOM, NaGuideAli.CENTER);
                    m_step++;
                    break;
            }
        }
    }

    //第二次进入历史战役（第三天）
    public class NgLegend3 : NaGuide
    {
        //出现结束对话时间
        const float mc_time = 60f;
        /// <summary>
        /// Same one-second delay after MATCH_BEGIN as NgLegend2; the closing dialog here waits 60 s
        /// instead of 30.
        /// </summary>
        const float mc_match_begin_time = 1f;
        private bool m_begin = false;
        private float m_tick = -1;
        private float m_match_begin_tick = -1f;
        /// <summary>
        /// Same opening dialog and step-0 highlight as NgLegend2.
        /// </summary>
        public override void start()
        {
            if (!m_begin)
            {
                m_begin = true;
                NaGuider.get_single().get_board().push(NLocalizer.get_single().get_element(645001).get_info());
                NaGuider.get_single().get_board().play(talk_finish);
            }
        }

        public override void update()
        {
            start();
            if (m_match_begin_tick > 0)
            {
                m_match_begin_tick -= Time.deltaTime;
                if (m_match_begin_tick <= 0)
                {
                    m_match_begin_tick = -1f;
                    talk_finish();
                }
            }
            // With mc_time at 60, dialog 597 appears only if the match is still running 60 s after
            // the step-3 call.
            if (m_step == 4)
            {
                if (m_tick > 0)
                {
                    m_tick -= Time.deltaTime;
                    if (m_tick <= 0)
                    {
                        m_tick = -1;
                        NaGuider.get_single().get_board().push(NLocalizer.get_single().get_element(597).get_info());
                        NaGuider.get_single().get_board().play(talk_finish, false);

                        MatchMain.get_single().set_ui_show(true);
                        MatchMain.get_single().set_hide_switch(false);
                    }
                }
            }
        }
        /// <summary>
        /// Same event handling as NgLegend2 except ENTER_LEGEND, the chapter threshold, the tracked
        /// id at loading and the result dialog.
        /// </summary>
        public override void event_del(ClientEventType _type)
        {
            switch (_type)
            {
                case ClientEventType.ENTER_MATCH_MENU:
                    if (m_step == 1)
                    {
                        NaGuider.get_single().get_masker().mask(NaGuideSnippet.Instance.LegendMatch.masker);
                        NaGuider.get_single().get_arrower().show(NaGuideSnippet.Instance.LegendMatch.arrow);
                    }
                    break;
                case ClientEventType.ENTER_LEGEND:
                    // Entering the legend at step 1 moves straight to the chapter highlight, with
                    // no dialog and no tracked event.
                    if (m_step == 1)
                    {
                        talk_finish();
                    }
                    break;
                case ClientEventType.ENTER_LEGEND_CHAPTER_B:
                    NaGuider.get_single().get_arrower().close();
                    NaGuider.get_single().get_masker().mask(false, false);
                    break;
                case ClientEventType.ENTER_LEGEND_CHAPTER:
                    // The skip threshold here is three cleared chapters, one more than in
                    // NgLegend2.
                    if (GameInfo.mClearedChaNum >= 3)
                    {
                        UIHandler.Instance.ShowControl("BroadcastControl");
                        UIHandler.Instance.ShowPage("MainPage", delegate(GameObject a)
                        {
                            NaGuider.get_single().get_arrower().close();
                            NaGuider.get_single().finish();
                        });
                        break;
                    }
                    if (m_step == 2)
                    {
                        NaGuider.get_single().get_board().push(NLocalizer.get_single().get_element(595).get_info());
                        NaGuider.get_single().get_board().play(talk_finish);
                    }
                    break;
                case ClientEventType.ENTER_LEGEND_LEVEL:
                    if (m_step == 3)
                    {
                        NaGuider.get_single().get_masker().mask(new Vector2(-60, -240), new Vector2(800, 150), NaGuideAli.CENTER, false);
                        NaGuider.get_single().get_arrower().close();
                    }
                    break;
                case ClientEventType.MATCH_LOADING:
                    // Tracks id 10 instead of 6 and also calls the platform handler's TapJoy
                    // method after save().
                    Dictionary<string, object> eventValues = new Dictionary<string, object>();
                    eventValues.Add("id", "10");
                    TalkingDataMgr.Instance.EventOnEvent("Tutorial", eventValues);

                    save();
                    MonoSingle<PlatformMgr.PlatformHandler>.Instance.TapJoy("YOUR_TAPJOY_EVENT_ID");
                    break;
                case ClientEventType.MATCH_BEGIN:
                    m_match_begin_tick = mc_match_begin_time;
                    break;
                case ClientEventType.MATCH_OVER:
                    m_step = 5;
                    m_tick = -1;
                    break;
                case ClientEventType.ENTER_RESULT:
                    m_step = 5;
                    // The result dialog is 636 rather than 626; its end still runs the step-5
                    // highlight.
                    NaGuider.get_single().get_board().push(NLocalizer.get_single().get_element(636).get_info());
                    NaGuider.get_single().get_board().play(talk_finish,false);
                    break;
                case ClientEventType.LEAVE_RESULT:
                    NaGuider.get_single().get_arrower().close();
                    NaGuider.get_single().finish();
                    break;
            }
        }
        /// <summary>
        /// Same step sequence as NgLegend2, except that the step-2 highlight sits at (263, -69)
        /// instead of (264, 4).
        /// </summary>
        private void talk_finish()
        {
            switch (m_step)
            {
                case 0:
                    UIHandler.Instance.GetPage("MainPage").GetComponent<MainPageController>().EnableSlide(false);
                    UIHandler.Instance.GetPage("MainPage").GetComponent<MainPageController>().OnPressBottomBtn(0);
                    NaGuider.get_single().get_masker().mask(NaGuideSnippet.Instance.AllMatch.masker);
                    NaGuider.get_single().get_arrower().show(NaGuideSnippet.Instance.AllMatch.arrow);
                    m_step++;
                    break;
                case 1:
                    NaGuider.get_single().get_masker().mask(new Vector2(-60, -7), new Vector2(380, 250), NaGuideAli.CENTER);
                    NaGuider.get_single().get_arrower().show(new Vector2(-40, 120), NaGuideArrower.Dir.BOTTOM, NaGuideAli.CENTER);
                    m_step++;
                    break;
                case 2:
                    NaGuider.get_single().get_masker().mask(new Vector2(263, -69), new Vector2(110, 70), NaGuideAli.CENTER, false);
                    NaGuider.get_single().get_arrower().show(new Vector2(263, -9), NaGuideArrower.Dir.BOTTOM, NaGuideAli.CENTER);
                    m_step++;
                    break;
                case 3:
                    NaGuider.get_single().get_masker().close();
                    // Arms the 60-second countdown that update checks at step 4.
                    m_tick = mc_time;
                    m_step++;
                    break;
                case 4:
                    NaGuider.get_single().get_masker().close();
                    NaGuider.get_single().get_arrower().show(new Vector2(110, 100), NaGuideArrower.Dir.BOTTOM, NaGuideAli.LEFT_DOWN);
                    m_step++;
                    break;
                case 5:
                    NaGuider.get_single().get_masker().mask(new Vector2(315, -250), new Vector2(150, mc_time), NaGuideAli.CENTER, false);
                    NaGuider.get_single().get_arrower().show(new Vector2(323, -200), NaGuideArrower.Dir.BOTTOM, NaGuideAli.CENTER);
                    m_step++;
                    break;
            }
        }

    }
}
