/*
 * Runs the league page: it fetches league base info, the player's own entry, and a group's weekly
 * schedule and standings, then shows eight match bands per day, seven day buttons and a rank
 * table. PageStart runs init, which builds widgets once, and then requests 158000. The reply
 * chains to 158001 for a new league week, or to 158004 and then 158003 otherwise; each handler
 * issues the next request. Schedules are cached per group in m_group_info_dic, and m_current_group
 * plus m_current_group_index pick the slice that refresh_group_lable_info draws.
 */
using System;
using System.Collections.Generic;
using GameCore;
using meltania;
using UnityEngine;

public class LeaguePageController : Page
{
	/// <summary>
	/// Extra vertical gap inserted between the fourth and fifth match band.
	/// </summary>
	private const float mc_dis = 35.0f;

	/// <summary>
	/// Schedules keyed by group number; each value is read as eight entries per weekday at offset
	/// weekday * 8.
	/// </summary>
	private Dictionary<int, NetworkFrame.LeagueGroupInfo> m_group_info_dic = new Dictionary<int, NetworkFrame.LeagueGroupInfo>();

	private bool m_res_init = false;

	private bool m_init = false;

	/// <summary>
	/// True while the rank table is shown instead of the schedule; toggled by switch_b.
	/// </summary>
	private bool m_in_rank = false;

	public GameObject root;

	/// <summary>
	/// Eight match bands, one per daily time slot; the position in this list matches m_time_list
	/// and m_dtime_list.
	/// </summary>
	private List<LeagueFightInfo> m_info_list = new List<LeagueFightInfo>();

	private List<string> m_time_list = new List<string>();

	private List<DateTime> m_dtime_list = new List<DateTime>();

	private List<GameObject> m_light_list = new List<GameObject>();

	private int m_current_grade = 0;

	private int m_current_group = 0;

	/// <summary>
	/// Weekday currently shown, 0 for Monday through 6 for Sunday; it also indexes m_light_list.
	/// </summary>
	private int m_current_group_index = 0;

	/// <summary>
	/// Today's weekday in the same Monday-first numbering.
	/// </summary>
	private int m_today_group = 0;

	/// <summary>
	/// The player's own group, set to 0 when the player is not in the league.
	/// </summary>
	private int m_self_group = 0;

	private GameObject m_info_root;

	private UILabel m_switch_label;

	private LeagueControlPanel m_controller;

	private LeagueRank m_rank;

	public GameObject controller_go;

	public Transform info_root;

	private UILabel m_team_name;

	private UILabel m_group_name;

	private UILabel m_pos_name;

	private UILabel m_time;

	private bool m_in_league = false;

	private UILabel m_league_name;

	public UITexture m_logo;

	public UILabel self_button_label;

	public GameObject unit_pref;

	/// <summary>
	/// Set in PageStart; it is true only when both conf[1] and conf[7] equal 1.
	/// </summary>
	private bool m_bet_open;

	/// <summary>
	/// Finds the page in the scene on first use and caches it in instance; if none exists, it logs
	/// an error and returns null.
	/// </summary>
	public static LeaguePageController get_single()
	{
		if (!instance)
		{
			instance = (FindObjectOfType(typeof(LeaguePageController)) as LeaguePageController);
			if (!instance)
				Debug.LogError("There needs to be one active test script on a LeaguePageController in your scene.");
		}
		return instance;
	}

	private void OnDestroy()
	{
		// Unsubscribes so the timer no longer calls into a destroyed page.
		MonoTimer.TimeUpdate -= time_update;
	}

