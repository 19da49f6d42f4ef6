/*
 * Shows a five-slot superstar lineup and drives its server calls. OnEnable shows how many daily
 * plays remain, then requests the team (197005); GetTeamCallback rebuilds the shared superTeam
 * map, keyed by each member's ss_c slot, and calls Init to fill the slots. Clicking the player's
 * own slot cycles that star to the next career in its card list (197002) and moves its map entry.
 * Clicking any other slot requests candidates (197003) and opens PlayerListPage. StartMatch checks
 * a level cap and the daily count before requesting a fight (197011); FightCallback stores the
 * replay and opens MatchReadyPage.
 */
using UnityEngine;
using System.Collections.Generic;
using GameCore;

public class SuperPlayerPage : Page
{
	public List<SuperStarLineupItemController> itemList;
	public UILabel TipLabel;
	/// <summary>
	/// Holds the p._id of the member in the clicked slot, or 0 for an empty slot;
	/// GetTeamMateCallback passes it to PlayerListPage.
	/// </summary>
	private int curIndex;
	// Use this for initialization
	void Start()
	{
	
	}
	
	// Update is called once per frame
	void Update()
	{
	
	}
	
	void OnEnable()
	{
		UIManager.UIHandler.Instance.SwitchBG("lineup_bg", isAnim);
		UIManager.UIHandler.Instance.ShowControl("TopTitleControl", true);
		
		int count = GameCore.NewStaticData.Instance.superStarConfig.daily_play;
		// The integer subtraction runs before the string concatenation, so with daily_play 5 and c
		// 2 the argument is "3/5".
		TipLabel.text = NLocalizer.get_single().get_format_info(9030064, count - Single<SuperStarData>.Instance.SuperStarInfo.c + "/" + count);
		
		NetworkFrame.NetworkArgument argument = new NetworkFrame.NetworkArgument();
		argument.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
		NetworkFrame.NetworkHandler.Instance.Request(197005, argument, GetTeamCallback);
	}
	
	//获取已经出战的队员
	void GetTeamCallback(uint msgId, object msg)
	{
		NetworkFrame.SuperTeam superTeam = msg as NetworkFrame.SuperTeam;
		// Cleared first so that members missing from the new response do not stay in their old
		// slots.
		Single<SuperStarData>.Instance.superTeam.Clear();
		foreach (NetworkFrame.Super st in superTeam.data)
		{
			// A later member with the same ss_c overwrites an earlier one, so each slot holds at
			// most one member.
			Single<SuperStarData>.Instance.superTeam[st.p.ss_c] = st;
		}
		
		Init();
	}
	
	void Init()
	{
		// The loop is fixed at five slots, so itemList needs at least five entries.
		for (int i = 0; i < 5; i++)
		{
			// The player's own star gets mode 0 and other filled slots get mode 1. This branch
			// reads superTeam[i] without the ContainsKey check used in the next branch.
			if (Single<SuperStarData>.Instance.SuperStarInfo.data != null && Single<SuperStarData>.Instance.SuperStarInfo.data.ss_c == i)
			{
				Debug.Log(">>>>>>>>>>>>>>index:" + i);
				itemList[i].SetSuperInfo(Single<SuperStarData>.Instance.superTeam[i], i, gameObject, 0);
			} else if (Single<SuperStarData>.Instance.superTeam.ContainsKey(i))
			{
				itemList[i].SetSuperInfo(Single<SuperStarData>.Instance.superTeam[i], i, gameObject, 1);
			} else
			{
				itemList[i].SetVacant();
			}
			itemList[i].gameObject.SetActive(true);
		}
	}
	
	//开始比赛
	void StartMatch()
	{
		// A star whose SUPER_LV has reached config[11] of its card quality's entry cannot play.
		if (Single<SuperStarData>.Instance.SuperStarInfo.data.SUPER_LV >=
			GameCore.NewStaticData.Instance.SystemQualityList[Single<SuperStarData>.Instance.SuperStarInfo.data.card.q].config[11])
		{
			UIManager.UIHandler.Instance.ShowPopView(NLocalizer.get_single().get_info(9030127));
			return;
		}
		int count = GameCore.NewStaticData.Instance.superStarConfig.daily_play;
		if (Single<SuperStarData>.Instance.SuperStarInfo.c >= count)
		{
			UIManager.UIHandler.Instance.ShowPopView(NLocalizer.get_single().get_info(9030058));
			return;
		}
	
		NetworkFrame.NetworkArgument argument = new NetworkFrame.NetworkArgument();
		argument.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
		NetworkFrame.NetworkHandler.Instance.Request(197011, argument, FightCallback);
	}
	
