/*
 * Guides a new player to put one chosen card into its line-up slot. start picks the first card
 * with c of 5 or more and plays a dialog only if no other card beats it on card.sc. Each dialog
 * end calls talk_finish, which acts on m_step and then always increments it. event_del moves the
 * flow along as the line-up page, position selection, card info and player list open. The second
 * visit to the line-up page plays a last dialog whose end calls the private finish, which saves,
 * ends the guide and restores MainPage with its menu bar and broadcast control.
 */
using System.Collections.Generic;
using UnityEngine;
using PlatformMgr;
using NetworkFrame;
using UIManager;
using GameCore;

namespace meltania
{
    //第一次上场阵容（第一天，新手）
    public class NgLineUp : NaGuide
    {
        /// <summary>
        /// Makes start run its search and dialog once, although update calls it every frame.
        /// </summary>
        private bool m_begin = false;
        /// <summary>
        /// The chosen card's first card.c entry, cast to LayoutPosition; talk_finish at step 1
        /// turns it into a row index.
        /// </summary>
        private LayoutPosition m_target_pos;

        public override void start()
        {
            if (!m_begin)
            {
                m_begin = true;

                Card max_card = null;

                //寻找特征卡牌的位置
                foreach (Card card in GameInfo.Cards)
                {
                    // Takes the first card in list order that matches. If no card matches,
                    // the tutorial ends at once without showing anything.
                    if (card.c >= 5)
                    {
                        m_target_pos = (LayoutPosition)card.card.c[0];
                        max_card = card;
                        break;
                    }
                }

                // This is the private finish, so a skipped guide still calls save() and returns to
                // MainPage.
                if (max_card == null)
                {
                    finish();
                    return;
                }

                //找出位置上最高的卡牌
                foreach (Card card in GameInfo.Cards)
                {
                    // The guide also ends without a dialog if another card's c equals the chosen
                    // card's first card.c entry and its card.sc is equal or higher; one such card
                    // is enough.
                    if (card != max_card && card.c == max_card.card.c[0] && card.card.sc >= max_card.card.sc)
                    {
                        finish();
                        return;
                    }
                }

                // Dialog 630's end runs talk_finish at step 0, highlighting the line-up button and
                // moving to step 1.
                NaGuider.get_single().get_board().push(NLocalizer.get_single().get_element(630).get_info());
                NaGuider.get_single().get_board().play(talk_finish);
            }
        }

        public override void update()
        {
            start();
        }
        public override void event_del(ClientEventType _type)
        {
            // Logs every event with the current step, before the switch filters anything.
            Debug.Log(_type + " " + m_step);
            switch (_type)
            {
                case ClientEventType.ENTER_LINE_UP_PAGE:
                    // First visit at step 1: tracked id 8, then dialog 642001, whose end
                    // highlights the target row and moves to step 2.
                    if (m_step == 1)
                    {
                        Dictionary<string, object> eventValues = new Dictionary<string, object>();
                        eventValues.Add("id", "8");
                        TalkingDataMgr.Instance.EventOnEvent("Tutorial", eventValues);

                        NaGuider.get_single().get_board().push(NLocalizer.get_single().get_element(642001).get_info());
                        NaGuider.get_single().get_board().play(talk_finish);
                    }
                    else if (m_step == 5)
                    {
                        // Second visit at step 5, after a card has been chosen: everything is
                        // masked, PlayerListPage is destroyed, and the closing dialog starts after
                        // a 0.5 s wait.
                        NaGuider.get_single().get_masker().mask_all();
                        UIHandler.Instance.DestroyPage("PlayerListPage");
                        Single<TimerMgr>.Instance.Wait(0.5f, delegate()
                        {
                            NaGuider.get_single().get_board().push(NLocalizer.get_single().get_element(645007).get_info());
                            NaGuider.get_single().get_board().play(talk_finish);
                        });
                    }
                    break;
                case ClientEventType.SELECT_POSITION:
                    // Dialog 643's end runs talk_finish at step 2, which highlights the area at
                    // (24, 23) and moves to step 3.
                    if (m_step == 2)
                    {
                        NaGuider.get_single().get_board().push(NLocalizer.get_single().get_element(643).get_info());
                        NaGuider.get_single().get_board().play(talk_finish);
                    }
                    break;
                case ClientEventType.ENTER_CARD_INFO:
                    // Opening card info at any step forces step 4, so a later ENTER_PLAYER_LIST
                    // can proceed even if earlier steps were skipped.
                    NaGuider.get_single().get_masker().mask(new Vector2(260, -245), new Vector2(160, 70), NaGuideAli.CENTER, false);
                    NaGuider.get_single().get_arrower().show(new Vector2(260, -190), NaGuideArrower.Dir.BOTTOM, NaGuideAli.CENTER);
                    m_step = 4;
                    break;
                case ClientEventType.ENTER_PLAYER_LIST:
                    // Tracked id 9; talk_finish at step 4 highlights the select-card button and
                    // moves to step 5, the step the second line-up visit waits for.
                    if (m_step == 4)
                    {
                        Dictionary<string, object> eventValues = new Dictionary<string, object>();
                        eventValues.Add("id", "9");
                        TalkingDataMgr.Instance.EventOnEvent("Tutorial", eventValues);

                        talk_finish();
                    }
                    break;
                case ClientEventType.SELECT_PLAYER:
                    // Acts at any step.
                    NaGuider.get_single().get_masker().mask(NaGuideSnippet.Instance.ConfirmCardButton.masker);
                    NaGuider.get_single().get_arrower().show(NaGuideSnippet.Instance.ConfirmCardButton.arrow);
                    break;
            }
        }

