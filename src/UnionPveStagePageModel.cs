/*
 * Holds the union PvE stage detail panel in one of two modes. Result mode applies when the message
 * carries a pveResult and shows the union and player points and the challenge count. Select mode
 * comes from SyncStageInfo and shows zero points and a select button. Both modes rebuild the event
 * reward list from PVERewards and the stage rewards from PVEStageRewardMap. FilterRewards then
 * takes three special item ids out of the stage rewards and shows them as text labels.
 */
using System.Collections.Generic;
using NetworkFrame;
using UnityEngine;
using System.Linq;
using GameCore;
using New = GameCore.NewStaticData;

public class UnionPveStagePageModel
{
    public bool IsSelectStageState;
    public int StageId = 1;
    public string Title = string.Empty;
    public string UnionPoint = string.Empty;
    public string MyPoint = string.Empty;
    public string StageExp = string.Empty;
    public string UnionExp = string.Empty;
    public string DistriPoint = string.Empty;
    public string ChallengeTimes = string.Empty;
    public string ButtonLabel = string.Empty;
    public string BackBtnLabel = string.Empty;
    public bool ShowButton;
    public List<AllRewardItemModel> EventRewardItemList = new List<AllRewardItemModel>();
    public List<ShowElement> StageRewards = new List<ShowElement>();
    public void ConvertFrom(MsgUnionPveStageInfo msgInfo, int stageId)
    {
        IsSelectStageState = false;
        ShowButton = true;
        // Without a result, this falls back to select mode for the given stageId with isSelected
        // false, so the button shows.
        if (msgInfo.data.pveResult == null)
        {
            SyncStageInfo(stageId, false);
            return;
        }
        // StageId and Title follow the result's gkId, while the reward lookups below use the
        // stageId argument.
        StageId = msgInfo.data.pveResult.gkId;
        Title = string.Format(NLocalizer.get_single().get_info(3000264), NewStaticData.Instance.PVERobots[msgInfo.data.pveResult.gkId].n);
        UnionPoint = string.Format(NLocalizer.get_single().get_info(3000265), msgInfo.data.pveResult.p);
        MyPoint = string.Format(NLocalizer.get_single().get_info(3000266), msgInfo.data.pveUser.p);
        // The used count is capped at the daily limit before formatting. With 5 used and a limit
        // of 3, the text receives 3 and 3.
        ChallengeTimes = string.Format(NLocalizer.get_single().get_info(3000267), Mathf.Min(msgInfo.data.pveUser.c, NewStaticData.Instance.UnionPveSystemConfig.challenge_number_per_day), NewStaticData.Instance.UnionPveSystemConfig.challenge_number_per_day);
        ButtonLabel = NLocalizer.get_single().get_info(3000268);
        BackBtnLabel = NLocalizer.get_single().get_info(53180);
        EventRewardItemList.Clear();
        // A stage with no PVERewards entry gets an empty event list, and reward tiers whose
        // converted list is empty are left out.
        if (NewStaticData.Instance.PVERewards.ContainsKey(stageId))
        {
            foreach (PVEReward reward in NewStaticData.Instance.PVERewards[stageId])
            {
                AllRewardItemModel model = new AllRewardItemModel();
                model.ConvertFrom(reward);
                if (model.Rewards.Count > 0)
                {
                    EventRewardItemList.Add(model);
                }
            }
        }
        // stageId is looked up directly in PVEStageRewardMap, so it is expected to have an entry
        // there.
        StageRewards = ItemGroupInfoController.ShowElementList(
                NewStaticData.Instance.PVEStageRewardMap[stageId].win,
                NewStaticData.Instance.PVEStageRewardMap[stageId].winU
                );
        FilterRewards();
    }

    public void SyncStageInfo(int stageId, bool isSelected)
    {
        IsSelectStageState = true;
        // A stage already selected hides the button and uses title 3000312 instead of 3000313.
        ShowButton = !isSelected;
        StageId = stageId;
        Title = string.Format(isSelected ? NLocalizer.get_single().get_info(3000312) : NLocalizer.get_single().get_info(3000313), NewStaticData.Instance.PVERobots[stageId].n);
        UnionPoint = string.Format(NLocalizer.get_single().get_info(3000270), 0);
        MyPoint = string.Format(NLocalizer.get_single().get_info(3000271), 0);
        ChallengeTimes = string.Empty;
        ButtonLabel = NLocalizer.get_single().get_info(3000272);
        BackBtnLabel = NLocalizer.get_single().get_info(53180);
        EventRewardItemList.Clear();
        if (NewStaticData.Instance.PVERewards.ContainsKey(stageId))
        {
            foreach (PVEReward reward in NewStaticData.Instance.PVERewards[stageId])
            {
                AllRewardItemModel model = new AllRewardItemModel();
                model.ConvertFrom(reward);
                if (model.Rewards.Count > 0)
                {
                    EventRewardItemList.Add(model);
                }
            }
        }
        StageRewards = ItemGroupInfoController.ShowElementList(
            NewStaticData.Instance.PVEStageRewardMap[stageId].win,
            NewStaticData.Instance.PVEStageRewardMap[stageId].winU
            );
        FilterRewards();
    }
    /// <summary>
    /// Resets the three labels, fills each from the count of its matching item id and then removes
    /// those items from StageRewards. The values therefore appear as text rather than icons. If an
    /// id appears more than once, the last match sets the label.
    /// </summary>
    private void FilterRewards()
    {
        StageExp = string.Empty;
        DistriPoint = string.Empty;
        UnionExp = string.Empty;
        foreach (ShowElement reward in StageRewards)
        {
            if (reward.iid == 30002)
            {
                StageExp = string.Format(NLocalizer.get_single().get_info(9010158), reward.count);
            }
            if (reward.iid == 30026)
            {
                DistriPoint = string.Format(NLocalizer.get_single().get_info(9010158), reward.count);
            }
            if (reward.iid == 30099)
            {
                // UnionExp is reset first, so with no matching reward it stays empty.
                UnionExp= string.Format(NLocalizer.get_single().get_info(9010158), reward.count);
            }
        }
        StageRewards.RemoveAll((ShowElement reward) => reward.iid == 30002 || reward.iid == 30026 || reward.iid == 30099);
    }
}
