/*
 * Runs the star-up tutorial gated on FeatureList entry 10's level. It reports a Tutorial event
 * with id 16, plays an opening message, points at the Growth button and a training screen, and on
 * ENTER_STAR_UP covers the screen and plays a caption texture. m_step is the shared state: start
 * sets 1, talk_finish places the next mask for m_step and adds one, and new_finish jumps it to 6
 * so talk_finish closes and finishes. m_tick gives a 3-second pause after STAR_UPGRADE before
 * message 720 plays.
 */
using System;
using System.Collections.Generic;
using GameCore;
using UnityEngine;
using NetworkFrame;

namespace meltania
{
    public class NgStarUp : NaGuide
    {
        /// <summary>
        /// Seconds from STAR_UPGRADE until update plays message 720.
        /// </summary>
        private const float mc_time = 3.0f;

        /// <summary>
        /// -1 means idle; only positive values count down.
        /// </summary>
        private float m_tick = -1.0f;

        public NgStarUp()
        {
            m_level = MyExtensions.GetElement(NewStaticData.Instance.FeatureList, 10).lv;
        }

        public override void start()
        {
            if (m_step == 0 && GameInfo.Bank.lv >= m_level && GameInfo.mReplayInfo == null)
            {
                Dictionary<string, object> tParameter = new Dictionary<string, object>();
                tParameter.Add("id", "16");
                Single<TalkingDataMgr>.Instance.EventOnEvent("Tutorial", tParameter);
                UIManager.UIHandler.Instance.ShowPage("MainPage");
                UIManager.UIHandler.Instance.ShowControl("MenuBarControl", true);
                UIManager.UIHandler.Instance.ShowControl("BroadcastControl");
                m_step++;
                NaGuider.get_single().get_board().push(NLocalizer.get_single().get_element(9000108).get_info());
                NaGuider.get_single().get_board().play(new GuideMsgFinishDel(talk_finish), false);
            }
        }

        public override void update()
        {
            // start is guarded on m_step == 0, so calling it every frame opens the guide once
            // while the countdown below still runs.
            start();
            if (m_tick > 0)
            {
                // Example: at 60 frames per second Time.deltaTime is about 0.0167, so the 3.0 set
                // by STAR_UPGRADE reaches zero after roughly 180 frames.
                m_tick -= Time.deltaTime;
                if (m_tick <= 0)
                {
                    NaGuider.get_single().get_board().push(NLocalizer.get_single().get_info(720));
                    NaGuider.get_single().get_board().play(new GuideMsgFinishDel(talk_finish), false);
                    // Reset after play so the expiry branch runs once per countdown.
                    m_tick = -1;
                }
            }
        }

        public override void event_del(ClientEventType _type)
        {
            if (m_step > 0)
            {
                switch (_type)
                {
                    case ClientEventType.ENTER_MAIN_PAGE_SLIDER_TWO:
                        // Sliding on the main page is switched off here, and this guide does not
                        // turn it back on.
                        UIManager.UIHandler.Instance.GetPage("MainPage").GetComponent<MainPageController>().EnableSlide(false);
                        NaGuider.get_single().get_masker().mask(NaGuideSnippet.Instance.RankUpButton.masker);
                        NaGuider.get_single().get_arrower().show(NaGuideSnippet.Instance.RankUpButton.arrow);
                        break;
                    case ClientEventType.OPEN_MENU:
                        NaGuider.get_single().get_masker().mask(NaGuideSnippet.Instance.GrowthButton.masker);
                        NaGuider.get_single().get_arrower().show(NaGuideSnippet.Instance.GrowthButton.arrow);
                        break;
                    case ClientEventType.ENTER_TRAIN:
                        NaGuider.get_single().get_board().push(NLocalizer.get_single().get_info(715));
                        NaGuider.get_single().get_board().play(new GuideMsgFinishDel(talk_finish), false);
                        break;
                    case ClientEventType.ENTER_STAR_UP:
                        // The mask and arrow are closed and the whole screen is masked before the
                        // caption texture starts; new_finish clears it through talk_finish case 6.
                        NaGuider.get_single().get_masker().close();
                        NaGuider.get_single().get_arrower().close();

                        NaGuider.get_single().get_masker().mask_all();
                        new_start();
                        break;
                    case ClientEventType.ENTER_STAR_CHOOSE:
                        NaGuider.get_single().get_board().push(NLocalizer.get_single().get_info(717));
                        NaGuider.get_single().get_board().play(new GuideMsgFinishDel(talk_finish), false);
                        break;
                    case ClientEventType.STAR_UPGRADE:
                        // Starts the 3-second wait with no arrow; save() is called right away,
                        // before message 720 plays.
                        m_tick = mc_time;
                        NaGuider.get_single().get_masker().mask(false, false);
                        NaGuider.get_single().get_arrower().close();
                        save();
                        break;
                }
            }
        }

