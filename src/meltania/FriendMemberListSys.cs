/*
 * Two list helpers for the friend page. FriendMiniShower fills a small card view with name, level,
 * star count and an icon that loads asynchronously. FriendMemberListSys keeps a growing pool of
 * SelectFriendUnit rows under a grid. list_check and ccommad_list_check reuse rows by position,
 * create new ones only when the pool is too short, and disable leftover rows instead of destroying
 * them. The click methods forward to the row at the given index and remember it as the current
 * card.
 */
using System;
using System.Collections.Generic;
using GameCore;
using UIManager;
using ResourceLoad;
using NetworkFrame;

namespace meltania
{
	public class FriendMiniShower
	{
		UILabel m_name = null;
		UILabel m_level = null;
		UILabel m_star = null;
		UISprite m_head = null;
		UnityEngine.Texture2D m_tex = null;
		
		public FriendMiniShower( UnityEngine.GameObject _go )
		{
			m_name = _go.transform.FindChild( "Name" ).GetComponent<UILabel>();
			m_level = _go.transform.FindChild( "Lv" ).GetComponent<UILabel>();
			m_head = _go.transform.FindChild( "Head" ).GetComponent<UISprite>();
			m_star = _go.transform.FindChild( "Star" ).GetComponent<UILabel>();
		}
		
		public void set_info( NetworkFrame.Card _card )
		{
			m_name.text = _card.card.n;
			m_level.text = "Lv. " + _card.lv.ToString();
			m_star.text = _card.s.ToString();
			SpriteHandler.Instance.LoadIcon( _card.card._id.ToString(), spirit_load_del );
		}
		
		private void spirit_load_del( UIAtlas _atlas, UIAtlas.Sprite _us )
		{
			// Icon callback: assigns the atlas and sprite name, sizes the widget to the sprite,
			// then enables it.
			m_head.atlas = _atlas;
			m_head.spriteName = _us.name;
			m_head.MakePixelPerfect();
			m_head.enabled = true;
		}
	} 
	
	public class FriendMemberListSys 
	{
		/// <summary>
		/// Count of the last list passed in, taken before any filtering. get_num returns it.
		/// </summary>
		int m_num = 0;
		
		UnityEngine.GameObject m_root = null;
		UnityEngine.Transform m_member_root = null;
		SelectFriendUnit m_current_card = null;
		UnityEngine.GameObject m_card_pref = null;
		FriendMemeberListType m_memeber_type;
		
		/// <summary>
		/// Row pool. Entries are only ever added, so a row index stays valid across refreshes.
		/// </summary>
		List<SelectFriendUnit> m_member_list = new List<SelectFriendUnit>();
		
		public FriendMemberListSys( UnityEngine.GameObject _root, FriendMemeberListType _type )
		{
			m_root = _root;
			m_memeber_type = _type;
			// Rows are parented under this grid. The path assumes the scroll-view hierarchy.
			m_member_root = m_root.transform.FindChild( "Window Root" ).FindChild( "UIPanel (Clipped View)" ).FindChild( "UIGrid" );
			m_card_pref = FriendPageController.get_single().UnitPref;
		}

		public void switch_active( bool _active )
		{
			if ( _active == true )
			{
				m_root.SetActive( true );
			}
			else
			{
				m_root.SetActive( false );
			}
		}
		
		public void leave()
		{
			foreach ( SelectFriendUnit _unit in m_member_list )
			{
				_unit.set_enable( false );
			}
		}
		
		public void list_check( List<NetworkFrame.MsgFriendInfo> _list )
		{
			// Rows are reused in order. With 3 stored rows and 5 entries, rows 0 to 2 are
			// refreshed, rows 3 and 4 are created, and all five are enabled. With 2 entries, rows
			// 2 onward are disabled.
			m_num = _list.Count;
			//update
			int index = 0;
			foreach( NetworkFrame.MsgFriendInfo _one in _list )
			{
				//create list
				if ( m_member_list.Count <= index )
				{
					m_member_list.Add( new SelectFriendUnit( m_card_pref, m_member_root, m_memeber_type ) );
				}
				m_member_list[index].update_info( _one, index, FriendPageController.get_single().gameObject );
				m_member_list[index].set_enable( true );
				
				// APPLY marks a row finished if that person was already applied to or is already a
				// friend. FRIEND marks it finished when already encouraged, and records every
				// listed id in the shared friend list, so a later APPLY pass treats them as
				// friends.
				switch( m_memeber_type )
				{
				case FriendMemeberListType.APPLY:
					if ( FriendDatar.get_single().is_applyed( _one._id ) == true )
					{
						m_member_list[index].set_finish();
					}
					
					if ( FriendDatar.get_single().friend_list.Contains( _one._id ) == true )
					{
						m_member_list[index].set_finish();
					}
					break;
				case FriendMemeberListType.FRIEND:
					if ( FriendDatar.get_single().is_enconraged( _one._id ) == true )
					{
						m_member_list[index].set_finish();
					}

					if ( FriendDatar.get_single().friend_list.Contains( _one._id ) == false )
					{
						FriendDatar.get_single().friend_list.Add( _one._id );
					}
					break;
				}
				index++;
			}
			//set others free
			for( int i=index; i<m_member_list.Count; i++ )
			{
				m_member_list[i].set_enable( false );
			}
		}
		
		/// <summary>
		/// All rows are disabled first. People already applied to, or already friends, are skipped
		/// without using a row, so index counts only shown entries while m_num keeps the full
		/// count.
		/// </summary>
		public void ccommad_list_check( List<NetworkFrame.MsgFriendInfo1> _list )
		{
			//clear all cards
			foreach( SelectFriendUnit _one in m_member_list )
			{
				_one.set_enable( false );
			}
				
			//refresh page information
			m_num = _list.Count;
			int index = 0;
			foreach ( NetworkFrame.MsgFriendInfo1 _one in _list )
			{
				if ( FriendDatar.get_single().is_applyed( _one._id ) == true )
				{
					continue;
				}
				
				if ( FriendDatar.get_single().friend_list.Contains( _one._id ) == true )
				{
					continue;
				}
				
				//create list
				if ( m_member_list.Count <= index )
				{
					m_member_list.Add( new SelectFriendUnit( m_card_pref, m_member_root, m_memeber_type ) );
				}
				m_member_list[index].update_info ( _one, index, FriendPageController.get_single().gameObject );
				m_member_list[index].set_enable ( true );
				index++;
			}
			
			//update
			if ( m_member_root.transform.parent.gameObject.activeInHierarchy == true )
			{
				m_member_root.transform.parent.GetComponent<UIDraggablePanel>().ResetPosition ();
			}
		}
		
		//m_list_click
		public void mclick( int _index )
		{
			// The four click methods differ only in which handler they call on the row.
			m_current_card = m_member_list[_index];
			m_current_card.click();
		}
		
		public void sclick( int _index )
		{
			m_current_card = m_member_list[_index];
			m_current_card.sclick();
		}
		
		//hclick
		public void hclick( int _index )
		{
			m_current_card = m_member_list[_index];
			m_current_card.hclick();
		}
		
		public void cclick( int _index )
		{
			m_current_card = m_member_list[_index];
			m_current_card.cclick();
		}
		
		public void set_finish( long _wid )
		{
			// Marks every row whose card id matches, including disabled rows left over from an
			// earlier, longer list.
			foreach( SelectFriendUnit _unit in m_member_list )
			{
				if ( _unit.get_raw_card()._id == _wid )
				{
					_unit.set_finish ();
				}
			}
		}
		
		public int get_num()
		{
			return m_num;
		}
	}
}
