/*
 * Builds the text and image URL for a Facebook link share of a match result, a card draw or an
 * invitation, then posts the share and claims a share bonus. Each Build method overwrites the same
 * title, subtitle, content, image URL and share-type fields; only the match builder also sends a
 * request (200000), which carries the match data and the image URL. Share reads those fields, so
 * one builder must run first. It hands them to the platform share call and, after a timed wait,
 * requests a bonus tagged with the stored type.
 */
using GameCore;
using UnityEngine;
using NetworkFrame;
using System;
using System.Collections.Generic;
using meltania;
using UIManager;
using LitJson;
using StreamLoad;


public class FacebookMgr : Single<FacebookMgr>
{
    //分享截图名字
    string m_sharedTextureName;
    /// <summary>
    /// Set by every builder and passed to the platform as ContentTitle in Share.
    /// </summary>
    string m_shareTitle;
    string m_shareSubtitle;
    /// <summary>
    /// Passed as ContentDescription; the card-draw builder leaves it empty.
    /// </summary>
    string m_shareContent;


    //分享类型，1：比赛，2：抽卡
    int m_shareType;

    /// <summary>
    /// Fills the share fields from the player's point of view, then reports both teams' raw stats
    /// to the server without waiting for a reply.
    /// </summary>
    public void BuildMatchTexture(MatchInitInfo matchInfo)
    {
        m_shareType = 1;

        Card aceCard = GameInfo.GetAcePlayer();
        NTeam redTeam = matchInfo.red_team;
        TeamResultInfo rts = matchInfo.red_team_info;
        NTeam blueTeam = matchInfo.blue_team;
        TeamResultInfo bts = matchInfo.blue_team_info;
        // Side is chosen by name alone: a player whose name differs from the red team's name is
        // treated as blue.
        bool youRedTeamFlag = GameInfo.mPlayerName == redTeam.name;

        int yourScore, rivalScore;
        NTeam yourTeam, rivalTeam;
        TeamResultInfo yourTeamInfo, rivalTeamInfo;

        // Example: red 98, blue 87, and the player is red, so yourScore is 98 and rivalScore is
        // 87. As blue, they swap to 87 and 98.
        if (youRedTeamFlag)
        {
            yourScore = matchInfo.red_score;
            rivalScore = matchInfo.blue_score;
            yourTeam = redTeam;
            rivalTeam = blueTeam;
            yourTeamInfo = rts;
            rivalTeamInfo = bts;
        }
        else
        {
            yourScore = matchInfo.blue_score;
            rivalScore = matchInfo.red_score;
            yourTeam = blueTeam;
            rivalTeam = redTeam;
            yourTeamInfo = bts;
            rivalTeamInfo = rts;
        }

        // Format arguments follow the player's side, so the player's score and team always come
        // first.
        m_shareTitle = string.Format(NLocalizer.get_single().get_info(9000012), yourScore.ToString(), rivalScore.ToString());
        m_shareSubtitle = string.Format(NLocalizer.get_single().get_info(9000013), yourTeam.name, rivalTeam.name);
        m_shareContent = string.Format(NLocalizer.get_single().get_info(9000014), yourTeam.name, rivalTeam.name,
            yourScore.ToString(), yourTeamInfo.reboundSucc.ToString(), yourTeamInfo.assist.ToString(), yourTeamInfo.stealSucc.ToString(), yourTeamInfo.blockSucc.ToString());


        // Both teams are sent by colour, not by side, so i_am_red lets the receiver know which one
        // belongs to the player.
        NetworkArgument param = new NetworkArgument();
        param.AddParam("world", GameInfo.mWorldID.ToString());
        param.AddParam("uid", GameInfo.mUserID.ToString());
        param.AddParam("i_am_red", youRedTeamFlag.ToString());
        param.AddParam("my_ace_id", aceCard.i.ToString());
        param.AddParam("my_ace_x", aceCard.x.ToString());
        param.AddParam("my_ace_lv", aceCard.lv.ToString());
        param.AddParam("my_ace_star", aceCard.s.ToString());

        //red team
        param.AddParam("r_name", redTeam.name);
        param.AddParam("r_logo", redTeam.logo.ToString());
        param.AddParam("r_level", redTeam.level.ToString());
        param.AddParam("r_score", matchInfo.red_score.ToString());
        param.AddParam("r_2p_hit", rts.twoPointShotSucc.ToString());
        param.AddParam("r_2p_shot", rts.twoPointShot.ToString());
        param.AddParam("r_3p_hit", rts.threePointShotSucc.ToString());
        param.AddParam("r_3p_shot", rts.threePointShot.ToString());
        param.AddParam("r_rebound", rts.reboundSucc.ToString());
        param.AddParam("r_steal", rts.stealSucc.ToString());
        param.AddParam("r_assist", rts.assist.ToString());
        param.AddParam("r_block", rts.blockSucc.ToString());

        //blue team
        param.AddParam("b_name", blueTeam.name);
        param.AddParam("b_logo", blueTeam.logo.ToString());
        param.AddParam("b_level", blueTeam.level.ToString());
        param.AddParam("b_score", matchInfo.blue_score.ToString());
        param.AddParam("b_2p_hit", bts.twoPointShotSucc.ToString());
        param.AddParam("b_2p_shot", bts.twoPointShot.ToString());
        param.AddParam("b_3p_hit", bts.threePointShotSucc.ToString());
        param.AddParam("b_3p_shot", bts.threePointShot.ToString());
        param.AddParam("b_rebound", bts.reboundSucc.ToString());
        param.AddParam("b_steal", bts.stealSucc.ToString());
        param.AddParam("b_assist", bts.assist.ToString());
        param.AddParam("b_block", bts.blockSucc.ToString());


        // Example: world 3 and uid 1001 give "...image?id=3_1001_<filetime>.png". The file-time
        // part changes with the server time, so repeated shares get distinct names. The same
        // string is sent here and later used as the share ImageUrl.
        m_sharedTextureName = NetworkInitializer.GameURL + "composite/facebook_result/image?id=" + GameInfo.mWorldID.ToString() + "_" + GameInfo.mUserID.ToString() + "_" +
            MonoTimer.CurServerTime.ToFileTime() + ".png";
        param.AddParam("texture", m_sharedTextureName);

        NetworkHandler.Instance.Request(200000u, param,
           new NetworkCallback(BuildMatchTextureCallback), new NetworkErrorCallback(BuildMatchTextureErrorCallback));
    }

