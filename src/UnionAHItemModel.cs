/*
 * Turns one union auction bid record into display values. These are the price and bidder texts,
 * the closing time, the next bid amount, whether the player can afford it and whether the bid
 * button shows. The item's icon, name and quality come from static data. The Old* fields are not
 * set here; UnionAHPageModel copies them from the previous snapshot.
 */
using NetworkFrame;
using GameCore;
using System;

public class UnionAHItemModel
{
    /// <summary>
    /// These stay empty unless the page model finds an earlier entry with the same ItemId.
    /// </summary>
    public string OldHighestUser = string.Empty;
    public string OldPrice = string.Empty;
    public string NewHighestUser;
    public string NewPrice;
    public string Id;

    public int cp;
    public int ItemId;
    public int betPoint;
    public DateTime FinishTime = default(DateTime);
    public ShowElement Item = new ShowElement(0, string.Empty, 0, 0);
    public string CurrentPriceHead;
    public string HighestUserNameHead;
    public string ButtonLabel;
    public string ExpiredLabel;
    public bool CanBet;
    public bool ShowButton;
    public MsgUnionBetInfo BetInfo;

    public void ConvertFrom(MsgUnionBetInfo betInfo)
    {
        BetInfo = betInfo;
        CurrentPriceHead = string.Format(NLocalizer.get_single().get_info(3000260), string.Empty);
        NewPrice = betInfo.cp.ToString();
        HighestUserNameHead = string.Format(NLocalizer.get_single().get_info(3000309), string.Empty);
        NewHighestUser = string.IsNullOrEmpty(betInfo.un) ? NLocalizer.get_single().get_info(3000262) : betInfo.un;
        DateTime oldTime = MonoTimer.ServerTimeToClientTimeBySecond(betInfo.et);
        // The close time is lt plus bet_determine_internal minutes, capped at et when lt is
        // nonzero. When lt is zero, et alone is used. For example, lt 10:00 plus 5 minutes against
        // et 10:30 gives 10:05.
        FinishTime = MonoTimer.ServerTimeToClientTimeBySecond(betInfo.lt).AddMinutes(GameCore.NewStaticData.Instance.UnionPveSystemConfig.bet_determine_internal);
        if (betInfo.lt != 0)
        {
            if (oldTime < FinishTime)
            {
                FinishTime = oldTime;
            }
        }
        else
        {
            FinishTime = oldTime;
        }

        // If cp is below mp, the step is mp; otherwise it is bet_min_inc. For example, cp 100 and
        // mp 50 with a minimum increment of 10 give needCp 110.
        this.betPoint = betInfo.cp < betInfo.mp ? betInfo.mp : GameCore.NewStaticData.Instance.UnionPveSystemConfig.bet_min_inc;
        int needCp = betInfo.cp + this.betPoint;
        // When another player (u nonzero and not the current player) holds the top bid, betPoint
        // becomes the full needCp, 110 in the example above.
        if (betInfo.u != GameInfo.mPlayerID && betInfo.u != 0)
        {
            this.betPoint = needCp;
        }
        // Affordability is checked against the player's Julebu_Gx bank balance.
        CanBet = this.betPoint <= GameInfo.GetBankInfo(BankAttType.Julebu_Gx);
        // The button shows only while the close time is still ahead of the current server time.
        // Once it has passed, the expired text depends on whether lt is zero.
        ShowButton = FinishTime > MonoTimer.CurServerTime;
        if (ShowButton)
        {
            ButtonLabel = string.Format(NLocalizer.get_single().get_info(3000382), needCp);
        }
        if (!ShowButton)
        {
            if (betInfo.lt == 0)
            {
                ExpiredLabel = NLocalizer.get_single().get_info(30000002);
            }
            else
            {
                ExpiredLabel = NLocalizer.get_single().get_info(3000447);
            }
        }
        else
        {
            ExpiredLabel = string.Empty;
        }
        ItemId = betInfo.iId;
        Item.count = 1;
        Item.id = GameCore.NewStaticData.Instance.GetIconID(betInfo.iId);
        Item.n = GameCore.NewStaticData.Instance.GetName(betInfo.iId);
        Item.quality = GameCore.NewStaticData.Instance.GetQuality(betInfo.iId);
        Id = betInfo._id;
        cp = betInfo.cp;
    }
}
