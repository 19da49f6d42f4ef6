/*
 * Runs the recharge page. When in-app purchase is enabled, PageStart requests the product list
 * (13900), and Show lays out one row per product through RechargeItemList, which reuses or creates
 * clones of a template row. Buying takes three requests: BugItem asks for a transaction (13901),
 * PlayItemInitCallBack hands it to the platform store, and OnRechargeComplete sends the order back
 * (13902), whose reply credits coins and VIP level. data, data1 and buy_item_index carry the list,
 * the open transaction and the chosen row between these callbacks.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using UIManager;
using GameCore;
using NetworkFrame;

public class RechargeViewController : Page
{
    [Serializable]
	public class RechargeItemList 
	{
		public UIDraggablePanel panel = null;
		public UIGrid grid = null;
		public RechargeItemController cloneObj = null;
		
		private List<RechargeItemController> elements = null;
		private int length = 0;
		
		public List<RechargeItemController> Elements
		{
			get
			{		
				if(elements == null)
				{
					elements = new List<RechargeItemController>();
				}
				return elements;
			}
		}
		
		/// <summary>
		/// Besides checking the references, reading this property deactivates the template row, so
		/// the template never shows among the real rows.
		/// </summary>
		public bool Completed
		{
			get 
			{
				bool completed = panel != null
					&& grid != null
					&& cloneObj != null;
				
				if(completed)
				{
					completed &= panel != null
					&& grid != null
					&& cloneObj != null;
					if(completed)
					{
						var rct = cloneObj.GetComponent<RechargeItemController>();
						completed &= rct != null && rct.Completed;
						if(completed)
						{
							cloneObj.gameObject.SetActive(false);
							return completed;
						}
					}
				}
				return false;
			}
		}
		
		public int Length
		{
			get 
			{				
				return length;
			}
			// Growing first reactivates pooled rows from the old length, then creates any missing
			// ones under the template's parent. Shrinking hides rows from value up to the old
			// length and resets the panel scroll. For example, with 5 pooled rows and length 2,
			// setting 7 reactivates elements 2 to 4 and creates 5 and 6; setting 1 afterwards
			// hides 1 to 6.
			set
			{
				if(length < value)
				{
					if(Elements.Count < value)
					{
						for (int i = length; i < Elements.Count; i++) {
							RechargeItemController elem = Elements[i];
							elem.gameObject.SetActive(true);
						}
						
						for (int i = Elements.Count; i < value; i++) {
							var instObj = (GameObject)GameObject.Instantiate(cloneObj.gameObject,cloneObj.transform.position,cloneObj.transform.rotation);
							instObj.name = "element:" + i;
							instObj.transform.parent = cloneObj.transform.parent;
							// The clone's scale is set back to one after it is reparented.
							instObj.transform.localScale = Vector3.one;
							instObj.SetActive(true);
							var elem = instObj.GetComponent<RechargeItemController>();
							Elements.Add(elem);
						}
						
						// The grid is repositioned only when new rows were created.
						grid.Reposition();
					}
					else
					{
						for (int i = length; i < value; ++i) {
							RechargeItemController elem = Elements[i];
							elem.gameObject.SetActive(true);
						}			
					}
				}
				else if(value < length)
				{
					for (int i = value;i < length; ++i) {
						RechargeItemController elem = Elements[i];
						elem.gameObject.SetActive(false);
					}
					
					panel.ResetPosition();
				}
				
				length = value;
			}
		}

		public void Tirm()
		{
			for (int i = elements.Count; i < length; ++i )
			{
				GameObject.DestroyImmediate(elements[i].gameObject);
			}			
		}
	}
	
	private const string SIGN_KEY = "YOUR_SIGN_KEY";
	
	public GameObject firstTimeChargeFlag;
	public GUISkin guiSkin;
	public Vector3 offset = new Vector3(-44,-8.7f,0);
	public Vector2 minSize = new Vector2(180,60);
	public int minFontSize = 18;
	public RechargeItemList rechargeItemList;
	public MarketPageController marketPage ;
	private ChargeDataList data = null;
    private PayItemInit data1 = null;
	private EventHandler handler = null;
    int buy_item_index;
	/// <summary>
	/// Requires firstTimeChargeFlag and a complete rechargeItemList. Otherwise the page object is
	/// destroyed and an exception is thrown while loading.
	/// </summary>
	private void Awake()
	{
		// Uses Unity's object-to-bool conversion, which is false for a null or destroyed object.
		bool completed = (bool)firstTimeChargeFlag;
		completed &= rechargeItemList != null && rechargeItemList.Completed;
		
		if(completed)
		{
			firstTimeChargeFlag.SetActive(false);
		}
		else
		{
			Destroy(this.gameObject);
			throw new Exception("the script : " + typeof(RechargeViewController).Name + " is not completed");
		}
	}
	
	private void OnEnable()
	{
		UIHandler.Instance.SwitchBG("BG21", isAnim);
	}
	
	/// <summary>
	/// Runs a queued handler once on the next frame and then clears it, so it does not run again.
	/// </summary>
	private void Update()
	{
		if(handler != null)
		{
			handler(this,EventArgs.Empty);
			handler = null;
		}
	}

    public override void PageStart()
    {
        // With purchase disabled, Masker covers the page and no list is requested.
        if (PrefsConfig.Instance.IAP_IAB_Purchase == false)
        {
            gameObject.transform.Find("Masker").gameObject.SetActive(true);
            return;
        }
        gameObject.transform.Find("Masker").gameObject.SetActive(false);
        //通知服务器进入充值界面
        NetworkArgument arg = new NetworkArgument();
        arg.AddParam("uid", GameInfo.mUserID.ToString());
        NetworkHandler.Instance.Request(13900u, arg, ChargeItemListRewardCallBack,GetInfoErrorCallback);
        return;
    }

    private void GetInfoErrorCallback(uint msgId, object err)
    {
        ErrMessage msg = err as ErrMessage;
        UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, string.Empty, msg.msg);
    }
	
	private void OnDisable()
	{
		MobageBalanceButton.DismissWithFrame();
	}
	
	private void Show()
	{
		if(data == null)
		{
			return;
		}
		
		var chargeList = data.result.productList;
        
        // An isFirstTime of 1 shows the first-charge flag and passes a multiple of 2 to each row.
        bool firstTime = (data.result.isFirstTime == 1)?true:false;
		int multiple = (firstTime? 2: 1);//首次充值双倍
		
		// Length is set before the loop so that Elements holds at least chargeList.Count rows when
		// they are indexed.
		rechargeItemList.Length = chargeList.Count;
		for (int i = 0;i < chargeList.Count; i++) {
			rechargeItemList.Elements[i].Show(data.result.productList[i],multiple,i);
		}
		
		firstTimeChargeFlag.SetActive(firstTime);
	} 

    /// <summary>
    /// Stores the row index for PlayItemInitCallBack. It then hashes uid|index|timeStamp|1|SIGN_KEY
    /// with SHA-1 and sends the hex digest without dashes, which is 40 uppercase characters for the
    /// 20-byte hash.
    /// </summary>
    private void BugItem(int index)
    {
        buy_item_index = index;
        string uid = GameInfo.mUserID.ToString();
        string timeStamp = MonoTimer.ClientTimeToServerTimeBySecond(MonoTimer.CurServerTime).ToString();
        string originSign = uid + "|" + index + "|" + timeStamp + "|" + "1" + "|" + SIGN_KEY;
        var bytes = Encoding.UTF8.GetBytes(originSign);
        var sha1 = new SHA1CryptoServiceProvider();
        var hash = sha1.ComputeHash(bytes);
        var sign = BitConverter.ToString(hash).Replace("-", string.Empty);
        var arg = new NetworkArgument();
        arg.AddParam("uid", uid);
        arg.AddParam("itemId", index.ToString());
        arg.AddParam("timeStamp", timeStamp);
        arg.AddParam("sign", sign);
        NetworkHandler.Instance.Request(13901u, arg, PlayItemInitCallBack, ActiveTaskMgr.ErrorMessageCallBack);
        return;
    }

	/// <summary>
	/// Keeps the list for Show and for the later purchase callbacks. A tjShow of 1 shows the child
	/// under Offset/Head; any other value hides it.
	/// </summary>
	private void ChargeItemListRewardCallBack(uint msgId,object msg)
	{
		data = msg as ChargeDataList;

        if (data.result.tjShow != 1)
        {
            gameObject.transform.Find("Offset/Head/TapJoy").gameObject.SetActive(false);

        }
        else {

            gameObject.transform.Find("Offset/Head/TapJoy").gameObject.SetActive(true);
        }
        Show();
	}

    /// <summary>
    /// Starts the wait lock that OnRechargeComplete ends and keeps the transaction in data1. It
    /// logs the charge using entries 0 and 3 of the product at buy_item_index, then passes the
    /// transaction id and store product id to the platform recharge call.
    /// </summary>
    private void PlayItemInitCallBack(uint msgId, object msg)
    {
        WaitFlower.get_single().begin_lock();
        data1 = msg as PayItemInit;

        Single<TalkingDataMgr>.Instance.VirtualCurrencyOnChargeRequest(data1.result.transactionId, 
            "RechargeItem_" + buy_item_index.ToString(), data.result.productList[buy_item_index][0], "USD", data.result.productList[buy_item_index][3], "Kick9");


        Debug.LogWarning("PlayItemInitCallBack begin, transactionId: " + data1.result.transactionId + ", iab: " + data1.result.iabProduct);
        KNPlatformHandler.rechargeIab(data1.result.transactionId, data1.result.iabProduct,
                                      new onDirectRechargeComplete(OnRechargeComplete));
        Debug.LogWarning("PlayItemInitCallBack finish");

    }

    /// <summary>
    /// On success it signs uid|orderSerial|deviceId|timeStamp|1|SIGN_KEY the same way as BugItem
    /// and sends request 13902. On failure it drops data1. The wait lock ends in both cases.
    /// </summary>
    private void OnRechargeComplete(KNPlatformError error, string orderSerial)
    {
        if (error == null)
        {
            Debug.Log("unity RechargeComplete callback success!!!" + orderSerial + "  " + data1.result.transactionId);

            string deviceId = string.Empty;
            deviceId = "16";
            string uid = GameInfo.mUserID.ToString();
            string timeStamp = MonoTimer.ClientTimeToServerTimeBySecond(MonoTimer.CurServerTime).ToString();
            string originSign = uid + "|" + orderSerial + "|" + deviceId + "|" + timeStamp + "|" + "1" + "|" + SIGN_KEY;
            var bytes = Encoding.UTF8.GetBytes(originSign);
            var sha1 = new SHA1CryptoServiceProvider();
            var hash = sha1.ComputeHash(bytes);
            var sign = BitConverter.ToString(hash).Replace("-", string.Empty);
            var arg = new NetworkArgument();
            arg.AddParam("uid", GameInfo.mUserID.ToString());
            arg.AddParam("transactionId", orderSerial);
            arg.AddParam("deviceId", deviceId);
            arg.AddParam("timeStamp", timeStamp);
            arg.AddParam("sign", sign);
            NetworkHandler.Instance.Request(13902u, arg, PayItemCallBack,ActiveTaskMgr.ErrorMessageCallBack);
        }
        else 
        {
            Debug.Log("unity RechargeComplete callback error!!!  " + error.Description);
            data1 = null;
        }
        WaitFlower.get_single().end_lock();
    }

	/// <summary>
	/// Adds mData.coin to the bank's jb and takes vip[0] as the new VIP level, sending VipUpdate
	/// only when the level changed. It then refreshes the market page, shows the coin gain as a
	/// single item entry, and logs success with data1's transaction id.
	/// </summary>
	private void PayItemCallBack(uint msgId,object msg)
	{
		PayItem mData = msg as PayItem;
		firstTimeChargeFlag.SetActive(false);
        GameInfo.Bank.jb += mData.coin;
        bool vipUpdate = (GameInfo.Bank.vip != mData.vip[0]);
        GameInfo.Bank.vip = mData.vip[0];
        GameInfo.InvokeBankInfoUpdate();
        if (vipUpdate)
            EventManager.Instance.SendEvent<int>(EventTypeEnum.VipUpdate.ToString(), GameInfo.Bank.vip);
		GameInfo.InvokeBankInfoUpdate();

		ActiveTaskMgr.Instance.RechargeChanged(mData.vip);
		marketPage.Show();
        Debug.LogWarning("PayItemCallBack stay");

        List<AttElement> atts = new List<AttElement>();
        AttElement att = new AttElement();
        att.notCheckDirty = true;
        att.i = 30004;
        att.a = mData.coin;
        atts.Add(att);

        UIHandler.Instance.ShowControl("ItemGroupInfoControl", delegate(GameObject obj) 
        { 
            var sc = obj.GetComponent<ItemGroupInfoController>();
            sc.Init().SetItems(atts, null, null, null, null); 
        });
         Single<TalkingDataMgr>.Instance.VirtualCurrencyOnChargeSuccess(data1.result.transactionId);
         Debug.LogWarning("PayItemCallBack finish");
	}
}
