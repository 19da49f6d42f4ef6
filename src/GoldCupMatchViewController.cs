/*
 * Draws an eight-team gold cup knockout bracket from match data and opens a team's detail box when
 * it is clicked. Show lists the eight entrants in sortedTeams, then appends the winners of each
 * round that has scores. Round-one winners go to indices 8 to 11, round-two winners to 12 and 13,
 * and the final winner to 14. TeamClick indexes the same list, so the keys follow that order.
 */
using System.Collections.Generic;
using GameCore;
using NetworkFrame;
using UIManager;
using UnityEngine;

public class GoldCupMatchViewController : MonoBehaviour
{
    public GoldCupTeamViewController enimyTeam;
    public UILabel turn;
    public CostMoneyBtnController normal;
    public CostMoneyBtnController direct;
    public UISprite gold, silver, copper;
    public GameObject firstTeams;
    public GoldCupTeamViewController[] teams;
    public GameObject secondTeams;
    public GoldCupTeamViewController[] teams1;
    public GameObject thirdTeams;
    public GoldCupTeamViewController[] teams2;
    private List<TeamChance> sortedTeams = new List<TeamChance>();

    public void TeamClick(int key)
    {
        long suid = 0;
        // The team _id may arrive as a string or as a boxed long, so both are converted to a long.
        // A null id opens the box with 0.
        if (sortedTeams[key]._id != null)
        {
            if (sortedTeams[key]._id.GetType() == typeof(string))
            {
                suid = long.Parse((string)sortedTeams[key]._id);
            }
            else
            {
                suid = (long)sortedTeams[key]._id;
            }
        }
        show_detail_box(suid);
    }

    public void show_detail_box(long wuid)
    {
        GoldCupPageController.get_single().show_detail_box();
        FriendDetailBox box = GoldCupPageController.get_single()._detailBox;
        if (null == box)
            return;
        box.refresh_box_info(wuid);
        box.switch_active(true);
    }

    public bool Completed
    {
        // True only when every bracket reference is assigned and each team array has at least one
        // entry.
        get { return enimyTeam && turn && firstTeams && teams.Length > 0 && secondTeams && teams1.Length > 0 && thirdTeams && teams2.Length > 0 && gold && silver && copper; }
    }

    public void Show(MatchDataList data, int matchType)
    {
        if (!gameObject.activeSelf)
            gameObject.SetActive(true);
        UIHandler.Instance.ShowControl("TopTitleControl", true);
        //顶部标题 
        gold.gameObject.SetActive(false);
        silver.gameObject.SetActive(false);
        copper.gameObject.SetActive(false);
        // The medal sprite shown depends on the match type: copper for baby, silver for youth and
        // gold for adult.
        if (matchType == (int)eGoldCupType.EN_GCT_BABY)
            copper.gameObject.SetActive(true);
        else if (matchType == (int)eGoldCupType.EN_GCT_YOUTH)
            silver.gameObject.SetActive(true);
        else if (matchType == (int)eGoldCupType.EN_GCT_ADULT)
            gold.gameObject.SetActive(true);

        NLocalizeElement element = NLocalizer.get_single().get_element(turn.ID);
        element.SetText(turn, 1);
        // Both button costs come from the gold cup table row indexed by matchType.
        normal.SetMoney(NewStaticData.Instance.GoldCupList.buffer[matchType].sp1);
        direct.SetMoney(NewStaticData.Instance.GoldCupList.buffer[matchType].sp2);

        List<int> scoreList = data.data.m.s; //这个数组是用来算出每场比赛胜负用的
        List<TeamChance> teamChanceList = data.data.m.m; // 这个数组是每队的对象

        // Cleared on every call so that the indices rebuild from scratch in bracket order.
        sortedTeams.Clear();
        //展示所有队伍
        for (int i = 0; i < 8;++i)
        {
            sortedTeams.Add(teamChanceList[i]);
            teams[i].Show(teamChanceList[i], i == 7);
        }

        //淘汰赛第一轮对象赋值
        firstTeams.gameObject.SetActive(true);
        secondTeams.gameObject.SetActive(false);
        thirdTeams.gameObject.SetActive(false);

        // A round counts as played when either score of its last pair is nonzero. Pairs are
        // compared in order, (0,1), (2,3), and so on, and sortedTeams[j] with scoreList[j] refer
        // to the same slot.
        if (scoreList[7] != 0 || scoreList[6] != 0)
        {
            for (int i = 0; i < 4; ++i)
            {
                int j = i * 2;
                // The comparison is strict, so a tie goes to the second team of the pair.
                TeamChance team = scoreList[j] > scoreList[j + 1] ? sortedTeams[j] : sortedTeams[j + 1];
                sortedTeams.Add(team);
                teams1[i].Show(team, i == 3);
            }

            firstTeams.gameObject.SetActive(false);
            secondTeams.gameObject.SetActive(true);
            turn.text = string.Format(element.get_info(), "2");
        }
        //淘汰赛第二轮对象赋值
        if (scoreList[11] != 0 || scoreList[10] != 0)
        {
            for (int i = 0; i < 2; ++i)
            {
                // The round-two pairs start at index 8, the first appended winner. That way,
                // scores 8 to 11 line up with the round-one winners.
                int j = 8 + (i * 2);
                TeamChance team = scoreList[j] > scoreList[j + 1] ? sortedTeams[j] : sortedTeams[j + 1];
                sortedTeams.Add(team);
                teams2[i].Show(team, i == 1);
            }
            secondTeams.gameObject.SetActive(false);
            thirdTeams.gameObject.SetActive(true);
            turn.text = string.Format(element.get_info(), "3");
        }

        //决赛赋值
        if (scoreList[13] != 0 || scoreList[12] != 0)
        {
            for (int i = 0; i < 1; ++i)
            {
                int j = 12 + (i * 2);
                TeamChance team = scoreList[j] > scoreList[j + 1] ? sortedTeams[j] : sortedTeams[j + 1];
                sortedTeams.Add(team);
            }
        }
        // Shows the second-to-last team in the list. With only the eight entrants, that is index
        // 6. After one round it is 10, after two rounds it is 12, and after the final it is 13.
        enimyTeam.Show(sortedTeams[sortedTeams.Count - 2], true);
    }
}