	void FightCallback(uint msgId, object msg)
	{
		NetworkFrame.SuperFightData data = msg as NetworkFrame.SuperFightData;
		// The star's fan total is the sum of the three fan fields in the fight result.
		Single<SuperStarData>.Instance.SuperStarInfo.data.fs = data.fans + data.fans1 + data.fans2;
		Single<SuperStarData>.Instance.fightData = data;
		GameCore.GameInfo.mReplayInfo = data.replay;
		GameCore.GameInfo.mReplayType = GameCore.REPLAY_TYPE.SUPER_STAR;
		// The play is counted locally, so the daily limit in StartMatch and the tip see it without
		// a refetch.
		Single<SuperStarData>.Instance.SuperStarInfo.c++;
		UIManager.UIHandler.Instance.ShowPage("MatchReadyPage", null, false);
	}
	
	void mClick(int index)
	{
	}
	
	void SetSuperStarCallback(uint msgId, object msg)
	{
	
	}
	
	//替换自己的明星
	void btnClick(int index)
	{
		if (Single<SuperStarData>.Instance.SuperStarInfo.data != null && Single<SuperStarData>.Instance.SuperStarInfo.data.ss_c == index)
		{
			int cOldLength = Single<SuperStarData>.Instance.SuperStarInfo.data.card.c.Count;
			int career = index;
			// With fewer than two careers there is nothing to switch to, and no request is sent.
			if (cOldLength >= 2)
			{
				// Takes the career after the current slot in card.c and wraps around: with c =
				// [1,3,4] and index 4, i = 2 and career becomes c[0] = 1. If index is not in the
				// list, career stays index.
				for(int i = 0; i < cOldLength; i++)
				{
					if(Single<SuperStarData>.Instance.SuperStarInfo.data.card.c[i] == career)
					{
						career = Single<SuperStarData>.Instance.SuperStarInfo.data.card.c[(i+1)%cOldLength];
						break;
					}
				}
				
				NetworkFrame.NetworkArgument argument = new NetworkFrame.NetworkArgument();
				argument.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
				argument.AddParam("ucid", Single<SuperStarData>.Instance.SuperStarInfo.data._id.ToString());
				argument.AddParam("c", career.ToString());
				NetworkFrame.NetworkHandler.Instance.Request(197002, argument, (msgId, msg) =>
				{
					NetworkFrame.MessageData data = msg as NetworkFrame.MessageData;
					// Only a reply of 1 changes local state. The entry is copied to the new career
					// key before the old key is removed.
					if (data.data == 1)
					{
						Single<SuperStarData>.Instance.SuperStarInfo.data.ss_c = career;
						Single<SuperStarData>.Instance.superTeam[index].p.ss_c = career;
						
						Single<SuperStarData>.Instance.superTeam[career] = Single<SuperStarData>.Instance.superTeam[index];
						
						Single<SuperStarData>.Instance.superTeam.Remove(index);
						
						Init();
					} else
					{
						
					}
				});
			}
		} else
		{		
		    // Any other slot: the request names the slot and its current occupant's card id, or
		    // "0" when the slot is empty.
		    Single<SuperStarData>.Instance.CurrentPos = index;
		    NetworkFrame.NetworkArgument argument = new NetworkFrame.NetworkArgument();
		    argument.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
		    argument.AddParam("c", index.ToString());
		    if (Single<SuperStarData>.Instance.superTeam.ContainsKey(index))
		    {
				curIndex = Single<SuperStarData>.Instance.superTeam[index].p._id;
		        argument.AddParam("picked", Single<SuperStarData>.Instance.superTeam[index].p.card._id.ToString());
		    } else
		    {
				curIndex = 0;
		        argument.AddParam("picked", "0");
		    }
		
		    NetworkFrame.NetworkHandler.Instance.Request(197003, argument, GetTeamMateCallback);
		}
	}
	
	void GetTeamMateCallback(uint msgId, object msg)
	{
		NetworkFrame.TeamMate tm = msg as NetworkFrame.TeamMate;
		// Candidates are cached in SuperList before PlayerListPage opens.
		Single<SuperStarData>.Instance.SuperList = tm.data;
		
		UIManager.UIHandler.Instance.ShowPage("PlayerListPage", (page) =>
		{
			page.GetComponent<PlayerListPageController>().SetInfo(UIManager.PageStyle.PS_SELECT, 10, curIndex, 0, false);
		});
	}
	
	void infoClick(int index)
	{
	}
	
	//一键更换军团成员
	void OneClick()
	{
		NetworkFrame.NetworkArgument argument = new NetworkFrame.NetworkArgument();
		argument.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
		// Reuses GetTeamCallback, so this reply must be a SuperTeam as well.
		NetworkFrame.NetworkHandler.Instance.Request(197012, argument, GetTeamCallback);
	}
}
