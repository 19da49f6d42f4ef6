/*
 * Guides a new player through training one card: the growth button, the train button on the second
 * main page slide, choosing a card, training it and claiming the result, then back to the main
 * page. m_step chooses what talk_finish does and is incremented after each call, while several
 * events set it directly to realign the flow. Entering training when any card is above level 1
 * skips to the closing dialog; otherwise a caption texture plays first, and its end resumes the
 * flow at step 1. After CLAIM_TRAIN_RESULT, update waits two seconds and plays dialog 606, whose
 * end saves and ends the guide.
 */
using System.Collections.Generic;
using UnityEngine;
using UIManager;
using GameCore;

namespace meltania
{
    //第一次训练卡牌（第一天，新手）
    public class NgTrain : NaGuide
    {
        /// <summary>
        /// Seconds between claiming the training result and dialog 606.
        /// </summary>
        const float mc_show_time = 2f;
        private bool m_begin = false;
        /// <summary>
        /// -1 means idle.
        /// </summary>
        private float m_tick = -1f;

        public override void start()
        {
            if (!m_begin)
            {
                // Dialogs 601 and 602 play once; their end runs talk_finish at step 0.
                NaGuider.get_single().get_board().push(NLocalizer.get_single().get_element(601).get_info());
                NaGuider.get_single().get_board().push(NLocalizer.get_single().get_element(602).get_info());
                NaGuider.get_single().get_board().play(talk_finish);
                m_begin = true;
            }
        }

        public override void update()
        {
            start();

            if(m_tick > 0)
            {
                m_tick -= Time.deltaTime;
                if(m_tick <= 0)
                {
                    m_tick = -1;
                    NaGuider.get_single().get_board().push(NLocalizer.get_single().get_element(606).get_info());
                    NaGuider.get_single().get_board().play(talk_finish);
                }
            }
        }
        public override void event_del(ClientEventType _type)
        {
            switch(_type)
            {
                case ClientEventType.ENTER_LEGEND_CHAPTER:
                    UIHandler.Instance.ShowPage("MainPage");
                    break;
                case ClientEventType.ENTER_MAIN_PAGE_SLIDER_TWO:
                    UIHandler.Instance.GetPage("MainPage").GetComponent<MainPageController>().EnableSlide(false);
                    NaGuider.get_single().get_masker().mask(NaGuideSnippet.Instance.TrainButton.masker);
                    NaGuider.get_single().get_arrower().show(NaGuideSnippet.Instance.TrainButton.arrow);
                    break;
                case ClientEventType.ENTER_TRAIN:
                    bool trained = false;
                    // Any card above level 1 counts as already trained.
                    foreach (var card in GameInfo.Cards)
                    {
                        if(card.lv > 1)
                        {
                            trained = true;
                            break;
                        }
                    }
                    if (trained)
                    {
                        //已训练
                        NaGuider.get_single().get_board().push(NLocalizer.get_single().get_element(606).get_info());
                        NaGuider.get_single().get_board().play(talk_finish);
                        // Step 4 is the closing branch of talk_finish, so this dialog's end
                        // returns to MainPage and ends the guide.
                        m_step = 4;
                    }
                    else
                    {
                        // Only at step 1, after the growth button dialog. mask_all blocks the
                        // screen while the caption texture plays.
                        if (m_step == 1)
                        {
                            Dictionary<string, object> eventValues = new Dictionary<string, object>();
                            eventValues.Add("id", "3");
                            TalkingDataMgr.Instance.EventOnEvent("Tutorial", eventValues);

                            NaGuider.get_single().get_masker().mask_all();
                            new_start();
                        }
                    }
                    break;
                case ClientEventType.ENTER_PLAYER_LIST:
                    // talk_finish at step 2 highlights the select-card button and moves to step 3.
                    if(m_step == 2)
                    {
                        talk_finish();
                    }
                    break;
                case ClientEventType.SELECT_PLAYER:
                    NaGuider.get_single().get_masker().mask(NaGuideSnippet.Instance.ConfirmCardButton.masker);
                    NaGuider.get_single().get_arrower().show(NaGuideSnippet.Instance.ConfirmCardButton.arrow);
                    break;
                case ClientEventType.SELECT_PLAYER_CONFIRM:
                    NaGuider.get_single().get_masker().mask(new Vector2(250, -165), new Vector2(168, 56), NaGuideAli.CENTER, false);
                    NaGuider.get_single().get_arrower().show(new Vector2(250, -130), NaGuideArrower.Dir.BOTTOM, NaGuideAli.CENTER);
                    break;
                case ClientEventType.FOCUS_TRIAN_CARD:
                    // Forces step 3, so dialog 605's end highlights the button at (250, -165) and
                    // moves to step 4.
                    m_step = 3;
                    NaGuider.get_single().get_board().push(NLocalizer.get_single().get_element(605).get_info());
                    NaGuider.get_single().get_board().play(talk_finish);
                    break;
                case ClientEventType.TRAIN_A_CARD:
                    Dictionary<string, object> eventValues4 = new Dictionary<string, object>();
                    eventValues4.Add("id", "4");
                    TalkingDataMgr.Instance.EventOnEvent("Tutorial", eventValues4);

                    // As on FOCUS_TRIAN_CARD, the dialog end highlights the train button at step 3,
                    // also when a focus dialog has already raised the step to 4.
                    if (m_step > 3)
                    {
                        m_step = 3;
                    }
                    NaGuider.get_single().get_board().push(NLocalizer.get_single().get_element(605).get_info());
                    NaGuider.get_single().get_board().play(talk_finish);
                    break;
                case ClientEventType.CARD_TRAIN_FINISH:
                    // Highlights the button at (220, -165) and sets step 4, the step the closing
                    // dialog after CLAIM_TRAIN_RESULT expects.
                    NaGuider.get_single().get_masker().mask(new Vector2(220, -165), new Vector2(168, 56), NaGuideAli.CENTER, false);
                    NaGuider.get_single().get_arrower().show(new Vector2(220, -120), NaGuideArrower.Dir.BOTTOM, NaGuideAli.CENTER);
                    m_step = 4;
                    break;
                case ClientEventType.FOCUS_FINISH_CARD:
                    // Only at step 2, before ENTER_PLAYER_LIST has advanced the flow; it jumps to
                    // the same step-4 highlight.
                    if (m_step == 2)
                    {
                        NaGuider.get_single().get_masker().mask(new Vector2(220, -165), new Vector2(168, 56), NaGuideAli.CENTER, false);
                        NaGuider.get_single().get_arrower().show(new Vector2(220, -130), NaGuideArrower.Dir.BOTTOM, NaGuideAli.CENTER);
                        m_step = 4;
                    }
                    break;
                case ClientEventType.CLAIM_TRAIN_RESULT:
                    // Starts the two-second wait and clears the mask and arrow for its duration.
                    m_tick = mc_show_time;
                    NaGuider.get_single().get_masker().mask(false, false);
                    NaGuider.get_single().get_arrower().close();
                    break;
            }
        }
        

