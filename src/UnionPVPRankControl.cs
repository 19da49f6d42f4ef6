/*
 * Requests the union PvP ranking from the server each time the panel is enabled. The reply handler
 * stores the player's own rank, fills pooled leaderboard rows in server order and then shows or
 * hides the own-rank line. UnionInfo.selfRank must be stored before the rows are filled, because
 * each UnionPvPLeaderboardItemController reads it to choose its highlight.
 */
using UnityEngine;
using System.Collections.Generic;
using GameCore;
using NetworkFrame;

using ResourceLoad;
using UIManager;
public class UnionPVPRankControl : MonoBehaviour
{
    public UIScrollBar scrollBar;
    public UIGrid grid;
    public GameObject base_line;
    public UILabel m_selfRank;
    public GameObject rankInfo;
    List<GameObject > m_line_list = new List<GameObject>();
    
    void Start()
    {
        scrollBar.scrollValue = 0.0f;
    }

    void OnEnable()
    {
        NetworkArgument ntw_dic = new NetworkArgument();
        ntw_dic.AddParam("uid", GameInfo.mUserID.ToString());
        // Sends message 169032 with the user id; union_pvp_rank_del handles the reply.
        NetworkHandler.Instance.Request( 169032u, ntw_dic, union_pvp_rank_del );
    }

    void union_pvp_rank_del( uint msgId, object ms)
    {
       

        UnionPVPRanking rank_data = ms as UnionPVPRanking;

        // A reply without a data payload changes nothing, so rows from the previous request stay
        // visible.
        if (null == rank_data.data)
        {
            return;
        }

        UnionInfo.selfRank = rank_data.data.selfRank;

        int count = 0;
        foreach (var inner in rank_data.data.topRank)
        {
            if (count >= m_line_list.Count)
            {
                  GameObject temp = ResourceHandler.Instance.Instantiate(base_line, grid.transform,Vector3.zero);

               
                m_line_list.Add(temp);

            }
            // Passes the zero-based position as the index; the row adds one to show its rank.
            m_line_list[count].GetComponent<UnionPvPLeaderboardItemController>().SetInfo(inner, count);
            m_line_list[count].SetActive(true);
            count++;
        }

        for (int i = count; i < m_line_list.Count; ++i)
        {
            m_line_list[i].SetActive(false);
        }
        grid.Reposition();


        //! 显示自己的排名
        if ( rank_data.data.selfRank >= 0 )
        {
            // Reached when selfRank is zero or more; a negative value takes the other branch and
            // hides the own-rank line.
            rankInfo.SetActive(true);
            m_selfRank.text = string.Format(NLocalizer.get_single().get_info(9010183),rank_data.data.selfRank);
        }
        else
        {
            rankInfo.SetActive(false);
            m_selfRank.text = string.Empty;
        }
    }

    void OnExit()
    {
        UIHandler.Instance.HideControl("UnionPVPRankControl");
    }
}
