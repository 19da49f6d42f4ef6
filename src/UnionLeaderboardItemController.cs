/*
 * A leaderboard row for one union. SetInfo fills the same level, name, leader, value and member
 * labels as the join row. It also shows a rank and medal taken from the list index, and a green
 * highlight when the union is the player's own. There are no buttons or network calls.
 */
using System;
using UnityEngine;
using GameCore;
using UIManager;
using ResourceLoad;
using NetworkFrame;

public class UnionLeaderboardItemController : MonoBehaviour
{
	public UnionFlag Flag;
	public UILabel LevelLabel;
	public UILabel UnionNameLabel;
	public UILabel UnionLeaderLabel;
	public UILabel UnionValueLabel;
	public UILabel UnionMemberNumLabel;
	public UISprite UnionMedalSprite;
	public UILabel UnionRankLabel;

	public GameObject BlueGo;
	public GameObject GreenGo;

	private MsgUnion mInfo;
	private int mIndex = 0;

	public void SetInfo(MsgUnion _info, int _index)
	{
		// Stays false when the player has no union, because union_info is null then.
		bool isMe = false;
		mInfo = _info;
		mIndex = _index;
		Flag.SetFlagID(mInfo.u.i);
		LevelLabel.text = string.Format(NLocalizer.get_single().get_info(35), mInfo.u.lv);
		UnionNameLabel.text = mInfo.u.n;
		UnionLeaderLabel.text = string.Format(NLocalizer.get_single().get_info(9010128), mInfo.ln);
		UnionValueLabel.text = string.Format(NLocalizer.get_single().get_info(9010118), mInfo.u.v);
        int num = mInfo.u.mc;
		int numMax = GameCore.NewStaticData.Instance.UnionLevel.data[mInfo.u.lv].member;
		if(num < numMax)
			UnionMemberNumLabel.text = string.Format(NLocalizer.get_single().get_info(9010119), num, numMax);
		else
			UnionMemberNumLabel.text = string.Format(NLocalizer.get_single().get_info(9010120), num, numMax);

		// The index is zero-based and the rank shown is one-based, so index 0 shows "1".
		UnionRankLabel.text = (mIndex + 1).ToString();

		// Indexes 0, 1 and 2 get three distinct badge sprites, and every later index shares one
		// sprite.
		switch (mIndex)
		{
			case 0:
				UnionMedalSprite.spriteName = "Ladder_icon_badge_gold";
				break;
			case 1:
				UnionMedalSprite.spriteName = "Ladder_icon_badge_silver";
				break;
			case 2:
				UnionMedalSprite.spriteName = "Ladder_icon_badge_bronze";
				break;
			default:
				UnionMedalSprite.spriteName = "Ladder_icon_four";
				break;
		}

		// Matches the player's union by name, not by id. The null check comes first so a player
		// with no union skips the comparison.
		if(UnionInfo.union_info != null && mInfo.u.n.Equals(UnionInfo.union_info.u.n))
		{
			isMe = true;
		}
		// Exactly one of the two backgrounds is active.
		BlueGo.SetActive(!isMe);
		GreenGo.SetActive(isMe);
	}
}
