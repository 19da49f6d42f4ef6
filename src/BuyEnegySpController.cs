/*
 * Popup that sells stamina (en) and energy (sp) for diamonds, using prices and counts from the
 * shared TopTitleController.data. Show redraws both prices and count labels after the first Start,
 * on each re-enable and whenever GameInfo.UpdataInfo fires. Each buy button runs the same chain:
 * bank below its cap, a purchase left, enough diamonds, then a confirm dialog. Only a confirm
 * sends BUYSPECIALITEM. BuySpecialItemCallBack applies the returned items to the bank, lists them
 * in a popup, closes this control and asks TopTitleController to refresh.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using NetworkFrame;
using UIManager;

public class BuyEnegySpController : MonoBehaviour
{
	public CostMoneyBtnController buyEn,buySp;
	public UILabel buyEnTime,buySpTime;
	public int buyEnMsg;
	public int notBuyEnMsg;

	public int buySpMsg;
	public int notBuySpMsg;

	bool inited = false;


	/// <summary>
	/// Subscribed here and removed in OnDestroy, so a destroyed popup no longer receives
	/// UpdataInfo.
	/// </summary>
	void Awake()
	{
		GameCore.GameInfo.UpdataInfo += Show;
	}

	void OnDestroy()
	{
		GameCore.GameInfo.UpdataInfo -= Show;
	}

	void Start()
	{
		if(inited == false)
		{
			inited = true;
			Show();
		}
	}

	void OnEnable()
	{
		Show();
	}

    /// <summary>
    /// inited keeps the first OnEnable, which runs before Start, from drawing; every later enable
    /// redraws.
    /// </summary>
    void Show()
    {
        if (inited == false)
            return;

		//购买体力
		buyEn.SetMoney(TopTitleController.data.data.p1);
		NLocalizeElement element = NLocalizer.get_single().get_element(buyEnTime.ID);
		// The label's own localized template receives the count en2 - en1; for example, en1 = 3
		// and en2 = 5 give 2.
		element.SetText(buyEnTime, new object[] { TopTitleController.data.data.en2 - TopTitleController.data.data.en1 });
		
		//sp
		buySp.SetMoney(TopTitleController.data.data.p2);
		element = NLocalizer.get_single().get_element(buySpTime.ID);
		element.SetText(buySpTime, new object[] { TopTitleController.data.data.sp2 - TopTitleController.data.data.sp1 });
    }
	
	
	public void BuyEn()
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


		string str = NLocalizer.get_single().get_info(buyEnMsg);
		str = string.Format(str, TopTitleController.data.data.p1);
		// Any dialog result other than "confirm" abandons the purchase, and nothing is sent.
		UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmCancel,string.Empty,str, msg=> {
		    if(msg!= "confirm")
            {
                return;
            }
		    
			#region 执行购买体力操作
			Dictionary<string, object> jsonData = new Dictionary<string, object>();
			Single<TalkingDataMgr>.Instance.EventOnEvent("BuyStamina", jsonData);
			NetworkArgument arg = new NetworkArgument();
			arg.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
			// Stamina is requested as item id 30005; BuySp sends 30007 for energy.
			arg.AddParam("iid", 30005.ToString());
			NetworkHandler.Instance.Request((uint)NetworkCommand.BUYSPECIALITEM, arg, BuySpecialItemCallBack, ActiveTaskMgr.ErrorMessageCallBack);
            #endregion

		});

		
	}

	public void BuySp()
	{
		if (GameCore.GameInfo.Bank.sp >= GameCore.GameInfo.MAXSP)
		{
			string info = NLocalizer.get_single().get_info(notBuySpMsg);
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


		string str = NLocalizer.get_single().get_info(buySpMsg);
		str = string.Format(str, TopTitleController.data.data.p2);
		UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmCancel, null, str, msg=> {
		    if(msg!= "confirm")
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
		});
		
	}

	public void Close()
	{
		UIHandler.Instance.HideControl("BuyEnegySpControl");
	}

	#region 各种判断购买条件是否符合
	/// <summary>
	/// A purchase is allowed only while en1 is below en2; otherwise a recharge dialog with text
	/// 13212 is shown and false ends the caller's purchase.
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

	/// <summary>
	/// The added items are read before SetBankInfo writes the reply into the bank. The popup shows
	/// that list once ItemGroupInfoControl is ready, and TopTitleController is refreshed only if
	/// one exists.
	/// </summary>
	void BuySpecialItemCallBack(uint msgId, object msg)
	{
		BuySpecialItem data = msg as BuySpecialItem;
		List<AttElement> atts = GameCore.GameInfo.GetAddedBankInfo(data.i1);
		GameCore.GameInfo.SetBankInfo(data.i1);
		UIHandler.Instance.ShowControl("ItemGroupInfoControl", (obj) => {
			ItemGroupInfoController itemInfo = obj.GetComponent<ItemGroupInfoController>();
			itemInfo.Init().SetItems(atts, null, null, null, null);
		});
		UIHandler.Instance.HideControl("BuyEnegySpControl");

		if (TopTitleController.Instance != null)
		{
			TopTitleController.Instance.ViewSpecilaItem();
		}
	}
}
