/*
 * Builds a grid of daily union task tiles from the static task table and fills them from a server
 * reply. UnionActiveSys owns one UnionActiveLine per table entry, reusing the scene's ActiveItem
 * for the first and cloning it for the rest, plus one detail panel for the selected tile. The page
 * controller requests task progress in PageStart. info_del then creates the UnionActiveSys on
 * first use, zeroes all counts, applies each returned count by task id, updates the progress bars
 * and calls SwitchView(0), which sorts the tiles and lays them out. Selection indices are
 * positions after sorting, so each set_active call can move which task an index points to.
 */
using System.Collections.Generic;
using UnityEngine;
using UIManager;
using NetworkFrame;
using GameCore;

public class UnionActiveSys
{
    GameObject m_go;
    GameObject m_detail_object;
    UnionActiveDetailLine m_detail_line;

    /// <summary>
    /// Grid origin for the tiles; the constructor sets it to zero and also puts the template tile
    /// there.
    /// </summary>
    Vector3 m_base_pos;

    List<UnionActiveLine> m_line_list = new List<UnionActiveLine>();

    /// <summary>
    /// Number of entries in the static task table, read once when the object is built.
    /// </summary>
    int m_max_num;
    public UnionActiveSys(GameObject _go)
    {
        m_go = _go;
        // The template tile; clones are parented beside it and copy its scale so they sit in the
        // same panel.
        GameObject go = m_go.transform.FindChild("UIPanel").FindChild("ActiveItem").gameObject;
        m_detail_object = m_go.transform.FindChild("DetailActiveItem").gameObject;
        go.transform.localPosition = m_base_pos = new Vector3(0, 0, 0);

        int count = 0;
        foreach (KeyValuePair<int, UnionTaskData> kp in NewStaticData.Instance.UnionTask)
        {
            // The first entry takes the existing object and also seeds the detail panel, so the
            // panel has data before any tile is selected.
            if (count == 0)
            {
                m_line_list.Add(new UnionActiveLine(go, kp.Value));
                m_detail_line = new UnionActiveDetailLine(m_detail_object, kp.Value);
            }
            else
            {
                // Clones get no position here; set_active places every tile after sorting.
                GameObject new_go = UnityEngine.Object.Instantiate(go) as GameObject;
                new_go.transform.parent = go.transform.parent;
                new_go.transform.localScale = go.transform.localScale;
                UnionActiveLine c_line = new UnionActiveLine(new_go, kp.Value);
                m_line_list.Add(c_line);
            }
            count++;
        }
        m_max_num = NewStaticData.Instance.UnionTask.Count;
    }

    /// <summary>
    /// When active, refreshes each line, sorts by completion and lays the tiles out three to a row,
    /// 190 units apart. The selection step below runs whether or not _active is set.
    /// </summary>
    public void set_active(bool _active, int _select_index)
    {
        m_go.SetActive(_active);
        if(_active)
        {
            for (int i = 0; i < m_line_list.Count; i++)
            {
                m_line_list[i].set_info();
            }
            //重新排序 按照完成度排序
            m_line_list.Sort(UnionActiveLine._compass);
            //设置位置
            for (int i = 0; i < m_line_list.Count; i++)
            {
                // i / 3 is already integer division. For example, i = 4 gives row 1 and column 1,
                // so the offset is (190, -190).
                int h = Mathf.FloorToInt(i / 3);
                int s = i % 3;
                m_line_list[i].get_go().transform.localPosition = m_base_pos + new Vector3(s * 190, h * -190, 0);
                // Stores the sorted position on the line so later clicks refer to the same slot.
                m_line_list[i].set_index(i);
            }
        }
        //设置选择选项
        if ( m_line_list[_select_index].get_state() == UnionActiveLine.State.START || m_line_list[_select_index].get_state() == UnionActiveLine.State.FINISH)
        {
            // Only a START or FINISH tile can become selected; for any other state the previous
            // highlight and detail panel stay as they were.
            for(int i = 0; i < m_line_list.Count; i++)
            {
                m_line_list[i].isSelected(i == _select_index, i);
                if(i == _select_index)
                {
                    //设置详情
                    m_detail_line = new UnionActiveDetailLine(m_detail_object, m_line_list[i].get_data());
                    // The detail panel is rebuilt for the chosen line; index and count are set
                    // before set_info so it renders with both.
                    m_detail_line.set_index(i);
                    m_detail_line.set_num(m_line_list[i].get_finish_num());
                    m_detail_line.set_info();
                }
            }
        }
        
    }

    //index是排序后的
    public void click(int _index)
    {
        // _index is a position in the sorted list, as recorded by set_index.
        m_line_list[_index].click();

    }

    public int get_max_num()
    {
        return m_max_num;
    }

    /// <summary>
    /// Linear search by task id that stops at the first match; an id with no line is ignored.
    /// </summary>
    public void set_finish_num(int _id, int _num)
    {
        foreach (UnionActiveLine ual in m_line_list)
        {
            if (ual.get_id() == _id)
            {
                ual.set_num(_num);
                break;
            }
        }
    }

    /// <summary>
    /// Zeroes every count so tasks missing from the next reply show zero rather than stale values.
    /// </summary>
    public void clear()
    {
        foreach (UnionActiveLine ual in m_line_list)
        {
            ual.set_num(0);
        }
    }
}

