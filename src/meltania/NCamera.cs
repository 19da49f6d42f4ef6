/*
 * Moves and scales the field so the view follows a focus point. Each update it re-fits to the
 * screen size, applies zoom input from the arrow keys or a two-finger drag, and moves the focus:
 * WASD in free mode, otherwise the ball's position. refresh_pos then shifts every field transform
 * from its recorded base position and sends one world offset to every spirit and to FxMgr. The
 * total scale is the effect, player and base factors multiplied together, and each setter
 * recomputes it and the spirit offset.
 */
using UnityEngine;
using System.Collections.Generic;
using GameCore;

namespace meltania
{
	public class NCamera
	{
		private const float mc_speed = 94f;
		private const float m_speed = 4;
		private const float m_ooo = 0.67912f;
		private const float mc_height_offset = 23.4146f;
		
		private const float mc_player_scale_max = 1.2f;
		private const float mc_player_scale_min = 0.8f;
		private const float mc_scale_guide_time = 1f;
		
		private bool m_free_mode = false;
		
		private  List<NSpirit> 			m_spirit_list = null;
		/// <summary>
		/// Captured once in the constructor as world positions; refresh_pos scales them by m_scale.
		/// </summary>
		private List<Vector3>			m_field_base_pos_list = new List<Vector3>();
		
		
		private UnityEngine.Transform[] 	m_field_list;
		
		private Vector3 				m_pos;
		private Vector3 				m_change_pos = Vector3.zero;
		private Vector3					m_base_pos;
		
		/// <summary>
		/// Converts world units into field movement; the setters recompute it as
		/// m_base_camera_offset / m_scale.
		/// </summary>
		private float 					m_camera_spirit_offset = 20.5f;	
		private float					m_base_camera_offset = 20f;
		
		private NBall 					m_ball = null;
		
		private Vector3 				m_target_pos = Vector3.zero;
		private Vector3					m_dir = Vector3.zero;
		private float 					m_time = 0;
		
		private float						m_scale = 1f;
		private float						m_effect_scale = 1f;
		private float						m_base_scale = 1f; 
		
		private Vector2					m_screen_size;
		
		private float						m_player_scale = 1f;
		/// <summary>
		/// Negative means idle; set_player_scale sets it to 1 s, and is_in_scale_guide reports
		/// whether it is still positive.
		/// </summary>
		private float						m_scale_guide_tick = -1f;
		
		public NCamera( UnityEngine.Transform[] _flist, List<NSpirit> _slist, NBall _ball )
		{
			m_field_list = _flist;
			m_spirit_list = _slist;
			
			foreach( UnityEngine.Transform t in m_field_list )
			{
				m_field_base_pos_list.Add( t.position );
			}
			
			m_ball = _ball;
			
			size_adjust();
		}
		
		
		private void size_adjust()
		{
			m_screen_size.x = Screen.width;
			m_screen_size.y = Screen.height;
		
			// Example: a screen 800 high gives a base scale of 800 / 640 * 0.8 = 1.0 and a camera
			// offset of about 34.17.
			m_base_scale = m_screen_size.y / 640f * 0.8f;
			m_base_camera_offset = m_screen_size.y / mc_height_offset;
			set_base_scale( m_base_scale );
				
			refresh_pos();
			
		}

		public void switch_camera_mode()
		{
			m_free_mode = !m_free_mode;
		}
		
		public void update( float _time )
		{
			if( m_scale_guide_tick > 0f )
			{
				// Counts down with Time.deltaTime, not _time.
				m_scale_guide_tick -= Time.deltaTime;
				if( m_scale_guide_tick <= 0f )
				{
					m_scale_guide_tick = -1f;
				}
			}

			if( m_screen_size.x != Screen.width || m_screen_size.y != Screen.height )
			{
				size_adjust();
			}
			
			if( Input.GetKey( KeyCode.UpArrow ) )
			{
				// Grows by a fraction _time of itself each frame; set_player_scale clamps the
				// result to 0.8 to 1.2.
				set_player_scale ( m_player_scale + m_player_scale * _time );
				refresh_pos();
			}
			if( Input.GetKey( KeyCode.DownArrow ) )
			{
				set_player_scale ( m_player_scale - m_player_scale * _time );
				refresh_pos();
			}
			
			if( UIManager.InputWrapper.touchCount == 2 )
			{
				bool first = true;
				Touch temp = new Touch();
				// Picks the leftmost moving touch. If neither touch moved, temp keeps a zero delta
				// and the scale stays the same.
				foreach(Touch t in Input.touches )
				{
					if( t.phase == TouchPhase.Moved )
					{
						if( first )
						{
							temp = t;
							first = false;
						}
						else if( t.position.x <= temp.position.x )
						{
							temp = t;
						}
					}
				}	
				// Dragging right shrinks the view and dragging left enlarges it, at twice the
				// arrow-key rate.
				if( temp.deltaPosition.x > 0 && m_player_scale > mc_player_scale_min )
				{
					set_player_scale( m_player_scale - m_player_scale * _time * 2);
				}
				if( temp.deltaPosition.x < 0 && m_player_scale < mc_player_scale_max )
				{
					set_player_scale( m_player_scale + m_player_scale * _time * 2);
				}
			}
			
			if( m_free_mode )
			{
				if( Input.GetKey( KeyCode.A ) )
				{
					// -94 has the same size as mc_speed, in the opposite direction.
					m_pos.x += -94 * _time;
				}

				if( Input.GetKey( KeyCode.D ) )
				{
					m_pos.x += mc_speed * _time;
				}
				if( Input.GetKey( KeyCode.W ) )
				{
					m_pos.z += mc_speed * _time;
				}

				if( Input.GetKey( KeyCode.S ) )
				{
					m_pos.z += -mc_speed * _time;
				}
			}			
			else
			{
				m_pos = m_ball.get_pos();
			}
			
			refresh_pos();
		}
		
