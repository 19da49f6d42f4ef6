/*
 * Tutorial guide unlocked at the level of feature 15. update keeps calling start, which begins the
 * guide once: at step 0, when the bank level has been reached, and not during a replay. After the
 * first talk, talk_finish at step 1 masks the manage button. ENTER_MANAGE_PAGE_OK plays three more
 * lines, and talk_finish at step 2 saves. The GUIDE_SAVE_FINISH event raised by a successful save
 * then clears the mask and arrow and finishes the guide.
 */
using System.Collections.Generic;
using GameCore;

namespace meltania
{
	public class NgTalent : NaGuide
	{
		public NgTalent()
		{
			m_level = NewStaticData.Instance.FeatureList.GetElement(15).lv;
		}
		public override void update()	{ start(); }
		public override void start()
		{
			if (m_step == 0 && GameInfo.Bank.lv >= m_level && GameInfo.mReplayInfo == null)
			{
				Dictionary<string, System.Object> dic = new Dictionary<string, System.Object>();
				dic.Add("id", "20");
				// Reports tutorial id "20" to TalkingData when the guide begins.
				Single<TalkingDataMgr>.Instance.EventOnEvent("Tutorial", dic);
				UIManager.UIHandler.Instance.ShowPage("MainPage");
				UIManager.UIHandler.Instance.ShowControl("MenuBarControl", true);
				UIManager.UIHandler.Instance.ShowControl("BroadcastControl");
				UIManager.UIHandler.Instance.DestroyPage("WashPage");
				UIManager.UIHandler.Instance.DestroyPage("PlayerTrainPage");
				UIManager.UIHandler.Instance.DestroyPage("LadderPage");
				// The step is raised before the talk plays, so talk_finish sees step 1.
				m_step++;
				NaGuider.get_single().get_board().push(NLocalizer.get_single().get_element(9000105).get_info());
				NaGuider.get_single().get_board().play(talk_finish);
			}
		}

		public override void event_del(ClientEventType _type)
		{
			// Events that arrive before start has run (step 0) are ignored.
			if (m_step > 0)
			{
				switch (_type)
				{
					case ClientEventType.ENTER_MANAGE_PAGE:
						NaGuider.get_single().get_arrower().close();
						break;
					case ClientEventType.ENTER_MAIN_PAGE_SLIDER_THREE:
						// Page sliding is turned off while the talent button is masked.
						UIManager.UIHandler.Instance.GetPage("MainPage").GetComponent<MainPageController>().EnableSlide(false);
						NaGuider.get_single().get_masker().mask(NaGuideSnippet.Instance.TalentButton.masker);
						NaGuider.get_single().get_arrower().show(NaGuideSnippet.Instance.TalentButton.arrow);
						break;
					case ClientEventType.ENTER_MANAGE_PAGE_OK:
						NaGuider.get_single().get_board().push(NLocalizer.get_single().get_element(753).get_info());
						NaGuider.get_single().get_board().push(NLocalizer.get_single().get_element(754).get_info());
						NaGuider.get_single().get_board().push(NLocalizer.get_single().get_element(755).get_info());
						NaGuider.get_single().get_board().play(talk_finish);
						break;
					case ClientEventType.GUIDE_SAVE_FINISH:
						NaGuider.get_single().get_masker().close();
						NaGuider.get_single().get_arrower().close();
						NaGuider.get_single().finish();
						break;
				}
			}
		}

		private void talk_finish()
		{
			switch (m_step)
			{
				case 1:
					GameInfo.MainPageGuideIndex = 5;
					NaGuider.get_single().get_masker().mask(NaGuideSnippet.Instance.ManageButton.masker);
					NaGuider.get_single().get_arrower().show(NaGuideSnippet.Instance.ManageButton.arrow);
					break;
				case 2:
					save();
					break;
			}
			// The step rises after every talk, so each later talk hits the next case, and talks
			// past step 2 match no case.
			m_step++;
		}
	}
}
