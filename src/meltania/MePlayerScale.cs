/*
 * Makes one shadow copy of the player in begin and, over the effect's time, grows it from 1 to 4
 * times its size while fading it out. end destroys the copy.
 */
using UnityEngine;

namespace meltania
{
	public class MePlayerScale:MatchEffect
	{
		private NPlayer m_player;
		private GameObject m_shadow;
		private float m_tick = -1f;
		public MePlayerScale( float _time, NPlayer _player ):base(_time)
		{
			m_player = _player;
		}
		
		public 	override void begin()
		{
			m_shadow = m_player.get_shadow();
			m_shadow.name = "player_shadow";
			m_tick = m_end_time;
		}
		
		public 	override void end()
		{
			GameObject.Destroy(m_shadow);
		}
		
		public 	override void update( float _time )
		{
			base.update(_time);
			if( m_tick >= 0f )
			{
				m_tick -= _time;
				if( m_tick <= 0f )
				{
					m_tick = -1f;
				}
				else
				{
					// Example: m_end_time 1 and m_tick 0.25 give progress 0.75, a scale of 3.25
					// and a sprite alpha of 0.25.
					float alpha = 1f - m_tick / m_end_time;
					float scale = Mathf.Lerp(1f,4f,alpha);
					m_shadow.transform.localScale = new Vector3(scale,scale,1f);
					foreach( UISprite sprite in m_shadow.GetComponentsInChildren<UISprite>() )
					{
						sprite.alpha = (1f - alpha);
					}
				}
			}
		}
	}
}
