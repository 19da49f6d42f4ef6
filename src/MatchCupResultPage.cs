/*
 * Shows the result screen for a cup match. When the page is enabled it reads the current match
 * info from MatchMain, fills and fades in the two team panels, and picks the win or lose root and
 * sound from the win flag. It then fills award slots from the reward info in GameInfo. For
 * gold-cup replays it also sizes a clipped panel and chooses between the card-selection and close
 * buttons. Awake caches the children that begin_logic and Update rely on, and the _b handlers
 * leave the page.
 */
using UnityEngine;
using System.Collections.Generic;
using meltania;
using GameCore;
using UIManager;

public class MatchCupResultPage : Page
{
	private const float mc_speed = 120f;
	private const float mc_time = 2f;

	
	private GameObject m_root;
    private GuiMatchInfo m_red_info;
    private GuiMatchInfo m_blue_info;

    private 
    GameObject m_win_root;
    private
    GameObject m_lose_root;
	
	private GameObject m_be_close;
	private GameObject m_select_card;
	
	private GameObject m_slider;
	
	/// <summary>
	/// Public award slots. begin_logic hides every one, then fills them in order through child
	/// objects named Text (UILabel) and Item (UISprite).
	/// </summary>
	public List<GameObject> m_award_label;
	
	/// <summary>
	/// The fixed child paths must exist: FindChild returns null for a missing child, and the
	/// following .gameObject access then throws here.
	/// </summary>
	void Awake()
	{
		m_red_info = new GuiMatchInfo(base.transform.FindChild("Panel2").FindChild("RedInfo").gameObject);
        m_blue_info = new GuiMatchInfo(base.transform.FindChild("Panel2").FindChild("BlueInfo").gameObject);
		
		m_win_root = base.transform.FindChild("Panel3").FindChild("WinRoot").gameObject;
		m_lose_root = base.transform.FindChild("Panel3").FindChild("LoseRoot").gameObject;
		
		m_be_close = base.transform.FindChild("Panel1").FindChild("B_close").gameObject;
		m_select_card = base.transform.FindChild("Panel1").FindChild("B_select_card").gameObject;
		
		m_slider = base.transform.FindChild("Panel4").gameObject;
	}
	
	private void begin_logic()
	{
        MatchInitInfo info = MatchMain.get_single().get_match().get_match_info();
        
		// Each side is flagged as winner only on a strictly higher score, so a tie flags neither
		// side.
		m_red_info.set_info(MatchMain.get_single().get_match().get_match_info().red_team.get_name(), info.red_score.ToString(), info.red_score > info.blue_score);
        m_blue_info.set_info(MatchMain.get_single().get_match().get_match_info().blue_team.get_name(), info.blue_score.ToString(), info.blue_score > info.red_score);

		m_red_info.fade(NFadeDir.LEFT, 0.3f, 0.5f);
		m_blue_info.fade(NFadeDir.RIGHT, 0.3f, 0.5f);

		// The win flag, not the score comparison above, picks the root and the sound.
		if (info.win)
		{
            SoundMgr.get_single().play_se(SeType.UI_WIN, 0f);
            m_win_root.SetActive(true);
            m_lose_root.SetActive(false);
		}
		else
		{
            SoundMgr.get_single().play_se(SeType.UI_LOSE, 0f);
            m_win_root.SetActive(false);
            m_lose_root.SetActive(true);
		}
		
		ClientEventSys.get_single().send_event(ClientEventType.ENTER_RESULT);
		
		//奖励信息部分

		for(int i = 0; i < m_award_label.Count; i++)
		{
			m_award_label[i].SetActive(false);	
		}
		
		int index  = 0;
		// magic_str is read as pairs of key then count. The Count - 1 bound skips a trailing
		// unpaired entry, so 5 entries give pairs at 0 and 2 only.
		for(int i = 0; i < GameInfo.mRewardInfo.magic_str.Count - 1; i += 2)
		{
			// Stops once every slot is filled. Keys the union manager hides don't use up a slot,
			// so slot index and pair index can differ.
			if (index >= m_award_label.Count)	break;
			
			if(Single<UnionMgr>.Instance.NeedShowIconInResult(NewStaticData.Instance.GetIconID(GameInfo.mRewardInfo.magic_str[i])))
			{
				m_award_label[index].SetActive(true);
				
				m_award_label[index].transform.Find("Text").GetComponent<UILabel>().text = "x " + GameInfo.mRewardInfo.magic_str[i + 1].ToString();
				
				m_award_label[index].transform.Find("Item").GetComponent<UISprite>().spriteName = NewStaticData.Instance.GetIconID(GameInfo.mRewardInfo.magic_str[i]).ToString();
				
				m_award_label[index].transform.Find("Item").GetComponent<UISprite>().MakePixelPerfect();
				
				index ++;
			}
		}
		
		if(GameInfo.mReplayType == REPLAY_TYPE.GOLDCUP)
		{
			m_slider.gameObject.SetActive(info.win);
			
			UIPanel panel = m_slider.GetComponent<UIPanel>();
			
			Vector4 clip = panel.clipRange;
			
			// Clip height grows with the replay level: level 0 gives 500 * 1 / 3 ≈ 166.7, and
			// level 2 gives the full 500.
			clip.w = (500.0F * (GameInfo.mReplayLevel + 1.0F) / 3.0F);
			
			panel.clipRange = clip;
			
			// Pending card choices swap the close button for the card-selection button. Outside
			// gold-cup replays neither button is touched here.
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
	}
	
	/// <summary>
	/// Unity runs Awake before the first OnEnable, so the cached objects exist. The whole result is
	/// rebuilt on every enable.
	/// </summary>
	void OnEnable()
	{
		UIHandler.Instance.SwitchBG("Bg20", isAnim);
		SoundMgr.get_single().stop_bgm(2);
    	SoundMgr.get_single().play_bgm(BgmType.LOBBY, 1);
			
		begin_logic();
	}
	
    /// <summary>
    /// Drives the fades started in begin_logic once per frame.
    /// </summary>
    private void Update()
    {
        m_red_info.update();
        m_blue_info.update();
    }
	
    private void close_b()
    {      
        MatchMain.get_single().back_to_lobby();
    }

    private void highlight_b()
    {
        // The match object is destroyed before MatchReadyPage is shown. replay_b does exactly the
        // same.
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
}
