/*
 * Guides a new player through a first draft pick: shop selection, the draft page, the epic draft
 * and the pick, then back to the main page. m_step chooses what talk_finish does, and talk_finish
 * increments it after each call; event_del mostly redraws highlights as pages open, and sets step
 * 2 once a card is picked. A player who already holds more than five cards skips straight to the
 * closing dialogs. After a pick, update waits 0.1 s and then plays the closing dialogs, whose end
 * saves and ends the guide.
 */
using System.Collections.Generic;
using UnityEngine;
using UIManager;
using GameCore;

namespace meltania
{
    //第一次选秀（第一天，新手）
    public class NgPicker : NaGuide
    {
        /// <summary>
        /// Delay in seconds between PICK_A_CARD and the closing dialogs.
        /// </summary>
        const float mc_pick_time = 0.1f;
        private bool m_begin = false;
        private float m_pick_tick = -1f;

        public override void start()
        {
            if(!m_begin)
            {
                m_begin = true;

                // With more than five cards, step 2 makes the dialogs' end run the closing branch.
                // With five or fewer, talk_finish runs at once at step 0, with no dialog.
                if (GameInfo.Cards.Count > 5)
                {
                    m_step = 2;
                    NaGuider.get_single().get_board().push(NLocalizer.get_single().get_element(645003).get_info());
                    NaGuider.get_single().get_board().push(NLocalizer.get_single().get_element(640).get_info());
                    NaGuider.get_single().get_board().play(talk_finish);
                }
                else
                {
                    talk_finish();
                }

            }
        }

        public override void update()
        {
            start();

            // Counts down from mc_pick_time after a pick; -1 means idle.
            if(m_pick_tick > 0)
            {
                m_pick_tick -= Time.deltaTime;
                if (m_pick_tick <= 0)
                {
                    m_pick_tick = -1;
                    NaGuider.get_single().get_board().push(NLocalizer.get_single().get_element(645003).get_info());
                    NaGuider.get_single().get_board().push(NLocalizer.get_single().get_element(640).get_info());
                    NaGuider.get_single().get_board().play(talk_finish);
                }
            }
        }
        public override void event_del(ClientEventType _type)
        {
            switch (_type)
            {
                case ClientEventType.ENTER_LEGEND_CHAPTER:
                    // Entering a legend chapter during this guide sends the player back to
                    // MainPage.
                    UIHandler.Instance.ShowPage("MainPage");
                    break;
                case ClientEventType.ENTER_MAIN_PAGE:
                    // Disables the slide and presses the first bottom button each time the main
                    // page is entered.
                    UIHandler.Instance.GetPage("MainPage").GetComponent<MainPageController>().EnableSlide(false);
                    UIHandler.Instance.GetPage("MainPage").GetComponent<MainPageController>().OnPressBottomBtn(0);
                    break;
                case ClientEventType.ENTER_PICKER:
                    // The dialogs' end runs talk_finish at step 1, which highlights the epic draft
                    // button and moves to step 2.
                    NaGuider.get_single().get_board().push(NLocalizer.get_single().get_element(639).get_info());
                    NaGuider.get_single().get_board().push(NLocalizer.get_single().get_element(645002).get_info());
                    NaGuider.get_single().get_board().play(talk_finish);
                    break;
                case ClientEventType.CHOOSE_PICKER:
                    NaGuider.get_single().get_arrower().close();
                    NaGuider.get_single().get_masker().mask(new Vector2(0, 0), new Vector2(Config.FixedWidth, Config.FixedHeight - 100), NaGuideAli.CENTER, false);
                    break;
                case ClientEventType.PICK_A_CARD:
                    Dictionary<string, object> eventValues = new Dictionary<string, object>();
                    eventValues.Add("id", "7");
                    TalkingDataMgr.Instance.EventOnEvent("Tutorial", eventValues);

                    // Step 2 is set directly, so the closing dialogs end the guide even if earlier
                    // steps were skipped.
                    m_pick_tick = mc_pick_time;
                    m_step = 2;
                    break;
                case ClientEventType.ENTER_SHOP_SELECTION:
                    NaGuider.get_single().get_masker().mask(NaGuideSnippet.Instance.DraftButton.masker);
                    NaGuider.get_single().get_arrower().show(NaGuideSnippet.Instance.DraftButton.arrow);
                    break;
                case ClientEventType.ENTER_DRAFT_DETAIL_PAGE:
                    NaGuider.get_single().get_masker().mask(NaGuideSnippet.Instance.StartDraftButton.masker);
                    NaGuider.get_single().get_arrower().show(NaGuideSnippet.Instance.StartDraftButton.arrow);
                    break;
            }
        }
        

        /// <summary>
        /// Step 0 runs from start, step 1 from the ENTER_PICKER dialogs and step 2 from the closing
        /// dialogs; steps 3 and above do nothing.
        /// </summary>
        private void talk_finish()
        {
            switch (m_step)
            {
                case 0:
                    NaGuider.get_single().get_masker().mask(NaGuideSnippet.Instance.ShopSelectionButton.masker);
                    NaGuider.get_single().get_arrower().show(NaGuideSnippet.Instance.ShopSelectionButton.arrow);
                    break;
                case 1:
                    NaGuider.get_single().get_masker().mask(NaGuideSnippet.Instance.DraftEpicButton.masker);
                    NaGuider.get_single().get_arrower().show(NaGuideSnippet.Instance.DraftEpicButton.arrow);
                    break;
                case 2:
                    UIHandler.Instance.ShowPage("MainPage");
                    UIHandler.Instance.ShowControl("MenuBarControl", true);
                    UIHandler.Instance.ShowControl("BroadcastControl");
                    save();
                    NaGuider.get_single().finish();
                    break;
            }
            m_step++;
        }
        
    }
}
