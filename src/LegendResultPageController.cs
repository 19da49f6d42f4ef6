/*
 * Builds the legend battle result screen from the shared GameInfo state. Awake caches the child
 * objects and helper displays under Panel1, Panel2 and Panel3 once. SetInfo then fills them in a
 * single pass from GameInfo.mReplayInfo and GameInfo.mRewardInfo: team names, win or lose view
 * with animated stars, exp and reward displays, award slots, grade and bonus labels, and the
 * buttons to show. Update ticks the helper displays every frame so their animations progress, and
 * close_b leaves the screen for the chapter page, clearing the replay info.
 */
using UnityEngine;
using System.Collections.Generic;
using meltania;
using GameCore;
using NetworkFrame;
using ResourceLoad;
using UIManager;
public class LegendResultPageController : Page
{
	private const float mc_speed = 120.0f;
	private const float mc_time = 2.0f;
	
	private GameObject m_root;
	private GuiMatchInfo m_red_info;
	private GuiMatchInfo m_blue_info;
	private GameObject m_win_root;
	private GameObject m_lose_root;
	private GameObject m_select_card;
	private GameObject m_be_close;
	private List<UISprite> m_star_list = new List<UISprite>();
	private List<Vector3> m_star_pos_list = new List<Vector3>();
	private UILabel m_grade_label;
	private MatchResultExper m_exper;
	private MatchResultInfoer m_infoer;
	private List<GuiPropShower> m_prop_list = new List<GuiPropShower>();
	public UILabel exp_offset_label;
	public UILabel money_offset_label;
	public UILabel teamName1;
	public UILabel teamName2;
	
	public LegendResultPageController()
	{
		
	}
	
