/*
 * Keeps one side's row of talent countdown icons under a UI anchor found below MatchMain's match
 * UI root. push instantiates and starts an icon; update ticks each icon, destroys expired ones and
 * closes the gaps. A missing anchor, prefab or component sets m_error, after which push does
 * nothing.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MatchTalenter
{
    private bool m_error;

    private bool m_team;//true 为左边的技能管理器

    /// <summary>
    /// At most six icons per side; push drops any further requests.
    /// </summary>
    private const int mc_max_num = 6;

    private List<MatchTalentUnit> m_talent_list = new List<MatchTalentUnit>();
    private List<MatchTalentUnit> m_remove_list = new List<MatchTalentUnit>();

    /// <summary>
    /// Horizontal spacing between icons in local units.
    /// </summary>
    private const float mc_indev = 55f;
    private Transform m_root;

    public MatchTalenter (bool _team)
    {
        m_team = _team;

        if (m_team)
        {
            m_root = MatchMain.get_single().match_ui_root.transform.Find("TopAnchor/TopUiPanel/LeftTalenter");
        }
        else
        {
            m_root = MatchMain.get_single().match_ui_root.transform.Find("TopAnchor/TopUiPanel/RightTalenter");
        }

        if (m_root == null || m_root.gameObject == null)
        {
            Debug.LogWarning("MatchTalenterRoot Null");
            m_error = true;
        }
    }

    /// <summary>
    /// Adds an icon for a talent id and duration; a duration of zero or less becomes 5 seconds.
    /// </summary>
    public void push(int _id, float _time)
    {
        if (m_error)
        {
            return;
        }

        if (m_talent_list.Count >= mc_max_num)
        {
            return;
        }

        if (MatchMain.get_single().match_talent_unit_pref == null)
        {
            Debug.LogWarning("MatchTalentPef Null");
            m_error = true;
            return;
        }

        GameObject go = UnityEngine.Object.Instantiate(MatchMain.get_single().match_talent_unit_pref) as GameObject;

        if (go == null)
        {
            Debug.LogWarning("MatchTalentPef Null");
            m_error = true;
            return;
        }

        if (_time <= 0f)
        {
            _time = 5f;
        }

        go.transform.parent = m_root;
        go.transform.localScale = UnityEngine.Vector3.one;
        MatchTalentUnit mtu = go.GetComponent<MatchTalentUnit>();

        if (mtu == null)
        {
            Debug.LogWarning("MatchTalentUnit Null");
            m_error = true;
            return;
        }

        mtu.begin(_id, _time);
        m_talent_list.Add(mtu);

        refresh_pos();
    }

    /// <summary>
    /// Packs icons outward from the anchor, with the left side going negative: the third icon
    /// (index 2) sits at x -110 on the left and at 110 on the right.
    /// </summary>
    private void refresh_pos()
    {
        for (int i = 0; i < m_talent_list.Count; ++i )
        {
            if (m_team)
            {
                m_talent_list[i].transform.localPosition = new Vector3(i * -mc_indev, 0f, 0f);
            }
            else
            {
                m_talent_list[i].transform.localPosition = new Vector3(i * mc_indev, 0f, 0f);
            }
        }
    }

    /// <summary>
    /// Expired icons are gathered first and removed after the loop, because changing a List during
    /// foreach throws. Positions are recomputed only when something was removed.
    /// </summary>
    public void update(float _detal)
    {
        foreach (var a in m_talent_list)
        {
            a.update(_detal);
            if (!a.is_work())
            {
                m_remove_list.Add(a);
            }
        }

        if (m_remove_list.Count > 0)
        {
            foreach (var a in m_remove_list)
            {
                m_talent_list.Remove(a);
                UnityEngine.Object.Destroy(a.gameObject);
            }

            m_remove_list.Clear();

            refresh_pos();
        }
    }

}