	private void init()
	{
		// Widgets are built only on the first call; the weekday selection below runs on every
		// PageStart.
		if (!m_res_init)
		{
			m_res_init = true;
			
			m_controller = new LeagueControlPanel(controller_go);
			GameObject info_band = info_root.FindChild("InfoBand").gameObject;
			
			m_info_list.Add(new LeagueFightInfo(info_band, 0));
			// Clones the band seven times below the original at 45-unit steps, adding mc_dis from
			// the fifth band on. For example, i = 3 sits at -135 and i = 4 at -4*45 - 35 = -215.
			for (int i = 1; i <= 7; i++)
			{
				GameObject band_clone = Instantiate(info_band) as GameObject;
				band_clone.transform.parent = info_band.transform.parent;
				band_clone.transform.localScale = Vector3.one;
				if (i < 4)
				{
					band_clone.transform.localPosition = new Vector3(0.0f, -45 * i, 0.0f);
				}
				else
				{
					band_clone.transform.localPosition = new Vector3(0.0f, -45 * i - mc_dis, 0.0f);
				}
				m_info_list.Add(new LeagueFightInfo(band_clone, i));
			}
			m_league_name = base.transform.FindChild("Root").FindChild("LeagueName").GetComponent<UILabel>();
			GameObject week_button = base.transform.FindChild("Root").FindChild("InfoPanel").FindChild("Button").gameObject;
			m_light_list.Add(week_button.transform.FindChild("Light").gameObject);
			// Adds six day buttons 80 units apart to the right of the original. Each clone's key
			// is its day offset, which week_b later receives, and its label comes from localized
			// entries 300 to 305.
			for (int day = 1; day < 7; day++)
			{
				GameObject button_clone = Instantiate(week_button) as GameObject;
				button_clone.transform.parent = week_button.transform.parent;
				button_clone.transform.localScale = week_button.transform.localScale;
				button_clone.transform.localPosition = week_button.transform.localPosition + new Vector3(80 * day, 0.0f, 0.0f);
				button_clone.transform.FindChild("Label").GetComponent<UILabel>().text = NLocalizer.get_single().get_info(299 + day);
				button_clone.GetComponent<UIButtonKeyMessage>().key = day;
				m_light_list.Add(button_clone.transform.FindChild("Light").gameObject);
			}
			m_team_name = base.transform.FindChild("Root").FindChild("TeamName").GetComponent<UILabel>();
			m_group_name = base.transform.FindChild("Root").FindChild("GroupName").GetComponent<UILabel>();
			m_pos_name = base.transform.FindChild("Root").FindChild("PosInfo").GetComponent<UILabel>();
			m_time = base.transform.FindChild("Root").FindChild("Time").GetComponent<UILabel>();
			m_rank = new LeagueRank(base.transform.FindChild("Root").FindChild("Rank").gameObject);
			m_info_root = base.transform.FindChild("Root").FindChild("InfoPanel").gameObject;
			m_team_name.text = GameCore.GameInfo.mPlayerName;
			m_switch_label = base.transform.FindChild("SwitchButton").FindChild("Label").GetComponent<UILabel>();
			MonoTimer.TimeUpdate += time_update;
			ResourceLoad.TextureHandler.Instance.LoadLogo(GameCore.GameInfo.mPlayerLogoID.ToString(), logo_load);
			// -1 marks the league week as unknown, so Update skips its week check and the first
			// base-info reply always takes the refresh_league path.
			LeagueDatar.league_name = -1;
		}
		DayOfWeek dayOfWeek = MonoTimer.CurServerTime.DayOfWeek;
		m_today_group = (int)dayOfWeek;
		// Converts DayOfWeek, where Sunday is 0, to a Monday-first index: Sunday becomes 6 and
		// Wednesday (3) becomes 2.
		if (m_today_group == 0)
		{
			m_today_group = 6;
		}
		else
		{
			m_today_group--;
		}
		// Turns off the previously lit day button before lighting today's.
		m_light_list[m_current_group_index].SetActive(false);
		m_current_group_index = m_today_group;
		m_light_list[m_current_group_index].SetActive(true);
	}

	private void Awake()
	{
		get_single();
	}

