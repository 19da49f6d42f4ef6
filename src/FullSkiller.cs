/*
 * Plays a timed full-screen skill cutscene over a paused match, one at a time. play queues the
 * request if one is already running; otherwise it pauses the match, fades the screen, chooses the
 * character art by effect id and builds a list of timed steps. Update advances a clock, fires each
 * step once when its start time is reached and keeps calling its per-frame hook after that. At the
 * end time, finish restores every visual, resumes the match and starts the next queued request;
 * over ends a running cutscene early through the same path.
 */
using UnityEngine;
using GameCore;
using System.Collections;
using System.Collections.Generic;

public class FullSkiller : MonoBehaviour {
	private const float mc_root_time = 0.5f;
	private const float mc_back_time = 0.6f;
	
	private bool m_playing = false;
	private Queue<FullSkillInfo> m_wait_skill_list = new Queue<FullSkillInfo>();
	
	private int m_card_id = 0;
	private int m_logo = 1;
	private int m_star = 0;
	private int m_lv = 0;
	private int m_x = 0;
	
	public UITexture back;
	public UIFx bolt_fxer;
	public CardShower card;
	public UILabel m_name;
	public UIFx name_fx;
	public GameObject root;
	public UIPanel root_panel;
	public GameObject man;
	public UIFx card_light_fx;
	public UIAtlas[] atlas_list;
    public Texture2D[] tex_list;
    public Texture2D[] a_tex_list;
    public Vector2[] size_list;

	/// <summary>
	/// A value of -1 means idle, and Update only advances the clock while it is zero or more.
	/// </summary>
	private float m_time = -1;
	/// <summary>
	/// Matches the last step: root_down starts at 3.5 and slides for mc_root_time 0.5, so it ends
	/// at 4.0.
	/// </summary>
	private float m_end_time = 4.0f;
	
	private List<SimpleEffectC> m_effect_list = new List<SimpleEffectC>();
	
	private Vector3 mc_base_bpos = new Vector3(0,0,0);
	private Vector3 mc_base_epos = new Vector3(0,-550,0);
	
	private float m_root_tick = -1;
	private float m_back_tick = -1;
	
	private Vector3 mc_card_epos = new Vector3(-200, 600, -10);
	private Vector3 mc_card_bpos = new Vector3(-200, 0, -10);
	
	private Vector3 mc_name_bpos = new Vector3(150,-178,-5);
	private Vector3 mc_name_epos = new Vector3(270,-178,-5);
	private Vector3 mc_name_fx_bpos = new Vector3(146,-150,-3);
	private Vector3 mc_name_fx_epos = new Vector3(277,-150,-3);
	
	/// <summary>
	/// Defaults only; init_man_pos overwrites these for effect ids 1 to 8 before each cutscene.
	/// </summary>
	private Vector3 mc_man_bpos = new Vector3(62,-190,-3);
	private Vector3 mc_man_epos = new Vector3(225,81,-3);
	private Vector3 mc_man_epos1 = new Vector3(260,94,-3);
	private Vector3 mc_man_epos2 = new Vector3(700,100,-3);
	
	// Update is called once per frame
	void Update () {
		if(m_time >= 0)
		{
			m_time += Time.deltaTime;
			
			// The list is not sorted by time (card_drop at 1.8 follows man_out at 3.2), so every
			// entry is checked every frame; nulling fun makes each one-shot fire exactly once,
			// while update keeps running until the cutscene ends.
			for(int i=0;i<m_effect_list.Count;i++)
			{
				if(m_time >= m_effect_list[i].begin_time)
				{
					if(m_effect_list[i].fun != null)
					{
						m_effect_list[i].fun();
						m_effect_list[i].fun = null;
					}
					if(m_effect_list[i].update != null)
					{
						m_effect_list[i].update();
					}
				}
			}
			
			if(m_time >= m_end_time)
			{
				// Must be cleared before finish, since finish may start a queued cutscene that
				// sets m_time back to 0; clearing it afterwards would stop that cutscene's clock.
				m_time = -1;
				
				finish();
			}
		}
	}
	
