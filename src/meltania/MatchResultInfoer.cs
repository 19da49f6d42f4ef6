using UnityEngine;
using NetworkFrame;

namespace meltania
{
	/// <summary>
	/// The gains shown beside the rewards of a result page: experience ("Exp") and money ("Money")
	/// labels under the award root count up from 0 after a delay. With _star the star bonus
	/// percent follows each number; with _luck a "Luck" label shows the luck bonus.
	/// </summary>
	public class MatchResultInfoer
	{
		private const float mc_count_time = 1f;

		private UILabel m_exp_label;
		private UILabel m_money_label;
		private UILabel m_luck_label;
		private bool m_star;
		private bool m_luck;

		private MatchRewardInfo m_info;
		private float m_delay_tick = -1f;
		private float m_tick = -1f;

		public MatchResultInfoer( GameObject _root, bool _star, bool _luck )
		{
			m_star = _star;
			m_luck = _luck;
			m_exp_label = find_label( _root, "Exp" );
			m_money_label = find_label( _root, "Money" );
			m_luck_label = find_label( _root, "Luck" );
		}

		private static UILabel find_label( GameObject _root, string _name )
		{
			Transform _t = _root.transform.FindChild( _name );
			return _t != null ? _t.GetComponentInChildren<UILabel>() : null;
		}

		public void begin( MatchRewardInfo _info, float _delay )
		{
			m_info = _info;
			m_delay_tick = _delay;
			m_tick = 0f;
			refresh( 0f );
			if( m_luck_label != null )
			{
				m_luck_label.enabled = m_luck;
				m_luck_label.text = m_luck ? "+" + _info.luck.ToString() + "%" : string.Empty;
			}
		}

		public void update()
		{
			if( m_info == null || m_tick < 0f )
			{
				return;
			}
			if( m_delay_tick > 0f )
			{
				m_delay_tick -= Time.deltaTime;
				return;
			}
			m_tick += Time.deltaTime;
			if( m_tick >= mc_count_time )
			{
				refresh( 1f );
				m_tick = -1f;
			}
			else
			{
				refresh( m_tick / mc_count_time );
			}
		}

		private void refresh( float _rate )
		{
			if( m_exp_label != null )
			{
				m_exp_label.text = "+" + Mathf.RoundToInt( m_info.ex * _rate ).ToString() + star_str( m_info.star_exp_offset );
			}
			if( m_money_label != null )
			{
				m_money_label.text = "+" + Mathf.RoundToInt( m_info.yb * _rate ).ToString() + star_str( m_info.star_money_offset );
			}
		}

		private string star_str( float _offset )
		{
			if( !m_star || _offset <= 0f )
			{
				return string.Empty;
			}
			return " (+" + Mathf.RoundToInt( _offset * 100f ).ToString() + "%)";
		}
	}
}
