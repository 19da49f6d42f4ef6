using System.Collections.Generic;
using UnityEngine;
using GameCore;
using NetworkFrame;

/// <summary>
/// The events page ("ActiveTaskPage"): one tab per event in ActiveTaskMgr.activeList (in its
/// order, the built-in news entry first) and the panel of the selected event. views[t] is the
/// panel of ActiveType t; the page sends it "Show" with the event and sends "Hide" to the panel it
/// leaves, and only the selected panel is active. Each tab is an ActiveTagController made from
/// tagPref under tagGrid; its button calls OnSelect with the tab index.
/// </summary>
public class ActiveTaskPageController : SinglePage<ActiveTaskPageController>
{
    /// <summary>
    /// The event type to show: set by whoever opens the page for a given event, and kept as the
    /// selected type while the page is used. A type not in the list opens the first tab.
    /// </summary>
    public static int curType = 0;

    public GameObject offset;
    public UIGrid tagGrid;
    public GameObject tagPref;
    /// <summary>
    /// Name of the tab art prefab under Prefabs/CustomItem/ that ActiveTagController loads.
    /// </summary>
    public string tagTypeName = "ActiveTaskTag";
    public GameObject[] views;

    List<ActiveTagController> m_tags = new List<ActiveTagController>();
    List<ActivityTask> m_tasks = new List<ActivityTask>();
    int m_select = -1;
    GameObject m_current_view = null;

    protected override void Awake()
    {
        base.Awake();
        // The panels read the badge state without a null check.
        if (MonoSingle<ActiveTaskPageController1>.Instance == null)
        {
            gameObject.AddComponent<ActiveTaskPageController1>();
        }
        if (tagPref != null)
        {
            tagPref.SetActive(false);
        }
        if (views != null)
        {
            foreach (GameObject view in views)
            {
                if (view != null)
                {
                    view.SetActive(false);
                }
            }
        }
        if (offset != null)
        {
            offset.SetActive(false);
        }
    }

    void OnEnable()
    {
        ActiveTaskMgr.UpdataInfo += DataUpdated;
    }

    void OnDisable()
    {
        ActiveTaskMgr.UpdataInfo -= DataUpdated;
    }

    public override void PageStart()
    {
        ActiveTaskMgr mgr = ActiveTaskMgr.Instance;
        if (mgr == null)
        {
            return;
        }
        // Until the first refresh of the event data completes (ActiveTaskPageController1 starts
        // it), the tabs wait for DataUpdated.
        if (mgr.dataCompleted)
        {
            MonoSingle<ActiveTaskPageController1>.Instance.InitiativeUpdate();
            Refresh(true);
        }
    }

    void DataUpdated()
    {
        if (!gameObject.activeInHierarchy)
        {
            return;
        }
        MonoSingle<ActiveTaskPageController1>.Instance.InitiativeUpdate();
        Refresh(true);
    }

    public void Refresh()
    {
        Refresh(false);
    }

    /// <summary>
    /// false: redraws the new/gift marks of the tabs. true: the event list changed, so the tabs
    /// are rebuilt and the selected event shown again (the first one if it is gone).
    /// </summary>
    public void Refresh(bool rebuild)
    {
        if (!rebuild)
        {
            foreach (ActiveTagController tag in m_tags)
            {
                if (tag.gameObject.activeSelf)
                {
                    tag.UpdateState();
                }
            }
            return;
        }

        ActiveTaskMgr mgr = ActiveTaskMgr.Instance;
        if (mgr == null || !mgr.dataCompleted)
        {
            return;
        }

        m_tasks = new List<ActivityTask>(mgr.activeList);
        int select = 0;
        for (int i = 0; i < m_tasks.Count; i++)
        {
            if (m_tasks[i].t == curType)
            {
                select = i;
                break;
            }
        }

        for (int i = 0; i < m_tasks.Count; i++)
        {
            ActiveTagController tag = GetTag(i);
            if (tag == null)
            {
                break;
            }
            tag.gameObject.SetActive(true);
            tag.Init(gameObject, tagTypeName, m_tasks[i].t, m_tasks[i].n, i, i == select);
            tag.IsSelected(i == select);
        }
        for (int i = m_tasks.Count; i < m_tags.Count; i++)
        {
            m_tags[i].gameObject.SetActive(false);
        }
        if (tagGrid != null)
        {
            tagGrid.Reposition();
        }
        if (offset != null)
        {
            offset.SetActive(true);
        }

        m_select = -1;
        if (m_tasks.Count > 0)
        {
            Select(select);
        }
        else
        {
            ShowView(null, null);
        }
    }

    /// <summary>
    /// Tab button handler; key is the tab index.
    /// </summary>
    void OnSelect(int index)
    {
        if (index == m_select || index < 0 || index >= m_tasks.Count)
        {
            return;
        }
        Select(index);
    }

    void Select(int index)
    {
        m_select = index;
        curType = m_tasks[index].t;
        for (int i = 0; i < m_tags.Count && i < m_tasks.Count; i++)
        {
            m_tags[i].IsSelected(i == index);
        }
        ShowView(GetView(curType), m_tasks[index]);
    }

    GameObject GetView(int type)
    {
        if (views == null || type < 0 || type >= views.Length)
        {
            return null;
        }
        return views[type];
    }

    void ShowView(GameObject view, ActivityTask task)
    {
        if (m_current_view != null && m_current_view != view)
        {
            if (m_current_view.activeSelf)
            {
                m_current_view.SendMessage("Hide", SendMessageOptions.DontRequireReceiver);
            }
            m_current_view.SetActive(false);
        }
        m_current_view = view;
        if (view == null)
        {
            if (task != null)
            {
                Debug.Log("ActiveTaskPage: no panel for event type " + task.t);
            }
            return;
        }
        view.SetActive(true);
        view.SendMessage("Show", task, SendMessageOptions.DontRequireReceiver);
    }

    ActiveTagController GetTag(int index)
    {
        while (m_tags.Count <= index)
        {
            if (tagPref == null || tagGrid == null)
            {
                return null;
            }
            GameObject obj = Object.Instantiate(tagPref) as GameObject;
            obj.transform.parent = tagGrid.transform;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localRotation = Quaternion.identity;
            obj.transform.localScale = Vector3.one;
            obj.name = "Tag" + m_tags.Count.ToString("D2");
            ActiveTagController tag = obj.GetComponent<ActiveTagController>();
            if (tag == null)
            {
                tag = obj.AddComponent<ActiveTagController>();
            }
            m_tags.Add(tag);
        }
        return m_tags[index];
    }
}
