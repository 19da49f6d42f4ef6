/*
 * Shows the result screen for a league match. It reads the current match info and the reward info
 * in GameInfo, then runs staggered star drop-ins on a win. It fills up to five award slots with
 * equipment and then items, shows a grade with its experience and money bonuses, and sets the
 * detail, analysis, share and card-selection buttons according to outcome and replay type. Two
 * helpers, MatchResultExper and MatchResultInfoer, are started here and advanced every frame in
 * Update with the team panels. OnNewPoint tears down the match and opens the player record page.
 */
using UnityEngine;
using System.Collections.Generic;
using meltania;
using GameCore;
using UIManager;
using NetworkFrame;

public class MatchLeagueResultPage : Page
{
	private const float mc_speed = 120f;
	private const float mc_time = 2f;

	public GameObject detal_go;
	public GameObject analy_go;
	
	private GameObject m_root;
    private GameObject m_shareButton;
    private GuiMatchInfo m_red_info;
    private GuiMatchInfo m_blue_info;
	
	/// <summary>
	/// Star1 to Star3 under WinRoot, with their resting local positions kept alongside. begin_logic
	/// resets each star to its stored position before tweening.
	/// </summary>
	List<UISprite> m_star_list = new List<UISprite>();
	List<Vector3> m_star_pos_list = new List<Vector3>();
	
	/// <summary>
	/// Five award slots. begin_logic fills them in order with a single shared index.
	/// </summary>
	List<GuiPropShower> m_prop_list = new List<GuiPropShower>();

    private 
    GameObject m_win_root;
    private
    GameObject m_lose_root;
	
	private GameObject m_select_card;
	private GameObject m_be_close;
	
	private UILabel m_grade_label;

    private int recordPlayerId = 0;
	
	private MatchResultExper m_exper;
	private MatchResultInfoer m_infoer;
	
	public UILabel exp_offset_label;
	public UILabel money_offset_label;
	
	public GameObject fullStarInfo;
	public UILabel fullStarInfoLabel;
	
	void Awake()
	{
		m_red_info = new GuiMatchInfo(base.transform.FindChild("Panel2").FindChild("RedInfo").gameObject);
        m_blue_info = new GuiMatchInfo(base.transform.FindChild("Panel2").FindChild("BlueInfo").gameObject);
		
		m_win_root = base.transform.FindChild("Panel3").FindChild("WinRoot").gameObject;
		m_lose_root = base.transform.FindChild("Panel3").FindChild("LoseRoot").gameObject;
		
		m_select_card = base.transform.FindChild("Panel1").FindChild("B_select").gameObject;
		m_be_close = base.transform.FindChild("Panel1").FindChild("B_close").gameObject;
        m_shareButton = base.transform.FindChild("Panel1").FindChild("B_share").gameObject;
		
		// Loop runs i = 1..3 to match the child names, so list entries sit at i - 1. The stars
		// start hidden.
		for(int i = 1; i < 4; i ++)
		{
			m_star_list.Add(m_win_root.transform.FindChild("Star" + i).GetComponent<UISprite>());
			m_star_pos_list.Add(m_star_list[i - 1].transform.localPosition);
			
			m_star_list[i - 1].enabled = false;
		}
		
		for(int i = 0; i < 5; i ++)
		{
			
			m_prop_list.Add(base.transform.FindChild("Panel2").FindChild("AwardRoot").FindChild("Award" + (i + 1).ToString()).GetComponent<GuiPropShower>());
		}
		
		m_exper = new MatchResultExper(
			base.transform.FindChild("Panel2").FindChild("TeamInfo").FindChild("Exp").GetComponent<UISprite>(),
			base.transform.FindChild("Panel2").FindChild("TeamInfo").FindChild("Lv").GetComponent<UILabel>());
		
		m_infoer = new MatchResultInfoer(base.transform.FindChild("Panel2").FindChild("AwardRoot").gameObject, true, false);
		
		m_grade_label = base.transform.FindChild("Panel3").FindChild("Grade").GetComponent<UILabel>();
		
		// fullStarInfo is a public field, so it must be assigned before Awake runs, or this call
		// throws.
		fullStarInfo.SetActive(false);
	}
	
