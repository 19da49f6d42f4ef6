/*
 * Runs the tutorial that opens at FeatureList entry 13's level. It reports a Tutorial event with
 * id 19 through TalkingDataMgr, plays an opening message, then steers the player to the Manage
 * button and on to CoachTrainPage. m_step links the methods: start sets it to 1, and talk_finish
 * adds one after each message sequence and calls save() at step 2. event_del acts only after start
 * and closes the guide when GUIDE_SAVE_FINISH arrives, not inside talk_finish.
 */
using System;
using System.Collections.Generic;
using GameCore;
using UnityEngine;
using NetworkFrame;

namespace meltania
{
    public class NgCoach : NaGuide
    {
        public NgCoach()
        {
            m_level = MyExtensions.GetElement(NewStaticData.Instance.FeatureList, 13).lv;
        }

        public override void update()
        {
            start();
        }

        public override void start()
        {
            // Guarded on m_step == 0, so the per-frame call from update opens the guide once; the
            // level and replay checks hold it back until the bank level is reached and no replay
            // is active.
            if (m_step == 0 && GameInfo.Bank.lv >= m_level && GameInfo.mReplayInfo == null)
            {
                Dictionary<string, object> tParameter = new Dictionary<string, object>();
                tParameter.Add("id", "19");
                Single<TalkingDataMgr>.Instance.EventOnEvent("Tutorial", tParameter);
                UIManager.UIHandler.Instance.ShowPage("MainPage");
                UIManager.UIHandler.Instance.ShowControl("MenuBarControl", true);
                UIManager.UIHandler.Instance.ShowControl("BroadcastControl");
                m_step++;
                NaGuider.get_single().get_board().push(NLocalizer.get_single().get_element(9000102).get_info());
                NaGuider.get_single().get_board().play(new GuideMsgFinishDel(talk_finish), false);
            }
        }

        public override void event_del(ClientEventType _type)
        {
            if (m_step > 0)
            {
                switch (_type)
                {
                    case ClientEventType.ENTER_MAIN_PAGE_SLIDER_THREE:
                        UIManager.UIHandler.Instance.GetPage("MainPage").GetComponent<MainPageController>().EnableSlide(false);
                        NaGuider.get_single().get_masker().mask(NaGuideSnippet.Instance.CoachButton.masker);
                        NaGuider.get_single().get_arrower().show(NaGuideSnippet.Instance.CoachButton.arrow);
                        break;
                    case ClientEventType.ENTER_MANAGE_PAGE:
                        // Only the arrow is removed; the mask over the Manage button stays until
                        // GUIDE_SAVE_FINISH closes it.
                        NaGuider.get_single().get_arrower().close();
                        break;
					case ClientEventType.ENTER_MANAGE_PAGE_OK:
                        // Both texts are queued before play starts. On the expected path m_step is
                        // 2 here, so when they end talk_finish calls save() and leaves m_step at
                        // 3.
                        UIManager.UIHandler.Instance.ShowPage("CoachTrainPage");
                        NaGuider.get_single().get_board().push(NLocalizer.get_single().get_element(737).get_info());
                        NaGuider.get_single().get_board().push(NLocalizer.get_single().get_element(738).get_info());
						NaGuider.get_single().get_board().play(new GuideMsgFinishDel(talk_finish), false);
						break;

                    // This case acts at any m_step above zero: it closes the mask and arrow and
                    // ends the guide.
                    case ClientEventType.GUIDE_SAVE_FINISH:
                        NaGuider.get_single().get_masker().close();
                        NaGuider.get_single().get_arrower().close();
                        NaGuider.get_single().finish();
                        break;
                }
            }
        }

        private void talk_finish()
        {
            // Case 1 follows the opening message and points at the Manage button; case 2 follows
            // the CoachTrainPage messages and saves. m_step is bumped after either case.
            switch (m_step)
            {
                case 1:
                    GameInfo.MainPageGuideIndex = 4;
                    NaGuider.get_single().get_masker().mask(NaGuideSnippet.Instance.ManageButton.masker);
                    NaGuider.get_single().get_arrower().show(NaGuideSnippet.Instance.ManageButton.arrow);
                    break;
                case 2:
                    save();
                    break;
            }
            m_step++;
        }
    }
}
