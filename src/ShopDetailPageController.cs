/*
 * Shows the detail page for one shop entry: a quantity picker, the price for that quantity and,
 * for item packs, a scrolling list of the pack's contents, then sends the purchase. PageStart
 * reads the ShopDetailParams the caller left in UIHelper and clears them. The next Update runs
 * Show once, which builds the list, resets the quantity to 1 and draws the price. The buy button
 * takes one of two paths. Real-money entries send a signed INIT_IAP request, pass the returned
 * transaction to the platform recharge and then post a signed receipt. Currency entries send a
 * direct buy request. Every successful path ends in BuyItemCallBack, which updates the bank, shows
 * the gained items and goes back.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;

using UnityEngine;
using NetworkFrame;
using ResourceLoad;
using GameCore;
using UIManager;

public class ShopDetailPageController : Page
{
    public Transform Grid;
    public UIScrollBar ScrollBar;
    public UILabel TitleLabel;
    public UISprite DiamondSprite;
    public UILabel PriceLabel;
    public UILabel NumLabel;

    /// <summary>
    /// Entry being shown, set only by PageStart; Show and the button handlers dereference it, so
    /// they rely on PageStart having received parameters.
    /// </summary>
    private ShoppingData data = null;
    /// <summary>
    /// Unit price in game currency as passed by the caller; totals are endPrice * curNum.
    /// </summary>
    private int endPrice;
    /// <summary>
    /// Purchases still allowed for this entry; -1 means no limit.
    /// </summary>
    private int leftCount = 0;
    /// <summary>
    /// Upper bound for curNum: leftCount, or 99 when leftCount is -1.
    /// </summary>
    private int maxBuyNum;
    private int curNum;
    /// <summary>
    /// Holds the INIT_IAP reply between PayShopItemInitCallBack and OnRechargeComplete, which logs
    /// its transactionId.
    /// </summary>
    private PayItemInit data_init = null;
    /// <summary>
    /// Cleared by PageStart so that the next Update runs Show exactly once per page start.
    /// </summary>
    private bool init = false;

    /// <summary>
    /// Template view and pool are created once, inside the resource-load callback; the pool is
    /// registered with ProcessManager and removed again in OnDestroy.
    /// </summary>
    private ShopDetailView _templateView = null;
    private ShopDetailViewPool _guiViewPool = null;

    void Start()
    {
        ScrollBar.gameObject.SetActive(true);
    }

    void OnEnable()
    {
        UIHandler.Instance.SwitchBG("PLBG", isAnim);
    }

    void Update()
    {
        // Runs Show on the first frame after PageStart cleared the flag, and not again until
        // PageStart runs again.
        if (!init)
        {
            Show();
            init = true;
        }
    }

    void OnDestroy()
    {
        // Removes the pool that InitViewList added to ProcessManager.
        Single<ProcessManager>.Instance.Remove(_guiViewPool);
    }

    public override void PageStart()
    {
        // Parameters are consumed once and cleared right after reading; if none are present, the
        // previous entry and limits stay in place.
        ShopDetailParams parm = Single<UIHelper>.Instance.CurPagePrams as ShopDetailParams;
        if (parm != null)
        {
            data = parm.m_data;
            leftCount = parm.m_leftCount;
            endPrice = parm.m_endPrice;
            Single<UIHelper>.Instance.CurPagePrams = null;

            // Example: leftCount 5 lets the quantity range from 1 to 5; leftCount -1 caps it at
            // 99.
            if (leftCount == -1)
            {
                maxBuyNum = 99;
            }
            else
            {
                maxBuyNum = leftCount;
            }
        }
        init = false;
    }

    /// <summary>
    /// InitParams must reset curNum to 1 before UpdateInfo computes the total from it.
    /// </summary>
    public void Show()
    {
        InitViewList();
        InitParams();
        UpdateInfo();
    }

    private void InitParams()
    {
        curNum = 1;
    }

    /// <summary>
    /// np selects the payment kind. With 1, the fixed real-money price pp is shown with no currency
    /// icon and curNum is ignored. With any other value, endPrice * curNum is shown with an icon:
    /// sprite 30004 for np 0, 30008 otherwise. Example: endPrice 120 and curNum 3 show 360.
    /// </summary>
    private void UpdateInfo()
    {
        //price
        if (data.np == 1)
        {
            DiamondSprite.enabled = false;
            PriceLabel.text = "$" + data.pp.ToString();
        }
        else
        {
            DiamondSprite.enabled = true;
            int price = endPrice * curNum;
            PriceLabel.text = price.ToString();
            if(data.np == 0)
            {
                DiamondSprite.spriteName = "30004";
            }
            else
            {
                DiamondSprite.spriteName = "30008";
            }
            DiamondSprite.MakePixelPerfect();
        }
        
        NumLabel.text = curNum.ToString();
    }

    /// <summary>
    /// Real-money entries (np 1) keep the quantity at 1; the increment stops at maxBuyNum, so with
    /// maxBuyNum 3 and curNum 3 the press is ignored.
    /// </summary>
    private void OnPressPlusBtn()
    {
        if (data.np == 1)
        {
            return;
        }
        if (curNum + 1 > maxBuyNum)
        {
            return;
        }
        curNum++;
        UpdateInfo();
    }

    /// <summary>
    /// The quantity never drops below 1.
    /// </summary>
    private void OnPressMinusBtn()
    {
        if (data.np == 1)
        {
            return;
        }
        if (curNum - 1 <= 0)
        {
            return;
        }
        curNum--;
        UpdateInfo();
    }

    /// <summary>
    /// Checks run in a fixed order and only the first failing one is reported. VIP level comes
    /// first. Then the jb balance (np 0) or fp balance (np 2) is compared with endPrice * curNum,
    /// then the purchase limit. np 1 entries skip both balance checks.
    /// </summary>
    private void OnPressBuyBtn()
    {
        ShoppingData d = data;
        int disableBuy = 0;
        if (GameInfo.Bank.vip < data.vip)
        {
            disableBuy = 1;
        }
        else if (data.np == 0 && GameInfo.Bank.jb < (endPrice * curNum))
        {
            disableBuy = 2;
        }
        else if (data.np == 2 && GameInfo.Bank.fp < (endPrice * curNum))
        {
            disableBuy = 4;
        }
        else if(leftCount <= 0 && leftCount != -1)
        {
            disableBuy = 3;
        }

        // Codes 1 and 2 open the recharge-style dialog; codes 3 and 4 only ask for confirmation.
        if(disableBuy == 1)
        {
            UIHandler.Instance.ShowDialog(DialogStyle.DS_RechargeCancel, 670, NLocalizer.get_single().get_info(13212));
            return;
        }
        else if(disableBuy == 2)
        {
            UIHandler.Instance.ShowDialog(DialogStyle.DS_RechargeCancel, 670, NLocalizer.get_single().get_info(1030));
            return;
        }
        else if(disableBuy == 3)
        {
            UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, 670, NLocalizer.get_single().get_info(9000437));
            return;
        }
        else if(disableBuy == 4)
        {
            UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, 670, NLocalizer.get_single().get_info(9010091));
            return;
        }

        // Real-money path: uid, pid, server time in seconds, a literal 1 and a fixed suffix are
        // joined with '|' and hashed with SHA-1. The request sends uid, pid, timestamp and that
        // hash, and its reply goes to PayShopItemInitCallBack.
        if (d.np == 1)
        {
            string strUid = GameInfo.mUserID.ToString();
            string strStamp = MonoTimer.ClientTimeToServerTimeBySecond(MonoTimer.CurServerTime).ToString();
            string strEncodeBefore = strUid + "|" + d.pid.ToString() + "|" + strStamp + "|1|" + "SIGNING_SECRET_PLACEHOLDER";
            byte[] bufferBefore = Encoding.UTF8.GetBytes(strEncodeBefore);
            SHA1 sha = new SHA1CryptoServiceProvider();
            byte[] bufferAfter = sha.ComputeHash(bufferBefore);
            // BitConverter yields pairs such as 0A-1F; removing the dashes leaves a 40-character
            // uppercase hex digest of the 20-byte hash.
            string strEncodeAfter = System.BitConverter.ToString(bufferAfter).Replace("-", string.Empty);

            NetworkArgument parm = new NetworkArgument();
            parm.AddParam("uid", strUid);
            parm.AddParam("iid", d.pid.ToString());
            parm.AddParam("timeStamp", strStamp);
            parm.AddParam("sign", strEncodeAfter);

            NetworkHandler.Instance.Request((uint)NetworkDefine.MobageEnum.INIT_IAP, parm, PayShopItemInitCallBack, ActiveTaskMgr.ErrorMessageCallBack);
        }
        else
        {
            int p = endPrice;
            int v = curNum;
            int pid = d.pid;
            StaticDataType type = NewStaticData.Instance.GetType(pid);
            NetworkArgument parm = new NetworkArgument();
            parm.AddParam("uid", GameInfo.mUserID.ToString());
            parm.AddParam("iid", pid.ToString());
            parm.AddParam("count", v.ToString());
            if (type == StaticDataType.Item0 || type == StaticDataType.Item1)
            {
                NetworkHandler.Instance.Request((uint)NetworkDefine.MobageEnum.BUY_ITEM, parm, BuyItemCallBack, ActiveTaskMgr.ErrorMessageCallBack);
            }
            else if (type == StaticDataType.Equip0 || type == StaticDataType.Equip1)
            {
                NetworkHandler.Instance.Request((uint)NetworkDefine.MobageEnum.BUY_EQUIP, parm, BuyItemCallBack, ActiveTaskMgr.ErrorMessageCallBack);
            }
            else if (GameInfo.isItemPack(type))
            {
                NetworkHandler.Instance.Request((uint)NetworkDefine.MobageEnum.BUY_ITEMPACK, parm, BuyItemCallBack, ActiveTaskMgr.ErrorMessageCallBack);
            }

            //TD
            Single<TalkingDataMgr>.Instance.ItemOnPurchase("Shop_" + pid.ToString(), v, p);
        }
    }

    /// <summary>
    /// Takes the wait lock before passing the server's transaction id and product to the platform
    /// recharge; OnRechargeComplete releases it on both success and error.
    /// </summary>
    private void PayShopItemInitCallBack(uint msgId, object msg)
    {
        WaitFlower.get_single().begin_lock();
        data_init = msg as PayItemInit;
        Debug.LogWarning("PlaySHOPItemInitCallBack begin, transactionId: " + data_init.result.transactionId + ", iab: " + data_init.result.iabProduct);
        KNPlatformHandler.rechargeIab(data_init.result.transactionId, data_init.result.iabProduct, OnRechargeComplete);
        Debug.LogWarning("PlaySHOPItemInitCallBack finish");
    }

    /// <summary>
    /// On success, uid, the platform order serial, deviceId, server seconds and the same literal
    /// tail are signed. A RECHARGE_RECEIPT request then sends those same values, and its reply is
    /// handled by BuyItemCallBack like a currency purchase.
    /// </summary>
    private void OnRechargeComplete(KNPlatformError error, string orderSerial)
    {
        if (error == null)
        {
            Debug.Log("unity RechargeComplete callback success!!!" + orderSerial + "  " + data_init.result.transactionId);

            string deviceId = string.Empty;
            // deviceId is always the literal "16" and goes into both the signature and the
            // request.
            deviceId = "16";

            string strUid = GameInfo.mUserID.ToString();
            string strStamp = MonoTimer.ClientTimeToServerTimeBySecond(MonoTimer.CurServerTime).ToString();
            string strEncodeBefore = strUid + "|" + orderSerial + "|" + deviceId + "|" + strStamp + "|1|" + "SIGNING_SECRET_PLACEHOLDER";
            byte[] bufferBefore = Encoding.UTF8.GetBytes(strEncodeBefore);
            SHA1 sha = new SHA1CryptoServiceProvider();
            byte[] bufferAfter = sha.ComputeHash(bufferBefore);
            string strEncodeAfter = System.BitConverter.ToString(bufferAfter).Replace("-", string.Empty);

            NetworkArgument parm = new NetworkArgument();
            parm.AddParam("uid", GameInfo.mUserID.ToString());
            parm.AddParam("transactionId", orderSerial);
            parm.AddParam("deviceId", deviceId);
            parm.AddParam("timeStamp", strStamp);
            parm.AddParam("sign", strEncodeAfter);

            NetworkHandler.Instance.Request((uint)NetworkDefine.MobageEnum.RECHARGE_RECEIPT, parm, BuyItemCallBack, ActiveTaskMgr.ErrorMessageCallBack);
        }
        else
        {
            Debug.Log("unity RechargeComplete callback error!!!  " + error.Description);
        }
        WaitFlower.get_single().end_lock();
    }

    /// <summary>
    /// Added bank values are read from i1 before AddItems applies the reward. Listeners are then
    /// notified and the reward popup is requested, with atts and the item lists captured for its
    /// callback.
    /// </summary>
    private void BuyItemCallBack(uint msgId, object msg)
    {
        BuyShopItem item = msg as BuyShopItem;
        List<AttElement> atts = GameInfo.GetAddedBankInfo(item.i1);
        GameInfo.AddItems(item.i1, item.i2, item.cards);
        GameInfo.InvokeBankInfoUpdate();
        UIHandler.Instance.ShowControl("ItemGroupInfoControl", delegate(GameObject obj)
        {
            ItemGroupInfoController controller = obj.GetComponent<ItemGroupInfoController>();
            controller.Init().SetItems(atts, item.i2, item.cards);
        }, true);

        // Leaves the page right after requesting the popup.
        Single<UIHelper>.Instance.PressBackBtn();

    }

    /// <summary>
    /// The template and pool are built only while _templateView is null, inside the load callback;
    /// the row list itself is rebuilt on every Show.
    /// </summary>
    private void InitViewList()
    {
        if(_templateView == null)
        {
            ResourceHandler.Instance.LoadRes("Prefabs/CustomItem/ShopDetail", delegate(UnityEngine.Object prefab) {
                GameObject goView = new GameObject("ShopDetailView");
                goView.transform.parent = Grid;
                _templateView = goView.AddComponent<ShopDetailView>();
                _templateView.Init((prefab as GameObject), Grid);

                _guiViewPool = new ShopDetailViewPool();
                _guiViewPool.DraggablePanel = Grid.transform.parent.gameObject.GetComponent<UIDraggablePanel>();
                _guiViewPool.Grid = Grid.gameObject.GetComponent<UIGrid>();
                _guiViewPool.FirstItemPos = new Vector3(-386f, 0);
                _guiViewPool.ExceedLineNum = 4;
                _guiViewPool.Init(_templateView);

                Single<ProcessManager>.Instance.Add(_guiViewPool);
            });
        }
        // Only item packs add rows; for item and equipment types the list stays empty.
        List<ShopDetailModel> dataList = new List<ShopDetailModel>();
        StaticDataType type = NewStaticData.Instance.GetType(data.pid);
        if (type == StaticDataType.Item0 || type == StaticDataType.Item1)
        {

        }
        else if (type == StaticDataType.Equip0 || type == StaticDataType.Equip1)
        {
            CommonEquipData equipData = NewStaticData.Instance.EquipDataList.GetElement<int, CommonEquipData>(data.pid);
        }
        else if (GameInfo.isItemPack(type))
        {
            GiftData giftData = NewStaticData.Instance.GiftPackList.GetElement<int, GiftData>(data.pid);
            // Pack entries whose amount a is 0 or less are skipped, and an entry with no icons
            // uses icon id 0; the pack's d text becomes the page title.
            for (int i = 0; i < giftData.items.Count; i++)
            {
                if (giftData.items[i].a > 0)
                {
                    ShopDetailModel temp = new ShopDetailModel();
                    temp.SetInfo(giftData.items[i].n, giftData.items[i].a, giftData.items[i].icon.Count > 0 ? giftData.items[i].icon[0] : 0, giftData.items[i].q);
                    dataList.Add(temp);
                }
            }

            TitleLabel.text = giftData.d;
        }
        _guiViewPool.PanelInit();
        _guiViewPool.DataList = dataList;
    }
}

/// <summary>
/// One row of the pack contents list: name, count, icon id and quality q, plus the row controller
/// that ShopDetailView caches.
/// </summary>
public class ShopDetailModel
{
    public int id;
    public string name;
    public int num;
    public int q;

    /// <summary>
    /// Filled lazily by SyncDataToUI from the view's instantiated object.
    /// </summary>
    public ShopDetailController controller;

    public void SetInfo(string _name, int _num, int _id, int _q)
    {
        id = _id;
        name = _name;
        num = _num;
        q = _q;
    }
}

/// <summary>
/// Row view for the pack list; CloneImp builds new rows from the static prefab and root stored by
/// the most recent Init.
/// </summary>
public class ShopDetailView : GUIView<ShopDetailModel>
{
    /// <summary>
    /// Shared by all instances; every Init overwrites them.
    /// </summary>
    static GameObject _prefab;
    static Transform _root;

    public GameObject _go;

    protected override void CloneImp()
    {
        Init(_prefab, _root);
        ItemTransform = _go.gameObject.transform;
    }

    public void Init(GameObject prefab, Transform root)
    {
        _prefab = prefab;
        _root = root;
        // Each Init creates a new prefab instance under root at unit scale and makes it the row's
        // ItemTransform.
        _go = GameObject.Instantiate(_prefab) as GameObject;
        _go.transform.parent = _root;
        _go.transform.localScale = Vector3.one;
        ItemTransform = _go.gameObject.transform;
    }

    /// <summary>
    /// Caches the ShopDetailController on the first sync, then pushes name, count, icon id and
    /// quality into it.
    /// </summary>
    public override void SyncDataToUI()
    {
        if (Data.controller == null)
        {
            Data.controller = _go.GetComponent<ShopDetailController>();
        }
        Data.controller.SetInfo(Data.name, Data.num, Data.id, Data.q);
    }

    public override bool Visible
    {
        get
        {
            return base.Visible;
        }
        // Also activates or deactivates the instantiated object, so hidden rows stop rendering.
        set
        {
            base.Visible = value;
            _go.SetActive(value);
        }
    }
}

/// <summary>
/// Row pool for the detail list; all behaviour comes from GUIViewPool.
/// </summary>
public class ShopDetailViewPool : GUIViewPool<ShopDetailModel>
{

}
