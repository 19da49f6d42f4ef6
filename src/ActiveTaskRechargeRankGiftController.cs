/*
 * Runs a timed recharge-ranking activity page. When shown with an activity task, it records the
 * end time. Each timer tick then shows the remaining days, hours and minutes and, at most once per
 * refreshTime seconds, requests ranking data from the server. The reply is stored on
 * ActiveTaskMgr, and Refresh rebuilds the player's total and rank labels, a ranking list of up to
 * eight rows that includes the player, and one gift row per reward tier. Both lists are pooled:
 * rows are cloned from a hidden template and later shown or hidden rather than destroyed. Once the
 * end time passes, activity data is reloaded and the task pages are refreshed, deferred while
 * WaitFlower is locked.
 */
using GameCore;
using NetworkFrame;
using System;
using System.Collections.Generic;
using System.Linq;
using UIManager;
using UnityEngine;

public class ActiveTaskRechargeRankGiftController : MonoBehaviour
{
    public GameObject offset;
    public UILabel taskName;
    public UILabel leftTime;
    public UILabel curCount;
    public UILabel curRank;
    public UILabel curRank1;
    public UILabel description;

    public ActiveRechargeRankList rechargeRank;
    public ActiveRechargeGiftList rechargeGift;

    public int itemGroupMsgId;

    ActivityTask task;
    DateTime endTime;

    /// <summary>
    /// Seconds between ranking requests; with 300, a request sent at 12:00:00 server time sets
    /// nextRefreshTime to 12:05:00, and the next request goes out on the first tick after that.
    /// </summary>
    public int refreshTime = 300;
    /// <summary>
    /// Starts at MinValue so the first tick after Show passes the inited guard and requests ranking
    /// data at once.
    /// </summary>
    DateTime nextRefreshTime = DateTime.MinValue;

    /// <summary>
    /// Pool of rank rows cloned from cloneObj under the template's parent and laid out by grid
    /// inside panel.
    /// </summary>
    [Serializable]
    public class ActiveRechargeRankList
    {
        public UIDraggablePanel panel;
        public UIGrid grid;
        public ActiveRechargeRankItem cloneObj;
        List<ActiveRechargeRankItem> elements;

