/*
 * Tutorial guide unlocked at the level of feature 11, started once from update when the bank level
 * is reached and no replay is running. start checks the player's cards: if any is above level 1,
 * the full walk-through runs from step 1; otherwise step jumps to 7, and one talk ends the guide.
 * Later UI events push talks, and each talk_finish masks the next control and advances m_step.
 * Entering the wash page swaps in a caption-texture sequence, and its completion handler
 * new_finish saves progress and finishes the guide.
 */
using GameCore;
using NetworkFrame;
using System.Collections.Generic;
using UnityEngine;
namespace meltania
{
	public class NgWash : NaGuide
	{
		public NgWash()
		{
			m_level = NewStaticData.Instance.FeatureList.GetElement(11).lv;
		}
		public override void start()
		{
			if (m_step == 0 && GameInfo.Bank.lv >= m_level && GameInfo.mReplayInfo == null)
			{
				Dictionary<string, System.Object> dic = new Dictionary<string, System.Object>();
				dic.Add("id", "17");
				// Reports tutorial id "17" when the guide begins.
				Single<TalkingDataMgr>.Instance.EventOnEvent("Tutorial", dic);
				UIManager.UIHandler.Instance.ShowPage("MainPage");
				UIManager.UIHandler.Instance.ShowControl("MenuBarControl", true);
				UIManager.UIHandler.Instance.ShowControl("BroadcastControl");
				bool isLvHight = false;
				// Stops at the first card above level 1; an empty card list counts as no such
				// card.
				foreach (Card elment in GameInfo.Cards)
				{
					if (elment.lv > 1)
					{
						isLvHight = true;
						break;
					}
				}
				if (isLvHight == true)
				{
					m_step++;
					NaGuider.get_single().get_board().push(NLocalizer.get_single().get_element(9000103).get_info());
					NaGuider.get_single().get_board().play(talk_finish);

				}
				else
				{
					// With step 7, the single talk's talk_finish takes the finishing branch
					// straight away.
					m_step = 7;
					NaGuider.get_single().get_board().push(NLocalizer.get_single().get_info(727));
					NaGuider.get_single().get_board().play(talk_finish);
				}
			}
		}
		public override void update()
		{
			if (m_step == 0 && GameInfo.Bank.lv >= m_level && GameInfo.mReplayInfo == null)
			{
				start();
			}
		}

		public override void event_del(ClientEventType _type)
		{
			if (m_step > 0)
			{
				switch (_type)
				{
				case ClientEventType.ENTER_MAIN_PAGE_SLIDER_TWO:
					UIManager.UIHandler.Instance.GetPage("MainPage").GetComponent<MainPageController>().EnableSlide(false);
					NaGuider.get_single().get_masker().mask(NaGuideSnippet.Instance.DevelopButton.masker);
					NaGuider.get_single().get_arrower().show(NaGuideSnippet.Instance.DevelopButton.arrow);
					break;
				case ClientEventType.OPEN_MENU:
					NaGuider.get_single().get_masker().mask(NaGuideSnippet.Instance.GrowthButton.masker);
					NaGuider.get_single().get_arrower().show(NaGuideSnippet.Instance.GrowthButton.arrow);
					break;
				case ClientEventType.ENTER_TRAIN:
					NaGuider.get_single().get_board().push(NLocalizer.get_single().get_info(721));
					NaGuider.get_single().get_board().play(talk_finish);
					break;
				case ClientEventType.ENTER_WASH:
					NaGuider.get_single().get_masker().close();
					NaGuider.get_single().get_arrower().close();
					// After the pointer is cleared, mask_all covers the whole screen while the
					// caption texture plays.
					NaGuider.get_single().get_masker().mask_all();
					new_start();
					break;
				case ClientEventType.ENTER_WASH_CHOOSE:
					NaGuider.get_single().get_board().push(NLocalizer.get_single().get_info(723));
					NaGuider.get_single().get_board().play(talk_finish);
					break;
				case ClientEventType.WASH_CARD:
					NaGuider.get_single().get_board().push(NLocalizer.get_single().get_info(726));
					NaGuider.get_single().get_board().play(talk_finish);
					// Progress is saved at the moment a card is washed.
					save();
					break;
				case ClientEventType.SAVE_WASH_RESULT:
					NaGuider.get_single().get_board().push(NLocalizer.get_single().get_info(727));
					NaGuider.get_single().get_board().play(talk_finish);
					break;
				}
			}
		}

		private void talk_finish()
		{
			switch (m_step)
			{
				case 1:
					// Each case from 2 to 6 masks one control and points the arrow at it, for the
					// talk that brought the guide to that step.
					GameInfo.MainPageGuideIndex = 3;
					NaGuider.get_single().get_masker().mask(NaGuideSnippet.Instance.GrowthButton.masker);
					NaGuider.get_single().get_arrower().show(NaGuideSnippet.Instance.GrowthButton.arrow);
					break;
				case 2:
					NaGuider.get_single().get_masker().mask(new Vector2(-104.0f, 277.0f), new Vector2(135.0f, 50.0f), NaGuideAli.CENTER, false);
					NaGuider.get_single().get_arrower().show(new Vector2(-104.0f, 230.0f), NaGuideArrower.Dir.TOP, NaGuideAli.CENTER);
					break;
				case 3:
					NaGuider.get_single().get_masker().mask(new Vector2(-310.0f, 150.0f), new Vector2(150.0f, 150.0f), NaGuideAli.CENTER, false);
					NaGuider.get_single().get_arrower().show(new Vector2(-185.0f, 150.0f), NaGuideArrower.Dir.LEFT, NaGuideAli.CENTER);
					break;
				case 4:
					NaGuider.get_single().get_masker().mask(new Vector2(10.0f, 185.0f), new Vector2(620.0f, 90.0f), NaGuideAli.CENTER, false);
					NaGuider.get_single().get_arrower().show(new Vector2(-50.0f, 260.0f), NaGuideArrower.Dir.BOTTOM, NaGuideAli.CENTER);
					break;
				case 5:
					NaGuider.get_single().get_masker().mask(new Vector2(-215.0f, -45.0f), new Vector2(280.0f, 100.0f), NaGuideAli.CENTER, false);
					NaGuider.get_single().get_arrower().show(new Vector2(-215.0f, 25.0f), NaGuideArrower.Dir.BOTTOM, NaGuideAli.CENTER);
					break;
				case 6:
					NaGuider.get_single().get_masker().mask(new Vector2(214.0f, -270.0f), new Vector2(150.0f, 80.0f), NaGuideAli.CENTER, false);
					NaGuider.get_single().get_arrower().show(new Vector2(214.0f, -210.0f), NaGuideArrower.Dir.BOTTOM, NaGuideAli.CENTER);
					break;
				// The finishing case is reached from the low-level skip, from new_finish, or from
				// a talk at step 7; the step then becomes 8, and any later talk matches no case.
				case 7:
					NaGuider.get_single().get_masker().close();
					NaGuider.get_single().get_arrower().close();
					NaGuider.get_single().finish();
					break;
			}
			m_step++;
		}

		private void new_start()
		{
			// The texture helper is initialised before the caption is queued, and new_finish runs
			// when playback ends.
			NaGuideTexture.get_single().InitRes();
			NaGuideTexture.get_single().Push("Caption_03Development");
			NaGuideTexture.get_single().Play(new_finish);
		}
		private void new_finish()
		{
			// Forcing step 7 makes the talk_finish call below close the mask and arrow and finish
			// the guide right after the save request.
			m_step = 7;
			save();
			talk_finish();
		}

	}
}
