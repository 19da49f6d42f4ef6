/*
 * Lets the player choose how many tickets to stake on one side of a match, by dragging a slider or
 * typing a number, then shows that stake and its expected income and sends the bet. OnEnable takes
 * the current ticket balance as the upper bound and resets the stake to zero. SetInfo supplies the
 * match id, the side and the payout ratio; MatchGuessItemController calls it when opening this
 * control. Update turns slider movement into a count, and SetValue turns typed text into a count
 * and moves the slider to match. Both paths share mLastValue so a change is handled only once. A
 * successful bet hides the control and refreshes MatchGuessPage.
 */
using UnityEngine;

using System;
using GameCore;
using UIManager;

public class AddTicketsController : MonoBehaviour
{
    /// <summary>
    /// 押注滑动条
    /// </summary>
    public UISlider Slider;

    /// <summary>
    /// 押注数量
    /// </summary>
    public UILabel SupportTicketCount;

    /// <summary>
    /// 预计收入
    /// </summary>
    public UILabel IncomeTicketCount;

    /// <summary>
    /// 提示已经超出当前所拥有的彩票数量
    /// </summary>
    public UILabel Tip;
    /// <summary>
    /// 下注确认按钮
    /// </summary>
    public UIButton Btn;
    //本次能够押注的最大Ticket
    private int mMaxTicketConut;
    //已经持有的Ticket数量.
    private int mHasTicketCount;
    //当前选中的Ticket数量
    private int mCurTicketCount;
    //上一次滑动条的值
    private float mLastValue;

    //当前比赛注押的队伍
    private string mMatchId;
    //比赛注押的队伍
    private int mBetTeam;

    //奖励比例
    private double mRatio;

    /// <summary>
    /// 可修改文本框 当前下注数
    /// </summary>
    public UIInput input;
    private void Awake(){
        // Awake runs once per instance, so the submit handler is attached a single time even if
        // the control is enabled and disabled repeatedly.
        input.onSubmit+=SetValue;
    }