	public override void PageStart()
	{
		init();
		// conf[7] is only checked when conf[1] is 1; a null or short conf list leaves betting
		// closed.
		m_bet_open = (GameCore.GameInfo.conf != null && GameCore.GameInfo.conf.Count > 1 && GameCore.GameInfo.conf[1] == 1);
		if (m_bet_open)
		{
			m_bet_open = (GameCore.GameInfo.conf != null && GameCore.GameInfo.conf.Count > 7 && GameCore.GameInfo.conf[7] == 1);
		}
		m_in_rank = false;
		m_switch_label.text = NLocalizer.get_single().get_element(307).get_info();
		refresh_league_data();
	}

	private void logo_load(Texture2D _tex)
	{
		m_logo.mainTexture = _tex;
	}

	private void time_update(DateTime _dt)
	{
		// Unity's overloaded equality makes a destroyed page compare equal to null, so the
		// callback returns before touching destroyed widgets.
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
		m_time.text = _dt.ToString("HH:mm:ss");
	}

	public void refresh_group_lable_info()
	{
		m_current_grade = m_controller.get_grade();
		// Each weekday owns eight consecutive schedule entries; for example, index 2 reads entries
		// 16 to 23. m_current_group must already be a key in m_group_info_dic, and m_time_list
		// must hold eight times.
		int index = m_current_group_index * 8;
		for (int i = 0; i < 8; i++)
		{
			// A band offers betting only when grade 0 is selected, the shown day is today, and the
			// match is scheduled (fid not -1 or -2). The player must take no part in it, betting
			// must be open, and the Hours component of the time left must be at least 1; a start
			// time already passed gives a non-positive Hours and so no bet.
			m_info_list[i].update_info(m_group_info_dic[m_current_group].data[i + index], m_time_list[i], m_current_grade == 0 && m_today_group == m_current_group_index && m_group_info_dic[m_current_group].data[i + index].fid != "-1" && m_group_info_dic[m_current_group].data[i + index].fid != "-2" && m_group_info_dic[m_current_group].data[i + index].i1 != GameCore.GameInfo.mPlayerID && m_group_info_dic[m_current_group].data[i + index].i2 != GameCore.GameInfo.mPlayerID && m_bet_open && !((m_dtime_list[i] - MonoTimer.CurServerTime).Hours < 1));
		}
	}

	private void OnEnable()
	{
		UIManager.UIHandler.Instance.ShowControl("TopTitleControl", true);
		TopTitleController.Instance.ShowRightWidgets(false);
		UIManager.UIHandler.Instance.SwitchBG("BG03", this.isAnim);
	}

	private void OnDisable()
	{
		TopTitleController.Instance.ShowRightWidgets(true);
	}

	private void Update()
	{
		// Ticks the control panel each frame once init has created it.
		if (m_controller != null)
		{
			m_controller.update();
		}
		if (LeagueDatar.league_name != -1)
		{
			DateTime dateTime = MonoTimer.ServerTimeToClientTimeBySecond(LeagueDatar.base_info.start);
			TimeSpan timeSpan = MonoTimer.CurServerTime - dateTime;
			// The week number counts from 1: 10 days after the start gives 10/7 + 1 = 2, and a
			// start still in the future clamps to 1.
			int league_week = Math.Max(1, (int)timeSpan.TotalDays / 7 + 1);
			// When a new league week begins, base info is requested again, which rebuilds the
			// schedule times and own info.
			if (LeagueDatar.league_name != league_week)
			{
				refresh_league_data();
			}
		}
	}

	private void refresh_group_info(int _group)
	{
		NetworkFrame.NetworkArgument networkArgument = new NetworkFrame.NetworkArgument();
		networkArgument.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
		networkArgument.AddParam("group", _group.ToString());
		// The reply goes to get_group_info_del, which caches it under m_current_group, so that
		// field must be set before the request, as refresh_data does.
		NetworkFrame.NetworkHandler.Instance.Request(158004u, networkArgument, get_group_info_del, error_del);
	}

	private void refresh_league_rank(int _group)
	{
		NetworkFrame.NetworkArgument networkArgument = new NetworkFrame.NetworkArgument();
		networkArgument.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
		networkArgument.AddParam("group", _group.ToString());
		// The reply goes to get_rank_del, which fills the rank table.
		NetworkFrame.NetworkHandler.Instance.Request(158003u, networkArgument, get_rank_del, error_del);
	}