	private void begin_logic()
	{
        MatchInitInfo info = MatchMain.get_single().get_match().get_match_info();

		m_red_info.set_info(MatchMain.get_single().get_match().get_match_info().red_team.get_name(), info.red_score.ToString(), info.red_score > info.blue_score);
        m_blue_info.set_info(MatchMain.get_single().get_match().get_match_info().blue_team.get_name(), info.blue_score.ToString(), info.blue_score > info.red_score);

		m_red_info.fade(NFadeDir.LEFT, 0.3f, 0.5f);
		m_blue_info.fade(NFadeDir.RIGHT, 0.3f, 0.5f);
        MatchInitInfo matchInfo = MatchMain.get_single().get_match().get_match_info();
        // The share button shows when the win flag equals whether the player's name matches the
        // red team's name.
        if (info.win == System.String.Equals(GameInfo.mPlayerName, matchInfo.red_team.get_name()))
        {
            m_shareButton.SetActive(true);
        }
        else
        {
            m_shareButton.SetActive(false);
        }
		
		if (info.win)
		{
			
			
			int star = GameInfo.mRewardInfo.star;
			
            SoundMgr.get_single().play_se(SeType.UI_WIN, 0f);
	        m_win_root.SetActive(true);
	        m_lose_root.SetActive(false);
			
			foreach(UISprite g in m_star_list)
			{
				g.enabled = false;
			}
			
			// Stars drop in from 2500 units below, one every 0.1 s after a 0.3 s delay. Each hit
			// sound plays 0.2 s after its star starts, at 0.5, 0.6 and 0.7 s.
			for(int i = 0; i < star; i ++)
			{
				m_star_list[i].transform.localPosition = m_star_pos_list[i];
				
				m_star_list[i].enabled = true;
				
				iTween.MoveFrom(m_star_list[i].gameObject, iTween.Hash(			
				   "position", m_star_pos_list[i] - new Vector3(0f, 2500f, 0f),
				   "time", 0.2f,
				   "delay", i * 0.1f + 0.3f,
				   "islocal", true,
				   "ignoretimescale", false
				));
				
				SoundMgr.get_single().play_se(SeType.UI_HIT, i * 0.1f + 0.5f);
			}

			// Short of three stars outside boss replays, the hint shows the text of the current
			// section's third star entry.
			if(star < 3 && GameInfo.mReplayType != REPLAY_TYPE.BOSS)
			{
				fullStarInfoLabel.text = GameInfo.CurSection.star[2].d;
				
				fullStarInfo.SetActive(true);
			}
			else
			{
				fullStarInfoLabel.text = string.Empty;
				
				fullStarInfo.SetActive(false);
			}
			
			detal_go.SetActive(true);
			analy_go.SetActive(false);
		}
		else
		{
            SoundMgr.get_single().play_se(SeType.UI_LOSE, 0f);
            m_lose_root.SetActive(true);
            m_win_root.SetActive(false);
			
			ClientEventSys.get_single().send_event(ClientEventType.LEAGUE_FAIL);
			
			detal_go.SetActive(true);
			analy_go.SetActive(true);
		}
		
		// Analysis is shown only for normal replay types, which overrides the loss branch above.
		if(GameInfo.mReplayType != REPLAY_TYPE.NORMAL)
		{
			analy_go.SetActive(false);
		}
		
		
		// Both helpers animate from the same reward data after a 0.5 s delay. Update then advances
		// them.
		m_exper.begin(GameInfo.mRewardInfo, 0.5f);
		
		m_infoer.begin(GameInfo.mRewardInfo, 0.5f);
		
		foreach(GuiPropShower g in m_prop_list)
		{
			g.set_render(false);
		}
		
		int index = 0;
		
		// Equipment fills slots first and attribute items follow, sharing one index. The five
		// slots must cover both lists together.
		if (GameInfo.mRewardInfo.i2 != null)
		{
			foreach(Equip eq in GameInfo.mRewardInfo.i2)
			{
				m_prop_list[index].set_info(eq.data.i[0], eq.data.n, 1, eq.data.q);
				m_prop_list[index].set_render(true);
				
				index ++;
			}
		}
		if(GameInfo.mRewardInfo.i1 != null)
		{
			foreach(AttElement att in GameInfo.mRewardInfo.i1)
			{
				int iconId = (int)att.i;
				
				// Items the union manager hides get no slot and don't advance the index.
				if(Single<UnionMgr>.Instance.NeedShowIconInResult(att.i))
				{
					m_prop_list[index].set_info(iconId, NewStaticData.Instance.ItemDataList.GetElement(iconId).n, att.a);
					m_prop_list[index].set_render(true);
	
					index ++;
				}
			}
		}

		if (GameInfo.mRewardInfo.star > 0 && GameInfo.mReplayType == REPLAY_TYPE.NORMAL)
		{
			// The grade text id is offset by star count: 1 star gives 134001 and 3 stars give
			// 134003.
			m_grade_label.text = NLocalizer.get_single().get_info(134001 + GameInfo.mRewardInfo.star - 1);
			m_grade_label.enabled = true;
			
			if(GameInfo.mRewardInfo.star_exp_offset > 0.0f)
			{
				// Bonuses are fractions shown as whole percents: 0.25 gives "+25%". A zero or
				// negative bonus hides its label.
				exp_offset_label.text = "+" + Mathf.RoundToInt(GameInfo.mRewardInfo.star_exp_offset * 100.0f) + "%";
				exp_offset_label.enabled = true;
			}
			else
			{
				exp_offset_label.enabled = false;
			}
			
			if(GameInfo.mRewardInfo.star_money_offset > 0.0f)
			{
				money_offset_label.text = "+" + Mathf.RoundToInt(GameInfo.mRewardInfo.star_money_offset * 100.0f) + "%";
				money_offset_label.enabled = true;
			}
			else
			{
				money_offset_label.enabled = false;
			}
		}
		else
		{
			// Non-normal replays always show the grade label, even with zero stars, where the id
			// is 134000. Bonuses are never shown for them.
			if(GameInfo.mReplayType != REPLAY_TYPE.NORMAL)
			{
				m_grade_label.text = NLocalizer.get_single().get_info(134001 + GameInfo.mRewardInfo.star - 1);
				m_grade_label.enabled = true;
				exp_offset_label.enabled = false;
				money_offset_label.enabled = false;
			}
			else
			{
				m_grade_label.enabled = false;
				exp_offset_label.enabled = false;
				money_offset_label.enabled = false;
			}
		}
		
		// The defaults are close shown and select hidden. Only normal replays with pending card
		// choices swap the two.
		m_select_card.SetActive(false);
		m_be_close.SetActive(true);
		
		if(GameInfo.mReplayType == REPLAY_TYPE.NORMAL)
		{		
			if(GameInfo.selectCards.Count > 0)
			{
				m_select_card.SetActive(true);
				m_be_close.SetActive(false);
			}
			else
			{
				m_select_card.SetActive(false);
				m_be_close.SetActive(true);
			}
		}
		
		GameObject newpoint = base.transform.Find("Panel2/AwardRoot/NewPoint").gameObject;
		
		newpoint.SetActive(false);
		
		ClientEventSys.get_single().send_event(ClientEventType.ENTER_RESULT);
	}
	
