/*
 * Drives the talent-track screen for the selected super star, where points from SUPER_LV are spent
 * across three cup tracks of up to 25 points each. The points spent on each track sit in
 * SuperStarData.Instance.SuperStarInfo.data.tf, and the track on display is
 * SuperStarData.Instance.curTalentView; every method reads or changes these two shared values.
 * OnEnable or GetApproachCallback choose a track, and UpdateView redraws everything from that
 * state. Upgrade and ResetPoints only send requests. Their callbacks change tf locally when the
 * server reports success and then call UpdateView again.
 */
using System;
using System.Collections.Generic;
using GameCore;
using NetworkFrame;
using ResourceLoad;
using UIManager;
using UnityEngine;

public class SuperRoadPage : Page
{
    public List<UILabel> activeBtns;
    public List<UILabel> talent_tips;
    public List<GameObject> talent_items;
    public List<UISprite> tip_bgs;
    public UITexture cup_fill;
    public UITexture cup_empty;
    public UILabel Talent_Count;
    public UILabel Title;
    public UILabel cost;

    public Collider ResetBtnCollider;
    public UISprite ResetBtnSprite;
    public UILabel ResetCost;

    public UIPanel ClipPanel;

    public Collider cupBtnCollider;


    /// <summary>
    /// A repeated index returns before the click sound and redraw. Because the choice is stored in
    /// the singleton, other pages also see the selected track.
    /// </summary>
    void SwitchSuperTalent(int index)
    {
        if(index == SuperStarData.Instance.curTalentView){
            return;
        }
        SoundMgr.get_single().play_se(SeType.UI_CLICK, 0);

        SuperStarData.Instance.curTalentView = index;
        UpdateView();
    }

