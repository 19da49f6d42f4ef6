/*
 * Shows or hides a root GameObject and keeps the state last requested in m_active.
 */
using UnityEngine;
using NetworkFrame;
using GameCore;

namespace meltania {
    public class LadderInfoer {
        GameObject m_root;
        bool m_active = true;
        public LadderInfoer(GameObject _root) {
            m_root = _root;
        }
        public void switch_active(bool _active) {
            m_active = _active;
            m_root.SetActive(m_active);
        }
    }
}