	public void play(string _name,int _effect_id,int _card_id,int _logo,int _x,int _s,int _lv)
	{
		// A request made during playback is stored with all its arguments and replayed by finish
		// in arrival order.
		if (m_playing) {
			FullSkillInfo info = new FullSkillInfo();
			info.name = _name;
			info.effect_id = _effect_id;
			info.card_id = _card_id;
			info.logo = _logo;
			info.x = _x;
			info.s = _s;
			info.lv = _lv;
			m_wait_skill_list.Enqueue(info);
			return;
		}

		init_man_pos(_effect_id);
		
		m_playing = true;

		m_name.text = _name;
		m_card_id = _card_id;
		m_logo = _logo;
		m_x = _x;
		m_star = _s;
		m_lv = _lv;
		MatchMain.get_single().get_match().force_pause(true);
		ScreenMasker.get_single().fade_out(1.0f,0.4f,true);

		root.transform.localPosition = mc_base_bpos;
		// Effect ids start at 1, so effect 1 uses index 0 of tex_list, a_tex_list and size_list;
		// the id must be between 1 and the length of those arrays.
		man.GetComponent<UITexture>().mainTexture = tex_list[_effect_id-1];
		man.GetComponent<UITexture>().maskTexture = a_tex_list[_effect_id-1];
		man.GetComponent<UITexture>().transform.localScale = new Vector3(size_list[_effect_id-1].x,size_list[_effect_id-1].y,1);

		m_effect_list.Clear();
		// Starts the clock; the first step fires on a later Update once 0.4 seconds have passed.
		m_time = 0;
		
		SimpleEffectC temp = new SimpleEffectC();
		temp.fun = back_in;
		temp.update = back_update;
		temp.begin_time = 0.4f;
		m_effect_list.Add(temp);
		
		temp = new SimpleEffectC();
		temp.fun = name_in;
		temp.begin_time = 1;
		m_effect_list.Add(temp);
		
		temp = new SimpleEffectC();
		temp.fun = bolt_play;
		temp.begin_time = 1.2f;
		m_effect_list.Add(temp);
		
		temp = new SimpleEffectC();
		temp.fun = man_in;
		temp.begin_time = 1.5f;
		m_effect_list.Add(temp);
		
		temp = new SimpleEffectC();
		temp.fun = man_fly;
		temp.begin_time = 1.8f;
		m_effect_list.Add(temp);
		
		temp = new SimpleEffectC();
		temp.fun = man_out;
		temp.begin_time = 3.2f;
		m_effect_list.Add(temp);
		
		temp = new SimpleEffectC();
		temp.fun = card_drop;
		temp.begin_time = 1.8f;
		m_effect_list.Add(temp);
		
		temp = new SimpleEffectC();
		temp.fun = card_big;
		temp.begin_time = 1.9f;
		m_effect_list.Add(temp);
		
		temp = new SimpleEffectC();
		temp.fun = card_up;
		temp.begin_time = 3.3f;
		m_effect_list.Add(temp);
		
		// Registered last, so on its first frame Update calls root_down and then root_update, and
		// the ramp at once replaces the alpha of 1 that root_down sets.
		temp = new SimpleEffectC();
		temp.fun = root_down;
		temp.update = root_update;
		temp.begin_time = 3.5f;
		m_effect_list.Add(temp);
	}
	
	/// <summary>
	/// Runs both at the natural end and from over, and puts every element back in its hidden state
	/// before the next cutscene.
	/// </summary>
	public void finish()
	{
		MatchMain.get_single().get_match().force_pause(false);
		root.transform.localPosition = mc_base_bpos;
		card.set_info(null);
		back.alpha = 0;
		m_name.enabled = false;
		man.SetActive(false);
		bolt_fxer.set_stop(true);
		name_fx.set_stop(true);
		bolt_fxer.gameObject.SetActive(false);
		name_fx.gameObject.SetActive(false);
		card_light_fx.gameObject.SetActive(false);
		m_name.enabled = false;
		
		// Cleared before the dequeue so that the replayed play call runs at once instead of
		// queuing itself again.
		m_playing = false;
		
		if(m_wait_skill_list.Count > 0)
		{
			// Only one queued request is started here; the rest wait for that cutscene's own
			// finish.
			FullSkillInfo info = m_wait_skill_list.Dequeue();
			play(info.name,info.effect_id,info.card_id,info.logo,info.x,info.s,info.lv);
		}
	}
	
