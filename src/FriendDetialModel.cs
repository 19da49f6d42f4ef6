/*
 * Holds what a team detail view displays and fills it from a match bet entry for either the home
 * side or the away side. Only the right button is enabled, and it gets a localized label. The
 * cards list is rebuilt on every sync.
 */
using System.Collections.Generic;
using NetworkFrame;
using UnityEngine;
using GameCore;

public class FriendDetialModel
{
	public string TeamName;
	public string LastLoginTimeMsg;
	public string TeamLevel;
	public string SkillType = string.Empty;
	public string SkillSpriteName = string.Empty;
	public CardsList Cards = new CardsList();
	public string RightBtnMsg;
	public string CenterBtnMsg;
	public string LeftBtnMsg;
	public bool RightBtnEnable;
	public bool CenterBtnEnable;
	public bool LeftBtnEnable;
	public int TeamValue;
	public int LogoID;
	public void SyncFrom(MatchBetItem betInfo, MatchGuessItemController.HomeAway homeAway)
	{
		RightBtnEnable = true;
		CenterBtnEnable = false;
		LeftBtnEnable = false;
		RightBtnMsg = NLocalizer.get_single().get_info(95);
		switch (homeAway)
		{
			case MatchGuessItemController.HomeAway.Home:
				TeamName = betInfo.homeTeamName;
				LastLoginTimeMsg = string.Empty;
				TeamLevel = string.Empty;
				LogoID = betInfo.homeTeamLogo;
				Cards.data = new List<Card>();
				TeamValue = betInfo.homeValue;
				SyncTalentInfo(betInfo.homeTf);
				// betInfo.format holds both line-ups: entries 0 to 4 are the home cards and 5 to 9
				// the away cards, so it needs at least ten entries.
				for (int i = 0; i < 5; i++)
				{
					var card = new Card();
					card.i = betInfo.format[i].i;
					card.lv = betInfo.format[i].lv;
					card.s = betInfo.format[i].s;
					Cards.data.Add(card);
				}

				break;

			case MatchGuessItemController.HomeAway.Away:
				TeamName = betInfo.awayTeamName;
				LastLoginTimeMsg = string.Empty;
				TeamLevel = string.Empty;
				LogoID = betInfo.awayTeamLogo;
				Cards.data = new List<Card>();
				TeamValue = betInfo.awayValue;
				SyncTalentInfo(betInfo.awayTf);
				for (int i = 5; i < 10; i++)
				{
					var card = new Card();
					card.i = betInfo.format[i].i;
					card.lv = betInfo.format[i].lv;
					card.s = betInfo.format[i].s;
					Cards.data.Add(card);
				}
				break;
		}
	}

	/// <summary>
	/// A positive type builds the sprite name by appending the type to "Temp_icon 0", e.g. 3 gives
	/// "Temp_icon 03", and looks up the type's name. Zero or less clears only SkillType and keeps
	/// any earlier sprite name.
	/// </summary>
	private void SyncTalentInfo(int talentType)
	{
		if (talentType > 0)
		{
			SkillSpriteName = "Temp_icon " + "0" + talentType;
			SkillType = GameCore.NewStaticData.Instance.Talent_type[talentType].n;
		}
		else
		{
			SkillType = string.Empty;
		}


	}
}
