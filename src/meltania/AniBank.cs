using System.Collections.Generic;
using System.Xml;
using Extentions;

namespace meltania
{
	/// <summary>
	/// The player animation sets by name, read once from the "ani" xml (data/ani nodes). Avatars
	/// get clones. Without the xml the bank holds a blank one-frame set for each animation the
	/// match plays (missing art).
	/// </summary>
	public class AniBank
	{
		private static readonly string[] mc_default_names = new string[]
		{
			"Idle", "BallIdle", "Defence", "Run", "Pass", "Shot", "JumpShot", "Jump",
			"Slam", "SlamOneHand", "SlamBack", "Slam360", "SlamWindmill"
		};

		private bool m_init = false;
		private Dictionary<string, AniSet> m_ani_dic = new Dictionary<string, AniSet>();

		private static AniBank m_single = null;

		public static AniBank get_single()
		{
			if( m_single == null ) m_single = new AniBank();
			return m_single;
		}

		public void read_xml( XmlDocument _doc )
		{
			if( m_init )
			{
				return;
			}
			foreach( XmlNode _node in _doc.SelectSingleNodeEx( "data" ).SelectNodesEx( "ani" ) )
			{
				m_ani_dic[_node.SelectSingleNodeEx( "name" ).InnerText()] = new AniSet( _node );
			}
			m_init = true;
		}

		public void read_default()
		{
			if( m_init )
			{
				return;
			}
			foreach( string _name in mc_default_names )
			{
				m_ani_dic[_name] = new AniSet( _name, _name, false, true, 0, 1, 1, null, null );
			}
			m_init = true;
		}

		public bool is_init()
		{
			return m_init;
		}

		public AniSet get_ani_clip( string _name, bool _show_head )
		{
			return m_ani_dic[_name].clone( _show_head );
		}

		public Dictionary<string, AniSet> get_ani_dic()
		{
			return m_ani_dic;
		}
	}
}
