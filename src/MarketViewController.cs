/*
 * Runs a shop page in one of two currencies. PageStart sends two requests: the item list (14706 or
 * 14707, chosen by useDiamond) and the per-item purchase tallies (14708). Whichever reply arrives
 * second calls Show, provided static data has finished loading. Show sizes the pooled row list and
 * gives each row its entry, the tallies and this controller, so rows can call back by index. OnBuy
 * stores the chosen row's price and remaining count in fields that the quantity handlers, OnOk and
 * BuyItemCallBack then read. Entries with np equal to 1 instead take a signed two-step request
 * around the platform recharge call.
 */
using UnityEngine;
using System.Collections.Generic;


public class MarketViewController : Page
{
    /// <summary>
    /// Serialized pool of row objects under a table. Rows beyond Length are deactivated rather than
    /// destroyed, so shrinking and then regrowing reuses them.
    /// </summary>
    [System.Serializable]
    public class MarketItemList
    {
        public UIDraggablePanel panel;

        public UITable table;
        public MarketViewItemController cloneObj;

        /// <summary>
        /// Created lazily by Elements. Holds every row ever instantiated, active or not, in index
        /// order.
        /// </summary>
        List<MarketViewItemController> elements;
        public List<MarketViewItemController> Elements
        {
            get
            {
                if (elements == null)
                {
                    elements = new List<MarketViewItemController>();
                }

                return elements;
            }
        }

        /// <summary>
        /// Number of rows currently meant to be visible. It can be smaller than Elements.Count.
        /// </summary>
        int length;
        public int Length
        {
            get { return length; }
            // Growing first reactivates pooled rows, then clones cloneObj for the rest; shrinking
            // deactivates rows from the new length up. For example, with length 3 and 5 pooled
            // rows, setting 7 reactivates rows 3 and 4 and clones rows 5 and 6. Setting 2 after
            // that deactivates rows 2 to 6.
            set
            {
                if (length < value)
                {
                    if (Elements.Count < value)
                    {
                        for (int i = length; i < Elements.Count; ++i)
                        {
                            MarketViewItemController go = Elements[i];
                            go.gameObject.SetActive(true);
                        }

                        for (int i = Elements.Count; i < value; ++i)
                        {
                            // Each clone copies the template's world position and rotation, then
                            // is reparented beside it with unit local scale; its name carries the
                            // index.
                            GameObject go = GameObject.Instantiate(cloneObj.gameObject, cloneObj.transform.position, cloneObj.transform.rotation) as GameObject;
                            go.transform.name = "element:" + i;
                            go.transform.parent = cloneObj.transform.parent;
                            go.transform.localScale = Vector3.one;
                            // Completed deactivates the template itself, so every clone must be
                            // activated explicitly.
                            go.SetActive(true);
                            MarketViewItemController element = go.GetComponent<MarketViewItemController>();
                            Elements.Add(element);
                        }

                        // Reposition runs only in this branch, where new rows were created;
                        // reactivating existing rows alone does not call it.
                        table.Reposition();
                    }
                    else
                    {
                        for (int i = length; i < value; ++i)
                        {
                            MarketViewItemController go = Elements[i];
                            go.gameObject.SetActive(true);
                        }
                    }
                }
                else if (value < length)
                {
                    for (int i = value; i < length; ++i)
                    {
                        MarketViewItemController go = Elements[i];
                        go.gameObject.SetActive(false);
                    }

                    // Only shrinking resets the draggable panel's position; growing leaves it as
                    // it is.
                    panel.ResetPosition();
                }

                // Stored last, so the loops above compare against the previous visible count.
                length = value;
            }
        }

        public void Tirm()
        {
            for (int i = elements.Count; i < length; ++i)
            {
                GameObject.DestroyImmediate(elements[i].gameObject);
            }
        }

        /// <summary>
        /// Requires panel, table and cloneObj to be assigned and the template row to report itself
        /// complete. On success it also deactivates the template, a side effect that Awake relies
        /// on.
        /// </summary>
        public bool Completed
        {
            get
            {
                bool bCompleted = panel && table && cloneObj;
                if (bCompleted)
                {
                    MarketViewItemController item = cloneObj.GetComponent<MarketViewItemController>();
                    bCompleted &= item != null && item.Completed;

                    if (bCompleted)
                    {
                        cloneObj.gameObject.SetActive(false);
                    }

                    return bCompleted;
                }

                return false;
            }
        }
    }


