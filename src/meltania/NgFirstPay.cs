/*
 * Runs as an optional guide after the main tutorial. On a league loss, it records itself as done
 * for a player who has already paid; otherwise it walks the player through two talks, a
 * highlighted button and a delayed page jump, and saves itself once the first-pay task is entered.
 * m_step moves from 0 to 3 through talk_finish and event_del, and skipping is disabled from the
 * first talk until the second talk ends.
 */
using UnityEngine;
using GameCore;

namespace meltania {
public class NgFirstPay : NaGuide {

    private const float mc_time = 0.5f;

    /// <summary>
    /// Negative means idle; talk_finish sets it to mc_time, and update counts it down and fires the
    /// jump once.
    /// </summary>
    private float m_tick = -1.0f;



    public override void start() {
    }

    public override void update() {
        if (m_tick > 0.0f) {
            m_tick -= Time.deltaTime;

            if (m_tick <= 0.0f) {
                m_tick = -1.0f;
                // 跳到世界赛界面
                PageMgr.FastGoTo(1011, 13.ToString());
            }
        }
    }

    // 客户端事件监听
    public override void event_del( ClientEventType _type ) {
        switch(_type) {
            case ClientEventType.LEAGUE_FAIL: { // 比赛失败
                    // Acts only once the guider's step count has reached the number of main steps.
                    if (m_step == 0 && NaGuider.get_single().get_steps() >= NaGuider.get_single().get_main_steps()) {
                        if (GameInfo.FirstPayed) {
                            NaGuider.get_single().save_option(m_index);
                        } else {
                            NaGuider.get_single().set_can_skip(false);

                            NaGuider.get_single().get_board().push(NLocalizer.get_single().get_element(53203).get_info());
                            NaGuider.get_single().get_board().play(new GuideMsgFinishDel(this.talk_finish), false);
                        }
                    }
                    break;
                }
            case ClientEventType.LEAVE_RESULT: { // 离开比赛结果界面
                    if (m_step == 1) {

                        NaGuider.get_single().get_board().push(NLocalizer.get_single().get_element(53204).get_info());
                        NaGuider.get_single().get_board().play(new GuideMsgFinishDel(this.talk_finish), false);
                    }
                    break;
                }
            case ClientEventType.ENTER_FIRST_PAY_TASK: { // 进入顶部导航
                    if (m_step == 2) {

                        NaGuider.get_single().save_option(m_index);

                        // Moves past every handled step, so later events are ignored.
                        m_step++;
                    }
                    break;
                }
        }

    }

    private void talk_finish() {
        switch(m_step) {
            case 0: // 世界赛按钮
                    NaGuider.get_single().get_masker().mask(new Vector2(315, -250), new Vector2(150, 60), NaGuideAli.CENTER, false, false);
                    NaGuider.get_single().get_arrower().show(new Vector2(323, -200), NaGuideArrower.Dir.BOTTOM, NaGuideAli.CENTER);
                break;
            case 1: {// 跳到世界赛界面
                    // Starts the half-second countdown that update turns into the page jump.
                    m_tick = mc_time;
                    NaGuider.get_single().get_masker().close();
                    NaGuider.get_single().set_can_skip(true);
                }
                break;
        }

        m_step++;
    }

    

}

}
