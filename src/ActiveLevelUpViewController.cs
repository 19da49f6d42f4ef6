/*
 * Shows the level-gift list of an activity task and lets the player claim or inspect each gift.
 * Show binds a task, records its end time and fills the rows through Refresh. Reward sends a claim
 * request whose reply reaches ClaimLevelGiftCallBack, which removes the claimed gift and then
 * either redraws the rows or asks ActiveTaskMgr to reload. TimeUpdate is hooked to MonoTimer in
 * Awake and unhooked in OnDestroy; it reloads static task data once server time passes the end
 * time.
 */
using UnityEngine;
using System.Collections.Generic;
using NetworkFrame;
using GameCore;
using UIManager;
using System;

public class ActiveLevelUpViewController : MonoBehaviour {

	public GameObject offset;
	public UILabel taskName;
	public ActiveLevelUpList activeList;
	public int itemGroupMsgId;

	int selected;

	ActivityTask task;
	DateTime endTime;

	/// <summary>
	/// Stays false until Show runs, so TimeUpdate ignores ticks before a task and endTime exist.
	/// </summary>
	bool inited;
	/// <summary>
	/// Pools rows cloned from cloneObj; rows past Length stay alive but inactive so they can be
	/// reused.
	/// </summary>
	[Serializable]
	public class ActiveLevelUpList {
		public UIDraggablePanel panel;
		public UIGrid grid;
		public ActiveLevelUpItemController cloneObj;

		List<ActiveLevelUpItemController> elements;
		public List<ActiveLevelUpItemController> Elements {
			get {
				if(elements == null) {
                    elements = new List<ActiveLevelUpItemController>();
                }
				return elements;
			}
		}

		int length;
		public int Length {
			get {
				return length;
			}
			// Growing reactivates pooled rows first and clones only the shortfall, repositioning
			// the grid only when new rows were made; shrinking deactivates the tail and resets the
			// panel. Example: Length 2 with 3 pooled rows, set to 5: row 2 is reactivated, rows 3
			// and 4 are cloned.
			set {
				if(length < value) {
					if(Elements.Count < value) {
						for(int i = length; i < Elements.Count; i ++) {
							ActiveLevelUpItemController el = Elements[i];
							el.gameObject.SetActive(true);
						}
						for(int i = Elements.Count; i < value; i ++) {
							GameObject go = (GameObject) Instantiate(cloneObj.gameObject, cloneObj.transform.position, cloneObj.transform.rotation);
                            go.transform.name = "element:" + i;
                            go.transform.parent = cloneObj.transform.parent;
                            go.transform.localScale = Vector3.one;
							// Completed deactivates the template, so clones start inactive and
							// must be switched on.
							go.SetActive(true);
							ActiveLevelUpItemController el = go.GetComponent<ActiveLevelUpItemController>();
							Elements.Add(el);
						}
						grid.Reposition();
					} else {
						for(int i = length; i < value; i ++) {
							ActiveLevelUpItemController el = Elements[i];
							el.gameObject.SetActive(true);
						}
					}
				} else if(value < length) {
					for(int i = value; i < length; i ++) {
						ActiveLevelUpItemController el = Elements[i];
						el.gameObject.SetActive(false);
					}
					panel.ResetPosition();
				}
				length = value;
			}
		}
		/// <summary>
		/// Besides checking the references, this hides the template row when every check passes, so
		/// the call in Awake has that side effect.
		/// </summary>
		public bool Completed {
			get {
				bool ret = panel && grid && cloneObj;
				if(ret) {
					ret &= panel && grid && cloneObj;
					if(ret) {
						ActiveLevelUpItemController a = cloneObj.GetComponent<ActiveLevelUpItemController>();
						ret &= (a != null && a.Completed);
						if(ret) {
							cloneObj.gameObject.SetActive(false);
							return ret;
						}
					}
				}
				return false;
			}
		}
        public void Tirm() {
            for (int i = elements.Count; i < length; i++)
            {
                DestroyImmediate(elements[i].gameObject);
            }
        }
	}

