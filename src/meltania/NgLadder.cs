/*
 * Runs the ladder tutorial gated on FeatureList entry 4's level, mixing board messages, masks and
 * timed pauses across the match menu, the ladder page and its info and award panels. start sets
 * m_step to 1; talk_finish picks the next mask from m_step and then adds one, and event_del
 * branches on m_step when the ladder page is re-entered. m_tick is a countdown shared by update,
 * event_del and talk_finish: while positive it drops each frame, and on expiry update acts on the
 * current m_step. save() runs at step 7 and GUIDE_SAVE_FINISH ends the guide.
 */
using GameCore;
using UnityEngine;
using NetworkFrame;

namespace meltania
{
    public class NgLadder : NaGuide
    {
        /// <summary>
        /// Seconds to wait after the info or season award panel opens before the delayed mask
        /// appears.
        /// </summary>
        private const float mc_time = 5.0f;

        /// <summary>
        /// -1 means no countdown is pending; update counts down only while this is positive.
        /// </summary>
        private float m_tick = -1.0f;

        public NgLadder()
        {
            m_level = MyExtensions.GetElement(NewStaticData.Instance.FeatureList, 4).lv;
        }

        public override void start()
        {
            if (m_step == 0 && GameInfo.Bank.lv >= m_level && GameInfo.mReplayInfo == null)
            {
                UIManager.UIHandler.Instance.ShowPage("MainPage");
                UIManager.UIHandler.Instance.ShowControl("MenuBarControl", true);
                UIManager.UIHandler.Instance.ShowControl("BroadcastControl");
                m_step++;
                NaGuider.get_single().get_board().push(NLocalizer.get_single().get_element(703).get_info());
                NaGuider.get_single().get_board().play(new GuideMsgFinishDel(talk_finish), false);
            }
        }

        public override void update()
        {
            // Same gate as inside start, so the guide opens once while the countdown below still
            // runs every frame.
            if (m_step == 0 && GameInfo.Bank.lv >= m_level && GameInfo.mReplayInfo == null)
            {
                start();
            }
            if (m_tick > 0)
            {
                m_tick -= Time.deltaTime;
                // Resetting to -1 stops the expiry branch from running again on later frames.
                if (m_tick <= 0)
                {
                    m_tick = -1;
                    // The action depends on m_step at expiry. Example: talk_finish case 4 sets
                    // m_tick to 2 and then m_step becomes 5. About 2 seconds later this branch
                    // plays message 707, and its end runs case 5.
                    if (m_step == 5)
                    {
                        NaGuider.get_single().get_board().push(NLocalizer.get_single().get_element(707).get_info());
                        NaGuider.get_single().get_board().play(new GuideMsgFinishDel(talk_finish), false);
                    }
                    else if (m_step == 7)
                    {
                        NaGuider.get_single().get_masker().mask(NaGuideSnippet.Instance.BackButton.masker);
                        NaGuider.get_single().get_arrower().show(NaGuideSnippet.Instance.BackButton.arrow);
                    }
                    else
                    {
                        // Any step other than 5 or 7, such as one reached after an mc_time wait
                        // started by the info panel, gets a fixed mask with a downward arrow at
                        // (210, 130).
                        NaGuider.get_single().get_masker().mask(new Vector2(210, 130), new Vector2(70, 70), NaGuideAli.CENTER, false, false);
                        NaGuider.get_single().get_arrower().show(new Vector2(210, 180), NaGuideArrower.Dir.BOTTOM, NaGuideAli.CENTER);
                    }
                }
            }
        }

