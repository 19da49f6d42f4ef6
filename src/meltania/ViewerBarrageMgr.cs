/*
 * Lazily created singleton that advances each ViewerBarrage on every update and destroys the ones
 * whose update reports done.
 */
using System.Collections.Generic;

namespace meltania
{
public class ViewerBarrageMgr
{
	private const int mc_barrage_num = 6;

	private List<ViewerBarrage> m_barrage_list = new List<ViewerBarrage>();

	private List<ViewerBarrage> m_remove_list = new List<ViewerBarrage>();

	private static ViewerBarrageMgr m_single;

	public static ViewerBarrageMgr get_single()
	{
		if (meltania.ViewerBarrageMgr.m_single == null)
		{
			meltania.ViewerBarrageMgr.m_single = new ViewerBarrageMgr();
		}
		return meltania.ViewerBarrageMgr.m_single;
	}

	public void push_barrage(ViewerBarrageType _type, string _name)
	{
	}

	public void update(float _time)
	{
		// Finished barrages are collected first and removed afterwards, because removing from
		// m_barrage_list inside its own foreach would throw.
		foreach (ViewerBarrage current in this.m_barrage_list)
		{
			if (current.update(_time))
			{
				this.m_remove_list.Add(current);
			}
		}
		if (this.m_remove_list.Count > 0)
		{
			foreach (ViewerBarrage current2 in this.m_remove_list)
			{
				this.m_barrage_list.Remove(current2);
				current2.release();
			}
			this.m_remove_list.Clear();
		}
	}

	public void release()
	{
		foreach (ViewerBarrage current in this.m_barrage_list)
		{
			current.release();
		}
		this.m_barrage_list.Clear();
	}
}

}
