/*
 * Shows one equip's level, quality caps, stone counts, icon, name and attributes on this page, and
 * sends request 10411 for that equip. set_info stores the equip and a show flag, then rebuilds
 * every label and sprite from them. jinjie_b reads the stored equip, so set_info must run before
 * it. When the reply arrives, jinjie_del deducts the cost, copies the returned fields into the
 * stored equip and calls set_info again with the show flag set, which drops the red next-quality
 * previews.
 */
using UnityEngine;
using System.Collections.Generic;
using GameCore;
using ResourceLoad;
using NetworkFrame;
using UIManager;

public class HuBiJinJiePageController : Page 
{
	/// <summary>
	/// Cached by get_single; Unity's object test treats a destroyed instance as empty, so the
	/// FindObjectOfType lookup runs again in that case.
	/// </summary>
	private static HuBiJinJiePageController instance = null;
	/// <summary>
	/// When true, set_info leaves out the red previews of the next quality's values.
	/// </summary>
	private bool m_in_show ;
	
	public UILabel level_max_label ;
	
	public UILabel level_label;
	
	public HuBiHeadBar m_bar ;
	
	public UILabel total_stone_label;
	
	public UILabel cost_stone_label;

	
	public UILabel name_label;
	
	public UISprite item_sprite ;
	
	public UISprite quilty_sprite ;
	
	public List<UILabel> base_att_list ;
	
	public List<UILabel> ad_att_list ;
	
	/// <summary>
	/// The equip last passed to set_info; jinjie_b and jinjie_del both act on it.
	/// </summary>
	NetworkFrame.Equip m_current_ep = null;

	public static HuBiJinJiePageController get_single()
	{
		if ( !instance ) 
		{
			instance = FindObjectOfType(typeof (HuBiJinJiePageController)) as HuBiJinJiePageController;
			if (!instance) 
				Debug.LogError ("There needs to be one active HuBiJinJiePageController script on a HuBiJinJiePageController in your scene.");
		}
		return instance; 
	}
	
	void OnEnable()
	{
		UIHandler.Instance.SwitchBG("BG08", isAnim);
	}
	
	public override void PageStart ()
	{
	}
	
	private void OnClose()
	{

	}