	void OnEnable()
	{
		UIHandler.Instance.SwitchBG("Bg20", isAnim);
		SoundMgr.get_single().stop_bgm(2);
    	SoundMgr.get_single().play_bgm(BgmType.LOBBY, 1);
			
		begin_logic();
	}
	
	/// <summary>
	/// leave and render have empty bodies.
	/// </summary>
	public void leave()
	{
	}
	
	/// <summary>
	/// Advances the panel fades and both reward helpers each frame. m_exper and m_infoer are built
	/// in Awake, so this relies on Awake having run.
	/// </summary>
	public void Update()
	{
        m_red_info.update();
        m_blue_info.update();
		
		m_exper.update();
		
		m_infoer.update();
	}

	public void render()
	{
	}
	
    private void close_b()
    {
		if(GameInfo.match_return_one!=null)
			GameInfo.match_return_one.Clear();
			
        MatchMain.get_single().back_to_lobby();
    }

    private void highlight_b()
    {
        GameObject.Destroy(MatchMain.get_single().gameObject);
        // The false third argument differs from the other result pages, which pass true.
        UIHandler.Instance.ShowPage("MatchReadyPage", null, false);
    }

    private void detail_b()
    {
        UIHandler.Instance.ShowPage("MatchOverPage");
    }
	
	private void analyse_b()
	{
		UIHandler.Instance.ShowControl("MatchAnalysePage");
	}

    private void replay_b()
    {
        GameObject.Destroy(MatchMain.get_single().gameObject);
        UIHandler.Instance.ShowPage("MatchReadyPage", null, false);
    }

    private void share_b()
    {
        Single<FacebookMgr>.Instance.BuildMatchTexture(MatchMain.get_single().get_match().get_match_info());
        Single<FacebookMgr>.Instance.Share();
    }
	
	/// <summary>
	/// This does the same teardown as the ladder page, except the return list is cleared after
	/// LEAVE_RESULT is sent.
	/// </summary>
	public void OnNewPoint()
	{
        UIHandler.Instance.DestroyPage("MatchReadyPage");
        UIHandler.Instance.DestroyPage("MatchOverPage");
		
		var oldReplayInfo = GameInfo.mReplayInfo;
        GameInfo.mReplayInfo = null;
        GameObject.Destroy(MatchMain.get_single().gameObject);
		
		ClientEventSys.get_single().send_event(ClientEventType.LEAVE_RESULT);
		
		if(GameInfo.match_return_one!=null)
			GameInfo.match_return_one.Clear();
		
		Single<TimerMgr>.Instance.Wait(0.5f, delegate()
			{
				
				UIHandler.Instance.ShowPage("PlayerRecordPage", delegate(GameObject page)
						{
							page.GetComponent<PlayerRecordPageController>().Init(recordPlayerId);
					        UIHandler.Instance.ShowControl("MenuBarControl", true);					
						});
			});
    }
}
