/*
 * Runs one entry in a card-draw list. SetInfo takes a NiuDan record, maps its i field to another
 * id through a fixed table, sets the frame sprites and effect tint from card and record quality,
 * and fills the labels once. It then registers a one-second repeating timer, keyed by the record's
 * _id, that calls UpdateView again; OnDisable removes that timer by the same key. UpdateView
 * compares the record's time fields with the current Unix time to set the remaining time, sale or
 * regular price, free-use counts and cooldown tip, and it can clear m_active. OnPick checks
 * m_active and the card count, then sends request 10111, and PickCallback updates GameInfo.Bank
 * and opens ShowCardsPage.
 */
using System;
using System.Collections.Generic;
using GameCore;
using NetworkFrame;
using UnityEngine;
using UIManager;
using LitJson;

public class PickItemController : MonoBehaviour
{
    public GameObject Activity;

    public UILabel ActivityName;

    public GameObject Common;

    public UISprite jb_icon;

    public UISprite fp_icon;

    public UILabel Price;

    public GameObject Deals;

    public UILabel PriceNow;

    public UILabel PriceOld;

    public UILabel DealsTip;

    public GameObject RemainTime;

    public UILabel RemainTimeValue;

    public UILabel Title;

    public UILabel PickName;

    public UILabel Tip;
    public UILabel Des1;
    public UILabel Des2;

    public UISprite effect;

    /// <summary>
    /// OnEnable sets this to true and UpdateView sets it to false once the t2 end time has passed;
    /// while it is false, OnPick shows a dialog instead of sending a request.
    /// </summary>
    private bool m_active;
    private float t = 0;
    private float timing;
    public UISprite BottomQuality;
    public UISprite TopQuality;
    public CardShower cardShower;
    /// <summary>
    /// Holds the record this entry shows. It stays null until SetInfo runs, which is why OnDisable
    /// checks it before removing the timer.
    /// </summary>
    private NiuDan mNiuDan;

    private void Awake()
    {
    }

    private void OnEnable()
    {
        m_active = true;
    }

