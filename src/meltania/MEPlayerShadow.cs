/*
 * Leaves a fading trail of copies behind the player. Every 0.05 s the effect asks the player for a
 * shadow GameObject and wraps it in an NPlayerShodow. That wrapper fades the copy over 0.5 s, pins
 * it to the world spot where it was made as the camera moves, and destroys it. Entries stay in the
 * list after fading, so at most 20 copies are made over one effect. end destroys any that remain.
 */
using UnityEngine;
using System.Collections.Generic;

namespace meltania
{
	public class NPlayerShodow
	{
		private const float mc_base_alpha = 0.8f;
		
		private GameObject m_go;
		private Vector3 m_pos;

		private float m_life;
		private float m_tick;
		
		/// <summary>
		/// The UI position at creation. Later the copy moves by the change in that spot's UI
		/// position as the camera offset shifts.
		/// </summary>
		private Vector2 m_bpos;
		private Vector3 m_raw_pos;
		
		public NPlayerShodow( GameObject _go, float _life, Vector3 _pos )
		{
			m_go = _go;
			m_life = m_tick = _life;
			m_pos = _pos;
			
			m_raw_pos = m_go.transform.localPosition;
			
			Vector3 local_pos = m_pos + MatchMain.get_single().get_match().get_camera().get_spirit_camera_offset();		
			Vector2 p_pos = NField.world_to_ui( local_pos );
			
			m_bpos = p_pos;
		}
		
		public void update( float _time )
		{
			if( m_go != null )
			{
				Vector3 local_pos = m_pos + MatchMain.get_single().get_match().get_camera().get_spirit_camera_offset();		
				Vector2 p_pos = NField.world_to_ui( local_pos );
				Vector3 dis = p_pos - m_bpos;
				
				m_go.transform.localPosition = m_raw_pos + dis;
			}
			
			// Alpha falls in a straight line from 0.8 to 0; halfway through a 0.5 s life it is
			// 0.4.
			if( m_tick > 0f )
			{
				m_tick -= _time;
				if( m_tick <= 0f )
				{
					m_tick = -1f;
					foreach( UISprite sprite in m_go.GetComponentsInChildren<UISprite>() )
					{
						sprite.alpha = 0;
					}
					
					// After Destroy, Unity's null check on m_go succeeds, so the follow step is
					// skipped; m_tick = -1 stops the fade branch.
					GameObject.Destroy(m_go);
				}
				else
				{
					foreach( UISprite sprite in m_go.GetComponentsInChildren<UISprite>() )
					{
						sprite.alpha = (m_tick / m_life) * mc_base_alpha;
					}
				}
			}
		}
		
		public void release()
		{
			if( m_go != null )
			{
				GameObject.Destroy(m_go);
			}
		}
		
		public void set_pos( Vector3 _p )
		{
			m_pos = _p;
		}
	}
	
	public class MePlayerShadow:MatchEffect
	{
		private const float mc_life = 0.5f;
		private const int mc_max_shadow = 20;
		
		private NPlayer m_player;
		
		private List<NPlayerShodow> m_shadow_list = new List<NPlayerShodow>();
		
		private float m_tick = 0f;
		private float m_indev = 0.05f;
		
		public  MePlayerShadow( float _time, NPlayer _player ):base(_time)
		{
			m_player = _player;
		}
		
		public 	override void begin()
		{
		
		}
		
		public 	override void end()
		{
			foreach( NPlayerShodow shadow in m_shadow_list )
			{
				shadow.release();
			}
			
			m_shadow_list.Clear();
		}
		
		public 	override void update( float _time )
		{
			base.update(_time);
			
			m_tick += _time;
			
			
			if( m_tick >= m_indev )
			{
				// The timer is reset to 0 rather than reduced by m_indev, so the spacing between
				// copies follows frame timing.
				m_tick = 0f;
				if( m_shadow_list.Count < mc_max_shadow )
				{
					GameObject go = m_player.get_shadow();
					go.name = "player_shadow";
					NPlayerShodow shadow = new NPlayerShodow( go, mc_life, m_player.get_pos() );
					m_shadow_list.Add( shadow );
				}
			}
			
			foreach( NPlayerShodow shadow in m_shadow_list )
			{
				shadow.update(_time);
			}
		}	
	}
}