    public GameObject offset;

    public MarketItemList marketItemList;

    public MarketViewBuyController viewBuy;

    public UILabel diamond;

    public UILabel ticket;

    public int itemGroupMsgId;

    public int notEnoughMoneyID = 1030;

    public int notEnoughTicketID = 53157;
    /// <summary>
    /// Request ids, balance checks, label updates and event subscriptions all branch on this. It
    /// must not change between Awake and OnDestroy, or the unsubscription will not mirror the
    /// subscription.
    /// </summary>
    public bool useDiamond;
    public bool useAnimation = false;
    public MarketPageController marketPage;

    /// <summary>
    /// Filtered, seq-sorted list from the last list reply. Rows and the index passed to OnBuy and
    /// OnDetailInfo address data.data.
    /// </summary>
    private NetworkFrame.ShoppingList data;

    /// <summary>
    /// Purchase tallies from request 14708. BuyItemCallBack updates them locally after a limited
    /// purchase so that redraws show new remaining counts.
    /// </summary>
    private NetworkFrame.GiftPackSet data1;

    /// <summary>
    /// price, number, index, selectedId and leftCount describe the purchase chosen in OnBuy. The
    /// quantity handlers, OnOk and BuyItemCallBack read them.
    /// </summary>
    private int price;

    private int number;

    private int index;

    private int selectedId;

    private int leftCount;

    /// <summary>
    /// Counts replies to the two PageStart requests; Show runs when the count reaches exactly 2.
    /// OnEnable resets it to 0.
    /// </summary>
    private int completed = 0;

    /// <summary>
    /// Set to selectedId in OnBuy and used for the signed purchase request.
    /// </summary>
    private int buy_item_index;

    /// <summary>
    /// Kept from PayShopItemInitCallBack so that OnRechargeComplete can log its transaction id.
    /// </summary>
    private NetworkFrame.PayItemInit data_init;

    /// <summary>
    /// Throws if any required reference is missing. Otherwise it hides the content and the buy
    /// dialog until data arrives. It subscribes to the day rollover and, in non-diamond mode only,
    /// to bank info updates.
    /// </summary>
    void Awake()
    {
        bool bCompleted = offset && viewBuy && viewBuy.Completed && diamond && ticket;
        bCompleted &= marketItemList != null && marketItemList.Completed;

        if (bCompleted)
        {
            offset.gameObject.SetActive(false);
            viewBuy.gameObject.SetActive(false);

            MonoTimer.TimeUpdateByDay += TimeUpdateByDay;
            if (!useDiamond)
            {
                GameCore.GameInfo.UpdataInfo += UpdateInfo;
            }
        }
        else
        {
            throw new System.Exception("the MarketViewController has not completed");
        }
    }

    /// <summary>
    /// Uses the same useDiamond condition as Awake, so the unsubscription mirrors the subscription.
    /// </summary>
    void OnDestroy()
    {
        MonoTimer.TimeUpdateByDay -= TimeUpdateByDay;
        if (!useDiamond)
        {
            GameCore.GameInfo.UpdataInfo -= UpdateInfo;
        }
    }

    /// <summary>
    /// Switches the page background and resets the reply counter, so the next pair of list replies
    /// triggers Show again.
    /// </summary>
    void OnEnable()
    {
        UIManager.UIHandler.Instance.SwitchBG("BG21", isAnim);

        completed = 0;
    }

    /// <summary>
    /// Both requests share one argument carrying the user id. Their replies can arrive in either
    /// order, which is why completed counts them instead of chaining them.
    /// </summary>
    public override void PageStart()
    {
        NetworkFrame.NetworkArgument arg = new NetworkFrame.NetworkArgument();
        arg.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
        if (useDiamond)
        {
            NetworkFrame.NetworkHandler.Instance.Request(14706, arg, GetItemListCallBack, GetInfoErrorCallback);
        }
        else
        {
            NetworkFrame.NetworkHandler.Instance.Request(14707, arg, GetItemListCallBack, GetInfoErrorCallback);
        }

        NetworkFrame.NetworkHandler.Instance.Request(14708, arg, GetItemCountListCallBack, GetInfoErrorCallback);
    }