    /// <summary>
    /// Rebuilds every label from mNiuDan and GameInfo.Bank. SetInfo calls it once and the timer
    /// calls it each second after that, so mNiuDan must already be set. Each branch writes the
    /// labels it owns so that text from the previous tick does not remain.
    /// </summary>
    private void UpdateView()
    {
        // Whole seconds since the Unix epoch. Every t, dt and cooldown field below is compared
        // with, or subtracted from, this value as seconds.
        int now = (int)Utility.ConvertToUnixTimestamp(DateTime.Now);
        // A t1 of 0 means the window has no start; otherwise this block runs only once t1 is in
        // the past. While t1 is still in the future, RemainTime and m_active are left as they
        // were.
        if(mNiuDan.t1 == 0 || (mNiuDan.t1 > 0 && mNiuDan.t1 < now))
        {
            if(mNiuDan.t2 == 0)
            {//不限时
                RemainTime.SetActive(false);
            }
            else if( mNiuDan.t2 > now)
            {//限时中
                TimeSpan leftTime = TimeSpan.FromSeconds(mNiuDan.t2 - now);

                // Three days or more shows a day count: 280000 s gives 3. Under three days shows
                // hours:minutes:seconds, and the hours are not wrapped at 24: 90061 s gives
                // 25:01:01.
                if (leftTime.TotalDays >= 3)
                {
                    RemainTimeValue.text = Utility.OrangeColor(((int)leftTime.TotalDays).ToString() + NLocalizer.get_single().get_info(22009));
                }
                else
                {
                    RemainTimeValue.text = Utility.OrangeColor(Utility.FormatIndex2((int)leftTime.TotalHours) + ":" + Utility.FormatIndex2(leftTime.Minutes) + ":" + Utility.FormatIndex2(leftTime.Seconds));
                }

                RemainTime.SetActive(true);
            }
            else
            {//时间结束
                RemainTimeValue.text = Utility.OrangeColor("00:00:00");
                RemainTime.SetActive(true);
                // From here OnPick shows the ended dialog instead of requesting. Only OnEnable
                // sets the flag back to true.
                m_active = false;
            }
        }

        // The activity name is shown when f > 0 and the bank either has no nuDic entry for this
        // _id or that entry's a is 0, or else whenever e > 0. In all other cases the plain name d
        // is shown and the activity block is hidden.
        if (mNiuDan.f > 0 && (!GameInfo.Bank.nuDic.ContainsKey(mNiuDan._id) || GameInfo.Bank.nuDic[mNiuDan._id].a == 0))
        {
            ActivityName.text = mNiuDan.d1;
            PickName.text = string.Empty;
            Activity.SetActive(true);
        }
        else if (mNiuDan.e > 0)
        {
            ActivityName.text = mNiuDan.d1;
            PickName.text = string.Empty;
            Activity.SetActive(true);
        }
        else
        {
            PickName.text = mNiuDan.d;
            Activity.SetActive(false);
        }

        // Sale display needs djb below jb and a dt1 start that is 0 or already past. Inside, dt2
        // is the sale end, where 0 means it never ends. PriceNow shows JB and PriceOld shows jb.
        if (mNiuDan.djb < mNiuDan.jb && ((mNiuDan.dt1 == 0) || (mNiuDan.dt1 > 0 && mNiuDan.dt1 < now)))
        {//特价开始时间
            if (mNiuDan.dt2 == 0 || mNiuDan.dt2 > now)
            {//特价切换到普通的时间;
                Common.SetActive(false);
                PriceNow.text = mNiuDan.JB.ToString();
                PriceOld.text = mNiuDan.jb.ToString();
                Deals.SetActive(true);
                if (mNiuDan.dt2 > 0)
                {
                    TimeSpan leftTime = TimeSpan.FromSeconds(mNiuDan.dt2 - now);
                    // Uses the same three-day threshold as RemainTime, but the values go into
                    // localized format templates as arguments.
                    if (leftTime.TotalDays >= 3)
                    {
                        DealsTip.text = string.Format(NLocalizer.get_single().get_info(9000052), (int)leftTime.TotalDays);
                    }
                    else
                    {
                        DealsTip.text = string.Format(NLocalizer.get_single().get_info(9000053), Utility.FormatIndex2((int)leftTime.TotalHours), Utility.FormatIndex2(leftTime.Minutes), Utility.FormatIndex2(leftTime.Seconds));
                    }
                }
                else
                {
                    DealsTip.text = string.Empty;
                }
            }
            else
            {
                // The sale window is over, so the regular price display from the final else branch
                // is used.
                Deals.SetActive(false);

                // The fp price is shown when fp > 0 and FP is strictly below the bank's fp;
                // otherwise JB is shown if jb > 0. If neither holds, the icons and Price keep
                // their previous values.
                if (mNiuDan.fp > 0 && mNiuDan.FP < GameInfo.Bank.fp)
                {
                    jb_icon.enabled = false;
                    fp_icon.enabled = true;
                    Price.text = mNiuDan.FP.ToString();
                }
                else if (mNiuDan.jb > 0)
                {
                    jb_icon.enabled = true;
                    fp_icon.enabled = false;
                    Price.text = mNiuDan.JB.ToString();
                }
                Common.SetActive(true);
            }
        }
        else
        {
            Deals.SetActive(false);

            if (mNiuDan.fp > 0 && mNiuDan.FP < GameInfo.Bank.fp)
            {
                jb_icon.enabled = false;
                fp_icon.enabled = true;
                Price.text = mNiuDan.FP.ToString();
            }
            else if (mNiuDan.jb > 0)
            {
                jb_icon.enabled = true;
                fp_icon.enabled = false;
                Price.text = mNiuDan.JB.ToString();
            }
            Common.SetActive(true);
        }
        //今日已用免费次数
        int freeCount = 0;
        // The used count comes from dailyDic only when dailyInfo.d is today, so a record from an
        // earlier day counts as 0 used. For example, fc 3 with a stale record shows 0/3.
        if (mNiuDan.fc > 0)
        {
            if (GameInfo.Bank.dailyInfo.dailyDic.ContainsKey(mNiuDan._id) && MonoTimer.IsTodayByDay(GameInfo.Bank.dailyInfo.d))
            {
                freeCount = GameInfo.Bank.dailyInfo.dailyDic[mNiuDan._id].a;
            }
            Des1.text = NLocalizer.get_single().get_info(53083) + freeCount + "/" + mNiuDan.fc;
        }
        else
        {
            Des1.text = string.Empty;
        }
        //限时条件的文本信息
        if (mNiuDan.sc == 1 && GameInfo.Bank.nuDic.ContainsKey(mNiuDan._id))
        {
            // When sc is 1 and the bank has a nuDic entry, that entry's a counter is appended to a
            // localized label.
            Des2.text = NLocalizer.get_single().get_info(3000105) + GameInfo.Bank.nuDic[mNiuDan._id].a;
        }
        else
        {
            Des2.text = string.Empty;
        }
        // An fc of 0 means there is no daily cap, so free use then counts as available.
        bool hasFreeLeft = freeCount < mNiuDan.fc || mNiuDan.fc == 0;
        //限时概率提升下方的描述免费倒计时文本
        if (GameInfo.Bank.nuDic.ContainsKey(mNiuDan._id) && GameInfo.Bank.nuDic[mNiuDan._id].t > now && mNiuDan.t > 0 && hasFreeLeft)
        {//今日免费剩余次数和对于冷却时间处理结束
            TimeSpan leftTime = TimeSpan.FromSeconds(GameInfo.Bank.nuDic[mNiuDan._id].t - now);
            if (leftTime.TotalDays >= 3)
            {
                Tip.text = NLocalizer.get_single().get_format_info(19001, ((int)leftTime.TotalDays).ToString() + NLocalizer.get_single().get_info(22009));
            }
            else
            {
                Tip.text = NLocalizer.get_single().get_format_info(19001, Utility.FormatIndex2((int)leftTime.TotalHours) + ":" + Utility.FormatIndex2(leftTime.Minutes) + ":" + Utility.FormatIndex2(leftTime.Seconds));
            }
        }
        else if (mNiuDan.t > 0 && hasFreeLeft)
        {
            Tip.text = Utility.GreenColor(NLocalizer.get_single().get_info(19002));
        }
        else
        {
            Tip.text = string.Empty;
        }
    }

