/*
 * Runs the union PvP map page. Awake builds slightly randomised slot layouts and picks the
 * starting page from the union's rank. PageStart registers a timer that calls SyncData, and each
 * successful reply stores UnionInfo.pvpInfo and calls UpdateView. UpdateView sets the paging
 * arrows and hands off to HidePoints, which shrinks the stronghold widgets before ShowPoints fills
 * them for the current page and grows them back. TurnLeft and TurnRight move curIndex one page at
 * a time and copy it into UnionInfo.curUnionPvpIndex, while OnEnable keeps a countdown label for
 * the event's current or next period.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using GameCore;
using NetworkFrame;
using ResourceLoad;
using UIManager;

public class UnionPvpController : Page
{
    /// <summary>
    /// Stronghold widgets shown on one page; its Count is the page size used for paging and for
    /// filling slots.
    /// </summary>
    public List<StrongPointController> points;
    public UILabel tip;

    /// <summary>
    /// Index into UnionPvpPointsList of the first stronghold on the current page; it moves in steps
    /// of points.Count from the rank-based start set in Awake.
    /// </summary>
    private int curIndex;
    /// <summary>
    /// Last valid index of UnionPvpPointsList, set in Awake.
    /// </summary>
    private int maxIndex;

    public GameObject pointsRoot;
    public GameObject lockRoot;

    public UISprite leftArrowSprite;
    public UISprite rightArrowSprite;

    /// <summary>
    /// One list of five local positions per page, read in ShowPoints at index curIndex / 5.
    /// </summary>
    public List<List<Vector3>> pointsSet;

    /// <summary>
    /// True until the first layout after OnEnable, so that layout skips the shrink tween.
    /// </summary>
    public bool firstShow;

    public GameObject Tip;

    int taskType;
    bool isActive;
    public UnityEngine.Collider left_arrow_collider;
    public UnityEngine.Collider right_arrow_collider;

    public void OnEnable()
    {
        UIHandler.Instance.ShowControl("TopTitleControl", true);
        UIHandler.Instance.SwitchBG("pvpBg", isAnim);

        firstShow = true;
        taskType = GetActiveTypeById(700);
        Tip.SetActive(true);
        // next starts at MinValue so the first tick always queries the event state.
        DateTime next = DateTime.MinValue;
        TimerMgr.Instance.Wait(1, delegate
        {
            // The period is re-queried only once the stored boundary has passed; inside an event
            // next becomes its end, otherwise the next start, and isActive picks which text prefix
            // is shown.
            if (next <= MonoTimer.CurServerTime)
            {
                if (ActiveTaskMgr.Instance.InEventPeriod((ActiveType)taskType))
                {
                    isActive = true;
                    next = ActiveTaskMgr.Instance.ThisEndTime((ActiveType)taskType);
                }
                else
                {
                    isActive = false;
                    next = ActiveTaskMgr.Instance.NextStartTime((ActiveType)taskType);
                }
            }
            // Hours come from TotalHours, so durations over a day are not wrapped: 27h 5m 3s shows
            // 27, 5 and 3 as hours, minutes and seconds.
            TimeSpan remainTime = next - MonoTimer.CurServerTime;
            if (isActive)
            {
                tip.text = NLocalizer.get_single().get_info(9010187) + Utility.FormatIndex2((int)remainTime.TotalHours) + ":"
                    + Utility.FormatIndex2(remainTime.Minutes) + ":" + Utility.FormatIndex2(remainTime.Seconds);
            }
            else
            {
                tip.text = NLocalizer.get_single().get_info(9010188) + Utility.FormatIndex2((int)remainTime.TotalHours) + ":"
                    + Utility.FormatIndex2(remainTime.Minutes) + ":" + Utility.FormatIndex2(remainTime.Seconds);
            }
        }, true);
    }

    void Awake()
    {
        float x = 0;
        float y = 0;
        // Example: 12 points and 5 widgets give maxIndex 11 and pages 2, so the loop builds three
        // layouts (j = 0, 1, 2).
        maxIndex = NewStaticData.Instance.UnionPvpPointsList.Count - 1;
        int pages = (maxIndex / points.Count);
        pointsSet = new List<List<Vector3>>();
        for (int j = 0; j <= pages; j++)
        {
            List<Vector3> set = new List<Vector3>();
            // Each of the five base positions gets its own random x and y offset, so every page's
            // layout differs slightly; Random.Range with int arguments excludes the upper bound.
            x = UnityEngine.Random.Range(-50, 20);
            y = UnityEngine.Random.Range(-10, 0);
            set.Add(new Vector3(-51.6f + x, 172.7f + y, 0));
            x = UnityEngine.Random.Range(-30, 20);
            y = UnityEngine.Random.Range(-10, 20);
            set.Add(new Vector3(334.2f + x, 145f + y, 0));
            x = UnityEngine.Random.Range(-20, 20);
            y = UnityEngine.Random.Range(-20, 0);
            set.Add(new Vector3(-133f + x, -8.7f + y, 0));
            x = UnityEngine.Random.Range(-15, 15);
            y = UnityEngine.Random.Range(-20, 0);
            set.Add(new Vector3(354.5f + x, -37f + y, 0));
            x = UnityEngine.Random.Range(-10, 15);
            y = UnityEngine.Random.Range(0, 10);
            set.Add(new Vector3(140f + x, -127f + y, 0));
            pointsSet.Add(set);
        }

        // Maps union rank to a starting stronghold in groups of three: ranks 1–3 give 0, 4–6 give
        // 1, up to 16–18 giving 5; any other rank falls back to 0.
        if (UnionInfo.rank >= 1 && UnionInfo.rank <= 3)
        {
            UnionInfo.curUnionPvpPoint = 0;
        }
        else if (UnionInfo.rank >= 4 && UnionInfo.rank <= 6)
        {
            UnionInfo.curUnionPvpPoint = 1;
        }
        else if (UnionInfo.rank >= 7 && UnionInfo.rank <= 9)
        {
            UnionInfo.curUnionPvpPoint = 2;
        }
        else if (UnionInfo.rank >= 10 && UnionInfo.rank <= 12)
        {
            UnionInfo.curUnionPvpPoint = 3;
        }
        else if (UnionInfo.rank >= 13 && UnionInfo.rank <= 15)
        {
            UnionInfo.curUnionPvpPoint = 4;
        }
        else if (UnionInfo.rank >= 16 && UnionInfo.rank <= 18)
        {
            UnionInfo.curUnionPvpPoint = 5;
        }
        else
        {
            UnionInfo.curUnionPvpPoint = 0;
        }
        // The starting index is the stronghold times five, e.g. rank 7 gives point 2 and curIndex
        // 10; the same value is stored in UnionInfo.
        curIndex= UnionInfo.curUnionPvpIndex = UnionInfo.curUnionPvpPoint * 5;
        Debug.Log(">>>>>>>>>>>>>>>>>>>>:UnionInfo.rank order");
    }

    /// <summary>
    /// Returns the t of the first EventList entry whose _id matches, or -1 when none does.
    /// </summary>
    public int GetActiveTypeById(int id)
    {
        int t = -1;
        foreach (ActivityTask task in NewStaticData.Instance.EventList)
        {
            if (task._id == id)
            {
                t = task.t;
                break;
            }
        }
        return t;
    }

    /// <summary>
    /// The left arrow and its collider are off on the first page; the right pair is off when the
    /// page's last slot index, curIndex + points.Count - 1, equals maxIndex; otherwise both are on.
    /// It always ends by laying out the points again through HidePoints.
    /// </summary>
    public void UpdateView()
    {
        if (curIndex == 0)
        {
            leftArrowSprite.enabled = false;
            left_arrow_collider.enabled = false;
            rightArrowSprite.enabled = true;
            right_arrow_collider.enabled = true;
        }
        else if ((curIndex + points.Count - 1) == maxIndex)
        {
            leftArrowSprite.enabled = true;
            left_arrow_collider.enabled = true;
            rightArrowSprite.enabled = false;
            right_arrow_collider.enabled = false;
        }
        else
        {
            leftArrowSprite.enabled = true;
            left_arrow_collider.enabled = true;
            rightArrowSprite.enabled = true;
            right_arrow_collider.enabled = true;
        }
        HidePoints();
    }

    void OnDisable()
    {
        // Points stay hidden until the next successful reply shows them again.
        pointsRoot.SetActive(false);
    }

    void HidePoints()
    {
        // On the first show the widgets are snapped to scale 0.01 and filled at once, with no
        // shrink tween.
        if (firstShow)
        {
            for (int i = 0; i < points.Count; i++)
            {
                points[i].gameObject.transform.localScale = Vector3.one * 0.01f;
            }
            ShowPoints(null);
            firstShow = false;
        }
        else
        {
            for (int i = 0; i < points.Count; i++)
            {
                // Later shows shrink each widget over 0.2 and attach ShowPoints as the finish
                // handler of each tween, so ShowPoints runs once per widget's tween.
                TweenScale.Begin(points[i].gameObject, 0.2f, Vector3.one * 0.01f).onFinished = ShowPoints;
            }
        }
    }

    /// <summary>
    /// The tween parameter only fits the onFinished signature; it is not read and is null on the
    /// first show.
    /// </summary>
    void ShowPoints(UITweener tween)
    {
        Debug.Log(">>>>>>>>>>>>>>>>>>>>:UnionInfo.rank ShowPoints" + curIndex);
        int idx = 0;
        // Walks stronghold indexes from curIndex, stopping at maxIndex or when the widgets run
        // out; with curIndex 10, maxIndex 11 and five widgets it fills slots 0 and 1 only.
        for (int i = curIndex; i <= maxIndex && idx < points.Count; i++, idx++)
        {
            points[idx].transform.localPosition = pointsSet[this.curIndex / 5][idx];
            points[idx].SetInfo(NewStaticData.Instance.UnionPvpPointsList[i], i);
            if (UnionInfo.pvpInfo.data.pointDic.ContainsKey(i))
            {
                // count is the number of arenas at this stronghold held by the player's own union.
                int count = 0;
                foreach (UnionPVPArena arena in UnionInfo.pvpInfo.data.pointDic[i].areaDic.Values)
                {
                    if (arena.unId == UnionInfo.union_info._id)
                    {
                        count++;
                    }
                }

                // With at least three arenas recorded, a non-empty unId gives the UNION state with
                // the point's data, otherwise EMPTY; fewer arenas, or no entry at all, give
                // ROBOTE. The last argument is whether the point's _id equals MyId, and it is
                // false when there is no entry.
                if (UnionInfo.pvpInfo.data.pointDic[i].areaDic.Count >= 3)
                {
                    if (!string.IsNullOrEmpty(UnionInfo.pvpInfo.data.pointDic[i].unId))
                    {
                        points[idx].SetDivideInfo(StrongPointController.STATE.UNION, UnionInfo.pvpInfo.data.pointDic[i], i, count, UnionInfo.pvpInfo.data.MyId == UnionInfo.pvpInfo.data.pointDic[i]._id);
                    }
                    else
                    {
                        points[idx].SetDivideInfo(StrongPointController.STATE.EMPTY, null, i, count, (UnionInfo.pvpInfo.data.MyId == UnionInfo.pvpInfo.data.pointDic[i]._id));
                    }
                }
                else
                {
                    points[idx].SetDivideInfo(StrongPointController.STATE.ROBOTE, null, i, count, (UnionInfo.pvpInfo.data.MyId == UnionInfo.pvpInfo.data.pointDic[i]._id));
                }
            }
            else
            {
                points[idx].SetDivideInfo(StrongPointController.STATE.ROBOTE, null, i, 0, false);
            }
        }
        // Slots past maxIndex are cleared with null info.
        for (; idx < points.Count; idx++)
        {
            points[idx].SetInfo(null, 0);
        }
        // Every widget grows back to full scale over 0.4, cleared ones included.
        for (int i = 0; i < points.Count; i++)
        {
            TweenScale.Begin(points[i].gameObject, 0.4f, Vector3.one);
        }
    }

    public void TurnLeft()
    {
        // Moves one page back while curIndex is above zero and records the new index in UnionInfo.
        if (curIndex > 0)
        {
            curIndex -= points.Count;
            UnionInfo.curUnionPvpIndex = curIndex;
            UpdateView();
        }
    }

    public void TurnRight()
    {
        // Moves one page forward only while the current page's last slot is before maxIndex.
        if ((curIndex + points.Count - 1) < maxIndex)
        {
            curIndex += points.Count;
            UnionInfo.curUnionPvpIndex = curIndex;
            UpdateView();
        }
    }

    private void OnRank()
    {
        UIManager.UIHandler.Instance.ShowControl("UnionPVPRankControl");
    }

    private void OnShowAward()
    {
        // With an empty reward list a popup is shown and the award viewer is not opened.
        if (UnionInfo.pvpInfo.data.rewardList.Count == 0)
        {
            UIManager.UIHandler.Instance.ShowPopView(NLocalizer.get_single().get_info(20000028));
            return;
        }
        UIManager.UIHandler.Instance.ShowControl("UnionPvpAwardViewer");
    }

    void HelpInfo()
    {
        UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, NLocalizer.get_single().get_info(3000332), NLocalizer.get_single().get_info(3000257), null);
    }


    public override void PageStart()
    {
        // Hides the lock overlay and registers a timer under "union_pvp_info" that calls SyncData.
        lockRoot.SetActive(false);
        TimerMgr.Instance.Wait(60, delegate
        {
            SyncData();
        }, true, "union_pvp_info");
    }

    void SyncData()
    {
        Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>NC_MSG_UNION_PVP_INDEX:" + Macros.NC_MSG_UNION_PVP_INDEX);
        NetworkArgument ni = new NetworkArgument();
        ni.AddParam("uid", GameInfo.mUserID.ToString());
        // The reply goes to UnionPVPCallback and a failure to UnionPVPCallbackError.
        NetworkHandler.Instance.Request(Macros.NC_MSG_UNION_PVP_INDEX, ni, UnionPVPCallback, UnionPVPCallbackError);
    }

    public void UnionPVPCallbackError(uint msgId, object err)
    {
        // On failure the points are hidden and the lock overlay shown.
        pointsRoot.SetActive(false);
        lockRoot.SetActive(true);
    }

    public void UnionPVPCallback(uint msgId, object msg)
    { 
        // ShowPoints reads this stored reply; a message that is not a UnionPVPInfo leaves pvpInfo
        // null.
        UnionInfo.pvpInfo = msg as UnionPVPInfo;
        pointsRoot.SetActive(true);
        UpdateView();
    }

    private void OnAward()
    {
        UIManager.UIHandler.Instance.ShowControl("UnionPvpAwardControl");
    }

    void Back()
    {
        UIManager.UIHandler.Instance.ShowPage("UnionMainPage");
    }


}
