/*
 * Runs the purchase page. PurchaseItemController fills one product row, and
 * PurchaseViewPageController drives the page. PageStart sends two independent requests, VIP data
 * (14400) and the product list (13950), whose callbacks refresh the progress bar and the rows in
 * whichever order they arrive. A press on a row with type 0 opens an offer view. Any other type
 * runs a chain: a signed 13901 request, the platform in-app purchase, a signed 13902 confirmation,
 * then a bank update, a reward popup and a fresh PageStart. The fields buy_item_index and data1
 * carry state across these asynchronous steps.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PurchaseItemController : MonoBehaviour
{
    public UISprite FrontSprite;
    public UILabel TitleLabel;
    public UILabel SubtitleLabel;
    public GameObject BonusGo;
    public UISprite BonusSprite;
    public UILabel BonusLabel;
    public UILabel AmountLabel;
    public UILabel PriceLabel;
    public UIButtonKeyMessage BuyBtnKeyMessage;

    /// <summary>
    /// A positive type selects a numbered sprite padded to two digits: 3 gives
    /// "PURCHASE_Diamonds03" and 12 gives "PURCHASE_Diamonds12". Type 0 selects the free sprite. A
    /// negative type keeps the current sprite name, but it is still resized.
    /// </summary>
    void UpdateIcon(int type)
    {
        if (type > 0)
        {
            // PURCHASE_Diamonds01
            FrontSprite.spriteName = "PURCHASE_Diamonds" + type.ToString().PadLeft(2, '0');
        }
        else if (type == 0)
        {
            FrontSprite.spriteName = "PURCHASE_DiamondsFREE";
        }
        FrontSprite.MakePixelPerfect();
    }

    public void SetInfo(int index, int type, string title, string subtitle, int bc, string bonus, int amount, double price, GameObject go)
    {
        // The button message goes to go with index as its key. The page passes its own object and
        // the row's position in productList, which OnPressBuyBtn uses to index that list.
        BuyBtnKeyMessage.target = go;
        BuyBtnKeyMessage.key = index;
        TitleLabel.text = title;
        SubtitleLabel.text = subtitle;
        UpdateIcon(type);
        if (type > 0) // 充值
        {
            // The bonus badge appears only for non-empty text. bc 1 or 2 picks the badge sprite,
            // and any other value keeps the sprite from the row's earlier use.
            if (!string.IsNullOrEmpty(bonus))
            {
                BonusGo.SetActive(true);
                BonusLabel.text = bonus;
                if (bc == 1)
                {
                    BonusSprite.spriteName = "PURCHASE_bonus";
                }
                else if (bc == 2)
                {
                    BonusSprite.spriteName = "PURCHASE_bonus01";
                }
            }
            else
            {
                BonusGo.SetActive(false);
            }
            AmountLabel.enabled = true;
            AmountLabel.text = amount.ToString();
            // The price uses the default double formatting with "$" in front, so 1.99 becomes
            // "$1.99". The decimal separator follows the current culture.
            PriceLabel.text = "$" + price.ToString();
        }
        else if (type == 0) // tapjoy
        {
            BonusGo.SetActive(false);
            // Type 0 hides the amount and shows localized text 9010044 in place of a price.
            // Negative types change neither label, so they keep earlier values.
            AmountLabel.enabled = false;
            PriceLabel.text = NLocalizer.get_single().get_info(9010044);
        }
    }
}

public class PurchaseViewPageController : Page
{
    public UIGrid Grid;
    public UIScrollBar ScrollBar;
    public GameObject GridCloneGo;

    public UISprite PremiumSprite;
    public UILabel LevelLabel;
    public UISlider ProgressSlider;
    public UILabel ProgressLabel;

    /// <summary>
    /// UpdatePurchaseItems indexes this list by product position and never adds to it, so it must
    /// hold at least as many objects as productList has entries.
    /// </summary>
    public List<GameObject> itemList;
    NetworkFrame.NewChargeDataList chargeDataList;
    NetworkFrame.VipItem vipItem;
    /// <summary>
    /// Set to t − 1 of the pressed product. PlayItemInitCallBack later uses it to read price and
    /// amount from productList.
    /// </summary>
    int buy_item_index;

    /// <summary>
    /// Reply of request 13901. OnRechargeComplete and PayItemCallBack read its transaction id, and
    /// it is cleared when the platform purchase fails.
    /// </summary>
    private NetworkFrame.PayItemInit data1;

    void Start()
    {
        ScrollBar.gameObject.SetActive(true);
    }

    void OnEnable()
    {
        UIManager.UIHandler.Instance.SwitchBG("PLBG", isAnim);
        UIManager.UIHandler.Instance.ShowControl("TopTitleControl", true);
        (TopTitleController.Instance).ShowBackBtn(true);
        (TopTitleController.Instance).ShowRightWidgets(true);
    }

    void Update()
    {
    }

    void OnDestroy()
    {
    }

    public override void PageStart()
    {
        NetworkFrame.NetworkArgument argu = new NetworkFrame.NetworkArgument();
        argu.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
        // The two requests run independently. Either reply can arrive first, and each one redraws
        // only its own part of the page.
        NetworkFrame.NetworkHandler.Instance.Request(14400, argu, this.GetVipDataCallBack,
            GetInfoErrorCallback);

        NetworkFrame.NetworkArgument argu1 = new NetworkFrame.NetworkArgument();
        argu1.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
        NetworkFrame.NetworkHandler.Instance.Request(13950, argu1, this.ChargeItemListRewardCallBack,
            GetInfoErrorCallback);
    }

    void OnPressPremiumBtn()
    {
        UIManager.UIHandler.Instance.ShowControl("VipPage");
    }

    void OnPressBuyBtn(int key)
    {
        // Type 0 rows do not buy anything. An amount of 1 calls the plugin's ShowOffers directly,
        // and any other amount opens TapjoyController.
        if (chargeDataList.result.productList[key].t == 0)
        {
            if (chargeDataList.result.productList[key].a == 1)
            {
                TapjoyPlugin.ShowOffers();
            }
            else
            {
                UIManager.UIHandler.Instance.ShowControl("TapjoyController");
            }
        }
        else
        {
            // The item id sent is the type minus one. For example, t 3 sends itemId "2".
            int index = chargeDataList.result.productList[key].t - 1;
            buy_item_index = index;
            string userId = GameCore.GameInfo.mUserID.ToString();
            // The timestamp is the current server time in seconds, converted from the client
            // clock.
            string timeStamp = MonoTimer.ClientTimeToServerTimeBySecond(MonoTimer.CurServerTime).ToString();
            // The signature is the SHA-1 of the UTF-8 bytes of uid|itemId|timeStamp|1 plus a fixed
            // suffix, written as 40 uppercase hex digits with BitConverter's dashes removed.
            // Changing the field order or separators changes the hash.
            string signStr = userId + "|" + index.ToString() + "|" + timeStamp + "|1|SIGN_SECRET_PLACEHOLDER";
            byte[] bytesStr = System.Text.Encoding.UTF8.GetBytes(signStr);
            System.Security.Cryptography.SHA1 sha1 = new System.Security.Cryptography.SHA1CryptoServiceProvider();
            byte[] resultHash = sha1.ComputeHash(bytesStr);
            string res = System.BitConverter.ToString(resultHash).Replace("-", String.Empty);
            NetworkFrame.NetworkArgument argu = new NetworkFrame.NetworkArgument();
            argu.AddParam("uid", userId);
            argu.AddParam("itemId", index.ToString());
            argu.AddParam("timeStamp", timeStamp);
            argu.AddParam("sign", res);

            // Failures go to the shared ActiveTaskMgr handler, not to this page's dialog.
            NetworkFrame.NetworkHandler.Instance.Request(13901, argu, this.PlayItemInitCallBack,
                ActiveTaskMgr.ErrorMessageCallBack);
        }
    }

    void PlayItemInitCallBack(uint msgId, System.Object msg)
    {
        // This lock is released by end_lock in OnRechargeComplete, which runs only when the
        // platform purchase reports back.
        WaitFlower.get_single().begin_lock();
        data1 = msg as NetworkFrame.PayItemInit;

        // Records the charge request using the 13901 transaction id, plus the price and amount of
        // productList[buy_item_index] in USD.
        Single<TalkingDataMgr>.Instance.VirtualCurrencyOnChargeRequest(data1.result.transactionId,
            "RechargeItem_" + buy_item_index.ToString(), chargeDataList.result.productList[buy_item_index].p,
            "USD", chargeDataList.result.productList[buy_item_index].a, "Kick9");

        Debug.LogWarning("PlayItemInitCallBack begin, transactionId: " + data1.result.transactionId + ", iab: " + data1.result.iabProduct);
        // OnRechargeComplete is passed as the completion callback, so the flow continues there
        // with the platform's order serial.
        KNPlatformHandler.rechargeIab(data1.result.transactionId, data1.result.iabProduct, this.OnRechargeComplete);
        Debug.LogWarning("PlayItemInitCallBack finish");
    }

    void OnRechargeComplete(KNPlatformError error, string orderSerial)
    {
        if (error == null)
        {
            Debug.Log("unity RechargeComplete callback success!!!" + orderSerial + "  " + data1.result.transactionId);
            string deviceId = "";
            // The fixed value "16" is used both in the signed string and as the deviceId
            // parameter.
            deviceId = "16";
            string userId = GameCore.GameInfo.mUserID.ToString();
            string timeStamp = MonoTimer.ClientTimeToServerTimeBySecond(MonoTimer.CurServerTime).ToString();
            // This signature covers uid|orderSerial|deviceId|timeStamp|1 plus the same suffix,
            // hashed and hex-encoded as in OnPressBuyBtn.
            string signStr = userId + "|" + orderSerial + "|" + deviceId + "|" + timeStamp + "|1|SIGN_SECRET_PLACEHOLDER";
            byte[] bytesStr = System.Text.Encoding.UTF8.GetBytes(signStr);
            System.Security.Cryptography.SHA1 sha1 = new System.Security.Cryptography.SHA1CryptoServiceProvider();
            byte[] resultHash = sha1.ComputeHash(bytesStr);
            string res = System.BitConverter.ToString(resultHash).Replace("-", String.Empty);
            NetworkFrame.NetworkArgument argu = new NetworkFrame.NetworkArgument();

            argu.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
            // The platform order serial, not the 13901 transaction id, is sent as transactionId.
            argu.AddParam("transactionId", orderSerial);
            argu.AddParam("deviceId", deviceId);
            argu.AddParam("timeStamp", timeStamp);
            argu.AddParam("sign", res);

            NetworkFrame.NetworkHandler.Instance.Request(13902, argu, this.PayItemCallBack,
                ActiveTaskMgr.ErrorMessageCallBack);
        }
        else
        {
            Debug.Log("unity RechargeComplete callback error!!!  " + error.Description);
            // On failure nothing is sent to the server and data1 is cleared, but the lock is still
            // released below.
            data1 = null;
        }
        WaitFlower.get_single().end_lock();
    }

    void PayItemCallBack(uint msgId, System.Object msg)
    {
        NetworkFrame.PayItem data = msg as NetworkFrame.PayItem;

        // The coin count is added to the local bank directly from the reply.
        GameCore.GameInfo.Bank.jb += data.coin;

		// The old level is compared before it is overwritten, so VipUpdate is sent only when
		// data.vip[0] differs from the stored level.
		bool flag = GameCore.GameInfo.Bank.vip != data.vip [0];
		GameCore.GameInfo.Bank.vip = data.vip [0];
		GameCore.GameInfo.InvokeBankInfoUpdate();
		if (flag) 
		{
			GameCore.EventManager.Instance.SendEvent<int>("VipUpdate", GameCore.GameInfo.Bank.vip);
		}

		GameCore.GameInfo.InvokeBankInfoUpdate ();

		// The whole vip array is passed on, not only element 0.
		ActiveTaskMgr.Instance.RechargeChanged(data.vip);

        Debug.LogWarning("PayItemCallBack stay");

        List<NetworkFrame.AttElement> atts = new List<NetworkFrame.AttElement>();
        NetworkFrame.AttElement ae = new NetworkFrame.AttElement();
        ae.notCheckDirty = true;
        // A single reward entry with id 30004 and amount data.coin is built for the popup.
        ae.i = 30004;
        ae.a = data.coin;
        atts.Add(ae);
        UIManager.UIHandler.Instance.ShowControl("ItemGroupInfoControl", (obj) =>
        {
            ItemGroupInfoController itemGroupInfoController = obj.GetComponent<ItemGroupInfoController>();
            itemGroupInfoController.Init().SetItems(atts, null, null);
        });

        // Uses the transaction id saved from the 13901 reply to mark the charge as successful.
        Single<TalkingDataMgr>.Instance.VirtualCurrencyOnChargeSuccess(data1.result.transactionId);

        Debug.LogWarning("PayItemCallBack finish");

        // Sends both page requests again, refreshing the VIP progress and the rows after the
        // purchase.
        PageStart();
    }

    void UpdateVipInfo()
    {
        // vipItem.data holds the level at index 0 and the paid amount at index 2. Missing entries
        // count as 0.
        int level = vipItem.data.Count >= 1 ? vipItem.data[0] : 0;
        // The next level is clamped to the last index of VipDataList. With 11 entries, level 3
        // targets 4, while level 10 targets min(11, 10) = 10, which equals level and takes the
        // full-bar branch.
        int levelClamp = Mathf.Min(level + 1, GameCore.NewStaticData.Instance.VipDataList.Count - 1);
        NetworkFrame.CommonVipData minData = GameCore.MyExtensions.GetElement<int, NetworkFrame.CommonVipData>(GameCore.NewStaticData.Instance.VipDataList, level);
        NetworkFrame.CommonVipData maxData = GameCore.MyExtensions.GetElement<int, NetworkFrame.CommonVipData>(GameCore.NewStaticData.Instance.VipDataList, levelClamp);

        LevelLabel.text = level.ToString();
        if (levelClamp == level)
        {
            // At the top level the bar is full and both numbers show as "-".
            ProgressSlider.sliderValue = 1.0f;
            ProgressLabel.text = string.Format(NLocalizer.get_single().get_info(9010045), "-", "-");
        }
        else
        {
            // Progress is measured within the current level. For example, with pay_amount 100 for
            // the current level, 300 for the next, and paid 250: amount 150, amountMax 200, slider
            // 0.75, and the label shows 1500 and 2000 because of the ×10.
            float amount = (vipItem.data.Count >= 3 ? vipItem.data[2] : 0) - minData.pay_amount;
            float amountMax = maxData.pay_amount - minData.pay_amount;
            ProgressSlider.sliderValue = amount / amountMax;
            ProgressLabel.text = string.Format(NLocalizer.get_single().get_info(9010045), amount * 10, amountMax * 10);
        }
    }

    void UpdatePurchaseItems()
    {
        {
            int i = 0;
            foreach (NetworkFrame.NewChargeItem item in chargeDataList.result.productList)
            {
                // Each row gets its position as the button key and this page's object as the
                // message target.
                itemList[i].GetComponent<PurchaseItemController>().SetInfo(i, item.t, item.n, item.sub, item.bc, item.br, item.a, item.p, this.gameObject);
                itemList[i].SetActive(true);
                i++;
            }
        }
        // Hides pooled rows beyond the product count. For example, 7 rows and 5 products hides
        // rows 5 and 6.
        for (int j = chargeDataList.result.productList.Count; j < itemList.Count; ++j)
        {
            itemList[j].SetActive(false);
        }
        Grid.Reposition();
    }

    /// <summary>
    /// Fills chargeDataList with seven sample products, t 0 to 6, all sharing the same text, amount
    /// 300 and price 1.99. It does not redraw the rows.
    /// </summary>
    void TestChargeDataList()
    {
        chargeDataList = new NetworkFrame.NewChargeDataList();
        chargeDataList.result = new NetworkFrame.NewChargeData();
        chargeDataList.result.productList = new List<NetworkFrame.NewChargeItem>();

        for (int i = 0; i < 7; ++i)
        {
            NetworkFrame.NewChargeItem item = new NetworkFrame.NewChargeItem();
            item.t = i;
            item.n = "TITLE";
            item.sub = "SUBTITLE";
            item.a = 300;
            item.br = "30% BONUS";
            item.p = 1.99;

            chargeDataList.result.productList.Add(item);
        }
    }

    void ChargeItemListRewardCallBack(uint msgId, System.Object msg)
    {
        // Replaces the whole list, then rebinds every row to it.
        chargeDataList = msg as NetworkFrame.NewChargeDataList;
        UpdatePurchaseItems();
    }

    void GetVipDataCallBack(uint msgId, System.Object msg)
    {
        vipItem = msg as NetworkFrame.VipItem;
        UpdateVipInfo();
    }

    void GetInfoErrorCallback(uint msgId, System.Object err)
    {
        NetworkFrame.ErrMessage errMessage = err as NetworkFrame.ErrMessage;

        UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, string.Empty, errMessage.msg);
    }
}
