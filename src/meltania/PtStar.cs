using UnityEngine;

namespace meltania
{
	/// <summary>
	/// One star of the star-up ring: dim when not reached, lit when reached, pulsing when it is the
	/// next target, and blinking for 3 s when flashed, after which it stays lit (success) or goes
	/// dim (failure).
	/// </summary>
	public class PtStar
	{
		private const float mc_flash_time = 3f;
		private const float mc_blink_time = 0.1f;
		private const float mc_pulse_speed = 4f;
		private const float mc_dim_alpha = 0.3f;

		private UISprite m_sprite;
		private PtStarType m_state = PtStarType.DUMMY;
		private float m_tick;
		private float m_flash_tick = -1f;
		private bool m_flash_suc;

		public PtStar( Transform _trans, int _index )
		{
			m_sprite = _trans.GetComponent<UISprite>();
			if( m_sprite == null )
			{
				m_sprite = _trans.GetComponentInChildren<UISprite>();
			}
			switch_state( PtStarType.DUMMY );
		}

		public void switch_state( PtStarType _state )
		{
			m_state = _state;
			m_tick = 0f;
			switch( m_state )
			{
				case PtStarType.DUMMY:
				case PtStarType.OVER:
					set_alpha( mc_dim_alpha );
					break;
				default:
					set_alpha( 1f );
					break;
			}
		}

		public void flash( bool _suc )
		{
			m_flash_suc = _suc;
			m_flash_tick = mc_flash_time;
			switch_state( PtStarType.FLASH );
		}

		/// <summary>
		/// Back to the start of the ring: the first star is the target, the rest dim.
		/// </summary>
		public void stop( bool _target )
		{
			m_flash_tick = -1f;
			switch_state( _target ? PtStarType.TARGET : PtStarType.DUMMY );
		}

		public void update()
		{
			m_tick += Time.deltaTime;
			switch( m_state )
			{
				case PtStarType.TARGET:
					set_alpha( mc_dim_alpha + ( 1f - mc_dim_alpha ) * ( 0.5f + 0.5f * Mathf.Sin( m_tick * mc_pulse_speed ) ) );
					break;
				case PtStarType.FLASH:
					set_alpha( ( (int)( m_tick / mc_blink_time ) ) % 2 == 0 ? 1f : mc_dim_alpha );
					m_flash_tick -= Time.deltaTime;
					if( m_flash_tick <= 0f )
					{
						m_flash_tick = -1f;
						switch_state( m_flash_suc ? PtStarType.SHOW : PtStarType.OVER );
					}
					break;
			}
		}

		private void set_alpha( float _alpha )
		{
			if( m_sprite != null )
			{
				m_sprite.alpha = _alpha;
			}
		}
	}
}