        /// <summary>
        /// True only when panel, grid and template are assigned and the template's own item reports
        /// Completed; as a side effect it hides the template so it never appears as a row, which
        /// Awake relies on.
        /// </summary>
        public bool Completed
        {
            get
            {
                bool completed = panel && grid && cloneObj;
                if (completed)
                {
                    completed &= panel && grid && cloneObj;
                    if (completed)
                    {
                        ActiveRechargeRankItem item = cloneObj.GetComponent<ActiveRechargeRankItem>();
                        completed &= item != null && item.Completed;
                        if (completed)
                        {
                            cloneObj.gameObject.SetActive(false);
                            return completed;
                        }
                    }
                }
                return false;
            }
        }
        /// <summary>
        /// Created lazily; every clone ever made stays here, so Count can exceed Length and the
        /// extra rows are simply inactive.
        /// </summary>
        public List<ActiveRechargeRankItem> Elements
        {
            get
            {
                if (elements == null)
                {
                    elements = new List<ActiveRechargeRankItem>();
                }
                return elements;
            }
        }
        int length;
        /// <summary>
        /// Number of visible rows. Growing reactivates pooled rows from the old length upward and
        /// clones new ones only when the pool is too small, repositioning the grid just in that
        /// case; shrinking deactivates rows from the new length upward and resets the scroll.
        /// Example: pool 5, Length 3, set to 7: rows 3 and 4 are activated, element:5 and element:6
        /// are cloned, and the grid is repositioned.
        /// </summary>
        public int Length
        {
            get
            {
                return length;
            }
            set
            {
                if (length < value)
                {
                    if (Elements.Count < value)
                    {
                        for (int i = length; i < Elements.Count; ++i)
                        {
                            ActiveRechargeRankItem participant = Elements[i];
                            participant.gameObject.SetActive(true);
                        }
                        for (int i = Elements.Count; i < value; ++i)
                        {
                            GameObject obj = (GameObject)GameObject.Instantiate(cloneObj.gameObject, cloneObj.transform.position, cloneObj.transform.rotation);
                            obj.transform.name = "element:" + i;
                            // Assigning transform.parent keeps the world transform, so local scale
                            // is reset to one on the next line to match the template's siblings.
                            obj.transform.parent = cloneObj.transform.parent;
                            obj.transform.localScale = Vector3.one;
                            obj.SetActive(true);

                            ActiveRechargeRankItem item = obj.GetComponent<ActiveRechargeRankItem>();
                            Elements.Add(item);
                        }

                        grid.Reposition();
                    }
                    else
                    {
                        for (int i = length; i < value; ++i)
                        {
                            ActiveRechargeRankItem participant = Elements[i];
                            participant.gameObject.SetActive(true);
                        }
                    }
                }
                else if (value < length)
                {
                    for (int i = value; i < length; ++i)
                    {
                        ActiveRechargeRankItem participant = Elements[i];
                        participant.gameObject.SetActive(false);
                    }

                    panel.ResetPosition();
                }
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
    }

    /// <summary>
    /// Same pooling scheme as the rank list, applied to the reward gift rows.
    /// </summary>
    [Serializable]
    public class ActiveRechargeGiftList
    {
        public UIDraggablePanel panel;
        public UIGrid grid;
        public ActiveRankGiftItem cloneObj;
        List<ActiveRankGiftItem> elements;

        public bool Completed
        {
            get
            {
                bool completed = panel && grid && cloneObj;
                if (completed)
                {
                    completed &= panel && grid && cloneObj;
                    if (completed)
                    {
                        ActiveRankGiftItem item = cloneObj.GetComponent<ActiveRankGiftItem>();
                        completed &= item != null && item.Completed;
                        if (completed)
                        {
                            cloneObj.gameObject.SetActive(false);
                            return completed;
                        }
                    }
                }
                return false;
            }
        }
        public List<ActiveRankGiftItem> Elements
        {
            get
            {
                if (elements == null)
                {
                    elements = new List<ActiveRankGiftItem>();
                }
                return elements;
            }
        }
        int length;
        public int Length
        {
            get
            {
                return length;
            }
            set
            {
                if (length < value)
                {
                    if (Elements.Count < value)
                    {
                        for (int i = length; i < Elements.Count; ++i)
                        {
                            ActiveRankGiftItem participant = Elements[i];
                            participant.gameObject.SetActive(true);
                        }
                        for (int i = Elements.Count; i < value; ++i)
                        {
                            GameObject obj = (GameObject)GameObject.Instantiate(cloneObj.gameObject, cloneObj.transform.position, cloneObj.transform.rotation);
                            obj.transform.name = "element:" + i;
                            obj.transform.parent = cloneObj.transform.parent;
                            obj.transform.localScale = Vector3.one;
                            obj.SetActive(true);

                            ActiveRankGiftItem item = obj.GetComponent<ActiveRankGiftItem>();
                            Elements.Add(item);
                        }

                        grid.Reposition();
                    }
                    else
                    {
                        for (int i = length; i < value; ++i)
                        {
                            ActiveRankGiftItem participant = Elements[i];
                            participant.gameObject.SetActive(true);
                        }
                    }
                }
                else if (value < length)
                {
                    for (int i = value; i < length; ++i)
                    {
                        ActiveRankGiftItem participant = Elements[i];
                        participant.gameObject.SetActive(false);
                    }

                    panel.ResetPosition();
                }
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
    }

    /// <summary>
    /// Checks every required reference; on success it subscribes to the global timer and hides the
    /// content until Show, otherwise it destroys the object and throws.
    /// </summary>
    private void Awake()
    {
        bool completed = true;
        completed &= offset && taskName && leftTime && curCount && curRank && curRank1;
        completed &= rechargeRank != null && rechargeRank.Completed && rechargeGift != null && rechargeGift.Completed;
        if (completed)
        {
            MonoTimer.TimeUpdate += new MonoTimer.TimeUpdateCallBack(TimeUpdate);
            offset.gameObject.SetActive(false);
            taskName.gameObject.SetActive(false);
        }
        else
        {
            DestroyObject(this.gameObject);
            throw new Exception("the ActiveTaskRechargeRankGiftController are not completed");
        }
    }
    /// <summary>
    /// Removes the timer subscription; a delegate built from the same method and target compares
    /// equal, so this detaches the one added in Awake.
    /// </summary>
    void OnDestroy()
    {
        MonoTimer.TimeUpdate -= new MonoTimer.TimeUpdateCallBack(TimeUpdate);
    }

    bool inited = false;

    /// <summary>
    /// Clears the new-activity badge for task 17 by storing 0 in a per-player PlayerPrefs key and
    /// refreshing both page controllers. Refresh only runs once static data is loaded, because it
    /// reads RechargeRewardList.
    /// </summary>
    void Show(ActivityTask t)
    {
        if (MonoSingle<ActiveTaskPageController1>.Instance.newTaskState.Get(17))
        {
            PlayerPrefs.SetInt(GameInfo.mPlayerID + "new active task state 17", 0);
            MonoSingle<ActiveTaskPageController1>.Instance.InitiativeUpdate();
            SinglePage<ActiveTaskPageController>.Instance.Refresh(false);
        }

        inited = true;
        task = t;

        // An end of 0 means no end; MaxValue keeps the expiry branch in TimeUpdate from ever
        // firing.
        endTime = task.end == 0 ? DateTime.MaxValue : MonoTimer.ServerTimeToClientTimeBySecond(task.end);

        taskName.text = task.n;
        taskName.gameObject.SetActive(true);

        if (!offset.activeSelf)
        {
            offset.SetActive(true);
        }

        if (NewStaticData.Instance.HasFinished())
        {
            Refresh();
        }
    }

    void Hide()
    {
        if (offset.activeSelf)
        {
            offset.SetActive(false);
        }
    }

    /// <summary>
    /// Guards skip ticks after this component is destroyed (Unity's overloaded null check), while
    /// it is inactive, or before Show has run.
    /// </summary>
    void TimeUpdate(DateTime serverTime)
    {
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

        // After expiry the static activity data is reloaded and the pages redrawn; if WaitFlower
        // holds a lock, the same work is queued to run when it is released.
        if (serverTime > endTime)
        {
            if (WaitFlower.get_single().is_locked())
            {
                WaitFlower.get_single().WaitLockFinished(delegate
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
        else
        {
            leftTime.gameObject.SetActive(true);
            // Only days, hours and minutes are shown; for example, 1 day 3:20:45 left is passed as
            // 1, 3 and 20, and the seconds are dropped.
            TimeSpan leftTimeSpan = endTime - MonoTimer.CurServerTime;
            NLocalizeElement element = NLocalizer.get_single().get_element(leftTime.ID);
            element.SetText(leftTime, leftTimeSpan.Days, leftTimeSpan.Hours, leftTimeSpan.Minutes);
        }

        // The reply replaces the stored rank data and redraws the labels and rows.
        if (serverTime > nextRefreshTime)
        {
            NetworkArgument arg = new NetworkArgument();
            arg.AddParam("uid", GameInfo.mUserID.ToString());
            // The error reply goes to ActiveTaskMgr.ErrorMessageCallBack; nextRefreshTime advances
            // whether or not a reply ever arrives.
            NetworkHandler.Instance.Request(13100, arg, RechargeRankCallBack, ActiveTaskMgr.ErrorMessageCallBack, true, true);
            nextRefreshTime = serverTime + TimeSpan.FromSeconds(refreshTime);
        }
    }

    void Refresh()
    {
        int amount = ActiveTaskMgr.Instance.rechargeRank.data.my.a;
        // The stored amount is displayed times ten; for example, a = 25 shows "250".
        curCount.text = (amount * 10).ToString();
        int rank = ActiveTaskMgr.Instance.rechargeRank.data.my.r;
        // -1 marks an unranked player; mapping it to MaxValue hides the numbered label, shows
        // curRank1 instead, and later sorts the player's own row last.
        rank = rank == -1 ? int.MaxValue : rank;
        description.text = ActiveTaskMgr.Instance.rechargeRank.data.m;
        if (rank == int.MaxValue)
        {
            curRank.gameObject.SetActive(false);
            curRank1.gameObject.SetActive(true);
        }
        else
        {
            curRank.gameObject.SetActive(true);
            curRank1.gameObject.SetActive(false);
            NLocalizeElement element = NLocalizer.get_single().get_element(curRank.ID);
            // Ranks are zero-based in the data and shown one-based, so r = 0 displays as 1.
            element.SetText(curRank, rank + 1);
        }

        List<RankData> allRanks = ActiveTaskMgr.Instance.rechargeRank.data.r;

        // The player's own row goes in first, then entries from allRanks are added, skipping the
        // index equal to the player's rank, until eight rows exist; each copy's r is set to its
        // index. Example: rank 2 with 10 entries gives self plus indexes 0, 1, 3, 4, 5, 6, 7, and
        // sorting puts self between 1 and 3.
        List<RankData> showRanks = new List<RankData>();
        RankData data = new RankData();
        data._id = GameInfo.mPlayerID.ToString();
        data.r = rank;
        data.n = GameInfo.mPlayerName;
        data.total = amount;
        data.isSelf = true;
        showRanks.Add(data);

        for (int i = 0; showRanks.Count < 8 && i < allRanks.Count; i++)
        {
            if (i != rank)
            {
                data = allRanks[i];
                data.r = i;
                showRanks.Add(data);
            }
        }
        // OrderBy is stable and places the player's row at its rank, or last when the rank is
        // MaxValue.
        showRanks = showRanks.OrderBy(x => x.r).ToList();

        rechargeRank.Length = showRanks.Count;
        for (int i = 0; i < showRanks.Count; i++)
        {
            rechargeRank.Elements[i].Show(showRanks[i]);
        }

        List<RechargeRewardData> rewards = NewStaticData.Instance.RechargeRewardList.GetElement(task._id).data;
        rechargeGift.Length = rewards.Count;
        for (int i = 0; i < rewards.Count; i++)
        {
            // Each gift row gets its index, the previous tier (null for the first row) and its own
            // tier from the reward list keyed by the task id.
            rechargeGift.Elements[i].Show(i, i > 0 ? rewards[i - 1] : null, rewards[i]);
        }
    }

    /// <summary>
    /// Looks up the static data type of the id: equipment opens DetailInfoControl, and item packs
    /// open ItemGroupInfoControl titled with the localized itemGroupMsgId text and filled with the
    /// pack's items and description.
    /// </summary>
    public void Detail(int index)
    {
        StaticDataType type = NewStaticData.Instance.GetType(index);
        if (type == StaticDataType.Item0 || type == StaticDataType.Item1)
        {

        }
        else if (type == StaticDataType.Equip0 || type == StaticDataType.Equip1)
        {
            CommonEquipData data = NewStaticData.Instance.EquipDataList.GetElement(index);
            UIHandler.Instance.ShowControl("DetailInfoControl", delegate(GameObject control)
            {
                DetailInfoController equipInfo = control.GetComponent<DetailInfoController>();
                equipInfo.SetInfo(data, ControlStyle.CS_DEFAULT);
            });
        }
        else if (GameInfo.isItemPack(type))
        {
            GiftData data = NewStaticData.Instance.GiftPackList.GetElement(index);
            UIHandler.Instance.ShowControl("ItemGroupInfoControl", obj =>
            {
                ItemGroupInfoController packInfo = obj.GetComponent<ItemGroupInfoController>();
                NLocalizeElement element = NLocalizer.get_single().get_element(itemGroupMsgId);
                packInfo.Init().SetItems(data.items);
                packInfo.Title = element.get_info();
                packInfo.Description = data.d;
            });
        }
    }

    /// <summary>
    /// Stores the reply cast to RechargeRankData, then redraws only if the component still exists,
    /// Show has run and static data is ready.
    /// </summary>
    void RechargeRankCallBack(uint msgId, object msg)
    {
        ActiveTaskMgr.Instance.rechargeRank = msg as RechargeRankData;
        if (this != null && inited && NewStaticData.Instance.HasFinished())
        {
            Refresh();
        }
    }
}
