/*
 * Shows a group's standings in eight fixed rows, ordered by points, then ww, then sc, with the
 * name as the final tie-break. The constructor builds the rows once. set_info sorts a reply and
 * fills rows in order, and on_click_ranker forwards a row click to its element.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

public class LeagueRank
{
	private const int mc_max_num = 8;

	private GameObject m_root;

	private List<LeagueRankElement> m_element_list = new List<LeagueRankElement>();

	public LeagueRank(GameObject _root)
	{
		m_root = _root;
		// Row 0 wraps the root itself and row 1 the template Element. Clones 2 to 7 stack 26 units
		// apart below the template; for example, row 3 sits 52 units below it.
		m_element_list.Add(new LeagueRankElement(_root));
		GameObject element_template = m_root.transform.FindChild("Element").gameObject;
		m_element_list.Add(new LeagueRankElement(element_template));
		for (int i = 2; i < 8; i++)
		{
			GameObject element_clone = UnityEngine.Object.Instantiate(element_template) as GameObject;
			element_clone.transform.parent = element_template.transform.parent;
			element_clone.transform.localPosition = element_template.transform.localPosition - new Vector3(0f, (i - 1) * 26, 0f);
			element_clone.transform.localScale = Vector3.one;
			m_element_list.Add(new LeagueRankElement(element_clone));
		}
	}

	/// <summary>
	/// Orders descending: returning 1 when _l has fewer points puts it later. Full ties fall back
	/// to ascending name order.
	/// </summary>
	public static int _compass(NetworkFrame.LeagueTeamInfo _l, NetworkFrame.LeagueTeamInfo _r)
	{
		if (_l.p < _r.p)
		{
			return 1;
		}
		if (_l.p > _r.p)
		{
			return -1;
		}
		if (_l.ww < _r.ww)
		{
			return 1;
		}
		if (_l.ww > _r.ww)
		{
			return -1;
		}
		if (_l.sc < _r.sc)
		{
			return 1;
		}
		if (_l.sc > _r.sc)
		{
			return -1;
		}
		return string.Compare(_l.n, _r.n);
	}

	public void switch_active(bool _active)
	{
		m_root.SetActive(_active);
	}

	public void set_info(NetworkFrame.LeagueRankInfo _lri)
	{
		int rank_index = 0;
		// Sorts the reply list in place, then fills one row per team, so at most eight teams fit.
		_lri.data.Sort(_compass);
		foreach (NetworkFrame.LeagueTeamInfo team_info in _lri.data)
		{
			m_element_list[rank_index].update_info(rank_index + 1, team_info);
			rank_index++;
		}
	}

	public void on_click_ranker(int index)
	{
		m_element_list[index].on_click();
	}
}
