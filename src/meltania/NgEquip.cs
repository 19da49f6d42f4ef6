/*
 * Runs a step-by-step tutorial that walks the player through equipping and picking a card, driven
 * by the inherited m_step counter. start() shows an opening board message once, and talk_finish()
 * is passed to the board's play() as its callback. talk_finish() places the mask and arrow for the
 * current step and then advances m_step. event_del() reacts to client UI events only when m_step
 * holds the step that event belongs to. update() calls start() every frame and counts down m_tick,
 * which resumes the sequence two seconds after a strengthen event.
 */
using UnityEngine;
using System.Collections.Generic;
using NetworkFrame;
using GameCore;
using UIManager;

namespace meltania
{
    public class NgEquip : NaGuide
    {
        /// <summary>
        /// Seconds waited after EQUIP_STRENGHTEN before talk_finish() runs from update().
        /// </summary>
        const float mc_time = 2;
        /// <summary>
        /// Guards start() so the opening message is pushed only on the first call, even though
        /// update() calls start() every frame.
        /// </summary>
        bool m_begin = false;
        /// <summary>
        /// Countdown in seconds; -1 (any value not above zero) means no countdown is running.
        /// </summary>
        float m_tick = -1;
        /// <summary>
        /// Lineup slot of the chosen reward card, set in step 3 of talk_finish() and turned into a
        /// row index there to place the mask.
        /// </summary>
        LayoutPosition m_target_pos;

        public NgEquip()
        {
        }

        /// <summary>
        /// Pushes localized element 630 to the board and passes talk_finish as the play callback,
        /// so the first callback runs with m_step 0.
        /// </summary>
        public override void start()
        {
            if (!m_begin)
            {
                m_begin = true;
                NaGuider.get_single().get_board().push(NLocalizer.get_single().get_element(630).get_info());
                NaGuider.get_single().get_board().play(talk_finish);
            }
        }

        /// <summary>
        /// Each frame: ensures the guide has started, then ticks m_tick down by the frame time.
        /// When it crosses zero it resets to -1 first, so talk_finish fires exactly once per
        /// countdown.
        /// </summary>
        public override void update()
        {
            start();

            if (m_tick > 0)
            {
                m_tick -= Time.deltaTime;
                if (m_tick <= 0)
                {
                    m_tick = -1;
                    talk_finish();
                }
            }
        }

