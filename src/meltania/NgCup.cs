/*
 * Runs a tutorial gated on FeatureList entry 6's level that leads the player from the main page
 * through the match menu to the cup page, using masks, arrows and board messages. start sets
 * m_step to 1 and plays the opening message. Each later message sequence is started by event_del
 * and ends in talk_finish, which picks the next mask from m_step and then adds one. save() is
 * called at step 3, and the guide closes only when a GUIDE_SAVE_FINISH event arrives.
 */
using GameCore;
using UnityEngine;
using NetworkFrame;

namespace meltania
{
    public class NgCup : NaGuide
    {
        public NgCup()
        {
            m_level = MyExtensions.GetElement(NewStaticData.Instance.FeatureList, 6).lv;
        }

        public override void update()
        {
            start();
        }

        public override void start()
        {
            // No Tutorial event is reported in this guide; the m_step == 0 test stops the repeated
            // calls from update from reopening it.
            if (m_step == 0 && GameInfo.Bank.lv >= m_level && GameInfo.mReplayInfo == null)
            {
                UIManager.UIHandler.Instance.ShowPage("MainPage");
                UIManager.UIHandler.Instance.ShowControl("MenuBarControl", true);
                UIManager.UIHandler.Instance.ShowControl("BroadcastControl");
                m_step++;
                NaGuider.get_single().get_board().push(NLocalizer.get_single().get_element(691).get_info());
                NaGuider.get_single().get_board().play(new GuideMsgFinishDel(talk_finish), false);
            }
        }

        public override void event_del(ClientEventType _type)
        {
            if (m_step > 0)
            {
                switch (_type)
                {
                    // This talk has no step check, so each entry into the match menu runs another
                    // talk_finish and moves m_step one further.
                    case ClientEventType.ENTER_MATCH_MENU:
                        NaGuider.get_single().get_board().push(NLocalizer.get_single().get_element(709).get_info());
                        NaGuider.get_single().get_board().play(new GuideMsgFinishDel(talk_finish), false);
                        break;
                    case ClientEventType.ENTER_CUP_PAGE:
                        NaGuider.get_single().get_board().push(NLocalizer.get_single().get_element(710).get_info());
                        NaGuider.get_single().get_board().push(NLocalizer.get_single().get_element(712).get_info());
                        NaGuider.get_single().get_board().play(new GuideMsgFinishDel(talk_finish), false);
                        break;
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
            switch (m_step)
            {
                case 1:
                    // Sliding is switched off and bottom button 0 is pressed from code before the
                    // AllMatch snippet is masked.
                    UIManager.UIHandler.Instance.GetPage("MainPage").GetComponent<MainPageController>().EnableSlide(false);
                    UIManager.UIHandler.Instance.GetPage("MainPage").GetComponent<MainPageController>().OnPressBottomBtn(0);
                    NaGuider.get_single().get_masker().mask(NaGuideSnippet.Instance.AllMatch.masker);
                    NaGuider.get_single().get_arrower().show(NaGuideSnippet.Instance.AllMatch.arrow);
                    break;
                case 2:
                    NaGuider.get_single().get_masker().mask(new Vector2(237, -58), new Vector2(241, 153), NaGuideAli.CENTER, false, false);
                    NaGuider.get_single().get_arrower().show(new Vector2(237, 25), NaGuideArrower.Dir.BOTTOM, NaGuideAli.CENTER);
                    break;
                // Expected path: start sets 1, the opening talk leads to 2, the match menu talk
                // leads to 3, and the cup page talk lands here and saves, leaving m_step at 4.
                case 3:
                    save();
                    break;
            }
            m_step++;
        }
    }
}
