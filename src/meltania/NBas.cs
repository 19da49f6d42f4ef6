/*
 * Draws one side's frame animation and plays its hit or miss effects, choosing a left or right
 * root, frame range and fixed back offset from the constructor flag. The constructor also
 * instantiates an NBasNumer popup under the same parent, and set_point passes numbers on to it.
 * set_pos maps the world position to UI coordinates for the frame, the popup and the root. The two
 * effect sprites are looked up only on the first play_fx.
 */
using UnityEngine;

namespace meltania
{
	public class NBas:NSpirit
	{
		private const float mc_shake_time = 2f;
		
		
		
		private bool		m_init = false;
		
		private bool		m_right = true;
		
		private Frame			m_frame;
		private UIFx			m_hit_fxer;
		private UIFx			m_unhit_fxer;
		private GameObject		m_root;
		
		/// <summary>
		/// A side-specific offset added to the root's UI position in set_pos.
		/// </summary>
		private Vector3 		m_back_offset_pos;
		
		private NBasNumer		m_numer;
		
		public 	NBas( bool _right )
		{
			m_right = _right;
			if( m_right )
			{
				m_root = MatchMain.get_single().right_bas_root.transform.FindChild("Root").gameObject;
				m_frame = new Frame( "MatchAtlas1", 15,20,0.0832f );
				m_back_offset_pos.x = -450f;
				m_back_offset_pos.y = -346f;
			}
			else
			{
				m_root = MatchMain.get_single().left_bas_root.transform.FindChild("Root").gameObject;
				m_frame = new Frame( "MatchAtlas1", 9,14,0.0832f);
				m_back_offset_pos.x = 446f;
				m_back_offset_pos.y = 106f;
			}
				
			m_frame.build_sprite( m_root.transform.parent );
			
			m_frame.switch_render();
			
			GameObject go = GameObject.Instantiate(MatchMain.get_single().BasNumer) as GameObject;
			go.transform.parent = m_root.transform.parent;	
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = Vector3.zero;
			m_numer = go.GetComponent<NBasNumer>();
			// -1 hides all digits, so the popup starts out empty.
			m_numer.set_point(-1);
		}
		
		private void init()
		{
			// Runs once: it finds the HitFxer and UnHitFxer children of the root and gives both
			// sprites the BoardSkillAtlas.
			if( !m_init )
			{		
				m_init = true;
				
				UIAtlas atlas = AtlasBank.get_single().get_atlas("BoardSkillAtlas"); 

				m_hit_fxer = m_root.transform.FindChild("HitFxer").GetComponent<UIFx>();
		
				m_unhit_fxer = m_root.transform.FindChild("UnHitFxer").GetComponent<UIFx>();	
				
				m_hit_fxer.GetComponent<UISprite>().atlas = atlas;
				m_unhit_fxer.GetComponent<UISprite>().atlas = atlas;
			}
		}
		
		public 	override  void force_update()
		{
		}
		
		public 	override void set_depth( int depth, int _z )
		{
			m_frame.set_depth(depth, _z);
		}
		
		public 	override void set_base_depth( int _base_depth )
		{
			
		}
		
		public 	override void update( float _time )
		{
			m_frame.update(_time);
		}
		
		public override void set_camera_offset(Vector3 _offset)
		{
			base.set_camera_offset (_offset);
			set_pos(m_pos);
		}
		
		public void set_pos( Vector3 _pos )
		{
			m_pos = _pos;
			Vector3 temp = m_pos + m_camera_offset;
			Vector2 ui_p = NField.world_to_ui( temp );
			m_frame.set_pos(ui_p);
			
			if( m_numer != null )
			{

				// The popup sits at the world position raised by 2 on y, mapped to UI.
				Vector3 p = NField.world_to_ui( temp + new Vector3(0,2,0) );
				m_numer.transform.localPosition = p;
			}
			
			// The root keeps its own z, while x and y follow the frame plus the side offset.
			m_root.transform.localPosition = new Vector3( ui_p.x, ui_p.y, m_root.transform.localPosition.z ) + m_back_offset_pos;
		}
		
		public 	void set_point( int p )
		{
			m_numer.set_point(p);
		}
		
		public void play_fx( bool _h = true )
		{
			// Fast mode returns before init, so the effect children are not even looked up.
			if( GameCore.GameInfo.fast_mode )
			{
				return;
			}
			
			init();

			if( _h )
			{
				m_hit_fxer.play(1);
			}
			else
			{
				m_unhit_fxer.play(1);
			}
		}
		
		public void shake( bool _damage )
		{
			// Only a damaging shake plays the frame animation; otherwise nothing happens.
			if( _damage )
			{
				m_frame.play(false,false,-1);
			}
		}
		
		public override void release()
		{
			m_frame.release();
		}
		
		public 	override void set_state( MatchState _state )
		{
		}
	}
}