    void UpdateView()
    {
        cost.text = NewStaticData.Instance.superStarConfig.reset_tf_cost.ToString();
        
        // A zero total means no points have been spent. In that case the reset button is greyed
        // out and its collider is turned off, so it can't be pressed.
        int total = 0;
        foreach(var tfNum in SuperStarData.Instance.SuperStarInfo.data.tf){
            total += tfNum;
        }
        if(total == 0){
            ResetBtnCollider.enabled = false;
            ResetBtnSprite.spriteName = "COMMON_Button_gray";
        }else{
            ResetBtnCollider.enabled = true;
            ResetBtnSprite.spriteName = "COMMON_Button";
        }
        ResetCost.text = NewStaticData.Instance.superStarConfig.reset_tf_cost.ToString();
        ResetBtnSprite.MakePixelPerfect();

        // The result is clamped at zero for display, while the log shows the raw difference. For
        // example, SUPER_LV 12 with tf {5,3,0} gives 4.
        int remainCount = Math.Max(SuperStarData.Instance.SuperStarInfo.data.SUPER_LV - total, 0);
        Debug.Log(">>>>>>>>>>>>>>>remainCount:" + (SuperStarData.Instance.SuperStarInfo.data.SUPER_LV - total).ToString());
        Talent_Count.text = remainCount.ToString();

        // dx maps a track index to this card's cup id, which is used in the texture names.
        // Textures load asynchronously, so cup_fill and cup_empty update only when their callbacks
        // run.
        var selctID = NewStaticData.Instance.PlayerDataList[SuperStarData.Instance.SuperStarInfo.data.card._id].dx[SuperStarData.Instance.curTalentView];
        TextureHandler.Instance.LoadJXZLJiangBei("JXZL_jiangbei_0" + selctID.ToString(), delegate(Texture2D texture) {
            cup_fill.mainTexture = texture;
            cup_fill.MakePixelPerfect();
        });
        TextureHandler.Instance.LoadJXZLJiangBei("JXZL_jiangbei_bg_0" + selctID.ToString(), delegate(Texture2D texture) {
            cup_empty.mainTexture = texture;
            cup_empty.MakePixelPerfect();
        });

        int num = 0;
        num = SuperStarData.Instance.SuperStarInfo.data.tf[SuperStarData.Instance.curTalentView];
        // activeBtns holds six labels: entries 0–2 are the selected look and entries i+3 the
        // unselected look. For each track, exactly one label of the pair is enabled.
        for (int i = 0; i < 3; i++)
        {
            if (i == SuperStarData.Instance.curTalentView)
            {
                activeBtns[i].enabled = true;
                activeBtns[i + 3].enabled = false;
            }
            else{
                activeBtns[i + 3].enabled = true;
                activeBtns[i].enabled = false;
            }
            
        }
        var level = (int)(num / 5);
        int num2 = 0;
        // The cup's tf field is the key into superStarApproachDic. Each entry sa there is a tier
        // covering five points of the track.
        var cup_index = NewStaticData.Instance.SuperStarCupList.GetElement_S(NewStaticData.Instance.PlayerDataList[SuperStarData.Instance.SuperStarInfo.data.card._id].dx[SuperStarData.Instance.curTalentView]).tf;
        foreach (var sa in NewStaticData.Instance.superStarApproachDic[cup_index])
        {
            var num3 = 0;
            // num3 is the number of points filled in tier num2. For num = 12, tiers 0 and 1 get 5,
            // tier 2 gets 2 and tier 3 gets 0. An empty tier is dimmed but still shows its level-1
            // values, because num3 is then forced to 1.
            if (num >= (num2 + 1) * 5)
            {
                num3 = 5;
            }
            else if (num > num2 * 5)
            {
                num3 = num - ((num2) * 5);
            }
            if (num3 == 0)
            {
                tip_bgs[num2].alpha = 0.6f;
                talent_tips[num2].color = new Color(255, 255, 255, 0.6f);
                num3 = 1;
            }
            else{
                tip_bgs[num2].alpha = 1;
                talent_tips[num2].color = new Color(255, 252, 2, 1);
            }
            String desc = String.Empty;
            // Descriptions come from the level num3 entry (index num3-1) of each skill with a
            // positive id. They are joined by newlines, and the tier's own text sa.n is appended
            // last.
            foreach (var skillID in sa.j)
            {
                if ((skillID > 0))
                {
                    if (desc == String.Empty)
                    {
                        desc += NewStaticData.Instance.SkillDataList.GetElement_L(skillID)[num3 - 1].d;
                    }
                    else{
                        desc += "\n" + NewStaticData.Instance.SkillDataList.GetElement_L(skillID)[num3 - 1].d;
                    }
                }
            }
            if(desc == String.Empty){
                desc += sa.n;
            }else{
                desc = desc + "\n" + sa.n;
            }
            // Placeholders {0}–{5} get base a[0] plus step i times (num3-1). For example, a[0]=10,
            // i=2 and num3=3 give 14. The code reads six entries of sa.e.
            desc = String.Format(desc, 
                    sa.e[0].a[0] + sa.e[0].i * (num3 - 1), 
                    sa.e[1].a[0] + sa.e[1].i * (num3 - 1), 
                    sa.e[2].a[0] + sa.e[2].i * (num3 - 1), 
                    sa.e[3].a[0] + sa.e[3].i * (num3 - 1), 
                    sa.e[4].a[0] + sa.e[4].i * (num3 - 1), 
                    sa.e[5].a[0] + sa.e[5].i * (num3 - 1));
            talent_tips[num2].text = desc;
            num2++;
        }
        // The clip height grows with the points on the track, from 615 at 0 points to 1815 at 25.
        // Writing 25f keeps the division in floating point.
        ClipPanel.clipRange = new Vector4(0,-611.7f, 540,( num/25f) * 1200 + 615);
        
        // A track with 25 points is full, so its cup button stops taking clicks.
        if(SuperStarData.Instance.SuperStarInfo.data.tf[SuperStarData.Instance.curTalentView] == 25){
            cupBtnCollider.enabled = false;
        }else{
            cupBtnCollider.enabled = true;
        }
    }

