/*
 * Manages the friend application panel. Activating it shows the root and requests a recommended
 * list, and deactivating it tells the member list to leave. A search sends the typed team name and
 * passes the single returned entry to the member list as a one-item list. Clicks are forwarded
 * only while the panel is active.
 */
using System.Collections.Generic;
using UnityEngine;
using NetworkFrame;

namespace meltania
{
	public class FriendApplySys 
	{
		bool				m_active = false;
		GameObject			m_root;
		FriendMemberListSys m_member_list_sys;

		UILabel				m_label;

		public FriendApplySys (GameObject _go)
		{
			m_root = _go;
			m_member_list_sys = new FriendMemberListSys(m_root,FriendMemeberListType.APPLY);

			// The search text is read from the Label under the root's Input child.
			m_label = m_root.transform.FindChild("Input").FindChild("Label").GetComponent<UILabel>();
		}

		public void switch_active(bool _active)
		{
			m_root.SetActive(_active);
			m_active = _active;

			if (m_active)
			{
				NetworkArgument arg = new NetworkArgument();
				arg.AddParam("uid",GameCore.GameInfo.mUserID.ToString());
				NetworkHandler.Instance.Request(154011,arg,search_friend_del,error_del);
			}
			else
			{
				m_member_list_sys.leave();
			}
		}

		public void search_friend()
		{
			search_friend(m_label.text);
		}

		public void search_friend(string _info)
		{
			// Empty or null text sends no request.
			if (string.IsNullOrEmpty(_info))
			{
				return;
			}

			NetworkArgument arg = new NetworkArgument();
			arg.AddParam("uid",GameCore.GameInfo.mUserID.ToString());
			arg.AddParam("tname",_info);

			NetworkHandler.Instance.Request(154009,arg,search_friend_name_del,error_del);
		}
		void apply_friend_info_del(uint msgId,object msg)
		{
			UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly,null,NLocalizer.get_single().get_info(51039));
		}

		/// <summary>
		/// The recommended entries go to the member list's check, and then the friend page is
		/// activated.
		/// </summary>
		void search_friend_del(uint msgId,object msg)
		{
			MsgFriendRecommdRoot responde = (MsgFriendRecommdRoot)msg;

			m_member_list_sys.ccommad_list_check(responde.data);
			FriendPageController.get_single().set_active(true);
		}

		void search_friend_name_del(uint msgId,object msg)
		{
			MsgFriendNameRoot responde = (MsgFriendNameRoot)msg;
			List<MsgFriendInfo> data = new List<MsgFriendInfo>();
			data.Add(responde.data);

			m_member_list_sys.list_check(data);
		}

		/// <summary>
		/// Error code 201 shows a localized title and message. Any other error shows the server's
		/// own message text.
		/// </summary>
		void error_del(uint msgId,object err)
		{
			ErrMessage message = (ErrMessage)err;
			if (message.code == 201)
			{
				UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly,NLocalizer.get_single().get_info(9000001),NLocalizer.get_single().get_info(51040));
			}
			else
			{
				UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly,null,(err as ErrMessage).msg);
			}
		}

		public void mclick(int _id)
		{
			if (m_active)
				m_member_list_sys.mclick(_id);
		}
	}
}
