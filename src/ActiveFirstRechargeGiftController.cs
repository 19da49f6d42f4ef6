/*
 * Drives the first-recharge gift panel. Show stores the activity task and its end time; once
 * static data is loaded, Refresh reads the server flags in ActiveTaskMgr's vipItem.data to choose
 * between the recharge and claim buttons, and fills the item slots from the configured
 * first-charge gift pack. TimeUpdate, subscribed in Awake, writes the days, hours and minutes left
 * and reloads the activity data after the end. OnAccept sends the claim request; its callback adds
 * the rewards, shows them, sets the claimed flag and rebuilds the task pages.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UIManager;

using NetworkFrame;
using GameCore;
using meltania;

public class ActiveFirstRechargeGiftController : MonoBehaviour
{
    public GameObject offset;
    public UILabel taskName;
    public UILabel leftTime;
    public ItemGroupInfoItem[] items;
    public UIButton accept;
    public UIButton recharge;

    private Vector3 gridOrigionPos;
    private ActivityTask task;
    private DateTime endTime;
    private bool inited;

    void Awake()
    {
        bool awake = true;
        // Besides the Unity null checks, at least one item slot is required.
        awake &= offset && taskName && leftTime && (items.Length > 0) && accept && recharge;
        if (awake)
        {
            accept.gameObject.SetActive(false);
            offset.gameObject.SetActive(false);
            taskName.gameObject.SetActive(false);
            MonoTimer.TimeUpdate += this.TimeUpdate;
        }
        else
        {
            GameObject.DestroyObject(this.gameObject);
            throw new System.Exception("the ActiveFirstRechargeGiftController are not completed");
        }
    }

    void OnDestroy()
    {
        MonoTimer.TimeUpdate -= this.TimeUpdate;
    }

    private void Show(NetworkFrame.ActivityTask t)
    {
        // Index 13 is this activity's entry in newTaskState; clearing it removes the new marker.
        if (MonoSingle<ActiveTaskPageController1>.Instance.newTaskState.Get(13))
        {
            PlayerPrefs.SetInt(GameInfo.mPlayerID + "new active task state 13", 0);
            MonoSingle<ActiveTaskPageController1>.Instance.InitiativeUpdate();
            SinglePage<ActiveTaskPageController>.Instance.Refresh();
        }
        inited = true;
        task = t;
        // An end of 0 means the task never expires.
        endTime = task.end == 0 ? DateTime.MaxValue : MonoTimer.ServerTimeToClientTimeBySecond( task.end);
        taskName.text = task.n;
        taskName.gameObject.SetActive(true);
        if (!offset.activeSelf)
        {
            offset.SetActive(true);
        }
        // Refresh reads the gift pack and system config, so it runs only after static data has
        // finished loading.
        if (NewStaticData.Instance.HasFinished())
        {
            Refresh();
        }
    }

    private void Hide()
	{
        if(offset.activeSelf)
		{
            offset.SetActive(false);
		}
    }
    
	private void TimeUpdate(DateTime serverTime)
	{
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
        else
        {
            // Shows the remaining days, hours and minutes through the label's localized format.
            TimeSpan removeTime = endTime - MonoTimer.CurServerTime;
            NLocalizeElement temp = NLocalizer.get_single().get_element(leftTime.ID);
            temp.SetText(leftTime, removeTime.Days, removeTime.Hours, removeTime.Minutes);
        }
    }
    
	private void Refresh()
	{
        ClientEventSys.get_single().send_event( ClientEventType.ENTER_FIRST_PAY_TASK );

        // Neither branch runs once the gift has been claimed; temp then stays empty, so every slot
        // is hidden and the buttons keep their previous state.
        List<ShowElement> temp = new List<ShowElement>();
        if (ActiveTaskMgr.Instance.vipItem.data.Count < 3 || ActiveTaskMgr.Instance.vipItem.data[2] <= 0)//和服务器约定第三项表示是否首冲
        {
            accept.gameObject.SetActive(false);
            recharge.gameObject.SetActive(true);
            GiftData gift = NewStaticData.Instance.GiftPackList.GetElement(NewStaticData.Instance.SystemConfig.data.first_charge_giftpack);
            // Only gift entries with a positive amount are listed; a missing or empty icon list
            // gives icon 0.
            foreach(ItemSet i in gift.items)
            {
                if (i.a > 0)
                {
                    temp.Add(new ShowElement(i.icon != null && i.icon.Count > 0 ? i.icon[0] : 0, i.n, i.a, i.q));
                }
            }
        }
        else if(ActiveTaskMgr.Instance.vipItem.data.Count < 4 || ActiveTaskMgr.Instance.vipItem.data[3] != 1)//和服务器约定第四项表示是否完成首冲
        {
            accept.gameObject.SetActive(true);
            recharge.gameObject.SetActive(false);
            GiftData gift = NewStaticData.Instance.GiftPackList.GetElement(NewStaticData.Instance.SystemConfig.data.first_charge_giftpack);
            foreach (ItemSet i in gift.items)
            {
                if (i.a > 0)
                {
                    temp.Add(new ShowElement(i.icon != null && i.icon.Count > 0 ? i.icon[0] : 0, i.n, i.a, i.q));
                }
            }
        }
        // Walks the larger of the two counts: 5 elements in 3 slots fill all 3 and drop 2, while 2
        // elements in 4 slots show 2 and hide 2.
        for (int i = 0, max = Mathf.Max(temp.Count, items.Length); i < max; ++i)
        {
            if (i < temp.Count && i < items.Length)
            {
                items[i].gameObject.SetActive(true);
                items[i].Show(temp[i], true, true, false);
            }
            else if( i >= temp.Count )
            {
                items[i].gameObject.SetActive(false);
            }
        }
        // Draws the countdown at once instead of waiting for the next tick.
        TimeUpdate(MonoTimer.CurServerTime);
	}

    /// <summary>
    /// Called by the accept button; the server replies through ClaimFirstChargeGiftCallBack.
    /// </summary>
    public void OnAccept()
    {
        NetworkArgument arg = new NetworkArgument();
        arg.AddParam("uid", GameInfo.mUserID.ToString());
        NetworkHandler.Instance.Request(13701u, arg, ClaimFirstChargeGiftCallBack, ActiveTaskMgr.ErrorMessageCallBack);
    }

    public void OnCharge()
    {
        UIManager.UIHandler.Instance.ShowPage("RechargeViewPage");
    }

    private void ClaimFirstChargeGiftCallBack(uint msgId, object msg)
    {
        BuyShopItem data = msg as BuyShopItem;

        Dictionary<string, object> params1 = new Dictionary<string, object>();
        params1.Add("type", "firstRecharge");
        Single<TalkingDataMgr>.Instance.EventOnEvent("GetGiftPack", params1);

        // The added-bank list is read before AddItems applies the rewards.
        List<AttElement> atts = GameInfo.GetAddedBankInfo(data.i1);
        GameInfo.AddItems(data.i1, data.i2, data.cards);
        UIHandler.Instance.ShowControl("ItemGroupInfoControl", (obj) =>
        {
            ItemGroupInfoController itemCtl = obj.GetComponent<ItemGroupInfoController>();
            itemCtl.Init().SetItems(atts, data.i2, data.cards);
        });
        // Marks the gift as claimed so the next Refresh takes neither branch; with exactly three
        // entries, the appended 1 lands at index 3.
        if (ActiveTaskMgr.Instance.vipItem.data.Count < 4)
        {
            ActiveTaskMgr.Instance.vipItem.data.Add(1);
        }
        else
        {
            ActiveTaskMgr.Instance.vipItem.data[3] = 1;
        }
        // Same deferral as in TimeUpdate: dynamic data is reloaded only after the WaitFlower lock
        // clears.
        if (WaitFlower.get_single().is_locked())
        {
            WaitFlower.get_single().WaitLockFinished(() =>
            {
                ActiveTaskMgr.Instance.RefreshData(ActiveTaskMgr.RefreshType.DynamicData);
                MonoSingle<ActiveTaskPageController1>.Instance.InitiativeUpdate();
                SinglePage<ActiveTaskPageController>.Instance.Refresh(true);
            });
        }
        else
        {
            ActiveTaskMgr.Instance.RefreshData(ActiveTaskMgr.RefreshType.DynamicData);
            MonoSingle<ActiveTaskPageController1>.Instance.InitiativeUpdate();
            SinglePage<ActiveTaskPageController>.Instance.Refresh(true);
        }

        GameInfo.FirstPayed = true;
    }
}