		public void force_reset()
		{
			refresh_pos();
		}
		
		private void refresh_pos()
		{
			// The focus is flattened onto the ground, so get_pos always returns y = 0.
			m_pos.y = 0f;
			m_change_pos.x = (m_pos.x - 47) / m_camera_spirit_offset;
			m_change_pos.z = (m_pos.z - 25) / m_camera_spirit_offset;
						
			Vector3 vector = new Vector3();
			// Rotates the x/z movement into screen x/y using NField's two angles.
			vector.x = m_change_pos.x * Mathf.Cos( NField.mc_deg1 * Mathf.Deg2Rad ) - m_change_pos.z * Mathf.Sin( NField.mc_deg2 * Mathf.Deg2Rad );
			vector.y = m_change_pos.x * Mathf.Sin( NField.mc_deg1 * Mathf.Deg2Rad ) + m_change_pos.z * Mathf.Cos( NField.mc_deg2 * Mathf.Deg2Rad );
			
			for( int i=0; i< m_field_list.Length; i++ )
			{
				Vector3 temp = m_field_list[i].localPosition;
				
				// Sets the world position, then restores the old local z, so only x and y change.
				m_field_list[i].position = m_field_base_pos_list[i] * m_scale - vector;
				m_field_list[i].localPosition = new Vector3( m_field_list[i].localPosition.x,m_field_list[i].localPosition.y, temp.z );
			}
			
			foreach( NSpirit spirit in m_spirit_list )
			{
				// m_change_pos.y stays 0, so the offset is (47 - x, 0, 25 - z); a focus at (47, 0,
				// 25) gives zero.
				spirit.set_camera_offset( - m_change_pos * m_camera_spirit_offset );
			}
			
			FxMgr.get_single().set_camera_offset( - m_change_pos * m_camera_spirit_offset );
 		}
		
		public Vector3 get_spirit_camera_offset()
		{
			return -m_change_pos * m_camera_spirit_offset;
		}
		
		public void release()
		{
			// Only the total scale is reset; the effect, player and base factors keep their
			// values.
			m_scale = 1f;
			refresh_pos();
		}
		
		public Vector3 get_pos()
		{
			return m_pos;
		}
		
		public string get_scale_str()
		{
			return "All:"+m_scale;
		}
		
		public float get_effect_scale()
		{
			return m_effect_scale;
		}
		
		public void set_base_scale( float _scale )
		{
			m_base_scale = _scale;
			m_scale = m_effect_scale * m_player_scale * m_base_scale;
			// Example: a base offset of 20 with m_scale 1.25 gives 16.
			m_camera_spirit_offset = m_base_camera_offset / m_scale;
			MatchMain.get_single().field_root.transform.localScale = new Vector3( m_scale,m_scale,1f );
			
			refresh_pos();
		}
		
		public void set_effect_scale(float _scale)
		{
			m_effect_scale = _scale;
			m_scale = m_effect_scale * m_player_scale * m_base_scale;
			m_camera_spirit_offset = m_base_camera_offset / m_scale;
			MatchMain.get_single().field_root.transform.localScale = new Vector3( m_scale,m_scale,1f );
			
			refresh_pos();
		}
		
		public	void set_player_scale(float _s)
		{
			m_player_scale = _s;
			// The clamp keeps the value from 0.8 to 1.2 whatever the caller passes.
			m_player_scale = Mathf.Clamp(m_player_scale,mc_player_scale_min,mc_player_scale_max);
			
			m_scale = m_effect_scale * m_player_scale * m_base_scale;
			m_camera_spirit_offset = m_base_camera_offset / m_scale;
			MatchMain.get_single().field_root.transform.localScale = new Vector3( m_scale,m_scale,1f );
			refresh_pos();
			
			// Every player-scale change restarts the one-second guide window.
			m_scale_guide_tick = mc_scale_guide_time;
		}
		
		public bool is_in_scale_guide()
		{
			return m_scale_guide_tick > 0f;
		}
	}
}