    /// <summary>
    /// 输入框中输入能值
    /// </summary>
    /// <param name="count"></param>
    void SetValue(string count)
    {
        int res = 0;
        // Text that does not parse leaves the current count untouched and shows localized message
        // 10302.
        if (int.TryParse(count, out res))
        {
            // The typed value is clamped to 0..mMaxTicketConut. With a maximum of 50, typing 80
            // gives 50 and typing -5 gives 0.
            mCurTicketCount = Math.Max(0, Math.Min(res,mMaxTicketConut));
            // mLastValue is set together with the slider so the next Update sees no change and
            // keeps the typed count instead of deriving a new one from the slider position.
            Slider.sliderValue = mLastValue = (float)mCurTicketCount / mMaxTicketConut;
            UpdateView();
        }
        else
        { 
            UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, string.Empty,
                NLocalizer.get_single().get_info(10302));
        }
    }

	void Update () 
    {
        // The slider is polled each frame. The exact float comparison works because mLastValue is
        // always copied straight from the slider or assigned the same value as the slider.
        if (Slider.sliderValue != mLastValue)
        {
            mLastValue = Slider.sliderValue;
            // The cast truncates. With a maximum of 37, a slider at 0.5 gives 18.5, which becomes
            // 18, and a slider at 1 gives 37.
            int count = (int)(mLastValue * mMaxTicketConut);
            mCurTicketCount = count;
            UpdateView();
        }
	}

    /// <summary>
    /// 当这个让控件被启用的时候初始化所有需要的数据。
    /// </summary>
    private void OnEnable()
    {
        // The bound and the owned count both come from the bank's QiuPiao value at enable time, so
        // the stake range is 0 up to the player's balance.
        mMaxTicketConut = GameInfo.Bank.QiuPiao;
        mHasTicketCount = GameInfo.Bank.QiuPiao;
        // The slider and mLastValue are reset together so Update does not treat the reset as a
        // user drag.
        mLastValue = 0;
        Slider.sliderValue = 0;
        mCurTicketCount = 0;
        UpdateView();
    }

    /// <summary>
    /// 更新显示
    /// </summary>
    private void UpdateView()
    {
        if (mCurTicketCount > mHasTicketCount)
        { 
            //需要卖点东西买入彩票

        }
        else
        {
            if (mMaxTicketConut == 0)
            {
                //提示增加完毕
                Tip.text = string.Empty;
                Tip.enabled = true;
            }
            else
            {
                Tip.enabled = false;
            }
        }

        // The bet button is enabled only from 10 tickets upward, the same minimum that OnConfirm
        // enforces.
        if (mCurTicketCount >= 10)
        {
            Btn.isEnabled = true;
        }
        else
        {
            Btn.isEnabled = false;
        }

        SupportTicketCount.text = string.Format(NLocalizer.get_single().get_info(443), mCurTicketCount);
        // Expected income is the stake times the ratio, truncated. For example, 25 × 1.8 = 45 and
        // 15 × 1.35 = 20.25, which shows as 20.
        IncomeTicketCount.text = string.Format(NLocalizer.get_single().get_info(445), (int)(mCurTicketCount * mRatio));
    }

    /// <summary>
    /// 记录传递进来的信息数据
    /// </summary>
    /// <param name="matchId"></param>
    /// <param name="betTeam"></param>
    public void SetInfo(string matchId, int betTeam, double ratio, string foreignID)
    {
        // SetInfo keeps the current stake and only refreshes the labels with the new ratio.
        mMatchId = matchId;
        mBetTeam = betTeam;
        mRatio = ratio;
        UpdateView();
    }
    /// <summary>
    /// 点击提交下注事件。
    /// </summary>
    private void OnConfirm()
    {
        if (mCurTicketCount < 10)
        {
            UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, string.Empty, "Sorry, At least 10 tickets.");
            return;
        }
        // The current bank value is checked rather than the bound cached at enable. If it is
        // short, confirm/cancel dialog 53200 appears, and the request is sent only when the
        // callback receives "confirm".
        if (GameInfo.GetAttElement(BankAttType.Qiupiao) < mCurTicketCount)
        {
       
            UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmCancel, null, 53200,
                delegate(string msg)
                {
                    if (msg == "confirm")
                    {
                        // These are the same four parameters that the direct branch below sends.
                        NetworkFrame.NetworkArgument arg = new NetworkFrame.NetworkArgument();
                        arg.AddParam("uid", GameInfo.mUserID.ToString());
                        arg.AddParam("matchId", mMatchId);
                        arg.AddParam("betTeam", mBetTeam.ToString());
                        arg.AddParam("ticketNumber", mCurTicketCount.ToString());
                            
                        NetworkFrame.NetworkHandler.Instance.Request(10801, arg, BetCreateCallback, BetCreateErrorCallback);
                   

                    }
                }, false);
            
        }
        else
        {
             NetworkFrame.NetworkArgument arg = new NetworkFrame.NetworkArgument();

            arg.AddParam("uid", GameInfo.mUserID.ToString());
            arg.AddParam("matchId", mMatchId);
            arg.AddParam("betTeam", mBetTeam.ToString());
            arg.AddParam("ticketNumber", mCurTicketCount.ToString());
            
            NetworkFrame.NetworkHandler.Instance.Request(10801, arg, BetCreateCallback, BetCreateErrorCallback);
        }
       
    }

    private void BetCreateCallback(UInt32 msgId, object msg)
    {
        UnityEngine.Debug.Log("BetCreateCallback: success!");
        // On success the control hides itself, MatchGuessPage is shown, and its controller's
        // UpdateInfo runs if the page can be found.
        UIHandler.Instance.HideControl("AddTicketsControl");
        UIHandler.Instance.ShowPage("MatchGuessPage");
        if (UIHandler.Instance.GetPage("MatchGuessPage") != null)
        {
            UIHandler.Instance.GetPage("MatchGuessPage").GetComponent<MatchGuessPageController>().UpdateInfo();
        }
    }

    private void BetCreateErrorCallback(UInt32 msgId, object err)
    {
        // The error object is expected to be a NetworkFrame.ErrMessage, and its msg is shown in a
        // confirm-only dialog.
        UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, null, (err as NetworkFrame.ErrMessage).msg);
        UnityEngine.Debug.Log("MatchListCallback: error!");
    }

    /// <summary>
    /// 关闭这个界面
    /// </summary>
    private void OnClose()
    {
        UIHandler.Instance.HideControl("AddTicketsControl");
    }
}