        /// <summary>
        /// Dispatches UI events; most cases act only when m_step equals a specific value, so events
        /// arriving out of order are ignored instead of skipping steps.
        /// </summary>
        public override void event_del(ClientEventType _type)
        {
            switch (_type)
            {
                case ClientEventType.ENTER_LEGEND:
                    {
                        // Step 11 is set only by the ENTER_MAIN_PAGE handler for step 10; entering
                        // the legend screen then ends the guide and removes its overlays.
                        if (m_step == 11)
                        {
                            NaGuider.get_single().finish();
                            NaGuider.get_single().get_arrower().close();
                            NaGuider.get_single().get_masker().close();
                        }
                    }
                    break;
                case ClientEventType.ENTER_LINE_UP_PAGE:
                    {
                        // Before step 3, checks whether anything is already worn; if so, the equip
                        // part is jumped over by forcing step 3 and going straight to the award
                        // message.
                        if (m_step < 3)
                        {
                            foreach (var kvp in GameCore.GameInfo.WearTable)
                            {
                                // The first non-null WearTable entry is enough; the return skips
                                // the step-1 handling below.
                                if (kvp.Value != null)
                                {
                                    m_step = 3;
                                    equip_finish();
                                    return;
                                }
                            }
                            // With nothing worn, only step 1 advances here, moving the highlight
                            // to the first lineup slot (step 1 of talk_finish) and setting m_step
                            // to 2.
                            if (m_step == 1)
                            {
                                talk_finish();
                            }
                        }
                        else if (m_step == 7)
                        {
                            // Step 7 on the lineup page happens after the strengthen countdown, or
                            // after step 3 found too few reward cards; message 634 then leads
                            // talk_finish to step 7, which opens MainPage.
                            NaGuider.get_single().get_board().push(NLocalizer.get_single().get_info(634));
                            NaGuider.get_single().get_board().play(talk_finish);
                        }
                        else
                        {
                            // Covers steps 3 to 6 and 8 and above: the award message is replayed,
                            // and its callback runs talk_finish for whatever step is current.
                            equip_finish();
                        }
                    }
                    break;
                case ClientEventType.ENTER_EQUIP_LIST:
                    {
                        if (m_step == 2)
                        {
                            talk_finish();
                        }
                    }
                    break;
                case ClientEventType.EQUIP_STRENGHTEN:
                    {
                        // The mask is switched off and the arrow closed while the 2-second delay
                        // runs; update() then calls talk_finish for the current step.
                        m_tick = mc_time;
                        NaGuider.get_single().get_masker().mask(false);
                        NaGuider.get_single().get_arrower().close();
                        save();
                    }
                    break;
                case ClientEventType.SELECT_POSITION:
                    {
                        // Step 4 is reached after talk_finish step 3 highlights the lineup row;
                        // choosing the position shows message 643, whose callback highlights the
                        // area at (24, 23).
                        if (m_step == 4)
                        {
                            NaGuider.get_single().get_board().push(NLocalizer.get_single().get_element(643).get_info());
                            NaGuider.get_single().get_board().play(talk_finish);
                        }
                    }
                    break;
                case ClientEventType.ENTER_CARD_INFO:
                    {
                        if (m_step == 5)
                        {
                            // Card-info screen: highlights a 160x70 box at (260, -245), with the
                            // arrow 55 units above its centre at y -190 pointing down. m_step is
                            // advanced directly because no board message is played here.
                            NaGuider.get_single().get_masker().mask(new Vector2(260, -245), new Vector2(160, 70), NaGuideAli.CENTER);
                            NaGuider.get_single().get_arrower().show(new Vector2(260, -245 + 55), NaGuideArrower.Dir.BOTTOM, NaGuideAli.CENTER);
                            m_step++;
                        }
                    }
                    break;
                case ClientEventType.ENTER_PLAYER_LIST:
                    {
                        if (m_step == 6)
                        {
                            talk_finish();
                        }
                    }
                    break;
                case ClientEventType.SELECT_PLAYER:
                    {
                        // Not gated on m_step: every player selection moves the highlight to the
                        // confirm-card button.
                        NaGuider.get_single().get_masker().mask(NaGuideSnippet.Instance.ConfirmCardButton.masker);
                        NaGuider.get_single().get_arrower().show(NaGuideSnippet.Instance.ConfirmCardButton.arrow);
                    }
                    break;
                case ClientEventType.ENTER_MATCH_MENU:
                    {
                        if (m_step == 8)
                        {
                            Dictionary<string, object> paramsDic = new Dictionary<string, object>();
                            paramsDic.Add("id", "14");
                            Single<TalkingDataMgr>.Instance.EventOnEvent("Tutorial", paramsDic);
                            NaGuider.get_single().get_board().push(NLocalizer.get_single().get_info(9000107));
                            NaGuider.get_single().get_board().play(talk_finish);
                        }
                    }
                    break;
                case ClientEventType.ENTER_MAIN_PAGE:
                    // For steps 7 and 8 the main page's sliding is turned off, bottom tab 0 is
                    // pressed, and the AllMatch entry is highlighted.
                    if (m_step >= 7 && m_step <= 8)
                    {
                        UIHandler.Instance.GetPage("MainPage").GetComponent<MainPageController>().EnableSlide(false);
						UIHandler.Instance.GetPage("MainPage").GetComponent<MainPageController>().OnPressBottomBtn(0);
                        NaGuider.get_single().get_masker().mask(NaGuideSnippet.Instance.AllMatch.masker);
                        NaGuider.get_single().get_arrower().show(NaGuideSnippet.Instance.AllMatch.arrow);
                    }

                    if (m_step == 10)
                    {
                        NaGuider.get_single().get_masker().mask(new Vector2(-240, -200), new Vector2(290, 80), NaGuideAli.CENTER, false);
                        NaGuider.get_single().get_arrower().show(new Vector2(-240, -140), NaGuideArrower.Dir.BOTTOM, NaGuideAli.CENTER);

                        MainPageController mpc = GameObject.FindObjectOfType(typeof(MainPageController)) as MainPageController;
                        if (mpc != null)
                        {
                            mpc.lengue_controller.LengueFlashBegin();
                        }

                        m_step = 11;
                    }
                    break;
            }
        }

