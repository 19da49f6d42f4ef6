/*
 * Draws the ball as a UISprite on the GameUI layer, using the last sprite of the "AniSlam" atlas,
 * together with an NDark. The sprite sits under a match plane, or under the global fx root in edit
 * mode. set_pos turns the world position plus the camera offset into UI coordinates, moves the
 * sprite and the NDark, and marks the bound match's depth dirty. Movement comes from an IMotion
 * set by take_motion, which update runs until is_over. In edit mode the NDark is still created,
 * but set_render, bound_player and release leave it alone.
 */
using UnityEngine;
using System.Collections.Generic;

namespace meltania
{
	public class NBall:NSpirit
	{
		private const string mc_atlas_name = "AniSlam";
		private const int mc_index = 9999;
		
		protected	UISprite 		m_spirie;
		
		private Transform		m_root;
		
		private Vector2			m_rel_2d_pos;
		
		private NMatch			m_bound_match;
		
		private IMotion 		m_ball_motion;
		
		private NDark			m_dark;
		
		private bool			m_edit;
		
		public NBall( bool _edit = false )
		{
			m_edit = _edit;
			if( !_edit )
			{
				m_root = MatchMain.get_single().avatar_plane_coll[10];
			}
			else
			{
				m_root = AvatarMaker.get_single().global_fx_root.transform;
			}

			UIAtlas atlas = AtlasBank.get_single().get_atlas(mc_atlas_name);  
			
			GameObject go = new GameObject();
			go.layer = LayerMask.NameToLayer("GameUI");
			m_spirie = go.AddComponent<UISprite>();
			m_spirie.atlas = atlas;
			m_spirie.spriteName = m_spirie.atlas.spriteList[m_spirie.atlas.spriteList.Count - 1].name;
			m_spirie.MakePixelPerfect();
			
			// Setting the parent keeps the world transform and so changes localScale; restoring it
			// keeps the pixel-perfect size.
			Vector3 raw_scale = m_spirie.transform.localScale;
			m_spirie.transform.parent = m_root;  
			m_spirie.transform.localScale = raw_scale;


			m_dark = new NDark( m_root.gameObject, 0.3f, Vector3.zero, false );
		}
		
		public void bound_match( NMatch _match )
		{
			m_bound_match = _match;
		}
		
		public override void set_depth(int _depth,int _z)
		{
			m_spirie.depth = _depth;
			m_spirie.transform.localPosition = new Vector3(m_spirie.transform.localPosition.x,m_spirie.transform.localPosition.y,_z);
		}
		
		public 	override void set_base_depth( int _base_depth )
		{
			
		}
		
		public 	override void update( float _time )
		{
			if( m_ball_motion != null )
			{
				m_ball_motion.update( _time );
				if( m_ball_motion.is_over() )
				{
					m_ball_motion = null;
				}
			}
		}
		
		public 	override void set_state( MatchState _state )
		{
		}
		
		public void set_pos( Vector3 _pos )
		{
			m_pos = _pos;
			Vector3 temp = m_pos + m_camera_offset;
			m_rel_2d_pos = NField.world_to_ui( temp );
			
			if( m_spirie != null )
			{
				Vector3 p = m_spirie.transform.position;
				p.x = m_rel_2d_pos.x;
				p.y = m_rel_2d_pos.y;
				
				m_spirie.transform.localPosition = p;
			}
			
			if( m_bound_match != null )
			{
				m_bound_match.set_depth_ditry();
			}
			
			if( m_dark != null )
			{
				m_dark.set_pos( temp );
				// The NDark scale depends on height: y = 100 gives 1, y = 0 gives 1.5, and y = 200
				// gives 0.5.
				m_dark.set_scale( 1 + (100f - m_pos.y ) / 100f * 0.5f );
			}
		}
		
		public void rotate(Vector3 _rot)
		{
			m_spirie.transform.Rotate(_rot);
		}
		
		/// <summary>
		/// set_pos is called again so the new offset takes effect at once.
		/// </summary>
		public 	override  void set_camera_offset( Vector3 _offset )
		{
			base.set_camera_offset( _offset );
			set_pos( m_pos );
		}
		
		/// <summary>
		/// Hides the sprite and cancels any running motion.
		/// </summary>
		public void bound_player( NPlayer _p )
		{
			m_spirie.enabled = false;
			if( !m_edit )
			{
				m_dark.set_render(false);
			}
			m_ball_motion = null;
		}
		
		/// <summary>
		/// Calls lose_ball(true) on every player in the bound match, so bound_match must have been
		/// called first.
		/// </summary>
		public 	void free()
		{
			foreach( KeyValuePair<int,NPlayer> player in m_bound_match.get_player_dic() )
			{
				player.Value.lose_ball( true );
			}
		}
		
		public void set_render( bool _render )
		{
			m_spirie.enabled = _render;
			if( !m_edit )
			{
				m_dark.set_render(_render);
			}
		}
		
		public override void release()
		{
			GameObject.DestroyImmediate( m_spirie.gameObject );
			
			if( !m_edit )
			{
				m_dark.release();
			}
		}
		
		/// <summary>
		/// Replaces any current motion and calls begin on the new one at once.
		/// </summary>
		public void take_motion( IMotion _mb )
		{
			m_ball_motion = _mb;
			m_ball_motion.begin();
		}
		
		/// <summary>
		/// The clone takes the sprite's position, rotation and parent; the caller owns it and must
		/// destroy it.
		/// </summary>
		public 	GameObject get_shadow()
		{
			GameObject go = GameObject.Instantiate(m_spirie.gameObject,m_spirie.gameObject.transform.position,m_spirie.gameObject.transform.rotation) as GameObject;
			go.transform.parent = m_spirie.gameObject.transform.parent;
			go.GetComponent<UISprite>().MakePixelPerfect();
			
			return go;
		}
		
		public override void force_update()
		{
		}
		public void set_color( Color _color )
		{
			m_spirie.color = _color;
		}
	}
}