	void back_in()
	{
		back.transform.localPosition = Vector3.zero;
		back.enabled = true;
		m_back_tick = mc_back_time;
	}
	
	void back_update()
	{
		if (m_back_tick>0){ 
			m_back_tick -= Time.deltaTime;
			if (m_back_tick<=0){ 
				m_back_tick = -1;
								back.alpha = 1;
			}else { 
				// Linear fade-in over mc_back_time: 0.3 s after back_in the tick is 0.3, so alpha
				// is 1 - 0.3/0.6 = 0.5; alpha is set to exactly 1 on the last frame and the tick
				// then stays at -1.
				float t = 1-(m_back_tick/mc_back_time);
				back.alpha = t;
			}
		}
	}
	
	void name_in()
	{
		Destroy(m_name.GetComponent<NLocalizeAgent>());
		m_name.enabled = true;
		m_name.transform.localScale = new Vector3(64, 64, 1);
		m_name.transform.localPosition = mc_name_bpos;
		
		name_fx.transform.parent.localPosition = mc_name_fx_bpos;
		name_fx.gameObject.SetActive(true);
		name_fx.play(1,-1);
		
		// Both tweens last 0.2 seconds and slide the name and its effect about 120 units to the
		// right.
		iTween.MoveTo(m_name.gameObject, iTween.Hash("position",mc_name_epos,"time",0.2f,"islocal",true,"ignoretimescale",false));
		iTween.MoveTo(name_fx.transform.parent.gameObject, iTween.Hash("position",mc_name_fx_epos,"time",0.2f,"islocal",true,"ignoretimescale",false));
	}
	
	void bolt_play()
	{
		bolt_fxer.gameObject.SetActive(true);
		bolt_fxer.play(1,-1);
	}
	
	void card_drop()
	{
		card.gameObject.transform.localPosition = mc_card_bpos;
		card.gameObject.transform.localScale = new Vector3(1.5f,1.5f,1.5f);
		NetworkFrame.CommonCardData frame_card = GameCore.NewStaticData.Instance.PlayerDataList.GetElement<int, NetworkFrame.CommonCardData>(m_card_id);
		card.set_info(frame_card, m_logo, (GameCore.LayoutPosition)frame_card.c[0], m_x, m_star, m_lv);
		// Shrinks the card from 1.5 to 0.6 in 0.1 seconds; card_big at 1.9 then takes it to 0.8.
		iTween.ScaleTo(card.gameObject, new Vector3(mc_back_time,mc_back_time,mc_back_time), 0.1f);

	}
	void card_big()
	{
		iTween.ScaleTo(card.gameObject, new Vector3(0.8f,0.8f,0.8f), 0.1f);
	}
	void card_up()
	{
		iTween.MoveTo(card.gameObject, iTween.Hash("position",mc_card_epos,"time",0.5f,"islocal",true,"ignoretimescale",false));
	}
	void root_down()
	{
		root_panel.alpha = 1;
		m_root_tick = mc_root_time;
		iTween.MoveTo(root.gameObject, iTween.Hash("position",mc_base_epos,"time",mc_root_time,"islocal",true,"ignoretimescale",false));
	}
	void root_update()
	{
		// Same linear ramp as back_update, over mc_root_time: 0.25 s after root_down, alpha is
		// 0.5.
		if (m_root_tick>0){ 
			m_root_tick -= Time.deltaTime;
			if (m_root_tick<=0){ 
				m_root_tick = -1;
				root_panel.alpha = 1;
			}else { 
				float t = 1-(m_root_tick/mc_root_time);
				root_panel.alpha = t;
			}
		}
	}
	
