/*
 * Shows one item slot: an icon sprite, count and name labels, a background and, for fragments, a
 * fragment marker and a quality frame. set_info stores the id, count and quality, asks
 * SpriteHandler to load the icon, and colours the labels by quality. spirit_load_del receives the
 * loaded atlas. Awake finds the child widgets once and then reapplies any values, visibility or
 * atlas that arrived before it ran, so the public calls work before or after Awake. Fragments also
 * get a collider and a key message that sends a tap to OnDetail.
 */
using UnityEngine;
using NetworkFrame;
using GameCore;
using ResourceLoad;
using UIManager;

//这个类其实是道具背景，里面包含数量，控件
//这是整个道具里最主要的部分
public class GuiPropShower : MonoBehaviour 
{
	int m_id;//id，目前主要是从配表读图片名字
	int quality;
	UISprite m_quality;//精灵 前
	UISprite m_spirit;
	UISprite m_back;//背景
	UISprite m_fragment;//碎片
	UILabel m_num;
	UILabel m_name;

	string m_name_value = string.Empty;
	int m_num_value = 1;
	bool m_render;
	bool m_init;

	UIAtlas m_atlas;
	UIAtlas.Sprite m_atlas_sprite;

	bool isFragment;

	CommonCardData card;
	CommonEquipData equip;
	
	UIButtonKeyMessage msg; 
	
	public int title_id;
	public GuiPropShower ()
	{}
	
	////// MonoBehaviour Methods /////
	// Use this for initialization
	void Awake () 
	{
		// set_info may call Awake itself before Unity does, so m_init stops a second run from
		// finding the children again.
		if (m_init)
			return;
		
		// The Fragment and Quality children are optional. If either one is missing, both stay null
		// and set_render skips the quality frame.
		if (transform.FindChild("Fragment") != null && transform.FindChild("Quality") != null)
		{
			m_fragment = transform.FindChild("Fragment").GetComponent<UISprite>();
			m_quality = transform.FindChild("Quality").GetComponent<UISprite>();
		}
		m_back = transform.FindChild("Back").GetComponent<UISprite>();
		m_spirit = transform.FindChild("Front").GetComponent<UISprite>();
		m_num  = transform.FindChild("Num").GetComponent<UILabel>();
		m_name = transform.FindChild("Label").GetComponent<UILabel>();

		m_num.text = m_num_value.ToString();
		m_name.text = m_name_value;
		m_init = true;

		set_render(m_render);
		
		if (m_atlas != null)
			spirit_load_del(m_atlas, m_atlas_sprite);
	}
	
	////// Public Methods /////
	public void set_info(int _icon_id, string _name, int _num = 1)
	{
		// This overload passes quality 0. set_render hides the quality frame only for negative
		// quality, so these slots still show a frame.
		set_info(_icon_id, _name, _num, 0);
	}
	
