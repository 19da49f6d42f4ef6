using System.Collections.Generic;
using UnityEngine;

namespace meltania
{
	/// <summary>
	/// Anything placed on the court by a world position (players, ball, baskets). The camera hands
	/// every spirit the same offset, which is added to the world position before projecting to UI.
	/// </summary>
	public class NSpirit
	{
		protected Vector3 m_pos;
		protected Vector3 m_camera_offset;

		protected List<NaFx> m_fx_list = new List<NaFx>();

		public virtual Vector3 get_pos()
		{
			return m_pos;
		}

		public virtual void set_camera_offset( Vector3 _offset )
		{
			m_camera_offset = _offset;
		}

		public virtual void set_depth( int _depth, int _z )
		{
		}

		public virtual void set_base_depth( int _base_depth )
		{
		}

		public virtual void set_state( MatchState _state )
		{
		}

		public virtual void update( float _time )
		{
		}

		/// <summary>
		/// Runs every frame even while the match is paused.
		/// </summary>
		public virtual void force_update()
		{
		}

		public virtual void release()
		{
		}

		/// <summary>
		/// Effects pushed here follow the spirit when it moves.
		/// </summary>
		public void push_fx( NaFx _fx )
		{
			_fx.bound_spirit( this );
			m_fx_list.Add( _fx );
		}

		public void remove_fx( NaFx _fx )
		{
			m_fx_list.Remove( _fx );
		}

		protected void refresh_fx_pos()
		{
			foreach( NaFx _fx in m_fx_list )
			{
				_fx.set_pos( m_pos );
			}
		}

		protected void release_fx()
		{
			// NaFx.release calls remove_fx, so a copy of the list is walked.
			List<NaFx> _list = new List<NaFx>( m_fx_list );
			foreach( NaFx _fx in _list )
			{
				_fx.release();
			}
			m_fx_list.Clear();
		}
	}
}
