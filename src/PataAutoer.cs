/*
 * Plays the result of an automatic climb from one floor to another. It moves a progress thumb and
 * bar, scrolls a list of cleared floors and fills up to six reward slots. play resets the view,
 * hides the menu bar and starts a countdown. The owner's per-frame call to update then animates
 * that countdown. At zero it snaps to the end, shows the totals and button, refreshes the coin
 * label and restores the menu bar.
 */
using UnityEngine;
using System.Collections.Generic;
using ResourceLoad;

public class PataAutoer
{
	GameObject m_go=null;
	
	bool m_actvie = false;
	
	UISprite m_flag = null;
	
	UISprite m_line = null;
	
	UILabel m_info = null;
	
	UILabel m_target = null;
	
	NetworkFrame.MsgPataAutoResult m_result = null;
	
	int m_begin = -1;
	int m_end = -1;
	/// <summary>
	/// Seconds left in the current animation; update does nothing while it is zero or below, and -1
	/// marks idle.
	/// </summary>
	float m_tick = -1;
	/// <summary>
	/// Full length of the animation, set together with m_tick in play, so the progress fraction
	/// runs from 0 to 1.
	/// </summary>
	float m_time = 5.0f;
	
	/// <summary>
	/// Upward scroll speed of the floor list, in local units per second.
	/// </summary>
	const float mc_info_speed = 100;
	/// <summary>
	/// Lower bound on the floor count used for the duration, so short runs still animate for 8 ×
	/// 0.3 = 2.4 seconds.
	/// </summary>
	const int mc_max_num = 8;
	const float mc_line_height = 30;
	
	/// <summary>
	/// Start and end local positions of the progress thumb; update lerps between them.
	/// </summary>
	Vector3 m_flag_bpos = new Vector3(26, 5);
	Vector3 m_flag_epos = new Vector3(630, 5);
	
	/// <summary>
	/// Start and end local scales of the bar fill; only x changes, growing from 15 to 615.
	/// </summary>
	Vector3 m_line_blenght = new Vector3(15,14,1);
	Vector3 m_line_elenght = new Vector3(615, 14, 1);
	
	Vector3 m_info_bpos;
	
	Vector3 mc_info_bpos = new Vector3(-28, -130, 0);
	
	List<GameObject> m_reward = new List<GameObject>();
	
	GameObject m_total_go;
	GameObject m_double_go;
	GameObject m_button_go;
	
	/// <summary>
	/// Expects the fixed child hierarchy named here; a missing child makes FindChild return null
	/// and the next call in the chain fail. All six reward slots start hidden until play fills
	/// them.
	/// </summary>
	public PataAutoer(GameObject _go)
	{
		m_go = _go;
		
		m_flag = m_go.transform.FindChild("bar").FindChild("Thumb").GetComponent<UISprite>();
		m_line = m_go.transform.FindChild("bar").FindChild("Front").GetComponent<UISprite>();
		
		m_info = m_go.transform.FindChild("Panel").FindChild("Info").GetComponent<UILabel>();
		
		m_target = m_go.transform.FindChild("Level").GetComponent<UILabel>();
		
		m_total_go = m_go.transform.FindChild("Total").gameObject;
		
		m_double_go = m_total_go.transform.FindChild("Double").gameObject;
		
		m_button_go = m_go.transform.FindChild("Button").gameObject;
		
		m_reward.Add(m_go.transform.FindChild("Total").FindChild("reward1").gameObject);
		m_reward.Add(m_go.transform.FindChild("Total").FindChild("reward2").gameObject);
		
		m_reward.Add(m_go.transform.FindChild("Total").FindChild("reward3").gameObject);
		m_reward.Add(m_go.transform.FindChild("Total").FindChild("reward4").gameObject);
		m_reward.Add(m_go.transform.FindChild("Total").FindChild("reward5").gameObject);
		m_reward.Add(m_go.transform.FindChild("Total").FindChild("reward6").gameObject);
		
		for (int i = 0; i < m_reward.Count; i++)
		{
			m_reward[i].SetActive(false);
		}
	}
	
	public void update()
	{
		if (m_tick > 0)
		{
		    m_tick -= Time.deltaTime;
			
			// On the last frame the thumb and bar snap to their exact end values. The lerp
			// fraction seldom lands on exactly 1. It then reveals the totals and button and shows
			// the menu bar that play hid.
			if (m_tick <= 0) 
			{
				m_tick = -1;
         		m_flag.transform.localPosition = m_flag_epos;
			    m_line.transform.localScale = m_line_elenght;
			
			    m_total_go.SetActive(true);
			    m_button_go.SetActive(true);
			
			    PataPageControl.get_single().m_money_line.text = GameCore.GameInfo.Bank.Pata_Coin.ToString();
				
				UIManager.UIHandler.Instance.ShowControl("MenuBarControl", true);
			
			}
			else
			{
			    // The progress fraction is elapsed time over total; with m_time 9 and m_tick 4.5
			    // the thumb sits halfway between its two positions.
			    m_flag.transform.localPosition = Vector3.Lerp(m_flag_bpos, m_flag_epos, (m_time - m_tick)/m_time);	
			    m_line.transform.localScale = Vector3.Lerp(m_line_blenght, m_line_elenght, (m_time - m_tick)/m_time);
			
			    // The floor list scrolls at a constant speed, independent of the progress
			    // fraction.
			    m_info.transform.localPosition += new Vector3(0, Time.deltaTime  * mc_info_speed, 0);
			}
		}
	}	
	
