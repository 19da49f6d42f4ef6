/*
 * Shows one draft entry: its title, frame, card preview, activity tag, cash or diamond price,
 * countdown and helper text, and lets the player open its detail page. SetInfo binds a NiuDan and
 * runs TimeUpdate once straight away. After that, every MonoTimer tick runs TimeUpdate again,
 * which rebuilds the timer labels and picks the effective price into mEndPrice. OnPressDraftBtn
 * passes that last computed mEndPrice, with the NiuDan, to DraftDetailPage through cached
 * DraftDetailParams.
 */
using GameCore;
using NetworkFrame;
using ResourceLoad;
using System;
using UnityEngine;
using UIManager;

public class DraftItemController : MonoBehaviour
{
    public UILabel TitleLabel;
    public UILabel SubtitleLabel;
    public UISprite ItemFrameSprite;
    public GameObject ActivityGo;
    public UILabel ActivityLabel;
    public GameObject LeftTimeGo;
    public UILabel LeftTimeLabel;

    public UISprite CardFrameSprite;
    public UILabel CardQualityLabel;
    public UITexture CardTexture;
    public UISprite CardUnknwon;

    public GameObject DiamondGo;
    public UILabel DiamondLabel;
    public GameObject CashGo;
    public UILabel CashLabel;

    public UILabel FreeLabel;
    public UILabel AssistLabel;

    public UIButtonKeyMessage DraftButtonKeyMessage;

    NiuDan mNiuDan;

    /// <summary>
    /// Stays false until SetInfo has bound a NiuDan; until then TimeUpdate returns at once.
    /// </summary>
    bool mInit = false;

    /// <summary>
    /// Price last picked by TimeUpdate (discount, FP, JB, or 0 for a free draw); it is handed to
    /// the detail page.
    /// </summary>
    int mEndPrice;
    /// <summary>
    /// Cleared by TimeUpdate once the end time t2 has passed, and set again by SetInfo; while
    /// false, OnPressDraftBtn only shows a dialog.
    /// </summary>
    bool mActive = true;

    void Awake()
    {
        // Removing in OnDestroy with a new delegate of the same method and target works because
        // delegates compare by target and method.
        MonoTimer.TimeUpdate += new MonoTimer.TimeUpdateCallBack(TimeUpdate);
    }

    void OnDestroy()
    {
        MonoTimer.TimeUpdate -= new MonoTimer.TimeUpdateCallBack(TimeUpdate);
    }

