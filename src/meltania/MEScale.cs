/*
 * Zooms the camera in and back out. The effect waits _begin_time, raises the camera's effect scale
 * by 0.2 over half of _fade_time, holds it for _pause_time, lowers it back over the other half,
 * and end restores the captured value. begin must run before update, because it fetches the camera
 * and the starting scale.
 */
using UnityEngine;

namespace meltania
{
	public class MeScale:MatchEffect
	{
		NCamera m_camera;
		
		private float m_raw_value;
		private float m_to_value;
		
		private float m_scale_offset = 0.5f;
		
		private ScaleState m_in_state = ScaleState.DUMMY;
		
		private float m_begin_time;
		private float m_fade_time;
		private float m_pause_time;
		
		public MeScale( float _begin_time, float _fade_time, float _pause_time ):base( _begin_time + _fade_time + _pause_time )
		{
			m_begin_time = _begin_time;
			m_fade_time = _fade_time;
			m_pause_time = _pause_time;
			// Overrides the field initializer, so the zoom step is 0.2, not 0.5.
			m_scale_offset = 0.2f;
		}
		
		public 	override void begin()
		{
		
			m_camera = MatchMain.get_single().get_match().get_camera();
			m_raw_value = m_camera.get_effect_scale();
			m_to_value = m_raw_value + m_scale_offset;
		}
		
		public 	override void end()
		{
			m_camera.set_effect_scale( m_raw_value );
		}
		
		public 	override void update( float _time )
		{
			base.update(_time);
			
			switch( m_in_state )
			{
			case ScaleState.DUMMY:
				if( m_time >= m_begin_time )
				{
					m_in_state = ScaleState.FADE_IN;
				}
				break;
			case ScaleState.FADE_IN:
				// Example: begin 1, fade 1, raw 1.0. At m_time 1.25 the progress is 0.25 / 0.5 =
				// 0.5, giving a scale of 1.1.
				if( m_time < m_begin_time + m_fade_time * 0.5f )
				{
					m_camera.set_effect_scale ( Mathf.Lerp ( m_raw_value, m_to_value, ( m_time - m_begin_time ) / ( m_fade_time * 0.5f ) ) );
				}
				else 
				{
					m_camera.set_effect_scale( m_to_value );
					m_in_state = ScaleState.PAUSE;
				}
				break;
			case ScaleState.PAUSE:
				if( m_time > m_begin_time + m_fade_time * 0.5f + m_pause_time )
				{
					m_in_state = ScaleState.FADE_OUT;
				}
				break;
			case ScaleState.FADE_OUT:
				if( m_time < m_end_time )
				{
					// Progress is measured from the end of the pause and spread over half of the
					// fade time.
					m_camera.set_effect_scale ( Mathf.Lerp ( m_to_value, m_raw_value, ( m_time - ( m_begin_time + m_fade_time * 0.5f + m_pause_time ) ) / ( m_fade_time * 0.5f ) ) );
				}
				else
				{
					m_camera.set_effect_scale( m_raw_value );
				}
				break;
			}
		}
		
		private enum ScaleState
		{
			DUMMY = 0,
			FADE_IN = 1,
			PAUSE = 2,
			FADE_OUT = 3
		};
	}
}
