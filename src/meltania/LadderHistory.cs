/*
 * Shows ladder records in a scrolling grid and reuses its LadderRecord rows between calls.
 * set_info reverses the incoming data in place, updates rows by index, adds rows when there are
 * more records than rows and disables the rows left over.
 */
using UnityEngine;
using System.Collections.Generic;
using NetworkFrame;
using GameCore;

namespace meltania {
    public class LadderHistory {
        Transform m_root;
        Transform m_member_root;
        List<LadderRecord> m_histroy_list = new List<LadderRecord>();

        public LadderHistory(Transform _root) {
            m_root = _root;
            m_member_root = m_root.transform.FindChild("Window Root").FindChild("UIPanel (Clipped View)")
                .FindChild("UIGrid");
        }

        public void set_info(LadderHistroyRoot _hr) {
            // This reverses the caller's list itself, so passing the same object twice flips it
            // back.
            _hr.data.Reverse();
            int i = 0;
            foreach(var history in _hr.data) {
                if (m_histroy_list.Count <= i) {
                    m_histroy_list.Add(new LadderRecord(m_member_root));
                }
                m_histroy_list[i].update_info(i, history);
                ++i;
            }
            for(int j=i; j<m_histroy_list.Count; ++j) {
                m_histroy_list[j].set_enable(false);
            }
        }

        public void history_click(int _index) {
            m_histroy_list[_index].click();
        }
    }
}