    public void TimeUpdate(DateTime serveTime)
    {
        if (!mInit)
        {
            return;
        }
        if (mNiuDan == null)
        {
            return;
        }

        // Every time check below uses timel, the Unix seconds of the local clock.
        int timel = (int)Utility.ConvertToUnixTimestamp(DateTime.Now);

        // t1 is a start time where 0 means none. The end countdown only shows once the start has
        // passed; before that the timer is hidden.
        if (mNiuDan.t1 == 0 || (mNiuDan.t1 > 0 && mNiuDan.t1 < timel))
        {
            if (mNiuDan.t2 == 0)
            {
                LeftTimeGo.SetActive(false);
            }
            else
            {
                LeftTimeGo.SetActive(true);
                if (mNiuDan.t2 > timel)
                {
                    System.TimeSpan timeSpan = System.TimeSpan.FromSeconds(mNiuDan.t2 - timel);
                    // Example: 90000 s is about 1.04 days, so the days text shows 1. TotalDays
                    // equals 1 only at exactly 86400 s. 18125 s falls through to hours, minutes
                    // and seconds: 5, 2, 5.
                    if (timeSpan.TotalDays > 1)
                    {
                        LeftTimeLabel.text = string.Format(NLocalizer.get_single().get_info(9010037), (int)timeSpan.TotalDays);
                    }
                    else if (timeSpan.TotalDays == 1)
                    {
                        LeftTimeLabel.text = string.Format(NLocalizer.get_single().get_info(9010038), (int)timeSpan.TotalDays);
                    }
                    else
                    {
                        LeftTimeLabel.text = string.Format(NLocalizer.get_single().get_info(9010039), (int)timeSpan.TotalHours, timeSpan.Minutes, timeSpan.Seconds);
                    }
                }
                else
                {
                    // The end has passed: block the button and show a zero countdown.
                    mActive = false;
                    LeftTimeLabel.text = string.Format(NLocalizer.get_single().get_info(9010039), 0, 0, 0);
                }
            }
        }
        else
        {
            LeftTimeGo.SetActive(false);
        }

        // The discount price djb only counts when it is below jb and its window dt1..dt2 is open
        // (0 means no bound). Otherwise the price falls back to FP when fp > 0 and FP is below the
        // bank's fp, else to JB when jb > 0. If neither holds, the label and mEndPrice keep their
        // old values.
        if (mNiuDan.djb < mNiuDan.jb)
        {    
            if (mNiuDan.dt1 == 0 || (mNiuDan.dt1 > 0 && mNiuDan.dt1 < timel))
            {
                if (mNiuDan.dt2 == 0 || (mNiuDan.dt2 > timel))
                {
                    // For cash entries (en_nt 1) the diamond label stays untouched, but mEndPrice
                    // is still set.
                    if (mNiuDan.en_nt == 0)
                    {
                        DiamondLabel.text = mNiuDan.djb.ToString();
                    }
                    mEndPrice = mNiuDan.djb;

                    // A discount end time replaces the countdown set by the t1/t2 block above. It
                    // is always positive here because dt2 > timel was checked.
                    if (mNiuDan.dt2 > 0)
                    {
                        LeftTimeGo.SetActive(true);
                        System.TimeSpan timeSpan = System.TimeSpan.FromSeconds(mNiuDan.dt2 - timel);
                        if (timeSpan.TotalDays > 1)
                        {
                            LeftTimeLabel.text = string.Format(NLocalizer.get_single().get_info(9010037), (int)timeSpan.TotalDays);
                        }
                        else if (timeSpan.TotalDays == 1)
                        {
                            LeftTimeLabel.text = string.Format(NLocalizer.get_single().get_info(9010038), (int)timeSpan.TotalDays);
                        }
                        else
                        {
                            LeftTimeLabel.text = string.Format(NLocalizer.get_single().get_info(9010039), (int)timeSpan.TotalHours, timeSpan.Minutes, timeSpan.Seconds);
                        }
                    }
                    else
                    {
                        LeftTimeGo.SetActive(false);
                    }
                }
                else
                {
                    if (mNiuDan.fp > 0 && mNiuDan.FP < (int)GameInfo.Bank.fp)
                    {
                        if (mNiuDan.en_nt == 0)
                        {
                            DiamondLabel.text = mNiuDan.FP.ToString();
                        }
                        mEndPrice = mNiuDan.FP;
                    }
                    else if (mNiuDan.jb > 0)
                    {
                        if (mNiuDan.en_nt == 0)
                        {
                            DiamondLabel.text = mNiuDan.JB.ToString();
                        }
                        mEndPrice = mNiuDan.JB;
                    }
                }
            }
            else
            {
                if (mNiuDan.fp > 0 && mNiuDan.FP < (int)GameInfo.Bank.fp)
                {
                    if (mNiuDan.en_nt == 0)
                    {
                        DiamondLabel.text = mNiuDan.FP.ToString();
                    }
                    mEndPrice = mNiuDan.FP;
                }
                else if (mNiuDan.jb > 0)
                {
                    if (mNiuDan.en_nt == 0)
                    {
                        DiamondLabel.text = mNiuDan.JB.ToString();
                    }
                    mEndPrice = mNiuDan.JB;
                }
            }
        }
        else
        {
            if (mNiuDan.fp > 0 && mNiuDan.FP < (int)GameInfo.Bank.fp)
            {
                if (mNiuDan.en_nt == 0)
                {
                    DiamondLabel.text = mNiuDan.FP.ToString();
                }
                mEndPrice = mNiuDan.FP;
            }
            else if (mNiuDan.jb > 0)
            {
                if (mNiuDan.en_nt == 0)
                {
                    DiamondLabel.text = mNiuDan.JB.ToString();
                }
                mEndPrice = mNiuDan.JB;
            }
        }

        // The daily count comes from dailyInfo only when that record's day d is today; otherwise
        // it counts as 0. Example: 2 used of fc 5 shows the text then "2/5".
        int currentTotal = 0;
        AssistLabel.text = string.Empty;
        if (mNiuDan.fc > 0)
        {
            if (GameInfo.Bank.dailyInfo.dailyDic.ContainsKey(mNiuDan._id) && MonoTimer.IsTodayByDay(GameInfo.Bank.dailyInfo.d))
            {
                currentTotal = GameInfo.Bank.dailyInfo.dailyDic[mNiuDan._id].a;
            }
            AssistLabel.text = NLocalizer.get_single().get_info(53083) + currentTotal + "/" + mNiuDan.fc;
        }

        // For sc 1 this replaces the daily-count text with the count stored in nuDic, if there is
        // one.
        if (mNiuDan.sc == 1)
        {
            if (GameInfo.Bank.nuDic.ContainsKey(mNiuDan._id))
            {
                AssistLabel.text = NLocalizer.get_single().get_info(3000105) + GameInfo.Bank.nuDic[mNiuDan._id].a;
            }
        }

        // A free draw is waiting: nuDic holds a future time t, the entry allows free draws (t > 0)
        // and the daily cap is not reached (fc 0 means no cap). The wait shows as days from 3 days
        // up, else as padded hh:mm:ss.
        if (GameInfo.Bank.nuDic.ContainsKey(mNiuDan._id) && GameInfo.Bank.nuDic[mNiuDan._id].t > timel && mNiuDan.t > 0)
        {
            if (currentTotal < mNiuDan.fc || mNiuDan.fc == 0)
            {
                System.TimeSpan timeSpan = System.TimeSpan.FromSeconds(GameInfo.Bank.nuDic[mNiuDan._id].t - timel);
                if (timeSpan.TotalDays >= 3)
                {
                    AssistLabel.text = NLocalizer.get_single().get_format_info(19001, (int)timeSpan.TotalDays + NLocalizer.get_single().get_info(22009));
                }
                else
                {
                    AssistLabel.text = NLocalizer.get_single().get_format_info(19001, Utility.FormatIndex2((int)timeSpan.TotalHours) + ":" + Utility.FormatIndex2(timeSpan.Minutes) + ":" + Utility.FormatIndex2(timeSpan.Seconds));
                }
            }
        }
        else
        {
            // A free draw is ready now. It overrides every price above: the label shows 0 even for
            // cash entries, and mEndPrice is 0.
            if (mNiuDan.t > 0)
            {
                if (currentTotal < mNiuDan.fc || mNiuDan.fc == 0)
                {
                    AssistLabel.text = Utility.GreenColor(NLocalizer.get_single().get_info(19002));
                    DiamondLabel.text = "0";
                    mEndPrice = 0;
                }
            }
        }      
    }

