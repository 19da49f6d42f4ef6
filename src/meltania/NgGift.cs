/*
 * Runs a tutorial that guides the player through the menu and achievements to claim a reward, then
 * returns to the main page. start() sets the active-task tab type and opens the first board
 * message, whose callback is talk_finish(). talk_finish() places overlays for the current m_step
 * and then advances it. event_del() moves the highlight button by button as UI events arrive. Once
 * ITEM_DIALOG_CONFIM is seen, two countdowns in update() run in a chain of 1.5 s and 1 s and lead
 * to step 3, which closes the guide.
 */
using UnityEngine;
using System.Collections.Generic;
using UIManager;
using NetworkFrame;
using GameCore;

namespace meltania
{
    public class NgGift : NaGuide
    {
        /// <summary>
        /// Delay after the item dialog is confirmed before message 629 is shown.
        /// </summary>
        const float mc_time = 1.5f;
        /// <summary>
        /// Delay after step 2 before the closing step 3 runs.
        /// </summary>
        const float mc_ok_time = 1f;

        bool m_begin = false;
        /// <summary>
        /// Makes the ITEM_DIALOG_CONFIM handling run at most once, so a second dialog confirm does
        /// not restart the closing countdown.
        /// </summary>
        bool m_get = false;
        /// <summary>
        /// Both ticks use -1 as "not running"; m_tick triggers message 629, and m_ok_tick triggers
        /// the final talk_finish.
        /// </summary>
        float m_tick = -1;
        float m_ok_tick = -1;

        public NgGift()
        {
        }

        /// <summary>
        /// Runs only once; before showing message 627 it sets ActiveTaskPageController.curType to
        /// 2.
        /// </summary>
        public override void start()
        {
            if (!m_begin)
            {
                m_begin = true;
                ActiveTaskPageController.curType = 2;
                NaGuider.get_single().get_board().push(NLocalizer.get_single().get_element(627).get_info());
                NaGuider.get_single().get_board().play(talk_finish);
            }
        }

        /// <summary>
        /// The two countdowns run in sequence. When m_tick expires it shows message 629, whose
        /// callback (step 2) arms m_ok_tick. When m_ok_tick expires it calls talk_finish at step 3,
        /// which ends the guide.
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

