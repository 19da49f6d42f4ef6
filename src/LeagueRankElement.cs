/*
 * Renders one standings row and opens the page's shared detail box for that team when the row is
 * clicked. update_info stores the team id, which show_detail_box later passes to the box.
 */
using UnityEngine;

public class LeagueRankElement
{
	private GameObject m_root;

	private UILabel m_name;

	private UILabel m_win;

	private UILabel m_cwin;

	private UISprite m_light;

	private UIButtonKeyMessage m_keyMsg;

	private GameObject m_rootObj;

	private long m_wuid = 0L;

	public LeagueRankElement(GameObject _root)
	{
		m_root = _root;
		m_name = m_root.transform.FindChild("Name").GetComponent<UILabel>();
		m_win = m_root.transform.FindChild("Win").GetComponent<UILabel>();
		m_cwin = m_root.transform.FindChild("CWin").GetComponent<UILabel>();
		m_light = m_root.transform.FindChild("Light").GetComponent<UISprite>();
		m_keyMsg = m_root.transform.FindChild("Collider").GetComponent<UIButtonKeyMessage>();
	}

	public void update_info(int _index, NetworkFrame.LeagueTeamInfo _lti)
	{
		// Rank 1 shows the bare name and keeps its current colours. Ranks 2 to 4 are white with
		// the highlight, and ranks 5 and lower are grey without it; for example, rank 3 reads "3.
		// name".
		if (_index > 1)
		{
			m_name.text = _index + ".   " + _lti.n;
			if (_index <= 4)
			{
				m_name.color = Color.white;
				m_win.color = Color.white;
				m_cwin.color = Color.white;
				m_light.enabled = true;
			}
			else
			{
				m_name.color = Color.gray;
				m_win.color = Color.gray;
				m_cwin.color = Color.gray;
				m_light.enabled = false;
			}
		}
		else
		{
			m_name.text = _lti.n;
		}
		m_wuid = _lti._id;
		// The key is the zero-based row, matching the index that LeagueRank.on_click_ranker uses.
		m_keyMsg.key = _index - 1;
		m_win.text = string.Format(NLocalizer.get_single().get_element(327).get_info(), _lti.lw, _lti.ll);
		m_cwin.text = string.Format(NLocalizer.get_single().get_element(328).get_info(), _lti.ww);
	}

	public void on_click()
	{
		show_detail_box();
	}

	public void show_detail_box()
	{
		// Creates or reuses the box first; if the prefab failed to load, the wrapper stays null
		// and nothing is shown.
		LeaguePageController.get_single().show_detail_box();
		FriendDetailBox detailBox = LeaguePageController.get_single()._detailBox;
		if (detailBox == null)
		{
			return;
		}
		detailBox.refresh_box_info(m_wuid);
		detailBox.switch_active(true);
	}
}
