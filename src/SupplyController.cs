/*
 * One supply popup with modes chosen by m_type: 1 sells stamina (en), 2 sells energy (sp) and 3
 * buys sponsor coins; 0 and other values hide the tips. Show takes the mode from the page
 * parameters, then requests VIEWSPECIALITEM. Its callback stores the reply in the shared
 * TopTitleController.data before SetInfo draws the mode, so later prices and counts come from that
 * reply. Mode 3 fetches sponsor data separately, and OnBuy dispatches to the matching purchase.
 * Each purchase callback fetches fresh data so the popup redraws, while Update keeps the clock and
 * refill time current every frame.
 */
using System.Collections.Generic;
using UnityEngine;

using NetworkFrame;
using UIManager;
using System;
using GameCore;

public class SupplyController : MonoBehaviour
{

    public UILabel TitleLabel;
    public UILabel DiamondLabel;
    public UILabel LeftTimeLabel;

    public GameObject CoinGo;
    public UILabel CoinLabel;

    public GameObject StaminaGo;
    public UILabel StaminaLabel;

    public GameObject EnergyGo;
    public UILabel EnergyLabel;

    public GameObject TipsGo;
    public UILabel TimeLabel;
    public UILabel TimeLabel2;
    public UILabel TipsLabel;

    bool inited = false;

    /// <summary>
    /// Popup mode: 1 is stamina, 2 is energy and 3 is coin. Show and SetInfo set it; Update, the
    /// tips and OnBuy read it.
    /// </summary>
    private int m_type;

    /// <summary>
    /// Count from the last sponsor reply, data[1] - data[0]; BuyCoin sends a request only while it
    /// is above zero.
    /// </summary>
    private int sponsorTime = 0;

    void Start()
    {
        if (inited == false)
        {
            inited = true;
            Show();
        }
    }

    /// <summary>
    /// Re-enabling redraws only after the first Start, because OnEnable runs before Start on first
    /// activation.
    /// </summary>
    void OnEnable()
    {
        if (inited == true)
        {
            Show();
        }
    }

    void GetSponserGiftCallBack(uint msgId, object msg)
    {
        GetSponserData data = msg as GetSponserData;

        // Starts at the first level and moves to each next level whose limit[0] is at most
        // Bank.ex, stopping at the first one that is higher. For example, limits 0, 100 and 300
        // with ex 150 pick the second level.
        CommonTeamExpData levelItem = NewStaticData.Instance.TeamExpList.GetElement<CommonTeamExpData>(0);
        foreach (var level in NewStaticData.Instance.TeamExpList)
        {
            if (GameInfo.Bank.ex >= level.limit[0])
            {
                levelItem = level;
            }
            else
            {
                break;
            }
        }


        // Only sets and items with r equal to 100 and item id 30003 count. The shown amount is the
        // set's a times the item's a, formatted with the "0,000" pattern; for example, 4 x 3000
        // gives 12,000 under comma grouping.
        foreach (var itemSet in levelItem.sponser)
        {
            if (itemSet.r == 100)
            {
                foreach (var item in itemSet.i)
                {
                    if (item.r == 100 && item.i == 30003)
                    {
                        CoinLabel.text = "X " + string.Format("{0:0,000}", itemSet.a * item.a);
                    }
                }
            }
        }

        // sponsorTime is kept for BuyCoin; data[2] goes into the diamond label.
        sponsorTime = data.data[1] - data.data[0];
        LeftTimeLabel.text = string.Format(NLocalizer.get_single().get_info(9000110), sponsorTime);
        DiamondLabel.text = data.data[2].ToString();
    }

    void Show()
    {
        if (inited == false)
            return;

        // The page parameters are read once and cleared, so a later Show without new parameters
        // falls back to mode 1.
        SupplyParams param = Single<UIHelper>.Instance.CurPagePrams as SupplyParams;
        Single<UIHelper>.Instance.CurPagePrams = null;

        if (param != null)
        {
            m_type = param.m_supply_type;
        }
        else
        {
            m_type = 1;
        }

        UpdateViewSpecialItem();
    }

    void Update()
    {
        // Runs every frame so the server clock and refill time stay current.
        UpdateTips(m_type);
    }