	/// <summary>
	/// Shows the menu bar again when leaving while this view is active, because play hides it and
	/// only the end of the animation shows it.
	/// </summary>
	public void page_leave()
	{
		if (m_actvie)
		{
			UIManager.UIHandler.Instance.ShowControl("MenuBarControl", true);
		}
	}
	
	public void switch_active(bool _active)
	{
		m_go.SetActive(_active);
		
		m_actvie = _active;
	}
	
	/// <summary>
	/// Starts the result animation for a climb from _begin to _res.floor. It resets the view, fills
	/// the reward slots, builds the floor list and starts the countdown that update consumes.
	/// </summary>
	public void play(NetworkFrame.MsgPataAutoResult _res, int _begin,
		List<NetworkFrame.AttElement> _change_att_list)
	{
		m_button_go.SetActive(false);
		
		m_total_go.SetActive(false);
		
		UIManager.UIHandler.Instance.HideControl("MenuBarControl");
		
		m_info.text = string.Empty;
		
		m_info.transform.localPosition = mc_info_bpos;			
		
		m_result = _res;
		
		m_begin = _begin;
		m_end = _res.floor;
	
	    m_target.text = string.Format(NLocalizer.get_single().get_info(534), m_end);
		
		// The duration is 0.3 s per floor, with eight floors as the minimum. Begin 10, floor 40
		// gives max(8, 30) × 0.3 = 9 s; begin 10, floor 12 gives 2.4 s.
		m_time = m_tick = Mathf.Max(mc_max_num, _res.floor - _begin) * 0.3f;
		
		m_flag.transform.localPosition = m_flag_bpos;
		
		m_line.transform.localScale = m_line_blenght;
		
		int itemIndex = 0;
		
		// Changed attributes fill the slots first, skipping zero amounts and ids that
		// NeedShowIconInResult rejects; itemIndex < 6 caps them at the six slots.
		for(int i=0;i<_change_att_list.Count;++i)
		{
			if(_change_att_list[i].a != 0 && Single<UnionMgr>.Instance.NeedShowIconInResult(_change_att_list[i].i) && itemIndex < 6)
			{
				m_reward[itemIndex].SetActive(true);
				// The fragment marker is set in both branches because slots keep their state
				// between runs.
				if(GameCore.NewStaticData.Instance.IsItemByID(_change_att_list[i].i) && GameCore.GameInfo.GetFlagmentType(_change_att_list[i].i) != 0)
					 m_reward[itemIndex].transform.FindChild("IsFlagment").gameObject.SetActive(true);
				else
					 m_reward[itemIndex].transform.FindChild("IsFlagment").gameObject.SetActive(false);
			    int id = 	_change_att_list[i].i;
			    // Id 30002 loads the icon of 30001, while the label still shows its own amount.
			    if(_change_att_list[i].i == 30002)
					id = 30001;
				// The callback uses the slot taken here, so a load that finishes after the loop
				// has advanced still lands on its own slot.
				int slot = itemIndex;
				SpriteHandler.Instance.LoadIcon(id, (atlas,sprite)=>{
					m_reward[slot].transform.FindChild("Item").GetComponent<UISprite>().atlas = atlas;
					m_reward[slot].transform.FindChild("Item").GetComponent<UISprite>().SetAtlasSprite(sprite);
					m_reward[slot].transform.FindChild("Item").GetComponent<UISprite>().Make3DPixelPerfect();	
				});
				m_reward[itemIndex].transform.FindChild("Label").GetComponent<UILabel>().text = _change_att_list[i].a.ToString();
				itemIndex++;
			}
		}
		
		// Result items from i2 take whatever slots the attribute list left, under the same cap and
		// visibility filter.
		for (int i = 0; i < m_result.i2.Count; i++) 
		{
			if (itemIndex < 6 && Single<UnionMgr>.Instance.NeedShowIconInResult(m_result.i2[i].i))
			{
				m_reward[itemIndex].SetActive(true);
			    if(GameCore.NewStaticData.Instance.IsItemByID(m_result.i2[i].i) && GameCore.GameInfo.GetFlagmentType(m_result.i2[i].i) != 0)
					 m_reward[itemIndex].transform.FindChild("IsFlagment").gameObject.SetActive(true);
				else
					 m_reward[itemIndex].transform.FindChild("IsFlagment").gameObject.SetActive(false);
			    int id = 	m_result.i2[i].i;
			    if(m_result.i2[i].i == 30002)
					id = 30001;
				int slot = itemIndex;
				SpriteHandler.Instance.LoadIcon(id, (atlas,sprite)=>{
					m_reward[slot].transform.FindChild("Item").GetComponent<UISprite>().atlas = atlas;
					m_reward[slot].transform.FindChild("Item").GetComponent<UISprite>().SetAtlasSprite(sprite);
					m_reward[slot].transform.FindChild("Item").GetComponent<UISprite>().Make3DPixelPerfect();	
				}); 
				m_reward[itemIndex].transform.FindChild("Label").GetComponent<UILabel>().text = m_result.i2[i].num.ToString();
				itemIndex++;
			}
		}
		
		// Adds one localized line per floor climbed, numbered m_begin + 1 through floor; if floor
		// is not above _begin the list stays empty.
		for (int i = 0; i < _res.floor - _begin; ++i) 
		{
	        string _s = string.Format(NLocalizer.get_single().get_info(53058) + "\n", m_begin + i + 1);
			
			m_info.text += _s;
		}
		
		// Stores the reached floor in the climb data held by PataPageControl's system.
		PataPageControl.get_single().get_sys().get_pata_info().data.t = _res.floor;
	}
	
	public void set_double(bool _double)
	{
		m_double_go.SetActive(_double);
	}
}
