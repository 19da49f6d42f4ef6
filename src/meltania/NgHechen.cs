/*
 * Runs a short tutorial gated on FeatureList entry 46's level. It plays an opening message, masks
 * the menu button, places a right-aligned mask once the menu opens, and plays two messages on
 * ENTER_HE_CHENG. save() is called from event_del right after those messages start to play.
 * talk_finish closes the guide itself at step 2 instead of waiting for a save event.
 */
using GameCore;
using UnityEngine;
using NetworkFrame;

namespace meltania
{
    public class NgHechen : NaGuide
    {
        public NgHechen()
        {
            m_level = MyExtensions.GetElement(NewStaticData.Instance.FeatureList, 46).lv;
        }

        public override void start()
        {
            // start acts once, only while m_step is 0, the bank level is at least m_level and no
            // replay is loaded.
            if (m_step == 0 && GameInfo.Bank.lv >= m_level && GameInfo.mReplayInfo == null)
            {
                UIManager.UIHandler.Instance.ShowPage("MainPage");
                UIManager.UIHandler.Instance.ShowControl("MenuBarControl", true);
                UIManager.UIHandler.Instance.ShowControl("BroadcastControl");
                
                m_step++;
                NaGuider.get_single().get_board().push(NLocalizer.get_single().get_element(53254).get_info());
                NaGuider.get_single().get_board().play(new GuideMsgFinishDel(talk_finish), false);
            }
        }

        public override void update()
        {
            start();
        }

        public override void event_del(ClientEventType _type)
        {
            if (m_step > 0)
            {
                switch (_type)
                {
                    case ClientEventType.OPEN_MENU:
                        // The region is right-aligned; the arrow sits 50 units above the mask
                        // centre (-190 against -240) and points down at it.
                        NaGuider.get_single().get_masker().mask(new Vector2(248, -240), new Vector2(70, 70), NaGuideAli.RIGHT, false, false);
                        NaGuider.get_single().get_arrower().show(new Vector2(248, -190), NaGuideArrower.Dir.BOTTOM, NaGuideAli.RIGHT);
                        break;
                    case ClientEventType.ENTER_HE_CHENG:
                        NaGuider.get_single().get_board().push(NLocalizer.get_single().get_element(53255).get_info());
                        NaGuider.get_single().get_board().push(NLocalizer.get_single().get_element(53256).get_info());
                        NaGuider.get_single().get_board().play(new GuideMsgFinishDel(talk_finish), false);
                        // save() runs as the HE_CHENG page is entered, not when its messages end.
                        save();
                        break;
                }
            }
        }

        private void talk_finish()
        {
            // Trace: the opening talk ends at step 1, which masks the menu button and leaves
            // m_step at 2. The HE_CHENG talk ends at step 2, which closes the mask and arrow and
            // finishes, leaving m_step at 3.
            switch (m_step)
            {
                case 1:
                    NaGuider.get_single().get_masker().mask(NaGuideSnippet.Instance.MenuButton.masker);
                    NaGuider.get_single().get_arrower().show(NaGuideSnippet.Instance.MenuButton.arrow);
                    break;
                case 2:
					NaGuider.get_single().get_masker().close();
					NaGuider.get_single().get_arrower().close();
					NaGuider.get_single().finish();

                    break;
            }
            m_step++;
        }
    }
}
