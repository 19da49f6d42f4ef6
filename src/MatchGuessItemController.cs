/*
 * Shows one match in the betting list and routes taps to betting or team details. SetInfo fills
 * names, logos, bonus ratios, bet totals, income, time left and start date from a MatchBetItem. It
 * also picks one of three layouts from bet.type. For types other than 1, each team logo gets a
 * collider and a UIButtonKeyMessage that calls ShowTeamDetail with a Home or Away key. That key
 * indexes betTeams to send a "ShowFriendDetails" event. SupportHomeTeam and SupportAwayTeam open
 * AddTicketsControl with side 1 or 2 and that side's ratio. SwitchState plays the Open or Close
 * tweens according to state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ResourceLoad;
using GameCore;

public class MatchGuessItemController : MonoBehaviour
{


    public UISprite HotSprite;

    public UILabel TeamNameLeft;

    public UILabel TeamNameRight;

    public UISprite TeamLogoLeft;

    public UISprite TeamLogoRight;

    public UILabel EndTime;

    public UILabel StartTime;

    public UILabel HomeBenefits;

    public UILabel AwayBenefits;

    public UILabel BtnLeftLabel;

    public UILabel BtnRightLabel;

    public UILabel BetsLeft;

    public UILabel BetsRight;

    public UILabel IncomeLeft;

    public UILabel IncomeRight;

    public UnityEngine.GameObject SMatch;
    public UnityEngine.GameObject MELTANIAMatch;
    //竞猜比赛信息数据ID
    private string id;

    public UISprite MetalFrame;
    public UnityEngine.GameObject ServersMatch;
    //竞猜比赛信息数据类
    private NetworkFrame.MatchBetItem mBet;

    public TweenScale TweenRoot;

    public TweenScale TweenBg;

    public TweenScale TweenFrame;

    private bool state = false;
    /// <summary>
    /// Entry 0 is the home team and entry 1 the away team, matching the HomeAway values used as
    /// button keys.
    /// </summary>
    List<FriendDetialModel> betTeams = new List<FriendDetialModel>(2);
    //界面左侧的碰撞
    UnityEngine.BoxCollider leftLogoCollider;
    //界面右侧的碰撞
    UnityEngine.BoxCollider rightLogoCollider;
    /// <summary>
    /// Home is 0 and Away is 1; these values serve both as UIButtonKeyMessage keys and as betTeams
    /// indices.
    /// </summary>
    public enum HomeAway
    {
        Home,
        Away
    }

    /// <summary>
    /// 用传递进来的比赛信息数据（NetworkFrame.MatchBetItem）来初始化界面上相应的数据展示。
    /// </summary>
    /// <param name="bet"></param>
    public void SetInfo(NetworkFrame.MatchBetItem bet)
    {
        
        mBet = bet;
        // state is reset to false on each SetInfo without playing the tweens.
        state = false;

        // Type 1 uses the MELTANIA layout, and its logo colliders are turned off so team details
        // cannot be opened.
        if (bet.type == 1)
        {
            if (leftLogoCollider != null)
            {
                leftLogoCollider.enabled = false;
            }
            if (rightLogoCollider != null)
            {
                rightLogoCollider.enabled = false;
            }
            SMatch.SetActive(false);
            MELTANIAMatch.SetActive(true);
            ServersMatch.SetActive(false);
            MetalFrame.spriteName = "metal0001";
        }
        else
        {
            if (leftLogoCollider == null)
            {
                // Colliders are created on first use and kept, so a reused item toggles them
                // instead of adding more; each is sized 2 × 2 × 1.
                leftLogoCollider = NGUITools.AddWidgetCollider(TeamLogoLeft.gameObject);
                leftLogoCollider.size = new UnityEngine.Vector3(2, 2, 1);
            }
            if (rightLogoCollider == null)
            {
                rightLogoCollider = NGUITools.AddWidgetCollider(TeamLogoRight.gameObject);
                rightLogoCollider.size = new UnityEngine.Vector3(2, 2, 1);
            }

            if (leftLogoCollider != null)
            {
                leftLogoCollider.enabled = true;
            }
            if (rightLogoCollider != null)
            {
                rightLogoCollider.enabled = true;
            }

            // Message components are added once and reused on later SetInfo calls.
            UIButtonKeyMessage bkmL = TeamLogoLeft.gameObject.GetComponent<UIButtonKeyMessage>();
            if (bkmL == null) bkmL = TeamLogoLeft.gameObject.AddComponent<UIButtonKeyMessage>();
            UIButtonKeyMessage bkmR = TeamLogoRight.gameObject.GetComponent<UIButtonKeyMessage>();
            if (bkmR == null) bkmR = TeamLogoRight.gameObject.AddComponent<UIButtonKeyMessage>();

            bkmL.target = this.gameObject;
            bkmR.target = this.gameObject;
            bkmL.functionName = "ShowTeamDetail";
            bkmR.functionName = "ShowTeamDetail";
            bkmL.key = (int)HomeAway.Home;
            bkmR.key = (int)HomeAway.Away;

            // The team models are rebuilt on each non-type-1 call, so a reused item does not show
            // the previous match's teams.
            betTeams.Clear();
            FriendDetialModel home = new FriendDetialModel();
            FriendDetialModel awday = new FriendDetialModel();
            home.SyncFrom(bet, HomeAway.Home);
            awday.SyncFrom(bet, HomeAway.Away);
            betTeams.Add(home);
            betTeams.Add(awday);
            // Type 3 uses the servers layout with frame metal0003; every other non-1 type uses the
            // S layout with metal0001.
            if (bet.type == 3)
            {
                SMatch.SetActive(false);
                MELTANIAMatch.SetActive(false);
                ServersMatch.SetActive(true);
                MetalFrame.spriteName = "metal0003";
            }
            else
            {
                SMatch.SetActive(true);
                MELTANIAMatch.SetActive(false);
                ServersMatch.SetActive(false);
                MetalFrame.spriteName = "metal0001";
            }

        }
        // A line break is inserted after each "]", so a name such as "[A]Team" is shown as "[A]"
        // above "Team".
        TeamNameLeft.text = bet.homeTeamName.Replace("]", "]\n");
        TeamNameRight.text = bet.awayTeamName.Replace("]", "]\n");
        // The logos are applied in the load callbacks, not during SetInfo itself.
        SpriteHandler.Instance.LoadIcon(bet.homeTeamLogo.ToString(), delegate(UIAtlas atlas, UIAtlas.Sprite sprite)
        { TeamLogoLeft.atlas = atlas; TeamLogoLeft.spriteName = sprite.name; TeamLogoLeft.MakePixelPerfect(); });
        SpriteHandler.Instance.LoadIcon(bet.awayTeamLogo.ToString(), delegate(UIAtlas atlas, UIAtlas.Sprite sprite)
        { TeamLogoRight.atlas = atlas; TeamLogoRight.spriteName = sprite.name;TeamLogoRight.MakePixelPerfect(); });
        HomeBenefits.text = string.Format(NLocalizer.get_single().get_info(431), bet.homeTeamBonusRatio);
        AwayBenefits.text = string.Format(NLocalizer.get_single().get_info(431), bet.awayTeamBonusRatio);

        BetsLeft.text = string.Format(NLocalizer.get_single().get_info(434), bet.homeTeamBetTicketNumber);
        BetsRight.text = string.Format(NLocalizer.get_single().get_info(434), bet.awayTeamBetTicketNumber);

        IncomeLeft.text = string.Format(NLocalizer.get_single().get_info(445), bet.homeTeamBetBonusNumber);
        IncomeRight.text = string.Format(NLocalizer.get_single().get_info(445), bet.awayBeamBetBonusNumber);

        // The time left is the bet end time minus the current Unix timestamp, in seconds.
        TimeSpan endTimeSpan = TimeSpan.FromSeconds(bet.betEndTime - Utility.ConvertToUnixTimestamp(DateTime.Now));
        string endTime = string.Empty;
        // Only the largest non-zero unit is shown. For example, 1 day 5 hours shows 29 with text
        // 22008, 3 h 20 min shows 3 hours, 45 min shows 45 with 22007, and leftover seconds use
        // 22006. Zero or negative time leaves the text empty.
        if (endTimeSpan.Days > 0)
        {
            endTime = (int)endTimeSpan.TotalHours + NLocalizer.get_single().get_info(22008);
        }
        else if (endTimeSpan.Hours > 0)
        {
            endTime = endTimeSpan.Hours + NLocalizer.get_single().get_info(22008);
        }
        else if (endTimeSpan.Minutes > 0)
        {
            endTime = endTimeSpan.Minutes + NLocalizer.get_single().get_info(22007);
        }
        else if (endTimeSpan.Seconds > 0)
        {
            endTime = endTimeSpan.Seconds + NLocalizer.get_single().get_info(22006);
        }
        EndTime.text = NLocalizer.get_single().get_info(421) + "\n" + endTime;
        // Only the date part of the start time is shown, in short date format.
        StartTime.text = Utility.ConvertFromUnixTimestamp(bet.gameStartTime).Date.ToShortDateString();

        // The hot marker is shown for any positive hotFlag.
        if (bet.hotFlag > 0)
        {
            HotSprite.enabled = true;
        }
        else
        {
            HotSprite.enabled = false;
        }
        UpdateBtnsView();
    }
    /// <summary>
    /// 支持主队
    /// </summary>
    private void SupportHomeTeam()
    {
        UnityEngine.Debug.Log("SupportHomeTeam()");
        UIManager.UIHandler.Instance.ShowControl("AddTicketsControl",
               delegate(GameObject page)
               {
                   // Home is sent as bet side 1 with the home bonus ratio; SupportAwayTeam sends
                   // side 2.
                   page.GetComponent<AddTicketsController>().SetInfo(mBet._id, 1, mBet.homeTeamBonusRatio, mBet.foreignId);
               }
               );
    }
    void ShowTeamDetail(int homeAway)
    {
        // The bounds check skips the event when betTeams has no entry for the key, such as on an
        // item that has only been set up as type 1.
        if (betTeams.Count > homeAway)
        {
            EventManager.Instance.SendEvent<FriendDetialModel>("ShowFriendDetails", betTeams[homeAway]);
        }
    }

    public string ForeignID { get { return mBet.foreignId; } }

    /// <summary>
    /// 支持客队
    /// </summary>
    private void SupportAwayTeam()
    {
        UIManager.UIHandler.Instance.ShowControl("AddTicketsControl",
                delegate(GameObject page)
                {
                    page.GetComponent<AddTicketsController>().SetInfo(mBet._id, 2, mBet.awayTeamBonusRatio, mBet.foreignId);
                }
                );
    }
    private void SwitchState()
    {
        // The open sound plays only when a sound manager exists.
        if (SoundMgr.get_single() != null)
        {
            SoundMgr.get_single().play_se(SeType.UI_OPEN, 0);
        }
        if (state)
            Close();
        else
            Open();
    }

    private void OnDisable()
    {
    }

    /// <summary>
    /// Open plays all three scale tweens forward, and Close plays them in reverse; both keep state
    /// in step for SwitchState.
    /// </summary>
    public void Open()
    {
        TweenRoot.Play(true);
        TweenBg.Play(true);
        TweenFrame.Play(true);
        state = true;
    }

    public void Close()
    {
        TweenRoot.Play(false);
        TweenBg.Play(false);
        TweenFrame.Play(false);
        state = false;
    }

    private void UpdateBtnsView()
    {
        // Each side's button uses text 429 once that side has any tickets bet, and 430 otherwise.
        if (mBet.homeTeamBetTicketNumber > 0)
        {
            BtnLeftLabel.text = NLocalizer.get_single().get_info(429);
        }
        else
        {
            BtnLeftLabel.text = NLocalizer.get_single().get_info(430);
        }

        if (mBet.awayTeamBetTicketNumber > 0)
        {
            BtnRightLabel.text = NLocalizer.get_single().get_info(429);
        }
        else
        {
            BtnRightLabel.text = NLocalizer.get_single().get_info(430);
        }
    }

}
