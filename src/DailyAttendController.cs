/*
 * Builds per-key lists of daily reward models from static data and keeps the latest server signing
 * state in MonthlySigningState. From that state it derives the display flags and sign permission
 * for the daily attendance panel. Status and claim requests go through NetworkHandler. Their
 * callbacks replace MonthlySigningState, open or refresh the DailyAttendControl UI, and then call
 * UpdateCanSign. The current day, current reward and CanSign are recomputed from
 * MonthlySigningState on every read, so the state must be replaced before the UI reads them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using NetworkFrame;
using UIManager;
using GameCore;

public class DailyAttendController
{
	/// <summary>
	/// Replaced wholesale by each server reply; the constructor seeds fixed values used until the
	/// first reply arrives.
	/// </summary>
	public MonthlySigningState MonthlySigningState = new MonthlySigningState();

	/// <summary>
	/// Counts ShowUI calls; StartMonthlySigning requests only while it is zero, and Reset clears
	/// it.
	/// </summary>
	int _uiOpenCount = 0;
	/// <summary>
	/// Reward models grouped by the integer form of each row's m and matched against
	/// MonthlySigningState.m; rows keep their static-data order.
	/// </summary>
	Dictionary<int, List<DailyRewardModel>> _monthlyDailyRewardList = new Dictionary<int, List<DailyRewardModel>>();
    bool m_send_event_on_close = true;

	/// <summary>
	/// Private, so instances come only from Instance. If MonthlySigningList is null it returns
	/// before building lists and before subscribing to VipUpdate and the daily timer, and
	/// DailyRewards then always returns an empty list.
	/// </summary>
	DailyAttendController()
	{
		MonthlySigningState.m = 4;
		MonthlySigningState.a = 5;
		MonthlySigningState.f = 0;

		if (NewStaticData.Instance.MonthlySigningList == null)
		{
			return;
		}

		DailyRewardModel model;
		foreach (MonthlySigningData data in NewStaticData.Instance.MonthlySigningList.data)
		{
			// Creates the list the first time a key appears, so later rows with the same m append
			// to it.
			if (!_monthlyDailyRewardList.ContainsKey(Convert.ToInt32(data.m)))
			{
				_monthlyDailyRewardList.Add(Convert.ToInt32(data.m), new List<DailyRewardModel>());
			}

			model = new DailyRewardModel();
			model.ConvertFrom(data);
			_monthlyDailyRewardList[Convert.ToInt32(data.m)].Add(model);
		}

		EventManager.Instance.AddListener<int>("VipUpdate", VipUpdate);
		MonoTimer.TimeUpdateByDay += TimeUpdateCallBack;
	}

	static DailyAttendController _instance = null;
	/// <summary>
	/// Created lazily; the static-data read and event subscriptions happen on first access.
	/// </summary>
	public static DailyAttendController Instance
	{ 
		get
		{
			if (_instance == null)
			{
				_instance = new DailyAttendController();
			}

			return _instance;
		}
	}

    /// <summary>
    /// Set by RequestMonthlySigningState; when true, closing the viewer or a non-signable status
    /// reply calls MonthlySigningFinish.
    /// </summary>
    public bool SendEventOnClose
    {
        get { return m_send_event_on_close; }
        set { m_send_event_on_close = value; }
    }

	/// <summary>
	/// Rewrites the flags on the cached models for the current m and returns that same list, so
	/// callers share the objects; an unknown m yields a new empty list. Example with a=5, f=0, so
	/// the current day is 6: day 3 gets IsGet and IsDarken; day 6 is lit, not got and not darkened;
	/// days 6 and 8 show the VIP badge unless their VIPLv is 0 or 99.
	/// </summary>
	public List<DailyRewardModel> DailyRewards
	{ 
		get
		{
			if (_monthlyDailyRewardList.ContainsKey(MonthlySigningState.m))
			{
				int currentDay = MonthlySigningState.f == 0 ? MonthlySigningState.a + 1 : MonthlySigningState.a;
				foreach (var item in _monthlyDailyRewardList[MonthlySigningState.m])
				{
					item.IsEnoughVIPLv = GameInfo.Bank.vip >= item.VIPLv;
					item.IsGet = item.Days < currentDay ? true : (item.Days == currentDay ? MonthlySigningState.f != 0 : false);
					item.IsLighten = item.Days == currentDay ? MonthlySigningState.f == 0 : false;
					item.IsDarken = item.Days < currentDay ? true : (item.Days == currentDay ? MonthlySigningState.f != 0 : false);
					// On the current day the badge stays unless f is 2; the next line hides it for
					// VIPLv 0 or 99.
					item.IsShowVIP = item.Days > currentDay ? true : (item.Days == currentDay ? MonthlySigningState.f != 2 : false);

					item.IsShowVIP = item.IsShowVIP && item.VIPLv != 0 && item.VIPLv != 99;
				}
				return _monthlyDailyRewardList[MonthlySigningState.m];
			}
			else
			{
				return new List<DailyRewardModel>();
			}
		}
	}

	/// <summary>
	/// Same formula as DailyRewards and CurrentDayReward: a+1 while f is 0, otherwise a; 0 if the
	/// state is null.
	/// </summary>
	int CurrentDay
	{
		get
		{
			if (MonthlySigningState == null)
			{
				return 0;
			}

			return MonthlySigningState.f == 0 ? MonthlySigningState.a + 1 : MonthlySigningState.a;
		}
	}

	/// <summary>
	/// With enough VIP level, signing is allowed unless f is 2; otherwise it is allowed only while
	/// f is 0.
	/// </summary>
	public bool CanSign { get { return IsVipEnough ? MonthlySigningState.f != 2 : MonthlySigningState.f == 0; } }

	bool IsVipEnough { get { return GameInfo.Bank.vip >= CurrentDayReward.VIPLv; } }

	bool IsVipLvAvaliable { get { return CurrentDayReward.VIPLv != 0 && CurrentDayReward.VIPLv != 99; } }

	/// <summary>
	/// Returns the model whose Days equals the current day. If there is none, or m has no list, it
	/// returns a new model with VIPLv 99, which makes IsVipLvAvaliable false.
	/// </summary>
	DailyRewardModel CurrentDayReward
	{
		get
		{
			int currentDay = MonthlySigningState.f == 0 ? MonthlySigningState.a + 1 : MonthlySigningState.a;

			DailyRewardModel model = new DailyRewardModel();
			model.VIPLv = 99;

			if (_monthlyDailyRewardList.ContainsKey(MonthlySigningState.m))
			{
				foreach (var reward in _monthlyDailyRewardList[MonthlySigningState.m])
				{
					if (reward.Days == currentDay)
					{
						model = reward;
						break;
					}
				}
			}

			return model;
		}
	}

	/// <summary>
	/// true selects GetMonthlySigningState, which opens the panel only if signing is possible;
	/// false selects GetMonthlySigningStateAndOpen, which always opens it.
	/// </summary>
	public void RequestMonthlySigningState(bool openWhileSignable)
	{
        SendEventOnClose = openWhileSignable;

		NetworkArgument data = new NetworkArgument();
		data.AddParam("uid", GameInfo.mUserID.ToString());

        NetworkCallback callback;
        if (openWhileSignable)
        {
			callback = GetMonthlySigningState;
        }
        else
        {
            callback = GetMonthlySigningStateAndOpen;
        }

		NetworkHandler.Instance.Request(167000, data, callback, ErrorMessageCallBack);
	}

	/// <summary>
	/// Checked in order: a non-signable current-day tap with an unmet, required VIP level shows the
	/// recharge dialog; other non-signable taps show one notice; a wrong day shows another; only
	/// then is the claim sent.
	/// </summary>
	public void ClaimMonthlySigning(int day)
	{
		if (!CanSign && CurrentDay == day && IsVipLvAvaliable && !IsVipEnough)
		{
			UIHandler.Instance.ShowDialog(DialogStyle.DS_RechargeCancel,
				NLocalizer.get_single().get_info(9000328),
				string.Format(NLocalizer.get_single().get_info(3000060), CurrentDayReward.VIPLv));

			return;
		}
		else if (!CanSign)
		{
			UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, NLocalizer.get_single().get_info(9000328), NLocalizer.get_single().get_info(9000405));
			return;
		}
		else if (CurrentDay != day)
		{
			UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, NLocalizer.get_single().get_info(9000328), NLocalizer.get_single().get_info(9000417));
			return;
		}

		NetworkArgument data = new NetworkArgument();
		data.AddParam("uid", GameInfo.mUserID.ToString());

		NetworkHandler.Instance.Request(167001, data, GetClaimResult, ErrorMessageCallBack);
	}

    /// <summary>
    /// The state is replaced before ShowUI so the scroll offset uses the new current day.
    /// </summary>
    void GetMonthlySigningStateAndOpen(uint msgId, object msg)
    {
        MonthlySigningState = (msg as MonthlySigningWrapper).data;

        ShowUI();
        UpdateCanSign();
    }

	void GetMonthlySigningState(uint msgId, object msg)
	{
		MonthlySigningState = (msg as MonthlySigningWrapper).data;

        if (CanSign)
        {
            ShowUI();
        }
		else
		{
            // The panel stays closed here, so the finish notice is sent now instead of on close.
            if (SendEventOnClose)
            {
                Single<LoginHelper>.Instance.MonthlySigningFinish();
            }
		}

        UpdateCanSign();
	}

	/// <summary>
	/// The reward dialog is requested before the state is replaced; an open panel is then refreshed
	/// in place, otherwise the panel is opened.
	/// </summary>
	void GetClaimResult(uint msgId, object msg)
	{
		DailyRewardResult reward = msg as DailyRewardResult;
		ShowRewardDialog(reward);
		MonthlySigningState = reward.data;

		if (UIHandler.Instance.GetControl("DailyAttendControl") != null)
		{
			UIHandler.Instance.GetControl("DailyAttendControl").GetComponent<DailyAttendViewer>().UpdateData();
		}
		else
		{
			ShowUI();
		}

		UpdateCanSign();
	}

	void ShowRewardDialog(DailyRewardResult rewards)
	{
		// atts is read before AddItems applies the rewards; swapping the two calls changes what
		// GetAddedBankInfo sees.
		List<AttElement> atts = GameInfo.GetAddedBankInfo(rewards.i1);
		GameInfo.AddItems(rewards.i1, rewards.i2, rewards.cards);
		UIHandler.Instance.ShowControl("ItemGroupInfoControl", delegate(GameObject obj)
		{
			ItemGroupInfoController ctr = obj.GetComponent<ItemGroupInfoController>();
			ctr.Init().SetItems(atts, rewards.i2, rewards.cards);

			ctr.Title = NLocalizer.get_single().get_info(53208);
			ctr.Description = IsVipLvAvaliable && !IsVipEnough ? string.Format(NLocalizer.get_single().get_info(3000059), CurrentDayReward.VIPLv) : string.Empty;

			obj.transform.localPosition = Vector3.forward * -110;
		});
	}

	void ShowUI()
	{
		UIHandler.Instance.ShowControl("DailyAttendControl", delegate(GameObject uiObject)
		{
			// Scrolls by rows of seven days, at most three rows of 109. Example: day 16 gives
			// floor(15/7f)=2, an offset of 218; day 30 gives 4, which is capped to 3, an offset of
			// 327.
			int startY = Mathf.Min(3, Mathf.FloorToInt((CurrentDay - 1) / 7f));
			uiObject.GetComponent<DailyAttendViewer>().Reposition(startY * 109);
		});

		// Counted when the show is requested, not when the callback runs.
		_uiOpenCount++;
	}

	void ErrorMessageCallBack(uint msgId, object err)
	{
        ActiveTaskMgr.ErrorMessageCallBack(msgId, err);
	}

	/// <summary>
	/// The level argument is unused; CanSign reads GameInfo.Bank.vip directly.
	/// </summary>
	void VipUpdate(int vipLv)
	{
		UpdateCanSign();
	}

    public void StartMonthlySigning()
    {
        if (_uiOpenCount == 0)
        {
            RequestMonthlySigningState(true);
        }
    }

	/// <summary>
	/// Skipped when no TopTitleController instance exists.
	/// </summary>
	private void UpdateCanSign()
	{
		if (TopTitleController.Instance != null)
		{
			TopTitleController.Instance.UpdateCanSign();
		}
	}

    /// <summary>
    /// On each day change it refreshes only while the current page is MainPage, and opens the panel
    /// only if signing is possible.
    /// </summary>
    void TimeUpdateCallBack(DateTime serveTime)
    {
        if (string.Equals(UIHandler.Instance.GetCurrentPageName(), "MainPage"))
        {
            RequestMonthlySigningState(true);
        }
    }

	/// <summary>
	/// Lets StartMonthlySigning request again and removes the day-change subscription; the
	/// VipUpdate listener and the cached state are kept.
	/// </summary>
	public void Reset()
	{
		_uiOpenCount = 0;
        MonoTimer.TimeUpdateByDay -= TimeUpdateCallBack;
	}
}
