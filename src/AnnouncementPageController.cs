/*
 * Drives the announcement page. Each enable resets the left list and requests the announcement
 * list from the server, and the callback stores the reply and lays it out. ShowData sorts entries
 * by nt into one top banner (nt 1), up to left_panel.Count left cards (nt 2) and up to
 * right_panel.Count right banners (nt 3), loads their images asynchronously, and hides any unused
 * slots. A slot tap gives OnSelect the entry's index in the stored list, which then opens the text
 * view, enters the platform center, or hides the control and jumps to another page. OnUp and
 * OnDown step the left list by whole rows from the position saved in Awake.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnnouncementPageController : MonoBehaviour {
	

    /// <summary>
    /// 以下GameObject需要手动赋值
    /// </summary>
    public GameObject offset;
    public GameObject up;
    public GameObject down;
    public GameObject right;
    public GameObject left;
    public List<GameObject> left_panel;
    public List<GameObject> right_panel;
    public GameObject top_panel;
    public GameObject circle;
    public List<GameObject> dot;

    public UIPanel panel1;
    public UIDraggablePanel draggablePanel1;
    public UIGrid grid1;
    public UIGrid grid2;

    /// <summary>
    /// Counts how many rows the left list is scrolled from panelPos; OnUp and OnDown keep it
    /// between 0 and leftCount - 2.
    /// </summary>
    int curLeftIndex;
    /// <summary>
    /// The network callback sets this and ShowData clears it at the end, so each received list is
    /// laid out once and later ShowData calls return at once.
    /// </summary>
    bool changed;
    /// <summary>
    /// Rest position of panel1, captured in Awake. Every scroll target is an absolute offset from
    /// it, not from the current position.
    /// </summary>
    Vector3 panelPos;
    /// <summary>
    /// Number of left cards filled by the last ShowData; OnDown uses it as its limit.
    /// </summary>
    int leftCount;

    public float boderWidth = 2f;
    public float springStrength = 8f;

    /// <summary>
    /// Entries whose t equals this go to the platform center instead of PageMgr, in both OnSelect
    /// and OnGo.
    /// </summary>
    const int PlatformCenterType = 1911;

    public void OnUp()
    {
        if (curLeftIndex <= 0)
        {
            return;
        }
        curLeftIndex--;
        // The target is absolute. With cellHeight 120 and curLeftIndex dropping from 2 to 1, the
        // panel springs to panelPos + (0, 120), so repeated taps cannot drift.
        Vector3 detla = Vector3.up * grid1.cellHeight * curLeftIndex;
        SpringPanel.Begin(panel1.gameObject, panelPos + detla, springStrength);
    }

    public void OnDown()
    {
        // With leftCount 5 the index can reach 0, 1, 2 and 3, then stops. With 2 or fewer cards,
        // no downward step happens.
        if (curLeftIndex >= leftCount - 2)
        {
            return;
        }
        curLeftIndex++;
        Vector3 detla = Vector3.up * grid1.cellHeight * curLeftIndex;
        SpringPanel.Begin(panel1.gameObject, panelPos + detla, springStrength);
    }

    void Awake()
    {
        // offset is required. Without it, the page object is destroyed and Awake throws.
        if (offset)
        {
            // Hidden until announcement data or Show makes it visible.
            offset.SetActive(false);
            panelPos = panel1.transform.localPosition;
        }
        else
        {
            Destroy(gameObject);
            throw new System.Exception("script : " + GetType().Name + "has not completed");
        }
    }
    void OnEnable()
    {
        // Sound is optional; the open effect plays only when the sound manager exists.
        if (SoundMgr.get_single() != null)
        {
            SoundMgr.get_single().play_se(SeType.UI_OPEN, 0f);
        }
        // Every open returns to the rest position saved in Awake, so OnUp and OnDown measure from it.
        curLeftIndex = 0;
        SpringPanel.Begin(panel1.gameObject, panelPos, springStrength);
        // Each open starts on the list view, not on a text view left from an earlier OnSelect.
        transform.Find("Offset/Dynamic/Offset").gameObject.SetActive(true);
        transform.Find("Offset/Dynamic/News").gameObject.SetActive(false);
        // Asks for thetype 0 from ind 0. The reply arrives in GetAnnoucementCallBack, and failures
        // go to ErrorMessageCallBack.
        NetworkFrame.NetworkArgument datas = new NetworkFrame.NetworkArgument();
        datas.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
        datas.AddParam("thetype", (0).ToString());
        datas.AddParam("ind", (0).ToString());
        NetworkFrame.NetworkHandler.Instance.Request(14300U, datas, GetAnnoucementCallBack, ErrorMessageCallBack);
    }

    /// <summary>
    /// Clears the first new-task flag in both the task page controller and the player-keyed
    /// PlayerPrefs entry, refreshes the task pages, and then reveals offset.
    /// </summary>
    void Show(NetworkFrame.ActivityTask t)
    {
        if (MonoSingle<ActiveTaskPageController1>.Instance.newTaskState.Get(0))
        {
            PlayerPrefs.SetInt(GameCore.GameInfo.mPlayerID.ToString() + "new active task state 0", 0);
            MonoSingle<ActiveTaskPageController1>.Instance.InitiativeUpdate();

            SinglePage<ActiveTaskPageController>.Instance.Refresh(false);
        }
        if (!offset.activeSelf)
        {
            offset.SetActive(true);
        }
    }




    /// <summary>
    /// Returns without touching the UI unless a fresh reply is pending and holds at least one
    /// entry, so a null or empty reply leaves the previous layout in place.
    /// </summary>
    public void ShowData(NetworkFrame.AnnouncementDataList data)
    {
        if (!changed)
        {
            return;
        }
        if (data == null)
        {
            return;
        }
        if(data.data == null)
        {
            return;
        }
        if(data.data.Count == 0)
        {
            return;
        }
        if (!offset.activeSelf)
        {
            offset.SetActive(true);
        }
        grid1.gameObject.SetActive(true);
        grid2.gameObject.SetActive(true);

        // The counters also act as slot indexes: topCount caps the banner at one, and leftCount
        // and rightCount point at the next free slot in their lists.
        int topCount = 0;
        int rightCount = 0;
        leftCount = 0;
        for (int i = 0; i < data.data.Count; i++)
        {
            // The loop reuses the data1 field, which holds the last entry afterwards until
            // OnSelect sets it.
            data1 = data.data[i];
            // Only an nt 1 entry that has an image fills the banner; an image-less one doesn't
            // increment topCount, so a later nt 1 entry can still take the slot.
            if (data1.nt == 1 && topCount < 1)
            {
                if (data1.i != null && data1.i.Count > 0)
                {
                    Debug.Log(">>>>>>>>>>>>>>:announcement/" + data1.i[0] + ".jpg");
                    // The entry index i and slot count travel through the loader and return as
                    // inIndex and inCount, because the callback can run after the loop has moved
                    // on. The callback reads from the captured list.
                    ResourceLoad.DynamicTextureHandler.Instance.LoadTexture("announcement/" + data1.i[0] + ".jpg", i, topCount,
                        (Texture2D tex, int inIndex, int inCount) =>
                        {
                            NetworkFrame.AnnouncementData item = data.data[inIndex];
                            if (item.i != null && item.i.Count > 0)
                            {
                                top_panel.transform.Find("Flower").gameObject.SetActive(false);
                                top_panel.transform.Find("Texture").gameObject.SetActive(true);
                                top_panel.transform.Find("Texture").gameObject.GetComponent<UITexture>().mainTexture = tex;
                                // The banner key is the entry index, the same index OnSelect
                                // checks against the stored list.
                                top_panel.GetComponent<UIButtonKeyMessage>().key = inIndex;
                                int access;
                                // The access filter is enabled and refreshed only when the entry
                                // maps to a jump target.
                                if (TryGetJumpAccess(item, out access))
                                {
                                    top_panel.GetComponent<ButtonRightFilter>().isEnabled = true;
                                    top_panel.GetComponent<ButtonRightFilter>().Refresh(access);
                                }
                            }
                        });
                    top_panel.SetActive(true);
                    topCount++;
                }
            }
            else if (data1.nt == 2 && leftCount < left_panel.Count)
            {
                // A left card needs an sl block; an nt 2 entry without one is skipped and uses no
                // slot.
                if (data1.sl != null)
                {
                    Transform leftPanel = left_panel[leftCount].transform;
                    leftPanel.gameObject.SetActive(true);
                    // When l is nonzero, the benefit label shows localized text followed by l;
                    // otherwise it shows p followed by localized text.
                    if (data1.sl.l != 0)
                    {
                        leftPanel.Find("panel/Benift").GetComponent<UILabel>().text = NLocalizer.get_single().get_info(9000359) + data1.sl.l.ToString();
                    }
                    else
                    {
                        leftPanel.Find("panel/Benift").GetComponent<UILabel>().text = data1.sl.p.ToString() + NLocalizer.get_single().get_info(9000360);
                    }
                    leftPanel.Find("panel2/Old_num").GetComponent<UILabel>().text = data1.sl.pr.ToString();
                    leftPanel.Find("panel2/New_num").GetComponent<UILabel>().text = data1.sl.np.ToString();
                    leftPanel.Find("panel2/Name").GetComponent<UILabel>().text = GameCore.NewStaticData.Instance.GetName(data1.sl.i);

                    // et is in server seconds and is converted to client time. The current
                    // culture's month name is cut to three letters, so September becomes Sep, and
                    // the day is appended.
                    System.DateTime endTime = MonoTimer.ServerTimeToClientTimeBySecond(data1.et);
                    string monthName = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(endTime.Month);
                    if (monthName.Length > 3)
                    {
                        monthName = monthName.Substring(0, 3);
                    }
                    leftPanel.Find("panel/Data").GetComponent<UILabel>().text = NLocalizer.get_single().get_info(9000361) + monthName + " " + endTime.Day.ToString();

                    UISprite itemSp = leftPanel.Find("Item/icon1").GetComponent<UISprite>();
                    // The icon loads asynchronously. itemSp is a fresh local on each pass, so each
                    // callback writes to its own card.
                    ResourceLoad.SpriteHandler.Instance.LoadIcon(GameCore.NewStaticData.Instance.GetIconID(data1.sl.i),
                        (UIAtlas atlas, UIAtlas.Sprite sprite) =>
                        {
                            itemSp.atlas = atlas;
                            itemSp.SetAtlasSprite(sprite);
                            itemSp.Make3DPixelPerfect();
                        });
                    // The key is the entry index i in data.data, not the slot number, so OnSelect
                    // reads the matching entry.
                    leftPanel.Find("Select").GetComponent<UIButtonKeyMessage>().key = i;
                    leftCount++;
                }
            }
            else if (data1.nt == 3 && rightCount < right_panel.Count && data1.i != null && data1.i.Count > 0)
            {
                Debug.Log(">>>>>>>>>>>>>>:announcement/" + data1.i[0] + ".jpg");
                // rightCount goes in as inCount, so the callback fills the slot reserved here even
                // if other loads finish first.
                ResourceLoad.DynamicTextureHandler.Instance.LoadTexture("announcement/" + data1.i[0] + ".jpg", i, rightCount,
                    (Texture2D tex, int inIndex, int inCount) =>
                    {
                        NetworkFrame.AnnouncementData item = data.data[inIndex];
                        if (item.i != null && item.i.Count > 0)
                        {
                            Transform rightPanel = right_panel[inCount].transform;
                            rightPanel.Find("Flower").gameObject.SetActive(false);
                            rightPanel.Find("texture").gameObject.SetActive(true);
                            rightPanel.Find("texture").gameObject.GetComponent<UITexture>().mainTexture = tex;
                            rightPanel.GetComponent<UIButtonKeyMessage>().key = inIndex;
                            int access;
                            if (TryGetJumpAccess(item, out access))
                            {
                                rightPanel.GetComponent<ButtonRightFilter>().Refresh(access);
                            }
                        }
                    });
                // The slot shows at once with its Flower child; the callback later swaps in the
                // texture and sets the key.
                right_panel[rightCount].SetActive(true);
                rightCount++;
            }
        }
        // Slots past the filled counts are hidden, so cards from a longer earlier list don't stay
        // visible.
        for (int i = leftCount; i < left_panel.Count; i++)
        {
            left_panel[i].SetActive(false);
        }
        for (int i = rightCount; i < right_panel.Count; i++)
        {
            right_panel[i].SetActive(false);
        }
        if (topCount == 0)
        {
            top_panel.SetActive(false);
        }
        // Both grids rearrange after slots were shown or hidden above.
        grid1.Reposition();
        grid2.Reposition();
        changed = false;
    }

    /// <summary>
    /// Only Event_Internal and InGame_Function entries with a numeric att return true, and the
    /// lookup key is t * 100 + att (t 3 and att "7" give 307). When that key is missing from
    /// HowToJumpToList, access stays 0 but true is still returned.
    /// </summary>
    bool TryGetJumpAccess(NetworkFrame.AnnouncementData item, out int access)
    {
        access = 0;
        switch ((AnnouncementUrlType)item.t)
        {
            case AnnouncementUrlType.Event_Internal:
            case AnnouncementUrlType.InGame_Function:
                int _subid;
                if (int.TryParse(item.att, out _subid))
                {
                    int key = item.t * 100 + _subid;
                    if (GameCore.NewStaticData.Instance.HowToJumpToList.ContainsKey(key))
                    {
                        // The table stores access as text and int.Parse reads it, so a non-numeric
                        // value throws here.
                        access = int.Parse(GameCore.MyExtensions.GetElement<int, NetworkFrame.HowToJumpToData>(GameCore.NewStaticData.Instance.HowToJumpToList, key).access);
                    }
                    return true;
                }
                break;
            default:
                break;
        }
        return false;
    }


    public void OnSelect(int index)
    {
        // index must fall inside the list stored by the last callback; out-of-range keys are
        // ignored.
        if (data.data.Count == 0)
        {
            return;
        }
        if (index < 0)
        {
            return;
        }
        if (index >= data.data.Count)
        {
            return;
        }

        data1 = data.data[index];
       
        // Entries with mf 1 or t 1 open the in-page text view with message m. Type 1 hides the Go
        // button, so only entries with mf 1 and t other than 1 can continue through OnGo.
        if (data1.mf == 1 || data1.t == 1)
        {
            transform.Find("Offset/Dynamic/Offset").gameObject.SetActive(false);
            transform.Find("Offset/Dynamic/News").gameObject.SetActive(true);
            transform.Find("Offset/Dynamic/News/DragablePanel/Contents/Label").gameObject.GetComponent<UILabel>().text = data1.m;
            // Scrolls the text back to its start for each new message.
            transform.Find("Offset/Dynamic/News/DragablePanel").gameObject.GetComponent<UIDraggablePanel>().ResetPosition();
            if (data1.t == 1)
            {
                transform.Find("Offset/Dynamic/News/GoBtn").gameObject.SetActive(false);
            }
            else
            {
                transform.Find("Offset/Dynamic/News/GoBtn").gameObject.SetActive(true);
            }
        }
        else if (data1.t == PlatformCenterType)
        {
            int _subid;
            if (int.TryParse(data1.att, out _subid))
            {
                OpenKick9( _subid );
            }
        }
        else
        {
            // Every other entry closes this control and hands t and att to PageMgr for navigation.
            UIManager.UIHandler.Instance.HideControl("AnnouncementControl");
            PageMgr.FastGoTo(data1.t, data1.att, false);
        }
        
    }
    /// <summary>
    /// The entry picked by the last OnSelect; OnGo acts on it.
    /// </summary>
    NetworkFrame.AnnouncementData data1;

    /// <summary>
    /// Scans the static event list in order and returns the t of the first entry with a matching
    /// _id, or -1 when none matches.
    /// </summary>
    public int GetActiveTypeById(int id)
    {

        int result = -1;
        foreach (NetworkFrame.ActivityTask data in GameCore.NewStaticData.Instance.EventList)
        {
            if (data._id == id)
            {
                result = data.t;
                break;
            }
        }

        return result;
    }

    /// <summary>
    /// Goes back from the text view to the list and leaves data1 as it was.
    /// </summary>
    public void OnBack()
    {
        transform.Find("Offset/Dynamic/Offset").gameObject.SetActive(true);
        transform.Find("Offset/Dynamic/News").gameObject.SetActive(false);
    }
    /// <summary>
    /// Routes the entry shown in the text view the same way as OnSelect's non-text branches.
    /// </summary>
    public void OnGo()
    {
        transform.Find("Offset/Dynamic/Offset").gameObject.SetActive(true);
        transform.Find("Offset/Dynamic/News").gameObject.SetActive(false);
        if (data1.t == PlatformCenterType)
        {

            int _subid;
            if (int.TryParse(data1.att, out _subid))
            {
                OpenKick9( _subid );
            }

        }
        else
        {
            UIManager.UIHandler.Instance.HideControl("AnnouncementControl");
            PageMgr.FastGoTo(data1.t, data1.att, false);
        }
    }

    /** 打开Kick9 平台中心*/
    private void OpenKick9(int targetId)
    {
        // The numeric att is cast directly to the center type enum.
        KNPlatformHandler.enterPlatformCenter((KNPlatformCenterType)targetId);
    }
    public void OnExit()
    {
        UIManager.UIHandler.Instance.HideControl("AnnouncementControl");
        // Besides hiding the control, raises AnnouncementControlClose with an empty payload so
        // listeners know the page closed.
        GameCore.EventManager.Instance.SendEvent("AnnouncementControlClose",string.Empty);
    }
    
    /// <summary>
    /// The latest server list; OnSelect indexes into it with the keys ShowData assigned.
    /// </summary>
    NetworkFrame.AnnouncementDataList data;
    public void GetAnnoucementCallBack(uint msgId, object msg)
    {
        // The as cast gives null for another reply type, and ShowData then returns early.
        data = (msg as NetworkFrame.AnnouncementDataList);        
        changed = true;
        ShowData( data );
        // Until GameInfo.init is set, the main page is told the announcement step finished, on
        // success and on error alike.
        if (!GameCore.GameInfo.init)
        {
            UIManager.UIHandler.Instance.GetPage("MainPage").GetComponent<MainPageController>().AnnouncementFinish();
        }
    }
    void ErrorMessageCallBack(uint msgId, object msg)
    {
        if (!GameCore.GameInfo.init)
        {
            UIManager.UIHandler.Instance.GetPage("MainPage").GetComponent<MainPageController>().AnnouncementFinish();
        }
        // ActiveTaskMgr handles showing the error.
        ActiveTaskMgr.ErrorMessageCallBack(msgId, msg);
    }
}
