/*
 * Manages the ranking panel: a list of LadderRank rows under the "Root" child plus a separate own
 * row under "RankSelf". The top list reply fills rows by position, reusing existing ones and
 * adding more as needed. The own rank reply looks for the player in its data, and clicks come in
 * by row key.
 */
using UnityEngine;
using System.Collections.Generic;
using Object = UnityEngine.Object;
using NetworkFrame;

namespace meltania
{
    public class LadderRanker
    {
        bool m_active = true;


        private GameObject m_root;
        NetworkFrame.LadderRankRoot m_top_info;
        LadderRankInfo m_self_info;

        List<LadderRank> m_rank_list = new List<LadderRank>();
        private Transform m_member_root;

        private LadderRank m_self_rank;

        public LadderRanker(GameObject _root)
        {
            m_root = _root;

            m_member_root = m_root.transform.FindChild("Root");
            m_self_rank = new LadderRank(m_root.transform.FindChild("RankSelf").gameObject);
        }

        /// <summary>
        /// Shows or hides the whole panel and remembers the state.
        /// </summary>
        public void switch_active(bool _active)
        {
            m_active = _active;
            m_root.SetActive(m_active);
        }

        /// <summary>
        /// A negative key is the own row, which update_info gives key -1; other keys index
        /// m_rank_list and must be below its count.
        /// </summary>
        public void on_click(int key)
        {
            if (key < 0)
            {
                m_self_rank.on_click();
                return;
            }
            m_rank_list[key].on_click();
        }

        /// <summary>
        /// Takes the first entry whose u equals the player id; if none matches, the own row stays
        /// as it was.
        /// </summary>
        public void get_my_info_del(NetworkFrame.LadderRankRoot _info)
        {
            foreach (NetworkFrame.LadderRankInfo info in _info.data)
            {
                if (info.u == GameCore.GameInfo.mPlayerID)
                {
                    m_self_info = info;
                    m_self_rank.update_info(-1, m_self_info);
                    m_self_rank.set_enable(true);
                    break;
                }
            }
        }

        /// <summary>
        /// Rows are matched to entries by position and created only when the list is shorter than
        /// the reply. Example: with 10 rows and a reply of 7 entries, rows 0 to 6 are filled and
        /// rows 7 to 9 are hidden.
        /// </summary>
        public void get_top_info_del(NetworkFrame.LadderRankRoot msg)
        {
            m_top_info = (NetworkFrame.LadderRankRoot) msg;

            int i = 0;
            foreach (NetworkFrame.LadderRankInfo info in m_top_info.data)
            {
                if (m_rank_list.Count <= i)
                {
                    m_rank_list.Add(new LadderRank(m_member_root));
                }

                // Each row is re-enabled here, since an earlier shorter list may have hidden it.
                m_rank_list[i].set_enable(true);
                m_rank_list[i].update_info(i, info);
                i++;
            }

            for (int j = i; j < m_rank_list.Count; j++)
            {
                m_rank_list[j].set_enable(false);
            }
        }

        /// <summary>
        /// Ignores code 201 and shows any other error text in a dialog.
        /// </summary>
        public void error_del(uint msgId, object msg)
        {
            ErrMessage err = (ErrMessage) msg;
            if (err.code != 201)
                UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, null, (msg as ErrMessage).msg);
        }
    }
}
