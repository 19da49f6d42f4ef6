/*
 * Drives the monthly-card activity panel. Show stores the activity's end time and calls Refresh,
 * which reads the first monthly-buy event and the player's card record and switches between buy
 * and daily-claim modes. Buying chains three steps: a signed BUY_MONTHLYBUY request, the platform
 * in-app purchase, then a signed PAY_MONTHLYBUY request, after which the card list is fetched
 * again and the panel redrawn. Claiming sends RECEIVE_REWARD_MONTHLYBUY and marks today as claimed
 * locally. curID carries the clicked event id from OnAccept or OnBuy to their callbacks. A
 * WaitFlower lock spans the purchase and delays the expiry refresh in TimeUpdate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using GameCore;
using UIManager;
using NetworkFrame;
using Object = UnityEngine.Object;
public class ActiveMonthCardViewController : MonoBehaviour
{
    public GameObject offset;
    public UILabel buyMoney;
    public UIButton accept;
    public UIButton buy;
    public UILabel deadTime;
    public UILabel des;
    public UIButtonKeyMessage buyMessage;
    public UIButtonKeyMessage acceptMessage;
    public ItemGroupInfoItem[] itemGroup1;
    public ItemGroupInfoItem[] itemGroup2;

    /// <summary>
    /// Activity passed to Show; its end field gives endTime.
    /// </summary>
    ActivityTask task = null;
    System.DateTime endTime;
    /// <summary>
    /// Set by Show; TimeUpdate does nothing until the panel has been shown once.
    /// </summary>
    bool inited = false;
    /// <summary>
    /// Purchase-init reply kept between PlayItemInitCallBack and OnRechargeComplete, so the success
    /// log can print its transaction id.
    /// </summary>
    PayItemInit data;
    EventHandler handler = null;

    /// <summary>
    /// Event id of the last accept or buy click, read back in ClaimItemCallBack to find the card
    /// record to update.
    /// </summary>
    int curID = 0;

    [System.Serializable]
    public class ActiveMonthCardList
    {
        public UIDraggablePanel panel;
        public UIGrid grid;
        public ActiveMonthCardItemController cloneObj;

        /// <summary>
        /// True only when panel, grid and template are assigned and the template's own item
        /// controller reports complete; as a side effect it hides the template so only clones show.
        /// </summary>
        public bool Completed
        {
            get
            {
                bool resault = (panel && grid && cloneObj);
                if (resault)
                {
                    resault &= (panel && grid && cloneObj);
                    if (resault)
                    {
                        var item = cloneObj.GetComponent<ActiveMonthCardItemController>();
                        resault &= (item != null) && item.Completed;
                        if (resault)
                        {
                            cloneObj.gameObject.SetActive(false);
                            return resault;
                        }
                    }
                }
                return false;
            }
        }
        List<ActiveMonthCardItemController> elements;
        /// <summary>
        /// Created lazily on first access, so it is never null.
        /// </summary>
        public List<ActiveMonthCardItemController> Elements
        {
            get
            {
                if (elements == null)
                {
                    elements = new List<ActiveMonthCardItemController>();
                }
                return elements;
            }
        }
        int length = 0;
        /// <summary>
        /// Number of visible rows; Elements.Count is the pool size and is never below Length.
        /// </summary>
        public int Length
        {
            get { return length; }
            // Growing reactivates pooled rows first and clones only the shortfall. For example,
            // from length 2 with 3 pooled rows, setting 5 reactivates row 2, clones rows 3 and 4
            // and repositions the grid. Shrinking from 5 to 1 hides rows 1 to 4 and resets the
            // panel scroll; rows are hidden, not destroyed.
            set
            {
                if (length < value)
                {
                    if (Elements.Count < value)
                    {
                        for (int i = length; i < Elements.Count; i++)
                        {
                            var element = Elements[i];
                            element.gameObject.SetActive(true);
                        }

                        for (int i = Elements.Count; i < value; i++)
                        {
                            // Clones copy the template's world position and rotation; the parent
                            // is set afterwards and the scale forced to one, and grid.Reposition
                            // below lays them out.
                            var obj = (GameObject)Object.Instantiate(cloneObj.gameObject, cloneObj.transform.position, cloneObj.transform.rotation);
                            obj.name = "element:" + i;
                            obj.transform.parent = cloneObj.transform.parent;
                            obj.transform.localScale = Vector3.one;
                            obj.SetActive(true);

                            var item = obj.GetComponent<ActiveMonthCardItemController>();
                            Elements.Add(item);
                        }
                        grid.Reposition();
                    }
                    else
                    {
                        // Enough pooled rows exist, so they are only reactivated and no Reposition
                        // call is made.
                        for (int i = length; i < value; i++)
                        {
                            var element = Elements[i];
                            element.gameObject.SetActive(true);
                        }
                    }
                }
                else if (value < length)
                {
                    for (int i = value; i < length; i++)
                    {
                        var element = Elements[i];
                        element.gameObject.SetActive(false);
                    }
                    panel.ResetPosition();
                }
                length = value;
            }
        }

        public void Tirm()
        {
            for (int i = elements.Count; i < length; i++)
            {
                Object.DestroyImmediate(elements[i].gameObject);
            }
        }
    }
    /// <summary>
    /// The panel root offset must be assigned; otherwise the object is destroyed and an exception
    /// stops setup before the timer subscription.
    /// </summary>
    void Awake()
    {
        var completed = offset;
        // Clicks stay ignored until Refresh has drawn the panel at least once.
        isInit = false;
        if (completed)
        {
            MonoTimer.TimeUpdate += TimeUpdate;
        }
        else
        {
            Object.DestroyObject(gameObject);
            throw new System.Exception("the ActiveMonthCardViewController are not completed");
        }
    }
    void Update()
    {
        if (handler != null)
        {
            handler(this, System.EventArgs.Empty);
            handler = null;
        }
    }

    void OnDestroy()
    {
        MonoTimer.TimeUpdate -= TimeUpdate;
    }
    void OnDisable()
    {

    }
    /// <summary>
    /// Clears the "new" flag of activity slot 14 by writing 0 to a PlayerPrefs key built from the
    /// player id and the slot number, then redraws both task pages. This happens only when the flag
    /// is set.
    /// </summary>
    void Show(ActivityTask t)
    {
        if (MonoSingle<ActiveTaskPageController1>.Instance.newTaskState.Get(14))
        {
            PlayerPrefs.SetInt(GameCore.GameInfo.mPlayerID.ToString() + "new active task state " + 14, 0);
            MonoSingle<ActiveTaskPageController1>.Instance.InitiativeUpdate();
            SinglePage<ActiveTaskPageController>.Instance.Refresh(false);
        }
        inited = true;
        task = t;
        // An end of 0 means the activity has no end, so MaxValue keeps the expiry check in
        // TimeUpdate from ever firing.
        endTime = task.end == 0 ? System.DateTime.MaxValue : MonoTimer.ServerTimeToClientTimeBySecond(task.end);
        if (!offset.activeSelf)
        {
            offset.SetActive(true);
        }
        // Refresh reads NewStaticData, so drawing waits until that data has finished loading.
        if(NewStaticData.Instance.HasFinished())
            Refresh();
    }
    void Hide()
    {
        if (offset.activeSelf)
        {
            offset.SetActive(false);
        }
    }

    /// <summary>
    /// Runs on every MonoTimer tick. Once server time passes endTime, activity data is reloaded
    /// from static data and both task pages are refreshed.
    /// </summary>
    void TimeUpdate(System.DateTime serverTime)
    {
        // Unity's overloaded equality reports a destroyed component as null, so ticks reaching a
        // destroyed instance stop here.
        if (this == null)
        {
            return;
        }
        if (gameObject == null)
        {
            return;
        }
        if (!gameObject.activeInHierarchy)
        {
            return;
        }
        
        if (!inited)
        {
            return;
        }
        if (serverTime > endTime)
        {
            // A lock is held from PlayItemInitCallBack until OnRechargeComplete ends it; the
            // reload is queued until that lock is released, so it does not run while a purchase is
            // in progress.
            if (WaitFlower.get_single().is_locked())
            {
                WaitFlower.get_single().WaitLockFinished(delegate()
                {
                    ActiveTaskMgr.Instance.RefreshData(ActiveTaskMgr.RefreshType.StaticData);
                    MonoSingle<ActiveTaskPageController1>.Instance.InitiativeUpdate();
                    SinglePage<ActiveTaskPageController>.Instance.Refresh(true);
                });
            }
            else
            {
                ActiveTaskMgr.Instance.RefreshData(ActiveTaskMgr.RefreshType.StaticData);
                MonoSingle<ActiveTaskPageController1>.Instance.InitiativeUpdate();
                SinglePage<ActiveTaskPageController>.Instance.Refresh(true);
            }
        }
    }

    bool isInit = false;
    void Refresh()
    {
        // Only the first monthly-buy event is shown; with no events nothing is drawn and isInit
        // stays false, so the buttons do nothing.
        List<EventMonthlyBuy> evts = NewStaticData.Instance.EventMonthBuy.data;

        if (evts.Count > 0)
        {
            GetMonthCardData cardData = null;
            bool isPurchased;
            bool isTodayAccepted = false;
            System.DateTime downDate = DateTime.MaxValue;
            int diff = -1;
            foreach (GetMonthCardData tmpdata in ActiveTaskMgr.Instance.getMonthCardList.data) 
            {
                if (tmpdata.i == evts[0]._id)
                {
                    cardData = tmpdata;
                    break;
                }
            }

            // The card counts as purchased only if a record exists for the event and its day
            // difference is not negative; otherwise the panel shows buy mode.
            if (cardData == null || (diff = MonoTimer.GetDiffDayByDay(cardData.d)) < 0)
            {
                isPurchased = false;
            }
            else
            {
                isPurchased = true;
                // l holds the day number of the last claim, the value ClaimItemCallBack writes.
                isTodayAccepted = MonoTimer.IsTodayByDay(cardData.l);
                downDate = MonoTimer.ServerTimeToClientTimeByDay(cardData.d);
            }
            
            if (isPurchased)
            {
                accept.gameObject.SetActive(true);
                buy.gameObject.SetActive(false);
                deadTime.gameObject.SetActive(true);
                des.gameObject.SetActive(false);

                // The deadline is formatted into the localized template bound to the label's ID.
                var element = NLocalizer.get_single().get_element(deadTime.ID);
                element.SetText(deadTime, downDate.ToString("yyyy-MM-dd"));

                // Once today's reward is claimed the button is disabled, and acceptMessage.key is
                // not refreshed.
                if (isTodayAccepted)
                {
                    accept.isEnabled = false;
                }
                else
                {
                    accept.isEnabled = true;
                    acceptMessage.key = evts[0]._id;
                }
                accept.transform.Find("Label").GetComponent<UILabel>().color = new Color(0.25f, 0.25f, 0.25f);
            }
            else
            {
                accept.gameObject.SetActive(false);
                buy.gameObject.SetActive(true);
                deadTime.gameObject.SetActive(false);
                des.gameObject.SetActive(true);
                buyMessage.key = evts[0]._id;
                buyMoney.text = "$" + evts[0].jb;
            }

            // Only rewards with a positive amount are listed, and each uses its first icon or 0
            // when it has none.
            List<ShowElement> shows = new List<ShowElement>();
            if (evts[0].return1 != null)
            {
                foreach (ItemSet itemset in evts[0].return1)
                {
                    if (itemset.a > 0)
                    {
                        shows.Add(new ShowElement(itemset.icon != null && itemset.icon.Count > 0 ? itemset.icon[0] : 0, itemset.n, itemset.a, itemset.q));
                    }
                }
            }

            // Slots are filled up to the shorter of the slot count and the reward count, and slots
            // with no reward are hidden. With 4 slots and 2 rewards, slots 2 and 3 are hidden;
            // with 3 slots and 5 rewards, rewards 3 and 4 are not shown.
            int group1Length = Mathf.Max(itemGroup1.Length, shows.Count);
            for (int i = 0; i < group1Length; i++)
            {
                if (i < itemGroup1.Length && i < shows.Count)
                {
                    itemGroup1[i].gameObject.SetActive(true);
                    itemGroup1[i].Show(shows[i], true, true, false);
                }
                else if (i >= shows.Count)
                {
                    itemGroup1[i].gameObject.SetActive(false);
                }
            }
            // The same list is reused for the second reward group, so it must be cleared first.
            shows.Clear();
            if (evts[0].return2 != null)
            {
                foreach (ItemSet itemset in evts[0].return2)
                {
                    if (itemset.a > 0)
                    {
                        shows.Add(new ShowElement(itemset.icon != null && itemset.icon.Count > 0 ? itemset.icon[0] : 0, itemset.n, itemset.a, itemset.q));
                    }
                }
            }

            int group2Length = Mathf.Max(itemGroup2.Length, shows.Count);
            for (int i = 0; i < group2Length; i++)
            {
                if (i < itemGroup2.Length && i < shows.Count)
                {
                    itemGroup2[i].gameObject.SetActive(true);
                    itemGroup2[i].Show(shows[i], true, true, false);
                }
                else if (i >= shows.Count)
                {
                    itemGroup2[i].gameObject.SetActive(false);
                }
            }
            isInit = true;
        }
    }

    /// <summary>
    /// Claims the daily reward for event key, one unit at a time; the reply goes to
    /// ClaimItemCallBack.
    /// </summary>
    public void OnAccept(int key)
    {
        if (!isInit)
        {
            return;
        }
        curID = key;
        // request
        NetworkArgument argments = new NetworkArgument();
        argments.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
        argments.AddParam("bid", curID.ToString());
        argments.AddParam("count", 1.ToString());
        NetworkHandler.Instance.Request((uint)NetworkCommand.RECEIVE_REWARD_MONTHLYBUY, argments,
            ClaimItemCallBack, ActiveTaskMgr.ErrorMessageCallBack);
    }
    public void OnBuy(int key)
    {
        if (!isInit)
        {
            return;
        }
        curID = key;

        string uid = GameCore.GameInfo.mUserID.ToString();
        // The timestamp is the current server time in seconds. It is hashed and also sent as
        // timeStamp, so both must be this same string.
        string timeNow = MonoTimer.ClientTimeToServerTimeBySecond(MonoTimer.CurServerTime).ToString();
        // The sign string joins uid, event id, timestamp, count 1 and a fixed trailing segment
        // with "|", in that exact order.
        string signStr = uid + "|" + curID.ToString() + "|" +
                            timeNow + "|" + 1 + "|" + "YOUR_SIGN_SECRET";
        byte[] stringToHash = Encoding.UTF8.GetBytes(signStr);
        System.Security.Cryptography.HashAlgorithm hashAlgorithm = new System.Security.Cryptography.SHA1CryptoServiceProvider();
        byte[] hashResult = hashAlgorithm.ComputeHash(stringToHash);
        // BitConverter gives uppercase hex pairs joined by dashes, such as "0A-1B"; removing the
        // dashes gives "0A1B", a 40-character SHA-1 string.
        string sign = BitConverter.ToString(hashResult).Replace("-", string.Empty);
        // request
        NetworkArgument argments = new NetworkArgument();
        argments.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
        argments.AddParam("bid", curID.ToString());
        argments.AddParam("timeStamp", timeNow);
        argments.AddParam("sign", sign);
        NetworkHandler.Instance.Request((uint)NetworkCommand.BUY_MONTHLYBUY, argments,
            PlayItemInitCallBack, ActiveTaskMgr.ErrorMessageCallBack);
    }

    // start recharge.
    void PlayItemInitCallBack(uint msgId, object msg)
    {
        // Starts the lock that holds off TimeUpdate's reload; OnRechargeComplete ends it whether
        // or not the purchase succeeds.
        WaitFlower.get_single().begin_lock();

        data = msg as PayItemInit;
        Debug.LogWarning("PlaymonthItemInitCallBack begin, transactionId: " + data.result.transactionId + ", iab: " + data.result.iabProduct);
        // Hands the server's transaction id and product to the platform purchase flow, which
        // reports back to OnRechargeComplete.
        KNPlatformHandler.rechargeIab(data.result.transactionId, data.result.iabProduct, OnRechargeComplete);
        Debug.LogWarning("PlaymonthItemInitCallBack finish");
    }

    // success
    private void OnRechargeComplete(KNPlatformError error, string orderSerial)
    {
         // On success the platform order serial is signed with deviceId and a fresh timestamp in
         // the same pipe format as OnBuy and sent as PAY_MONTHLYBUY; on error only data is
         // cleared.
         if (error == null)
         {
             Debug.Log("unity RechargeComplete callback success!!!" + orderSerial + "  " + data.result.transactionId);
             string deviceId = string.Empty;
             deviceId = "16";
             string uid = GameCore.GameInfo.mUserID.ToString();
             string timeNow = MonoTimer.ClientTimeToServerTimeBySecond(MonoTimer.CurServerTime).ToString();
             string signStr = uid + "|" + orderSerial + "|" + deviceId + "|" +
                                 timeNow + "|" + 1 + "|" + "YOUR_SIGN_SECRET";
             byte[] stringToHash = Encoding.UTF8.GetBytes(signStr);
             System.Security.Cryptography.HashAlgorithm hashAlgorithm = new System.Security.Cryptography.SHA1CryptoServiceProvider();
             byte[] hashResult = hashAlgorithm.ComputeHash(stringToHash);
             string sign = BitConverter.ToString(hashResult).Replace("-", string.Empty);

             NetworkArgument argments = new NetworkArgument();
             argments.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
             argments.AddParam("transactionId", orderSerial);
             argments.AddParam("deviceId", deviceId);
             argments.AddParam("timeStamp", timeNow);
             argments.AddParam("sign", sign);
             NetworkHandler.Instance.Request((uint)NetworkCommand.PAY_MONTHLYBUY, argments, PayItemCallBack, ActiveTaskMgr.ErrorMessageCallBack);
         }
         else
         {
             Debug.Log("unity RechargeComplete callback error!!!  " + error.Description); data = null;
         }
         // The lock is released here, before the PAY_MONTHLYBUY reply arrives.
         WaitFlower.get_single().end_lock();
    }

    /// <summary>
    /// Applies purchased rewards, shows them in the item popup, then fetches the card list again so
    /// Refresh sees the new expiry.
    /// </summary>
    void PayItemCallBack(uint msgId, object msg)
    {
        var result = msg as FeedBackRewardData;

        MobageBtnController.updateNow = true;

        // The added-bank list is read before AddItems applies the reward to the player's data.
        List<AttElement> list = GameCore.GameInfo.GetAddedBankInfo(result.i1);
        GameCore.GameInfo.AddItems(result.i1, result.i2, result.cards);
        UIHandler.Instance.ShowControl("ItemGroupInfoControl",
        delegate(GameObject obj)
        {
            ItemGroupInfoController controller = obj.GetComponent<ItemGroupInfoController>();
            controller.Init().SetItems(list, result.i2, result.cards, null, null);
        }
        );

        NetworkArgument argments = new NetworkArgument();
        argments.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
        argments.AddParam("snsid", 1.ToString());
        NetworkHandler.Instance.Request((uint)NetworkCommand.GET_MONTHLYBUY_DATA, argments, GetMonthCardCallBack, ActiveTaskMgr.ErrorMessageCallBack);
    }

    #region CallBacK
    /// <summary>
    /// Applies a claimed reward and shows it in the popup. It then sets the matching card record's
    /// l to today's day number, so Refresh disables the button without a new fetch.
    /// </summary>
    void ClaimItemCallBack(uint msgId, object msg)
    {
        var result = msg as FeedBackRewardData;

        List<AttElement> list = GameCore.GameInfo.GetAddedBankInfo(result.i1);
        GameCore.GameInfo.AddItems(result.i1, result.i2, result.cards);
        UIHandler.Instance.ShowControl("ItemGroupInfoControl",
        delegate(GameObject obj)
        {
            ItemGroupInfoController controller = obj.GetComponent<ItemGroupInfoController>();
            controller.Init().SetItems(list, result.i2, result.cards, null, null);
        }
        );
        GetMonthCardData temp = null;
        foreach (GetMonthCardData tempData in ActiveTaskMgr.Instance.getMonthCardList.data)
        {
            if (tempData.i == curID)
            {
                temp = tempData;
                break;
            }
        }
        // Whole days since the Unix epoch in server time, truncated; 19000.6 days gives 19000.
        temp.l = (int)(MonoTimer.CurServerTime - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalDays;
        MonoSingle<ActiveTaskPageController1>.Instance.InitiativeUpdate();
        SinglePage<ActiveTaskPageController>.Instance.Refresh(false);
        Refresh();
    }

    void GetMonthCardCallBack(uint msgId, object msg)
    {
        // Replaces the shared card list with the server's reply before the pages and this panel
        // redraw from it.
        ActiveTaskMgr.Instance.getMonthCardList = msg as GetMonthCardList;
        MonoSingle<ActiveTaskPageController1>.Instance.InitiativeUpdate();
        SinglePage<ActiveTaskPageController>.Instance.Refresh(false);
        Refresh();
    }
    #endregion    
}