        private void talk_finish()
        {
            // Case 1 follows the opening message and case 2 the ENTER_TRAIN message. Cases 3 to 5
            // run when talks end at those steps, such as the ENTER_STAR_CHOOSE or timed 720
            // messages. Case 6 is the closing branch reached through new_finish.
            switch (m_step)
            {
                case 1:
                    // MainPageGuideIndex is set to 1 before the Growth button is masked; the awake
                    // and coach guides set 2 and 4.
                    GameInfo.MainPageGuideIndex = 1;
                    NaGuider.get_single().get_masker().mask(NaGuideSnippet.Instance.GrowthButton.masker);
                    NaGuider.get_single().get_arrower().show(NaGuideSnippet.Instance.GrowthButton.arrow);
                    break;
                case 2:
                    NaGuider.get_single().get_masker().mask(new Vector2(-245, 277), new Vector2(135, 50), NaGuideAli.CENTER, false, false);
                    NaGuider.get_single().get_arrower().show(new Vector2(-250, 230), NaGuideArrower.Dir.TOP, NaGuideAli.CENTER);
                    break;
                case 3:
                    NaGuider.get_single().get_masker().mask(new Vector2(-260, 15), new Vector2(250, 350), NaGuideAli.CENTER, false, false);
                    NaGuider.get_single().get_arrower().show(new Vector2(-100, 52), NaGuideArrower.Dir.LEFT, NaGuideAli.CENTER);
                    break;
                case 4:
                    NaGuider.get_single().get_masker().mask(new Vector2(10, 185), new Vector2(620, 90), NaGuideAli.CENTER, false, false);
                    NaGuider.get_single().get_arrower().show(new Vector2(-50, 260), NaGuideArrower.Dir.BOTTOM, NaGuideAli.CENTER);
                    break;
                case 5:
                    NaGuider.get_single().get_masker().mask(new Vector2(270, -260), new Vector2(150, 80), NaGuideAli.CENTER, false, false);
                    NaGuider.get_single().get_arrower().show(new Vector2(270, -200), NaGuideArrower.Dir.BOTTOM, NaGuideAli.CENTER);
                    break;
                case 6:
                    NaGuider.get_single().get_masker().close();
                    NaGuider.get_single().get_arrower().close();
                    NaGuider.get_single().finish();
                    break;
            }
            // This runs after every case, so the close at case 6 leaves m_step at 7.
            m_step++;
        }

        private void new_start()
        {
            // The caption texture is pushed and played after InitRes; when it ends, new_finish is
            // called.
            NaGuideTexture.get_single().InitRes();
            NaGuideTexture.get_single().Push("Caption_02Rank Up");
            NaGuideTexture.get_single().Play(new GuideTabFinishDel(new_finish));
        }

        private void new_finish()
        {
            // Jumping to 6 makes the closing case run however many talks ended earlier; save()
            // comes before the close.
            m_step = 6;
            save();
            talk_finish();
        }
    }
}