    void UpdateTips(int type)
    {
        // Only the time-of-day part of the server time is shown, with each part padded to two
        // digits.
        TimeSpan timeNow = MonoTimer.CurServerTime.TimeOfDay;
        if (m_type == 1)
        {
            TimeLabel.text = string.Format(NLocalizer.get_single().get_info(9010019), timeNow.Hours.ToString().PadLeft(2, '0'), timeNow.Minutes.ToString().PadLeft(2, '0'), timeNow.Seconds.ToString().PadLeft(2, '0'));
            if (GameInfo.Bank.en >= GameInfo.MAXENGRY)
            {
                TimeLabel2.text = string.Format(NLocalizer.get_single().get_info(9010020), 0, 0);
            }
            else
            {
                // The missing amount divided by the restore setting is taken as seconds. The shown
                // minutes are raised by one, and 59 rolls into the next hour; for example, 3540 s
                // is 0 h 59 min and shows as 1 h 0 min.
                TimeSpan timeStamina = TimeSpan.FromSeconds((GameInfo.MAXENGRY - GameInfo.Bank.en) / NewStaticData.Instance.SystemConfig.data.energy_restore);
                if (timeStamina.Minutes + 1 >= 60)
                {
                    TimeLabel2.text = string.Format(NLocalizer.get_single().get_info(9010020), timeStamina.Hours + 1, timeStamina.Minutes + 1 - 60);
                }
                else
                {
                    TimeLabel2.text = string.Format(NLocalizer.get_single().get_info(9010020), timeStamina.Hours, timeStamina.Minutes + 1);
                }
            }
        }
        else if (m_type == 2)
        {
            TimeLabel.text = string.Format(NLocalizer.get_single().get_info(9010019), timeNow.Hours.ToString().ToString().PadLeft(2, '0'), timeNow.Minutes.ToString().PadLeft(2, '0'), timeNow.Seconds.ToString().PadLeft(2, '0'));
            // Same as mode 1, but with sp, MAXSP, spirit_restore and text 9010021.
            if (GameInfo.Bank.sp >= GameInfo.MAXSP)
            {
                TimeLabel2.text = string.Format(NLocalizer.get_single().get_info(9010021), 0, 0);
            }
            else
            {
                TimeSpan timeStamina = TimeSpan.FromSeconds((GameInfo.MAXSP - GameInfo.Bank.sp) / NewStaticData.Instance.SystemConfig.data.spirit_restore);
                if (timeStamina.Minutes + 1 >= 60)
                {
                    TimeLabel2.text = string.Format(NLocalizer.get_single().get_info(9010021), timeStamina.Hours + 1, timeStamina.Minutes + 1 - 60);
                }
                else
                {
                    TimeLabel2.text = string.Format(NLocalizer.get_single().get_info(9010021), timeStamina.Hours, timeStamina.Minutes + 1);
                }
            }
        }
    }

    void UpdateViewSpecialItem()
    {
        NetworkArgument arg = new NetworkArgument();
        arg.AddParam("uid", GameInfo.mUserID.ToString());
        NetworkHandler.Instance.Request((uint)NetworkCommand.VIEWSPECIALITEM, arg, ViewSpecialItemCallBack, ActiveTaskMgr.ErrorMessageCallBack);
    }

    void ViewSpecialItemCallBack(uint msgId, object msg)
    {
        // The reply replaces the shared TopTitleController.data, which the buy checks here and in
        // BuyEnegySpController read.
        TopTitleController.data = msg as ViewSpecialItem;
        SetInfo(m_type);
    }