                    NaGuider.get_single().get_board().push(NLocalizer.get_single().get_element(629).get_info());
                    NaGuider.get_single().get_board().play(talk_finish);
                }
            }

            if (m_ok_tick > 0)
            {
                m_ok_tick -= Time.deltaTime;
                if (m_ok_tick <= 0)
                {
                    m_ok_tick = -1;
                    talk_finish();
                }
            }
        }

        public override void event_del(ClientEventType _type)
        {
            switch (_type)
            {
                // These four handlers are not gated on m_step; each event moves the highlight to
                // the next button in the menu, achievement page, category, item and claim chain.
                case ClientEventType.OPEN_MENU_BAR_FINISHED:
                    {
                        NaGuider.get_single().get_masker().mask(NaGuideSnippet.Instance.AchievementButton.masker);
                        NaGuider.get_single().get_arrower().show(NaGuideSnippet.Instance.AchievementButton.arrow);
                    }
                    break;
                case ClientEventType.ENTER_ACHIVEMENT_PAGE:
                    {
                        NaGuider.get_single().get_masker().mask(NaGuideSnippet.Instance.AchieveCataThreeButton.masker);
                        NaGuider.get_single().get_arrower().show(NaGuideSnippet.Instance.AchieveCataThreeButton.arrow);
                    }
                    break;
                case ClientEventType.ACHIEVE_SELECT_CATA:
                    {
                        NaGuider.get_single().get_masker().mask(NaGuideSnippet.Instance.AchieveItemOneButton.masker);
                        NaGuider.get_single().get_arrower().show(NaGuideSnippet.Instance.AchieveItemOneButton.arrow);
                    }
                    break;
                case ClientEventType.ACHIEVE_SELECT_ITEM:
                    {
                        NaGuider.get_single().get_masker().mask(NaGuideSnippet.Instance.AchieveClaimButton.masker);
                        NaGuider.get_single().get_arrower().show(NaGuideSnippet.Instance.AchieveClaimButton.arrow);
                    }
                    break;
                // Entering a legend chapter during this guide redirects to MainPage.
                case ClientEventType.ENTER_LEGEND_CHAPTER:
                    {
                        UIHandler.Instance.ShowPage("MainPage");
                    }
                    break;
                case ClientEventType.ENTER_MAIN_PAGE:
                    {
                        // On the main page, bottom tab 0 is pressed and sliding is disabled.
                        UIHandler.Instance.GetPage("MainPage").GetComponent<MainPageController>().OnPressBottomBtn(0);

                        UIHandler.Instance.GetPage("MainPage").GetComponent<MainPageController>().EnableSlide(false);

                    }
                    break;
                case ClientEventType.ENTER_ACTIVE_TASK:
                    {
                        // Only at step 1, after the menu-button highlight, does entering the
                        // active-task page log tutorial id 11 and move the highlight to the box at
                        // (-275, -200).
                        if (m_step == 1)
                        {
                            Dictionary<string, object> paramsDic = new Dictionary<string, object>();
                            paramsDic.Add("id", "11");
                            Single<TalkingDataMgr>.Instance.EventOnEvent("Tutorial", paramsDic);
                            talk_finish();
                        }
                    }
                    break;
                // Claim and level-gift events are received but deliberately do nothing; the dialog
                // confirm below drives the next step.
                case ClientEventType.ACHIEVE_CLAIM:
                case ClientEventType.GET_LEVEL_GIFT:
                    {

                    }
                    break;
                case ClientEventType.ITEM_DIALOG_CONFIM:
                    {
                        // Forces m_step to 2 whatever step the guide is at, closes the arrow,
                        // saves, and starts the 1.5 s countdown leading to message 629.
                        if (!m_get)
                        {
                            Dictionary<string, object> paramsDic = new Dictionary<string, object>();
                            paramsDic.Add("id", "12");
                            Single<TalkingDataMgr>.Instance.EventOnEvent("Tutorial", paramsDic);
                            m_get = true;
                            m_step = 2;
                            NaGuider.get_single().get_arrower().close();
                            m_tick = mc_time;
                            save();
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Advances one step per call. Step 2 only arms the 1-second countdown, and step 3 restores
        /// the main page, menu bar and broadcast controls, finishes the guide and sends the gift
        /// TapJoy action.
        /// </summary>
        void talk_finish()
        {
            switch (m_step)
            {
                case 0:
                    {
                        NaGuider.get_single().get_masker().mask(NaGuideSnippet.Instance.MenuButton.masker);
                        NaGuider.get_single().get_arrower().show(NaGuideSnippet.Instance.MenuButton.arrow);
                    }
                    break;
                case 1:
                    {
                        NaGuider.get_single().get_masker().mask(new Vector2(-275, -200), new Vector2(150, 50), NaGuideAli.CENTER, true);
                        NaGuider.get_single().get_arrower().show(new Vector2(-275, -140), NaGuideArrower.Dir.BOTTOM, NaGuideAli.CENTER);
                    }
                    break;
                case 2:
                    {
                        m_ok_tick = mc_ok_time;
                    }
                    break;
                case 3:
                    {
                        if (m_step > 0)
                        {
                            // Both countdowns are cleared so that neither can call talk_finish
                            // again after the guide has finished.
                            m_tick = -1;
                            m_ok_tick = -1;
                            UIHandler.Instance.ShowPage("MainPage");
                            UIHandler.Instance.ShowControl("MenuBarControl", true);
                            UIHandler.Instance.ShowControl("BroadcastControl");
                            NaGuider.get_single().finish();
                            MonoSingle<PlatformMgr.PlatformHandler>.Instance.TapJoy("TAPJOY_ACTION_ID_GIFT");
                        }
                    }
                    break;
            }

            m_step++;
        }
    }
}
