/*
 * Drives the daily drink-cart panel. GetShowCart scans ActiveTaskMgr's drinkCartList for today's
 * cart windows and sets newCarState, and Refresh lays out the board, labels and drink button for
 * that state. TimeUpdate is subscribed to MonoTimer in Awake; each tick it redraws the
 * hours-and-minutes countdown and moves the state on when the shown cart opens or closes. Entering
 * and leaving play chained animations, CarGoIn to OpenDoor to ShowLabels and CloseDoor to CarGoOut
 * to NoticeFinished, with each step started from the previous clip's finish callback; only
 * ShowLabels and NoticeFinished set curCarState. OnDrink sends a claim for curCart, and its
 * callback records the drink in the shared list, shows the rewards and disables the button.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using GameCore;
using UIManager;
using NetworkFrame;

//每日喝茶
public class ActiveDrinkCarViewController : MonoBehaviour {

    /// <summary>
    /// None means no cart was found. Before means a cart today has not opened yet. BeIn means the
    /// current time lies inside a cart's window. After is used only when every cart today has
    /// closed.
    /// </summary>
    public enum DrinkCarState
    {
        None = 0,
        Before,
        BeIn,
        After
    }

    public GameObject offset;
    public GameObject timeBoard;
    public GameObject car;
    public GameObject door;
    public UILabel time;
    public UILabel time1;
    public UILabel time2;
    public UILabel time3;
    public UIButton drink;
    public UISprite cup;
    public UILabel title;
    public UILabel title1;
    public UILabel timeLeft;
    public UILabel notice;
    public string goIn = "ComeIn";
    public string goOut = "GoOut";
    public string openDoor = "Open";
    public string closeDoor = "Close";
    
    /// <summary>
    /// Cart chosen by the latest GetShowCart; OnDrink and the claim callback both use its id.
    /// </summary>
    private DrinkCart curCart;
    /// <summary>
    /// State computed by GetShowCart; TimeUpdate and Refresh branch on it.
    /// </summary>
    private DrinkCarState newCarState;
    /// <summary>
    /// State the animations last finished in, set by ShowLabels and NoticeFinished, so Refresh does
    /// not replay a sequence that has already run.
    /// </summary>
    private DrinkCarState curCarState;
    private bool drinked;
    /// <summary>
    /// Saved car and door local positions; a zero vector means nothing has been recorded yet.
    /// </summary>
    private Vector3 carPosition;
    private Vector3 doorPosition;
    /// <summary>
    /// Start of the next day's earliest cart window, which the After countdown counts towards.
    /// </summary>
    private DateTime nextDayEarliestTime;
    private DateTime drinkedTime;
    /// <summary>
    /// While true, every animation finish callback returns at once.
    /// </summary>
    private bool ignoreCallBack;

    void Awake()
    {
        bool c = true;
        // Unity objects convert to false when unassigned or destroyed, so c stays true only if
        // every inspector reference is set.
        c &= offset && timeBoard && car && door && time && time1 && time2 && time3 && drink &&
             cup && title && title1 && timeLeft && notice;
        if (c)
        {
            drink.Awake();
            offset.SetActive(false);
            // Unsubscribed in OnDestroy; until then every MonoTimer tick reaches TimeUpdate.
            MonoTimer.TimeUpdate += this.TimeUpdate;
        }
        else
        {
            // A panel missing any reference is destroyed, and the exception ends Awake before
            // TimeUpdate is subscribed.
            GameObject.Destroy(this.gameObject);
            throw new System.Exception("the script : " + typeof(NetworkFrame.DrinkCartList).Name + " not completed");
        }
    }

    void OnDestroy()
    {
        MonoTimer.TimeUpdate -= this.TimeUpdate;
    }

    private ActivityTask task;
    private DateTime endTime;
    private bool inited;
    private void Show(ActivityTask t)
    {
        // Index 1 is this activity's entry in newTaskState; clearing the PlayerPrefs key and
        // refreshing both task pages removes the new marker once the panel is shown.
        if (MonoSingle<ActiveTaskPageController1>.Instance.newTaskState.Get(1))
        {
            PlayerPrefs.SetInt(GameInfo.mPlayerID + "new active task state 1", 0);
            MonoSingle<ActiveTaskPageController1>.Instance.InitiativeUpdate();
            SinglePage<ActiveTaskPageController>.Instance.Refresh();
        }
        inited = true;
        task = t;
        // An end of 0 means the task never expires, so the expiry branch in TimeUpdate cannot
        // fire.
        endTime = task.end == 0 ? DateTime.MaxValue : MonoTimer.ServerTimeToClientTimeBySecond(task.end);
        // Finish callbacks from clips that were already running are skipped from here on; CarGoIn
        // and CloseDoor clear the flag again when Refresh starts a new sequence.
        ignoreCallBack = true;
        if (!offset.activeSelf)
        {
            offset.SetActive(true);
        }
        Refresh();
    }
    private void Hide()
    {
        if (offset.activeSelf)
        {
            offset.SetActive(false);
        }
    }

    private void TimeUpdate(DateTime serverTime)
    {
        // Unity's overloaded == makes a destroyed component equal null, so a tick that reaches a
        // destroyed instance returns here.
        if (this == null)
        {
            return;
        }
        if (this.gameObject == null)
        {
            return;
        }
        if (!this.gameObject.activeInHierarchy)
        {
            return;
        }
        // Nothing is drawn until Show has set task and endTime.
        if (!inited)
        {
            return;
        }
        // Once past the task's end, the activity data is reloaded and both task pages are rebuilt;
        // while the WaitFlower lock is held, the same work is queued until the lock is released.
        if (serverTime > endTime)
        {
            if (WaitFlower.get_single().is_locked())
            {
                WaitFlower.get_single().WaitLockFinished(() =>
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
        switch (newCarState)
        {
            case DrinkCarState.Before:
                // The shown cart opens once today's start plus its first hour has passed; the
                // board is then swapped for the car and the entry animation starts.
                if (MonoTimer.ServeTimeToday.AddHours(curCart.time[0]) <= serverTime)
                {
                    timeBoard.SetActive(false);
                    car.SetActive(true);
                    CarGoIn();
                    newCarState = DrinkCarState.BeIn;
                    MonoSingle<ActiveTaskPageController1>.Instance.InitiativeUpdate();
                    SinglePage<ActiveTaskPageController>.Instance.Refresh();
                }
                else
                {
                    // Digits are split from the hour and minute parts: 2 h 35 m left gives 0, 2,
                    // 3, 5. TimeSpan.Hours leaves out whole days.
                    TimeSpan leftTime = MonoTimer.ServeTimeToday.AddHours(curCart.time[0]) - serverTime;
                    time.text = (leftTime.Hours / 10).ToString();
                    time1.text = (leftTime.Hours % 10).ToString();
                    time2.text = (leftTime.Minutes / 10).ToString();
                    time3.text = (leftTime.Minutes % 10).ToString();
                }
                break;
            case DrinkCarState.BeIn:
                // After the window closes, the exit sequence starts and Refresh picks the next
                // cart, which may be a later Before cart or the After state.
                if (CartEndTime(curCart) < serverTime)
                {
                    CloseDoor();
                    Refresh();
                    MonoSingle<ActiveTaskPageController1>.Instance.InitiativeUpdate();
                    SinglePage<ActiveTaskPageController>.Instance.Refresh();
                }
                break;
            case DrinkCarState.After:
                // Counts down to the earliest cart start on the next day, as computed in
                // GetShowCart.
                TimeSpan left = nextDayEarliestTime - serverTime;
                time.text = (left.Hours / 10).ToString();
                time1.text = (left.Hours % 10).ToString();
                time2.text = (left.Minutes / 10).ToString();
                time3.text = (left.Minutes % 10).ToString();
                break;
        }
    }

    private void Refresh()
    {
        // GetShowCart also resets newCarState and nextDayEarliestTime; every branch below reads
        // curCart, which is null only in the None case.
        curCart = GetShowCart();
        switch (newCarState)
        {
            case DrinkCarState.Before:
                timeBoard.SetActive(true);
                car.SetActive(false);
                // timeLeft shows the clock time at which the upcoming cart's window closes, not
                // the time remaining.
                DateTime t = MonoTimer.ServeTimeToday.AddHours(curCart.time[1]);
                timeLeft.text = string.Format("{0:00}:{1:00}:{2:00}", t.Hour, t.Minute, t.Second);
                // The player counts as having drunk from this cart only if the saved record
                // exists, its day number d is today, and its id list e holds this cart's id.
                drinked = ActiveTaskMgr.Instance.drinkCartList.my != null
                          && MonoTimer.IsTodayByDay(ActiveTaskMgr.Instance.drinkCartList.my.d)
                          && ActiveTaskMgr.Instance.drinkCartList.my.e.Contains(curCart._id);
                title.gameObject.SetActive(!drinked);
                title1.gameObject.SetActive(drinked);
                cup.gameObject.SetActive(!drinked);
                
                drink.isEnabled = !drinked;
                break;
            case DrinkCarState.BeIn:
                timeBoard.SetActive(false);
                car.SetActive(true);
                t = CartEndTime(curCart);
                timeLeft.text = string.Format("{0:00}:{1:00}:{2:00}", t.Hour, t.Minute, t.Second);
                drinked = ActiveTaskMgr.Instance.drinkCartList.my != null
                          && MonoTimer.IsTodayByDay(ActiveTaskMgr.Instance.drinkCartList.my.d)
                          && ActiveTaskMgr.Instance.drinkCartList.my.e.Contains(curCart._id);
                title.gameObject.SetActive(!drinked);
                title1.gameObject.SetActive(drinked);
                cup.gameObject.SetActive(!drinked);
                if(drinked)
                {
                    drink.isEnabled = false;
                }
                else
                {
                    drink.isEnabled = true;
                }
                // Skips the entry animation when the car is already in, so repeated Refresh calls
                // do not replay it.
                if (curCarState != DrinkCarState.BeIn)
                {
                    CarGoIn();
                }
                break;
            case DrinkCarState.After:
                drink.isEnabled = false;
                car.SetActive(true);
                // Same guard for the exit sequence.
                if (curCarState != DrinkCarState.After)
                {
                    CloseDoor();
                }
                break;
            default:
                Debug.Log("There is no drink car today");
                break;
        }
    }

    /// <summary>
    /// The end of the cart's window today; a cart without hours is open for the whole server day,
    /// as in GetShowCart.
    /// </summary>
    private static DateTime CartEndTime(DrinkCart cart)
    {
        return cart.time.Count == 0 ? MonoTimer.ServeTimeToday.AddDays(1) : MonoTimer.ServeTimeToday.AddHours(cart.time[1]);
    }

    /// <summary>
    /// Each cart's window comes from its time list: no entries means the whole server day, two
    /// entries are the start and end hours, and any other count throws. A cart whose window holds
    /// the current time wins over any upcoming cart, which in turn wins over any finished one;
    /// among open or upcoming carts the earliest start wins. Example: windows 8–10 and 14–16 at
    /// 12:00 give Before with the second cart, and nextDayEarliestTime becomes 8:00 on the next
    /// day.
    /// </summary>
    private DrinkCart GetShowCart()
    {
        newCarState = DrinkCarState.None;
        nextDayEarliestTime = DateTime.MaxValue;
        DrinkCart Inperson = null;
        DateTime elapseBeginTime = DateTime.MaxValue;
        DateTime finshedElapseTime = DateTime.MinValue;
        foreach (DrinkCart cart in ActiveTaskMgr.Instance.drinkCartList.data)
        {
            DateTime beginTime, endTime;
            if (cart.time.Count == 0)
            {
                beginTime = MonoTimer.ServeTimeToday;
                endTime = MonoTimer.ServeTimeToday.AddDays(1);
            }
            else if (cart.time.Count == 2)
            {
                beginTime = MonoTimer.ServeTimeToday.AddHours(cart.time[0]);
                endTime = MonoTimer.ServeTimeToday.AddHours(cart.time[1]);
            }
            else
            {
                throw new System.Exception("time format is wrong");
            }
            // Tracks the earliest start across all carts, whatever their state.
            if (beginTime < nextDayEarliestTime)
            {
                nextDayEarliestTime = beginTime;
            }
            if (beginTime <= MonoTimer.CurServerTime && MonoTimer.CurServerTime <= endTime)
            {
                if (newCarState != DrinkCarState.BeIn || beginTime < elapseBeginTime)
                {
                    newCarState = DrinkCarState.BeIn;
                    Inperson = cart;
                    elapseBeginTime = beginTime;
                }
            }
            else if (MonoTimer.CurServerTime < beginTime)
            {
                // An upcoming cart never replaces one that is open.
                if (newCarState == DrinkCarState.BeIn)
                {
                    continue;
                }
                if (newCarState != DrinkCarState.Before || beginTime < elapseBeginTime)
                {
                    newCarState = DrinkCarState.Before;
                    Inperson = cart;
                    elapseBeginTime = beginTime;
                }
            }
            else if (endTime < MonoTimer.CurServerTime)
            {
                // A finished cart is kept only if no cart is open or upcoming.
                if (newCarState == DrinkCarState.BeIn || newCarState == DrinkCarState.Before)
                {
                    continue;
                }
                // finshedElapseTime is left at MinValue, so each later finished cart replaces the
                // earlier one and the last one in list order is kept.
                if (newCarState != DrinkCarState.After || finshedElapseTime < endTime)
                {
                    newCarState = DrinkCarState.After;
                    Inperson = cart;
                }
            }
        }
        // Moves the earliest start to the same hour on the following day, for the After countdown.
        nextDayEarliestTime = nextDayEarliestTime.AddDays(1);
        return Inperson;
    }

    /// <summary>
    /// Restores the car and door to the positions saved at the last exit and door-open steps, then
    /// plays the entry clip, which chains to OpenDoor.
    /// </summary>
    private void CarGoIn()
    {
        ignoreCallBack = false;
        // ignoreCallBack is cleared first so that HideLabels does not return early.
        HideLabels(null);
        if (carPosition != Vector3.zero)
        {
            car.transform.localPosition = carPosition;

        }
        if (doorPosition != Vector3.zero)
        {
            door.transform.localPosition = doorPosition;
        }
        Play(car, goIn, AnimationOrTween.Direction.Forward, OpenDoor);
    }

    /// <summary>
    /// Starts the exit chain: the close-door clip, then CarGoOut, then NoticeFinished.
    /// </summary>
    private void CloseDoor()
    {
        ignoreCallBack = false;
        timeBoard.SetActive(false);
        HideLabels(null);
        if (carPosition != Vector3.zero)
        {
            car.transform.localPosition = carPosition;

        }
        if (doorPosition != Vector3.zero)
        {
            door.transform.localPosition = doorPosition;
        }
        Play(car, closeDoor, AnimationOrTween.Direction.Forward, CarGoOut);
    }

    /// <summary>
    /// Records where the door stands when the entry clip ends, then plays the door-open clip, which
    /// chains to ShowLabels.
    /// </summary>
    private void OpenDoor(ActiveAnimation ani)
    {
        if (ignoreCallBack)
        {
            return;
        }
        doorPosition = door.transform.localPosition;
        Play(car, openDoor, AnimationOrTween.Direction.Forward, ShowLabels);
    }

    private void CarGoOut(ActiveAnimation ani)
    {
        if (ignoreCallBack)
        {
            return;
        }
        // Records the car position when the close-door clip ends; the next CarGoIn restores it.
        carPosition = car.transform.localPosition;
        Play(car, goOut, AnimationOrTween.Direction.Forward, NoticeFinished);
    }

    /// <summary>
    /// End of the exit chain: brings back the countdown board and marks the car as gone.
    /// </summary>
    private void NoticeFinished(ActiveAnimation ani)
    {
        if (ignoreCallBack)
        {
            return;
        }
        timeBoard.SetActive(true);
        curCarState = DrinkCarState.After;
    }
    /// <summary>
    /// End of the entry chain: shows the title matching drinked along with the close time and
    /// notice, and marks the car as in.
    /// </summary>
    private void ShowLabels(ActiveAnimation ani)
    {
        if (ignoreCallBack)
        {
            return;
        }
        title.gameObject.SetActive(!drinked);
        title1.gameObject.SetActive(drinked);
        timeLeft.gameObject.SetActive(true);
        notice.gameObject.SetActive(true);
        curCarState = DrinkCarState.BeIn;
    }
    private void HideLabels(ActiveAnimation ani)
    {
        if (ignoreCallBack)
        {
            return;
        }
        title.gameObject.SetActive(false);
        title1.gameObject.SetActive(false);
        timeLeft.gameObject.SetActive(false);
        notice.gameObject.SetActive(false);
    }
    
    private void Play(GameObject obj, string clipName, AnimationOrTween.Direction playDirection)
    {
        Play(obj, clipName, playDirection, null);
    }
    /// <summary>
    /// Enables obj, then plays clipName on the first Animation found in obj or its children. If no
    /// Animation is found or ActiveAnimation.Play returns null, onFinished is never attached, so
    /// the chain stops there and curCarState stays unchanged.
    /// </summary>
    private void Play(GameObject obj, string clipName, AnimationOrTween.Direction playDirection, ActiveAnimation.OnFinished onFinished)
    {
        if (!obj.activeSelf)
        {
            obj.SetActive(true);
        }
        Animation ani = obj.GetComponentInChildren<Animation>();
        if (ani != null)
        {
            ActiveAnimation a = ActiveAnimation.Play(ani, clipName, playDirection, AnimationOrTween.EnableCondition.EnableThenPlay, AnimationOrTween.DisableCondition.DoNotDisable);
            if (a == null)
            {
                return;
            }
            a.onFinished = onFinished;
        }
    }

    /// <summary>
    /// Called by the drink button; the request carries the user id and curCart's id.
    /// </summary>
    public void OnDrink()
    {
        // Kept so the callback stores the day of the request rather than the day of the reply.
        drinkedTime = MonoTimer.CurServerTime;
        NetworkArgument arg = new NetworkArgument();
        arg.AddParam("uid", GameInfo.mUserID.ToString());
        arg.AddParam("eid", curCart._id.ToString());
        NetworkHandler.Instance.Request(14001u, arg, ClaimCartListCallBack, ActiveTaskMgr.ErrorMessageCallBack);
    }

    private void ClaimCartListCallBack(uint msgId, object msg)
    {
        if (ActiveTaskMgr.Instance.drinkCartList.my == null)
        {
            ActiveTaskMgr.Instance.drinkCartList.my = new FinisehdCart();
        }
        if (ActiveTaskMgr.Instance.drinkCartList.my.e == null)
        {
            ActiveTaskMgr.Instance.drinkCartList.my.e = new List<int>();
        }
        // Whole days since the Unix epoch, truncated: 2.5 days after it gives 2. Refresh compares
        // this value with today through MonoTimer.IsTodayByDay.
        ActiveTaskMgr.Instance.drinkCartList.my.d = (int)(drinkedTime - new System.DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalDays;
        ActiveTaskMgr.Instance.drinkCartList.my.e.Add(curCart._id);

        ClaimCartList data = msg as ClaimCartList;
        List<AttElement> atts = GameInfo.GetAddedBankInfo(data.i1);
        AttElement random = null;
        // If the added rewards include an entry with i equal to 30005, the popup lists only that
        // entry; AddItems below still receives the full reward data.
        foreach (AttElement a in atts)
        {
            if (a.i == 30005)
            {
                random = a;
                break;
            }
        }
        if (random != null)
        {
            atts.Clear();
            atts.Add(random);
        }
        GameInfo.AddItems(data.i1, data.i2, data.cards);
        UIHandler.Instance.ShowControl("ItemGroupInfoControl", (obj) =>
        {
            ItemGroupInfoController itemCtl = obj.GetComponent<ItemGroupInfoController>();
            itemCtl.Init().SetItems(atts, data.i2, data.cards);
            itemCtl.Title = NLocalizer.get_single().get_info(9000322);
            itemCtl.rightButton.Text = NLocalizer.get_single().get_info(9000304);
        });
        // Switches the panel to its already-drunk look without a full Refresh.
        title.gameObject.SetActive(false);
        title1.gameObject.SetActive(true);
        cup.gameObject.SetActive(false);
        drink.isEnabled = false;
        MonoSingle<ActiveTaskPageController1>.Instance.InitiativeUpdate();
        SinglePage<ActiveTaskPageController>.Instance.Refresh();
    }
}