	void Awake()
	{
		// Child paths are fixed, so a renamed or moved node makes FindChild return null and the
		// chained gameObject or GetComponent access throws here.
		m_red_info = new GuiMatchInfo(transform.FindChild("Panel2").FindChild("RedInfo").gameObject);
		m_blue_info = new GuiMatchInfo(transform.FindChild("Panel2").FindChild("BlueInfo").gameObject);
		m_win_root = transform.FindChild("Panel3").FindChild("WinRoot").gameObject;
		m_lose_root = transform.FindChild("Panel3").FindChild("LoseRoot").gameObject;
		m_select_card = transform.FindChild("Panel1").FindChild("B_select").gameObject;
		m_be_close = transform.FindChild("Panel1").FindChild("B_close").gameObject;
		// The three star sprites are hidden at start and their authored local positions are saved
		// so SetInfo can reset each star before animating it.
		for(int i=1;i<=3;++i)
		{
			m_star_list.Add(m_win_root.transform.FindChild("Star"+i).GetComponent<UISprite>());
			m_star_pos_list.Add(m_star_list[i-1].transform.localPosition);
			m_star_list[i-1].enabled = false;
		}
		for(int i = 0;i<5;++i)
		{
			// Five award slots, Award1 to Award5, that SetInfo fills with equipment first and then
			// items.
			m_prop_list.Add( transform.FindChild("Panel2").FindChild("AwardRoot").FindChild("Award"+(i+1).ToString()).GetComponent<GuiPropShower>());
		}
		m_exper = new MatchResultExper(transform.FindChild("Panel2").FindChild("TeamInfo").FindChild("Exp").GetComponent<UISprite>(),
									   transform.FindChild("Panel2").FindChild("TeamInfo").FindChild("Lv").GetComponent<UILabel>());
		m_infoer = new MatchResultInfoer(transform.FindChild("Panel2").FindChild("AwardRoot").gameObject,true,false);
		m_grade_label = transform.FindChild("Panel3").FindChild("Grade").GetComponent<UILabel>();
	}
	
	
	public void SetInfo(bool win)
	{
		teamName1.text = GameInfo.mReplayInfo.teams[0].n;
		teamName2.text = GameInfo.mReplayInfo.teams[1].n;
		if(win)
		{
			SoundMgr.get_single().play_se(SeType.UI_WIN,0);
			m_win_root.SetActive(true);
			m_lose_root.SetActive(false);
			foreach(UISprite star in m_star_list)
			{
				star.enabled = false;
			}
			
			// Star i drops in from 2500 units below its rest position over 0.2 s after a delay of
			// 0.3 + 0.1·i s, and its hit sound is scheduled for the landing, so with three stars
			// the sounds play at 0.5, 0.6 and 0.7 s.
			for(int i = 0;i<GameInfo.mRewardInfo.star;++i)
			{
				// Restoring the saved position first makes the tween end at the rest position even
				// if an earlier tween left the star elsewhere.
				m_star_list[i].transform.localPosition = m_star_pos_list[i];
				m_star_list[i].enabled = true;
				iTween.MoveFrom(m_star_list[i].gameObject,iTween.Hash("position",m_star_pos_list[i]-new Vector3(0,2500,0),"time",0.2f,"delay",i*0.1f+0.3f,"islocal",true,"ignoretimescale",false));
				SoundMgr.get_single().play_se(SeType.UI_HIT,i*0.1f+0.3f+0.2f);
			}
			
		}
		else
		{
			SoundMgr.get_single().play_se(SeType.UI_LOSE,0);
			m_lose_root.SetActive(true);
			m_win_root.SetActive(false);
		}
		
		m_exper.begin(GameInfo.mRewardInfo,0.5f);
		m_infoer.begin(GameInfo.mRewardInfo,0.5f);
		// All slots are hidden and refilled from index 0; j carries over from the equipment loop
		// into the item loop, so equipment takes the first slots and only items UnionMgr marks for
		// display take the rest.
		foreach(GuiPropShower prop in m_prop_list)
		{
			prop.set_render(false);
		}
		int j = 0;
		if(GameInfo.mRewardInfo.i2 != null)
		{
			foreach(Equip equip in GameInfo.mRewardInfo.i2)
			{
				m_prop_list[j].set_info(equip.data.i[0],equip.data.n,1,equip.data.q);
				m_prop_list[j].set_render(true);
				j++;
			}
		}
		
		if(GameInfo.mRewardInfo.i1 != null)
		{
			foreach(AttElement elem in GameInfo.mRewardInfo.i1)
			{
				int idx = elem.i;
				if (Single<UnionMgr>.Instance.NeedShowIconInResult(elem.i))
				{
				    m_prop_list[j].set_info(idx, GameCore.NewStaticData.Instance.ItemDataList.GetElement(idx).n, elem.a);
				    m_prop_list[j].set_render(true);
				    j++;
				}
			}
		}
		if(GameInfo.mRewardInfo.star > 0)
		{
			// Text key is 134001 plus the star count minus one, so two stars read key 134002.
			m_grade_label.text = NLocalizer.get_single().get_info(134001+GameInfo.mRewardInfo.star-1);
			m_grade_label.enabled = true;
			if(GameInfo.mRewardInfo.star_exp_offset>0)
			{
				// A bonus of 0.25 is rounded to 25 and shown as +25%; zero or less hides the
				// label.
				exp_offset_label.text = "+"+Mathf.RoundToInt(GameInfo.mRewardInfo.star_exp_offset*100)+"%";
				exp_offset_label.enabled = true;
			}else{
				exp_offset_label.enabled = false;
			}
			if(GameInfo.mRewardInfo.star_money_offset>0)
			{
				money_offset_label.text = "+"+Mathf.RoundToInt(GameInfo.mRewardInfo.star_money_offset*100)+"%";
				money_offset_label.enabled = true;
			}else{
				money_offset_label.enabled = false;
			}
		}
		else
		{
			m_grade_label.enabled = false;
			exp_offset_label.enabled = money_offset_label.enabled = false;
		}
		
		// Only PVE replays switch between the card-select button and the close button, based on
		// whether selectCards has entries; other replay types leave both as they were.
		if(GameInfo.mReplayType == REPLAY_TYPE.PVE)
		{
			if(GameInfo.selectCards.Count>0)
			{
				m_select_card.SetActive(true);
				m_be_close.SetActive(false);
			}
			else{
				m_select_card.SetActive(false);
				m_be_close.SetActive(true);
			}
				
				
		}
		ClientEventSys.get_single().send_event(ClientEventType.ENTER_RESULT);
		
		
	}
	
	/// <summary>
	/// Every time the page is shown it hides the top title bar, switches to the Bg20 background and
	/// plays the lobby music.
	/// </summary>
	void OnEnable()
	{
		UIHandler.Instance.HideControl("TopTitleControl");
		UIHandler.Instance.SwitchBG ("Bg20",isAnim);
		SoundMgr.get_single().play_bgm(BgmType.LOBBY,1);
	}
	
	public void leave()
	{
	}
	
	/// <summary>
	/// Drives the match info panels and the exp and reward displays that SetInfo started with
	/// begin.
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
	
	/// <summary>
	/// With pending chapter card choices, the card-select page opens first and the return to
	/// LegendChapterPage and clearing of mReplayInfo run in its callback; otherwise they happen at
	/// once.
	/// </summary>
	private void close_b()
	{
		if(GameInfo.chapterSelectItems.Count > 0)
		{
			UIHandler.Instance.ShowPage("ChapterSelectCardPage", new UIManager.PageCallback(page =>
			{
				var ctrl = page.GetComponent<ChapterSelectCardPageController>();
				ctrl.Show(new System.EventHandler((object sender,System.EventArgs e)=>{
					UIHandler.Instance.ShowControl("MenuBarControl",true);
					UIHandler.Instance.ShowPage("LegendChapterPage");
					GameInfo.mReplayInfo = null;
				}));
			}));
		}else{
			UIHandler.Instance.ShowControl("MenuBarControl",true);
			UIHandler.Instance.ShowPage("LegendChapterPage");
			GameInfo.mReplayInfo = null;
		}
		
	}

}
