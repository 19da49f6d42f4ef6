/*
 * Holds friend-related state in a lazily created shared instance: lists of encouraged, applied-to
 * and friend IDs, plus a counter of encouragements that can still be received. add_applyed and
 * add_enconrage skip IDs already present, so those lists hold each ID at most once.
 * can_get_enconrage is true while the counter is above zero.
 */
using UnityEngine;
using System.Collections.Generic;

public class FriendDatar 
{

	public List<long>	enconrage_list = new List<long> ();
	public int			enconrage_life;

	public int 			get_enconrage_life;

	public List<long>	applyed_list = new List<long>();

	#region singleton

	public FriendDatar()
	{}

	private static FriendDatar m_single = null;
	public static FriendDatar get_single()
	{
		if (null == m_single)
		{
			m_single = new FriendDatar();
		}

		return m_single;
	}
	#endregion

	public List<long>	friend_list = new List<long>();

	public void add_applyed(long _id)
	{
		if (!applyed_list.Contains(_id))
			applyed_list.Add(_id);
	}

	public bool is_applyed(long _id)
	{
		return applyed_list.Contains(_id);
	}

	public bool is_friend (long _id)
	{
		return friend_list.Contains(_id);
	}

	public void add_enconrage(long _id)
	{
		if (!enconrage_list.Contains(_id))
			enconrage_list.Add(_id);
	}

	public void add_enconrage_life(int count)
	{
	}

	public bool is_enconraged(long _id)
	{
		return enconrage_list.Contains(_id);
	}

	public bool can_enconrage()
	{
		return true;
	}

	public bool can_get_enconrage()
	{
		return get_enconrage_life > 0;
	}

	public void add_get_enconrage()
	{
		get_enconrage_life++;
	}

	public void add_get_enconrage(int count)
	{
		get_enconrage_life += count;
	}
}