    /// <summary>
    /// Shows the server's error text in a confirm-only dialog.
    /// </summary>
    void GetInfoErrorCallback(uint msgId, object err)
    {
        NetworkFrame.ErrMessage errMsg = err as NetworkFrame.ErrMessage;
        UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, string.Empty, errMsg.msg);
    }

    /// <summary>
    /// Length must be set before the loop so that Elements holds at least data.data.Count rows.
    /// Each row gets its index, which comes back as the key in OnDetailInfo and OnBuy.
    /// </summary>
    public void Show()
    {
        offset.SetActive(true);

        marketItemList.Length = data.data.Count;

        for (int i = 0; i < data.data.Count; ++i)
        {
            marketItemList.Elements[i].Show(i, useDiamond, data.data[i], data1, this);
        }

        // Balance labels are filled here only in non-diamond mode.
        if (!useDiamond)
        {
            diamond.text = GameCore.GameInfo.Bank.jb.ToString();
            ticket.text = GameCore.GameInfo.Bank.QiuPiao.ToString();
        }
    }

    /// <summary>
    /// Handler for bank info changes. It does nothing while the page object is inactive.
    /// </summary>
    public void UpdateInfo()
    {
        if (gameObject == null)
        {
            return;
        }

        if (!gameObject.activeSelf)
        {
            return;
        }

        if (!useDiamond)
        {
            diamond.text = GameCore.GameInfo.Bank.jb.ToString();
            ticket.text = GameCore.GameInfo.Bank.QiuPiao.ToString();
        }
    }

    public void TimeUpdateByDay(System.DateTime curServerTime)
    {
        // Unity's overloaded equality makes this == null true for a destroyed component, so the
        // handler returns early if it fires after destruction.
        if (this == null || gameObject == null || !gameObject.activeSelf || !gameObject.activeInHierarchy)
        {
            return;
        }

        // Reuses OnEnable to reset the reply counter and background. It sends no new requests
        // itself.
        OnEnable();
    }

    /// <summary>
    /// Ascending comparison by vip for List.Sort; equal values return 0.
    /// </summary>
    public static int CompareByVip(NetworkFrame.ShoppingData x, NetworkFrame.ShoppingData y)
    {
        if (x.vip < y.vip)
        {
            return -1;
        }
        else if (y.vip < x.vip)
        {
            return 1;
        }

        return 0;
    }