        /// <summary>
        /// Acts on the current m_step, then falls through to the m_step++ at the end, unless step 3
        /// returns early. Each call therefore moves exactly one step forward.
        /// </summary>
        void talk_finish()
        {
            switch (m_step)
            {
                case 0:
                    {
                        // Step 0 to 1: highlights the lineup button so the player opens the lineup
                        // page.
                        NaGuider.get_single().get_masker().mask(NaGuideSnippet.Instance.LineUpButton.masker);
                        NaGuider.get_single().get_arrower().show(NaGuideSnippet.Instance.LineUpButton.arrow);
                    }
                    break;
                case 1:
                    {
                        NaGuider.get_single().get_masker().mask(new Vector2(-225, 80), new Vector2(100, 100), NaGuideAli.CENTER);
                        NaGuider.get_single().get_arrower().show(new Vector2(-225, 160), NaGuideArrower.Dir.BOTTOM, NaGuideAli.CENTER);
                    }
                    break;
                case 2:
                    {
						NaGuider.get_single().get_masker().mask(NaGuideSnippet.Instance.SelectCardButton.masker);
						NaGuider.get_single().get_arrower().show(NaGuideSnippet.Instance.SelectCardButton.arrow);
                    }
                    break;
                case 3:
                    {
                        // min_slv starts high so the first matching card always wins; the loop
                        // keeps the reward-config card with the lowest sc value.
                        Card kFind = null;
                        int min_slv = 99999;

                        foreach (var kvp in GameInfo.Cards)
                        {
                            if (kvp.card._id == NewStaticData.Instance.SystemConfig.data.nn_reward_card)
                            {
                                // A matching card with c below 5 stops the equip walkthrough.
                                // m_step is set to 7 and the return skips the increment, so
                                // message 634's callback runs step 7 and opens MainPage.
                                if (kvp.c >= 5)
                                {
                                    if (kvp.card.sc < min_slv)
                                    {
                                        // The slot is taken from the first element of the card's c
                                        // array and cast to LayoutPosition.
                                        m_target_pos = (LayoutPosition)kvp.card.c[0];
                                        kFind = kvp;
                                        min_slv = kvp.card.sc;
                                    }
                                }
                                else
                                {
                                    m_step = 7;
                                    NaGuider.get_single().get_board().push(NLocalizer.get_single().get_info(634));
                                    NaGuider.get_single().get_board().play(talk_finish);
                                    return;
                                }
                            }
                        }

                        // Maps the slot to a row on screen; each row is 100 units tall. For
                        // example, SF gives i = 3, so the mask centre is at y = 196 - 300 = -104
                        // and the arrow sits at x = -330 pointing left.
                        int i = 0;
                        switch (m_target_pos)
                        {
                            case LayoutPosition.LayoutPosition_PG:
                                i = 0;
                                break;
                            case LayoutPosition.LayoutPosition_SG:
                                i = 4;
                                break;
                            case LayoutPosition.LayoutPosition_SF:
                                i = 3;
                                break;
                            case LayoutPosition.LayoutPosition_PF:
                                i = 1;
                                break;
                            case LayoutPosition.LayoutPosition_C:
                                i = 2;
                                break;
                        }

                        // Reports tutorial id 13 to TalkingData before highlighting the row.
                        Dictionary<string, object> paramsDic = new Dictionary<string, object>();
                        paramsDic.Add("id", "13");
                        Single<TalkingDataMgr>.Instance.EventOnEvent("Tutorial", paramsDic);
                        NaGuider.get_single().get_masker().mask(new Vector2(-396, 196 - i * 100), new Vector2(100, 100), NaGuideAli.CENTER);
                        NaGuider.get_single().get_arrower().show(new Vector2(-330, 196 - i * 100), NaGuideArrower.Dir.LEFT, NaGuideAli.CENTER);
                    }
                    break;
                case 4:
                    {
                        NaGuider.get_single().get_masker().mask(new Vector2(24, 23), new Vector2(300, 420), NaGuideAli.CENTER);
                        NaGuider.get_single().get_arrower().show(new Vector2(24, 230), NaGuideArrower.Dir.BOTTOM, NaGuideAli.CENTER);
                    }
                    break;
                case 6:
                    {
						NaGuider.get_single().get_masker().mask(NaGuideSnippet.Instance.SelectCardButton.masker);
						NaGuider.get_single().get_arrower().show(NaGuideSnippet.Instance.SelectCardButton.arrow);
                    }
                    break;
                case 7:
                    {
                        // Opening MainPage raises ENTER_MAIN_PAGE, which under steps 7 and 8
                        // highlights AllMatch; m_step becomes 8 on return.
                        UIHandler.Instance.ShowPage("MainPage");
                    }
                    break;
                case 8:
                    {
                        // Step 8 ends the main part of the guide: overlays are closed, the guide
                        // is finished and saved, and the judge gift is shown. m_step becomes 9.
                        NaGuider.get_single().get_masker().close();
                        NaGuider.get_single().get_arrower().close();
                        NaGuider.get_single().finish();
                        save();
                        NaGuider.get_single().show_judge_gift();
                    }
                    break;
                case 9:
                    {

                    }
                    break;
            }

            // Shared increment for all cases, including the empty step 9, which only moves m_step
            // to 10.
            m_step++;
        }

        /// <summary>
        /// Plays the award-out animation and message 3000067, handing talk_finish as the callback
        /// so the current step (normally 3) continues afterwards.
        /// </summary>
        void equip_finish()
        {
            NaGuider.get_single().get_board().award_out();
            NaGuider.get_single().get_board().push(NLocalizer.get_single().get_info(3000067));
            NaGuider.get_single().get_board().play(talk_finish);
        }
    }
}