	/// <summary>
	/// On missing references the object is destroyed and an exception is thrown instead of
	/// subscribing to the timer.
	/// </summary>
	void Awake() {
		bool result = true;
		result &= taskName && offset;
		result &= activeList != null && activeList.Completed;
		if(result) {
			MonoTimer.TimeUpdate += TimeUpdate;
			offset.SetActive(false);
			taskName.gameObject.SetActive(false);
		} else {
			DestroyObject(gameObject);
			throw new Exception("the script : " + typeof(ActiveLevelUpViewController).Name + " not completed");
		}
	}
	void OnDestroy() {
		MonoTimer.TimeUpdate -= TimeUpdate;
	}
	void Show(ActivityTask t) {
		// When flag 2 of the new-task state is set, its per-player PlayerPrefs key is cleared and
		// both page controllers are updated.
		if(ActiveTaskPageController1.Instance.newTaskState.Get(2)) {
			PlayerPrefs.SetInt(GameInfo.mPlayerID.ToString() + "new active task state 2", 0);
			ActiveTaskPageController1.Instance.InitiativeUpdate();
			ActiveTaskPageController.Instance.Refresh(false);
		}
		inited = true;
		task = t;
		// An end of 0 means the task has no end, so the expiry check in TimeUpdate does not pass.
		endTime = task.end == 0 ? DateTime.MaxValue : MonoTimer.ServerTimeToClientTimeBySecond(task.end);
		taskName.text = task.n;
		taskName.gameObject.SetActive(true);
        if (!offset.activeSelf) {
			offset.SetActive(true);
		}
        // Set when any gift has a level of 4 or below; this picks which client event is sent.
        bool isNotLv4 = false;
        foreach (LevelGift item in ActiveTaskMgr.Instance.getLevelGift.data)
        {
            if (item.lv <= 4)
            {
                isNotLv4 = true;
            }
        }
        if (isNotLv4)
        {
            meltania.ClientEventSys.get_single().send_event(meltania.ClientEventType.ENTER_ACTIVE_TASK);
        }
        else
        {
            meltania.ClientEventSys.get_single().send_event(meltania.ClientEventType.ITEM_DIALOG_CONFIM);
        }
        Refresh();
	}
	void Hide() {
		if(offset.activeSelf) {
			offset.SetActive(false);
		}
	}
	void TimeUpdate(DateTime serverTime) {
        // Unity's overloaded equality makes a destroyed component compare equal to null, so these
        // checks stop work on destroyed or inactive objects.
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
		if (!inited) {
			return;
		}
		// After expiry the static data is reloaded; if WaitFlower is locked, the reload waits
		// until the lock finishes.
		if (serverTime > endTime) {
			if (WaitFlower.get_single().is_locked())
			{
				WaitFlower.get_single().WaitLockFinished(delegate {
					ActiveTaskMgr.Instance.RefreshData(ActiveTaskMgr.RefreshType.StaticData);
					ActiveTaskPageController1.Instance.InitiativeUpdate();
					ActiveTaskPageController.Instance.Refresh(true);
				});
			}
			else
			{
	    		ActiveTaskMgr.Instance.RefreshData(ActiveTaskMgr.RefreshType.StaticData);
				ActiveTaskPageController1.Instance.InitiativeUpdate();
				ActiveTaskPageController.Instance.Refresh(true);
			}
    	}
	}	
	void Refresh() {
		taskName.gameObject.SetActive(true);
		List<LevelGift> list = ActiveTaskMgr.Instance.getLevelGift.data;
		activeList.Length = list.Count;
		for(int i = 0; i < list.Count; i ++) {
			activeList.Elements[i].Show(list[i]);
		}
	}
	public void Reward(int level) {
        if (level <= 4)
        {
            meltania.ClientEventSys.get_single().send_event(meltania.ClientEventType.GET_LEVEL_GIFT);
        }
		// Kept for the callback, which removes the gift with this level and reports it to
		// analytics.
		selected = level;
		NetworkArgument arg = new NetworkArgument();	
		arg.AddParam("uid", GameInfo.mUserID.ToString());
        arg.AddParam("lv", level.ToString());
		// Request 14101 carries the user id and gift level; on success ClaimLevelGiftCallBack
		// runs, on error ActiveTaskMgr.ErrorMessageCallBack.
		NetworkHandler.Instance.Request(14101u, arg, ClaimLevelGiftCallBack, ActiveTaskMgr.ErrorMessageCallBack);
	}
	/// <summary>
	/// Opens the item-group popup for the first gift whose level matches, filled with its items and
	/// description; no popup opens when none matches.
	/// </summary>
	public void Detail(int level) {
        foreach (LevelGift item in ActiveTaskMgr.Instance.getLevelGift.data)
        {
            LevelGift gift = item;
            if (gift.lv == level)
            {
                UIHandler.Instance.ShowControl("ItemGroupInfoControl", delegate(GameObject go)
                {
                    ItemGroupInfoController obj = go.GetComponent<ItemGroupInfoController>();
                    NLocalizeElement element = NLocalizer.get_single().get_element(itemGroupMsgId);
                    obj.Init().SetItems(gift.i);
                    obj.Title = element.get_info();
                    obj.Description = gift.d;
                });
                break;
            }
        }
	}
	void ClaimLevelGiftCallBack(uint msgId, object msg) {
        meltania.ClientEventSys.get_single().send_event(meltania.ClientEventType.GET_LEVEL_GIFT);
		ClaimLevelGift clg = msg as ClaimLevelGift;
        Dictionary<string, object> list = new Dictionary<string, object>();
        list.Add("type", "level");
        list.Add("num", selected);
        TalkingDataMgr.Instance.EventOnEvent("GetGiftPack", list);
		// The display list is built from clg.i1 before AddItems applies the reward to the player's
		// data.
		List<AttElement> atts = GameInfo.GetAddedBankInfo(clg.i1);
		GameInfo.AddItems(clg.i1, clg.i2, clg.cards);
        foreach (LevelGift item in ActiveTaskMgr.Instance.getLevelGift.data)
        {
            if (item.lv == selected)
            {
                // The break is needed because removing from a List while foreach enumerates it
                // makes the next step throw.
                ActiveTaskMgr.Instance.getLevelGift.data.Remove(item);
                break;
            }
        }
		UIHandler.Instance.ShowControl("ItemGroupInfoControl", delegate(GameObject go) {
			ItemGroupInfoController obj = go.GetComponent<ItemGroupInfoController>();
			NLocalizeElement element = NLocalizer.get_single().get_element(itemGroupMsgId);
			obj.Init().SetItems(atts, clg.i2, clg.cards);
			obj.Title = element.get_info();
			obj.rightButton.Text = NLocalizer.get_single().get_element(1025).get_info();
		});
		bool leftNeedRefresh = false;
        // If no remaining gift has a level at or below the bank level, the page controllers are
        // updated.
        foreach (LevelGift item2 in ActiveTaskMgr.Instance.getLevelGift.data)
        {
			if (GameInfo.Bank.lv >= item2.lv) {
                leftNeedRefresh = true;
				break;
			}
		}
		if (!leftNeedRefresh) {
			ActiveTaskPageController1.Instance.InitiativeUpdate();
			ActiveTaskPageController.Instance.Refresh(false);
        }
        // True when gifts remain, and then the rows are redrawn. When the list is null or empty,
        // dynamic data is reloaded instead, waiting for the WaitFlower lock if it is held.
        bool hasNoCountLevelGifts = ActiveTaskMgr.Instance.getLevelGift.data != null && ActiveTaskMgr.Instance.getLevelGift.data.Count > 0;
		if (!hasNoCountLevelGifts) {
			if (WaitFlower.get_single().is_locked())
			{
				WaitFlower.get_single().WaitLockFinished(delegate {
					ActiveTaskMgr.Instance.RefreshData(ActiveTaskMgr.RefreshType.DynamicData);
					ActiveTaskPageController1.Instance.InitiativeUpdate();
					ActiveTaskPageController.Instance.Refresh(true);
				});
			}
			else
			{
				ActiveTaskMgr.Instance.RefreshData(ActiveTaskMgr.RefreshType.DynamicData);
				ActiveTaskPageController1.Instance.InitiativeUpdate();
				ActiveTaskPageController.Instance.Refresh(true);
			}
		} else {
			Refresh();
		}
	}
}