	void man_in()
	{
		man.transform.localPosition = mc_man_bpos;
		man.SetActive(true);
		iTween.MoveTo(man.gameObject, iTween.Hash("position",mc_man_epos,"time",0.3f,"islocal",true,"ignoretimescale",false));
	}
	
	void man_fly()
	{
		iTween.MoveTo(man.gameObject, iTween.Hash("position",mc_man_epos1,"time",1.6f,"islocal",true,"ignoretimescale",false));
	}
	
	void man_out()
	{
		// Fades the screen back in over 0.4 seconds while the character slides out.
		ScreenMasker.get_single().fade_in(0.4f,true);
		iTween.MoveTo(man.gameObject, iTween.Hash("position",mc_man_epos2,"time",0.3f,"islocal",true,"ignoretimescale",false));
	}
	
	public void release()
	{
		// Unloads the shared texture and atlas assets before destroying this object.
		Resources.UnloadAsset(back.mainTexture);
		Resources.UnloadAsset(man.GetComponent<UITexture>().mainTexture);
		foreach(UIAtlas i in atlas_list)
		{
			Resources.UnloadAsset(i.texture);
			Resources.UnloadAsset(i.spriteMaterial);
		}
		foreach(Texture2D i in tex_list)
		{
			Resources.UnloadAsset(i);
		}
		Destroy(gameObject);
	}
	
	/// <summary>
	/// Does nothing when idle; otherwise it stops the clock, fades in faster than man_out does and
	/// runs finish, which also starts any queued cutscene.
	/// </summary>
	public void over()
	{
		if(m_playing)
		{
			m_time = -1;

			ScreenMasker.get_single().fade_in(0.2f,true);
			
			m_playing = false;

			finish();
		}
	}

	/// <summary>
	/// Ids outside 1 to 8 change nothing, so the character reuses the positions from the previous
	/// cutscene or the field defaults.
	/// </summary>
	private void init_man_pos(int _effect_id){
		switch(_effect_id)
		{
		case 1:
			mc_man_bpos = new Vector3(0,-195,-3);
			mc_man_epos = new Vector3(190,5,-3);
			mc_man_epos1 = new Vector3(200,15,-3);
			mc_man_epos2 = new Vector3(600,200,-3);
			break;
		case 2:
			mc_man_bpos = new Vector3(500,0,-3);
			mc_man_epos = new Vector3(305,9,-3);
			mc_man_epos1 = new Vector3(307,20,-3);
			mc_man_epos2 = new Vector3(150,600,-3);
			break;
		case 3:
			mc_man_bpos = new Vector3(62,-400,-3);
			mc_man_epos = new Vector3(110,-13,-3);
			mc_man_epos1 = new Vector3(110,-36,-3);
			mc_man_epos2 = new Vector3(700,100,-3);
			break;
		case 4:
			mc_man_bpos = new Vector3(120,0,-3);
			mc_man_epos = new Vector3(180,0,-3);
			mc_man_epos1 = new Vector3(185,0,-3);
			mc_man_epos2 = new Vector3(600,0,-3);
			break;
		case 5:
			mc_man_bpos = new Vector3(150,-170,-3);
			mc_man_epos = new Vector3(240,0,-3);
			mc_man_epos1 = new Vector3(250,20,-3);
			mc_man_epos2 = new Vector3(340,620,-3);
			break;
		case 6:
			mc_man_bpos = new Vector3(45,0,-3);
			mc_man_epos = new Vector3(180,-60,-3);
			mc_man_epos1 = new Vector3(255,-60,-3);
			mc_man_epos2 = new Vector3(700,-60,-3);
			break;
		case 7:
			mc_man_bpos = new Vector3(32,-5,-3);
			mc_man_epos = new Vector3(180,-25,-3);
			mc_man_epos1 = new Vector3(210,-45,-3);
			mc_man_epos2 = new Vector3(330,-520,-3);
			break;
		case 8:
			mc_man_bpos = new Vector3(190,-130,-3);
			mc_man_epos = new Vector3(190,25,-3);
			mc_man_epos1 = new Vector3(190,90,-3);
			mc_man_epos2 = new Vector3(190,640,-3);
			break;
		}
	}
}