        /// <summary>
        /// Runs the action for the current step, then increments m_step in every case, including
        /// step 3, which does nothing, and step 5, which has already ended the guide.
        /// </summary>
        private void talk_finish()
        {
            switch (m_step)
            {
                case 0:
                    NaGuider.get_single().get_masker().mask(NaGuideSnippet.Instance.LineUpButton.masker);
                    NaGuider.get_single().get_arrower().show(NaGuideSnippet.Instance.LineUpButton.arrow);
                    break;
                case 1:
                    int index = 0;
                    // Row from the top for each position: PG 0, PF 1, C 2, SF 3, SG 4. Any other
                    // value keeps row 0.
                    switch (m_target_pos)
                    {
                        case LayoutPosition.LayoutPosition_PG:
                            index = 0;
                            break;
                        case LayoutPosition.LayoutPosition_SG:
                            index = 4;
                            break;
                        case LayoutPosition.LayoutPosition_SF:
                            index = 3;
                            break;
                        case LayoutPosition.LayoutPosition_PF:
                            index = 1;
                            break;
                        case LayoutPosition.LayoutPosition_C:
                            index = 2;
                            break;
                    }
                    // Rows are 100 units apart, starting at y 196. For SF, index 3 gives y = 196 -
                    // 300 = -104, and the arrow sits 66 units to the right of the mask.
                    NaGuider.get_single().get_masker().mask(new Vector2(-396, 196 - index * 100), new Vector2(100, 100), NaGuideAli.CENTER, false);
                    NaGuider.get_single().get_arrower().show(new Vector2(-330, 196 - index * 100), NaGuideArrower.Dir.LEFT, NaGuideAli.CENTER);
                    break;
                case 2:
                    NaGuider.get_single().get_masker().mask(new Vector2(24, 23), new Vector2(300, 420), NaGuideAli.CENTER, false);
                    NaGuider.get_single().get_arrower().show(new Vector2(24, 230), NaGuideArrower.Dir.BOTTOM, NaGuideAli.CENTER);
                    break;
                // Step 3 only advances the counter; ENTER_CARD_INFO sets step 4 itself.
                case 3:
                    break;
                case 4:
                    NaGuider.get_single().get_masker().mask(NaGuideSnippet.Instance.SelectCardButton.masker);
                    NaGuider.get_single().get_arrower().show(NaGuideSnippet.Instance.SelectCardButton.arrow);
                    break;
                case 5:
                    finish();
                    break;
            }
            m_step++;
        }

        /// <summary>
        /// Called from both early exits in start and from step 5 of talk_finish.
        /// </summary>
        private void finish()
        {
            save();

            NaGuider.get_single().get_masker().close();
            NaGuider.get_single().finish();
            UIHandler.Instance.ShowPage("MainPage");
            UIHandler.Instance.ShowControl("MenuBarControl", true);
            UIHandler.Instance.ShowControl("BroadcastControl");
        }
    }
}
