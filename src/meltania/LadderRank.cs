/*
 * Wraps one row of the ladder ranking: either a new copy of the page's LadderRankPref under a
 * given parent, or an existing row object. It keeps the row's Index, Name and Point labels and its
 * click collider's key. update_info fills the row from a LadderRankInfo, and on_click opens the
 * page's shared detail box for the row's user id.
 */
using UnityEngine;

using Object = UnityEngine.Object;
using NetworkFrame;

namespace meltania
{
    public class LadderRank
    {
        private Transform m_root;

        private GameObject m_go;

        private UILabel m_index;
        private UILabel m_name;
        private UILabel m_point;

        GameObject m_rootObj;

        long m_wuid;

        int m_click_index;

        UIButtonKeyMessage m_key_msg;

        /// <summary>
        /// Constructor for list rows; the position is set later by update_info.
        /// </summary>
        public LadderRank(Transform _root)
        {
            m_root = _root;

            m_go = Object.Instantiate(LadderPageController.get_single().LadderRankPref) as GameObject;
            m_go.transform.parent = m_root;
            m_go.transform.localScale = Vector3.one;

            m_index = m_go.transform.FindChild("Index").GetComponent<UILabel>();
            m_name = m_go.transform.FindChild("Name").GetComponent<UILabel>();
            m_point = m_go.transform.FindChild("Point").GetComponent<UILabel>();

            m_key_msg = m_go.transform.FindChild("Collider").GetComponent<UIButtonKeyMessage>();
        }

        /// <summary>
        /// Wraps a row already in the scene, such as the player's own row, so m_root stays unset.
        /// </summary>
        public LadderRank(GameObject _go)
        {
            m_go = _go;
            m_index = m_go.transform.FindChild("Index").GetComponent<UILabel>();
            m_name = m_go.transform.FindChild("Name").GetComponent<UILabel>();
            m_point = m_go.transform.FindChild("Point").GetComponent<UILabel>();

            m_key_msg = m_go.transform.FindChild("Collider").GetComponent<UIButtonKeyMessage>();
        }

        /// <summary>
        /// Index -1 leaves the position as it is; other rows stack 28 units apart, so index 3 goes
        /// to y = -84. The rank is shown as p + 1. The collider key carries the index, and -1 marks
        /// the own row for LadderRanker.on_click.
        /// </summary>
        public void update_info(int _index, LadderRankInfo _info)
        {
            m_wuid = _info.u;
            m_click_index = _index;
            if (_index != -1)
            {
                m_go.transform.localPosition = new Vector3(0f, -_index * 28, 0f);
            }
            m_index.text = string.Format(NLocalizer.get_single().get_info(349), _info.p + 1);
            m_name.text = _info.n;
            m_point.text = string.Format(NLocalizer.get_single().get_info(351), _info.v);

            m_key_msg.key = _index;
        }

        public void on_click()
        {
            show_detail_box();
        }

        /// <summary>
        /// Makes sure the box exists, then fills it for this row's user id and shows it. Nothing
        /// happens if the prefab could not be loaded.
        /// </summary>
        public void show_detail_box()
        {
            LadderPageController.get_single().show_detail_box();
            FriendDetailBox _detailBox = LadderPageController.get_single()._detailBox;
            if (_detailBox == null)
                return;
            _detailBox.refresh_box_info(m_wuid);
            _detailBox.switch_active(true);
        }

        public void set_enable(bool _enable)
        {
            m_go.SetActive(_enable);
        }
    }
}
