/*
 * Lists countdown rewards as stacked rows, starting from a chosen entry of NewStaticData's
 * CountDownRewardList. init walks the list from that entry, keeps a running total of each entry's
 * t, and has set_info fill one row per entry. Rows left over from a longer earlier list are
 * hidden. Rows and the item slots inside them are cloned from templates on demand and kept for
 * reuse.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using NetworkFrame;
using GameCore;

public class OnlineAwardViewer : MonoBehaviour
{
    public GameObject base_line;

    /// <summary>
    /// Starts at -1 so the first init always builds; a repeat call with the same index returns
    /// early and leaves the rows unchanged.
    /// </summary>
    int m_bindex = -1;

    const int mc_y_indev = 140;
    const int mc_x_indev = 90;
    const int mc_x_begin = -20;

    List<GameObject> m_line_list = new List<GameObject>();

    public void init(int _index)
    {
        if (m_bindex == _index)
        {
            return;
        }
        m_bindex = _index;

        int time = 0;
        for (int i = m_bindex; i < NewStaticData.Instance.CountDownRewardList.size; ++i)
        {
            CountDownRewardData rd = NewStaticData.Instance.CountDownRewardList[i];
            // The total is cumulative: row 0 gets the start entry's t, row 1 gets that plus the
            // next entry's t, and so on.
            time += rd.t;

            set_info(i - m_bindex, rd,time);
        }

        // Rows from size - m_bindex upward would belong to entries past the list's end; for
        // example, size 6 and start 2 fill rows 0 to 3 and hide rows 4 and above.
        for (int i = NewStaticData.Instance.CountDownRewardList.size - m_bindex; i < m_line_list.Count; ++i)
        {
            m_line_list[i].SetActive(false);
        }
    }

    void set_info(int _index, CountDownRewardData _rd,int _t)
    {
        if (_index < 0)
        {
            return;
        }

        // Rows are filled in order from 0, so at most one new row is needed per call; it is cloned
        // from base_line and placed 140 units lower per index.
        if (_index >= m_line_list.Count)
        {
            GameObject line = GameObject.Instantiate(base_line) as GameObject;
            line.transform.parent = base_line.transform.parent;
            line.transform.localScale = Vector3.one;
            line.transform.localPosition = base_line.transform.localPosition - new Vector3(0,mc_y_indev * _index,0);
            m_line_list.Add(line);
        }

        if (_index == 0)
        {
            m_line_list[_index].transform.Find("Title").GetComponent<UILabel>().text = NLocalizer.get_single().get_info(53212);
        }
        else
        {
            TimeSpan ts = new TimeSpan(0, 0, _t);
            // Days are folded into the hour count; for example, 90061 s is 1 day 1 h 1 min 1 s,
            // which gives hour 25 with minutes and seconds of 1.
            int hour = ts.Days * 24 + ts.Hours;
            string timeStr = Utility.FormatIndex2(hour) + ":" + Utility.FormatIndex2(ts.Minutes) + ":" + Utility.FormatIndex2(ts.Seconds);
            m_line_list[_index].transform.Find("Title").GetComponent<UILabel>().text = NLocalizer.get_single().get_format_info(3000108,timeStr);
        }
        m_line_list[_index].SetActive(true);

        List<ItemGroupInfoItem> items_list = new List<ItemGroupInfoItem>();
        // Includes inactive children, so slots hidden by an earlier call are reused.
        foreach (ItemGroupInfoItem i in m_line_list[_index].GetComponentsInChildren<ItemGroupInfoItem>(true))
        {
            items_list.Add(i);
        }

        int size = 0;
        if(_rd.i != null)
        foreach (var j in _rd.i)
        {
			if (j.a > 0)
			{
			    ++size;
			}
        }

        //creat item
        if (items_list.Count > 0)
        {
            // Only rewards with a > 0 need a slot. Missing slots are cloned from the first one, so
            // a row without any template slot gets none.
            if (items_list.Count < size)
            {
                int missing = size - items_list.Count;
                for (int i = 0; i < missing; ++i)
                {
                    GameObject item = GameObject.Instantiate(items_list[0].transform.gameObject) as GameObject;
                    item.transform.parent = items_list[0].transform.parent;
                    item.transform.localScale = items_list[0].transform.localScale;
                    items_list.Add(item.GetComponentInChildren<ItemGroupInfoItem>());
                }
            }
        }
     
        for (int i = 0; i < items_list.Count; ++i)
        {
            // Slots sit 90 apart starting at x = -20; for example, slot 2 is at 160.
            items_list[i].transform.localPosition = new Vector3(i *mc_x_indev + mc_x_begin,0,0);
        }

        int j_index = 0;
        if (_rd.i != null)
            foreach (var j in _rd.i)
            {
                if (j.a > 0 && j_index < items_list.Count)
                {
                    items_list[j_index].gameObject.SetActive(true);
                    items_list[j_index].Show(new ShowElement(j.icon != null && j.icon.Count > 0 ? j.icon[0]:0,j.n,j.a,j.q),true);
                    ++j_index;
                }
            }

        for (int i = j_index; i < items_list.Count; ++i)
        {
            items_list[i].gameObject.SetActive(false);
        }
    }

    void OnExit()
    {
        UIManager.UIHandler.Instance.HideControl("OnlineAwardViewer");
    }
}