/// <summary>
/// Ascending comparison by seq. GetItemListCallBack sorts with it after filtering.
/// </summary>
public static int CompareBySeq(NetworkFrame.ShoppingData x, NetworkFrame.ShoppingData y)
{
    if (x.seq < y.seq)
    {
        return -1;
    }
    else if (y.seq < x.seq)
    {
        return 1;
    }

    return 0;
}

    /// <summary>
    /// Looks up the static type of the row's pid. Item types show nothing. Equipment opens
    /// DetailInfoControl with its equip record. Pack types open ItemGroupInfoControl with the
    /// pack's items, a title from message itemGroupMsgId and the pack's d as the description.
    /// </summary>
    public void OnDetailInfo(int index)
    {
        NetworkFrame.ShoppingData shopInfo = data.data[index];
        GameCore.StaticDataType type = GameCore.NewStaticData.Instance.GetType(shopInfo.pid);
        if (type == GameCore.StaticDataType.Item0 || type == GameCore.StaticDataType.Item1)
        {

        }
        else if (type == GameCore.StaticDataType.Equip0 || type == GameCore.StaticDataType.Equip1)
        {
            NetworkFrame.CommonEquipData equipInfo = GameCore.MyExtensions.GetElement(GameCore.NewStaticData.Instance.EquipDataList, shopInfo.pid);
            UIManager.UIHandler.Instance.ShowControl("DetailInfoControl", (control) =>
            {
                DetailInfoController detailControl = control.GetComponent<DetailInfoController>();
                detailControl.SetInfo(equipInfo, UIManager.ControlStyle.CS_DEFAULT);
            });
        }
        else if (GameCore.GameInfo.isItemPack(type))
        {
            NetworkFrame.GiftData giftInfo = GameCore.MyExtensions.GetElement(GameCore.NewStaticData.Instance.GiftPackList, shopInfo.pid);
            UIManager.UIHandler.Instance.ShowControl("ItemGroupInfoControl", (obj) =>
            {
                ItemGroupInfoController control = obj.GetComponent<ItemGroupInfoController>();

                NLocalizeElement ele = NLocalizer.get_single().get_element(itemGroupMsgId);

                control.Init().SetItems(giftInfo.items, 1, null, null);
                control.Title = ele.get_info();
                control.Description = giftInfo.d;
            });
        }
    }

    /// <summary>
    /// Both branches first copy the row's endPrice and leftCount and reset number to 1, because
    /// later steps multiply price by number and BuyItemCallBack adds number to the tallies.
    /// </summary>
    public void OnBuy(int index)
    {
        NetworkFrame.ShoppingData shopInfo = data.data[index];
        // Entries with np equal to 1 skip the balance check and the quantity dialog and start the
        // signed request 13903 instead.
        if (shopInfo.np == 1)
        {
            number = 1;
            this.index = index;
            selectedId = shopInfo.pid;
            MarketViewItemController control = marketItemList.Elements[index];
            price = control.endPrice;
            leftCount = control.leftCount;

            buy_item_index = selectedId;

            //请求购买参数
            string uidStr = GameCore.GameInfo.mUserID.ToString();
            string timeStampStr = MonoTimer.ClientTimeToServerTimeBySecond(MonoTimer.CurServerTime).ToString();
            // The signed text joins uid, item id, timestamp in server seconds, a literal 1 and a
            // trailing constant, separated by |. The SHA-1 of its UTF-8 bytes is sent as sign.
            string parmStr = uidStr + "|" + buy_item_index.ToString() + "|" + timeStampStr + "|1|" + "SIGN_SECRET_PLACEHOLDER";
            byte[] buffer = System.Text.Encoding.UTF8.GetBytes(parmStr);
            System.Security.Cryptography.SHA1 sha1 = new System.Security.Cryptography.SHA1CryptoServiceProvider();
            byte[] outSha1 = sha1.ComputeHash(buffer);
            // BitConverter gives hex pairs separated by dashes; removing the dashes leaves a
            // 40-character uppercase hex string.
            string ntsign = System.BitConverter.ToString(outSha1).Replace("-", string.Empty);

            NetworkFrame.NetworkArgument arg = new NetworkFrame.NetworkArgument();

            // The same uidStr, item id and timeStampStr strings that were signed are sent, so the
            // fields match the signature input.
            arg.AddParam("uid", uidStr);
            arg.AddParam("iid", buy_item_index.ToString());
            arg.AddParam("timeStamp", timeStampStr);
            arg.AddParam("sign", ntsign);
            NetworkFrame.NetworkHandler.Instance.Request(13903, arg, PayShopItemInitCallBack, ActiveTaskMgr.ErrorMessageCallBack);
        }
        else
        {
            number = 1;
            this.index = index;
            selectedId = shopInfo.pid;
            MarketViewItemController control = marketItemList.Elements[index];
            price = control.endPrice;
            leftCount = control.leftCount;

            // Stops before the quantity dialog when the balance check for a single unit fails.
            if (useDiamond)
            {
                if (!PredicateTool.CheckDiamond(price))
                {
                    return;
                }
            }
            else
            {
                if (!PredicateTool.CheckTicket(price))
                {
                    return;
                }
            }

            viewBuy.Show(number, price);
        }
    }

    /// <summary>
    /// Locks input with the wait indicator and passes the server's transaction id and product to
    /// the platform recharge call. OnRechargeComplete releases the lock.
    /// </summary>
    private void PayShopItemInitCallBack(uint msgId, object msg)
    {
        WaitFlower.get_single().begin_lock();
        data_init = msg as NetworkFrame.PayItemInit;

        Debug.LogWarning("PlaySHOPItemInitCallBack begin, transactionId: " + data_init.result.transactionId + ", iab: " + data_init.result.iabProduct);
        KNPlatformHandler.rechargeIab(data_init.result.transactionId, data_init.result.iabProduct, OnRechargeComplete);
        Debug.LogWarning("PlaySHOPItemInitCallBack finish");
    }

    /// <summary>
    /// On success it signs uid, the returned order serial, the fixed deviceId and a fresh timestamp
    /// in the same way as OnBuy, then sends request 13904. Its reply goes through BuyItemCallBack
    /// with number still 1. On error it only logs.
    /// </summary>
    void OnRechargeComplete(KNPlatformError error, string orderSerial)
    {
        if (error == null)
        {
            Debug.Log("unity RechargeComplete callback success!!!" + orderSerial + "  " + data_init.result.transactionId);
            string deviceId = string.Empty;
            deviceId = "16";

            //请求购买参数
            string uidStr = GameCore.GameInfo.mUserID.ToString();
            string timeStampStr = MonoTimer.ClientTimeToServerTimeBySecond(MonoTimer.CurServerTime).ToString();
            string str = uidStr + "|" + orderSerial + "|" + deviceId + "|" + timeStampStr + "|1|" + "SIGN_SECRET_PLACEHOLDER";
            byte[] buffer = System.Text.Encoding.UTF8.GetBytes(str);
            System.Security.Cryptography.SHA1 sha1 = new System.Security.Cryptography.SHA1CryptoServiceProvider();
            byte[] outSha1 = sha1.ComputeHash(buffer);
            string ntsign = System.BitConverter.ToString(outSha1).Replace("-", string.Empty);


            NetworkFrame.NetworkArgument arg = new NetworkFrame.NetworkArgument();
            arg.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
            arg.AddParam("transactionId", orderSerial);
            arg.AddParam("deviceId", deviceId);
            arg.AddParam("timeStamp", timeStampStr);
            arg.AddParam("sign", ntsign);
            NetworkFrame.NetworkHandler.Instance.Request(13904, arg, BuyItemCallBack, ActiveTaskMgr.ErrorMessageCallBack);
        }
        else
        {
            Debug.Log("unity RechargeComplete callback error!!!  " + error.Description);
        }
        // Runs on both outcomes and pairs with the begin_lock in PayShopItemInitCallBack.
        WaitFlower.get_single().end_lock();
    }

    /// <summary>
    /// Raises the quantity only if the balance covers price times the new count, then caps it at
    /// leftCount unless that is -1. Example: price 50, number 2, balance 120 gives a total of 150,
    /// which is too much, so nothing changes. With balance 200 and leftCount 2, number becomes 3
    /// and is capped back to 2.
    /// </summary>
    public void OnIncrease()
    {
        int count = number + 1;

        if (useDiamond)
        {
            if (GameCore.GameInfo.GetAttElement(GameCore.BankAttType.Money_Coin) < price * count)
            {
                return;
            }
        }
        else
        {
            if (GameCore.GameInfo.GetAttElement(GameCore.BankAttType.Qiupiao) < price * count)
            {
                return;
            }
        }

        ++number;
        if (leftCount != -1)
        {
            number = Mathf.Min(number, leftCount);
        }
        viewBuy.Show(number, price);
    }

    public void OnDecrease()
    {
        // The quantity never goes below 1.
        --number;
        number = Mathf.Max(1, number);

        viewBuy.Show(number, price);
    }

    /// <summary>
    /// Any parsed integer is taken as the quantity and redisplayed. Text that does not parse leaves
    /// the quantity unchanged.
    /// </summary>
    public void OnSubmit(string s)
    {
        int value;
        if (int.TryParse(s, out value))
        {
            number = value;

            viewBuy.Show(number, price);
        }
    }

    public void OnCancel()
    {
        viewBuy.gameObject.SetActive(false);
    }

    public void OnAddDiamond()
    {
        UIManager.UIHandler.Instance.ShowPage("RechargeViewPage", useAnimation);
    }

    void ReturnTicket()
    {
        // Shows message 22002 instead of the return control when the QiuPiao balance is zero or
        // below.
        if (GameCore.GameInfo.Bank.QiuPiao <= 0)
        {
            UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, string.Empty, NLocalizer.get_single().get_info(22002));
            return;
        }
        UIManager.UIHandler.Instance.ShowControl("ReturnTicketControl");

    }

    public void OnAddTicket()
    {
        UIManager.UIHandler.Instance.ShowControl("BuyTicketsControl");
    }