public class UnionDailyTaskPageController : Page
{
    /// <summary>
    /// Guards init so UnionActiveSys is built only once.
    /// </summary>
    bool m_init = false;
    /// <summary>
    /// Sorted position of the selected tile, starting at 0 and kept across refreshes.
    /// </summary>
    int m_select_index = 0;

    /// <summary>
    /// Content container; it is hidden on enable and shown again when the reply arrives.
    /// </summary>
    GameObject m_offset;

    UnionActiveSys m_sys;

    UnionTaskInfo m_info;

    public UISprite a1;
    public UISprite n1;
    public UISprite a2;
    public UISprite n2;

    //大boss翅膀
    public UISprite sign;
    //大boss活跃度
    public UILabel m_num;
    public UISprite m_bar;
    public float mc_min;
    public float mc_max;
    //大boss活跃度
    public UILabel m_num2;
    public UISprite m_bar2;
    public float mc_min2;
    public float mc_max2;

    private static UnionDailyTaskPageController instance = null;
    /// <summary>
    /// Caches the first instance found in the scene and logs an error if there is none.
    /// </summary>
    public static UnionDailyTaskPageController get_single()
    {
        if (!instance)
        {
            instance = FindObjectOfType(typeof(UnionDailyTaskPageController)) as UnionDailyTaskPageController;
            if (!instance)
            {
                Debug.LogError("There needs to be one active test script on a UnionDailyTaskPageController in your scene.");
            }
        }

        return instance;
    }

    protected void Awake()
    {
        // Found in Awake because OnEnable and init both use it.
        m_offset = transform.FindChild("Offset").gameObject;
    }

    void Start()
    {

    }

    public override void PageStart()
    {
        NetworkArgument args = new NetworkArgument();
        args.AddParam("uid", GameInfo.mUserID.ToString());
        NetworkHandler.Instance.Request(169020u, args, info_del);
    }

    void OnEnable()
    {
        UIHandler.Instance.SwitchBG("union_bg", isAnim);
        // Keeps the content hidden until info_del has data to show.
        m_offset.SetActive(false);
    }

    void init()
    {
        if(!m_init)
        {
            m_sys = new UnionActiveSys(m_offset.transform.FindChild("Root").gameObject);
            m_init = true;
        }
    }

    /// <summary>
    /// Order matters here: m_info must be set before update_num reads it, and clear must run before
    /// the counts are applied so tasks missing from the reply end at zero.
    /// </summary>
    void info_del(uint msgId, object msg)
    {
        m_offset.SetActive(true);
        init();
        UnionTaskInfo uti = msg as UnionTaskInfo;
        m_info = uti;
        m_sys.clear();
        //更新大boss翅膀数和活跃度
        update_num();
        // Each entry's i is matched against task ids, and its a becomes that task's count.
        foreach(UnionTask ua in uti.data)
        {
            m_sys.set_finish_num(ua.i, ua.a);
        }
        SwitchView(0);
        checkNew();
    }

    void Update()
    {

    }

    void active_click(int _index)
    {
        m_sys.click(_index);
    }

    void award_click(int _index)
    {

    }

    void select_click(int _index)
    {
        //改变选项
        m_select_index = _index;
        //显示当前选项的内容
        m_sys.set_active(true, m_select_index);
    }

    public void checkNew()
    {

    }

    void SwitchView(int _index)
    {
        switch (_index)
        {
            case 0:
                // View 0 shows a1 and n2 and lays the tiles out at once; view 1 swaps the sprites
                // and defers deactivation through TimerMgr.Wait(0, ...).
                n2.enabled = a1.enabled = true;
                a2.enabled = n1.enabled = false;
                m_sys.set_active(true, m_select_index);
                Single<TimerMgr>.Instance.Wait(0, delegate
                {
                    return;
                });
                break;
            case 1:
                n1.enabled = a2.enabled = true;
                a1.enabled = n2.enabled = false;
                Single<TimerMgr>.Instance.Wait(0, delegate
                {
                    m_sys.set_active(false, m_select_index);
                    return;
                });
                break;
        }
    }

    void update_num()
    {
        // Counts reply entries whose a reaches the table's c for that task; for example, three
        // such entries give num = 3.
        int num = 0;
        for (int i = 0; i < m_info.data.Count; i++)
        {
            if (m_info.data[i].a >= NewStaticData.Instance.UnionTask.GetElement(m_info.data[i].i).c)
            {
                num++;
            }
        }
        set_num(num, m_sys.get_max_num());
    }

    //大boss赋值
    void set_num(int _c, int _max)
    {
        // This label shows the localized text with the config's additional_exp and does not depend
        // on _c.
        m_num.text = string.Format(NLocalizer.get_single().get_info(3000222), NewStaticData.Instance.UnionConfig.data.additional_exp);
        m_num2.text = _c + "/" + _max;
        // With zero completed, both bars are hidden instead of being drawn at the minimum width.
        if (_c == 0)
        {
            m_bar.enabled = false;
            m_bar2.enabled = false;
        }
        else
        {
            // Width is interpolated by the completed fraction. For example, _c = 3, _max = 6,
            // mc_min = 10 and mc_max = 110 give an x scale of 60; y stays 30.
            float bar = Mathf.Lerp(mc_min, mc_max, _c / (float)_max);
            m_bar.transform.localScale = new Vector3(bar, 30, 1);
            m_bar.enabled = true;
            float bar2 = Mathf.Lerp(mc_min2, mc_max2, _c / (float)_max);
            m_bar2.transform.localScale = new Vector3(bar2, 30, 1);
            m_bar2.enabled = true;
        }
    }
}
