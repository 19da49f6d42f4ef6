/*
 * Runs the page for an east/west side event, choosing one of five views from the event status
 * returned by request 13000. DksIndexCallBack stores that response in data and calls SetView,
 * which changes the background and can play an intro animation. TimeUpdate is subscribed to
 * MonoTimer in Awake and runs once per timer tick: it updates the countdowns, scrolls the match
 * and notification feeds, polls 13000 again, and polls 13003 for a fight while the player is
 * queued. While isLocked is set, an fx animation is playing and TimeUpdate does nothing. Button
 * handlers send requests, and their callbacks end by requesting 13000 again so the page redraws
 * from fresh data.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using GameCore;
using NetworkFrame;
using UIManager;

public class EastWestFightViewController : Page
{
	/// <summary>
	/// Indexed by SetView: 0 normal, 1 side selection, 2 battle, 3 settlement, 4 reward detail;
	/// exactly one is active after SetView.
	/// </summary>
	public	GameObject[]					views;
	public	UILabel							beginLeftTime;

	public	EastWestFightFxController0		fx0;

	public	UILabel							endLeftTime;
	public	UILabel							scoreLeft;
	public	UILabel							scoreRight;
	public	UITweener						tweener0;
	public	EastWestFightNotifyController[]	fightNotifies;

	public	UISprite						logo;
	public	UILabel							nName;
	public	UILabel							point;
	public	UITweener						tweener1;
	public	EastWestFightItemController[]	fightItems;

	public	UILabel							addCount;
	public	UILabel							addNum;
	public	GameObject						addCountBox;
	public	CostMoneyBtnController			costMoney;
	public	UILabel							state0;
	public	UILabel							state1;

	public	EastWestFightFxController1		fx1;

	public	GameObject[]					results;
	public	UILabel							scoreLeft1;
	public	UILabel							scoreRight1;
	public	UILabel							score2;
	public	UILabel							score3;
	public	UILabel							score4;
	public	UIButton						accept;
	public	ItemGroupInfoItem[]				items2;

	public	UITable							table;
	public	GameObject						winTitle;
	public	GameObject						lossTitle;
	public	GameObject						drawTitle;
	public	EastWestFightItemController1	winItem;
	public	EastWestFightItemController1	lossItem;
	public	EastWestFightItemController1	drawItem;

	/// <summary>
	/// These four intervals are counted in TimeUpdate ticks and used as divisors of curRefreshTime,
	/// so each must be positive or the modulus throws DivideByZeroException.
	/// </summary>
	public	int								refreshSpeed = 6;//搏斗刷新间隔，可配
	public	int								refreshSpeed1 = 6;//通告刷新间隔，可配
	public	int								refreshSpeed2 = 10;//状态刷新间隔，可配
	public	int								refreshSpeed3 = 10;//参战刷新间隔，不可配
	/// <summary>
	/// Static, so it is shared by every instance and survives the page being rebuilt. OnJoin
	/// toggles it; OnDisable, DksFightCallBack0 and SetView (after a fight) clear it.
	/// </summary>
	private static bool isJoining = false;

	private DksIndexData			data;
	private List<DksLastestMatch>	lastestMatch = new List<DksLastestMatch>();
	private List<DksNotification>	notification = new List<DksNotification>();
	private DateTime				beginLeft;
	private DateTime				endLeft;
	/// <summary>
	/// Counts TimeUpdate ticks since the player joined the queue and is shown in state1 followed by
	/// "s".
	/// </summary>
	private	int						joinTime;

	/// <summary>
	/// True from PageStart until the first SetView, so that first call always switches the
	/// background and DksIndexCallBack fills the feeds at once.
	/// </summary>
	private bool isFirst = true;
	/// <summary>
	/// Set while an fx animation plays and cleared by that animation's callback; TimeUpdate returns
	/// early while it is set.
	/// </summary>
	private bool isLocked = false;

	/// <summary>
	/// -1 means no view has been set, so the first SetView counts as a change for any index.
	/// </summary>
	private int curIndex = -1;
	/// <summary>
	/// Tick counter for the battle view; it restarts at 0 on a view change, so all four interval
	/// checks fire on the first tick.
	/// </summary>
	private int curRefreshTime;

	private void Awake ()
	{
		// Uses UnityEngine.Object's implicit bool, which is false for unassigned or destroyed
		// references, so one missing reference makes the whole check false.
		bool isCompleted = true;
		foreach (GameObject obj in views)
		{
			isCompleted &= obj;
		}
		isCompleted &= endLeftTime && scoreLeft && scoreRight && nName && logo && point && tweener1 &&
			state0 && state1 && fx0 && fx1;
		foreach (EastWestFightNotifyController obj in fightNotifies)
		{
			isCompleted &= obj && obj.Completed;
		}
		foreach (EastWestFightItemController obj in fightItems)
		{
			isCompleted &= obj && obj.Completed;
		}
		isCompleted &= costMoney;
		foreach (GameObject obj in results)
		{
			isCompleted &= obj;
		}
		isCompleted &= scoreLeft1 && scoreRight1 && score2 && score3 && score4 && accept;
		foreach (ItemGroupInfoItem obj in items2)
		{
			isCompleted &= obj && obj.Completed;
		}
		isCompleted &= table && winTitle && lossTitle && drawTitle && winItem && winItem.Completed &&
			lossItem && lossItem.Completed && drawItem && drawItem.Completed;
		// On failure the object is destroyed and the exception stops Awake before it subscribes to
		// TimeUpdate.
		if (!isCompleted)
		{
			DestroyObject(gameObject);
			throw new Exception("the EastWestFightViewController are not completed");
		}

		// Paired with the unsubscribe in OnDestroy; without it the static event would keep calling
		// into a destroyed component.
		MonoTimer.TimeUpdate += TimeUpdate;

		accept.Awake();

		foreach (GameObject obj in views)
		{
			obj.SetActive(false);
		}
		foreach (EastWestFightNotifyController obj in fightNotifies)
		{
			obj.gameObject.SetActive(false);
		}
		foreach (EastWestFightItemController obj in fightItems)
		{
			obj.gameObject.SetActive(false);
		}
		winTitle.SetActive(false);
		lossTitle.SetActive(false);
		drawTitle.SetActive(false);
		winItem.gameObject.SetActive(false);
		lossItem.gameObject.SetActive(false);
		drawItem.gameObject.SetActive(false);

		// Reads data.data, so it needs an index response first. It returns false while amCounter
		// is below am_buy_limit; otherwise it shows a confirm-only dialog with id 3000051 and
		// returns true.
		costMoney.filter = () =>
		{
			if (data.data.amCounter < NewStaticData.Instance.DksSystemConfig.am_buy_limit)
			{
				return false;
			}
			UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, null, 3000051);
			return true;
		};
	}

	private void OnEnable ()
	{
		UIHandler.Instance.ShowControl("TopTitleControl", true);
	}

	/// <summary>
	/// Builds the reward tables once from static config in three passes: win, lost, then draw. Each
	/// tier with at least one ItemSet whose a is above zero becomes a clone of the template under
	/// the same parent. The tier's upper bound is the next tier's point minus 1, and the last tier
	/// gets 0. Example: tier points 0, 100, 300 give ranges 0–99, 100–299 and 300 with bound 0. The
	/// bound always comes from tier i+1, even if that tier is skipped for having no items.
	/// </summary>
	private void Start ()
	{
		List<DksRewardData> rewardData = NewStaticData.Instance.DksRwardList.data;
		if (rewardData != null)
		{
			for (int i = 0, length = rewardData.Count; i < length; ++i)
			{
				bool hasData = false;
				if (rewardData[i].win != null)
				{
					foreach (ItemSet obj in rewardData[i].win)
					{
						hasData |= obj.a > 0;
					}
				}
				if (hasData)
				{
					winTitle.SetActive(true);

					GameObject go = (GameObject)Instantiate(winItem.gameObject, winItem.transform.position, winItem.transform.rotation);
					go.name = "1element:" + i;
					go.transform.parent = winItem.transform.parent;
					go.transform.localScale = Vector3.one;
					go.SetActive(true);
					EastWestFightItemController1 item = go.GetComponent<EastWestFightItemController1>();
					item.Show(rewardData[i].win, rewardData[i].point, ((i + 1) < length) ? rewardData[i + 1].point - 1 : 0);
				}
			}
			for (int i = 0, length = rewardData.Count; i < length; ++i)
			{
				bool hasData = false;
				if (rewardData[i].lost != null)
				{
					foreach (ItemSet obj in rewardData[i].lost)
					{
						hasData |= obj.a > 0;
					}
				}
				if (hasData)
				{
					lossTitle.SetActive(true);

					GameObject go = (GameObject)Instantiate(lossItem.gameObject, lossItem.transform.position, lossItem.transform.rotation);
					go.name = "3element:" + i;
					go.transform.parent = lossItem.transform.parent;
					go.transform.localScale = Vector3.one;
					go.SetActive(true);
					EastWestFightItemController1 item = go.GetComponent<EastWestFightItemController1>();
					item.Show(rewardData[i].lost, rewardData[i].point, ((i + 1) < length) ? rewardData[i + 1].point - 1 : 0);
				}
			}
			for (int i = 0, length = rewardData.Count; i < length; ++i)
			{
				bool hasData = false;
				if (rewardData[i].draw != null)
				{
					foreach (ItemSet obj in rewardData[i].draw)
					{
						hasData |= obj.a > 0;
					}
				}
				if (hasData)
				{
					drawTitle.SetActive(true);

					GameObject go = (GameObject)Instantiate(drawItem.gameObject, drawItem.transform.position, drawItem.transform.rotation);
					go.name = "5element:" + i;
					go.transform.parent = drawItem.transform.parent;
					go.transform.localScale = Vector3.one;
					go.SetActive(true);
					EastWestFightItemController1 item = go.GetComponent<EastWestFightItemController1>();
					item.Show(rewardData[i].draw, rewardData[i].point, ((i + 1) < length) ? rewardData[i + 1].point - 1 : 0);
				}
			}
		}
		// Lays out the cloned rows once all three passes have added them.
		table.Reposition();
	}

	private void OnDestroy ()
	{
		MonoTimer.TimeUpdate -= TimeUpdate;
	}

	public override void PageStart ()
	{
		// Resetting isFirst makes the coming response redo the background switch and the initial
		// feed fill.
		isFirst = true;
		NetworkArgument arg = new NetworkArgument();
		arg.AddParam("uid", GameInfo.mUserID.ToString());
		NetworkHandler.Instance.Request(13000, arg, DksIndexCallBack, ActiveTaskMgr.ErrorMessageCallBack);
	}

	private static bool isFighting = false;
	private void OnDisable ()
	{
		// Calls end_lock to balance a begin_lock whose animation callback may not have run before
		// the page was disabled. It also drops the player out of the queue and shows the idle
		// label.
		WaitFlower.get_single().end_lock();
		isJoining = false;
		state0.gameObject.SetActive(!isJoining);
		state1.gameObject.SetActive(isJoining);
		foreach (GameObject obj in views)
		{
			obj.SetActive(false);
		}
	}

	private void SetView (int index)
	{
		// Out-of-range indices are ignored and leave the current view unchanged.
		if (index < 0 || index >= views.Length)
		{
			return;
		}
		int curIndex = 0;
		foreach (GameObject obj in views)
		{
			obj.SetActive(curIndex++ == index);
		}

		// Repeated polls that return the same view skip this block, so backgrounds and intro
		// animations are not replayed every poll.
		if (isFirst || this.curIndex != index)
		{
			if (index == 0)
			{
				// 普通界面
				UIHandler.Instance.SwitchBG("dualmeet-bg_1", false);
			}
			else if (index == 1)
			{
				// 阵营选择界面
				UIHandler.Instance.SwitchBG("dualmeet-selectCamp-bg", false);

				// Stops TimeUpdate and holds the WaitFlower lock until fx0's intro finishes; the
				// callback releases both.
				isLocked = true;
				WaitFlower.get_single().begin_lock();
				fx0.PlayAnimation0((object x, EventArgs y) =>
				{
					isLocked = false;
					WaitFlower.get_single().end_lock();
				});
			}
			else if (index == 2)
			{
				// 开战界面
				UIHandler.Instance.SwitchBG("dualmeet-bg_1", false);

				// isFighting is set when MatchReadyPage opens for a fight. Returning to the battle
				// view afterwards skips the fx1 intro and resets the queue labels.
				if (isFighting)
				{
					isJoining = false;
					state0.gameObject.SetActive(!isJoining);
					state1.gameObject.SetActive(isJoining);
				}
				else
				{
					isLocked = true;
					WaitFlower.get_single().begin_lock();
					fx1.PlayAnimation0((object x, EventArgs y) =>
					{
						isLocked = false;
						WaitFlower.get_single().end_lock();
					});
				}
			}
			else if (index == 3)
			{
				// 结算界面
				UIHandler.Instance.SwitchBG("dualmeet-bg_1", false);
			}
			else
			{
				// 奖励界面
				UIHandler.Instance.SwitchBG("dualmeet-bg_1", false);
			}

			curRefreshTime = 0;
		}
		isFirst = false;
		// Cleared on every call, so the skip above applies only to the first SetView after a
		// fight.
		isFighting = false;
		this.curIndex = index;
	}

	private void TimeUpdate (DateTime curTime)
	{
		// Unity's overloaded equality makes a destroyed component compare equal to null, which
		// guards calls that arrive after destruction.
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
		if (data == null)
		{
			return;
		}
		if (isLocked)
		{
			return;
		}
		switch (data.data.eventStatus)
		{
		case 0:
			// 没有活动
			foreach (GameObject obj in views)
			{
				obj.SetActive(false);
			}
			break;
		case 1:
			// 准备中
			TimeSpan span0 = (beginLeft - curTime);
			// Hours come from TotalHours, so spans over a day show more than 24 hours. Example:
			// 90061 seconds shows "25:01:01".
			beginLeftTime.text = string.Format("{0:00}:{1:00}:{2:00}", (int)span0.TotalHours, span0.Minutes, span0.Seconds);
			// Once the countdown passes zero, 13000 is requested again on every tick until the
			// response changes the status.
			if (span0.TotalSeconds < 0)
			{
				NetworkArgument arg = new NetworkArgument();
				arg.AddParam("uid", GameInfo.mUserID.ToString());
				NetworkHandler.Instance.Request(13000, arg, DksIndexCallBack, ActiveTaskMgr.ErrorMessageCallBack);
			}
			break;
		case 2:
			// 开战中
			if (data.data.sideId != 0)
			{
				// 播报
				TimeSpan span1 = (endLeft - curTime);
				endLeftTime.text = string.Format("{0:00}:{1:00}:{2:00}", (int)span1.TotalHours, span1.Minutes, span1.Seconds);
				if (span1.TotalSeconds < 0)
				{
					NetworkArgument arg = new NetworkArgument();
					arg.AddParam("uid", GameInfo.mUserID.ToString());
					NetworkHandler.Instance.Request(13000, arg, DksIndexCallBack, ActiveTaskMgr.ErrorMessageCallBack);
				}
				else
				{
					// With the defaults 6, 6, 10 and 10, tick 0 fires all four checks, the feeds
					// redraw at 6, 12, 18 and so on, and the polls go out at 10, 20 and so on.
					if (curRefreshTime % refreshSpeed == 0)
					{
						for (int i = 0, length2 = fightItems.Length; i < length2; ++i)
						{
							if (i < lastestMatch.Count)
							{
								fightItems[i].gameObject.SetActive(true);
								fightItems[i].Show(data.data.sideId == 1, lastestMatch[i]);
							}
							else
							{
								fightItems[i].gameObject.SetActive(false);
							}
						}
						// Once the queue holds at least fightItems.Length - 1 entries, the head is
						// dropped and tweener1 replays to scroll the list. Example: 5 slots and 4
						// queued drops one. Otherwise the list is parked at y = 10.
						if (lastestMatch.Count >= fightItems.Length - 1)
						{
							lastestMatch.RemoveAt(0);
							tweener1.Reset();
							tweener1.enabled = true;
						}
						else
						{
							tweener1.transform.localPosition = new Vector3(0, 10, 0);
						}
					}
					if (curRefreshTime % refreshSpeed1 == 0)
					{
						for (int i = 0, length2 = fightNotifies.Length; i < length2; ++i)
						{
							if (i < notification.Count)
							{
								fightNotifies[i].gameObject.SetActive(true);
								fightNotifies[i].Show(notification[i]);
							}
							else
							{
								fightNotifies[i].gameObject.SetActive(false);
							}
						}
						// Notifications scroll only when the queue fills every slot; otherwise the
						// list is parked at y = 75.
						if (notification.Count >= fightNotifies.Length)
						{
							notification.RemoveAt(0);
							tweener0.Reset();
							tweener0.enabled = true;
						}
						else
						{
							tweener0.transform.localPosition = new Vector3(0, 75, 0);
						}
					}
					if (curRefreshTime % refreshSpeed2 == 0)
					{
						// 请求对战状态
						NetworkArgument arg = new NetworkArgument();
						arg.AddParam("uid", GameInfo.mUserID.ToString());
						NetworkHandler.Instance.Request(13000, arg, DksIndexCallBack, ActiveTaskMgr.ErrorMessageCallBack);
					}
					if (curRefreshTime % refreshSpeed3 == 0)
					{
						// 请求对战列表
						if (isJoining)
						{
							NetworkArgument arg = new NetworkArgument();
							arg.AddParam("uid", GameInfo.mUserID.ToString());
							NetworkHandler.Instance.Request(13003, arg, DksFightCallBack0, DksFightCallBack1);
						}
					}

					if (isJoining)
					{
						joinTime++;
						// The label is the localized text for state1's ID, then the tick count,
						// then "s".
						NLocalizeElement joinTimeElement = NLocalizer.get_single().get_element(state1.ID);
						state1.text = joinTimeElement.get_info() + " " + joinTime + "s";
					}

					// Advances only while the end countdown is still positive.
					curRefreshTime++;
				}
			}
			break;
		case 3:
			// 奖励
			break;
		}
	}

	private void LoadLogo (UISprite target, bool isEast)
	{
		target.spriteName = isEast ? "east-small" : "west-small";
	}

	/// <summary>
	/// Appends only entries newer than the current tail. It looks for an entry equal to the tail
	/// and appends everything after it. Example: queue [A, B] and server [A, B, C, D] appends C and
	/// D. If the tail is missing from the server list, or the queue is empty, the whole list is
	/// appended. If the tail is the server's last entry, nothing is added.
	/// </summary>
	private	void AddLastestMatch (List<DksLastestMatch> matches)
	{
		if (matches == null)
		{
			return;
		}
		bool hasInsert = false;
		DksLastestMatch last = ((lastestMatch.Count <= 0) ? null : lastestMatch[lastestMatch.Count - 1]);
		foreach (DksLastestMatch match in matches)
		{
			if (hasInsert)
			{
				lastestMatch.Add(match);
			}
			else
			{
				if (FindMachedLastestMatch(last, match))
				{
					hasInsert = true;
				}
			}
		}
		if (!hasInsert)
		{
			foreach (DksLastestMatch match in matches)
			{
				lastestMatch.Add(match);
			}
		}
	}
	/// <summary>
	/// Same merge as AddLastestMatch, applied to the notification queue.
	/// </summary>
	private	void AddNotification (List<DksNotification> notifies)
	{
		if (notifies == null)
		{
			return;
		}
		bool hasInsert = false;
		DksNotification last = ((notification.Count <= 0) ? null : notification[notification.Count - 1]);
		foreach (DksNotification notify in notifies)
		{
			if (hasInsert)
			{
				notification.Add(notify);
			}
			else
			{
				if (FindMachedNotification(last, notify))
				{
					hasInsert = true;
				}
			}
		}
		if (!hasInsert)
		{
			foreach (DksNotification notify in notifies)
			{
				notification.Add(notify);
			}
		}
	}

	/// <summary>
	/// Compares field by field because each poll brings new objects, so reference equality would
	/// never match. Null on either side gives false, which makes the merge append everything.
	/// </summary>
	private	bool FindMachedLastestMatch (DksLastestMatch left, DksLastestMatch right)
	{
		return
			left != null && 
			right != null && 
			left.b2bF == right.b2bF && 
			left.eB2bF == right.eB2bF && 
			left.en == right.en && 
			left.es == right.es && 
			left.p == right.p && 
			left.wn == right.wn && 
			left.ws == right.ws;
	}
	private	bool FindMachedNotification (DksNotification left, DksNotification right)
	{
		return
			left != null && 
			right != null && 
			left.n == right.n && 
			left.s == right.s && 
			left.win == right.win;
	}

	// ui
	public void OnSelectEast ()
	{
		// Locks ticks while fx0 plays its selection animation, then sends 13001 with sideId 1;
		// DksInitSideCallBack refetches the index, which moves the page to the battle view.
		isLocked = true;
		WaitFlower.get_single().begin_lock();
		fx0.PlayAnimation1((object x, EventArgs y) =>
		{
			isLocked = false;
			WaitFlower.get_single().end_lock();
			NetworkArgument arg = new NetworkArgument();
			arg.AddParam("uid", GameInfo.mUserID.ToString());
			arg.AddParam("sideId", "1");
			NetworkHandler.Instance.Request(13001, arg, DksInitSideCallBack, ActiveTaskMgr.ErrorMessageCallBack);
		});
	}
	public void OnSelectWest ()
	{
		// Same as OnSelectEast but sends sideId 2 and passes false to PlayAnimation1.
		isLocked = true;
		WaitFlower.get_single().begin_lock();
		fx0.PlayAnimation1((object x, EventArgs y) =>
		{
			isLocked = false;
			WaitFlower.get_single().end_lock();
			NetworkArgument arg = new NetworkArgument();
			arg.AddParam("uid", GameInfo.mUserID.ToString());
			arg.AddParam("sideId", "2");
			NetworkHandler.Instance.Request(13001, arg, DksInitSideCallBack, ActiveTaskMgr.ErrorMessageCallBack);
		}, false);
	}
	public void OnBuy ()
	{
		// The response goes to DksBuyAMCallBack, which adds the bought items and refreshes the
		// counters.
		NetworkArgument arg = new NetworkArgument();
		arg.AddParam("uid", GameInfo.mUserID.ToString());
		NetworkHandler.Instance.Request(13002, arg, DksBuyAMCallBack, ActiveTaskMgr.ErrorMessageCallBack);
	}
	public void OnJoin ()
	{
		// Each press toggles between joining and leaving the queue, restarts the counter and swaps
		// the two state labels.
		isJoining = !isJoining;
		state0.gameObject.SetActive(!isJoining);
		state1.gameObject.SetActive(isJoining);
		joinTime = 0;
		NLocalizeElement joinTimeElement = NLocalizer.get_single().get_element(state1.ID);
		state1.text = joinTimeElement.get_info() + " " + joinTime + "s";

		// Snapshots bank ex, yb, experience offset and level so that DksFightCallBack0 can later
		// store the differences. Example: ex 1000 here and 1250 after the fight gives 250.
		GameInfo.mRewardInfo.ex = GameInfo.Bank.ex;
		GameInfo.mRewardInfo.yb = GameInfo.Bank.yb;
		GameInfo.mRewardInfo.ex_begin_offset = GameInfo.get_exp_offset();
		GameInfo.mRewardInfo.begin_lv = GameInfo.Bank.lv; 
	}
	public void OnAccept ()
	{
		NetworkArgument arg = new NetworkArgument();
		arg.AddParam("uid", GameInfo.mUserID.ToString());
		// The response goes to DksFedeemCallBack, which shows the granted items and refreshes.
		NetworkHandler.Instance.Request(13004, arg, DksFedeemCallBack, ActiveTaskMgr.ErrorMessageCallBack);
	}

	// press
	public void OnDetail ()
	{
		// OnDetail opens the reward view (index 4); OnBack returns to the normal view (index 0).
		SetView(4);
	}
	public void OnBack ()
	{
		SetView(0);
	}
	private void aboutMatch() {
		UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, NLocalizer.get_single().get_info(3000019), NLocalizer.get_single().get_info(9000362));
	}

	void PressFieldUp ()
	{
		// These two show the bonus label while the field is held and hide it on release;
		// DksIndexCallBack also hides it after each refresh.
		addCount.gameObject.SetActive(true);
		addCountBox.SetActive(true);
	}
	void ReleaseFieldUp ()
	{
		addCount.gameObject.SetActive(false);
		addCountBox.SetActive(false);
	}

	// callback
	public void DksIndexCallBack (uint msgId, object msg)
	{
		// Keeps the whole response for TimeUpdate and the buy filter, then picks the view from
		// eventStatus and sideId.
		data = msg as DksIndexData;
		switch (data.data.eventStatus)
		{
		case 0:
			// 没有活动
			foreach (GameObject obj in views)
			{
				obj.SetActive(false);
			}
			break;
		case 1:
			// 准备中
			beginLeft = MonoTimer.CurServerTimeShow + TimeSpan.FromSeconds(data.data.eventStartCountDown);
			SetView(0);
			break;
		case 2:
			// 开战中
			if (data.data.sideId == 0)
			{
				// 阵营选择界面
				SetView(1);
			}
			else
			{
				// 普通界面
				endLeft = MonoTimer.CurServerTimeShow + TimeSpan.FromSeconds(data.data.eventEndCountDown);
				scoreLeft.text = data.data.eastPoint.ToString();
				scoreRight.text = data.data.westPoint.ToString();
				point.text = data.data.point.ToString();
				LoadLogo(logo, data.data.sideId == 1);
				nName.text = GameInfo.mPlayerName;
				// Example: limit 5, bonus per buy 10 and bought 2 show a bonus of 20 in addCount
				// and 3 remaining purchases on the buy button.
				int bought = data.data.amCounter;//购买了几次
				NLocalizeElement addCountElement = NLocalizer.get_single().get_element(addCount.ID);
				addCountElement.SetText(addCount, bought * NewStaticData.Instance.DksSystemConfig.am_bonus_per_buy);
				NLocalizeElement addNumElement = NLocalizer.get_single().get_element(costMoney.text.ID);
				addNum.text = bought.ToString();
				addNumElement.SetText(costMoney.text, NewStaticData.Instance.DksSystemConfig.am_buy_limit - bought);
				addCount.gameObject.SetActive(false);
				addCountBox.SetActive(false);
				costMoney.SetMoney(NewStaticData.Instance.DksSystemConfig.am_buy_money_cost);
				if (data.data.activity != null)
				{
					AddLastestMatch(data.data.activity.lastestMatch);
					AddNotification(data.data.activity.notification);
				}
				// Only the first response after PageStart fills both feeds directly; later redraws
				// happen on TimeUpdate's intervals.
				if (isFirst)
				{
					for (int i = 0, length = fightItems.Length; i < length; ++i)
					{
						if (i < lastestMatch.Count)
						{
							fightItems[i].gameObject.SetActive(true);
							fightItems[i].Show(data.data.sideId == 1, lastestMatch[i]);
						}
						else
						{
							fightItems[i].gameObject.SetActive(false);
						}
					}
					for (int i = 0, length = fightNotifies.Length; i < length; ++i)
					{
						if (i < notification.Count)
						{
							fightNotifies[i].gameObject.SetActive(true);
							fightNotifies[i].Show(notification[i]);
						}
						else
						{
							fightNotifies[i].gameObject.SetActive(false);
						}
					}
				}
				SetView(2);
			}
			break;
		case 3:
			// 奖励
			scoreLeft1.text = data.data.eastPoint.ToString();
			scoreRight1.text = data.data.westPoint.ToString();
			NLocalizeElement score5 = NLocalizer.get_single().get_element (score2.ID);
			score5.SetText(score2, data.data.winCounter, data.data.lostCounter);
			score3.text = data.data.point.ToString();
			NLocalizeElement score6 = NLocalizer.get_single().get_element (score4.ID);
			score6.SetText(score4, data.data.maxB2bWins);
			// Only rewards with a above zero are listed, each using its first icon or 0 when it
			// has none; slots beyond the list are hidden.
			List<ShowElement> rewards = new List<ShowElement>();
			if (data.data.EventReward != null)
			{
				foreach (ItemSet item in data.data.EventReward)
				{
					if (item.a > 0)
					{
						rewards.Add(new ShowElement((item.icon != null && item.icon.Count > 0) ? item.icon[0] : 0, item.n, item.a, item.q));
					}
				}
			}
			for (int i = 0, length = items2.Length; i < length; ++i)
			{
				if (i < rewards.Count)
				{
					items2[i].gameObject.SetActive(true);
					items2[i].Show(rewards[i], true, true, false);
				}
				else
				{
					items2[i].gameObject.SetActive(false);
				}
			}
			// Accept is enabled only if a side was chosen, redeemFlag is 0 and there is at least
			// one reward. When disabled, its background is tinted grey.
			accept.isEnabled = data.data.sideId != 0 && data.data.redeemFlag == 0 && rewards.Count > 0;
			if(!accept.isEnabled)
			{
				accept.transform.Find("Background").GetComponent<UISprite>().color = new Color(0.5f, 0.5f, 0.5f);
			}
			else
			{
				accept.transform.Find("Background").GetComponent<UISprite>().color = new Color(1f, 1f, 1f);
			}
			accept.transform.Find("Label").GetComponent<UILabel>().color = new Color(0.25f, 0.25f, 0.25f);
			// results[0], [1] and [2] are shown for the player's side winning, losing or drawing.
			// Nothing is shown without a side, and equal points always count as a draw. Example:
			// side 2 with west 300 and east 250 shows results[0].
			if (data.data.sideId == 0)
			{
				results[0].SetActive(false);
				results[1].SetActive(false);
				results[2].SetActive(false);
			}
			else if (data.data.westPoint == data.data.eastPoint)
			{
				results[0].SetActive(false);
				results[1].SetActive(false);
				results[2].SetActive(true);
			}
			else if (data.data.sideId == 1)
			{
				bool result = data.data.eastPoint > data.data.westPoint;
				results[0].SetActive(result);
				results[1].SetActive(!result);
				results[2].SetActive(false);
			}
			else if (data.data.sideId == 2)
			{
				bool result = data.data.westPoint > data.data.eastPoint;
				results[0].SetActive(result);
				results[1].SetActive(!result);
				results[2].SetActive(false);
			}
			SetView(3);
			break;
		}
	}
	public void DksInitSideCallBack (uint msgId, object msg)
	{
		// Ignores the payload and refetches the index so the chosen side takes effect.
		NetworkArgument arg = new NetworkArgument();
		arg.AddParam("uid", GameInfo.mUserID.ToString());
		NetworkHandler.Instance.Request(13000, arg, DksIndexCallBack, ActiveTaskMgr.ErrorMessageCallBack);
	}
	public void DksFightCallBack0 (uint msgId, object msg)
	{
		// Leaves the queue whatever the result; a fight is started only when the response carries
		// a replay.
		DksFightData newdata = msg as DksFightData;
		DksFight fight = newdata.data;
		isJoining = false;
		if (fight.replay != null)
		{
			Dictionary<string, object> args = new Dictionary<string, object>();
			Single<TalkingDataMgr>.Instance.EventOnEvent("EnterEastWestMatch", args);
			GameInfo.mReplaySelftSideId = data.data.sideId;
			GameInfo.mReplayEastAddCount = fight.eAm;
			GameInfo.mReplayEastDecCount = fight.eDecAm;
			GameInfo.mReplayWestAddCount = fight.wAm;
			GameInfo.mReplayWestDecCount = fight.wDecAm;
			GameInfo.mFieldType = FIELD_TYPE.NORMAL;
			// i2 and i1 are read from the rewards before AddItems applies them.
			GameInfo.mRewardInfo.i2 = fight.rewards == null ? null : fight.rewards.i2;
			GameInfo.mRewardInfo.i1 = GameInfo.GetAddedBankInfo(fight.rewards == null ? null : fight.rewards.i1);
			if (fight.rewards != null)
			{
				GameInfo.AddItems(fight.rewards.i1, fight.rewards.i2, fight.rewards.cards);
			}
			// Turns the OnJoin snapshots of ex and yb into gains.
			GameInfo.mRewardInfo.ex = GameInfo.Bank.ex - GameInfo.mRewardInfo.ex;
			GameInfo.mRewardInfo.yb = GameInfo.Bank.yb - GameInfo.mRewardInfo.yb;
			GameInfo.mRewardInfo.ex_end_offset = GameInfo.get_exp_offset();
			GameInfo.mRewardInfo.end_lv = GameInfo.Bank.lv;
			GameInfo.mReplayInfo = fight.replay;
			GameInfo.mReplayType = REPLAY_TYPE.EastWest;
			// ret1 is used when the first replay team's n equals the player's name, otherwise
			// ret2.
			if (fight.replay.teams[0].n == GameInfo.mPlayerName)
			{
				GameInfo.match_return_one = fight.ret1;
			}
			else
			{
				GameInfo.match_return_one = fight.ret2;
			}

			// Ids are added to Break_Player_Id without duplicates before MatchReadyPage opens.
			// When the list is null, the ids come from request 199004 instead, and its success
			// handler opens the page.
			if(GameInfo.match_return_one != null)
			{
				foreach(int i in GameInfo.match_return_one)
				{
					if(!PlayerRecordPageController.Break_Player_Id.Contains(i))
						PlayerRecordPageController.Break_Player_Id.Add(i);
				}

				UIHandler.Instance.ShowPage("MatchReadyPage");
				isFighting = true;
			}else{
			NetworkArgument arg = new NetworkArgument();

			arg.AddParam("uid", GameInfo.mUserID.ToString());
			NetworkHandler.Instance.Request(
					199004,
					arg,
					player_get_maininfo_success,
					player_get_maininfo_failure);
			}
		}
	}

	private void player_get_maininfo_success(uint msgId, object msg){
		// Applies the same duplicate-free merge as DksFightCallBack0, then opens the match page
		// and sets isFighting.
		PlayerRecordMainInfo map_info = (PlayerRecordMainInfo)msg;
		if(map_info.data.players != null)
		{
			foreach(int i in map_info.data.players)
			{
				if(!PlayerRecordPageController.Break_Player_Id.Contains(i))
					PlayerRecordPageController.Break_Player_Id.Add(i);
			}
		}

		UIHandler.Instance.ShowPage("MatchReadyPage");
		isFighting = true;
	}
	private void player_get_maininfo_failure(uint msgId, object err){
		// Shows the error's msg in a confirm-only dialog.
		UIHandler.Instance.ShowDialog (UIManager.DialogStyle.DS_ConfirmOnly, null, (err as ErrMessage).msg);
	}

	public void DksFightCallBack1 (uint msgId, object msg)
	{
	}
	public void DksBuyAMCallBack (uint msgId, object msg)
	{
		DksBuyAMData newdata = msg as DksBuyAMData;
		// The bought items are added before the refresh, so the next index response shows the new
		// count.
		GameInfo.AddItems(newdata.data, null, null);

		NetworkArgument arg = new NetworkArgument();
		arg.AddParam("uid", GameInfo.mUserID.ToString());
		NetworkHandler.Instance.Request(13000, arg, DksIndexCallBack, ActiveTaskMgr.ErrorMessageCallBack);
	}
	public void DksFedeemCallBack (uint msgId, object msg)
	{
		DksRedeemData newdata = msg as DksRedeemData;
		DksEventReward reward = newdata.data;

		// GetAddedBankInfo is called before AddItems, the same order as in DksFightCallBack0.
		List<AttElement> atts = GameInfo.GetAddedBankInfo(reward.i1);
		GameInfo.AddItems(reward.i1, reward.i2, reward.cards);

		UIHandler.Instance.ShowControl("ItemGroupInfoControl", (GameObject obj) =>
		{
			ItemGroupInfoController c = obj.GetComponent<ItemGroupInfoController>();
			c.Init().SetItems(atts, reward.i2, reward.cards, null, null);
		});

		// The refresh returns the new redeemFlag, which disables accept.
		NetworkArgument arg = new NetworkArgument();
		arg.AddParam("uid", GameInfo.mUserID.ToString());
		NetworkHandler.Instance.Request(13000, arg, DksIndexCallBack, ActiveTaskMgr.ErrorMessageCallBack);
	}
}
