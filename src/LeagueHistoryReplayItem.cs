/*
 * Fills one row of the league history list from a record: the opponent's logo, name, set score,
 * points and a win or loss icon. The constructor looks up the child widgets once, and update_info
 * can then be called again for each record.
 */
using UnityEngine;

public class LeagueHistoryReplayItem
{
	private GameObject m_go;

	private GameObject m_Head;

	private UILabel m_point;

	private UILabel m_name;

	private UILabel m_score;

	private GameObject m_WL;

	public LeagueHistoryReplayItem(GameObject _go)
	{
		m_go = _go;
		m_Head = m_go.transform.FindChild("Head").gameObject;
		m_WL = m_go.transform.FindChild("WL").gameObject;
		m_point = m_go.transform.FindChild("Point").GetComponent<UILabel>();
		m_name = m_go.transform.FindChild("Name").GetComponent<UILabel>();
		m_score = m_go.transform.FindChild("Score").GetComponent<UILabel>();
	}

	public void update_info(NetworkFrame.NewLeagueRecordRecord _item)
	{
		// The logo is requested by the record's id through a callback. A null texture hides the
		// head widget rather than showing it empty.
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
		m_score.text = string.Concat(new object[]
		{
			_item.s0,
			" - ",
			_item.s1
		});
		m_point.text = string.Format(NLocalizer.get_single().get_info(9000519), _item.ps);
		m_WL.SetActive(true);
		if (_item.w == 1)
		{
			m_WL.transform.GetComponent<UISprite>().spriteName = "LEAGUE_ICON_win";
		}
		else
		{
			m_WL.transform.GetComponent<UISprite>().spriteName = "LEAGUE_ICON_loss";
		}
	}
}
