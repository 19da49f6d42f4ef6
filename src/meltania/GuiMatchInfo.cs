/*
 * Animates a match-info panel, with two labels, an optional win marker and an optional talent
 * icon, sliding into its resting position. fade hides the panel and moves it 800 units off to one
 * side. update, called each frame, counts down the delay, then shows the panel and tweens it back
 * to the position captured at construction. The set_info overloads fill the labels. Child objects
 * are looked up once in the constructor, and the win and talent parts may be absent.
 */
using UnityEngine;
using Extentions;
using GameCore;
namespace meltania
{
	public class GuiMatchInfo
	{
		private const float				mc_fade_dis = 800.0f;
		private GameObject				m_go;
		private Vector3					m_base_pos;
		private NFadeDir				m_dir;
		private UILabel					m_name;
		private UILabel					m_level;
		private float					m_fade_time;
		private GameObject				m_win;
		private UISprite				m_talent_sprite;
		private UILabel					m_talent_name;
		
		/// <summary>
		/// Remaining delay in seconds before the slide-in starts; -1 means no slide-in is pending.
		/// </summary>
		private float					m_delaty_tick = -1;
		public GuiMatchInfo(GameObject _go)
		{
			m_go = _go;
			// This local position is the target of every slide-in, so the panel must be in its
			// resting place when the object is built.
			m_base_pos = m_go.transform.localPosition;
			m_name = m_go.transform.FindChild("Team").GetComponent<UILabel>();
			m_level = m_go.transform.FindChild("Lv").GetComponent<UILabel>();
			Transform win = m_go.transform.FindChild("Win");
			if(win != null)
			{
				m_win = win.gameObject;
			}
			win = m_go.transform.Find("talent");
			if( win != null )
			{
				m_talent_sprite = win.GetComponent<UISprite>();
			}
			win = m_go.transform.Find("talent_name");
			if( win != null )
			{
				m_talent_name = win.GetComponent<UILabel>();
			}
		}
		public void fade(NFadeDir _dir, float _delay_time = 0.1f, float _fade_time = 1.0f)
		{
			// Stopping the running tween first keeps an earlier slide from overriding the new
			// start position.
			iTween.Stop(m_go);
			m_go.SetActive(false);
			// A zero or negative delay becomes 0.2 s, so update always has a positive count to run
			// down.
			if( _delay_time <= 0.0f )
			{
				_delay_time = 0.2f;
			}
			m_delaty_tick = _delay_time;
			m_dir = _dir;
			m_fade_time = _fade_time;
			Vector3 _pos = new Vector3();
			// For example, LEFT with a base of (100,0,0) starts the panel at (-700,0,0); a
			// direction not listed leaves _pos at the origin.
			switch( m_dir )
			{
			case NFadeDir.TOP:
				_pos = m_base_pos + new Vector3(0, mc_fade_dis, 0);
				break;
			case NFadeDir.BOTTOM:
				_pos = m_base_pos + new Vector3(0, -mc_fade_dis, 0);
				break;
			case NFadeDir.LEFT:
				_pos = m_base_pos + new Vector3(-mc_fade_dis, 0, 0);
				break;
			case NFadeDir.RIGHT:
				_pos = m_base_pos + new Vector3(mc_fade_dis, 0, 0);
				break;
			}
			m_go.transform.localPosition = _pos;
		}

		public void set_info(string _name, string _info)
		{
			m_name.text = _name;
			m_level.text = _info;
		}
		public void set_info(string _name, string _info, bool _win)
		{
			m_name.text = _name;
			m_level.text = _info;
			if( m_win != null )
			{
				m_win.SetActive(_win);
			}
		}
		public void set_info(string _name, string _info,int _talent_id)
		{
			m_name.text = _name;
			m_level.text = _info;
			// Only the id is checked here, so this overload expects both talent children to exist;
			// the sprite name comes from the id, so 3 gives "talent3".
			if( _talent_id > 0 )
			{
				m_talent_sprite.enabled = true;

				m_talent_sprite.spriteName = "talent" + _talent_id;
				m_talent_name.text = NewStaticData.Instance.Talent_type[_talent_id].n;
			}
			else
			{
				m_talent_sprite.enabled = false;
				m_talent_name.text = string.Empty;
			}
		}
		public void update()
		{
			// Counts with Time.deltaTime, so the delay follows Unity's scaled frame time.
			if( m_delaty_tick > 0.0f )
			{
				m_delaty_tick -= Time.deltaTime;
				if( m_delaty_tick <= 0.0f )
				{
					// Resetting to -1 means the tween starts only once per fade.
					m_delaty_tick = -1;
					m_go.SetActive(true);
					iTween.MoveTo(m_go, iTween.Hash("position", m_base_pos,
				                    				"time", m_fade_time, 
				                                	"islocal", true,
				                                	"ignoretimescale",false));
				}
			}
		}
	}
}
