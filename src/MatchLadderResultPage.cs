/*
 * Shows the result screen for a ladder match. The outcome comes first from the sign of the
 * reward's magic_num, and only when that is zero from the scores and whether the player is the red
 * team. The outcome picks the win or lose root, the sound and whether the analysis button appears.
 * A nonzero magic_num is animated as a counter: Update lerps toward the target over one second and
 * writes digits through set_number into three digit sprites. OnNewPoint tears down the match and
 * opens the player record page after a short wait.
 */
using UnityEngine;
using System.Collections.Generic;
using meltania;
using GameCore;
using UIManager;

public class MatchLadderResultPage : Page
{
	private const float mc_speed = 120f;
	private const float mc_time = 1f;
    /// <summary>
    /// Passed to PlayerRecordPageController.Init in OnNewPoint.
    /// </summary>
    private int recordPlayerId = 0;
	
	private GameObject m_root;
    private GameObject m_shareButton;
    private GuiMatchInfo m_red_info;
    private GuiMatchInfo m_blue_info;

    public GameObject m_detail;
	public GameObject analy_go;

	/// <summary>
	/// Digit sprites, filled from the ones digit upward by set_number. Index 0 is the ones digit,
	/// and three entries are expected.
	/// </summary>
	public UISprite[] spirit_list;
	public UISprite flag_spirit;
	
	/// <summary>
	/// Counter state: m_target is the absolute point change, m_current the lerp start (reset to 0),
	/// and m_tick the seconds left in the animation, with -1 meaning idle.
	/// </summary>
	private int m_target;
	private int m_current;
	private float m_tick;
	
	/// <summary>
	/// Last value written by set_number, used to skip redundant sprite updates. Starting it at -1
	/// makes the first call, even with 0, always draw.
	/// </summary>
	private int m_num_record;
	
	private List<int> m_num_list = new List<int>();
	
	private GameObject m_win_root;
    private GameObject m_lose_root;
	
	void Awake()
	{
		m_red_info = new GuiMatchInfo(base.transform.FindChild("Panel2").FindChild("RedInfo").gameObject);
        m_blue_info = new GuiMatchInfo(base.transform.FindChild("Panel2").FindChild("BlueInfo").gameObject);
		
		m_win_root = base.transform.FindChild("Panel3").FindChild("WinRoot").gameObject;
		m_lose_root = base.transform.FindChild("Panel3").FindChild("LoseRoot").gameObject;
        m_shareButton = base.transform.FindChild("Panel1").FindChild("B_share").gameObject;
	}
	
	private void begin_logic()
	{
        MatchInitInfo info = MatchMain.get_single().get_match().get_match_info();
        
		m_red_info.set_info(info.red_team.get_name(), info.red_score.ToString(), info.red_score > info.blue_score);
        m_blue_info.set_info(info.blue_team.get_name(), info.blue_score.ToString(), info.blue_score > info.red_score);

		m_red_info.fade(NFadeDir.LEFT, 0.3f, 0.5f);
		m_blue_info.fade(NFadeDir.RIGHT, 0.3f, 0.5f);

        MatchInitInfo matchInfo = MatchMain.get_single().get_match().get_match_info();
        // The share button shows when the win flag equals whether the player's name matches the
        // red team's name. For example, win with the player on red gives true == true.
        if (info.win == System.String.Equals(GameInfo.mPlayerName, matchInfo.red_team.get_name()))
        {
            m_shareButton.SetActive(true);
        }
        else
        {
            m_shareButton.SetActive(false);
        }

		// A positive point change counts as a win and a negative one as a loss, whatever the
		// scores.
		if(GameInfo.mRewardInfo.magic_num > 0)
		{
            SoundMgr.get_single().play_se(SeType.UI_WIN, 0f);
	        m_win_root.SetActive(true);
	        m_lose_root.SetActive(false);
			analy_go.SetActive(false);
		}
		else if(GameInfo.mRewardInfo.magic_num < 0)
		{
            SoundMgr.get_single().play_se(SeType.UI_LOSE, 0f);
	        m_win_root.SetActive(false);
	        m_lose_root.SetActive(true);
			// The analysis button needs a benchmark on the replay info. The same test repeats in
			// every loss branch.
			if(GameInfo.mReplayInfo.benchmark != null)
			{
				analy_go.SetActive(true);
			}
			else
			{
				analy_go.SetActive(false);
			}
		}
		else
		{
			// With no point change, red wins only on a strictly higher score. On a tie or a blue
			// lead, a player who is not red gets the win display.
			if (info.red_score > info.blue_score)
			{
				if(info.red_team.get_name() == GameInfo.mPlayerName)
				{
					SoundMgr.get_single().play_se(SeType.UI_WIN, 0f);
	                m_win_root.SetActive(true);
	                m_lose_root.SetActive(false);
					analy_go.SetActive(false);
				}
				else
				{
					SoundMgr.get_single().play_se(SeType.UI_LOSE, 0f);
	                m_win_root.SetActive(false);
	                m_lose_root.SetActive(true);
					if(GameInfo.mReplayInfo.benchmark != null)
					{
						analy_go.SetActive(true);
					}
					else
					{
						analy_go.SetActive(false);
					}
				}
			}
			else
			{
				if(info.red_team.get_name() != GameInfo.mPlayerName)
				{
					SoundMgr.get_single().play_se(SeType.UI_WIN, 0f);
	                m_win_root.SetActive(true);
	                m_lose_root.SetActive(false);
					analy_go.SetActive(false);
				}
				else
				{
					SoundMgr.get_single().play_se(SeType.UI_LOSE, 0f);
	                m_win_root.SetActive(false);
	                m_lose_root.SetActive(true);
					if(GameInfo.mReplayInfo.benchmark != null)
					{
						analy_go.SetActive(true);
					}
					else
					{
						analy_go.SetActive(false);
					}
				}
			}
		}
		
		ClientEventSys.get_single().send_event(ClientEventType.ENTER_RESULT);
		
		m_current = 0;
		m_num_record = -1;
		
		m_tick = -1f;
		
		// Resets the digits to 0 before any animation, so unused higher digits read as zeros.
		foreach(UISprite sprite in spirit_list)
		{
			sprite.spriteName = "0";
			
			sprite.MakePixelPerfect();
		}
		
		GameObject newpoint = base.transform.Find("Panel2/NewPoint").gameObject;
		
		newpoint.SetActive(false);

		// A zero change leaves m_tick at -1, so Update never animates and the digits stay at 0.
		if(GameInfo.mRewardInfo.magic_num > 0)
		{
			flag_spirit.spriteName = "add";
			
			flag_spirit.MakePixelPerfect();
			
			m_target = GameInfo.mRewardInfo.magic_num;
			
			m_tick = 1f;
		}
		else if(GameInfo.mRewardInfo.magic_num < 0)
		{
			flag_spirit.spriteName = "sub";
			
			flag_spirit.MakePixelPerfect();
			
			// Stored as a positive count. The flag sprite carries the sign.
			m_target =  - GameInfo.mRewardInfo.magic_num;
			
			m_tick = 1f;
		}
	}
	