public void OnGoBack()
{
    UIManager.UIHandler.Instance.ShowPage("MatchGuessPage");
}

    /// <summary>
    /// Predicate for RemoveAll. It returns false, keeping the entry, only when t1 is before the
    /// current server time and either t2 is 0 or the current time is before t2. The zero test uses
    /// the raw t2, not the converted date.
    /// </summary>
    bool NotSatisfyConditionFiltrate(NetworkFrame.ShoppingData shopItem)
    {
        System.DateTime t1 = MonoTimer.ServerTimeToClientTimeBySecond(shopItem.t1);
        System.DateTime t2 = MonoTimer.ServerTimeToClientTimeBySecond(shopItem.t2);

        if (t1 < MonoTimer.CurServerTime)
        {
            if (shopItem.t2 == 0 || MonoTimer.CurServerTime < t2)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Hides the dialog, rechecks the total price times number, then sends a request chosen by
    /// currency and static type. Item, equip and pack use 14700, 14702 and 14704 in diamond mode,
    /// and 14701, 14703 and 14705 otherwise.
    /// </summary>
    public void OnOk()
    {
        viewBuy.gameObject.SetActive(false);

        if (useDiamond)
        {
            if (!PredicateTool.CheckDiamond(price * number))
            {
                return;
            }

            GameCore.StaticDataType type = GameCore.NewStaticData.Instance.GetType(selectedId);

            NetworkFrame.NetworkArgument arg = new NetworkFrame.NetworkArgument();
            arg.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
            arg.AddParam("iid", selectedId.ToString());
            arg.AddParam("count", number.ToString());
            if (type == GameCore.StaticDataType.Item0 || type == GameCore.StaticDataType.Item1)
            {
                NetworkFrame.NetworkHandler.Instance.Request(14700, arg, BuyItemCallBack, ActiveTaskMgr.ErrorMessageCallBack);
            }
            else if (type == GameCore.StaticDataType.Equip0 || type == GameCore.StaticDataType.Equip1)
            {
                NetworkFrame.NetworkHandler.Instance.Request(14702, arg, BuyItemCallBack, ActiveTaskMgr.ErrorMessageCallBack);
            }
            else if (GameCore.GameInfo.isItemPack(type))
            {
                NetworkFrame.NetworkHandler.Instance.Request(14704, arg, BuyItemCallBack, ActiveTaskMgr.ErrorMessageCallBack);
            }
        }
        else
        {
            if (!PredicateTool.CheckTicket(price * number))
            {
                return;
            }

            GameCore.StaticDataType type = GameCore.NewStaticData.Instance.GetType(selectedId);

            NetworkFrame.NetworkArgument arg = new NetworkFrame.NetworkArgument();
            arg.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
            arg.AddParam("iid", selectedId.ToString());
            arg.AddParam("count", number.ToString());
            if (type == GameCore.StaticDataType.Item0 || type == GameCore.StaticDataType.Item1)
            {
                NetworkFrame.NetworkHandler.Instance.Request(14701, arg, BuyItemCallBack, ActiveTaskMgr.ErrorMessageCallBack);
            }
            else if (type == GameCore.StaticDataType.Equip0 || type == GameCore.StaticDataType.Equip1)
            {
                NetworkFrame.NetworkHandler.Instance.Request(14703, arg, BuyItemCallBack, ActiveTaskMgr.ErrorMessageCallBack);
            }
            else if (GameCore.GameInfo.isItemPack(type))
            {
                NetworkFrame.NetworkHandler.Instance.Request(14705, arg, BuyItemCallBack, ActiveTaskMgr.ErrorMessageCallBack);
            }
        }

        // Reported with the quantity and the unit price.
        Single<TalkingDataMgr>.Instance.ItemOnPurchase("Shop_" + selectedId.ToString(), number, price);
    }

    /// <summary>
    /// Shows the child at the Offset/Head path only when tjShow is 1. It removes entries outside
    /// their t1 to t2 window and sorts the rest by seq before counting this reply.
    /// </summary>
    void GetItemListCallBack(uint msgId, object msg)
    {
        data = msg as NetworkFrame.ShoppingList;
        //tapjoy按钮
        if (data.tjShow != 1) {
            this.transform.Find("Offset/Head/TapJoy").gameObject.SetActive(false);
        } else {
            this.transform.Find("Offset/Head/TapJoy").gameObject.SetActive(true);
        }
        data.data.RemoveAll(NotSatisfyConditionFiltrate);
        data.data.Sort(CompareBySeq);

        // Only the second of the two replies can reach Show. If static data is not finished at
        // that moment, this callback does not call Show.
        if (++completed == 2)
        {
            if (GameCore.NewStaticData.Instance.HasFinished())
            {
                Show();
            }
        }
    }

    void GetItemCountListCallBack(uint msgId, object msg)
    {
        // Stores the tallies and counts the reply the same way as GetItemListCallBack.
        data1 = msg as NetworkFrame.GiftPackSet;

        if (++completed == 2)
        {
            if (GameCore.NewStaticData.Instance.HasFinished())
            {
                Show();
            }
        }
    }
    /// <summary>
    /// 充值（飞回来）后自动更新UI
    /// </summary>
    public void UpdateValue()
    {
        // Refreshes both balance labels whatever useDiamond is, unlike UpdateInfo.
        diamond.text = GameCore.GameInfo.Bank.jb.ToString();
        ticket.text = GameCore.GameInfo.Bank.QiuPiao.ToString();
    }

    /// <summary>
    /// atts is built from i1 before AddItems applies the reply to the bank and items. Diamond mode
    /// redraws the parent market page; the other mode refreshes the labels. The result dialog lists
    /// atts, i2 and cards.
    /// </summary>
    void BuyItemCallBack(uint msgId, object msg)
    {
        NetworkFrame.BuyShopItem data2 = msg as NetworkFrame.BuyShopItem;
        List<NetworkFrame.AttElement> atts = GameCore.GameInfo.GetAddedBankInfo(data2.i1);
        GameCore.GameInfo.AddItems(data2.i1, data2.i2, data2.cards);
        if (useDiamond)
        {
            marketPage.Show();
        }
        else
        {
            diamond.text = GameCore.GameInfo.Bank.jb.ToString();
            ticket.text = GameCore.GameInfo.Bank.QiuPiao.ToString();
        }

        UIManager.UIHandler.Instance.ShowControl("ItemGroupInfoControl", (obj) =>
        {
            ItemGroupInfoController control = obj.GetComponent<ItemGroupInfoController>();
            control.Init().SetItems(atts, data2.i2, data2.cards, null, null);
        });

        // Only rows with a positive l1 or l2 keep a local tally. data.data[index] relies on index
        // still pointing at the row chosen in OnBuy.
        if (data.data[index].l2 > 0 || data.data[index].l1 > 0)
        {
            if (data1.data == null)
            {
                data1.data = new List<NetworkFrame.GiftPackItem>();
            }

            bool bExisted = false;
            foreach (NetworkFrame.GiftPackItem item in data1.data)
            {
                if (selectedId == item.i)
                {
                    // For a matching entry, a grows by number. da also grows if d is today;
                    // otherwise d becomes today and da restarts at number. Example: a 3 and da 1
                    // from today, buying 2, gives a 5 and da 3.
                    item.a += number;

                    if (MonoTimer.IsTodayByDay(item.d))
                    {
                        item.da += number;
                    }
                    else
                    {
                        // Whole days from 1970-01-01 to the current server time, truncated by the
                        // int cast.
                        item.d = (int)(MonoTimer.CurServerTime - new System.DateTime(1970, 1, 1)).TotalDays;
                        item.da = number;
                    }

                    bExisted = true;
                    break;
                }
            }

            if (!bExisted)
            {
                // With no entry yet, a new one starts with a and da equal to number and d set to
                // today.
                NetworkFrame.GiftPackItem pack = new NetworkFrame.GiftPackItem();
                pack.i = selectedId;
                pack.a = number;
                pack.d = (int)(MonoTimer.CurServerTime - new System.DateTime(1970, 1, 1)).TotalDays;
                pack.da = number;

                data1.data.Add(pack);
            }

            // Redraws every row so that remaining counts and button states reflect the new tally.
            Show();
        }
    }
}
