/*
 * Runs a lucky-turntable activity view. Awake checks that every serialized reference is set and
 * subscribes TimeUpdate to MonoTimer; if any is missing, it destroys the object and throws. Show
 * and Refresh lay out the cells from the shared ActiveTaskMgr.Instance.turnTableData. While idle,
 * Update blinks the outer lamps and moves a highlight between good cells. OnPlay leads to
 * RingPlayCallBack, which records the rewards and target cell and calls StartPlay to size the
 * spin. Update then plays the spin in phases and ends by showing the first reward and releasing
 * the wait lock. TimeUpdate keeps the countdown labels current and fetches a new list when the
 * refresh time passes, unless disableRefresh is set.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TurntableViewController : IgnoreTimeScale
{
    public GameObject offset;
    public GameObject Outer;
    public GameObject Outer1;
    public GameObject inner;
    public TurntableItemController[] turntables;
    public GottedView gottedView;
    public UILabel activity_end_time;
    public UILabel refresh_end_time;
    public GameObject play;
    public UILabel play_money;
    public GameObject refresh;
    public UILabel refresh_money;

    //确保界面只初始化一次
    private bool inited = false;
    //tab参数
    private NetworkFrame.ActivityTask task;
    //活动结束时间
    private DateTime activityEndTime;
    //刷新时间
    private DateTime refreshEndTime;

    //当前时间
    private float curTime;
    //当前闪烁时间
    private float curBeatTime;
    //当前总闪烁状态
    private bool curBeat;
    /// <summary>
    /// Idle timer for the good-cell highlight, kept apart from curBeatTime, which times the lamp
    /// blink.
    /// </summary>
    private float curBeatTime1;

    //是否正在播放
    private bool isPlaying = false;
    //是否禁用刷新
    private bool disableRefresh = false;
    //是否刚刚开始播放
    private bool attackClip = false;
    //是否快要结束
    private bool winClip = false;

    /// <summary>
    /// These durations are compared with timers built from UpdateRealTimeDelta. playMoveSpeed is an
    /// acceleration in cells: distance = playMoveSpeed * t * t / 2.
    /// </summary>
    public float loadingBeatTime = 2;
    public float loadingBeatTime1 = 1;
    public float playBeatTime = 1;
    public float playMoveSpeed = 2;
    public float playTailTime = 1;
    public float playShineTime = 1;
    public float playShineTime1 = 1;

    //总移动距离
    private float totalDistance;
    //总移动时间
    private float totalTime;

    //开始时停留位置
    private int curLoadingIndex = -1;
    //跳转时停留位置
    private int curPlayIndex = -1;
    /// <summary>
    /// Trail behind the head cell curPlayIndex: curPlayIndex1 shows Select1 and curPlayIndex2 shows
    /// Select2; -1 means unused.
    /// </summary>
    private int curPlayIndex1 = -1;
    private int curPlayIndex2 = -1;
    //目标停留位置
    private int targetPlayIndex;
    //上一次停留位置
    private int lastPlayIndex;

    /// <summary>
    /// Rewards from the last draw; only the first one is shown in gottedView.
    /// </summary>
    private List<ShowElement> showList = new List<ShowElement>();

    [Serializable]
    public class GottedView
    {
        public GameObject root;
        public ItemGroupInfoItem item;

        /// <summary>
        /// Reading this has a side effect: when both references are set, it also hides root.
        /// </summary>
        public bool Completed
        {
            get
            {
                // Uses Unity's object-to-bool conversion, which is false for null or destroyed
                // objects.
                bool isComplete = root && item;
                if (isComplete)
                {
                    root.SetActive(false);
                }

                return isComplete;
            }
        }

        public void Show(ShowElement element)
        {
            root.SetActive(true);
            item.Show(element, true, false, false);
        }

        public void Hide()
        {
            root.SetActive(false);
        }
    }

    void Awake()
    {
        bool isComplete = offset && Outer && Outer1 && inner && play && play_money && refresh && refresh_money && refresh_end_time && activity_end_time;

        isComplete &= turntables.Length > 0;

        // Completed also hides the reward view as part of the check.
        isComplete &= (gottedView != null && gottedView.Completed);

        if (isComplete)
        {
            foreach (var turntable in turntables)
            {
                isComplete &= turntable.Completed;
            }
        }

        if (isComplete)
        {
            //注册时间更新回调
            MonoTimer.TimeUpdate += TimeUpdate;

            //初始状态
            offset.gameObject.SetActive(false);
            inner.SetActive(false);
            gottedView.Hide();
            play.SetActive(true);
            refresh.SetActive(true);
        }
        else
        {
            Destroy(gameObject);
            // The exception stops whatever called Awake after the object has been queued for
            // destruction.
            throw new Exception("the MarketViewController has not completed");
        }
    }

    void Update()
    {
        //时间流逝单位
        float deltaTime = UpdateRealTimeDelta();
        if (isPlaying)
        {
            // Spin phase. attackClip keeps this branch for at least the first frame so the start
            // sound plays.
            if (curTime < totalTime || attackClip)
            {
                if (attackClip)
                {
                    SoundMgr.get_single().play_se(SeType.ATTACK, 0.0f);
                    attackClip = false;
                }

                float move;

                // Speeds up for the first half of totalTime and slows down symmetrically for the
                // second half. With totalTime from StartPlay, move is totalDistance/2 at the
                // midpoint and exactly totalDistance at the end.
                if (curTime < totalTime / 2)
                {
                    //当前移动距离
                    move = playMoveSpeed * curTime * curTime / 2;
                }
                else
                {
                    float tmp = totalTime - curTime;
                    //当前移动距离
                    move = totalDistance - playMoveSpeed * tmp * tmp / 2;
                }

                // totalDistance is (target - last) plus whole rings, so the final cell works out
                // to targetPlayIndex mod the cell count.
                int playTarget = ((int)(lastPlayIndex + move)) % turntables.Length;
                // Switches the outer lamps to Outer1 for the spin.
                if (curPlayIndex == -1)
                {
                    Outer.SetActive(false);
                    Outer1.SetActive(true);
                }

                // The trail shifts only when the head enters a new cell: the oldest cell goes
                // Normal and the others move down one state.
                if (playTarget != curPlayIndex)
                {
                    if (curPlayIndex2 != -1)
                    {
                        turntables[curPlayIndex2].SetState(TurntableItemController.TableState.Normal);
                    }

                    if (curPlayIndex1 != -1)
                    {
                        turntables[curPlayIndex1].SetState(TurntableItemController.TableState.Select2);
                    }

                    if (curPlayIndex != -1)
                    {
                        turntables[curPlayIndex].SetState(TurntableItemController.TableState.Select1);
                    }

                    turntables[playTarget].SetState(TurntableItemController.TableState.Select);

                    curPlayIndex2 = curPlayIndex1;
                    curPlayIndex1 = curPlayIndex;
                    curPlayIndex = playTarget;
                }
            }
            else if (curTime < totalTime + playTailTime || winClip)
            {
                if (winClip)
                {
                    SoundMgr.get_single().stop_se();
                    SoundMgr.get_single().play_se(SeType.TIGGER_WIN1, 0.0f);
                    winClip = false;
                }

                int playTarget = targetPlayIndex;
                if (playTarget != curPlayIndex)
                {
                    if (curPlayIndex2 != -1)
                    {
                        turntables[curPlayIndex2].SetState(TurntableItemController.TableState.Normal);
                    }

                    if (curPlayIndex1 != -1)
                    {
                        turntables[curPlayIndex1].SetState(TurntableItemController.TableState.Select2);
                    }

                    if (curPlayIndex != -1)
                    {
                        turntables[curPlayIndex].SetState(TurntableItemController.TableState.Select1);
                    }

                    turntables[playTarget].SetState(TurntableItemController.TableState.Select);

                    curPlayIndex2 = curPlayIndex1;
                    curPlayIndex1 = curPlayIndex;
                    curPlayIndex = playTarget;
                }
            }
            else if (curTime < totalTime + playTailTime + playShineTime || curBeat)
            {
                if (curPlayIndex1 != curPlayIndex)
                {
                    if (curPlayIndex2 != -1)
                    {
                        turntables[curPlayIndex2].SetState(TurntableItemController.TableState.Normal);
                    }

                    if (curPlayIndex1 != -1)
                    {
                        turntables[curPlayIndex1].SetState(TurntableItemController.TableState.Normal);
                    }

                    turntables[curPlayIndex].SetState(TurntableItemController.TableState.Shining1);

                    curPlayIndex2 = curPlayIndex1;
                    curPlayIndex1 = curPlayIndex;
                }

                // Every playBeatTime the inner lamps toggle and the beat is passed to the winning
                // cell.
                if (curBeatTime > playBeatTime)
                {
                    SetCurBeatInner();

                    turntables[curPlayIndex].SetBeat(curBeat);

                    curBeatTime = 0;
                }
            }
            else if (curTime < totalTime + playTailTime + playShineTime + playShineTime1 || curBeat)
            {
                // Runs once as well: after it, curPlayIndex2 equals curPlayIndex.
                if (curPlayIndex2 != curPlayIndex)
                {
                    turntables[curPlayIndex].SetState(TurntableItemController.TableState.Shining2);

                    curPlayIndex2 = curPlayIndex1;
                }

                if (curBeatTime > playBeatTime)
                {
                    SetCurBeatInner();

                    curBeatTime = 0;
                }
            }
            else
            {
                // End of spin: the cell is marked as gotted, and lastPlayIndex becomes the start
                // point for the next spin's distance.
                turntables[curPlayIndex].SetState(TurntableItemController.TableState.Normal);

                turntables[curPlayIndex].SetGotted(true);

                lastPlayIndex = curPlayIndex;

                isPlaying = false;

                Reset();

                if (showList.Count > 0)
                {
                    gottedView.Show(showList[0]);
                }
                // Releases the lock taken in StartPlay.
                WaitFlower.get_single().end_lock();
            }

            // Timers advance after the phase logic, so each phase sees the time as of the frame
            // start.
            curTime += deltaTime;
            curBeatTime += deltaTime;
        }
        else
        {
            //美化效果
            if (curBeatTime > loadingBeatTime)
            {
                SetCurBeatOuter();

                curBeatTime = 0;
            }

            // If no cell is good, curBeatTime1 is not reset, so the search repeats every frame.
            if (curBeatTime1 > loadingBeatTime1)
            {
                int index = FindRandomGoodEquip();
                if (index != -1)
                {
                    if (curLoadingIndex != -1)
                    {
                        turntables[curLoadingIndex].SetState(TurntableItemController.TableState.Normal);
                    }

                    turntables[index].SetState(TurntableItemController.TableState.Shining);

                    curLoadingIndex = index;

                    curBeatTime1 = 0;
                }
            }

            curTime += deltaTime;
            curBeatTime += deltaTime;
            curBeatTime1 += deltaTime;
        }
    }

    void OnDestroy()
    {
        MonoTimer.TimeUpdate -= TimeUpdate;
    }

    void Show(NetworkFrame.ActivityTask t)
    {
        // Clears new-task flag 16 in PlayerPrefs and refreshes both task pages.
        if (MonoSingle<ActiveTaskPageController1>.Instance.newTaskState.Get(16))
        {
            PlayerPrefs.SetInt(GameCore.GameInfo.mPlayerID.ToString() + "new active task state 16", 0);
            MonoSingle<ActiveTaskPageController1>.Instance.InitiativeUpdate();
            SinglePage<ActiveTaskPageController>.Instance.Refresh(false);
        }
        inited = true;
        task = t;
        // An end of 0 means the activity never ends.
        activityEndTime = task.end == 0 ? DateTime.MaxValue : MonoTimer.ServerTimeToClientTimeBySecond(task.end);
        if (!offset.activeSelf)
        {
            offset.SetActive(true);
        }
        Refresh();
    }

    void Hide()
    {
        if (offset.activeSelf)
        {
            offset.SetActive(false);
        }
    }

    void TimeUpdate(DateTime serverTime)
    {
        // Unity's overloaded == reports a destroyed component as null while it is still subscribed
        // to the static event.
        if (this == null) return;

        if (gameObject == null) return;

        if (!gameObject.activeInHierarchy) return;

        if (!inited) return;

        if (serverTime > activityEndTime)
        {
            // While a spin result is pending, the activity-end refresh waits until OnOk clears
            // disableRefresh.
            if (!disableRefresh)
            {
                //刷新标签
                ActiveTaskMgr.Instance.RefreshData(ActiveTaskMgr.RefreshType.StaticData);
                MonoSingle<ActiveTaskPageController1>.Instance.InitiativeUpdate();
                SinglePage<ActiveTaskPageController>.Instance.Refresh(true);
            }
        }
        else
        {
            #region 活动时间
            NLocalizeElement taskContent = NLocalizer.get_single().get_element(activity_end_time.ID);
            string month = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(activityEndTime.Month);
            taskContent.SetText(activity_end_time, month, activityEndTime.Day);
            #endregion

            //判断刷新时间
            if (serverTime > refreshEndTime)
            {
                if (disableRefresh)
                {
                    taskContent = NLocalizer.get_single().get_element(refresh_end_time.ID);
                    taskContent.SetText(refresh_end_time, 0);
                }
                else
                {
                    NetworkFrame.NetworkArgument argument = new NetworkFrame.NetworkArgument();
                    argument.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
                    NetworkFrame.NetworkHandler.Instance.Request(13200u, argument,
                        RingSelectListCallBack, ActiveTaskMgr.ErrorMessageCallBack, true, true);
                }
            }
            else
            {
                #region 刷新时间
                // Whole minutes, truncated: 90 seconds left shows 1. It uses CurServerTime rather
                // than the serverTime argument.
                TimeSpan span = refreshEndTime - MonoTimer.CurServerTime;
                taskContent = NLocalizer.get_single().get_element(refresh_end_time.ID);
                taskContent.SetText(refresh_end_time, (int)span.TotalMinutes);
                #endregion
            }
        }
    }

    void Refresh()
    {
        NetworkFrame.GetTurnTableData data = ActiveTaskMgr.Instance.turnTableData;

        // Only as many cells as both the array and the data allow are filled; any extra cells keep
        // their old content.
        for (int i = 0, imax = Mathf.Min(turntables.Length, data.data.l.Count); i < imax; i++)
        {
            turntables[i].Show(data.data.l[i]);
        }

        refreshEndTime = MonoTimer.ServerTimeToClientTimeBySecond(data.data.t);

        SetButtonState(true);

        gottedView.Hide();

        // Updates the labels at once instead of waiting for the next timer tick.
        TimeUpdate(MonoTimer.CurServerTime);
    }

    /// <summary>
    /// Clears the trail and the timers. lastPlayIndex and targetPlayIndex are kept across spins.
    /// </summary>
    void Reset()
    {
        curPlayIndex = -1;

        curPlayIndex1 = -1;

        curPlayIndex2 = -1;

        curBeat = false;
        curBeatTime = 0;
        curBeatTime1 = 0;
        curTime = 0;

        curBeat = false;
    }

    //开始播放转盘
    void StartPlay()
    {
        WaitFlower.get_single().begin_lock();

        SetButtonState(false);

        //计算需要移动的总距离
        totalDistance = targetPlayIndex - lastPlayIndex;
        //必须至少移动一圈
        int deltaRing = 0;
        if (totalDistance <= 0)
        {
            deltaRing += 1;
        }

        // Usually adds 2 or 3 rings; it adds 4 only if Random.value returns exactly 1.
        deltaRing += (int)(UnityEngine.Random.value * 2) + 2;

        totalDistance += deltaRing * turntables.Length;

        //计算最后停止需要的距离(总移动距离的一半)
        //移动一半距离所需时间
        totalTime = Mathf.Sqrt(4 * totalDistance / playMoveSpeed);

        isPlaying = true;

        // Stops the automatic list refresh until OnOk, so the cells do not change under the
        // result.
        disableRefresh = true;

        attackClip = true;
        winClip = true;

        // Runs after the flags are set so the spin starts from curTime 0 with no trail.
        Reset();
    }

    //设置按钮状态
    void SetButtonState(bool active)
    {
        play.SetActive(active);

        refresh.SetActive(active);

        play_money.text = ActiveTaskMgr.Instance.turnTableData.p.ToString();

        refresh_money.text = GameCore.NewStaticData.Instance.LuckRingConfig.data.jb.ToString();

        // The play button stays hidden once no cell has s == 0, meaning every cell has been drawn.
        if (active)
        {
            List<NetworkFrame.TurnData> l = ActiveTaskMgr.Instance.turnTableData.data.l;
            bool active1 = false;
            foreach (var data in l)
            {
                active1 |= data.s == 0;
            }

            if (!active1)
            {
                play.SetActive(false);
            }
        }
    }

    //设置外部闪烁内容
    void SetCurBeatOuter()
    {
        Outer.SetActive(!curBeat);
        Outer1.SetActive(curBeat);
        // The outer blink always leaves the inner lamps off. SetCurBeatInner turns the inner lamps
        // on in step with Outer.
        inner.SetActive(false);

        curBeat = !curBeat;
    }

    //设置内部闪烁内容
    void SetCurBeatInner()
    {
        Outer.SetActive(!curBeat);
        Outer1.SetActive(curBeat);
        inner.SetActive(!curBeat);

        curBeat = !curBeat;
    }

    //查找紫色及紫色以上的装备（卡牌）
    private int FindRandomGoodEquip()
    {
        List<int> indexs = new List<int>();
        int index = 0;
        foreach (var turntable in turntables)
        {
            if (turntable.IsGood())
            {
                indexs.Add(index);
            }
            ++index;
        }

        if (indexs.Count == 0)
        {
            return -1;
        }

        // Min keeps the index in range when Random.value returns exactly 1.
        int value = (int)Math.Min(UnityEngine.Random.value * indexs.Count, indexs.Count - 1);
        return indexs[value];
    }

    #region 道具点击事件
    void ShowItemDetail(int index)
    {
        NetworkFrame.GetTurnTableData data = ActiveTaskMgr.Instance.turnTableData;
        NetworkFrame.TurnData turn = data.data.l[index];
        // Looks up the luck-ring config by the cell's i and shows its first item set.
        NetworkFrame.LuckRingData luckRing = GameCore.MyExtensions.GetElement(GameCore.NewStaticData.Instance.LuckRingList, turn.i);

        NetworkFrame.ItemSet itemSet = luckRing.i[0];

        UIManager.UIHandler.Instance.ShowControl("DetailInfoControl", control =>
        {
            control.GetComponent<DetailInfoController>().SetInfo(itemSet, UIManager.ControlStyle.CS_SCAN);
            control.GetComponent<DetailInfoController>().Title = NLocalizer.get_single().get_info(9030018);
        });
    }
    #endregion

    #region 界面交互
    public void OnRefresh()
    {
        // Returns early, with no request, when CheckDiamond fails for the refresh price jb.
        if (!PredicateTool.CheckDiamond(GameCore.NewStaticData.Instance.LuckRingConfig.data.jb)) return;

        NetworkFrame.NetworkArgument argument = new NetworkFrame.NetworkArgument();
        argument.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
        NetworkFrame.NetworkHandler.Instance.Request(13201u, argument,
            RingRefreshCallBack, ActiveTaskMgr.ErrorMessageCallBack);
    }

    public void OnPlay()
    {
        if (!PredicateTool.CheckDiamond(ActiveTaskMgr.Instance.turnTableData.p)) return;

        NetworkFrame.NetworkArgument argument = new NetworkFrame.NetworkArgument();
        argument.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
        NetworkFrame.NetworkHandler.Instance.Request(13202u, argument,
            RingPlayCallBack, ActiveTaskMgr.ErrorMessageCallBack);
    }

    public void OnOk()
    {
        // Closes the reward view and allows the timed refresh and buttons again after a spin.
        disableRefresh = false;
        SetButtonState(true);
        gottedView.Hide();
    }
    #endregion

    #region 网络回调
    void RingSelectListCallBack(uint msgId, object msg)
    {
        NetworkFrame.GetTurnTableData m = msg as NetworkFrame.GetTurnTableData;

        ActiveTaskMgr.Instance.turnTableData = m;

        Refresh();
    }

    void RingRefreshCallBack(uint msgId, object msg)
    {
        NetworkFrame.RefreshTurnTalbeData m = msg as NetworkFrame.RefreshTurnTalbeData;
        //Talking data
        Dictionary<string, System.Object> map = new Dictionary<string, object>();
        Single<TalkingDataMgr>.Instance.EventOnEvent("TurnTableRefresh", map);

        GameCore.GameInfo.AddItems(m.i1, null, null);

        ActiveTaskMgr.Instance.turnTableData.data = m.data;

        ActiveTaskMgr.Instance.turnTableData.p = m.p;

        Refresh();
    }

    void RingPlayCallBack(uint msgId, object msg)
    {
        NetworkFrame.DrawTurnTableData m = msg as NetworkFrame.DrawTurnTableData;
        //Talking data
        Dictionary<string, System.Object> map = new Dictionary<string, object>();
        Single<TalkingDataMgr>.Instance.EventOnEvent("TurnTablePlay", map);

        // The reward list is computed from m.i1 before AddItems applies the items.
        List<NetworkFrame.AttElement> list = GameCore.GameInfo.GetAddedBankInfo(m.i1);
        GameCore.GameInfo.AddItems(m.i1, m.i2, m.cards);

        showList.Clear();
        if (list != null)
        {
            foreach (var item in list)
            {
                showList.Add(new ShowElement(GameCore.NewStaticData.Instance.GetIconID(item.i), GameCore.NewStaticData.Instance.GetName(item.i), item.a, GameCore.NewStaticData.Instance.GetQuality(item.i)));
            }
        }
        if (m.i2 != null)
        {
            foreach (var item in m.i2)
            {
                showList.Add(new ShowElement(GameCore.NewStaticData.Instance.GetIconID(item.data._id), item.data.n, item.num, item.data.q));
            }
        }
        if (m.cards != null)
        {
            foreach (var item in m.cards)
            {
                showList.Add(new ShowElement(GameCore.NewStaticData.Instance.GetIconID(item.card._id), item.card.n, item.num, item.card.q));
            }
        }

        targetPlayIndex = m.i;
        // Marks the drawn cell so SetButtonState hides play once all cells are drawn; p becomes
        // the next play price.
        ActiveTaskMgr.Instance.turnTableData.data.l[m.i].s = 1;
        ActiveTaskMgr.Instance.turnTableData.p = m.p;

        StartPlay();
    }
    #endregion
}