    /// <summary>
    /// key goes onto the button message so that OnPressDraftBtn receives it. mInit is set before
    /// the closing TimeUpdate call so that call is not skipped.
    /// </summary>
    public void SetInfo(int key, NiuDan niuDan)
    {
        mActive = true;

        mNiuDan = niuDan;

        DraftButtonKeyMessage.key = key;

        TitleLabel.text = mNiuDan.n;
        SubtitleLabel.text = mNiuDan.en_n2;

        ItemFrameSprite.spriteName = GameInfo.GetNewShopCardFrame(mNiuDan.en_nb);

        CardQualityLabel.text = mNiuDan.d;
        CardFrameSprite.spriteName = GetCardFrameSpriteName(mNiuDan.en_fq);

        // A positive en_fid loads that card's texture, which arrives through a callback. Otherwise
        // the unknown-card sprite shows.
        if (mNiuDan.en_fid > 0)
        {
            CardUnknwon.enabled = false;
            CardTexture.enabled = true;
            TextureHandler.Instance.LoadCard(mNiuDan.en_fid.ToString(), delegate(Texture2D _tex)
            {
                CardTexture.mainTexture = _tex;
            });
        }
        else
        {
            CardUnknwon.enabled = true;
            CardTexture.enabled = false;
        }

        if (string.IsNullOrEmpty(mNiuDan.en_dt))
        {
            ActivityGo.SetActive(false);
        }
        else
        {
            ActivityGo.SetActive(true);
            ActivityLabel.text = mNiuDan.en_dt;
        }

        mInit = true;

        // Cash entries show "$" plus en_c and hide the diamond group. TimeUpdate then leaves
        // DiamondLabel alone except for the free-draw case.
        if (mNiuDan.en_nt == 1)
        {           
            CashGo.SetActive(true);
            DiamondGo.SetActive(false);
            CashLabel.text = "$" + mNiuDan.en_c;
        }
        else
        {
            CashGo.SetActive(false);
            DiamondGo.SetActive(true);
        }

        // Runs at once so the price and timers are right before the next timer tick.
        TimeUpdate(MonoTimer.CurServerTime);
    }