    /// <summary>
    /// Binds this entry to nd. It must run before UpdateView or OnPick, because both read mNiuDan.
    /// </summary>
    public void SetInfo(NiuDan nd)
    {
        mNiuDan = nd;

        Title.text = mNiuDan.n;

        // Rewrites i in place on the record passed in, so the caller's object keeps the mapped id.
        // None of the mapped ids falls in 1001 to 1028, so calling this again on the same record
        // leaves it unchanged.
        if (mNiuDan.i == 1001)
            mNiuDan.i = 10041;
        if (mNiuDan.i == 1002)
            mNiuDan.i = 10140;
        if (mNiuDan.i == 1003)
            mNiuDan.i = 10137;
        if (mNiuDan.i == 1004)
            mNiuDan.i = 10391;
        if (mNiuDan.i == 1005)
            mNiuDan.i = 10580;
        if (mNiuDan.i == 1006)
            mNiuDan.i = 10348;
        if (mNiuDan.i == 1007)
            mNiuDan.i = 10499;
        if (mNiuDan.i == 1008)
            mNiuDan.i = 10651;
        if (mNiuDan.i == 1009)
            mNiuDan.i = 10588;
        if (mNiuDan.i == 1010)
            mNiuDan.i = 10590;
        if (mNiuDan.i == 1011)
            mNiuDan.i = 10596;
        if (mNiuDan.i == 1012)
            mNiuDan.i = 10594;
        if (mNiuDan.i == 1013)
            mNiuDan.i = 10585;
        if (mNiuDan.i == 1014)
            mNiuDan.i = 10592;
        if (mNiuDan.i == 1015)
            mNiuDan.i = 10564;
        if (mNiuDan.i == 1016)
            mNiuDan.i = 10582;
        if (mNiuDan.i == 1017)
            mNiuDan.i = 10046;
        if (mNiuDan.i == 1018)
            mNiuDan.i = 10328;
        if (mNiuDan.i == 1019)
            mNiuDan.i = 10131;
        if (mNiuDan.i == 1020)
            mNiuDan.i = 10039;
        if (mNiuDan.i == 1021)
            mNiuDan.i = 10351;
        if (mNiuDan.i == 1022)
            mNiuDan.i = 10432;
        if (mNiuDan.i == 1023)
            mNiuDan.i = 10389;
        if (mNiuDan.i == 1024)
            mNiuDan.i = 10314;
        if (mNiuDan.i == 1025)
            mNiuDan.i = 10104;
        if (mNiuDan.i == 1026)
            mNiuDan.i = 10141;
        if (mNiuDan.i == 1027)
            mNiuDan.i = 10346;
        if (mNiuDan.i == 1028)
            mNiuDan.i = 10066;

        // The card's q selects the frame pair: 0 to 2 share the blue sprites, and any q above 5 or
        // below 0 falls through to gold.
        CommonCardData cardData = NewStaticData.Instance.PlayerDataList.GetElement(mNiuDan.i);

        switch (cardData.q)
        {
            case 0:
            case 1:
            case 2:
                BottomQuality.spriteName = "Blue01";
                TopQuality.spriteName = "Blue02";
                break;
            case 3:
                BottomQuality.spriteName = "Purple01";
                TopQuality.spriteName = "Purple02";
                break;
            case 4:
                BottomQuality.spriteName = "orange01";
                TopQuality.spriteName = "orange02";
                break;
            case 5:
                BottomQuality.spriteName = "Red01";
                TopQuality.spriteName = "Red02";
                break;
            default:
                BottomQuality.spriteName = "Gold01";
                TopQuality.spriteName = "Gold02";
                break;
        }

        cardShower.set_info(cardData, GameCore.LayoutPosition.LayoutPosition_C, 0, 0, 0);

        // The effect tint follows the record's own q, not the card's. An unlisted q leaves the
        // previous colour in place.
        switch (mNiuDan.q)
        {
            case 0:
                effect.color = Color.white;
                break;
            case 1:
                effect.color = Color.green;
                break;
            case 2:
                effect.color = Color.blue;
                break;
            case 3:
                // Color takes channels from 0 to 1, so the 0–255 values are divided by 255; this
                // gives 160, 32, 240.
                effect.color = new Color(160f / 255f, 32f / 255f, 240f / 255f);
                break;
            case 4:
                effect.color = new Color(255f / 255f, 165f / 255f, 0f);
                break;
            case 5:
                effect.color = Color.red;
                break;
            default:
                break;
        }

        // UpdateView runs immediately so the entry is filled before the first timer tick. The
        // timer key is the _id string that OnDisable uses to remove it.
        UpdateView();
        Single<TimerMgr>.Instance.Wait(1f,() => { UpdateView(); },true,mNiuDan._id.ToString());
    }
    /// <summary>
    /// Stops the one-second refresh. OnEnable does not restart the timer; only another SetInfo call
    /// does.
    /// </summary>
    void OnDisable()
    {
        if (mNiuDan != null)
            Single<TimerMgr>.Instance.Remove(mNiuDan._id.ToString());
    }

