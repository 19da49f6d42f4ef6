using UnityEngine;

namespace meltania
{
	/// <summary>
	/// A ground shadow under a player or the ball: a copy of MatchMain's pdark_pref (players) or
	/// rdark_pref (ball), kept on the floor (y = 0) under the world position it is given.
	/// </summary>
	public class NDark
	{
		private GameObject m_go;
		private float m_base_scale;
		private Vector3 m_offset;

		public NDark( GameObject _root, float _scale, Vector3 _offset, bool _player )
		{
			m_base_scale = _scale;
			m_offset = _offset;

			// The avatar editor (AvatarMaker) makes balls without a match: a blank shadow then.
			MatchMain _main = MatchMain.get_single();
			GameObject _pref = _main == null ? null : _player ? _main.pdark_pref : _main.rdark_pref;
			if( _pref != null )
			{
				m_go = GameObject.Instantiate( _pref ) as GameObject;
			}
			else
			{
				m_go = new GameObject();
				m_go.AddComponent<UISprite>();
			}
			m_go.name = "dark";
			m_go.transform.parent = _root.transform;
			m_go.transform.localPosition = Vector3.zero;
			set_scale( 1f );
		}

		/// <summary>
		/// _pos already carries the camera offset.
		/// </summary>
		public void set_pos( Vector3 _pos )
		{
			Vector3 _p = _pos + m_offset;
			_p.y = 0f;
			Vector2 _ui = NField.world_to_ui( _p );
			m_go.transform.localPosition = new Vector3( _ui.x, _ui.y, m_go.transform.localPosition.z );
		}

		public void set_scale( float _scale )
		{
			float _s = m_base_scale * _scale;
			m_go.transform.localScale = new Vector3( _s, _s, 1f );
		}

		public void set_render( bool _render )
		{
			foreach( UISprite _sprite in m_go.GetComponentsInChildren<UISprite>() )
			{
				_sprite.enabled = _render;
			}
		}

		public void release()
		{
			if( m_go != null )
			{
				GameObject.Destroy( m_go );
				m_go = null;
			}
		}
	}
}
