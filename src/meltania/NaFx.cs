/*
 * Represents one sprite-frame effect: an atlas index range played through a Frame at 0.1 s per
 * frame and placed in UI space from a world position. Templates are built from XML nodes and
 * copied with clone_fx. A copy needs set_trnsform and then build before it draws. A non-looping
 * effect counts down its play length in update; when the count runs out, it hides itself and asks
 * FxMgr to remove it. release detaches the effect from a bound spirit and frees the Frame.
 */
using System.Xml;
using UnityEngine;
using Extentions;

namespace meltania
{
	public class NaFx
	{
		private Frame 							m_frame;
		private NSpirit							m_bound_spirit;
		private bool							m_loop;
		private NaFxPosType						m_pos_type;
		private Vector3							m_pos;
		private Vector3							m_camera_offset;
		private Transform						m_root;
		private Vector3							m_rel_pos;

		private string							m_atlas_name;
		private int								m_begin_index;
		private int								m_end_index;
		private int								m_z_offset;

		private float							m_tick = -1;

		public NaFx(XmlNode _node)
		{
			m_atlas_name = _node.SelectSingleNodeEx("atlas").InnerText();
			m_begin_index = int.Parse(_node.SelectSingleNodeEx("begin").InnerText());
			m_end_index 	= int.Parse(_node.SelectSingleNodeEx("end").InnerText());
			// Looping is turned on only by the exact text "1".
			m_loop			= _node.SelectSingleNodeEx("loop").InnerText() == "1";
			m_pos_type		= (NaFxPosType)(int.Parse(_node.SelectSingleNodeEx("pos").InnerText()));
			m_z_offset		= int.Parse(_node.SelectSingleNodeEx("zoffset").InnerText());
			
			// Frames step every 0.1 s, and build uses the same step to derive the play length.
			m_frame = new Frame(m_atlas_name, m_begin_index, m_end_index, 0.1f,null);
			m_frame.set_loop(m_loop);
		}
		public NaFx(string _atlas_name, int _begin_index, int _end_index, bool _loop, Vector3 _rel_pos, NaFxPosType _type, int _z_offset )
		{
			m_atlas_name = _atlas_name;
			m_begin_index = _begin_index;
			m_end_index = _end_index;
			m_frame = new Frame(_atlas_name, _begin_index, _end_index, 0.1f,null);
			m_frame.set_loop(_loop);
			m_loop = _loop;
			m_rel_pos = _rel_pos;
			m_pos_type = _type;
			m_z_offset = _z_offset;
		}

		public string get_atlas_name()
		{
			return m_atlas_name;
		}
		public void set_real_pos(Vector3 _rel_pos)
		{
			m_rel_pos = _rel_pos;
		}
		public void bound_spirit(NSpirit _s)
		{
			m_bound_spirit = _s;
		}
		public void set_render(bool _r)
		{
			m_frame.set_render(_r);
		}
		public void set_trnsform(Transform _root)
		{
			m_root = _root;
		}
		/// <summary>
		/// m_root must already be set by set_trnsform, because the sprite is built under it.
		/// </summary>
		public void build()
		{
			m_frame.build_sprite(m_root);
			set_pos(m_pos);
			m_frame.play(m_loop,false,-1);
			m_frame.set_render(true);

			if( !m_loop )
			{
				// For example, if the Frame reports begin 0 and end 10, the effect lives 1.0 s.
				m_tick =( m_frame.get_frame_end() - m_frame.get_frame_begin()) * 0.1f;
			}
		}
		public NaFx clone_fx()
		{
			// Copies only the settings; the copy gets a new Frame, no root, zero positions, zero
			// camera offset and no bound spirit.
			NaFx _fx = new NaFx(m_atlas_name, m_begin_index, m_end_index, m_loop, m_rel_pos, m_pos_type, m_z_offset );
			return _fx;
		}
		public void update(float _time)
		{
			m_frame.update(_time);
			if( !m_loop && m_tick > 0.0f )
			{
				m_tick -= _time;
				// Runs once: m_tick becomes -1, so later updates skip this branch while FxMgr
				// waits to drop the effect.
				if( m_tick <= 0.0f )
				{
					m_tick = -1.0f;
					set_render(false);
					FxMgr.get_single().remove_fx( this );
				}
			}
		}
		public void release()
		{
			if( m_bound_spirit != null )
			{
				m_bound_spirit.remove_fx(this);
			}
			m_frame.release();
		}
		public void set_pos(Vector3 _wpos)
		{
			m_pos = _wpos;
			// For example, a player at (2,0,0) with the HEAD offset (0,8,0) and no camera offset
			// gives (2,8,0) before conversion to UI space.
			Vector3 _v3pos = m_pos + m_camera_offset + m_rel_pos;
			m_frame.set_pos(NField.world_to_ui(_v3pos));
		}
		public void set_depth(int _depth, int _z)
		{
			// The effect's own z offset is added to the caller's z.
			m_frame.set_depth(_depth, _z + m_z_offset);
		}
		public void set_camera_offset(Vector3 _offset)
		{
			m_camera_offset = _offset;
			// Reapplies the stored world position so the new offset takes effect at once.
			set_pos( m_pos );
		}
		public NaFxPosType get_pos_type()
		{
			return m_pos_type;
		}
	}
}
