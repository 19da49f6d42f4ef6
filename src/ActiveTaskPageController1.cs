using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameCore;
using NetworkFrame;

/// <summary>
/// Badge state of the events page, one bit per ActiveType value: newTaskState marks an event the
/// player has not opened yet, hasGiftState one with a reward to take now. The event panels clear
/// their "new" flag (PlayerPrefs "&lt;player id&gt;new active task state &lt;type&gt;" = 0) and
/// call InitiativeUpdate; the tabs of ActiveTaskPageController read both bit sets. The optional
/// badge (offset, titel) counts the events that have either mark.
/// </summary>
public class ActiveTaskPageController1 : MonoSingle<ActiveTaskPageController1>
{
    /// <summary>
    /// Room for every ActiveType value (the highest is 27).
    /// </summary>
    const int mc_type_count = 32;

    public GameObject offset;
    public UILabel titel;

    public BitArray newTaskState = new BitArray(mc_type_count);
    public BitArray hasGiftState = new BitArray(mc_type_count);

    bool m_marked = false;

    protected override void Awake()
    {
        base.Awake();
        ActiveTaskMgr.UpdataInfo += DataUpdated;
        if (offset != null)
        {
            offset.SetActive(false);
        }
    }

    void OnDestroy()
    {
        ActiveTaskMgr.UpdataInfo -= DataUpdated;
    }

    void Start()
    {
        // The event data is fetched once per session; ActiveTaskMgr then refreshes it on its own
        // timer.
        if (ActiveTaskMgr.Instance != null && !ActiveTaskMgr.Instance.dataCompleted)
        {
            ActiveTaskMgr.Instance.Init(null);
        }
        if (ActiveTaskMgr.Instance != null && ActiveTaskMgr.Instance.dataCompleted)
        {
            MarkNewTasks();
        }
        InitiativeUpdate();
    }

    static string StateKey(int type)
    {
        return GameInfo.mPlayerID.ToString() + "new active task state " + type;
    }

    static string IdKey(int type)
    {
        return GameInfo.mPlayerID.ToString() + "new active task id " + type;
    }

    /// <summary>
    /// After each completed refresh of the event list: an event whose id differs from the one last
    /// seen for its type counts as new again, and newTaskState is rebuilt from the stored flags.
    /// </summary>
    void DataUpdated()
    {
        MarkNewTasks();
        InitiativeUpdate();
    }

    void MarkNewTasks()
    {
        m_marked = true;
        newTaskState.SetAll(false);
        foreach (ActivityTask task in ActiveTaskMgr.Instance.activeList)
        {
            if (task.t < 0 || task.t >= mc_type_count)
            {
                continue;
            }
            if (PlayerPrefs.GetInt(IdKey(task.t), -1) != task._id)
            {
                PlayerPrefs.SetInt(IdKey(task.t), task._id);
                PlayerPrefs.SetInt(StateKey(task.t), 1);
            }
            newTaskState.Set(task.t, PlayerPrefs.GetInt(StateKey(task.t), 1) != 0);
        }
    }

    /// <summary>
    /// Drops the "new" marks that were cleared (in PlayerPrefs or directly in newTaskState),
    /// recounts the rewards waiting in every shown event and updates the badge.
    /// </summary>
    public void InitiativeUpdate()
    {
        hasGiftState.SetAll(false);
        ActiveTaskMgr mgr = ActiveTaskMgr.Instance;
        int num = 0;
        if (mgr != null && mgr.dataCompleted)
        {
            BitArray shown = new BitArray(mc_type_count);
            foreach (ActivityTask task in mgr.activeList)
            {
                if (task.t < 0 || task.t >= mc_type_count)
                {
                    continue;
                }
                shown.Set(task.t, true);
                hasGiftState.Set(task.t, HasGift(mgr, (ActiveType)task.t));
            }
            for (int i = 0; i < mc_type_count; i++)
            {
                if (newTaskState.Get(i) && (!shown.Get(i) || PlayerPrefs.GetInt(StateKey(i), 1) == 0))
                {
                    newTaskState.Set(i, false);
                }
                else if (m_marked && shown.Get(i) && !newTaskState.Get(i) && PlayerPrefs.GetInt(StateKey(i), 1) != 0)
                {
                    // Cleared directly in newTaskState (the news panel does so): keep it cleared
                    // when the list is next rebuilt from PlayerPrefs.
                    PlayerPrefs.SetInt(StateKey(i), 0);
                }
                if (newTaskState.Get(i) || hasGiftState.Get(i))
                {
                    num++;
                }
            }
        }

        if (titel != null)
        {
            titel.text = num.ToString();
        }
        if (offset != null)
        {
            offset.SetActive(num > 0);
        }
    }

