/*
 * Keeps the set of live effects and drives them each frame. play_fx clones a template, attaches it
 * to a player's avatar and queues it for addition. update ticks the live effects first, then
 * merges queued additions and releases queued removals, so the live list is not changed while it
 * is being iterated. The camera offset is stored and pushed to every live effect and to each new
 * one.
 */
using System.Collections.Generic;
using UnityEngine;

namespace meltania
{
	public class FxMgr
	{
		private List<NaFx>				m_fx_list = new List<NaFx>();
		private List<NaFx>				m_add_list = new List<NaFx>();
		private List<NaFx>				m_remove_list = new List<NaFx>();

		private Vector3						m_camera_offset;
		
		public FxMgr(){}
		
		private static FxMgr m_single = null;
		public static FxMgr get_single()
		{
			if( m_single == null ) m_single = new FxMgr();
			return m_single;
		}
		
		public void update(float _time)
		{
			
			// Effects that call remove_fx from their own update only touch the pending list here,
			// so this loop stays valid.
			foreach( NaFx _fx in m_fx_list )
			{
				_fx.update(_time);
			}
			// Effects queued during this frame join after the tick, so their first update comes on
			// the next call.
			if( m_add_list.Count > 0 )
			{
				foreach( NaFx _fx in m_add_list )
				{
					m_fx_list.Add( _fx );
				}
				m_add_list.Clear();
			}
			if( m_remove_list.Count > 0 )
			{
				foreach( NaFx _fx in m_remove_list )
				{
					_fx.release();
					m_fx_list.Remove( _fx );
				}
				m_remove_list.Clear();
			}
		}
		public NaFx play_fx( NPlayer _p, string _fx_name )
		{
			NaFx _fx = FxBank.get_single().get_fx( _fx_name);
			if( _fx != null )
			{
				_fx.set_trnsform( _p.get_avatar().get_root().transform );
				_fx.build();
				switch( _fx.get_pos_type() )
				{
				case NaFxPosType.LAND:
					// Relative offsets from the player position; for example HEAD places the
					// effect 8 units above it.
					_fx.set_real_pos(new Vector3(0,0,0));
					break;
				case NaFxPosType.HAND:
					_fx.set_real_pos(_p.get_avatar().get_set().get_ball_pos());
					break;
				case NaFxPosType.BODY:
					_fx.set_real_pos(new Vector3(0,5,0));
					break;
				case NaFxPosType.HEAD:
					_fx.set_real_pos(new Vector3(0,8,0));
					break;
				}
				// set_real_pos must come before set_pos, because set_pos adds the relative offset
				// when it computes the screen position.
				_fx.set_pos(_p.get_pos());
				_fx.set_camera_offset(m_camera_offset);
				_p.push_fx(_fx);
				m_add_list.Add(_fx);
			}
			else
			{
				Debug.LogWarning("Fx " + _fx_name + " is Null");
			}
			return _fx;
		}
		public void remove_fx(NaFx _fx)
		{
			m_remove_list.Add( _fx );
		}
		public void set_camera_offset(Vector3 _offset)
		{
			m_camera_offset = _offset;
			foreach( NaFx _fx in m_fx_list )
			{
				_fx.set_camera_offset(_offset);
			}
		}
		/// <summary>
		/// Releases effects in all three lists, including ones still pending, and then empties each
		/// list.
		/// </summary>
		public void release()
		{
			foreach( NaFx _fx in m_fx_list )
			{
				_fx.release();
			}
			m_fx_list.Clear();
			foreach( NaFx _fx in m_remove_list )
			{
				_fx.release();
			}
			m_remove_list.Clear();
			foreach( NaFx _fx in m_add_list )
			{
				_fx.release();
			}
			m_add_list.Clear();
		}
	}
}
