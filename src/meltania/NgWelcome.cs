/*
 * Handles the team-creation welcome. start and update do nothing and there is no level gate, so
 * all work comes from client events. Entering team creation and creating a team each play a
 * message whose end runs talk_finish. Reaching the main page, finishing creation, or entering the
 * legend or picker screens saves and ends the guide. m_state records whether the first talk has
 * ended.
 */
using System;
using System.Collections.Generic;
using GameCore;

namespace meltania
{
    public class NgWelcome : NaGuide
	{
        private enum STATE
        {
            TALK = 0,
            CREATE_TEAM,
        }

        /// <summary>
        /// Starts at TALK, the enum's zero value, because the constructor leaves it unset.
        /// </summary>
        private STATE m_state;

        public NgWelcome()
        {
        }

        public override void start()
        {
        }

        public override void update()
        {
        }

        public override void event_del(ClientEventType _type)
        {
            // There is no m_step guard here, so these events act whenever this guide receives
            // them.
            switch (_type)
            {
                case ClientEventType.ENTER_CREATE_TEAM:

                    NaGuider.get_single().get_board().push(NLocalizer.get_single().get_element(589).get_info());
                    NaGuider.get_single().get_board().play(new GuideMsgFinishDel(talk_finish), false);
                    break;
                case ClientEventType.CREATE_TEAM:
                    Dictionary<string, object> tParameter = new Dictionary<string, object>();
                    tParameter.Add("id", "0");
                    Single<TalkingDataMgr>.Instance.EventOnEvent("Tutorial", tParameter);
                    // The guide table fades before the second message is pushed.
                    NaGuider.get_single().get_table().fade(true);
                    NaGuider.get_single().get_board().push(NLocalizer.get_single().get_element(590).get_info());
                    NaGuider.get_single().get_board().play(new GuideMsgFinishDel(talk_finish), false);
                    break;
                case ClientEventType.ENTER_MAIN_PAGE:
                case ClientEventType.CREATE_TEAM_FINISH:
                    save();
                    NaGuider.get_single().finish();
                    break;
                case ClientEventType.ENTER_LEGEND:
                case ClientEventType.ENTER_PICKER:
                    // MainPage is shown first, then the same save() and finish() pair used for
                    // ENTER_MAIN_PAGE.
                    UIManager.UIHandler.Instance.ShowPage("MainPage");
                    save();
                    NaGuider.get_single().finish();
                    break;
            }
        }

        private void talk_finish()
        {
            // Both states close the masker; only the first talk's end moves m_state from TALK to
            // CREATE_TEAM, where it then stays.
            switch (m_state)
            {
                case STATE.TALK:
                    NaGuider.get_single().get_masker().close();
                    m_state = STATE.CREATE_TEAM;
                    break;
                case STATE.CREATE_TEAM:
                    NaGuider.get_single().get_masker().close();
                    break;
            }
        }
	}
}
