using System;
using System.Collections.Generic;
using UnityEngine;
using NetworkFrame;

/// <summary>
/// Progress bar of the mission page. Show runs the bar to the progress of the mission taken (or,
/// when a reward is being claimed, of slot finishedID, which is full) and calls back once the bar
/// has arrived.
/// </summary>
public class MissionBalanceViewController : MonoBehaviour
{
    public UISlider ProgressBar;
    public UILabel ProgressLabel;

    const float mc_time = 0.5f;

    float m_from = 0f;
    float m_to = 0f;
    float m_tick = -1f;
    Action m_callback = null;

    /// <summary>
    /// True once the bar and its label are wired; the page refuses to run without it.
    /// </summary>
    public bool Completed
    {
        get
        {
            return ProgressBar != null && ProgressLabel != null;
        }
    }

    public void Show(List<TaskInfo> _data, Action _callback, int _finished_id)
    {
        m_callback = _callback;

        TaskInfo info = null;
        if (_data != null)
        {
            if (_finished_id >= 0 && _finished_id < _data.Count)
            {
                info = _data[_finished_id];
            }
            else
            {
                foreach (TaskInfo each in _data)
                {
                    if (each.l == (int)TaskState.TS_ACCEPT)
                    {
                        info = each;
                        break;
                    }
                }
            }
        }

        m_from = ProgressBar.sliderValue;
        if (info == null)
        {
            m_to = 0f;
            ProgressLabel.text = string.Empty;
        }
        else
        {
            m_to = info.z > 0 ? Mathf.Clamp01((float)info.c / info.z) : 1f;
            if (_finished_id >= 0)
            {
                m_to = 1f;
            }
            ProgressLabel.text = Mathf.Min(info.c, info.z) + "/" + info.z;
        }
        m_tick = 0f;
    }

    void Update()
    {
        if (m_tick < 0f)
        {
            return;
        }
        m_tick += Time.deltaTime;
        if (m_tick >= mc_time)
        {
            m_tick = -1f;
            ProgressBar.sliderValue = m_to;
            Action callback = m_callback;
            m_callback = null;
            if (callback != null)
            {
                callback();
            }
        }
        else
        {
            ProgressBar.sliderValue = Mathf.Lerp(m_from, m_to, m_tick / mc_time);
        }
    }
}