	private void refresh_league_data()
	{
		NetworkFrame.NetworkArgument networkArgument = new NetworkFrame.NetworkArgument();
		networkArgument.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
		NetworkFrame.NetworkHandler.Instance.Request(158000u, networkArgument, get_league_info_del, error_del);
	}

	private void get_my_info()
	{
		NetworkFrame.NetworkArgument networkArgument = new NetworkFrame.NetworkArgument();
		networkArgument.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
		NetworkFrame.NetworkHandler.Instance.Request(158001u, networkArgument, get_my_info_del, error_del);
	}

	private void claim_my_award()
	{
		NetworkFrame.NetworkArgument networkArgument = new NetworkFrame.NetworkArgument();
		networkArgument.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
		NetworkFrame.NetworkHandler.Instance.Request(158002u, networkArgument, claim_my_reawrd_del, error_del);
	}

	private void get_group_info_del(uint msgId, object msg)
	{
		NetworkFrame.LeagueGroupInfo leagueGroupInfo = (NetworkFrame.LeagueGroupInfo)msg;
		// An entry already cached for the group is kept, and the new reply is used only for the
		// redraw below.
		if (!m_group_info_dic.ContainsKey(m_current_group))
		{
			m_group_info_dic.Add(m_current_group, leagueGroupInfo);
		}
		refresh_group_lable_info();
		// Standings are requested only after the schedule is drawn, chaining request 158003.
		refresh_league_rank(m_current_group);
	}

