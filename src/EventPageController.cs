/*
 * Runs an event page with two tabs (friend and system), each a NaEventPage bound to a child of
 * offset, plus one sub page on Node2. Awake fills parallel per-tab lists, and those lists are
 * indexed by tab number everywhere else. PageStart hides the sub page and requests friend
 * encourage data. The response is stored in FriendDatar, and then refresh_data refreshes every
 * view and shows offset, which OnEnable hides. Row buttons send messages to OnClick, OnSubClick or
 * OnPay, which pass the row key to the current tab's view.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UIManager;
using meltania;
using NetworkFrame;
using GameCore;

public class EventPageController : Page
{
    /// <summary>
    /// Template for event rows; NaEvent.bound_root clones it for each row.
    /// </summary>
    public GameObject event_pref;
    private NaEventSubPage subView;
    private bool m_isSubViewOpen;
    private const int mc_move_dis = 1200;
    private const float mc_move_time = 1f;
    private const float mc_y_dis = 0f;
    private int m_current_index = 0;
    private int m_last_index = 0;
    public Transform offset;
    private bool m_init;

    /// <summary>
    /// ViewList, ActiveList and NewList hold one entry per tab. LabelList holds two per tab:
    /// index*2 is the normal label and index*2+1 the bold one, so tab 1 uses entries 2 and 3.
    /// </summary>
    private List<NaEventPage> ViewList = new List<NaEventPage>();
    private List<GameObject> ActiveList = new List<GameObject>();
    private List<GameObject> NewList = new List<GameObject>();
    private List<UILabel> LabelList = new List<UILabel>();
    public Color TagColor = Color.white;

    static EventPageController instance = null;
    /// <summary>
    /// Finds the scene's instance with FindObjectOfType on first use and caches it. If none is
    /// active it logs an error and returns null. NaEvent relies on it to find the event_pref
    /// template and to target its button messages.
    /// </summary>
    public static EventPageController get_single()
    {
        if (!instance)
        {
            instance = (EventPageController)FindObjectOfType(typeof(EventPageController));
            if (!instance) Debug.LogError("There needs to be one active test script on a EventPageController in your scene.");
        }

        return instance;
    }

    void Awake()
    {
        // Tab 0 is the FRINED view at Node0/Btn0 and tab 1 the SYSTERM view at Node1/Btn1. Both
        // must be added before refresh_index reads the lists by index.
        get_single();
        m_current_index = m_last_index = 0;
        ViewList.Add(new NaEventPage(NaEventType.FRINED, offset.FindChild("Node0").FindChild("View").gameObject));
        ActiveList.Add(offset.parent.FindChild("Btn0").FindChild("Active").gameObject);
        NewList.Add(offset.parent.FindChild("Offset/Node0/new").gameObject);
        LabelList.Add(offset.parent.FindChild("Btn0").FindChild("Label").GetComponent<UILabel>());
        LabelList.Add(offset.parent.FindChild("Btn0").FindChild("Label_Bold").GetComponent<UILabel>());

        ViewList.Add(new NaEventPage(NaEventType.SYSTERM, offset.FindChild("Node1").FindChild("View").gameObject));
        ActiveList.Add(offset.parent.FindChild("Btn1").FindChild("Active").gameObject);
        NewList.Add(offset.parent.FindChild("Offset/Node1/new").gameObject);
        LabelList.Add(offset.parent.FindChild("Btn1").FindChild("Label").GetComponent<UILabel>());
        LabelList.Add(offset.parent.FindChild("Btn1").FindChild("Label_Bold").GetComponent<UILabel>());
        refresh_index();

        subView = new NaEventSubPage(NaEventType.INTEGRATION, offset.FindChild("Node2").FindChild("View").gameObject);
    }

    void Start()
    {
    }

    void Update()
    {
        // Every view gets fix_update each frame, but only the current tab gets update.
        foreach (NaEventPage view in ViewList)
        {
            view.fix_update();
        }
        ViewList[m_current_index].update();
    }

    void OnEnable()
    {
        UIHandler.Instance.ShowControl("TopTitleControl", true);

        UIHandler.Instance.SwitchBG("BG06", isAnim);
        // Keeps tab content hidden until refresh_data runs after the encourage response arrives.
        offset.gameObject.SetActive(false);
    }

    public override void PageStart()
    {
        // Resets the sub page with the same arguments CloseSubView uses.
        subView.set_active(false, NaEventSubType.Friend_Combination, string.Empty);

        refresh_freind_encourage_data();
    }

    public void refresh_freind_encourage_data()
    {
        NetworkArgument pArg = new NetworkArgument();
        pArg.AddParam("uid", GameInfo.mUserID.ToString());
        // Sends the user id; get_encourage_del handles success and error_del handles failure.
        NetworkFrame.NetworkHandler.Instance.Request((uint)PackageId.PI_GETFENCOURAGE, pArg, get_encourage_del, error_del);
    }

    private void get_encourage_del(uint msgId, object msg)
    {
        MsgFriendTimeRoot pRoot = (MsgFriendTimeRoot)msg;
        FriendDatar.get_single().enconrage_list = pRoot.friends;
        // Each remaining count is a maximum minus a used count, clamped at zero: max[0]=5 and et=7
        // gives -2, stored as 0. The second count uses max[1] and ct.
        FriendDatar.get_single().enconrage_life = pRoot.max[0] - pRoot.times.et;
        FriendDatar.get_single().enconrage_life = Mathf.Max(0, FriendDatar.get_single().enconrage_life);
        FriendDatar.get_single().get_enconrage_life = pRoot.max[1] - pRoot.times.ct;
        FriendDatar.get_single().get_enconrage_life = Mathf.Max(0, FriendDatar.get_single().get_enconrage_life);
        refresh_data();
    }

    private void error_del(uint msgId, object err)
    {
        // Casts err to ErrMessage and shows its msg in a confirm-only dialog.
        UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, null, (err as NetworkFrame.ErrMessage).msg);
    }

    private void refresh_index()
    {
        // Puts every tab back to its default first: view hidden, normal label on, bold label off.
        // The current tab is then switched to its view and bold label.
        for (int index = 0; index < ViewList.Count; ++index)
        {
            ViewList[index].set_active(false);
            ActiveList[index].SetActive(false);
            LabelList[index * 2].enabled = true;
            LabelList[index * 2 + 1].enabled = false;
        }
        ViewList[m_current_index].set_active(true);
        ActiveList[m_current_index].SetActive(false);
        LabelList[m_current_index * 2].enabled = false;
        LabelList[m_current_index * 2 + 1].enabled = true;
    }

    private void SwitchView(int index)
    {
        // Reselecting the current tab or an index past the last tab does nothing, not even the
        // click sound.
        if (index == m_current_index || index >= ViewList.Count)
        {
            return;
        }
        if (SoundMgr.get_single() != null)
        {
            SoundMgr.get_single().play_se(SeType.UI_CLICK);
        }
        m_current_index = index;
        if (m_last_index != -1)
        {
            ActiveList[m_last_index].SetActive(false);
            ViewList[m_last_index].set_active(false);
            LabelList[m_last_index * 2].enabled = true;
            LabelList[m_last_index * 2 + 1].enabled = false;
            // The tab being left gets its "new" marker shown, and the tab being entered has its
            // marker hidden below.
            NewList[m_last_index].SetActive(true);
        }
        ActiveList[m_current_index].SetActive(false);
        ViewList[m_current_index].set_active(true);
        LabelList[m_current_index * 2].enabled = false;
        LabelList[m_current_index * 2 + 1].enabled = true;
        NewList[m_current_index].SetActive(false);
        // Remembers the shown tab so the next switch knows which one to hide.
        m_last_index = m_current_index;
    }

    public void OpenSubView(NaEventSubType sub_type, string id)
    {
        m_isSubViewOpen = true;
        // Shows the sub page for the given type and id before asking it to load its data.
        subView.set_active(true, sub_type, id);
        subView.refresh_data();
    }

    public void CloseSubView()
    {
        m_isSubViewOpen = false;
        subView.set_active(false, NaEventSubType.Friend_Combination, string.Empty);
    }

    public void OnClick(int _index)
    {
        // OnClick and OnPay forward with true (main button) and OnSubClick with false. The index
        // is the key NaEvent.update_index set on the row's button.
        ViewList[m_current_index].click(true, _index);
    }

    public void OnSubClick(int _index)
    {
        ViewList[m_current_index].click(false, _index);
    }

    public void OnPay(int _index)
    {
        ViewList[m_current_index].click(true, _index);
    }
    public void OnClickSubPageButton()
    {
        subView.OnClick();
    }

    public void refresh_data()
    {
        // The m_init guard makes the template clean-up run only on the first refresh: it destroys
        // every NLocalizeAgent under event_pref and deactivates the template.
        if (!m_init)
        {
            m_init = true;
            foreach (NLocalizeAgent agent in event_pref.GetComponentsInChildren<NLocalizeAgent>())
            {
                Destroy(agent);
            }
            event_pref.SetActive(false);
        }
        foreach (NaEventPage view in ViewList)
        {
            view.refresh_data();
        }
        offset.gameObject.SetActive(true);
    }

    public void refresh_new(string _id)
    {
        bool is_new = false;
        // Each view gets the id, with no early exit. The top-title marker is cleared only when no
        // view reports true, and it is never set here.
        foreach (NaEventPage view in ViewList)
        {
            if (view.refresh_new(_id))
            {
                is_new = true;
            }
        }

        if (!is_new)
        {
            TopTitleController.Instance.clear_new();
        }

    }
    public void refresh_new()
    {
        bool is_new = false;
        // Stops at the first view that reports something new, then sets or clears the top-title
        // marker to match.
        foreach (NaEventPage view in ViewList)
        {
            if (view.refresh_new())
            {
                is_new = true;
                break;
            }
        }

        if (is_new)
        {
            TopTitleController.Instance.set_new();
        }
        else
        {
            TopTitleController.Instance.clear_new();
        }
    }
}
