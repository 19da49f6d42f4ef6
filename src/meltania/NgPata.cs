/*
 * Runs the tutorial gated on FeatureList entry 2's level. It guides the player from the main page
 * through the match menu into the pata page, then its award page and tower, and ends when a match
 * starts loading. start sets m_step to 1; each message sequence ends in talk_finish, which places
 * the next mask and arrow for the current m_step and then adds one. m_tick gives a 2-second pause
 * after the award page opens, after which update plays two messages. MATCH_LOADING closes the
 * guide and saves.
 */
using GameCore;
using UnityEngine;
using NetworkFrame;

namespace meltania
{
    public class NgPata : NaGuide
    {
        private const float mc_time = 2.0f;

        /// <summary>
        /// -1 means idle; update counts down only while this is positive.
        /// </summary>
        private float m_tick = -1.0f;

        public NgPata()
        {
            m_level = MyExtensions.GetElement(NewStaticData.Instance.FeatureList, 2).lv;
        }

        public override void start()
        {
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

        public override void update()
        {
            // Repeats start's own gate, so the countdown below runs every frame whether or not
            // start acts.
            if (m_step == 0 && GameInfo.Bank.lv >= m_level && GameInfo.mReplayInfo == null)
            {
                start();
            }

            if (m_tick > 0)
            {
                m_tick -= Time.deltaTime;
                if (m_tick <= 0)
                {
                    m_tick = -1;
                    // When these end, talk_finish takes the case for the current m_step. On the
                    // expected path that is case 4, which masks the region at (218, -270).
                    NaGuider.get_single().get_board().push(NLocalizer.get_single().get_info(693002));
                    NaGuider.get_single().get_board().push(NLocalizer.get_single().get_info(694));
                    NaGuider.get_single().get_board().play(new GuideMsgFinishDel(talk_finish), false);
                }
            }
        }

        public override void event_del(ClientEventType _type)
        {
            // Events are ignored until start has set m_step.
            if (m_step <= 0)
            {
                return;
            }

            switch (_type)
            {
                case ClientEventType.ENTER_MATCH_MENU:
                    NaGuider.get_single().get_board().push(NLocalizer.get_single().get_element(692).get_info());
                    NaGuider.get_single().get_board().play(new GuideMsgFinishDel(talk_finish), false);
                    break;
                case ClientEventType.ENTER_PATA_PAGE:
                    // At step 5, reached after the award page messages, re-entering the page masks
                    // a fixed region instead of replaying the three introduction messages.
                    if (m_step == 5)
                    {
                        NaGuider.get_single().get_masker().mask(new Vector2(-35, -177), new Vector2(201, 82), NaGuideAli.CENTER, false, false);
                        NaGuider.get_single().get_arrower().show(new Vector2(-35, -110), NaGuideArrower.Dir.BOTTOM, NaGuideAli.CENTER);
                    }
                    else
                    {
                        // At any other step the three messages play; on the expected path m_step
                        // is 3, so their end runs case 3.
                        NaGuider.get_single().get_board().push(NLocalizer.get_single().get_info(693));
                        NaGuider.get_single().get_board().push(NLocalizer.get_single().get_info(692001));
                        NaGuider.get_single().get_board().push(NLocalizer.get_single().get_info(693001));
                        NaGuider.get_single().get_board().play(new GuideMsgFinishDel(talk_finish), false);
                    }
                    break;
                case ClientEventType.ENTER_PATA_AWARD_PAGE:
                    // Starts the 2-second wait (the literal equals mc_time) with the masker set by
                    // mask(false, false) and the arrow hidden.
                    m_tick = 2.0f;
                    NaGuider.get_single().get_masker().mask(false, false);
                    NaGuider.get_single().get_arrower().close();
                    break;
                case ClientEventType.ENTER_PATA_TOWER:
                    NaGuider.get_single().get_masker().mask(new Vector2(-33, -225), new Vector2(281, 61), NaGuideAli.CENTER, false, false);
                    NaGuider.get_single().get_arrower().show(new Vector2(-33, -165), NaGuideArrower.Dir.BOTTOM, NaGuideAli.CENTER);
                    break;
                case ClientEventType.MATCH_LOADING:
                    // Loading a match ends the guide at any m_step above zero; finish() is called
                    // before save() here.
                    NaGuider.get_single().get_masker().close();
                    NaGuider.get_single().get_arrower().close();
                    NaGuider.get_single().finish();
                    save();
                    break;
            }
        }

        private void talk_finish()
        {
            // Expected trace: the opening talk runs case 1 (m_step 2), the match menu talk runs
            // case 2 (3), the pata page talk runs case 3 (4), and the timed award messages run
            // case 4 (5). From step 5 on, a talk only increments m_step.
            switch (m_step)
            {
                case 1:
                    NaGuider.get_single().get_masker().mask(new Vector2(50, -146), new Vector2(80, 80), NaGuideAli.RIGHT, false, false);
                    NaGuider.get_single().get_arrower().show(new Vector2(100, -146), NaGuideArrower.Dir.RIGHT, NaGuideAli.RIGHT);
                    break;
                case 2:
                    NaGuider.get_single().get_masker().mask(new Vector2(-313, -21), new Vector2(240, 154), NaGuideAli.CENTER, false, false);
                    NaGuider.get_single().get_arrower().show(new Vector2(-313, 90), NaGuideArrower.Dir.BOTTOM, NaGuideAli.CENTER);
                    break;
                case 3:
                    NaGuider.get_single().get_masker().mask(new Vector2(200, -151), new Vector2(200, 60), NaGuideAli.CENTER, false, false);
                    NaGuider.get_single().get_arrower().show(new Vector2(200, -100), NaGuideArrower.Dir.BOTTOM, NaGuideAli.CENTER);
                    break;
                case 4:
                    NaGuider.get_single().get_masker().mask(new Vector2(218, -270), new Vector2(200, 60), NaGuideAli.CENTER, false, false);
                    NaGuider.get_single().get_arrower().show(new Vector2(218, -210), NaGuideArrower.Dir.BOTTOM, NaGuideAli.CENTER);
                    break;
            }
            m_step++;
        }
    }
}
