using UnityEngine;
using NetworkFrame;

namespace meltania
{
	/// <summary>
	/// The team experience bar of a result page: after a delay the bar fills from the start offset,
	/// wraps once per level gained (the label counting up) and stops at the end offset.
	/// </summary>
	public class MatchResultExper
	{
		private const float mc_speed = 1f;

		private UISprite m_exp;
		private UILabel m_lv;

		private int m_level;
		private int m_end_level;
		private float m_fill;
		private float m_end_fill;
		private float m_delay_tick = -1f;
		private bool m_run = false;

		public MatchResultExper( UISprite _exp, UILabel _lv )
		{
			m_exp = _exp;
			m_lv = _lv;
		}

		public void begin( MatchRewardInfo _info, float _delay )
		{
			m_level = _info.begin_lv;
			m_end_level = Mathf.Max( _info.end_lv, _info.begin_lv );
			m_fill = Mathf.Clamp01( _info.ex_begin_offset );
			m_end_fill = Mathf.Clamp01( _info.ex_end_offset );
			m_delay_tick = _delay;
			m_run = true;
			refresh();
		}

		public void update()
		{
			if( !m_run )
			{
				return;
			}
			if( m_delay_tick > 0f )
			{
				m_delay_tick -= Time.deltaTime;
				return;
			}
			m_fill += Time.deltaTime * mc_speed;
			if( m_level < m_end_level )
			{
				if( m_fill >= 1f )
				{
					m_fill = 0f;
					m_level++;
				}
			}
			else if( m_fill >= m_end_fill )
			{
				m_fill = m_end_fill;
				m_run = false;
			}
			refresh();
		}

		private void refresh()
		{
			if( m_exp != null )
			{
				m_exp.fillAmount = m_fill;
			}
			if( m_lv != null )
			{
				m_lv.text = "Lv. " + m_level.ToString();
			}
		}
	}
}