        public override void event_del(ClientEventType _type)
        {
            if (m_step > 0)
            {
                switch (_type)
                {
                    case ClientEventType.ENTER_MATCH_MENU:
                        // RankMatch is masked only while m_step is 2, that is, after the opening
                        // talk has set up the AllMatch mask.
                        if (m_step == 2)
                        {
                            NaGuider.get_single().get_masker().mask(NaGuideSnippet.Instance.RankMatch.masker);
                            NaGuider.get_single().get_arrower().show(NaGuideSnippet.Instance.RankMatch.arrow);
                        }
                        break;
                    case ClientEventType.ENTER_LADDER_PAGE:
                        if (m_step == 2)
                        {
                            // m_step is set to 3 before play, so when these messages end
                            // talk_finish takes case 3 and leaves m_step at 4.
                            m_step = 3;
                            NaGuider.get_single().get_board().push(NLocalizer.get_single().get_element(704).get_info());
                            NaGuider.get_single().get_board().push(NLocalizer.get_single().get_element(705).get_info());
                            NaGuider.get_single().get_board().play(new GuideMsgFinishDel(talk_finish), false);
                        }
                        else if (m_step == 6)
                        {
                            // On a return to the ladder page at step 6, a mask is placed directly
                            // and m_step moves to 7 without a talk.
                            NaGuider.get_single().get_masker().mask(new Vector2(-330, -270), new Vector2(170, 70), NaGuideAli.CENTER, false, false);
                            NaGuider.get_single().get_arrower().show(new Vector2(-330, -200), NaGuideArrower.Dir.BOTTOM, NaGuideAli.CENTER);
                            m_step++;
                        }
                        else
                        {
                            // At any other step the two closing messages play; at step 7 their end
                            // runs talk_finish case 7, which calls save().
                            NaGuider.get_single().get_board().push(NLocalizer.get_single().get_element(708).get_info());
                            NaGuider.get_single().get_board().push(NLocalizer.get_single().get_element(708001).get_info());
                            NaGuider.get_single().get_board().play(new GuideMsgFinishDel(talk_finish), false);
                        }
                        break;
                    case ClientEventType.ENTER_LADDER_INFO:
                        NaGuider.get_single().get_arrower().close();
                        NaGuider.get_single().get_masker().close();
                        // Starts a 5-second countdown; on expiry update shows the mask chosen by
                        // m_step.
                        m_tick = mc_time;
                        break;
                    case ClientEventType.CLOSE_LADDER_INFO:
                        NaGuider.get_single().get_board().push(NLocalizer.get_single().get_element(705).get_info());
                        NaGuider.get_single().get_board().play(new GuideMsgFinishDel(talk_finish), false);
                        // Cancelling the countdown keeps a delayed mask from appearing over the
                        // talk that starts here.
                        m_tick = -1;
                        break;
                    case ClientEventType.ENTER_LADDER_AWARD_INFO:
                        NaGuider.get_single().get_board().push(NLocalizer.get_single().get_element(706).get_info());
                        NaGuider.get_single().get_board().play(new GuideMsgFinishDel(talk_finish), false);
                        break;
                    case ClientEventType.CLOSE_LADDER_AWARD_INFO:
                        NaGuider.get_single().get_board().push(NLocalizer.get_single().get_element(701).get_info());
                        NaGuider.get_single().get_board().push(NLocalizer.get_single().get_element(702).get_info());
                        NaGuider.get_single().get_board().play(new GuideMsgFinishDel(talk_finish), false);
                        m_tick = -1;
                        break;
                    case ClientEventType.ENTER_LADDER_SEASON_AWARD_INFO:
                        // Like ENTER_LADDER_INFO, this starts the 5-second wait, here with
                        // mask(false, false) and no arrow; at step 7 the expiry masks BackButton.
                        m_tick = mc_time;
                        NaGuider.get_single().get_masker().mask(false, false);
                        NaGuider.get_single().get_arrower().close();
                        break;
                    case ClientEventType.GUIDE_SAVE_FINISH:
                        // Switches to LadderPage before closing the mask and arrow and ending the
                        // guide; this case acts at any m_step above zero.
                        UIManager.UIHandler.Instance.ShowPage("LadderPage");
                        NaGuider.get_single().get_masker().close();
                        NaGuider.get_single().get_arrower().close();
                        NaGuider.get_single().finish();
                        break;
                }
            }
        }

        private void talk_finish()
        {
            // Step 6 has no case, so a talk ending then only advances m_step. Case 7 is reached by
            // the ENTER_LADDER_PAGE talk at step 7 and saves.
            switch (m_step)
            {
                case 1:
                    UIManager.UIHandler.Instance.GetPage("MainPage").GetComponent<MainPageController>().EnableSlide(false);
                    UIManager.UIHandler.Instance.GetPage("MainPage").GetComponent<MainPageController>().OnPressBottomBtn(0);
                    NaGuider.get_single().get_masker().mask(NaGuideSnippet.Instance.AllMatch.masker);
                    NaGuider.get_single().get_arrower().show(NaGuideSnippet.Instance.AllMatch.arrow);
                    break;
                case 2:
                    NaGuider.get_single().get_masker().mask(new Vector2(-420, 275), new Vector2(60, 60), NaGuideAli.CENTER, false, false);
                    NaGuider.get_single().get_arrower().show(new Vector2(-350, 275), NaGuideArrower.Dir.LEFT, NaGuideAli.CENTER);
                    break;
                case 3:
                    NaGuider.get_single().get_masker().mask(new Vector2(220, -270), new Vector2(170, 70), NaGuideAli.CENTER, false, false);
                    NaGuider.get_single().get_arrower().show(new Vector2(220, -205), NaGuideArrower.Dir.BOTTOM, NaGuideAli.CENTER);
                    break;
                case 4:
                    // This is a 2-second wait, shorter than mc_time. After the increment below
                    // m_step is 5, so the expiry plays message 707.
                    m_tick = 2.0f;
                    NaGuider.get_single().get_masker().mask(false, false);
                    NaGuider.get_single().get_arrower().close();
                    break;
                case 5:
                    NaGuider.get_single().get_masker().mask(NaGuideSnippet.Instance.BackButton.masker);
                    NaGuider.get_single().get_arrower().show(NaGuideSnippet.Instance.BackButton.arrow);
                    break;
                case 7:
                    save();
                    break;
            }
            m_step++;
        }
    }
}