    /// <summary>
    /// Whether the event's panel has something to claim now, by the same rules the panels use to
    /// enable their claim buttons.
    /// </summary>
    bool HasGift(ActiveTaskMgr mgr, ActiveType type)
    {
        switch (type)
        {
            case ActiveType.Type1:
                return HasDrink(mgr.drinkCartList);
            case ActiveType.Type2:
                if (mgr.getLevelGift != null && mgr.getLevelGift.data != null)
                {
                    // Claimed gifts are removed from the list, so any gift at or below the
                    // player's level is still to take.
                    foreach (LevelGift gift in mgr.getLevelGift.data)
                    {
                        if (gift.lv <= GameInfo.Bank.lv)
                        {
                            return true;
                        }
                    }
                }
                return false;
            case ActiveType.Type11:
                if (mgr.chargeGiftList != null && mgr.chargeGiftList.reward != null && mgr.chargeGiftList.my != null)
                {
                    foreach (ChargeGiftData1 data in mgr.chargeGiftList.reward)
                    {
                        if (data.c <= mgr.chargeGiftList.my.a && (mgr.chargeGiftList.my.l == null || !mgr.chargeGiftList.my.l.Contains(data.c)))
                        {
                            return true;
                        }
                    }
                }
                return false;
            case ActiveType.Type13:
                // data[2] > 0: the first recharge is made; data[3] == 1: its gift is taken.
                return mgr.vipItem != null && mgr.vipItem.data != null && mgr.vipItem.data.Count >= 3
                    && mgr.vipItem.data[2] > 0 && (mgr.vipItem.data.Count < 4 || mgr.vipItem.data[3] != 1);
            case ActiveType.Type14:
                return HasMonthCardReward(mgr.getMonthCardList);
            case ActiveType.Type19:
                return mgr.masterTeachRoot != null && mgr.masterTeachRoot.data != null && mgr.masterTeachRoot.data.left > 0;
        }
        return false;
    }

    /// <summary>
    /// A drink cart is open now (no hours: all day; else today between its two hours) and was not
    /// taken today.
    /// </summary>
    bool HasDrink(DrinkCartList list)
    {
        if (list == null || list.data == null)
        {
            return false;
        }
        foreach (DrinkCart cart in list.data)
        {
            DateTime beginTime, endTime;
            if (cart.time == null || cart.time.Count == 0)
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
                continue;
            }
            if (beginTime <= MonoTimer.CurServerTime && MonoTimer.CurServerTime <= endTime)
            {
                bool drinked = list.my != null && list.my.e != null
                    && MonoTimer.IsTodayByDay(list.my.d) && list.my.e.Contains(cart._id);
                if (!drinked)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// The month card of the first monthly-buy event is running and today's reward is not taken.
    /// </summary>
    bool HasMonthCardReward(GetMonthCardList list)
    {
        if (list == null || list.data == null)
        {
            return false;
        }
        EventMonthlyBuyList evts = NewStaticData.Instance.EventMonthBuy;
        if (evts == null || evts.data == null || evts.data.Count == 0)
        {
            return false;
        }
        foreach (GetMonthCardData card in list.data)
        {
            if (card.i == evts.data[0]._id)
            {
                return MonoTimer.GetDiffDayByDay(card.d) >= 0 && !MonoTimer.IsTodayByDay(card.l);
            }
        }
        return false;
    }
}
