/*
 * Lets the player pick a number of tickets to buy with a slider, in steps of 10, up to the bank's
 * jb value read when the control is enabled. The same number is shown as both the diamond cost and
 * the ticket count. Confirming sends purchase request 14700 for item "30014". On success the
 * returned items are added to GameInfo and the control hides itself.
 */
using UnityEngine;

using System;
using GameCore;
using NetworkFrame;
using UIManager;

public class BuyTicketsController : MonoBehaviour
{
    /// <summary>
    /// 买入彩票滑动条
    /// </summary>
    public UISlider Slider;

    /// <summary>
    /// 消耗钻石数量
    /// </summary>
    public UILabel DiamondCount;

    /// <summary>
    /// 买入彩票数量
    /// </summary>
    public UILabel TicketCount;

    /// <summary>
    /// 显示
    /// </summary>
    public UILabel Tip;
    /// <summary>
    /// 确认购买按钮
    /// </summary>
    public UIButton Btn;
    //可以购入的彩票数量的最大值（需要根据拥有的钻石数量来计算）
    private int mMaxTicketConut;
    //滑动条控件上面滑过的彩票数量
    private int mCurTicketCount;
    //上一次滑动所在的滑动值
    private float mLastValue;

	void Start () 
    {
	
	}

	void Update () 
    {
        if (Slider.sliderValue != mLastValue)
        {
            mLastValue = Slider.sliderValue;
            int count = (int)(mLastValue * mMaxTicketConut);
            // The count is rounded down to a multiple of 10. For example, a maximum of 137 with
            // the slider at 0.5 gives 68, which becomes 60; a maximum below 10 allows only 0.
            mCurTicketCount = count / 10 * 10;
            UpdateView();
        }
	}
    private void Awake()
    {
    }
    /// <summary>
    /// 启用控件的时候初始化必须的数据
    /// </summary>
    private void OnEnable()
    {
        // The bound is read fresh on each enable, and the slider and mLastValue are zeroed
        // together so Update does not react to the reset.
        mMaxTicketConut = GameInfo.Bank.jb;
        mLastValue = 0;
        Slider.sliderValue = 0;
        mCurTicketCount = 0;
        UpdateView();
    }

    private void UpdateView()
    {
        DiamondCount.text = mCurTicketCount.ToString();
        TicketCount.text = mCurTicketCount.ToString();
        // The buy button is enabled only for a positive count, that is, from 10 tickets upward.
        Btn.isEnabled = mCurTicketCount > 0 ? true : false;
    }

    /// <summary>
    /// 刷新显示
    /// </summary>
    /// <param name="matchId"></param>
    /// <param name="betTeam"></param>
    public void SetInfo(string matchId, int betTeam)
    {
        // SetInfo only refreshes the labels from the current count.
        UpdateView();
    }

    /// <summary>
    /// 确认购买按钮
    /// </summary>
    private void OnConfirm()
    {        
        NetworkArgument arg = new NetworkArgument();
        arg.AddParam("uid", GameInfo.mUserID.ToString());
        arg.AddParam("iid", "30014");
        arg.AddParam("count", mCurTicketCount.ToString());
        // Failures are handled by ActiveTaskMgr.ErrorMessageCallBack.
        NetworkHandler.Instance.Request(14700, arg, BuyItemCallBack, ActiveTaskMgr.ErrorMessageCallBack);      
    }

    private void BuyItemCallBack(UInt32 msgId, object msg)
    {
        BuyShopItem res = msg as BuyShopItem;
        // The response is cast to BuyShopItem, and its i1, i2 and cards are passed to
        // GameInfo.AddItems.
        GameCore.GameInfo.AddItems(res.i1, res.i2, res.cards);
        UIHandler.Instance.HideControl("BuyTicketsControl");
    }

    /// <summary>
    /// 关闭这个控件
    /// </summary>
    private void OnClose()
    {
        UIHandler.Instance.HideControl("BuyTicketsControl");
    }
}