	public void set_info(NetworkFrame.Equip _eq,bool _in_show)
	{
		m_in_show = _in_show ;
		m_current_ep = _eq ;
		
		m_bar.set_equip(_eq);
		level_label.text = NLocalizer.get_single().get_format_info(103,_eq.lv);
		
		level_max_label.text = NLocalizer.get_single().get_info(3000289) + ":" + NewStaticData.Instance.BiZhangQuality[_eq.data.q].maxLevel.ToString() ;
		// A preview is added only when a higher quality entry exists: with Count 5, qualities 0 to
		// 3 get one and quality 4 does not.
		if ( _eq.data.q < NewStaticData.Instance.BiZhangQuality.Count - 1 && false == m_in_show )
		{
			level_max_label.text += "[ff0000] > " + NewStaticData.Instance.BiZhangQuality[_eq.data.q + 1].maxLevel.ToString() ;
		}
		
		total_stone_label.text = GameCore.GameInfo.Bank.JinJieStone.ToString();
		cost_stone_label.text = "X" + NewStaticData.Instance.BiZhangJinjJieCostList[m_current_ep.data.q].ToString();
		
		ResourceLoad.SpriteHandler.Instance.LoadIcon(_eq.data.i[0].ToString(), (atlas, sprite) => {
			item_sprite.atlas = atlas ;
			item_sprite.spriteName = sprite.name ;
			item_sprite.MakePixelPerfect() ;
		});

		string _bg = GameInfo.GetEquipQuality(_eq.data.q);
		quilty_sprite.spriteName = _bg;
		// An empty quality name disables the sprite instead of leaving it with a blank sprite
		// name.
		quilty_sprite.enabled = _bg == string.Empty ? false : true ;

		name_label.text = Utility.GetQualityColorStr((Utility.QualityColor)_eq.data.q)+_eq.data.n + "[-]";
		
		int ii = 0 ;
		foreach ( NetworkFrame.BiZhangEffectBase _base in _eq.e._base )
		{
			if ( _base.a[0] > 0 ) 
			{
				// Shown value is the base plus the quality's growth times the level, rounded: a[0]
				// 10, attrGrow 1.5, lv 4 gives 16.
				base_att_list[ii].text = NLocalizer.get_single().get_info(540 + _base.i ) + "+" + Utility.RoundToInt(_base.a[0] + GameCore.NewStaticData.Instance.BiZhangQuality[_eq.data.q].attrGrow * _eq.lv ) ;
				if ( _eq.data.q < GameCore.NewStaticData.Instance.BiZhangQuality.Count - 1 && false == m_in_show )
				{
					base_att_list[ii].text += " > [ff0000]";
					base_att_list[ii].text +=  NLocalizer.get_single().get_info(540 + _base.i ) + "+" + Utility.RoundToInt(_base.a[0] + GameCore.NewStaticData.Instance.BiZhangQuality[_eq.data.q + 1].attrGrow * _eq.lv )  + "[-]";
				}
				++ii;
				// Only the first two positive base entries are shown, so base_att_list needs at
				// least two labels.
				if ( 2 <= ii ) 
					break;
			}
		}

		ii = 0 ;
		foreach ( NetworkFrame.BiZhangExt _ext in _eq.e.ext )
		{
			if ( _ext.a[0] > 0 )
			{
				GameCore.NewStaticData.BiZhangAtt _att_data = GameCore.NewStaticData.Instance.BiZhangAttList[_ext.ei];
				// Entries with id 48 show their text as is; all others use a[0] as the format
				// argument.
				if ( _att_data.i == 48 )
				{
					ad_att_list[ii].text = _att_data.d;
				}
				else
				{
					ad_att_list[ii].text = string.Format(_att_data.d,_ext.a[0]);
				}
				ad_att_list[ii].enabled = true ;
				++ii;
				if ( 3 <= ii ) 
					break;
			}
		}
		
		// Hides the extra labels left unused; ad_att_list needs at least three entries.
		for ( int _in = ii ; _in < 3 ; ++_in )
			ad_att_list[_in].enabled = false ;
		
		if ( _eq.data.q < GameCore.NewStaticData.Instance.BiZhangQuality.Count - 1 && false == m_in_show)
		{
			int _new_count = GameCore.NewStaticData.Instance.BiZhangQuality[_eq.data.q].extentAttrCount ;
			// If the current quality allows more extra attributes than were shown, the last
			// allowed slot gets a placeholder: extentAttrCount 3 with two shown fills slot 2.
			if ( _new_count > ii )
			{
				ad_att_list[_new_count - 1].text =  NLocalizer.get_single().get_info(3000303) + "??????????";
				ad_att_list[_new_count -1 ].enabled = true ;
			}
		}
	}
	
	void jinjie_b()
	{
		// Checks run in order: a higher quality exists, the level has reached the current cap, and
		// the stones cover the cost. Each failed check shows its own dialog.
		if ( m_current_ep.data.q < GameCore.NewStaticData.Instance.BiZhangQuality.Count - 1 )
		{
			if ( m_current_ep.lv >= GameCore.NewStaticData.Instance.BiZhangQuality[m_current_ep.data.q].maxLevel )
			{
				if (GameCore.GameInfo.Bank.JinJieStone >= NewStaticData.Instance.BiZhangJinjJieCostList[m_current_ep.data.q])
				{
					NetworkArgument arg = new NetworkArgument () ;
					arg.AddParam("uid", GameCore.GameInfo.mUserID.ToString()) ;
					arg.AddParam("uiid", m_current_ep._id.ToString()) ;
					NetworkHandler.Instance.Request(10411,arg,jinjie_del) ;
				}
				else
				{
					UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, null , NLocalizer.get_single().get_info(3000304)) ;
				}
			}
			else
			{
				UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, null , NLocalizer.get_single().get_info(3000305)) ;
			}
		}
		else
		{
			UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, null ,NLocalizer.get_single().get_info(3000302)) ;
		}
	}
	
	
	
	void jinjie_del( uint _msgid , object _msg )
	{
		// The cost is taken from the local stone count by the current quality, since this handler
		// does not change data.q.
		GameCore.GameInfo.Bank.JinJieStone -= GameCore.NewStaticData.Instance.BiZhangJinjJieCostList[m_current_ep.data.q];
		BiZhangWashResultRoot _bz = _msg as BiZhangWashResultRoot ;
		m_current_ep.e = _bz.data.item.e ;
		m_current_ep.i = _bz.data.item.i ;
		if ( null != _bz.data.e )
		{
			GameCore.GameInfo.Bank.e = _bz.data.e ;
		}
		// Passing true refreshes the page without next-quality previews.
		set_info(m_current_ep,true) ;
	}

}