	private void claim_my_reawrd_del(uint msgId, object msg)
	{
		NetworkFrame.MsgBaseRewardRoot msgBaseRewardRoot = (NetworkFrame.MsgBaseRewardRoot)msg;
		// The granted items are added locally before the confirmation dialog is shown.
		GameCore.GameInfo.AddItems(msgBaseRewardRoot.i1, msgBaseRewardRoot.i2, msgBaseRewardRoot.cards);
		UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, string.Empty, NLocalizer.get_single().get_element(612).get_info());
	}

	private void get_league_info_del(uint msgId, object msg)
	{
		// Stored in LeagueDatar so that Update can recompute the league week from start each
		// frame.
		LeagueDatar.base_info = (NetworkFrame.LeagueMsgDataRoot)msg;
		DateTime dateTime = MonoTimer.ServerTimeToClientTimeBySecond(LeagueDatar.base_info.start);
		TimeSpan timeSpan = MonoTimer.CurServerTime - dateTime;
		int league_week = Math.Max(1, (int)timeSpan.TotalDays / 7 + 1);
		// A new week rebuilds the times and reloads own info; the same week reopens the schedule
		// view and reloads the current group.
		if (LeagueDatar.league_name != league_week)
		{
			LeagueDatar.league_name = league_week;
			m_league_name.text = string.Format(NLocalizer.get_single().get_info(51029), league_week);
			refresh_league();
		}
		else
		{
			m_rank.switch_active(false);
			m_info_root.SetActive(true);
			root.SetActive(true);
			refresh_group_info(m_current_group);
		}
	}

	private void refresh_league()
	{
		m_time_list.Clear();
		m_dtime_list.Clear();
		for (int i = 0; i < 8; i++)
		{
			// scheduleTime holds hour and minute pairs, so it needs 16 values. Slot i uses [2i] as
			// the hour and [2i+1] as the minute; for example, 20 and 5 give a DateTime at 20:05 on
			// today's server date.
			m_time_list.Add(Utility.FormatIndex2(LeagueDatar.base_info.config.scheduleTime[i * 2]) + ":" + Utility.FormatIndex2(LeagueDatar.base_info.config.scheduleTime[i * 2 + 1]));
			DateTime item = new DateTime(MonoTimer.CurServerTime.Year, MonoTimer.CurServerTime.Month, MonoTimer.CurServerTime.Day, LeagueDatar.base_info.config.scheduleTime[i * 2], LeagueDatar.base_info.config.scheduleTime[i * 2 + 1], 0);
			m_dtime_list.Add(item);
		}
		get_my_info();
	}

	private void get_my_info_del(uint msgId, object msg)
	{
		NetworkFrame.LeagueMyInfo leagueMyInfo = (NetworkFrame.LeagueMyInfo)msg;
		// A group of -1 means the player has no group: the view falls back to group 0, and the
		// self button gets a different label.
		if (leagueMyInfo.group == -1)
		{
			m_self_group = (m_current_group = 0);
			m_in_league = false;
			m_group_name.text = string.Empty;
			m_pos_name.text = NLocalizer.get_single().get_info(334001);
			m_pos_name.color = Color.red;
			self_button_label.text = NLocalizer.get_single().get_info(53017);
		}
		else
		{
			m_current_group = (m_self_group = leagueMyInfo.group);
			int _grade = 0;
			int _group = 0;
			// Splits the group number into grade and sub-group; the position text shows sub-group
			// + 1, so it counts from 1.
			LeagueControlPanel.group_to_grade_sub(m_self_group, out _grade, out _group);
			m_group_name.text = NLocalizer.get_single().get_info(334003 + _grade);
			m_pos_name.text = string.Format(NLocalizer.get_single().get_info(334002), _group + 1);
			m_in_league = true;
			self_button_label.text = NLocalizer.get_single().get_info(308);
		}
		// m_controller.init runs only on the first own-info reply.
		if (!m_init)
		{
			m_init = true;
			m_controller.init();
		}
		// Old schedules are dropped on each own-info reply, so the reply's schedule becomes the
		// only cached group.
		m_group_info_dic.Clear();
		if (leagueMyInfo.schedule != null)
		{
			if (!m_group_info_dic.ContainsKey(m_current_group))
			{
				m_group_info_dic.Add(m_current_group, new NetworkFrame.LeagueGroupInfo(leagueMyInfo.schedule));
			}
			refresh_group_lable_info();
			LeagueDatar.league_open = true;
			m_controller.set_group(m_current_group);
		}
		else
		{
			LeagueDatar.league_open = false;
		}
		// Without a schedule the league counts as closed, and the placeholder page is shown
		// instead.
		if (!LeagueDatar.league_open)
		{
			UIManager.UIHandler.Instance.ShowPage("LeagueDummyPage");
		}
		else
		{
			root.SetActive(true);
			m_info_root.SetActive(true);
		}
	}

	private void league_unopen_del(string _config)
	{
		ClientEventSys.get_single().send_event(ClientEventType.LEAGUE_UNOPEN);
		UIManager.UIHandler.Instance.ShowPage("MainPage");
	}

	private void get_rank_del(uint msgId, object msg)
	{
		NetworkFrame.LeagueRankInfo lri = (NetworkFrame.LeagueRankInfo)msg;
		m_rank.set_info(lri);
	}

	private void back_to_main(string _msg)
	{
		UIManager.UIHandler.Instance.ShowPage("MainPage");
	}

	private void error_del(uint msgId, object err)
	{
		NetworkFrame.ErrMessage errMessage = (NetworkFrame.ErrMessage)err;
		// Error code 201 is ignored without a message; every other error shows its text in a
		// confirm dialog.
		if (errMessage.code != 201)
		{
			UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, null, (err as NetworkFrame.ErrMessage).msg);
		}
	}

	private void week_b(int _index)
	{
		// Re-selecting the shown day does nothing. Otherwise only the chosen day's light stays on,
		// and the bands redraw from the cached schedule without a request.
		if (_index != m_current_group_index)
		{
			m_current_group_index = _index;
			for (int i = 0; i < 7; i++)
			{
				if (i == m_current_group_index)
				{
					m_light_list[i].SetActive(true);
				}
				else
				{
					m_light_list[i].SetActive(false);
				}
			}
			refresh_group_lable_info();
		}
	}

	private void self_group_b()
	{
		// Jumps the panel to the player's own group; a player outside the league gets a notice
		// dialog instead.
		if (m_in_league)
		{
			m_controller.set_group(m_self_group);
		}
		else
		{
			UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, 9000401, NLocalizer.get_single().get_element(572).get_info(), false);
		}
	}

	/// <summary>
	/// _index is the band's slot from 0 to 7, as given when the bands were built.
	/// </summary>
	private void play_b(int _index)
	{
		m_info_list[_index].play_b();
	}

	private void bet_b(int _index)
	{
		m_info_list[_index].bet_b();
	}

	private void award_b()
	{
		ClientEventSys.get_single().send_event(ClientEventType.ENTER_LEAGUE_AWARD_INFO);
		UIManager.UIHandler.Instance.ShowPage("LeagueAwardPage");
	}

	private void get_award_b()
	{
		claim_my_award();
	}

	private void switch_b()
	{
		// Flips between the rank table and the schedule, and the button label changes with the
		// view.
		m_in_rank = !m_in_rank;
		if (m_in_rank)
		{
			m_rank.switch_active(true);
			m_info_root.SetActive(false);
			m_switch_label.text = NLocalizer.get_single().get_element(321).get_info();
		}
		else
		{
			m_rank.switch_active(false);
			m_info_root.SetActive(true);
			m_switch_label.text = NLocalizer.get_single().get_element(307).get_info();
		}
	}

	public void refresh_data(int _g)
	{
		// Sets the group first so that the reply is cached under it.
		m_current_group = _g;
		refresh_group_info(_g);
	}

	private void grade_b(int _grade)
	{
		m_current_grade = _grade;
		m_controller.set_grade(_grade, true);
	}

	private void award_info_del(string _op)
	{
		ClientEventSys.get_single().send_event(ClientEventType.CLOSE_LEAGUE_AWARD_INFO);
	}

	private void info_del(string _op)
	{
		ClientEventSys.get_single().send_event(ClientEventType.CLOSE_LEAGUE_INFO);
	}

	private void info_b()
	{
		UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, NLocalizer.get_single().get_info(316), NLocalizer.get_single().get_info(317), info_del, false, true, (int[])null, true);
		ClientEventSys.get_single().send_event(ClientEventType.ENTER_LEAGUE_INFO);
	}

	private void OnClickPlayerInfo(int index)
	{
		m_rank.on_click_ranker(index);
	}

	private void close_friend_detail_box()
	{
		FriendDetailBoxObj.SetActive(false);
	}

	private GameObject FriendDetailBoxObj;
	public FriendDetailBox _detailBox;

	public void show_detail_box()
	{
		// Once a detail box wrapper exists, it is reused and nothing else happens.
		if (_detailBox != null)
		{
			return;
		}
		GameObject box_obj = FriendDetailBoxObj;
		if (box_obj == null)
		{
			// The prefab is instantiated under this page, and its button messages are pointed at
			// this page so its buttons call methods here, such as analyse_b.
			GameObject prefab = Resources.Load("Prefabs/Others/FriendDetailBox") as GameObject;
			if (prefab != null)
			{
				GameObject box_instance = Instantiate(prefab) as GameObject;
				UIButtonMessage[] buttonMessages = box_instance.GetComponentsInChildren<UIButtonMessage>();
				foreach (UIButtonMessage buttonMessage in buttonMessages)
				{
					buttonMessage.target = base.gameObject;
				}
				box_instance.transform.parent = base.transform;
				box_instance.transform.localPosition = new Vector3(0f, 0f, -150f);
				box_instance.transform.localScale = Vector3.one;
				_detailBox = new FriendDetailBox(box_instance);
				FriendDetailBoxObj = box_instance;
			}
		}
		else
		{
			// The existing box object only needs a new wrapper.
			_detailBox = new FriendDetailBox(FriendDetailBoxObj);
		}
	}

	private void analyse_b()
	{
		// Does nothing until show_detail_box has created the box.
		if (_detailBox == null)
		{
			return;
		}
		_detailBox.analyse_b();
	}

	private static LeaguePageController instance = null;
}
