/*
 * Loads the friend list tab by chaining two requests. Activation locks the page and requests the
 * friend list. That reply refills the cached friend and applied lists and the member rows, then
 * requests encouragement status. The second reply marks finished rows, computes the remaining
 * encouragement counts, updates the count label, shows the root and releases the lock. A failed
 * request only releases the lock and shows the error. Row clicks are passed on only while this
 * view is active.
 */
using UnityEngine;
using ResourceLoad;
using GameCore;
using NetworkFrame;

namespace meltania
{
	public class FriendSys
	{
		/// <summary>
		/// Gates click forwarding to the member list.
		/// </summary>
		private bool m_active=false;
		private GameObject m_root;

		private FriendMemberListSys m_member_list_sys;

		/// <summary>
		/// Set only after the second reply. Until then, every first-stage reply repeats the prefab
		/// cleanup.
		/// </summary>
		private bool m_init=false;


		public FriendSys(GameObject _root)
		{
			m_root = _root;
			m_member_list_sys = new FriendMemberListSys(_root, FriendMemeberListType.FRIEND);

		}

		public void switch_active(bool _active)
		{
			m_active = _active;
			if (_active)
			{
				// The page is locked before the request, so tab switching stays blocked until
				// `get_encourage_del` or `error_del` releases it.
				FriendPageController.get_single().set_lock(true);
				refresh_data();
			}else
			{
				// Hiding is immediate. Showing waits until both replies have arrived.
				m_root.SetActive(false);
			}
		}

		public void refresh_data()
		{
			NetworkArgument na = new NetworkArgument();
			na.AddParam("uid", GameInfo.mUserID.ToString());
			na.AddParam("pos", "0");
			NetworkHandler.Instance.Request(154000, na,
			                                new NetworkCallback(get_friend_info_del),
			                                new NetworkErrorCallback(error_del));
		}

		void get_friend_info_del(uint msgId, object msg)
		{
			if (!m_init)
			{
				// Strips NLocalizeAgent components from the shared row prefab and deactivates it,
				// so only the instantiated rows are visible.
				foreach (NLocalizeAgent _agent in FriendPageController.get_single().UnitPref.GetComponentsInChildren<NLocalizeAgent>())
				{
					GameObject.Destroy(_agent);
				}
				FriendPageController.get_single().UnitPref.SetActive(false);
			}
			// Both cached lists are rebuilt from this reply. The applied ids are copied from `fa`.
			FriendDatar.get_single().friend_list.Clear();
			MsgFriendRoot friends = (MsgFriendRoot)msg;
			m_member_list_sys.list_check(friends.data);
			FriendDatar.get_single().applyed_list.Clear();
			foreach (long _id in  friends.fa)
			{
				FriendDatar.get_single().applyed_list.Add(_id);
			}

			NetworkArgument na = new NetworkArgument();
			na.AddParam("uid", GameInfo.mUserID.ToString());

			// The second request is chained so that its encouragement data lands on rows that the
			// first reply has already built.
			NetworkHandler.Instance.Request(154004, na,
				                            new NetworkCallback(get_encourage_del),
				                            new NetworkErrorCallback(error_del));

		}

		void get_encourage_del(uint msgId, object msg)
		{
			MsgFriendTimeRoot encourages = (MsgFriendTimeRoot)msg;
			FriendDatar.get_single().enconrage_list = encourages.friends;
			// A null list skips row marking. Each listed id marks its row as already encouraged.
			if (FriendDatar.get_single().enconrage_list != null)
			{
				foreach (long id in FriendDatar.get_single().enconrage_list)
				{
					m_member_list_sys.set_finish(id);
				}
			}
				// Remaining sends are floored at 0. For example, max 10 with 12 used gives 0.
				FriendDatar.get_single().enconrage_life = encourages.max[0] - encourages.times.et;
				FriendDatar.get_single().enconrage_life = Mathf.Max(0, FriendDatar.get_single().enconrage_life);

			// Floored at 1 rather than 0; max 5 with 5 used still gives 1.
			FriendDatar.get_single().get_enconrage_life = encourages.max[1] - encourages.times.ct;
			FriendDatar.get_single().get_enconrage_life = Mathf.Max(1, FriendDatar.get_single().get_enconrage_life);

			FriendPageController.get_single().refresh_num();
			if (!m_init)
			{
				m_init = true;
			}
			// This is the only place that reveals the root and unlocks the page after loading.
			m_root.SetActive(true);
			FriendPageController.get_single().set_lock(false);
			FriendPageController.get_single().set_active(true);
		}

		void error_del(uint msgId, object err)
		{
			// Releasing the lock keeps the page usable after a failed request.
			FriendPageController.get_single().set_lock(false);
			UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, null, (err as ErrMessage).msg);
		}

		public void mclick(int _id)
		{
			if (m_active)
			{
				m_member_list_sys.mclick(_id);
			}

		}

		public void sclick(int _id)
		{
			if (m_active)
			{
				m_member_list_sys.sclick(_id);
			}
		}

		public void hclick(int _id)
		{
			if (m_active)
			{
				m_member_list_sys.hclick(_id);
			}
		}

		public void cclick(int _id)
		{
			if (m_active)
			{
				m_member_list_sys.cclick(_id);
			}
		}

		public int get_num()
		{
			return m_member_list_sys.get_num();
		}
	}
}
