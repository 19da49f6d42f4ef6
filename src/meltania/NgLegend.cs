/*
 * Drives the first legend-match tutorial. start() fetches chapter info (request 10500) and, in the
 * callback, requests a challenge for the first section of the first chapter (request 10505). The
 * reply is then entered as a normal match. During the match, event_del() and four timers in
 * update() hand control between steps 4 to 9. Each step unlocks the speed or skip control and
 * points at it in turn; after the result screen, LEAVE_RESULT logs tutorial id 2 and ends the
 * guide. Steps 0 to 3 are handled for the legend menu and chapter screens when m_step holds those
 * values.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using NetworkFrame;
using GameCore;
using UIManager;

namespace meltania
{
    public class NgLegend : NaGuide
    {
        /// <summary>
        /// Wait at step 5 before message 3000066 is shown.
        /// </summary>
        const float mc_time = 6;
        /// <summary>
        /// Wait at step 8 on the result screen before the result button is highlighted.
        /// </summary>
        const float mc_show_time = 3;
        /// <summary>
        /// Delay after the player uses match speed before the skip step (step 6) runs.
        /// </summary>
        const float mc_speed_time = 2;
        /// <summary>
        /// Delay after MATCH_BEGIN before message 596 is shown.
        /// </summary>
        const float mc_match_begin_time = 2;

        bool m_begin = false;
        /// <summary>
        /// Shared by steps 5 and 8; update() only counts it down while m_step is 5 or 8, so each
        /// step consumes it only in its own phase.
        /// </summary>
        float m_tick = -1;
        float m_match_begin_tick = -1;
        float m_speed_tick = -1;
        static UIManager.PageCallback ase;

        public NgLegend()
        {
        }

        /// <summary>
        /// Runs once: sends request 10500 with the user id and locks input with WaitFlower while
        /// waiting for the reply.
        /// </summary>
        public override void start()
        {
            if (!m_begin)
            {
                var args = new NetworkArgument();
                args.AddParam("uid", GameInfo.mUserID.ToString());
                NetworkHandler.Instance.Request(10500, args, GetInfoCallback, GetInfoErrorCallback);
                WaitFlower.get_single().begin_lock();
                m_begin = true;
            }
        }

        /// <summary>
        /// On success, stores the chapter info if the reply is a LegendChapter, raises
        /// ENTER_LEGEND_LEVEL, forces m_step to 4 and then requests the challenge.
        /// </summary>
        void GetInfoCallback(uint msgId, object msg)
        {
            var mlc = msg as LegendChapter;
            if (mlc != null)
            {
                GameInfo.ChaperInfo = mlc;
            }

            ClientEventSys.get_single().send_event(ClientEventType.ENTER_LEGEND_LEVEL);

            m_step= 4;
            // Uses chapter 40000 if the static list has it, otherwise 40001.
            int first_zj = 40000;
            if (!NewStaticData.Instance.ZhangjieList.ContainsKey(40000))
            {
                first_zj++;
            }
            GameInfo.CurLegendInfo = NewStaticData.Instance.ZhangjieList[first_zj];
            // The chapter id is rebuilt as 40000 plus _id modulo 10000; for example, _id 40001
            // gives 1 + 40000 = 40001. The challenge uses element 0 of that chapter's section
            // list.
            GameInfo.curChapterId = GameInfo.CurLegendInfo._id % 10000 + 40000;
            Section s= NewStaticData.Instance.GuanqiaList.GetElement(GameInfo.curChapterId)[0];

            // Reward tracking is reset before the match, so that exp and currency start at zero
            // from the current exp offset at level 1.
            GameInfo.mRewardInfo.ex = 0;
            GameInfo.mRewardInfo.yb = 0;
            GameInfo.mRewardInfo.ex_begin_offset = GameInfo.get_exp_offset();
            GameInfo.mRewardInfo.begin_lv = 1;

            if (TopTitleController.Instance != null)
            {
                TopTitleController.Instance.LockTopTitle(true);
            }

            var args = new NetworkArgument();
            args.AddParam("uid", GameInfo.mUserID.ToString());
            args.AddParam("gkid", s._id.ToString());
            args.AddParam("zjid", s.z.ToString());
            // The challenge request carries the section id as gkid and its z value as zjid.
            NetworkHandler.Instance.Request(10505, args, ChallengeCallback, ChallengeErrorCallback);
        }

        void GetInfoErrorCallback(uint msgId, object err)
        {
            UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, string.Empty,
                                    (err as ErrMessage).msg);
        }

        /// <summary>
        /// Rebuilds the same first section from curChapterId and starts the match from the replay
        /// info as a NORMAL field.
        /// </summary>
        void ChallengeCallback(uint msgId, object msg)
        {
            MsgPveReplayInfo mpri = (MsgPveReplayInfo)msg;
            Section s= NewStaticData.Instance.GuanqiaList.GetElement(GameInfo.curChapterId)[0];

            EnterChallenge et = new EnterChallenge(mpri, s, null, FIELD_TYPE.NORMAL);

            et.Do();
        }

        /// <summary>
        /// Shows the server message and unlocks the top title again, undoing the lock set before
        /// the challenge request.
        /// </summary>
        void ChallengeErrorCallback(uint msgId, object err)
        {
            UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, string.Empty
                                                                                             , (err as ErrMessage).msg);
            if (TopTitleController.Instance != null)
            {
                TopTitleController.Instance.LockTopTitle(false);
            }
        }

        /// <summary>
        /// Each timer resets itself to -1 before acting, so each fires once. The speed tick runs
        /// step 6, the match-begin tick shows message 596, and the step-5 tick shows message
        /// 3000066 and restores the match UI. The step-8 tick highlights the result button.
        /// </summary>
        public override void update()
        {
            start();

            if (m_speed_tick > 0)
            {
                m_speed_tick -= Time.deltaTime;
                if (m_speed_tick <= 0)
                {
                    m_speed_tick = -1;
                    talk_finish();
                }
            }

            if (m_match_begin_tick > 0)
            {
                m_match_begin_tick -= Time.deltaTime;
                if (m_match_begin_tick <= 0)
                {
                    m_match_begin_tick = -1;
                    NaGuider.get_single().get_board().push(NLocalizer.get_single().get_element(596).get_info());
                    NaGuider.get_single().get_board().play(talk_finish);
                }
            }

            if (m_step == 5 && m_tick > 0)
            {
                m_tick -= Time.deltaTime;
                if (m_tick <= 0)
                {
                    m_tick =  -1;
                    NaGuider.get_single().get_board().push(NLocalizer.get_single().get_info(3000066));
                    NaGuider.get_single().get_board().play(talk_finish);
                    MatchMain.get_single().set_ui_show(true);
                    MatchMain.get_single().set_hide_switch(false);
                }
            }

            if (m_step == 8 && m_tick > 0)
            {
                m_tick -= Time.deltaTime;
                if (m_tick <= 0)
                {
                    m_tick = -1;
                    talk_finish();
                }
            }
        }

        public override void event_del(ClientEventType _type)
        {
            switch (_type)
            {
                case ClientEventType.ENTER_LEGEND:
                    {
                        if (m_step == 1)
                        {
                            NaGuider.get_single().get_board().push(NLocalizer.get_single().get_element(593).get_info());
                            // This play call passes an extra true argument; the callback is
                            // talk_finish, which at step 1 highlights the 380x250 area.
                            NaGuider.get_single().get_board().play(talk_finish, true);
                        }
                    }
                    break;
                case ClientEventType.ENTER_LEGEND_CHAPTER_B:
                    {
                        NaGuider.get_single().get_arrower().close();
                        NaGuider.get_single().get_masker().mask(false);
                    }
                    break;
                case ClientEventType.ENTER_LEGEND_CHAPTER:
                    {
                        // A player who has already cleared a chapter is sent back to MainPage, and
                        // the guide ends in the page-shown callback.
                        if (GameInfo.mClearedChaNum >= 1)
                        {
                            UIHandler.Instance.ShowControl("BroadcastControl");
                            UIHandler.Instance.ShowPage("MainPage", (a) =>
                            {
                                NaGuider.get_single().get_arrower().close();
                                NaGuider.get_single().finish();
                            });
                        }
                        else if (m_step == 2)
                        {
                            NaGuider.get_single().get_board().push(NLocalizer.get_single().get_element(594).get_info());
                            NaGuider.get_single().get_board().play(talk_finish);
                        }
                    }
                    break;
                case ClientEventType.OPEN_LEGEND_DETAIL:
                    {
                        if (m_step == 3)
                        {
                            NaGuider.get_single().get_board().push(NLocalizer.get_single().get_element(595).get_info());
                            NaGuider.get_single().get_board().play(talk_finish);
                        }
                    }
                    break;
                case ClientEventType.ENTER_LEGEND_LEVEL:
                    {
                        if (m_step == 4)
                        {
                            NaGuider.get_single().get_masker().mask(new Vector2(-60, -240), new Vector2(800, 150), NaGuideAli.CENTER);
                            NaGuider.get_single().get_arrower().close();
                        }
                    }
                    break;
                case ClientEventType.MATCH_LOADING:
                    {
                        MonoSingle<PlatformMgr.PlatformHandler>.Instance.TapJoy("TAPJOY_ACTION_ID_LEGEND");
                        save();
                    }
                    break;
                case ClientEventType.MATCH_BEGIN:
                    {
                        MatchMain.get_single().set_hide_switch(false);
                        MatchMain.get_single().set_guide_speed_limit(true);
                        MatchMain.get_single().set_guide_skip_limit(true);
                            m_match_begin_tick = mc_match_begin_time;
                    }
                    break;
                case ClientEventType.MATCH_SPEED:
                    {
                        // Logs tutorial id 1 and waits 2 seconds before talk_finish moves on to
                        // the skip control.
                        if (m_step == 6)
                        {
                            Dictionary<string, object> paramsDic = new Dictionary<string, object>();
                            paramsDic.Add("id", "1");
                            Single<TalkingDataMgr>.Instance.EventOnEvent("Tutorial", paramsDic);
                            m_speed_tick = mc_speed_time;
                            NaGuider.get_single().get_arrower().close();
                        }
                    }
                    break;
                case ClientEventType.MATCH_OVER:
                    {
                        // Jumps to step 7 whatever step was current and stops any running m_tick,
                        // so a pending step-5 or step-8 countdown cannot fire after the match.
                        m_step = 7;
                            m_tick = -1;
                    }
                    break;
                case ClientEventType.ENTER_RESULT:
                    {
                        // With m_step at 7, this removes the mask and starts the 3-second
                        // countdown; the step-8 branch in update() then highlights the result
                        // button.
                        talk_finish();
                    }
                    break;
                case ClientEventType.LEAVE_RESULT:
                    {
                        Dictionary<string, object> paramsDic = new Dictionary<string, object>();
                        paramsDic.Add("id", "2");
                        Single<TalkingDataMgr>.Instance.EventOnEvent("Tutorial", paramsDic);
                        NaGuider.get_single().get_arrower().close();
                        NaGuider.get_single().finish();
                    }
                    break;
            }
        }

        /// <summary>
        /// Performs the current step and then increments m_step. Steps 4 to 8 form the in-match
        /// chain: step 4 arms the 6 s wait, step 5 unlocks speed and points at it, and step 6
        /// unlocks skip. Step 7 clears the overlays for the result screen, and step 8 highlights
        /// the result button.
        /// </summary>
        void talk_finish()
        {
            switch (m_step)
            {
                case 0:
                    {
                        NaGuider.get_single().get_masker().mask(NaGuideSnippet.Instance.LegendMatch.masker);
                        NaGuider.get_single().get_arrower().show(NaGuideSnippet.Instance.LegendMatch.arrow);
                    }
                    break;
                case 1:
                    {
                        NaGuider.get_single().get_masker().mask(new Vector2(-60, -7), new Vector2(380, 250), NaGuideAli.CENTER, true);
                        NaGuider.get_single().get_arrower().show(new Vector2(-40, 120), NaGuideArrower.Dir.BOTTOM, NaGuideAli.CENTER);
                    }
                    break;
                case 2:
                    {
                        NaGuider.get_single().get_masker().mask(new Vector2(21, 82), new Vector2(350, 80), NaGuideAli.CENTER);
                        NaGuider.get_single().get_arrower().show(new Vector2(21, 145), NaGuideArrower.Dir.BOTTOM, NaGuideAli.CENTER);
                    }
                    break;
                case 3:
                    {
                        NaGuider.get_single().get_masker().mask(new Vector2(260, 80), new Vector2(120, 80), NaGuideAli.CENTER);
                        NaGuider.get_single().get_arrower().show(new Vector2(260, 140), NaGuideArrower.Dir.BOTTOM, NaGuideAli.CENTER);
                    }
                    break;
                case 4:
                    {
                        NaGuider.get_single().get_masker().close();
                        m_tick = mc_time;
                    }
                    break;
                case 5:
                    {
                        NaGuider.get_single().get_masker().close();
                        MatchMain.get_single().set_guide_speed_limit(false);
                        // Arrow positions for steps 5 and 6 are measured from the bottom-left
                        // corner (LEFT_DOWN) rather than the centre.
                        NaGuider.get_single().get_arrower().show(new Vector2(250, 100), NaGuideArrower.Dir.BOTTOM, NaGuideAli.LEFT_DOWN);
                    }
                    break;
                case 6:
                    {
                        NaGuider.get_single().get_masker().close();
                        MatchMain.get_single().set_guide_skip_limit(false);
                        NaGuider.get_single().get_arrower().show(new Vector2(110, 100), NaGuideArrower.Dir.BOTTOM, NaGuideAli.LEFT_DOWN);
                    }
                    break;
                case 7:
                    {
                        NaGuider.get_single().get_masker().mask(false);
                        NaGuider.get_single().get_arrower().close();
                        m_tick = mc_show_time;
                    }
                    break;
                case 8:
                    {
                        NaGuider.get_single().get_masker().mask(new Vector2(315, -250), new Vector2(150, 60), NaGuideAli.CENTER);
                        NaGuider.get_single().get_arrower().show(new Vector2(323, -200), NaGuideArrower.Dir.BOTTOM, NaGuideAli.CENTER);
                    }
                    break;
            }

            m_step++;
        }
    }
}