        /// <summary>
        /// Acts on m_step and then increments it; step 4 ends the guide, and steps 5 and above do
        /// nothing.
        /// </summary>
        private void talk_finish()
        {
            switch (m_step)
            {
                case 0:
                    // Resets GameInfo.MainPageGuideIndex to 0 before the growth button is
                    // highlighted.
                    GameInfo.MainPageGuideIndex = 0;
                    NaGuider.get_single().get_masker().mask(NaGuideSnippet.Instance.GrowthButton.masker);
                    NaGuider.get_single().get_arrower().show(NaGuideSnippet.Instance.GrowthButton.arrow);
                    break;
                case 1:
                    NaGuider.get_single().get_masker().mask(new Vector2(-330, 80), new Vector2(170, 180), NaGuideAli.CENTER, false);
                    NaGuider.get_single().get_arrower().show(new Vector2(-330, 200), NaGuideArrower.Dir.BOTTOM, NaGuideAli.CENTER);
                    break;
                case 2:
                    NaGuider.get_single().get_masker().mask(NaGuideSnippet.Instance.SelectCardButton.masker);
                    NaGuider.get_single().get_arrower().show(NaGuideSnippet.Instance.SelectCardButton.arrow);
                    break;
                case 3:
                    NaGuider.get_single().get_masker().mask(new Vector2(250, -165), new Vector2(168, 56), NaGuideAli.CENTER, false);
                    NaGuider.get_single().get_arrower().show(new Vector2(250, -130), NaGuideArrower.Dir.BOTTOM, NaGuideAli.CENTER);
                    break;
                case 4:
                    UIHandler.Instance.ShowPage("MainPage");
                    UIHandler.Instance.ShowControl("MenuBarControl", true);
                    UIHandler.Instance.ShowControl("BroadcastControl");
                    save();
                    NaGuider.get_single().finish();
                    break;
            }
            m_step++;
        }

        /// <summary>
        /// InitRes, Push and Play run in this order, and new_finish is the callback given to Play.
        /// </summary>
        private void new_start()
        {
            NaGuideTexture.get_single().InitRes();
            NaGuideTexture.get_single().Push("Caption_01Training");
            NaGuideTexture.get_single().Play(new_finish);
        }

        /// <summary>
        /// Resets the step to 1 so the caption's end shows the step-1 highlight, whatever the step
        /// was moved to in the meantime.
        /// </summary>
        private void new_finish()
        {
            m_step = 1;
            talk_finish();
        }
    }
}