    void SetInfo(int type)
    {
        m_type = type;
        // Exactly one of the coin, stamina and energy panels is shown for modes 1 to 3; for 0 or
        // any other value all three are hidden.
        CoinGo.SetActive(m_type == 3);
        StaminaGo.SetActive(m_type == 1);
        EnergyGo.SetActive(m_type == 2);
        switch (m_type)
        {
            case 0:
                TipsGo.SetActive(false);
                break;
            case 1:
                TipsGo.SetActive(true);
                UpdateTips(m_type);
                TipsLabel.text = NLocalizer.get_single().get_info(53065);
                TitleLabel.text = NLocalizer.get_single().get_info(9000092);
                // The count en2 - en1 and the stamina price p1 both come from the VIEWSPECIALITEM
                // reply.
                LeftTimeLabel.text = string.Format(NLocalizer.get_single().get_info(9000096), TopTitleController.data.data.en2 - TopTitleController.data.data.en1);

                int Stamina = (int)GameInfo.Bank.en;
                int BuyStamina = 0;
                // Below the cap, the after-purchase value adds a full MAXENGRY; for example, en 30
                // and cap 120 give the arguments 30, 120, 150, 120. At the cap it adds 0.
                if (GameInfo.Bank.en < GameInfo.MAXENGRY)
                {
                    BuyStamina = GameInfo.MAXENGRY;
                }
                StaminaLabel.text = string.Format(NLocalizer.get_single().get_info(9000094), Stamina, GameInfo.MAXENGRY, Stamina + BuyStamina, GameInfo.MAXENGRY);
                DiamondLabel.text = TopTitleController.data.data.p1.ToString();
                break;
            case 2:
                TipsGo.SetActive(true);
                UpdateTips(m_type);
                TipsLabel.text = NLocalizer.get_single().get_info(53064);
                TitleLabel.text = NLocalizer.get_single().get_info(9000091);
                LeftTimeLabel.text = string.Format(NLocalizer.get_single().get_info(9000097), TopTitleController.data.data.sp2 - TopTitleController.data.data.sp1);

                int Sp = (int)GameInfo.Bank.sp;
                int BuySp = 0;
                if (Sp < GameInfo.MAXSP)
                {
                    BuySp = GameInfo.MAXSP;
                }
                EnergyLabel.text = string.Format(NLocalizer.get_single().get_info(9000095), Sp, GameInfo.MAXSP, Sp + BuySp, GameInfo.MAXSP);

                DiamondLabel.text = TopTitleController.data.data.p2.ToString();
                break;
            case 3:
                TipsGo.SetActive(false);
                TitleLabel.text = NLocalizer.get_single().get_info(9000109);
                NetworkArgument arg1 = new NetworkArgument();
                arg1.AddParam("uid", GameInfo.mUserID.ToString());
                // Coin data comes from a separate GETSPONSERDATA request; its callback fills the
                // coin, count and diamond labels.
                NetworkHandler.Instance.Request((uint)NetworkCommand.GETSPONSERDATA, arg1, GetSponserGiftCallBack, ActiveTaskMgr.ErrorMessageCallBack, true, true);
                break;

            default:
                TipsGo.SetActive(false);
                break;
        }
    }

    void OnBuy()
    {
        // Mode 0 and unknown values do nothing.
        switch (m_type)
        {
            case 0:
                break;
            case 1:
                BuyStamina();
                break;
            case 2:
                BuyEnergy();
                break;
            case 3:
                BuyCoin();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Checks that the bank is below its cap, that a purchase is left and that there are enough
    /// diamonds for p1. The request then goes out with no confirm dialog and asks for item 30005.
    /// </summary>
    void BuyStamina()
    {
        if (GameCore.GameInfo.Bank.en >= GameCore.GameInfo.MAXENGRY)
        {
            string info = NLocalizer.get_single().get_info(53054);
            info = string.Format(info);
            UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, null, info);
            return;
        }

        if (EnoughEnTime() == false)
        {
            return;
        }

        if (PredicateTool.CheckDiamond(TopTitleController.data.data.p1) == false)
        {
            return;
        }

        #region 执行购买体力操作
        Dictionary<string, object> jsonData = new Dictionary<string, object>();
        Single<TalkingDataMgr>.Instance.EventOnEvent("BuyStamina", jsonData);
        NetworkArgument arg = new NetworkArgument();
        arg.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
        arg.AddParam("iid", 30005.ToString());
        NetworkHandler.Instance.Request((uint)NetworkCommand.BUYSPECIALITEM, arg, BuySpecialItemCallBack, ActiveTaskMgr.ErrorMessageCallBack);

        #endregion

    }

    void BuyEnergy()
    {
        // Uses text 53055 when sp is full; the request asks for item 30007 at price p2.
        if (GameCore.GameInfo.Bank.sp >= GameCore.GameInfo.MAXSP)
        {
            string info = NLocalizer.get_single().get_info(53055);
            info = string.Format(info);
            UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, null, info);
            return;
        }

        if (EnoughSpTime() == false)
        {
            return;
        }

        if (PredicateTool.CheckDiamond(TopTitleController.data.data.p2) == false)
        {
            return;
        }

        #region 执行购买精力操作
        Dictionary<string, object> jsonData = new Dictionary<string, object>();
        Single<TalkingDataMgr>.Instance.EventOnEvent("BuyEnergy", jsonData);
        NetworkArgument arg = new NetworkArgument();
        arg.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
        arg.AddParam("iid", 30007.ToString());
        NetworkHandler.Instance.Request((uint)NetworkCommand.BUYSPECIALITEM, arg, BuySpecialItemCallBack, ActiveTaskMgr.ErrorMessageCallBack);
        #endregion
    }