	void OnEnable()
	{
		UIHandler.Instance.SwitchBG("Bg20", isAnim);
		SoundMgr.get_single().stop_bgm(2);
    	SoundMgr.get_single().play_bgm(BgmType.LOBBY, 1);
			
		begin_logic();
	}
	
	private void Update()
	{
        m_red_info.update();
        m_blue_info.update();
		
		// The tick counts down from 1 s. At tick 0.75 the lerp factor is 0.25, so a target of 40
		// shows 10. When the tick runs out the exact target is set and the tick parks at -1.
		if(m_tick > 0f)
		{
			m_tick -= Time.deltaTime;
			
			if(m_tick <= 0f)
			{
				m_tick = -1f;
				
				set_number(m_target);
            } else
            {
				set_number((int)Mathf.Lerp(m_current, m_target, (1f - m_tick / 1f)));
			}
		}
	}
	
	/// <summary>
	/// _spec is not read.
	/// </summary>
	public void set_number(int _number, int _spec=0)
	{
		// Values above 999 are clamped because only three digit sprites exist. Negative values are
		// ignored entirely.
		if(_number > 999)
		{
			_number = 999;
		}
		
		if(_number >= 0)
		{
			if(_number != m_num_record)
			{
				m_num_record = _number;
			}
			else
			{
				return;	
			}
			m_num_list.Clear();
			
			int num = _number;
			int count = 0;
			
			// Counts decimal digits, giving at least one, so 0 still yields a single digit.
			do
			{
				num = num / 10;
				
				count ++;
			}while(num > 0);
			
			num = _number;
			
			// Splits the number most-significant first, so 57 gives the list [5, 7].
			for(int i = 0;i < count; i++)
			{
				int _base = num / (int)Mathf.Pow(10, count - 1 - i);
				
				m_num_list.Add(_base);
				
				num = num - _base * (int)Mathf.Pow(10, count - 1 - i);
			}
			
			// Writes the list reversed: for 57, spirit_list[0] gets "7" and spirit_list[1] gets
			// "5". Sprites past the digit count keep their current name.
			for(int i = 0; i < 3; i++)
			{
				if(i < m_num_list.Count)
				{
					spirit_list[i].spriteName = m_num_list[m_num_list.Count - i - 1].ToString();
				}
				
				spirit_list[i].MakePixelPerfect();				
			}
		}
	}
	
    private void close_b()
    {
		// Clears the shared return list before handing control back to the lobby. OnNewPoint does
		// the same.
		if(GameInfo.match_return_one!=null)
			GameInfo.match_return_one.Clear();    
		MatchMain.get_single().back_to_lobby();
    }

    private void highlight_b()
    {
        GameObject.Destroy(MatchMain.get_single().gameObject);
        UIHandler.Instance.ShowPage("MatchReadyPage", null, true);
    }

    private void detail_b()
    {
        UIHandler.Instance.ShowPage("MatchOverPage");
    }

    private void replay_b()
    {
        GameObject.Destroy(MatchMain.get_single().gameObject);
        UIHandler.Instance.ShowPage("MatchReadyPage", null, true);
    }
	
	private void analyse_b()
	{
		UIHandler.Instance.ShowControl("MatchAnalysePage");
	}
    private void share_b()
    {
        Single<FacebookMgr>.Instance.BuildMatchTexture(MatchMain.get_single().get_match().get_match_info());
        Single<FacebookMgr>.Instance.Share();
    }
	
	/// <summary>
	/// The order matters: pages and match state are released and LEAVE_RESULT is sent before the
	/// timer. PlayerRecordPage opens only after 0.5 s, and its callback initialises the controller
	/// and brings back the menu bar.
	/// </summary>
	public void OnNewPoint()
	{
        UIHandler.Instance.DestroyPage("MatchReadyPage");
        UIHandler.Instance.DestroyPage("MatchOverPage");
		
		if(GameInfo.match_return_one!=null)
			GameInfo.match_return_one.Clear();
			
		// oldReplayInfo is not read again. Only the null assignment affects later code.
		var oldReplayInfo = GameInfo.mReplayInfo;
        GameInfo.mReplayInfo = null;
        GameObject.Destroy(MatchMain.get_single().gameObject);
		
		ClientEventSys.get_single().send_event(ClientEventType.LEAVE_RESULT);
		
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
