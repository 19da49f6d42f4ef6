/*
 * Base for tutorial guides: each subclass supplies start, update and an event handler and advances
 * m_step itself, while the base holds the guide's index, step counter and unlock level. _compass
 * orders guides by ascending level. save reports the guide's progress to the server; success
 * raises GUIDE_SAVE_FINISH through ClientEventSys, and failure shows the error text in a confirm
 * dialog.
 */
using GameCore;
using NetworkFrame;
using UnityEngine;

namespace meltania
{
	public abstract class NaGuide
	{
		protected int m_index;
		protected int m_step;
		protected int m_level;

		public abstract void start();
		public abstract void update();
		public abstract void event_del(ClientEventType _type);
		protected NaGuide() { }
		/// <summary>
		/// Returns -1, 0 or 1, which fits a Comparison&lt;NaGuide&gt; for sorting guides by level.
		/// </summary>
		public static int _compass(NaGuide _l, NaGuide _r)
		{
			if (_l.get_level() < _r.get_level())
			{
				return -1;
			}
			else if (_l.get_level() > _r.get_level())
			{
				return 1;
			}
			return 0;
		}
		public void set_index(int _index)
		{
			m_index = _index;
		}
		public int get_index()
		{
			return m_index;
		}

		public void set_level(int _level)
		{
			m_level = _level;
		}

		public virtual void release()
		{
		}
		protected void save()
		{
			NetworkArgument var_argument = new NetworkArgument();
			var_argument.AddParam("uid", GameInfo.mUserID.ToString());
			var_argument.AddParam("ind", "0");
			// The stored value is one past the index, so the guide at index 0 is saved as "1".
			var_argument.AddParam("value", (m_index + 1).ToString());
			NetworkHandler.Instance.Request(160001u, var_argument, guide_set_del, error_del);
		}
		private void error_del(uint msgId, object err)
		{
			UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, null, (err as ErrMessage).msg);
		}
		private void guide_set_del(uint msgId, System.Object msg)
		{
			ClientEventSys.get_single().send_event(ClientEventType.GUIDE_SAVE_FINISH);
		}
		public int get_level()
		{
			return m_level;
		}
		public int get_step()
		{
			return m_step;
		}
	}
}