	public void set_info(int _icon_id, string _name, int _num, int q)
	{
		if (!m_init)
			Awake();
		
		m_id = _icon_id;
		m_num_value = _num;
		quality = q;
		
		// For fragment type 1, MeltaniaCardCrumbList maps the id to a player card; for type 2, it
		// maps to an equipment entry. The icon and quality come from that target and replace q.
		// Any other nonzero type still sets isFragment but loads no icon.
		if (NewStaticData.Instance.IsItemByID(_icon_id) && GameInfo.GetFlagmentType(_icon_id) != 0)//认为是碎片
		{
			if (GameInfo.GetFlagmentType(_icon_id)==1)//球员碎片
			{
				equip = null;
				card = MyExtensions.GetElement(NewStaticData.Instance.PlayerDataList, MyExtensions.GetElement(NewStaticData.Instance.MeltaniaCardCrumbList, _icon_id).pid);
				quality = card.q;
				SpriteHandler.Instance.LoadIcon(card._id.ToString(), new AtlasLoadedCallBack(spirit_load_del));
			}else if(GameInfo.GetFlagmentType(_icon_id)==2)//装备碎片
			{
				card = null;
				equip = MyExtensions.GetElement(NewStaticData.Instance.EquipDataList, MyExtensions.GetElement(NewStaticData.Instance.MeltaniaCardCrumbList, _icon_id).pid);
				quality = equip.q;
				SpriteHandler.Instance.LoadIcon(equip._id.ToString(), new AtlasLoadedCallBack(spirit_load_del));
			}
			
			isFragment = true;
			
			
			if(gameObject.collider == null)
			{
				BoxCollider b = gameObject.AddComponent<BoxCollider>();
				b.size = new Vector3(90,90,0);
			}
			
			// The message component is added only once and then reused. Its key is updated on
			// every call so OnDetail gets the current id.
			if(msg == null)
			{
				msg = gameObject.AddComponent<UIButtonKeyMessage>();
				msg.target = gameObject;
				msg.functionName = "OnDetail";
			}
			
			msg.enabled = true;
			
			msg.key = _icon_id;
		}else
		{
			isFragment = false;
			
			SpriteHandler.Instance.LoadIcon(_icon_id.ToString(), new AtlasLoadedCallBack(spirit_load_del));
			// A non-fragment disables the component but keeps it, so a reused slot stops opening
			// details.
			if(msg!=null)
				msg.enabled = false;
			
		}
		
		if (m_num  != null)
			m_num.text = Utility.QualityColorFonts(_num.ToString(), quality);
		m_name_value = _name;
		
		if (m_name != null)
			m_name.text = Utility.QualityColorFonts(_name, quality);
	}
	
	void spirit_load_del(UIAtlas _atlas, UIAtlas.Sprite _us)
	{
		// The atlas is cached so Awake can apply it if the load finishes before the widgets are
		// found.
		m_atlas = _atlas;
		m_atlas_sprite = _us;
		
		if (m_init)
		{
			m_spirit.atlas = _atlas;
			m_spirit.spriteName = _us.name;
			m_spirit.MakePixelPerfect();
		}
	}
	
	public void set_render(bool _render)
	{
		m_render = _render;
		if (m_init)
		{
			// m_render is kept so that Awake can apply a visibility set before the widgets
			// existed.
			m_name.enabled = m_num.enabled = m_spirit.enabled = m_back.enabled = _render;//设定不可见，为了以后可以浏览大图
			if( m_fragment != null && m_quality != null)
				if (isFragment && _render)//是碎片
				{
					m_fragment.enabled = true;
					m_quality.enabled = true;
					if (GameInfo.GetFlagmentType(m_id)==1)//球员碎片
					{
						m_quality.spriteName = GameInfo.GetNewEquipQuality(quality);
					}else if(GameInfo.GetFlagmentType(m_id)==2)//装备碎片
					{
						m_quality.spriteName = GameInfo.GetNewEquipQuality(quality);
					}
				}else if (quality >= 0 && _render)//是装备
				{
					m_fragment.enabled = false;
					m_quality.enabled = true;
					m_quality.spriteName = GameInfo.GetNewEquipQuality(quality);
				}else//普通
				{
					m_fragment.enabled = false;
					m_quality.enabled = false;
				}
		}
	}
	
	public  void OnDetail(int key)
	{
		// This is the same fragment test as in set_info. The callback fills the panel in CS_SCAN
		// style and sets a localized title only when title_id is nonzero.
		if (NewStaticData.Instance.IsItemByID(key) && GameInfo.GetFlagmentType(key) != 0)
		{
			UIHandler.Instance.ShowControl("DetailInfoControl", delegate(GameObject go) {
				CommonItemData i = NewStaticData.Instance.ItemDataList.GetElement(key);
				DetailInfoController info = go.GetComponent<DetailInfoController>();
				info.SetInfo(i, UIManager.ControlStyle.CS_SCAN);
				if (title_id != 0)
				{
					info.Title = NLocalizer.get_single().get_info(title_id);				
				}
			});
		}
	}
}
