using UnityEngine;

namespace meltania
{
	/// <summary>
	/// One phase of an action (e.g. a dunk's wind-up, then its flight). The action runs its phases
	/// in order; a phase sets m_finish when it is done.
	/// </summary>
	public class NaPro
	{
		protected NAction m_action;
		protected NPlayer m_self;
		protected NBall m_ball;
		protected bool m_finish;

		public virtual void begin( NAction _action, NPlayer _self )
		{
			m_action = _action;
			m_self = _self;
			m_ball = MatchMain.get_single().get_match().get_ball();
			m_finish = false;
		}

		public virtual void update( float _dtime )
		{
		}

		public bool is_finish()
		{
			return m_finish;
		}
	}
}
