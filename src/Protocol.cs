/*
 * Drives the activity-event screens: a rank row, a recharge view shell, a sponsor purchase panel,
 * tab buttons that load a per-type prefab, an announcement panel and a recharge-gift panel with
 * claimable tiers. Most panels check their Inspector references in Awake and, if any is missing,
 * destroy their object and throw. Shared data lives in ActiveTaskMgr.Instance, which holds the
 * sponsor data and the charge-gift list. The tab badges read newTaskState and hasGiftState from
 * ActiveTaskPageController1. When a panel is shown it clears its own new-task PlayerPrefs key and
 * asks the page to redraw. The timed panels subscribe to MonoTimer.TimeUpdate in Awake and
 * unsubscribe in OnDestroy, and they reload activity data once the task's end time passes.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using GameCore;
using System.Globalization;

public class ActiveRechargeRankItem : MonoBehaviour, ICompleted
{
	public UILabel rank;
	public UILabel rank1;
	public UILabel nName;
	public UILabel number;
	public UISprite light1;
	public UISprite light2;
	
	/// <summary>
	/// Each reference goes through Unity's object-to-bool conversion, so a null or destroyed
	/// reference makes the row report incomplete.
	/// </summary>
	public bool Completed
	{ get{ return (rank && rank1 && nName && number && light1 && light2);} }
	
	public void Show(NetworkFrame.RankData data)
	{
		// int.MaxValue marks an entry with no rank, so the alternate rank1 label is shown instead
		// of a number. Other ranks are zero-based and displayed one higher, so r = 0 shows "1".
		if(data.r == int.MaxValue)
		{
			rank.gameObject.SetActive(false);
			rank1.gameObject.SetActive(true);
		}
		else
		{
			rank.gameObject.SetActive(true);
			rank1.gameObject.SetActive(false);
			rank.text = (data.r + 1).ToString();
		}
		// light1 marks the top three (r 0 to 2). For the player's own row the branch below turns
		// it off again in favour of light2.
		nName.text = data.n.ToString();	light1.gameObject.SetActive(data.r >= 0 && data.r <= 2);
		if(data.isSelf == true)
		{
			// Only the player's own total is revealed, multiplied by 10, so a total of 7 shows
			// "70".
			number.text = (data.total*10).ToString();
			light1.gameObject.SetActive(false);
			light2.gameObject.SetActive(true);
		}
		else
		{
            // Other players' totals are masked as question marks, one more than the total and
            // capped at 20. A total of 5 gives 6 marks, 0 gives an empty string and 25 gives 20.
            int num = Mathf.Min(20, data.total > 0 ? data.total + 1 : 0);
            number.text = new string('?', num);
			light2.gameObject.SetActive(false);
		}
	}
}

public class RechargeList
{
	public DateTime	beginDay;
	public DateTime	lastDay;
	public DateTime	endTime;
	public int		curNumber;
	public List<RechargeData>			data = new List<RechargeData>();
}

public class RechargeData
{
	public int number;
	public int percent;
}

public class ActiveRechargeViewController : MonoBehaviour
{
	public GameObject		offset;
	public UISlider			progress;
	public UILabel			curNumber;
	public UILabel			nextDescription;
	public UILabel			time;
	public UILabel			leftTime;
	public UILabel[]		descriptionGroup;

	public int				descriptionId;


	private void Awake()
	{
		// The view starts disabled with its offset root hidden; an incomplete setup destroys the
		// object and throws instead.
		bool completed = offset && progress && curNumber && nextDescription && time && leftTime && descriptionGroup.Length>0;
		if(completed == true)
		{
			this.enabled = false;
			offset.SetActive(false);
		}
		else
		{
			GameObject.Destroy(this.gameObject);
			throw new Exception("the script : " + typeof(ActiveRechargeViewController).Name + "not completed");		
		}
	}
}

public class ActiveSponsorController : MonoBehaviour
{
	public GameObject			offset;
	public UILabel				taskName;
	
	public UILabel				leftCount;
	public UILabel				buyNumber;
	public CostMoneyBtnController	costMoney;
	
	/// <summary>
	/// The task is set by Show. TimeUpdate does nothing until inited is true, so ticks that arrive
	/// before the first Show are ignored.
	/// </summary>
	NetworkFrame.ActivityTask	task;
	DateTime					endTime;
	bool						inited = false;
	
	void Awake()
	{
		bool completed = true;
		completed &= offset && taskName && buyNumber && leftCount && costMoney;
		if(completed == true)
		{
			// Subscribing here and unsubscribing in OnDestroy keeps the static timer event from
			// calling into a destroyed panel.
			MonoTimer.TimeUpdate += TimeUpdate;
			offset.gameObject.SetActive(false);
			taskName.gameObject.SetActive(false);
		}
		else
		{
			UnityEngine.Object.DestroyObject(gameObject);
			throw new Exception("the ActiveSponsorController are not completed");
		}
	}

	void OnDestroy()
	{
		MonoTimer.TimeUpdate -= TimeUpdate;
	}

	void Show(NetworkFrame.ActivityTask t)
	{
		// Key 12 is this panel's new-task flag. Writing 0 to the player-scoped PlayerPrefs key and
		// calling InitiativeUpdate plus Refresh(false) clears the badge on its tab.
		if(MonoSingle<ActiveTaskPageController1>.Instance.newTaskState.Get(12))
		{
			PlayerPrefs.SetInt(GameInfo.mPlayerID.ToString()+"new active task state 12", 0);
			MonoSingle<ActiveTaskPageController1>.Instance.InitiativeUpdate();
			SinglePage<ActiveTaskPageController>.Instance.Refresh(false);
		}
	
		inited 				= true;
		task				= t;
		// An end of 0 means no deadline, and DateTime.MaxValue keeps the expiry check in
		// TimeUpdate from ever firing.
		endTime				= (task.end == 0) ? DateTime.MaxValue : MonoTimer.ServerTimeToClientTimeBySecond(task.end);
		taskName.text		= task.n;
		taskName.gameObject.SetActive(true);
		
		if(offset.activeSelf == false)
		{
			offset.SetActive(true);
		}
		Refresh();
	}
	
	void Hide()
	{
		if(offset.activeSelf == true)
		{
			offset.SetActive(false);
		}		
	}
	
	void TimeUpdate(DateTime serverTime)
	{
		// Unity overloads == so that a destroyed component compares equal to null. This guard
		// covers a timer tick that arrives after destruction.
		if(this == null)
		{
			return;
		}
		if(this.gameObject == null)
		{
			return;
		}
		if(this.gameObject.activeInHierarchy==false)
		{
			return;
		}
		
		if(inited == false)
		{
			return;
		}
		
		// Once server time passes the task end, static data is reloaded and the activity page
		// rebuilt. If WaitFlower is locked, the same work waits until the lock is released.
		if(serverTime > endTime)
		{
			if(WaitFlower.get_single().is_locked() == true)
			{
				WaitFlower.get_single().WaitLockFinished(() => {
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

	void Refresh()
	{
		// Starts from the first team-exp tier and walks upward, keeping the last tier whose
		// limit[0] the bank's ex reaches. The break assumes the list is in ascending order of
		// limit.
		NetworkFrame.CommonTeamExpData teamExp = GameCore.MyExtensions.GetElement<NetworkFrame.CommonTeamExpData>(NewStaticData.Instance.TeamExpList, 0);
		foreach(NetworkFrame.CommonTeamExpData item in NewStaticData.Instance.TeamExpList)
		{
			if(GameInfo.Bank.ex >= item.limit[0])
			{
				teamExp = item;
			}
			else
			{
				break;
			}
		}
		// Only sets and items with r equal to 100 are considered, and the item id is matched
		// against 30003. The label shows set amount times item amount, so a set with a = 2 and an
		// item with a = 50 shows "100".
		foreach(NetworkFrame.ItemSet set in teamExp.sponser)
		{
			if(set.r == 100)
			{
				foreach(NetworkFrame.ItemChance itemEle in set.i)
				{
					if(itemEle.r == 100 && itemEle.i == 30003)
					{
						buyNumber.text = (set.a*itemEle.a).ToString();
					}
				}
			}
		}
		// data[1] minus data[0] is the number of purchases left. With data[1] = 5 and data[0] = 3
		// the label reads "2". data[2] is passed on as the price.
		leftCount.text = (ActiveTaskMgr.Instance.getSponserData.data[1]-ActiveTaskMgr.Instance.getSponserData.data[0]).ToString();
		costMoney.SetMoney(ActiveTaskMgr.Instance.getSponserData.data[2]);
	}
	
	public void OnBuy()
	{
		// The buy request is sent only while purchases remain. At zero, a localized cancel-style
		// dialog is shown and nothing goes to the server.
		if(ActiveTaskMgr.Instance.getSponserData.data[1]-ActiveTaskMgr.Instance.getSponserData.data[0] > 0)
		{
			NetworkFrame.NetworkArgument argument = new NetworkFrame.NetworkArgument();
			argument.AddParam("uid", GameInfo.mUserID.ToString());
			NetworkFrame.NetworkHandler.Instance.Request((uint)MsgID.BUY_SPONSER_REQ, argument, BuySponsorCallBack, ActiveTaskMgr.ErrorMessageCallBack);
		}
		else
		{
			UIManager.UIHandler.Instance.ShowDialog (UIManager.DialogStyle.DS_RechargeCancel,null, NLocalizer.get_single().get_info(53122));
			return;
		}
	}
	
	void BuySponsorCallBack(uint msgId, object msg)
	{
		NetworkFrame.BuySponserData data = msg as NetworkFrame.BuySponserData;
		
		// The gained attributes are collected before AddItems applies the same items to the
		// player, so the popup lists what was added.
		List<NetworkFrame.AttElement> atts = GameInfo.GetAddedBankInfo(data.i1);
		GameInfo.AddItems(data.i1, null, null);
		
        UIManager.UIHandler.Instance.ShowControl("ItemGroupInfoControl", (obj) => {
            ItemGroupInfoController controller = obj.GetComponent<ItemGroupInfoController>();
            controller.Init().SetItems(atts, null, null, null, null);
            controller.Title = NLocalizer.get_single().get_info(9000034);
        });
		
		NetworkFrame.NetworkArgument argument = new NetworkFrame.NetworkArgument();
		argument.AddParam("uid", GameInfo.mUserID.ToString());
		// After a purchase the sponsor data is requested again. Its callback replaces
		// getSponserData and calls Refresh, which updates the remaining count and the price.
		NetworkFrame.NetworkHandler.Instance.Request((uint)MsgID.GET_SPONSER_GIFT_GROUP_REQ, argument, GetSponserGiftCallBack, ActiveTaskMgr.ErrorMessageCallBack, true, true);
	}

	void GetSponserGiftCallBack(uint msgId, object msg)
	{
		ActiveTaskMgr.Instance.getSponserData = msg as NetworkFrame.GetSponserData;
		Refresh();
	}
}

public class ActiveTagController : MonoBehaviour, ICompleted
{
	public bool Completed { get { return true; } }

	ActiveTagController1 controller;
	/// <summary>
	/// -1 matches no real task type, so the first Init always loads a prefab.
	/// </summary>
	int taskType = -1;

	public void Init(GameObject target, string typeName, int taskType, string activeName, int index, bool showMask)
	{
		// The tab prefab is reloaded only when the task type changes. For the same type the
		// existing instance just refreshes its badges.
		if(this.taskType != taskType)
		{
			if(controller != null)
			{
				Destroy(controller.gameObject);	
			}
			
			this.taskType = taskType;
			// Loading is asynchronous and controller is assigned only inside the callback. Until
			// the callback runs, IsSelected and UpdateState skip the work because of their null
			// checks.
			ResourceLoad.ResourceHandler.Instance.LoadRes("Prefabs/CustomItem/" + typeName, (res) => {
				GameObject obj		= UnityEngine.Object.Instantiate(res) as GameObject;
				// The instance is parented under this object and its local transform is reset so
				// it sits exactly at the tab's slot.
				obj.transform.parent= this.gameObject.transform;
				obj.transform.localPosition = Vector3.zero;
				obj.transform.localRotation = Quaternion.identity;
				obj.transform.localScale	= Vector3.one;
				obj.name			= typeName;
				controller 			= obj.GetComponent<ActiveTagController1>();
				controller.Show(target, taskType, activeName, index, showMask);
			});
		}
		else
		{
			UpdateState();
		}
	}
	
	public void IsSelected(bool showMask)
	{
		if(controller != null)
		{
			controller.SetState(showMask);
		}
	}

	public void UpdateState()
	{
		if(controller != null)
		{
			controller.Refresh(taskType);
		}
	}

	public int getType()
	{
		return taskType;
	}
}

public class ActiveTagController1 : MonoBehaviour 
{
	public UILabel			taskName;
	public UISprite			hasGift;
	public UISprite			newTask;
	public UISprite			mask;
	public UIButtonKeyMessage		keyMessage;
	public ButtonRightFilter filter;
	
	public void Show(GameObject target, int taskType, string activeName, int index, bool showMask)
	{
		if(!string.IsNullOrEmpty(activeName))
		{
			taskName.text		= activeName;
		}
		else
		{
			taskName.text = string.Empty;
		}
		mask.gameObject.SetActive(showMask);
		// The button sends index as its key to target, which tells the receiver which tab was
		// pressed.
		keyMessage.target	= target;
		keyMessage.key		= index;
		// Jump data is looked up under 101100 plus the task type, so type 12 uses key 101112. Its
		// access string is parsed with int.Parse, which throws if the string is not numeric.
		if(filter != null && GameCore.NewStaticData.Instance.HowToJumpToList.ContainsKey(101100 + taskType))
		{
			NetworkFrame.HowToJumpToData data = MyExtensions.GetElement(GameCore.NewStaticData.Instance.HowToJumpToList, 101100 + taskType);
			filter.Refresh(int.Parse(data.access));
		}
		Refresh(taskType);
	}
	
	public void SetState(bool showMask)
	{
		mask.gameObject.SetActive(showMask);
	}

	/// <summary>
	/// The new-task badge takes priority over the gift badge. When no ActiveTaskPageController1
	/// instance exists, both badges are hidden.
	/// </summary>
	public void Refresh(int taskType)
	{
		if(MonoSingle<ActiveTaskPageController1>.Instance != null)
		{
			if(MonoSingle<ActiveTaskPageController1>.Instance.newTaskState.Get(taskType) == true)
			{
				newTask.gameObject.SetActive(true);
				hasGift.gameObject.SetActive(false);
			}
			else if(MonoSingle<ActiveTaskPageController1>.Instance.hasGiftState.Get(taskType) == true)
			{
				newTask.gameObject.SetActive(false);
				hasGift.gameObject.SetActive(true);
			}
			else
			{
				newTask.gameObject.SetActive(false);
				hasGift.gameObject.SetActive(false);
			}
		}
		else
		{
			newTask.gameObject.SetActive(false);
			hasGift.gameObject.SetActive(false);
		}
	}
}

public class ActiveTaskAnnouncementViewController : MonoBehaviour
{
	public GameObject offset;
	public AnnouncementItemController1[] announcList;
	
	NetworkFrame.AnnouncementDataList data;
	
	void Awake()
	{
		// The array must be non-empty, and each slot must pass Unity's bool check for the panel to
		// count as complete.
		bool completed = offset && announcList.Length > 0;
		foreach(AnnouncementItemController1 announcItem in announcList)
		{
			completed &= (bool)announcItem;
		}
		if(!completed)
		{
			UnityEngine.Object.DestroyObject(gameObject);
			throw new Exception("the ActiveTaskAnnouncementViewController are not completed");
		}
	}
	
	void Show(NetworkFrame.ActivityTask t)
	{
	
		// Key 0 is the announcement tab's new-task flag; it is cleared the same way as the other
		// panels' flags.
		if(MonoSingle<ActiveTaskPageController1>.Instance.newTaskState.Get(0))
		{
			PlayerPrefs.SetInt(GameInfo.mPlayerID.ToString()+"new active task state 0", 0);
			MonoSingle<ActiveTaskPageController1>.Instance.InitiativeUpdate();
			SinglePage<ActiveTaskPageController>.Instance.Refresh(false);
		}
		if(offset.activeSelf == false)
		{
			offset.SetActive(true);
		}
		Refresh();
	}
	
	void Hide()
	{
		if(offset.activeSelf == true)
		{
			offset.SetActive(false);
		}
	}
	
	/// <summary>
	/// All rows are hidden on enable. GetAnnoucementCallBack re-enables only as many rows as the
	/// server returns.
	/// </summary>
	void OnEnable()
	{
		foreach(AnnouncementItemController1 item in announcList)
		{
			item.gameObject.SetActive(false);
		}
	}
	
	void Refresh()
	{
		NetworkFrame.NetworkArgument argument = new NetworkFrame.NetworkArgument();
		argument.AddParam("uid", GameInfo.mUserID.ToString());
		// Requests the list with thetype and ind both set to 0.
		argument.AddParam("thetype", 0.ToString());
		argument.AddParam("ind", 0.ToString());
		NetworkFrame.NetworkHandler.Instance.Request((uint)MsgID.GET_ANNOUNCEMENT_LIST_REQ, argument, GetAnnoucementCallBack, ErrorMessageCallBack);
	}

	void JumpTo(int index)
	{
		// The index argument is not used. Every jump opens the main page and then the broadcast
		// and announcement controls.
		UIManager.UIHandler.Instance.ShowPage("MainPage");
		UIManager.UIHandler.Instance.ShowControl("BroadCastControl");
		UIManager.UIHandler.Instance.ShowControl("AnnouncementControl");
	}
	
	public void GetAnnoucementCallBack(uint msgId, object msg)
	{
		data		= msg as NetworkFrame.AnnouncementDataList;
		// At most four announcements are shown, each in the matching slot. Any further entries in
		// the response are not displayed.
		if(data.data.Count > 0)
		{
			announcList[0].gameObject.SetActive(true);
			announcList[0].Show(data.data[0]);
		}
		if(data.data.Count > 1)
		{
			announcList[1].gameObject.SetActive(true);
			announcList[1].Show(data.data[1]);
		}
		if(data.data.Count > 2)
		{
			announcList[2].gameObject.SetActive(true);
			announcList[2].Show(data.data[2]);
		}
		if(data.data.Count > 3)
		{
			announcList[3].gameObject.SetActive(true);
			announcList[3].Show(data.data[3]);
		}

		// While GameInfo.init is false the main page is told that announcements are finished.
		// ErrorMessageCallBack makes the same call, so the notification is sent on success and on
		// failure.
		if(GameInfo.init == false)
		{
			UIManager.UIHandler.Instance.GetPage("MainPage").GetComponent<MainPageController>().AnnouncementFinish();
		}
	}

	void ErrorMessageCallBack(uint msgId, object msg)
	{
		if(GameInfo.init == false)
		{
			UIManager.UIHandler.Instance.GetPage("MainPage").GetComponent<MainPageController>().AnnouncementFinish();
		}
		ActiveTaskMgr.ErrorMessageCallBack(msgId, msg);
	}
}

public class ActiveTaskCurseViewController : MonoBehaviour
{

	public UILabel leftTime;
	public UILabel talentCount;
	
	void OnSelect(int key)
	{

	}
	
	void OnNormal()
	{

	}
	
	void OnAdvance()
	{

	}
}
public class ActiveRechargeGiftController : MonoBehaviour
{
    public GameObject offset;
    public UILabel taskName;
    public UILabel leftTime;
    public UILabel curCount;
    public List<ActiveRechargeGiftItem> items;
	
	public int itemGroupMsgId;

    NetworkFrame.ActivityTask task;
    /// <summary>
    /// startTime and endTime are used only to build the date range shown in leftTime and to detect
    /// when the task has expired.
    /// </summary>
    DateTime endTime, startTime;
    int curGiftIndex;
    bool inited = false;

    void Awake()
    {
        bool completed = true;
        // Only these four references are checked; the items list is not part of the completeness
        // test.
        completed &= offset && taskName && leftTime && curCount;
        if (completed == true)
        {
            MonoTimer.TimeUpdate += TimeUpdate;
            offset.gameObject.SetActive(false);
            taskName.gameObject.SetActive(false);
        }
        else
        {
            GameObject.DestroyObject(gameObject);
            throw new Exception("the ActiveRechargeGiftController are not completed");
        }
    }
	
	void OnDestroy()
	{
        MonoTimer.TimeUpdate -= TimeUpdate;
	}

    void Show(NetworkFrame.ActivityTask t)
    {
		// Key 11 is this panel's new-task flag; it is cleared on show like the sponsor panel's key
		// 12.
		if(MonoSingle<ActiveTaskPageController1>.Instance.newTaskState.Get(11))
		{
			PlayerPrefs.SetInt(GameInfo.mPlayerID.ToString()+"new active task state 11", 0);
			MonoSingle<ActiveTaskPageController1>.Instance.InitiativeUpdate();
			SinglePage<ActiveTaskPageController>.Instance.Refresh(false);
		}
	
        inited = true;
        task = t;
        // A zero start or end falls back to DateTime.MinValue or DateTime.MaxValue, so a missing
        // end never triggers the expiry reload.
        endTime = (task.end == 0) ? DateTime.MaxValue : MonoTimer.ServerTimeToClientTimeBySecond(task.end);
        startTime = (task.start == 0) ? DateTime.MinValue : MonoTimer.ServerTimeToClientTimeBySecond(task.start);
        taskName.text = task.n;
        taskName.gameObject.SetActive(false);
        if (offset.activeSelf == false)
        {
            offset.SetActive(true);
        }

        // The tier list is drawn only once static data has finished loading, because Refresh and
        // the items read gift-pack and icon tables.
        if (NewStaticData.Instance.HasFinished())
        {
            Refresh();
        }
    }
	
	void Hide()
	{
        if (offset.activeSelf == true)
        {
            offset.SetActive(false);
        }
	}
	
	void TimeUpdate(DateTime serverTime)
	{
        if (this == null)
        {
            return;
        }
        if (this.gameObject == null)
        {
            return;
        }
        if (this.gameObject.activeInHierarchy == false)
        {
            return;
        }
        if(!inited)
        {
            return;
        }

        if (serverTime > endTime)
        {
            if (WaitFlower.get_single().is_locked() == true)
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
            // The "m" format gives the month-day pattern in en-US, for example "March 5". The
            // start and end strings fill the localized message 9030125 on every tick before
            // expiry.
            string beginDay = startTime.ToString("m", CultureInfo.CreateSpecificCulture("en-US"));
            string lastDay = endTime.ToString("m", CultureInfo.CreateSpecificCulture("en-US"));
            leftTime.text = NLocalizer.get_single().get_format_info(9030125, beginDay, lastDay);
            leftTime.gameObject.SetActive(true);
        }
    }

    void Refresh()
    {
		// my.a is the player's accumulated amount, with 0 when there is no record yet. It is
		// displayed times ten, so 30 shows "300".
		int curValue = ActiveTaskMgr.Instance.chargeGiftList.my == null ? 0 : ActiveTaskMgr.Instance.chargeGiftList.my.a;
        curCount.text = (curValue * 10).ToString();

        int index = 0;
        List<NetworkFrame.ChargeGiftData1> itemsList = ActiveTaskMgr.Instance.chargeGiftList.reward;
        List<NetworkFrame.ChargeGiftData1> detailGiftList = new List<NetworkFrame.ChargeGiftData1>();
        foreach (NetworkFrame.ChargeGiftData1 item in itemsList)
        {
            detailGiftList.Add(item);
        }
        // An empty record and an empty claimed list are created here so that Detail, Reward and
        // ActiveRechargeGiftItem.Show can call my.l.Contains without a null check.
        if (ActiveTaskMgr.Instance.chargeGiftList.my == null)
        {
            ActiveTaskMgr.Instance.chargeGiftList.my = new NetworkFrame.ClaimGiftRecord();
        }
        if (ActiveTaskMgr.Instance.chargeGiftList.my.l == null)
        {
            ActiveTaskMgr.Instance.chargeGiftList.my.l = new List<int>();
        }

        if((ActiveTaskMgr.Instance.chargeGiftList.my != null) && (ActiveTaskMgr.Instance.chargeGiftList.my.l != null))
        {
            // Rewards fill the item slots in order, up to the number of slots. With 5 rewards and
            // 8 slots, 5 are shown and the loop below hides the other 3.
            for (int i = 0; i < detailGiftList.Count; i++)
            {
                if (i < items.Count)
                {
					    items[i].gameObject.SetActive(true);
					    items[i].Show(detailGiftList[i], curValue);
					    index += 1;
                }
		    }
        }
        for (int i = index; i < items.Count; i++)
        {
			items[i].gameObject.SetActive(false);
		}
    }

    public void OnCharge()
    {
	    UIManager.UIHandler.Instance.ShowPage("RechargeViewPage");
    }

    public void Detail(int index)
    {
        // A tier that is already claimed, or whose threshold c is above my.a, opens a preview of
        // its gift-pack contents; only an unlocked, unclaimed tier is claimed. With my.a = 20,
        // pressing tier 30 opens the preview.
        if (ActiveTaskMgr.Instance.chargeGiftList.my.l.Contains(index) || index > ActiveTaskMgr.Instance.chargeGiftList.my.a)
        {
            foreach (NetworkFrame.ChargeGiftData1 item in ActiveTaskMgr.Instance.chargeGiftList.reward)
            {
                if (item.c == index)
                {
                    NetworkFrame.ChargeGiftData1 ie = item;
                    // The gift pack is looked up by the reward's i. Its items and the reward
                    // amount go to the popup, the title comes from the itemGroupMsgId localization
                    // and the description from the pack.
                    NetworkFrame.GiftData d = MyExtensions.GetElement(NewStaticData.Instance.GiftPackList,ie.i);
                    UIManager.UIHandler.Instance.ShowControl("ItemGroupInfoControl", (obj) =>
                        {
                        ItemGroupInfoController controller = obj.GetComponent<ItemGroupInfoController>();
						NLocalizeElement element = NLocalizer.get_single().get_element(itemGroupMsgId);
                        controller.Init().SetItems(d.items, ie.a);
						controller.Title = element.get_info();
                            controller.Description = d.d;
                        });
                    break;
                }
            }
            return;
        }
        Reward(index);
    }

    public void Reward(int index)
    {
        // The index is kept for ClaimChargeGiftCallBack, which needs it to record the claim and
        // tag the analytics event. The request uses task._id, so Show must have run first.
        curGiftIndex = index;
        NetworkFrame.NetworkArgument argument = new NetworkFrame.NetworkArgument();
        argument.AddParam("uid", GameInfo.mUserID.ToString());
        argument.AddParam("eid", task._id.ToString());
		argument.AddParam("iid", index.ToString());
		NetworkFrame.NetworkHandler.Instance.Request((uint)MsgID.CHARGE_GIFT_CLAIM_REQ, argument, ClaimChargeGiftCallBack, ActiveTaskMgr.ErrorMessageCallBack);
	}

	void ClaimChargeGiftCallBack(uint msgId, object msg)
	{
		NetworkFrame.ClaimGiftList data = msg as NetworkFrame.ClaimGiftList;
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict.Add("type", "recharge");
        dict.Add("num", curGiftIndex);
        // Reports a GetGiftPack event with the type "recharge" and the claimed tier number.
        Single<TalkingDataMgr>.Instance.EventOnEvent("GetGiftPack", dict);
		List<NetworkFrame.AttElement> atts = GameInfo.GetAddedBankInfo(data.i1);
		GameInfo.AddItems(data.i1, data.i2, data.cards);
        UIManager.UIHandler.Instance.ShowControl("ItemGroupInfoControl", (obj) =>
            {
				ItemGroupInfoController controller = obj.GetComponent<ItemGroupInfoController>();
				controller.Init().SetItems(atts, data.i2, data.cards);
            });

    	// The claim is recorded locally by adding the tier to my.l, so the UI changes without
    	// waiting for another fetch.
    	foreach (NetworkFrame.ChargeGiftData1 item in ActiveTaskMgr.Instance.chargeGiftList.reward)
    	{
    	    if (item.c == curGiftIndex)
            {
                ActiveTaskMgr.Instance.chargeGiftList.my.l.Add(item.c);
                break;
            }
		}
        bool showReddot = false;
        bool isAllClaimed = true;
        // isAllClaimed stays true only if every reward tier is in my.l. showReddot becomes true if
        // any tier is unlocked (c at or below my.a) but not yet claimed.
        foreach (NetworkFrame.ChargeGiftData1 item in ActiveTaskMgr.Instance.chargeGiftList.reward)
        {
            if (ActiveTaskMgr.Instance.chargeGiftList.my.l.Contains(item.c) == false)
            {
                isAllClaimed = false;
            }

            if ((item.c <= ActiveTaskMgr.Instance.chargeGiftList.my.a) && (ActiveTaskMgr.Instance.chargeGiftList.my.l.Contains(item.c) == false))
            {
                showReddot = true;
            }
        }
        // When nothing is left to claim, the page is refreshed so the tab's gift badge can clear.
        if (showReddot == false)
        {
			MonoSingle<ActiveTaskPageController1>.Instance.InitiativeUpdate();
			SinglePage<ActiveTaskPageController>.Instance.Refresh(false);
        }
		// Once every tier is claimed, dynamic data is reloaded and the page rebuilt, deferred
		// while WaitFlower is locked. Otherwise only this panel's list is redrawn.
		if(isAllClaimed)
		{
			if(WaitFlower.get_single().is_locked() == true)
			{
				WaitFlower.get_single().WaitLockFinished(() => {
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
		}
		else
		{
			Refresh();
		}
    }
}

public class ActiveRechargeGiftItem : MonoBehaviour
{
    public void Show(NetworkFrame.ChargeGiftData1 data, int count)
    {
        // A claimed tier shows its Done mark and its button is disabled, so it cannot be claimed a
        // second time.
        if (ActiveTaskMgr.Instance.chargeGiftList.my.l.Contains(data.c))
        {
            transform.Find("Item/Done").gameObject.SetActive(true);
            transform.Find("Item").GetComponent<UIButton>().isEnabled = false;
        }
        else
        {
            transform.Find("Item/Done").gameObject.SetActive(false);
            transform.Find("Item").GetComponent<UIButton>().isEnabled = true;
        }
        // Tiers whose threshold is above the player's amount show the lock overlay.
        if (data.c > ActiveTaskMgr.Instance.chargeGiftList.my.a)
        {
            transform.Find("Item/Lock").gameObject.SetActive(true);
        }
        else
        {
            transform.Find("Item/Lock").gameObject.SetActive(false);
        }
        // The button key is the tier threshold c; Detail and Reward take the same value as their
        // index.
        transform.Find("Item").GetComponent<UIButtonKeyMessage>().key = data.c;
        UILabel des = transform.Find("Description").GetComponent<UILabel>();
        // The caption shows the threshold times ten, so c = 30 reads "x300".
        des.text = "x" + ((data.c) * 10).ToString();

        int id = NewStaticData.Instance.GetIconID(data.i);
        // The icon is applied inside the load callback, so the background sprite updates only
        // after the atlas is available.
        ResourceLoad.SpriteHandler.Instance.LoadIcon(id, (atlas, sprite) =>
        {
            transform.Find("Item/Background").GetComponent<UISprite>().atlas = atlas;
            transform.Find("Item/Background").GetComponent<UISprite>().SetAtlasSprite(sprite);
            transform.Find("Item/Background").GetComponent<UISprite>().Make3DPixelPerfect();
        });

        int num = 0;
        UISprite quility = transform.Find("Quality").GetComponent<UISprite>();
        // The quality sprite is looked up with 0, and the sprite is hidden whenever
        // GetEquipQuality returns an empty name.
        quility.enabled = (quility.spriteName = GameInfo.GetEquipQuality(num)) == string.Empty ? false : true;
    }
}
