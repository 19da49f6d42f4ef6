/*
 * Drives one match row in the league schedule, showing either a team's level and power before a
 * match or its result after it. The constructor caches child widgets by path. Either update_info
 * overload then switches between the pre-match fightInfo block and the PlayInfo, WL and Select
 * result blocks, so only one of the two is visible.
 */
using System.Collections.Generic;
using UnityEngine;

public class LeagueMatchItem
{
	private GameObject m_go;

	private GameObject m_root;

	private GameObject m_Select;

	private GameObject m_itemInfo;

	private GameObject m_TeamInfo;

	private GameObject m_Head;

	private GameObject m_startButton;

	private GameObject m_PlayInfo;

	private GameObject m_fightInfo;

	private UILabel m_force;

	private UILabel m_point;

	private UILabel m_name;

	private UILabel m_score;

	private UILabel m_lv;

	private GameObject m_WL;

	public LeagueMatchItem(GameObject _go, GameObject _root)
	{
		m_go = _go;
		m_root = _root;
		m_Select = m_go.transform.FindChild("Select").gameObject;
		m_itemInfo = m_go.transform.FindChild("PlayInfo/itemInfo").gameObject;
		m_Head = m_go.transform.FindChild("Head").gameObject;
		m_TeamInfo = m_go.transform.FindChild("TeamInfo").gameObject;
		m_WL = m_go.transform.FindChild("WL").gameObject;
		m_point = m_go.transform.FindChild("PlayInfo/Point").GetComponent<UILabel>();
		m_name = m_go.transform.FindChild("Name").GetComponent<UILabel>();
		m_score = m_go.transform.FindChild("PlayInfo/Score").GetComponent<UILabel>();
		m_lv = m_go.transform.FindChild("Lv").GetComponent<UILabel>();
		m_startButton = m_go.transform.FindChild("StartButton").gameObject;
		m_PlayInfo = m_go.transform.FindChild("PlayInfo").gameObject;
		m_fightInfo = m_go.transform.FindChild("fightInfo").gameObject;
		m_force = m_go.transform.FindChild("fightInfo/Value").GetComponent<UILabel>();
	}

	/// <summary>
	/// Shows a finished result: w of 1 picks the win highlight and icon, any other value picks the
	/// loss ones, and the start button is hidden.
	/// </summary>
	public void update_info(NetworkFrame.LeagueFightAllResultData lar)
	{
		m_startButton.SetActive(false);
		m_WL.SetActive(true);
		m_Select.SetActive(true);
		m_PlayInfo.SetActive(true);
		m_fightInfo.SetActive(false);
		m_score.text = lar.s1 + " - " + lar.s2;
		m_point.text = string.Format(NLocalizer.get_single().get_info(9000519), lar.p);
		if (lar.w == 1)
		{
			m_Select.transform.GetComponent<UISprite>().spriteName = "LEAGUE_Light";
			m_WL.transform.GetComponent<UISprite>().spriteName = "LEAGUE_ICON_win";
		}
		else
		{
			m_Select.transform.GetComponent<UISprite>().spriteName = "LEAGUE_Light01";
			m_WL.transform.GetComponent<UISprite>().spriteName = "LEAGUE_ICON_loss";
		}
	}

	/// <summary>
	/// Clicks on TeamInfo or itemInfo send _index as their key to m_root, so the receiver can tell
	/// which row was pressed.
	/// </summary>
	public void update_info(NetworkFrame.LeagueFightStateTeam _item, List<int> rank, int _index, bool showStart)
	{
		m_TeamInfo.transform.GetComponent<UIButtonKeyMessage>().target = m_root;
		m_TeamInfo.transform.GetComponent<UIButtonKeyMessage>().key = _index;
		m_itemInfo.transform.GetComponent<UIButtonKeyMessage>().target = m_root;
		m_itemInfo.transform.GetComponent<UIButtonKeyMessage>().key = _index;
		ResourceLoad.TextureHandler.Instance.LoadLogo(_item.i.ToString(), delegate(Texture2D texture)
		{
			if (texture == null)
			{
				m_Head.SetActive(false);
			}
			else
			{
				m_Head.SetActive(true);
				m_Head.transform.GetComponent<UITexture>().mainTexture = texture;
			}
		});
		m_name.text = _item.n;
		m_lv.text = "Lv. " + _item.lv;
		m_startButton.SetActive(showStart);
		// A null rank means the match has no result yet, so the team's power value is shown in
		// place of the score and points.
		if (rank == null)
		{
			m_WL.SetActive(false);
			m_Select.SetActive(false);
			m_PlayInfo.SetActive(false);
			m_fightInfo.SetActive(true);
			m_force.text = _item.p.ToString();
		}
		else
		{
			m_WL.SetActive(true);
			m_Select.SetActive(true);
			m_PlayInfo.SetActive(true);
			m_fightInfo.SetActive(false);
			// rank is read as a flat list: [0] is the win flag, [1] and [2] are the two scores and
			// [3] is the points, so it needs at least four entries. For example, {1, 3, 2, 5}
			// shows "3 - 2", formats 5 into the points text and picks the win icon.
			m_score.text = rank[1] + " - " + rank[2];
			m_point.text = string.Format(NLocalizer.get_single().get_info(9000519), rank[3]);
			if (rank[0] == 1)
			{
				m_Select.transform.GetComponent<UISprite>().spriteName = "LEAGUE_Light";
				m_WL.transform.GetComponent<UISprite>().spriteName = "LEAGUE_ICON_win";
			}
			else
			{
				m_Select.transform.GetComponent<UISprite>().spriteName = "LEAGUE_Light01";
				m_WL.transform.GetComponent<UISprite>().spriteName = "LEAGUE_ICON_loss";
			}
		}
	}
}