    void BuyCoin()
    {
        // With no sponsor count left, a recharge dialog with text 53122 is shown instead.
        if (sponsorTime > 0)
        {
            NetworkArgument arg1 = new NetworkArgument();
            arg1.AddParam("uid", GameInfo.mUserID.ToString());
            NetworkHandler.Instance.Request((uint)NetworkCommand.BUYSPONSER, arg1, BuySponsorCallBack, ActiveTaskMgr.ErrorMessageCallBack);
        }
        else
        {
            UIHandler.Instance.ShowDialog(DialogStyle.DS_RechargeCancel, null, NLocalizer.get_single().get_info(53122));
        }
    }

    void BuySponsorCallBack(uint msgId, object msg)
    {
        BuySponserData data = msg as BuySponserData;


        List<AttElement> atts = GameInfo.GetAddedBankInfo(data.i1);

        // With a TopTitleController present, the items go to its coin effect; without one, they
        // are added to GameInfo directly.
        if (TopTitleController.Instance != null)
        {
            TopTitleController.Instance.SetCoinVfxParams(data.i1);
            TopTitleController.Instance.PlayCoinVfx();
        }
        else
        {
            GameInfo.AddItems(data.i1);
        }

        // When ActivePage is the current page, its PageStart runs again.
        if (UIManager.UIHandler.Instance.GetCurrentPageName() == "ActivePage")
        {
            UIManager.UIHandler.Instance.GetCurrentPage().GetComponent<ActivePageController>().PageStart();
        }


        // Fetching sponsor data again updates sponsorTime and the labels for the next BuyCoin.
        NetworkArgument arg1 = new NetworkArgument();
        arg1.AddParam("uid", GameInfo.mUserID.ToString());
        NetworkHandler.Instance.Request((uint)NetworkCommand.GETSPONSERDATA, arg1, GetSponserGiftCallBack, ActiveTaskMgr.ErrorMessageCallBack, true, true);
    }

    void BuySpecialItemCallBack(uint msgId, object msg)
    {
        BuySpecialItem data = msg as BuySpecialItem;
        // Added items are read before SetBankInfo writes the reply into the bank; the popup shows
        // that list once ItemGroupInfoControl is ready.
        List<AttElement> atts = GameInfo.GetAddedBankInfo(data.i1);
        GameInfo.SetBankInfo(data.i1);
        UIHandler.Instance.ShowControl("ItemGroupInfoControl", (obj) =>
        {
            ItemGroupInfoController itemInfo = obj.GetComponent<ItemGroupInfoController>();
            itemInfo.Init().SetItems(atts, null, null, null, null);
        });
        // Also hides the separate stamina and energy popup by its control name.
        UIHandler.Instance.HideControl("BuyEnegySpControl");

        if (TopTitleController.Instance != null)
        {
            TopTitleController.Instance.ViewSpecilaItem();
        }
        // Re-fetches the item data, then redraws the same mode with the bank already updated by SetBankInfo.
        UpdateViewSpecialItem();
    }

    #region 各种判断购买条件是否符合
    /// <summary>
    /// Purchases are allowed only while en1 &lt; en2; otherwise a recharge dialog with text 13212
    /// appears and false ends the caller's purchase.
    /// </summary>
    bool EnoughEnTime()
    {
        bool enough = TopTitleController.data.data.en1 < TopTitleController.data.data.en2;
        if (enough == false)
        {
            UIHandler.Instance.ShowDialog(DialogStyle.DS_RechargeCancel, string.Empty, NLocalizer.get_single().get_info(13212));
        }

        return enough;
    }

    /// <summary>
    /// Same rule for sp1 and sp2, with the same dialog.
    /// </summary>
    bool EnoughSpTime()
    {
        bool enough = TopTitleController.data.data.sp1 < TopTitleController.data.data.sp2;
        if (enough == false)
        {
            UIHandler.Instance.ShowDialog(DialogStyle.DS_RechargeCancel, string.Empty, NLocalizer.get_single().get_info(13212));
        }
        return enough;
    }

    #endregion

    void OnClose()
    {
        UIHandler.Instance.HideControl("SupplyControl");
    }
}