    /// <summary>
    /// Checks run in order: entry expired, card bag at 300, then rp reaching niudan_rp.
    /// </summary>
    void OnPressDraftBtn(int key)
    {
        if (!mActive)
        {
            UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, string.Empty, (int)TiShengType.TS_DraftCantJion, false);
            return;
        }
        if (GameInfo.Cards.Count >= 300)
        {
            UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, string.Empty, (int)TiShengType.TS_CardBagCantAdd, false);
            return;
        }
        // If rp already reaches the limit, one confirm dialog shows. Otherwise it checks whether
        // the draw's remaining count - 1 steps of mNiuDan.rp would reach it. Example: rp 90, count
        // 10, step 2, limit 100 gives 90 + 18 = 108 ≥ 100, so the second dialog shows. Only the
        // "confirm" reply goes on.
        if (GameInfo.Bank.rp >= NewStaticData.Instance.SystemConfig.data.niudan_rp)
        {
            UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmCancel,
                (int)TiShengType.TS_ConfirmOperation,
                (int)TiShengType.TS_ConfirmDraftMaxCost,
                delegate(string msg)
                {
                    if (msg == "confirm")
                    {
                        // Caches DraftViewPage as the page to return to. It also caches
                        // DraftDetailParams, which DraftDetailPageController.PageStart reads back
                        // for the NiuDan and end price.
                        Single<UIHelper>.Instance.SaveCachePageParams(new BaseUiParams(UIType.UI_PAGE, "DraftViewPage"), new DraftDetailParams(UIType.UI_PAGE, "DraftDetailPage", mNiuDan, mEndPrice));
                        UIHandler.Instance.ShowPage("DraftDetailPage");
                    }
                },
                false);
        }
        else if (GameInfo.Bank.rp + (mNiuDan.count - 1) * mNiuDan.rp >= NewStaticData.Instance.SystemConfig.data.niudan_rp)
        {
            UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmCancel,
                (int)TiShengType.TS_ConfirmOperation,
                (int)TiShengType.TS_ConfirmDraftMaxCostOne,
                delegate(string msg)
                {
                    if (msg == "confirm")
                    {
                        Single<UIHelper>.Instance.SaveCachePageParams(new BaseUiParams(UIType.UI_PAGE, "DraftViewPage"), new DraftDetailParams(UIType.UI_PAGE, "DraftDetailPage", mNiuDan, mEndPrice));
                        UIHandler.Instance.ShowPage("DraftDetailPage");
                    }
                },
                false);
        }
        else
        {
            Single<UIHelper>.Instance.SaveCachePageParams(new BaseUiParams(UIType.UI_PAGE, "DraftViewPage"), new DraftDetailParams(UIType.UI_PAGE, "DraftDetailPage", mNiuDan, mEndPrice));

            UIHandler.Instance.ShowPage("DraftDetailPage");
        }
    }

    /// <summary>
    /// Quality is shifted by one and appended without padding: 0 gives "DRAFT_RARE_01", 9 gives
    /// "DRAFT_RARE_010".
    /// </summary>
    string GetCardFrameSpriteName(int quality)
    {
        return "DRAFT_RARE_0" + (int)(quality + 1);
    }
}
