using System.Collections.Generic;
using UnityEngine;

namespace meltania
{
	/// <summary>
	/// Atlases by name. Plain atlases load on first use from Resources "atals/&lt;name&gt;"; the
	/// animation atlases ("Ani" + set name, from "atals/Ani/") are loaded by load_ani, one per
	/// update call, after which the callbacks run. An atlas that no resource gives is a blank
	/// placeholder with one sprite (missing art).
	/// </summary>
	public class AtlasBank
	{
		private Dictionary<string, UIAtlas> m_atlas_dic = new Dictionary<string, UIAtlas>();
		private Dictionary<string, GameObject> m_ani_dic = new Dictionary<string, GameObject>();
		private Dictionary<string, GameObject> m_blank_dic = new Dictionary<string, GameObject>();

		private Queue<string> m_load_que = new Queue<string>();
		private ani_load_del m_one_del;
		private ani_all_load_del m_all_del;
		private bool m_loading = false;
		private bool m_ani_loaded = false;

		private static AtlasBank m_single = null;

		public static AtlasBank get_single()
		{
			if( m_single == null ) m_single = new AtlasBank();
			return m_single;
		}

		public UIAtlas get_atlas( string _name )
		{
			GameObject _go;
			if( m_ani_dic.TryGetValue( _name, out _go ) && _go != null )
			{
				return _go.GetComponent<UIAtlas>();
			}
			UIAtlas _atlas;
			if( m_atlas_dic.TryGetValue( _name, out _atlas ) && _atlas != null )
			{
				return _atlas;
			}
			_go = ResourcesLoader.get_single().load_go( _name );
			_atlas = _go != null ? _go.GetComponent<UIAtlas>() : null;
			if( _atlas == null )
			{
				_atlas = make_blank( _name ).GetComponent<UIAtlas>();
			}
			m_atlas_dic[_name] = _atlas;
			return _atlas;
		}

		public bool need_load_ani()
		{
			return !m_ani_loaded;
		}

		/// <summary>
		/// Reads the animation and effect banks if nobody did, then queues their atlases.
		/// _one runs after each atlas, _all once at the end (both may be null).
		/// </summary>
		public void load_ani( ani_load_del _one, ani_all_load_del _all )
		{
			m_one_del = _one;
			m_all_del = _all;

			if( !AniBank.get_single().is_init() )
			{
				if( Resources.Load( "xml/ani" ) as TextAsset != null )
				{
					AniBank.get_single().read_xml( ResourcesLoader.get_single().load_xml( "ani" ) );
				}
				else
				{
					AniBank.get_single().read_default();
				}
			}
			if( !FxBank.get_single().is_init() && Resources.Load( "xml/fx" ) as TextAsset != null )
			{
				FxBank.get_single().read_xml( ResourcesLoader.get_single().load_xml( "fx" ) );
			}

			m_load_que.Clear();
			foreach( KeyValuePair<string, AniSet> _pair in AniBank.get_single().get_ani_dic() )
			{
				if( !m_ani_dic.ContainsKey( "Ani" + _pair.Key ) )
				{
					m_load_que.Enqueue( _pair.Key );
				}
			}
			m_loading = true;
		}

		public void update()
		{
			if( !m_loading )
			{
				return;
			}
			if( m_load_que.Count > 0 )
			{
				string _name = m_load_que.Dequeue();
				GameObject _go = ResourcesLoader.get_single().load_ani_go( _name );
				if( _go == null || _go.GetComponent<UIAtlas>() == null )
				{
					_go = make_blank( "Ani" + _name );
				}
				push_ani_atals( "Ani" + _name, _go );
				if( m_one_del != null )
				{
					m_one_del();
				}
				return;
			}
			m_loading = false;
			m_ani_loaded = true;
			ani_all_load_del _all = m_all_del;
			m_one_del = null;
			m_all_del = null;
			if( _all != null )
			{
				_all();
			}
		}

		public void push_ani_atals( string _name, GameObject _go )
		{
			m_ani_dic[_name] = _go;
		}

		/// <summary>
		/// Drops the animation atlases after a match; the next load_ani fetches them again.
		/// </summary>
		public void release_all_ani()
		{
			m_ani_dic.Clear();
			m_ani_loaded = false;
		}

		/// <summary>
		/// Blank atlases are made once per name and kept, so repeated matches do not add more.
		/// </summary>
		private GameObject make_blank( string _name )
		{
			GameObject _go;
			if( m_blank_dic.TryGetValue( _name, out _go ) && _go != null )
			{
				return _go;
			}
			_go = new GameObject( _name );
			m_blank_dic[_name] = _go;
			_go.SetActive( false );
			UIAtlas _atlas = _go.AddComponent<UIAtlas>();
			UIAtlas.Sprite _sprite = new UIAtlas.Sprite();
			_sprite.name = _name;
			_atlas.spriteList.Add( _sprite );
			return _go;
		}
	}
}