    /// <summary>
    /// Runs three checks in order: nothing spent shows a popup, too little jb opens the recharge
    /// dialog, and otherwise the user must confirm before request 197013 is sent. tf is not touched
    /// until the callback runs.
    /// </summary>
    void ResetPoints()
    {
        int total = 0;
        foreach(var tfNum in SuperStarData.Instance.SuperStarInfo.data.tf){
            total += tfNum;
        }
        if(total == 0){
            UIManager.UIHandler.Instance.ShowPopView(NLocalizer.get_single().get_info(20000015));
            return;
        }
        if (NewStaticData.Instance.superStarConfig.reset_tf_cost > GameInfo.Bank.jb)
        {
            UIHandler.Instance.ShowDialog(DialogStyle.DS_RechargeCancel, String.Empty, NLocalizer.get_single().get_info(615));
            return;
        }

        UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmCancel, 9030130, 9030131, delegate(string msg)
        {
            if (msg == "confirm")
            {
                var mArg = new NetworkArgument();
                mArg.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
                mArg.AddParam("ucid", SuperStarData.Instance.SuperStarInfo.data._id.ToString());
                NetworkHandler.Instance.Request(197013u, mArg, new NetworkFrame.NetworkCallback(ResetApproachCallback));
            }
        }, false);
    }

    /// <summary>
    /// Only when data is 1 are all three tracks zeroed, the cost taken from jb, bank listeners
    /// notified and the view redrawn.
    /// </summary>
    void ResetApproachCallback(uint msgId, object msg)
    {
        var data = msg as ApproachReset;
        if(data.data == 1){
            for(int i = 0;i < 3;i++){
                SuperStarData.Instance.SuperStarInfo.data.tf[i] = 0;
            }
            GameInfo.Bank.jb -= NewStaticData.Instance.superStarConfig.reset_tf_cost;
            GameInfo.InvokeBankInfoUpdate();
            UpdateView();
        }
    }

    /// <summary>
    /// Picks the track with the most points that is still below 25; ties keep the earlier index. If
    /// no track qualifies, curTalentView keeps the value it already had, for example one set by
    /// SuperRoadStartPage.OnSelect. activeBtns uses i%3, so both halves of the list get the same
    /// cup name.
    /// </summary>
    void OnEnable()
    {
        UIHandler.Instance.SwitchBG("BG27", isAnim);
        Title.text = NLocalizer.get_single().get_format_info(9030066, SuperStarData.Instance.SuperStarInfo.data.card.n) as string;
        int num = 0;

        for (int i = 0; i < 3; i++)
        {
            if(SuperStarData.Instance.SuperStarInfo.data.tf[i] > num && SuperStarData.Instance.SuperStarInfo.data.tf[i] < 25){
                num = SuperStarData.Instance.SuperStarInfo.data.tf[i];
                SuperStarData.Instance.curTalentView = i;
            }
        }

        for(int i=0;i<activeBtns.Count;i++){
            activeBtns[i].text = NewStaticData.Instance.SuperStarCupList.GetElement_S(NewStaticData.Instance.PlayerDataList[SuperStarData.Instance.SuperStarInfo.data.card._id].dx[i%3]).tn.ToUpper();
        }

        // Here SwitchSuperTalent usually returns early because the index was just stored, so
        // UpdateView is called explicitly.
        SwitchSuperTalent(SuperStarData.Instance.curTalentView);
        UpdateView();
    }
    /// <summary>
    /// Replaces the whole tf array with the server's data, then applies the same rule as OnEnable,
    /// except that track 0 is used when no track qualifies.
    /// </summary>
    void GetApproachCallback(uint msgId, object msg)
    {
        var data = msg as ApproachData;
        SuperStarData.Instance.SuperStarInfo.data.tf = data.data;
        int num = 0;
        int num2 = 0;
        for (int i = 0; i < 3; i++)
        {
            if(SuperStarData.Instance.SuperStarInfo.data.tf[i] > num && SuperStarData.Instance.SuperStarInfo.data.tf[i] < 25){
                num = SuperStarData.Instance.SuperStarInfo.data.tf[i];
                num2 = i;
            }
        }
        SwitchSuperTalent(num2);
        UpdateView();
    }
    void Back()
    {
        UIManager.UIHandler.Instance.ShowLastPage();
    }
    /// <summary>
    /// Needs at least one unspent point. Any other track must hold 0 or 25 points (tf % 25 == 0),
    /// so only one track can be partly filled at a time. The request sends the track index as
    /// "type".
    /// </summary>
    void Upgrade()
    {
        int total = 0;
        foreach(var tfNum in SuperStarData.Instance.SuperStarInfo.data.tf){
            total += tfNum;
        }

        if(SuperStarData.Instance.SuperStarInfo.data.SUPER_LV - total <= 0){
            UIManager.UIHandler.Instance.ShowPopView(NLocalizer.get_single().get_info(9030067));
            return;
        }

        //判断是否有其他杯已经加过了,有的话进行弹窗提示
        for(int i = 0;i < 3;i++){
            if(i != SuperStarData.Instance.curTalentView && SuperStarData.Instance.SuperStarInfo.data.tf[i] % 25 != 0){
                UIManager.UIHandler.Instance.ShowPopView(NLocalizer.get_single().get_info(9030068));
                return;
            }
        }

        SoundMgr.get_single().play_se(SeType.UI_SUC, 0);

        var mArg = new NetworkArgument();
        mArg.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
        mArg.AddParam("type", SuperStarData.Instance.curTalentView.ToString());
        mArg.AddParam("ucid", SuperStarData.Instance.SuperStarInfo.data._id.ToString());
        NetworkHandler.Instance.Request(197007u, mArg, new NetworkFrame.NetworkCallback(UpgradeApproachCallback));

    }
    /// <summary>
    /// On success the selected track gains one point, and UpdateView recomputes the remaining count
    /// from it.
    /// </summary>
    void UpgradeApproachCallback(uint msgId, object msg)
    {
        var data = msg as UpgradeApproachData;
        if(data.data == 1){
            SuperStarData.Instance.SuperStarInfo.data.tf[SuperStarData.Instance.curTalentView]++;
            UpdateView();
        }
    }
}
