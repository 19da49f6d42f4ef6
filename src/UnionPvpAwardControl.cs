/*
 * Each time the panel is enabled, lists the rank-reward table as pooled
 * UnionPvpAwardLineController rows. Entries whose id is 0 are skipped, and every other id is
 * passed to its row as the rank to show.
 */
using UnityEngine;
using UIManager;
using System.Collections.Generic;
using GameCore;
using ResourceLoad;

public class UnionPvpAwardControl : MonoBehaviour {
     public UIScrollBar  scrollBar;
    public Transform parent;
    public GameObject base_line;
    List<GameObject > m_line_list = new List<GameObject>();

    void OnExit()
    {
        UIHandler.Instance.HideControl("UnionPvpAwardControl");
    }

	void Start () {
        // The scroll position is reset only once, in Start, and not when the panel is enabled
        // again later.
        scrollBar.scrollValue = 0.0f;
	}

    void OnEnable()
    {
        int count = 0;

        foreach(var inner in NewStaticData.Instance.RankRewards)
        {
            // Entries with id 0 get no row and do not advance count, so the visible rows stay
            // contiguous.
            if (inner.id == 0)
                continue;

            if (count >= m_line_list.Count)
            {
                GameObject temp = ResourceHandler.Instance.Instantiate(base_line, parent, Vector3.zero);
                m_line_list.Add(temp);
            }
            m_line_list[count].GetComponent<UnionPvpAwardLineController>().SetInfo(inner.reward , inner.id);
            m_line_list[count].SetActive(true);
            count++;

        }
        for (int i = count; i < m_line_list.Count; ++i)
        {
            m_line_list[i].SetActive(false);
        }
    }
}
