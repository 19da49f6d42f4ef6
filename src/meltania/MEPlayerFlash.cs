/*
 * Blinks a player's avatar between a given colour and its own part colours. The constructor
 * records the body, cloth, shoe and head colours, update switches between the two sets, and end
 * puts the recorded colours back.
 */
using UnityEngine;

namespace meltania
{
	public class MePlayerFlash:MatchEffect
	{
		private const float mc_time = 0.1f; 
		/// <summary>
		/// The flash colour that is painted over all four parts.
		/// </summary>
		private Color m_color;
		
		private NPlayer m_player;
		
		private Color m_body_color;
		private Color m_cloth_color;
		private Color m_shoe_color;
		private Color m_head_color;
		
		private float m_tick = 0f;
		
		public  MePlayerFlash( float _time, Color _color, NPlayer _player )
			:base(_time)
		{
			 m_color = _color;
			m_player = _player;	
			
			m_body_color = m_player.get_avatar().get_color(AvatarComType.BODY);
			m_cloth_color = m_player.get_avatar().get_color(AvatarComType.CLOTH);
			m_shoe_color = m_player.get_avatar().get_color(AvatarComType.SHOE);
			m_head_color = m_player.get_avatar().get_color(AvatarComType.HEAD);
		}
		
		public override void begin()
		{
		}
		
		/// <summary>
		/// The recorded colours are restored here, so the effect must reach end or the avatar keeps
		/// whichever set was last painted.
		/// </summary>
		public override void end()
		{
			m_player.get_avatar().set_color( AvatarComType.BODY,		m_body_color );
			m_player.get_avatar().set_color( AvatarComType.CLOTH,		m_cloth_color );
			m_player.get_avatar().set_color( AvatarComType.SHOE,		m_shoe_color );
			m_player.get_avatar().set_color( AvatarComType.HEAD,		m_head_color );
		}
		public override  void update( float _time )
		{
			base.update(_time);
			
			// Trace from 0: for the first 0.1 s nothing is painted, then the original colours go
			// on. When m_tick reaches 0.2 it resets to 0 and the flash colour goes on. The cycle
			// then repeats every 0.2 s.
			if( m_tick > mc_time )
			{
				m_tick += _time;
				if( m_tick >= mc_time * 2 )
				{
					m_tick = 0;
					m_player.get_avatar().set_color( AvatarComType.BODY,		m_color );
					m_player.get_avatar().set_color( AvatarComType.CLOTH,		m_color );
					m_player.get_avatar().set_color( AvatarComType.SHOE,		m_color);
					m_player.get_avatar().set_color( AvatarComType.HEAD,		m_color );
				}
			}
			else
			{
				m_tick += _time;
				
				if(  m_tick > mc_time )
				{
					m_player.get_avatar().set_color ( AvatarComType.BODY,		m_body_color );
					m_player.get_avatar().set_color( AvatarComType.CLOTH,		m_cloth_color );
					m_player.get_avatar().set_color( AvatarComType.SHOE,		m_shoe_color );
					m_player.get_avatar().set_color( AvatarComType.HEAD,		m_head_color );
				}
			}
		}	
	}
}
