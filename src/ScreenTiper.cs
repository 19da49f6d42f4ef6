using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Full-screen banners that flash up for a moment: quarter and overtime calls in a match, skill
/// unlock or level-up after a star upgrade, awaken success or failure. Each banner is a prefab
/// under Prefabs/ScreenTip/, loaded on first use and kept until release().
/// </summary>
public class ScreenTiper : MonoBehaviour
{
    public enum TipType
    {
        SECOND_QUARTER,
        THIRD_QUARTER,
        FOURTH_QUARTER,
        EXTEN,
        SKILL_OPEN,
        SKILL_UP,
        AWAKE_SUC,
        AWAKE_FAIL,
    }

    /// <summary>
    /// One row of the star-up banner: the skill that opened or levelled, with its old and new
    /// level. A skill id of -1 marks an unused row.
    /// </summary>
    class StarUpExInfo
    {
        public int skill_id = -1;
        public string name = string.Empty;
        public int from_level;
        public int to_level;
    }

    const float mc_show_time = 1.5f;
    const int mc_star_up_rows = 3;

    static ScreenTiper instance = null;

    Dictionary<TipType, GameObject> m_tips = new Dictionary<TipType, GameObject>();
    StarUpExInfo[] m_star_up_info = new StarUpExInfo[mc_star_up_rows];
    GameObject m_current = null;
    float m_tick = -1f;
    bool m_in_match = false;

    public static ScreenTiper get_single()
    {
        if (!instance)
        {
            instance = FindObjectOfType(typeof(ScreenTiper)) as ScreenTiper;
            if (!instance)
            {
                GameObject go = new GameObject("ScreenTiper");
                GameObject panel = GameObject.Find("MainPanel");
                if (panel != null)
                {
                    go.transform.parent = panel.transform;
                    go.transform.localPosition = Vector3.zero;
                    go.transform.localScale = Vector3.one;
                }
                instance = go.AddComponent<ScreenTiper>();
            }
        }
        return instance;
    }

    void Awake()
    {
        for (int i = 0; i < mc_star_up_rows; i++)
        {
            m_star_up_info[i] = new StarUpExInfo();
        }
    }

    /// <summary>
    /// Shows one banner, replacing any banner still up. A match banner runs on game time, so it
    /// waits while the match is paused; the others run on real time.
    /// </summary>
    public void play(TipType _type, bool _in_match)
    {
        if (m_current != null)
        {
            m_current.SetActive(false);
        }
        m_current = get_tip(_type);
        m_in_match = _in_match;
        m_tick = mc_show_time;
        if (_type == TipType.SKILL_OPEN || _type == TipType.SKILL_UP)
        {
            fill_star_up_rows(m_current);
        }
        m_current.SetActive(true);
    }

    /// <summary>
    /// Sets row _index of the star-up banner; the next SKILL_OPEN or SKILL_UP banner shows it.
    /// </summary>
    public void set_star_up_ex_info(int _index, int _skill_id, string _name, int _from_level, int _to_level)
    {
        if (_index < 0 || _index >= mc_star_up_rows)
        {
            return;
        }
        StarUpExInfo info = m_star_up_info[_index];
        info.skill_id = _skill_id;
        info.name = _name ?? string.Empty;
        info.from_level = _from_level;
        info.to_level = _to_level;
    }

    /// <summary>
    /// Drops every loaded banner, to free memory before a match loads in fast mode; they load
    /// again on their next use.
    /// </summary>
    public void release()
    {
        foreach (GameObject go in m_tips.Values)
        {
            if (go != null)
            {
                Destroy(go);
            }
        }
        m_tips.Clear();
        m_current = null;
        m_tick = -1f;
    }

    void Update()
    {
        if (m_tick <= 0f)
        {
            return;
        }
        m_tick -= m_in_match ? Time.deltaTime : Time.unscaledDeltaTime;
        if (m_tick <= 0f)
        {
            m_tick = -1f;
            if (m_current != null)
            {
                m_current.SetActive(false);
            }
            m_current = null;
        }
    }

    GameObject get_tip(TipType _type)
    {
        GameObject go;
        if (m_tips.TryGetValue(_type, out go) && go != null)
        {
            return go;
        }
        GameObject prefab = Resources.Load("Prefabs/ScreenTip/" + _type.ToString()) as GameObject;
        if (prefab != null)
        {
            go = GameObject.Instantiate(prefab) as GameObject;
        }
        else
        {
            // The banner art is missing: a bare object whose label names the banner.
            go = new GameObject(_type.ToString());
            UILabel label = go.AddComponent<UILabel>();
            label.text = _type.ToString();
        }
        go.name = _type.ToString();
        go.transform.parent = transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        go.SetActive(false);
        m_tips[_type] = go;
        return go;
    }

    /// <summary>
    /// The star-up banners carry rows Row0..Row2, each with a Name and a Level label.
    /// </summary>
    void fill_star_up_rows(GameObject _tip)
    {
        for (int i = 0; i < mc_star_up_rows; i++)
        {
            Transform row = _tip.transform.FindChild("Row" + i);
            if (row == null)
            {
                continue;
            }
            StarUpExInfo info = m_star_up_info[i];
            bool used = info.skill_id != -1;
            row.gameObject.SetActive(used);
            if (!used)
            {
                continue;
            }
            Transform name = row.FindChild("Name");
            if (name != null && name.GetComponent<UILabel>() != null)
            {
                name.GetComponent<UILabel>().text = info.name;
            }
            Transform level = row.FindChild("Level");
            if (level != null && level.GetComponent<UILabel>() != null)
            {
                level.GetComponent<UILabel>().text = string.Format("{0} -> {1}", info.from_level, info.to_level);
            }
        }
    }
}
