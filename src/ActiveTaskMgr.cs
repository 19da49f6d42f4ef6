/*
 * Keeps the list of in-game activities shown on the activity home page, and fetches each
 * activity's player data from the server. LoadStaticData builds the list from the static event
 * table, filtered by date window, with duplicates removed and sorted. RefreshData sends one
 * request per listed activity type and clears that type's bit in stateList. Each success or error
 * callback sets the bit back and calls AllFinishedUpdate. Once every bit is set, it fires the
 * one-shot Init callback, prunes finished activities and raises UpdataInfo. TimeUpdate repeats the
 * full refresh on a server-time schedule once Init has run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GameCore;
using NetworkFrame;
using UIManager;
using UnityEngine;
using DateTime = System.DateTime;

/// <summary>
/// Single scene component reached through Instance; the timer and the level event drive it only
/// between Awake and OnDestroy.
/// </summary>
public class ActiveTaskMgr : MonoBehaviour
{
    /// <summary>
    /// Set to true the first time every requested activity has answered; it is never set back to
    /// false here.
    /// </summary>
    public bool dataCompleted = false;
    /// <summary>
    /// Seconds until the next timed full refresh after a refresh has fully completed (3600 = one
    /// hour).
    /// </summary>
    public float refreshTimeSpan = 3600f;
    /// <summary>
    /// Seconds until the next timed refresh, used by Init and whenever TimeUpdate fires; a refresh
    /// that never completes is retried at this pace (600 = ten minutes).
    /// </summary>
    public float refreshTimeSpan1 = 600f;
    /// <summary>
    /// Added to nextRefreshTime1 when the event-state reply arrives (28800 = eight hours).
    /// </summary>
    public float refreshTimeSpan2 = 28800f;
    /// <summary>
    /// Used by Init to schedule nextRefreshTime1.
    /// </summary>
    public float refreshTimeSpan3 = 600f;
    /// <summary>
    /// Home page activity list; LoadStaticData refills it with a type 0 entry first and at most one
    /// task per type, then sorts it by sq, and DynamicData pruning may remove entries afterwards.
    /// </summary>
    public List<ActivityTask> activeList = new List<ActivityTask>();
    public EventStates eventStates = null;
    public GetLevelGift getLevelGift = null;
    public ViewShenXianJieJie viewShenXianJieJie = null;
    public DrinkCartList drinkCartList = null;
    public ChargeGiftList chargeGiftList = null;
    public GetSponserData getSponserData = null;
    public VipItem vipItem = null;
    public GetMonthCardList getMonthCardList = null;
    public GetTurnTableData turnTableData = null;
    public RechargeRankData rechargeRank = null;

    public MsgBossChallangeRoot bossChallengeRoot = null;
    public MsgMasterTeachRoot masterTeachRoot = null;

    /// <summary>
    /// Server time at which TimeUpdate starts the next full refresh; MaxValue keeps the timer idle
    /// until Init sets it.
    /// </summary>
    private DateTime nextRefreshTime = DateTime.MaxValue;
    private DateTime nextRefreshTime1 = DateTime.MaxValue;
    /// <summary>
    /// Bit n holds the reply state of activity type n: false means a request is still outstanding.
    /// Twenty bits cover the highest type index used here, 19.
    /// </summary>
    private BitArray stateList = new BitArray(20); // 每项活动请求后的完成状态
    /// <summary>
    /// One-shot callback from Init; CheckFinished calls it once when all bits are set, then clears
    /// it.
    /// </summary>
    private ActiveTaskDataFinish FinishCallBack;
    private bool inited = false;
    /// <summary>
    /// Passed to every request; true only for the first full refresh after startup or Reset.
    /// </summary>
    private bool needLock = true;
    /// <summary>
    /// Set by Lock and Unlock; only the timer-driven refresh checks it.
    /// </summary>
    private bool locked = false;
    /// <summary>
    /// Highest player level seen, so LevelChanged reacts to level increases only.
    /// </summary>
    private int curLevel = 0;

    private static ActiveTaskMgr instance = null;
    /// <summary>
    /// Finds the component in the scene on first access and caches it; if none exists it logs an
    /// error and returns null, and the next access searches again.
    /// </summary>
    public static ActiveTaskMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(ActiveTaskMgr)) as ActiveTaskMgr;
                if (!instance)
                {
                    Debug.LogError("There needs to be one active test script on a ActiveTaskMgr in your scene.");
                }
            }

            return instance;
        }
    }

    public enum RefreshType
    {
        All,             // 刷新全部
        StaticData,      // 仅刷新静态数据
        DynamicData      // 仅刷新动态刷新
    }

    public delegate void ActiveTaskDataFinish();

    public delegate void UpdateInfoCallBack();

    /// <summary>
    /// Public add/remove wrapper over the private static event, so outside code can subscribe but
    /// only this class can raise it, in AllFinishedUpdate.
    /// </summary>
    public static event UpdateInfoCallBack UpdataInfo
    {
        add
        {
            updateInfo += value;
        }
        remove
        {
            updateInfo -= value;
        }
    }

    private static event UpdateInfoCallBack updateInfo;

    /// <summary>
    /// Subscribes to the static timer and player-info events; OnDestroy must remove both handlers
    /// or the static events would keep calling a destroyed component.
    /// </summary>
    void Awake()
    {
        MonoTimer.TimeUpdate += TimeUpdate;
        GameInfo.UpdataInfo += LevelChanged;
    }

    void OnDestroy()
    {
        MonoTimer.TimeUpdate -= TimeUpdate;
        GameInfo.UpdataInfo -= LevelChanged;
    }

    /// <summary>
    /// Called on each timer tick. It returns early if locked, destroyed, inactive or not yet
    /// initialised.
    /// </summary>
    private void TimeUpdate(DateTime time)
    {
        if (locked)
        {
            return;
        }

        // Unity's overloaded null check, true once the component has been destroyed.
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

        if (!inited)
        {
            return;
        }

        // Moves the deadline forward before refreshing so the next ticks do not start another
        // refresh. If the refresh completes, AllFinishedUpdate pushes it out to the longer
        // refreshTimeSpan.
        if (nextRefreshTime < MonoTimer.CurServerTime)
        {
            nextRefreshTime = MonoTimer.CurServerTime + TimeSpan.FromSeconds(refreshTimeSpan1);
            // While the wait indicator is locked, the refresh is deferred until the lock is
            // released instead of being skipped.
            if (WaitFlower.get_single().is_locked())
            {
                WaitFlower.get_single().WaitLockFinished(() => RefreshData(RefreshType.All));
            }
            else
            {
                RefreshData(RefreshType.All);
            }
        }
    }

    // 玩家等级改变
    public void LevelChanged()
    {
        // May fire the pending Init callback if every reply is already in, whether or not the
        // level changed.
        CheckFinished();
        // Acts only on a rise; an equal or lower level leaves curLevel and the page alone.
        if(curLevel < GameInfo.Bank.lv)
        {
            curLevel = GameInfo.Bank.lv;
            // 未初始化的情况下无需处理(因为刷新时会自动更新数据)
            if (MonoSingle<ActiveTaskPageController1>.Instance != null)
            {
                MonoSingle<ActiveTaskPageController1>.Instance.InitiativeUpdate();
            }
        }
    }

    // 充值状态发生改变(客户端不知道该回调什么时候执行了)
    public void RechargeChanged(List<int> vipData)
    {
        // The vipData argument is not used; any recharge change triggers a full reload and
        // re-request.
        RefreshData(RefreshType.All);
    }

    // 初始化
    public void Init(ActiveTaskDataFinish finishCallback)
    {
        // Must run before TimeUpdate does anything, because the timer path returns while inited is
        // false.
        inited = true;
        FinishCallBack = finishCallback;
        // 初始化时使用的玩家等级
        curLevel = GameInfo.Bank.lv;
        // Schedules the first timed refresh ten minutes out; the full refresh below then pushes it
        // to one hour once all replies are in.
        nextRefreshTime = MonoTimer.CurServerTime + TimeSpan.FromSeconds(refreshTimeSpan1);
        nextRefreshTime1 = MonoTimer.CurServerTime + TimeSpan.FromSeconds(refreshTimeSpan3);
        RefreshData(RefreshType.All);
    }

    // 重置
    public void Reset()
    {
        // Makes the next full refresh send its requests with true for both lock arguments again.
        needLock = true;
    }

    // 获取页签数据
    public void RefreshData(RefreshType refreshType)
    {
        // All reloads the list and re-requests server data, StaticData re-filters the current list
        // by date only, and DynamicData prunes finished activities once every reply is in.
        switch (refreshType)
        {
            case RefreshType.All:
                LoadStaticData();
                // Every bit starts as true, and only types that actually send a request clear
                // their bit, so type 0 and unlisted types never block completion.
                stateList.SetAll(true);//全部外部数据也读取完了
                foreach (ActivityTask task in activeList)
                {
                    // The task's numeric t is cast to the enum, so a type without a case here,
                    // such as Type0, sends no request and leaves its bit set.
                    ActiveType activeType = (ActiveType)(task.t);
                    switch (activeType)
                    {
                        case ActiveType.Type0:
                            break;
                        case ActiveType.Type1:
                            stateList.Set(1, false);
                            NetworkArgument arg0 = new NetworkArgument();
                            arg0.AddParam("uid", GameInfo.mUserID.ToString());
                            // Each error lambda captures the type's bit index, so a failed request
                            // still releases its slot in stateList.
                            NetworkHandler.Instance.Request(14000, arg0, GetCartListCallBack, (id, m) => EventDataErrorCallBack(1, id, m), needLock, needLock);
                            break;
                        case ActiveType.Type2:
                            stateList.Set(2, false);
                            arg0 = new NetworkArgument();
                            arg0.AddParam("uid", GameInfo.mUserID.ToString());
                            NetworkHandler.Instance.Request(14100, arg0, GetLevelGiftListCallBack, (id, m) => EventDataErrorCallBack(2, id, m), needLock, needLock);
                            break;
                        case ActiveType.Type3:
                            stateList.Set(3, false);
                            arg0 = new NetworkArgument();
                            arg0.AddParam("uid", GameInfo.mUserID.ToString());
                            NetworkHandler.Instance.Request(14200, arg0, SignInShenXianJieJieCallBack, (id, m) => EventDataErrorCallBack(3, id, m), needLock, needLock);
                            break;
                        case ActiveType.Type11:
                            stateList.Set(11, false);
                            arg0 = new NetworkArgument();
                            arg0.AddParam("uid", GameInfo.mUserID.ToString());
                            arg0.AddParam("eid", task._id.ToString());
                            NetworkHandler.Instance.Request(13800, arg0, GetChargeGiftCallBack, (id, m) => EventDataErrorCallBack(11, id, m), needLock, needLock);
                            break;
                        case ActiveType.Type12:
                            stateList.Set(12, false);
                            arg0 = new NetworkArgument();
                            arg0.AddParam("uid", GameInfo.mUserID.ToString());
                            NetworkHandler.Instance.Request(13600, arg0, GetSponserGiftCallBack, (id, m) => EventDataErrorCallBack(12, id, m), needLock, needLock);
                            break;
                        case ActiveType.Type13:
                            stateList.Set(13, false);
                            arg0 = new NetworkArgument();
                            arg0.AddParam("uid", GameInfo.mUserID.ToString());
                            NetworkHandler.Instance.Request(14400, arg0, GetFirstChargeGiftCallBack, (id, m) => EventDataErrorCallBack(13, id, m), needLock, needLock);
                            break;
                        case ActiveType.Type14:
                            stateList.Set(14, false);
                            arg0 = new NetworkArgument();
                            arg0.AddParam("uid", GameInfo.mUserID.ToString());
                            // The month card request always sends the fixed value 1 for snsid.
                            arg0.AddParam("snsid", (1).ToString());
                            NetworkHandler.Instance.Request(13400, arg0, GetMonthCardCallBack, (id, m) => EventDataErrorCallBack(14, id, m), needLock, needLock);
                            break;
                        case ActiveType.Type16:
                            stateList.Set(16, false);
                            arg0 = new NetworkArgument();
                            arg0.AddParam("uid", GameInfo.mUserID.ToString());
                            NetworkHandler.Instance.Request(13200, arg0, RingSelectListCallBack, (id, m) => EventDataErrorCallBack(16, id, m), needLock, needLock);
                            break;
                        case ActiveType.Type17:
                            stateList.Set(17, false);
                            arg0 = new NetworkArgument();
                            arg0.AddParam("uid", GameInfo.mUserID.ToString());
                            NetworkHandler.Instance.Request(13100, arg0, RechargeRankCallBack, (id, m) => EventDataErrorCallBack(17, id, m), needLock, needLock);
                            break;
                        case ActiveType.Type18:
                            stateList.Set(18, false);
                            arg0 = new NetworkArgument();
                            arg0.AddParam("uid", GameInfo.mUserID.ToString());
                            // The boss challenge request always sends the fixed value 0 for eid
                            // instead of the task's own id.
                            arg0.AddParam("eid", "0");
                            NetworkHandler.Instance.Request(164001, arg0, BossChallangeCallBack, (id, m) => EventDataErrorCallBack(18, id, m), needLock, needLock);
                            break;
                        case ActiveType.Type19:
                            stateList.Set(19, false);
                            arg0 = new NetworkArgument();
                            arg0.AddParam("uid", GameInfo.mUserID.ToString());
                            NetworkHandler.Instance.Request(166000, arg0, MasterTeachCallBack, (id, m) => EventDataErrorCallBack(19, id, m), needLock, needLock);
                            break;
                    }
                }
                // Called right after the loop so a list with no requesting activities completes at
                // once; otherwise it does nothing until the last callback sets the last bit.
                AllFinishedUpdate();
                // Only the first full refresh after startup or Reset sends true to the request
                // lock arguments.
                needLock = false;
                break;
            case RefreshType.StaticData:
                // Builds a new list instead of removing in place, so expired tasks drop out while
                // order and references of kept tasks stay the same.
                List<ActivityTask> keepList = new List<ActivityTask>();
                foreach (ActivityTask task in activeList)
                {
                    if (SatisfyConditionFiltrate(task))
                    {
                        keepList.Add(task);
                    }
                }
                activeList = keepList;
                break;
            case RefreshType.DynamicData:
                // 有从服务器获取数据的前提下，一些静态数据不存在时，这些任务应该不显示
                if (CheckFinished())
                {
                    // Removals are collected first, because removing from activeList inside its
                    // foreach would throw.
                    List<ActivityTask> removeList = new List<ActivityTask>();
                    foreach (ActivityTask task in activeList)
                    {
                        ActiveType activeType = (ActiveType)(task.t);
                        switch (activeType)
                        {
                            case ActiveType.Type2:
                                // The level gift entry is hidden when the reply is missing or has
                                // no gifts, including when its request failed and left the field
                                // null.
                                if (this.getLevelGift == null || this.getLevelGift.data == null || this.getLevelGift.data.Count == 0)
                                {
                                    removeList.Add(task);
                                }
                                break;
                            case ActiveType.Type11:
                                if (this.chargeGiftList == null || this.chargeGiftList.reward == null)
                                {
                                    removeList.Add(task);
                                }
                                else
                                {
                                    // 领取所有充值奖励后，不再显示
                                    bool receiveAll = true;
                                    // The entry is hidden only when every reward tier c appears in
                                    // my.l. An empty reward list counts as all received; a null my
                                    // with any reward keeps the entry.
                                    foreach (ChargeGiftData1 data in this.chargeGiftList.reward)
                                    {
                                        if (this.chargeGiftList.my == null || !this.chargeGiftList.my.l.Contains(data.c))
                                        {
                                            receiveAll = false;
                                            break;
                                        }
                                    }
                                    if (receiveAll)
                                    {
                                        removeList.Add(task);
                                    }
                                }
                                break;
                            case ActiveType.Type13:
                                // The first-charge entry is hidden when the reply has at least
                                // four values, the third is positive and the fourth equals 1.
                                if (vipItem != null && vipItem.data != null && vipItem.data.Count >= 4 && (vipItem.data[2] > 0) && (vipItem.data[3] == 1))
                                {
                                    removeList.Add(task);
                                }
                                break;
                        }
                    }
                    foreach (ActivityTask task in removeList)
                    {
                        activeList.Remove(task);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Stops only TimeUpdate's timed refresh; direct calls to RefreshData, Init or the callbacks
    /// still run.
    /// </summary>
    public void Lock()
    {
        locked = true;
    }

    public void Unlock()
    {
        locked = false;
    }

    // 加载活动列表
    private void LoadStaticData()
    {
        // The type 0 entry is always added first, so it wins the duplicate pass below and any
        // table entry of type 0 is dropped.
        activeList.Clear();
        ActivityTask task0 = new ActivityTask();
        task0.t = 0;
        activeList.Add(task0);
        // Only tasks inside their date window and of a listed type are added; Type12 and unknown
        // types fall to the default and are never added.
        foreach (ActivityTask task in NewStaticData.Instance.EventList)
        {
            // 添加有效的活动
            if (SatisfyConditionFiltrate(task))
            {
                activeList.Add(task);
            }
        }
        // 去掉重复项
        for (int i = activeList.Count - 1; i >= 0; i--)
        {
            for (int j = activeList.Count - 1; j > i; j--)
            {
                if (CompareToByType(activeList[i], activeList[j]) == 0)
                {
                    activeList.RemoveAt(j);
                }
            }
        }
        // Orders by sq ascending; List.Sort is not stable, so tasks with equal sq may come out in
        // any order.
        activeList.Sort(CompareToBySq);
    }

    // 是否满足任务筛选条件(不满足条件的任务（例如已经过期）将不会在首页进行展示，但还是需要从服务器获取任务的后续数据)
    private bool SatisfyConditionFiltrate(ActivityTask task)
    {
        ActiveType activeType = (ActiveType)(task.t);
        switch (activeType)
        {
            case ActiveType.Type0:
                return true;
            case ActiveType.Type1:
            case ActiveType.Type2:
            case ActiveType.Type3:
            case ActiveType.Type11:
            case ActiveType.Type13:
            case ActiveType.Type14:
            case ActiveType.Type16:
            case ActiveType.Type17:
            case ActiveType.Type18:
            case ActiveType.Type19:
                {
                    // A zero start becomes MinValue and a zero end becomes MaxValue, so an entry
                    // with both zero passes at any time.
                    DateTime startTime = task.start == 0 ? DateTime.MinValue : MonoTimer.ServerTimeToClientTimeBySecond(task.start);
                    DateTime endTime = task.end == 0 ? DateTime.MaxValue : MonoTimer.ServerTimeToClientTimeBySecond(task.end);

                    if (PrefsConfig.Instance.DEBUG)
                    {
                        Debug.Log("task name: " + task.n + ", curTime: " + MonoTimer.CurServerTime + ", startTime: " + startTime + ", endTime: " + endTime);
                    }
                    if (MonoTimer.CurServerTime < startTime || endTime < MonoTimer.CurServerTime)
                    {
                        return false;
                    }
                    break;
                }
            default:
                return false;
        }
        return true;
    }

    // 获得当前活动的结束时间
    // 调用前需要确认是否处于活动时间内
    public DateTime ThisEndTime(ActiveType activeType)
    {
        List<ActivityTask> tasckList = new List<ActivityTask>();
        foreach (ActivityTask task in NewStaticData.Instance.EventList)
        {
            if (task.t == (int)activeType)
            {
                tasckList.Add(task);
            }
        }

        try
        {
            foreach (ActivityTask task in tasckList)
            {
                DateTime startTime = task.start == 0 ? DateTime.MinValue : MonoTimer.ServerTimeToClientTimeBySecond(task.start);
                DateTime endTime = task.end == 0 ? DateTime.MaxValue : MonoTimer.ServerTimeToClientTimeBySecond(task.end);
                // Unlike the filter, both bounds are strict here, so an entry is skipped at
                // exactly its start or end second.
                if (MonoTimer.CurServerTime > startTime && endTime > MonoTimer.CurServerTime)
                {
                    foreach (int day in task.open_day)
                    {
                        // open_time holds hour and minute of opening, then hour and minute of
                        // closing; fewer than four values skips the entry.
                        if (MonoTimer.IsWeekdayMatch(day) && task.open_time != null && task.open_time.Count >= 4)
                        {
                            int openTimeSecond = task.open_time[0] * 3600 + task.open_time[1] * 60;
                            int closeTimeSecond = task.open_time[2] * 3600 + task.open_time[3] * 60;
                            int curTimeSecond = MonoTimer.CurServerTime.Hour * 3600 + MonoTimer.CurServerTime.Minute * 60 + MonoTimer.CurServerTime.Second;
                            if (closeTimeSecond > curTimeSecond && curTimeSecond >= openTimeSecond)
                            {
                                int delayTime = closeTimeSecond - curTimeSecond;
                                return MonoTimer.CurServerTime.AddSeconds(delayTime);
                            }
                        }
                    }
                }
            }
        }
        catch (Exception exce)
        {
            Debug.Log(String.Format("{0}\n{1}", exce.Message, exce.StackTrace));
            return DateTime.MaxValue;
        }

        return DateTime.MaxValue;
    }

    // 获得当前活动的下个的开始时间
    // 调用前需要确认是否处于活动时间内
    public DateTime NextStartTime(ActiveType activeType)
    {
        List<ActivityTask> tasckList = new List<ActivityTask>();
        foreach (ActivityTask task in NewStaticData.Instance.EventList)
        {
            if (task.t == (int)activeType)
            {
                tasckList.Add(task);
            }
        }

        try
        {
            foreach (ActivityTask task in tasckList)
            {
                DateTime startTime = task.start == 0 ? DateTime.MinValue : MonoTimer.ServerTimeToClientTimeBySecond(task.start);
                DateTime endTime = task.end == 0 ? DateTime.MaxValue : MonoTimer.ServerTimeToClientTimeBySecond(task.end);
                if (MonoTimer.CurServerTime > startTime && endTime > MonoTimer.CurServerTime)
                {
                    DateTime checkDay = MonoTimer.CurServerTime;
                    for (int add = 0;add <= 7;add++)
                    {
                        // checkDay keeps the current time of day, so adding delayTime, which is
                        // negative when opening is earlier than now, lands on that day's opening
                        // time. At 14:30:00 with opening 10:00, add 1 gives tomorrow 14:30 minus
                        // 16200 seconds, which is tomorrow 10:00.
                        checkDay = MonoTimer.CurServerTime.AddDays(add);
                        foreach (int day in task.open_day)
                        {
                            // DayOfWeek is cast to int, Sunday 0 to Saturday 6, so open_day values
                            // are compared in that numbering.
                            if ((int)checkDay.DayOfWeek == day && task.open_time != null && task.open_time.Count >= 4)
                            {
                                int openTimeSecond = task.open_time[0] * 3600 + task.open_time[1] * 60;
                                int closeTimeSecond = task.open_time[2] * 3600 + task.open_time[3] * 60;
                                int curTimeSecond = MonoTimer.CurServerTime.Hour * 3600 + MonoTimer.CurServerTime.Minute * 60 + MonoTimer.CurServerTime.Second;
                                // 当前日期活动已经结束时不进行处理
                                if (curTimeSecond < openTimeSecond || add > 0)
                                {
                                    int delayTime = openTimeSecond - curTimeSecond;
                                    return checkDay.AddSeconds(delayTime);
                                }
                            }
                        }
                    }
                }
            }
        }
        catch (Exception exce)
        {
            Debug.Log(String.Format("{0}\n{1}", exce.Message, exce.StackTrace));
            return DateTime.MaxValue;
        }

        return DateTime.MaxValue;
    }

    // 是否处于某种活动的开放时间段
    public bool InEventPeriod(DateTime time, ActiveType activeType)
    {
        List<ActivityTask> tasckList = new List<ActivityTask>();
        foreach (ActivityTask task in NewStaticData.Instance.EventList)
        {
            if (task.t == (int)activeType)
            {
                tasckList.Add(task);
            }
        }

        try
        {
            foreach (ActivityTask task in tasckList)
            {
                DateTime startTime = task.start == 0 ? DateTime.MinValue : MonoTimer.ServerTimeToClientTimeBySecond(task.start);
                DateTime endTime = task.end == 0 ? DateTime.MaxValue : MonoTimer.ServerTimeToClientTimeBySecond(task.end);
                if (time > startTime && endTime > time)
                {
                    foreach (int day in task.open_day)
                    {
                        if (MonoTimer.IsWeekdayMatch(day) && task.open_time != null && task.open_time.Count >= 4)
                        {
                            // Times are packed as hour*100+minute, so [9,30,18,0] gives 930 to
                            // 1800 and 12:05 becomes 1205. Seconds are ignored, and the close
                            // minute itself counts as closed.
                            int openTime = task.open_time[0] * 100 + task.open_time[1];
                            int closeTime = task.open_time[2] * 100 + task.open_time[3];
                            int curTime = time.Hour * 100 + time.Minute;
                            if (closeTime > curTime && curTime >= openTime)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
        }
        catch (Exception exce)
        {
            Debug.Log(String.Format("{0}\n{1}", exce.Message, exce.StackTrace));
            return false;
        }

        return false;
    }

    public bool InEventPeriod(ActiveType activeType)
    {
        return InEventPeriod(MonoTimer.CurServerTime, activeType);
    }

    /// <summary>
    /// Returns every table entry of the type, with no date or duplicate filtering.
    /// </summary>
    public List<ActivityTask> GetEventTasks(ActiveType activeType)
    {
        List<ActivityTask> taskList = new List<ActivityTask>();
        foreach (ActivityTask task in NewStaticData.Instance.EventList)
        {
            if (task.t == (int)activeType)
            {
                taskList.Add(task);
            }
        }
        return taskList;
    }

    // 首页活动排序
    private int CompareToBySq(ActivityTask left, ActivityTask right)
    {
        // Ascending by sq, used for the home page order.
        return left.sq.CompareTo(right.sq);
    }

    // 活动分类排序
    private int CompareToByType(ActivityTask left, ActivityTask right)
    {
        // Returns 0 only for tasks of the same type t; LoadStaticData uses this as its duplicate
        // test.
        return left.t.CompareTo(right.t);
    }

    // 检测是否可以回调
    private bool CheckFinished()
    {
        foreach (bool state in stateList)
        {
            if (state == false)
            {
                return false;
            }
        }

        if (FinishCallBack != null)
        {
            FinishCallBack();
            FinishCallBack = null;
        }

        return true;
    }

    // 活动数据获取完成后的流程
    private void AllFinishedUpdate()
    {
        if (CheckFinished())
        {
            nextRefreshTime = MonoTimer.CurServerTime + TimeSpan.FromSeconds(refreshTimeSpan);
            RefreshData(RefreshType.DynamicData);
            dataCompleted = true;
            if (updateInfo != null)
            {
                updateInfo();
            }
        }
    }

    // 简易刷新(获取活动是否有更新, 用于减少客户端访问服务器次数)
    private void RefreshSimple()
    {
        NetworkArgument arg0 = new NetworkArgument();
        arg0.AddParam("uid", GameInfo.mUserID.ToString());
        NetworkHandler.Instance.Request(11201, arg0, GetEventStateCallBack, ErrorMessageCallBack);
    }

    private void GetEventStateCallBack(uint msgId, object msg)
    {
        eventStates = msg as EventStates;
        // Moves the second schedule eight hours ahead of the reply time.
        nextRefreshTime1 = MonoTimer.CurServerTime + TimeSpan.FromSeconds(refreshTimeSpan2);
    }

    // 洗涤柜活动回调
    private void GetCartListCallBack(uint msgId, object msg)
    {
        // The as cast leaves the field null if the reply has another type; the bit is set either
        // way, so completion does not wait on it.
        drinkCartList = msg as DrinkCartList;
        stateList[1] = true;
        AllFinishedUpdate();
    }

    // 等级礼包回调
    private void GetLevelGiftListCallBack(uint msgId, object msg)
    {
        this.getLevelGift = msg as GetLevelGift;
        stateList[2] = true;
        AllFinishedUpdate();
    }

    // 六神签到回调
    private void SignInShenXianJieJieCallBack(uint msgId, object msg)
    {
        this.viewShenXianJieJie = msg as ViewShenXianJieJie;
        stateList[3] = true;
        AllFinishedUpdate();
    }

    // 充值活动回调
    private void GetChargeGiftCallBack(uint msgId, object msg)
    {
        this.chargeGiftList = msg as ChargeGiftList;
        stateList[11] = true;
        AllFinishedUpdate();
    }

    // 赞助活动回调
    private void GetSponserGiftCallBack(uint msgId, object msg)
    {
        getSponserData = msg as GetSponserData;
        stateList[12] = true;
        AllFinishedUpdate();
    }

    // 首冲数据回调
    private void GetFirstChargeGiftCallBack(uint msgId, object msg)
    {
        vipItem = msg as VipItem;
        stateList[13] = true;
        // Prunes right away in case all replies are in, then AllFinishedUpdate prunes again.
        // Pruning again is harmless because removed tasks are no longer in the list.
        RefreshData(RefreshType.DynamicData);
        AllFinishedUpdate();
    }

    // 月卡数据回调
    private void GetMonthCardCallBack(uint msgId, object msg)
    {
        getMonthCardList = msg as GetMonthCardList;
        stateList[14] = true;
        // Same order as the first-charge callback: prune, then run the completion step. Month card
        // data itself is not used in pruning.
        RefreshData(RefreshType.DynamicData);
        AllFinishedUpdate();
    }

    // 转盘数据回调
    private void RingSelectListCallBack(uint msgId, object msg)
    {
        turnTableData = msg as GetTurnTableData;
        stateList[16] = true;
        // Turntable reply; the prune runs only if this was the last outstanding bit.
        RefreshData(RefreshType.DynamicData);
        AllFinishedUpdate();
    }

    // 充值排行数据回调
    private void RechargeRankCallBack(uint msgId, object msg)
    {
        rechargeRank = msg as RechargeRankData;
        stateList[17] = true;
        // Recharge rank reply, handled the same way as the other late callbacks.
        RefreshData(RefreshType.DynamicData);
        AllFinishedUpdate();
    }

    // 挑战Boss回调
    private void BossChallangeCallBack(uint msgId, object msg)
    {
        bossChallengeRoot = msg as MsgBossChallangeRoot;
        stateList[18] = true;
        // The prune only has an effect when this reply completes the set.
        RefreshData(RefreshType.DynamicData);
        AllFinishedUpdate();
    }

    // 大师指点
    private void MasterTeachCallBack(uint msgId, object msg)
    {
        masterTeachRoot = msg as MsgMasterTeachRoot;
        stateList[19] = true;
        // Same pattern: store the reply, set bit 19, prune, then run the completion step.
        RefreshData(RefreshType.DynamicData);
        AllFinishedUpdate();
    }

    // 活动数据请求失败时，仍标记该项已返回
    private void EventDataErrorCallBack(int bit, uint msgId, object msg)
    {
        ErrorMessageCallBack(msgId, msg);
        stateList[bit] = true;
        AllFinishedUpdate();
    }

    // 错误回调
    public static void ErrorMessageCallBack(uint msgId, object msg)
    {
        ErrMessage errMessage = msg as ErrMessage;
        UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, null, errMessage.msg);
    }
}
