/*
 * Tutorial guide unlocked at the level of feature 14, started from update once the bank level is
 * reached and no replay is running. Each talk ends in talk_finish, which acts on the current
 * m_step and then increments it. Step 1 masks the manage button. The manage-page talk at step 2 is
 * followed by a save. The team-skill set and choose talks then advance steps 3 and 4, each masking
 * its own screen region. TEAM_SKILL_CHOOSE forces step 5, so its closing talk clears the mask and
 * arrow and finishes the guide.
 */
using System.Collections.Generic;
using GameCore;
using UnityEngine;
namespace meltania
{
	public class NgTeamSkill : NaGuide
	{
		public NgTeamSkill()
		{
			m_level = NewStaticData.Instance.FeatureList.GetElement(14).lv;
		}
		public override void update() { start(); }
		public override void start()
		{
			if (m_step == 0 && GameInfo.Bank.lv >= m_level && GameInfo.mReplayInfo == null)
			{
				Dictionary<string, System.Object> dic = new Dictionary<string, System.Object>();
				dic.Add("id", "15");
				// Reports tutorial id "15" when the guide begins.
				Single<TalkingDataMgr>.Instance.EventOnEvent("Tutorial", dic);
				UIManager.UIHandler.Instance.ShowPage("MainPage");
				UIManager.UIHandler.Instance.ShowControl("MenuBarControl", true);
				UIManager.UIHandler.Instance.ShowControl("BroadcastControl");
				// Raised before playing, so the opening talk's talk_finish runs case 1.
				m_step++;
				NaGuider.get_single().get_board().push(NLocalizer.get_single().get_element(9000101).get_info());
				NaGuider.get_single().get_board().play(talk_finish);
			}
		}

		public override void event_del(ClientEventType _type)
		{
			if (m_step > 0)
			{
				switch (_type)
				{
				case ClientEventType.ENTER_MAIN_PAGE_SLIDER_THREE:
					UIManager.UIHandler.Instance.GetPage("MainPage").GetComponent<MainPageController>().EnableSlide(false);
					NaGuider.get_single().get_masker().mask(NaGuideSnippet.Instance.TeamSkillButton.masker);
					NaGuider.get_single().get_arrower().show(NaGuideSnippet.Instance.TeamSkillButton.arrow);
					break;
				case ClientEventType.ENTER_MANAGE_PAGE:
					NaGuider.get_single().get_arrower().close();
					break;
				case ClientEventType.ENTER_MANAGE_PAGE_OK:
					// The guard limits the manage-page talk and the save to step 2, so entering
					// that page again later does not replay them.
					if (m_step == 2)
					{
						NaGuider.get_single().get_board().push(NLocalizer.get_single().get_element(744).get_info());
						NaGuider.get_single().get_board().push(NLocalizer.get_single().get_element(747).get_info());
						NaGuider.get_single().get_board().push(NLocalizer.get_single().get_element(748).get_info());
						NaGuider.get_single().get_board().play(talk_finish);
						save();
					}
					break;
				case ClientEventType.ENTER_TEAM_SKILL_SET:
					NaGuider.get_single().get_arrower().close();
					break;
				case ClientEventType.ENTER_TEAM_SKILL_SET_OK:
					NaGuider.get_single().get_board().push(NLocalizer.get_single().get_element(749).get_info());
					NaGuider.get_single().get_board().play(talk_finish);
					break;
				case ClientEventType.ENTER_TEAM_SKILL_CHOOSE:
					NaGuider.get_single().get_board().push(NLocalizer.get_single().get_element(750).get_info());
					NaGuider.get_single().get_board().play(talk_finish);
					break;
				case ClientEventType.TEAM_SKILL_CHOOSE:
					// Forcing step 5 makes the following talk_finish take the finishing branch,
					// whatever step the player had reached.
					m_step = 5;
					NaGuider.get_single().get_board().push(NLocalizer.get_single().get_element(751).get_info());
					NaGuider.get_single().get_board().play(talk_finish);
					break;
				case ClientEventType.ASSIGN_TEAM_SKILL:
					// Masks the same region as talk_finish case 4, without changing the step.
					NaGuider.get_single().get_masker().mask(new Vector2(-350.0f, -80.0f), new Vector2(150.0f, 160.0f), NaGuideAli.CENTER, false);
					NaGuider.get_single().get_arrower().show(new Vector2(-300.0f, 0.0f), NaGuideArrower.Dir.BOTTOM, NaGuideAli.CENTER);
					break;
				}
			}
		}

		private void talk_finish()
		{
			switch (m_step)
			{
				case 1:
					GameInfo.MainPageGuideIndex = 6;
					NaGuider.get_single().get_masker().mask(NaGuideSnippet.Instance.ManageButton.masker);
					NaGuider.get_single().get_arrower().show(NaGuideSnippet.Instance.ManageButton.arrow);
					break;
				// Cases 2 and 3 mask the same rectangle and arrow; they follow the manage-page
				// talk and the team-skill-set talk.
				case 2:
					NaGuider.get_single().get_masker().mask(new Vector2(350.0f, -250.0f), new Vector2(200.0f, 50.0f), NaGuideAli.CENTER, false);
					NaGuider.get_single().get_arrower().show(new Vector2(350.0f, -180.0f), NaGuideArrower.Dir.BOTTOM, NaGuideAli.CENTER);
					break;
				case 3:
					NaGuider.get_single().get_masker().mask(new Vector2(350.0f, -250.0f), new Vector2(200.0f, 50.0f), NaGuideAli.CENTER, false);
					NaGuider.get_single().get_arrower().show(new Vector2(350.0f, -180.0f), NaGuideArrower.Dir.BOTTOM, NaGuideAli.CENTER);
					break;
				case 4:
					NaGuider.get_single().get_masker().mask(new Vector2(-350.0f, -80.0f), new Vector2(150.0f, 160.0f), NaGuideAli.CENTER, false);
					NaGuider.get_single().get_arrower().show(new Vector2(-300.0f, 0.0f), NaGuideArrower.Dir.BOTTOM, NaGuideAli.CENTER);
					break;
				case 5:
					NaGuider.get_single().get_masker().close();
					NaGuider.get_single().get_arrower().close();
					NaGuider.get_single().finish();
					break;
			}
			// After the finishing case the step becomes 6, and further talks match no case.
			m_step++;
		}
	}
}