    /// <summary>
    /// Toggles only the effect sprite's object, not this entry.
    /// </summary>
    public void SetActive(bool _active)
    {
        effect.gameObject.SetActive(_active);
    }

    /// <summary>
    /// Checks, in order: m_active, the 300-card limit, then either the guide path or the currency
    /// check. Both paths send request 10111 with the same callbacks and log the purchase.
    /// </summary>
    private void OnPick()
    {
        if (!m_active)
        {
            UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, string.Empty, 53201, false);
            return;
        }

        // At 300 or more cards the draw is blocked before any network call.
        if (GameInfo.Cards.Count >= 300)
        {
            UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, string.Empty, 53034, false);
            return;
        }

        //给引导条件使用, 点击第一次寻宝之后完成
        if (NaGuider.get_single().guide_legend_open())
        {
            NetworkArgument arg1 = new NetworkArgument();
            arg1.AddParam("uid", GameInfo.mUserID.ToString());
            arg1.AddParam("iid", mNiuDan._id.ToString());
            arg1.AddParam("count", mNiuDan.count.ToString());
            arg1.AddParam("price", mNiuDan.JB.ToString());
            //保证抽卡的时候必出三星或者三星以上
            int lid = 0;
            // Ends with lid set to the _id of the last card in GameInfo.Cards whose q is 3 or
            // more, or 0 if there is none.
            foreach (var item in GameInfo.Cards)
            {
                if (item.card.q >= 3)
                {
                    lid = item.card._id;
                }
            }
            arg1.AddParam("lid", lid.ToString());

            NetworkHandler.Instance.Request(10111u, arg1, PickCallback, PickErrorCallback);
            Single<TalkingDataMgr>.Instance.ItemOnPurchase("Draft_" + mNiuDan._id.ToString(), mNiuDan.count, mNiuDan.JB);
            return;
        }

        if (!CheckPayEnough())
        {
            UIHandler.Instance.ShowDialog(DialogStyle.DS_RechargeCancel, string.Empty, 19003, false);
            return;
        }

        NetworkArgument arg = new NetworkArgument();
        arg.AddParam("uid", GameInfo.mUserID.ToString());
        arg.AddParam("iid", mNiuDan._id.ToString());
        arg.AddParam("count", mNiuDan.count.ToString());
        arg.AddParam("price", mNiuDan.JB.ToString());

        NetworkHandler.Instance.Request(10111u, arg, PickCallback, PickErrorCallback);
        Single<TalkingDataMgr>.Instance.ItemOnPurchase("Draft_" + mNiuDan._id.ToString(), mNiuDan.count, mNiuDan.JB);
    }

    /// <summary>
    /// Reads the static niudanDic entry for _id instead of mNiuDan. It passes when that entry's fp
    /// &gt; 0 and fp is no more than the bank's fp, or else when its JB is no more than the bank's
    /// jb.
    /// </summary>
    private bool CheckPayEnough()
    {
        if (NewStaticData.Instance.niudanDic[mNiuDan._id].fp > 0
            && NewStaticData.Instance.niudanDic[mNiuDan._id].fp <= GameInfo.Bank.fp)
        {
            return true;
        }

        if (NewStaticData.Instance.niudanDic[mNiuDan._id].JB <= GameInfo.Bank.jb)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Shows the server's error text in a confirm-only dialog.
    /// </summary>
    private void PickErrorCallback(uint msgId, object err)
    {
        ErrMessage msg = err as ErrMessage;
        UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, string.Empty, msg.msg);
    }

    /// <summary>
    /// Replaces the bank state from pr.user first, so the cards page and later UpdateView ticks see
    /// the balances after the draw. The menu bar is hidden after the page is requested.
    /// </summary>
    private void PickCallback(uint msgId, object msg)
    {
        Kamcord.StartRecording();

        PickResult pr = msg as PickResult;

        GameInfo.SetBank(pr.user);
        Dictionary<string, object> eventArgsDic = new Dictionary<string, object>();
        eventArgsDic.Add("draftId", mNiuDan._id);
        Single<TalkingDataMgr>.Instance.EventOnEvent("DraftCard", eventArgsDic);

        UIHandler.Instance.ShowPage("ShowCardsPage", delegate(GameObject page)
        {
            // Passes the drawn cards, rpi and this record's _id to the page once it is loaded.
            page.GetComponent<ShowCardsController>().SetInfoNew(pr.cards, pr.rpi,mNiuDan._id);
        }, false);

        UIHandler.Instance.HideControl("MenuBarControl");
    }
}
