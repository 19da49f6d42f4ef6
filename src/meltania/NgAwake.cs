/*
 * Runs a step-by-step tutorial that opens once the bank level reaches the level read from
 * FeatureList entry 12 and no replay is loaded. It leads the player from the main page to the
 * Growth button, then a training screen, then an awake screen. start opens it from update,
 * event_del moves the masker and arrow as client UI events arrive, and talk_finish runs when each
 * board message sequence ends. m_step, inherited from NaGuide, is the shared state: start sets it
 * to 1, each talk_finish call adds one, and new_finish forces it to 3 so the closing branch runs.
 */
using System;
using System.Collections.Generic;
using GameCore;
using UnityEngine;
using NetworkFrame;

namespace meltania
{
    public class NgAwake : NaGuide
    {
        public NgAwake()
        {
            // m_level is the minimum GameInfo.Bank.lv at which start may open the guide.
            m_level = MyExtensions.GetElement(NewStaticData.Instance.FeatureList, 12).lv;
        }

        public override void start()
        {
            // The m_step == 0 test makes start act only once: after it sets m_step to 1, later
            // calls from update fall through. The guide does not open while GameInfo.mReplayInfo
            // is set.
            if (m_step == 0 && GameInfo.Bank.lv >= m_level && GameInfo.mReplayInfo == null)
            {
                Dictionary<string, object> tParameter = new Dictionary<string, object>();
                tParameter.Add("id", "18");
                Single<TalkingDataMgr>.Instance.EventOnEvent("Tutorial", tParameter);
                UIManager.UIHandler.Instance.ShowPage("MainPage");
                UIManager.UIHandler.Instance.ShowControl("MenuBarControl", true);
                UIManager.UIHandler.Instance.ShowControl("BroadcastControl");
                // m_step must already be 1 when play starts, so that talk_finish, run when the
                // message ends, takes case 1.
                m_step++;
                NaGuider.get_single().get_board().push(NLocalizer.get_single().get_element(9000106).get_info());
                NaGuider.get_single().get_board().play(new GuideMsgFinishDel(talk_finish), false);
            }
        }

        public override void update()
        {
            start();
        }

        public override void event_del(ClientEventType _type)
        {
            // Events are ignored until start has run, so UI events that come before the level gate
            // is met do nothing.
            if (m_step > 0)
            {
                switch (_type)
                {
                    case ClientEventType.ENTER_MAIN_PAGE_SLIDER_TWO:
                        // Sliding on the main page is switched off here, and nothing in this guide
                        // turns it back on.
                        UIManager.UIHandler.Instance.GetPage("MainPage").GetComponent<MainPageController>().EnableSlide(false);
                        NaGuider.get_single().get_masker().mask(NaGuideSnippet.Instance.EvolutionButton.masker);
                        NaGuider.get_single().get_arrower().show(NaGuideSnippet.Instance.EvolutionButton.arrow);
                        break;
                    case ClientEventType.OPEN_MENU:
                        NaGuider.get_single().get_masker().mask(NaGuideSnippet.Instance.GrowthButton.masker);
                        NaGuider.get_single().get_arrower().show(NaGuideSnippet.Instance.GrowthButton.arrow);
                        break;
                    case ClientEventType.ENTER_TRAIN:
                        NaGuider.get_single().get_board().push(NLocalizer.get_single().get_info(728));
                        NaGuider.get_single().get_board().play(new GuideMsgFinishDel(talk_finish), false);
                        break;
                    case ClientEventType.ENTER_AWAKE:

                        // Every control is masked while the caption texture plays; new_finish
                        // later closes the mask through talk_finish case 3.
                        NaGuider.get_single().get_masker().mask_all();
                        new_start();
                        break;
                }
            }
        }

        private void talk_finish()
        {
            // Example path: start sets 1. The first talk ends in case 1, which masks the Growth
            // button and leaves m_step at 2. The ENTER_TRAIN talk ends in case 2, which masks the
            // fixed region at (37, 277) and leaves m_step at 3. new_finish then re-enters at case
            // 3.
            switch (m_step)
            {
                case 1:
                    GameInfo.MainPageGuideIndex = 2;
                    NaGuider.get_single().get_masker().mask(NaGuideSnippet.Instance.GrowthButton.masker);
                    NaGuider.get_single().get_arrower().show(NaGuideSnippet.Instance.GrowthButton.arrow);
                    break;
                case 2:
                    NaGuider.get_single().get_masker().mask(new Vector2(37, 277), new Vector2(135, 50), NaGuideAli.CENTER, false, false);
                    NaGuider.get_single().get_arrower().show(new Vector2(30, 230), NaGuideArrower.Dir.TOP, NaGuideAli.CENTER);
                    break;
                case 3:
                    NaGuider.get_single().get_masker().close();
                    NaGuider.get_single().get_arrower().close();
                    NaGuider.get_single().finish();
                    break;
            }
            // The increment runs after every branch, including case 3, so a finished guide is left
            // at m_step 4.
            m_step++;
        }

        private void new_start()
        {
            NaGuideTexture.get_single().InitRes();
            NaGuideTexture.get_single().Push("Caption_04Evolution");
            NaGuideTexture.get_single().Play(new GuideTabFinishDel(new_finish));
        }

        private void new_finish()
        {
            // Forcing 3 makes talk_finish take the closing branch however many talks ended before
            // the caption; save() runs before the mask and arrow are closed.
            m_step = 3;
            save();
            talk_finish();
        }
    }
}