    public void BuildMatchTextureCallback(uint msgId, object msg)
    {

    } 

    public void BuildMatchTextureErrorCallback(uint msgId, object err)
    {
        // err must be an ErrMessage; the as-cast yields null otherwise, and reading msg would
        // throw.
        UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, string.Empty, (err as ErrMessage).msg, null);
    }

    /// <summary>
    /// Facebook抽卡分享
    /// </summary>
    public void BuildDraftTexture(string tid, string playerName)
    {
        // No request is sent here; the draw image URL is built directly from tid.
        m_shareType = 2;

        string myPlayerName = GameInfo.mPlayerName;

        m_shareTitle = string.Format(NLocalizer.get_single().get_info(9000047), myPlayerName);

        m_shareSubtitle = string.Format(NLocalizer.get_single().get_info(9000048), myPlayerName, playerName);

        m_shareContent = string.Empty;

        // Example: tid "abc" gives "...image/niudan?id=abc.png".
        m_sharedTextureName = NetworkInitializer.GameURL
            + "composite/facebook_result/image/niudan?id=" + tid + ".png";
    }

    public void BuildDraftTextureCallback(uint msgId, object msg)
    {

    }

    public void BuildDraftTextureErrorCallback(uint msgId, object err)
    {
        UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, string.Empty, (err as ErrMessage).msg, null);
    }

    public void BuildInvitation(string player, string code)
    {
        // Type 3 is sent as tp with the bonus request, as types 1 and 2 are.
        m_shareType = 3;

        m_shareTitle = NLocalizer.get_single().get_info(9000085);
        m_shareSubtitle = string.Format(NLocalizer.get_single().get_info(9000086), player);
        m_shareContent = string.Format(NLocalizer.get_single().get_info(9000087), code);

		// The image comes from the resource base URL plus a localized path, not from a generated
		// composite.
		m_sharedTextureName = DownLoadUrl.ResBaseURL + NLocalizer.get_single().get_info(9000088);
    }


    /// <summary>
    /// 分享，必须在分享文件生成后才能进入该函数
    /// </summary>
    public void Share()
    {
		// The bonus request is scheduled first but only fires after TimerMgr's 1.0 wait. It does
		// not depend on the share result, because PublicFacebookFeedComplete only logs.
		Single<TimerMgr>.Instance.Wait(1.0f,()=>{
            SendFacebookShareBonusMsg();
        });

		// Reads whatever the most recent builder stored, so calling Share before any builder sends
		// null fields.
		KNPlatform.KNFacebookShareLink(new KNFacebookShareLinkItem() 
		{ 
			ContentTitle = m_shareTitle,
			ContentDescription = m_shareContent, 
			ImageUrl = m_sharedTextureName, 
			ContentUrl = NLocalizer.get_single().get_info(9000016) 
		}, PublicFacebookFeedComplete);
    }

    public static void PublicFacebookFeedComplete(KNPlatformError error)
    {
        // A null error means the share succeeded; both branches only write to the log.
        if (error == null)
        {
            Debug.Log("unity PublicFacebookFeedComplete callback success ");
        }
        else
        {
            Debug.Log("unity PublicFacebookFeedComplete callback error " + error.Description);
        }
    }

    public static void ShareComplete(KNPlatformError error)
    {
        if (error == null)
        {
            Debug.Log("unity PublicFacebookFeedComplete callback success ");
        }
        else
        {
            Debug.Log("unity PublicFacebookFeedComplete callback error " + error.Description);
        }
    }

    /// <summary>
    /// 发送facebook分享领取抽卡机会请求
    /// </summary>
    public void SendFacebookShareBonusMsg()
    {
        NetworkArgument param = new NetworkArgument();
        param.AddParam("uid", GameInfo.mUserID.ToString());
        // tp is the last type set: 1 match, 2 card draw, 3 invitation.
        param.AddParam("tp", m_shareType.ToString());

		NetworkHandler.Instance.Request(200001u, param,
                                     new NetworkCallback(BonusSuccessCallback), new NetworkErrorCallback(BonusFailedCallback));
    }

    public void BonusSuccessCallback(uint msgId, object msg)
    {
        FacebookShareBonusResult fsbr = msg as FacebookShareBonusResult;

        // Zero or negative luck ends here, granting nothing and showing no panel.
        if (fsbr.luck <= 0)
        {
            return;
        }

        //记录道具获得前的状态
        List<AttElement> atts = GameInfo.GetAddedBankInfo(fsbr.i1);

        // Must follow GetAddedBankInfo, or the recorded state would already include the grant.
        GameInfo.AddItems(fsbr.i1, fsbr.i2, fsbr.cards);
        

        // The lambda captures atts and fsbr, so the panel shows this reply's items whenever the
        // control finishes loading.
        UIHandler.Instance.ShowControl("ItemGroupInfoControl", (GameObject obj) => {
            ItemGroupInfoController ctrl = obj.GetComponent<ItemGroupInfoController>();
            ctrl.Init();
            ctrl.rightButton.Text = NLocalizer.get_single().get_info(53147);
            ctrl.Title = NLocalizer.get_single().get_info(9000082);
            ctrl.SetItems(atts, fsbr.i2, fsbr.cards, fsbr.s, null);
        });
    }

    public void BonusFailedCallback(uint msgId, object err)
    {
        // Like the other error handlers, this assumes err is an ErrMessage.
        ErrMessage errMsg = err as ErrMessage;

        UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, null, errMsg.msg);
    }
}
