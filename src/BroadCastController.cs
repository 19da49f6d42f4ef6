/*
 * Runs a chat popup with two channels, server-wide and union, plus a single scrolling marquee
 * label that is visible while the popup is closed. RefreshAll always requests the server list,
 * then either the union list directly or, when no union is cached, the membership data whose
 * handler (union_del) then requests the union list. The success handlers rebuild each channel's
 * BroadData history and append marquee items to its queue, and ShowAllMessage fills the
 * MsgItemList rows one after another, continuing in logo_load_del as each icon load returns.
 * Update moves LabelInfo left each frame, and PushMsg checks and filters input before sending it.
 * mChatState decides which list, queue and counter the Cur* properties return, so it must be set
 * before they are read.
 */
using UnityEngine;
using System.Collections.Generic;
using GameCore;
using ResourceLoad;
using System.Text;

public class BroadCastController : MonoBehaviour
{
    /// <summary>
    /// Extra travel added to the label width, so a pass ends only after the text has fully left the
    /// strip: a lineWidth of 480 gives a distance of 1280.
    /// </summary>
    const int mWidth = 800;
    /// <summary>
    /// mSpeed, mLoopTimes and mDistance are set by Show(string, int, int) and counted down by
    /// Update.
    /// </summary>
    int mSpeed;
    int mLoopTimes;
    float mDistance;
    /// <summary>
    /// Captured once in Awake, before any scrolling, so Reset and each new pass can snap the label
    /// back to it.
    /// </summary>
    Vector3 mStartPoint;
    public UILabel LabelInfo;
    public UILabel LabelInput;
    public UILabel MsgCount;
    public TweenPosition PopView;
    public UIGrid msgGrid;
    public GameObject btn;
    public GameObject InputObject;
    public GameObject BackgroundObject;


    /// <summary>
    /// One history row: n is drawn before the colon and compared with "Notification", m is drawn
    /// after it, and l is turned into a string to pick the icon in LoadLogo.
    /// </summary>
    class BroadData
    {
        public string n
        {
            get;
            set;
        }
        public string m
        {
            get;
            set;
        }
        public int l
        {
            get;
            set;
        }

    }

    /// <summary>
    /// UNKNOWN lasts until union_del runs or RefreshAll finds a cached union; ShowAllMessage hides
    /// union rows for both UNKNOWN and NOT_IN_UNION.
    /// </summary>
    enum UnionState
    {
        UNKNOWN = -1,
        IN_UNION,
        NOT_IN_UNION
    }
    private enum ChatState
    {
        CURRENT_SERVER,
        CURRENT_UNION
    }

    private ChatState mChatState = ChatState.CURRENT_SERVER;
    private UnionState mUnionState = UnionState.UNKNOWN;
    public GameObject ActiveChatTabGo_0;
    public GameObject DeactiveChatTabGo_0;
    public GameObject ActiveChatTabGo_1;
    public GameObject DeactiveChatTabGo_1;
    public UIScrollBar ScrollBar;
    public GameObject InputGo;
    public GameObject SubmitGo;
    public GameObject NoteGo;

    //消息item
    public List<GameObject> MsgItemList = new List<GameObject>();

    /// <summary>
    /// These counters track how many entries each history list holds; PutBroadCastSuccess grows a
    /// list only while its counter is below 10.
    /// </summary>
    int count = 0;//区服聊天条数
    int unionCount = 0;//工会聊天条数

    /// <summary>
    /// Row cursor shared by ShowAllMessage and logo_load_del; the icon-load callbacks advance it,
    /// so only one fill sequence may move it at a time.
    /// </summary>
    int i;
    /// <summary>
    /// Raised on every ShowAllMessage; load callbacks carry the value they started with and do
    /// nothing once it has changed, which stops an older fill chain.
    /// </summary>
    int mShowSeq = 0;
    /// <summary>
    /// Set by PushMsg and read again in PutBroadCastSuccess when the server answers.
    /// </summary>
    string curString;

    /// <summary>
    /// While true, Update does not scroll; Reset sets it, and Show(string, int, int) clears it only
    /// for non-empty text.
    /// </summary>
    bool isPause = true;

    bool openState = false;
    /// <summary>
    /// Closing the popup always returns to the server tab, repaints the tab buttons and scrolls the
    /// list back to the top (Clamp01(0) is 0).
    /// </summary>
    private bool OpenState
    {
        get
        {
            return openState;
        }
        set
        {
            openState = value;
            if (!openState)
            {
                mChatState = ChatState.CURRENT_SERVER;
                UpdateTabs();
                ScrollBar.scrollValue = Mathf.Clamp01(0);
            }
        }
    }

    //消息队列
    Queue<NetworkFrame.BroadCastItem> mItems = new Queue<NetworkFrame.BroadCastItem>();     
    Queue<NetworkFrame.BroadCastItem> mUnionItems = new Queue<NetworkFrame.BroadCastItem>();

    /// <summary>
    /// Marquee queue for the visible tab; any state other than union falls back to the server
    /// queue.
    /// </summary>
    Queue<NetworkFrame.BroadCastItem> CurItems
    {
        get
        {
            if(mChatState == ChatState.CURRENT_SERVER)
                return mItems;
            if (mChatState == ChatState.CURRENT_UNION)
                return mUnionItems;

            return mItems;
        }
        set
        {
            if (mChatState == ChatState.CURRENT_SERVER)
                mItems = value;
            if (mChatState == ChatState.CURRENT_UNION)
                mUnionItems = value;
            else
                mItems = value;
        }
    }

    /// <summary>
    /// Entry counter for the visible tab, chosen the same way as CurItems.
    /// </summary>
    int CurCount
    {
        get
        {
            if (mChatState == ChatState.CURRENT_SERVER)
                return count;
            if (mChatState == ChatState.CURRENT_UNION)
                return unionCount;

            return count;
        }
        set
        {
            if (mChatState == ChatState.CURRENT_SERVER)
                count = value;
            if (mChatState == ChatState.CURRENT_UNION)
                unionCount = value;
            else
                count = value;
        }
    }


    //聊天記錄
    List<BroadData> MsgDataList = new List<BroadData>();
    List<BroadData> UnionMsgDataList = new List<BroadData>();

    /// <summary>
    /// History list for the visible tab, chosen the same way as CurItems.
    /// </summary>
    List<BroadData> CurMsgDataList
    {
        get
        {
            if (mChatState == ChatState.CURRENT_SERVER)
                return MsgDataList;
            if (mChatState == ChatState.CURRENT_UNION)
                return UnionMsgDataList;

            return MsgDataList;
        }
        set
        {
            if (mChatState == ChatState.CURRENT_SERVER)
                MsgDataList = value;
            if (mChatState == ChatState.CURRENT_UNION)
                UnionMsgDataList = value;
            else
                MsgDataList = value;
        }
    }

    /// <summary>
    /// Setting OpenState here runs UpdateTabs, so the tab, input and scroll bar objects must
    /// already be assigned.
    /// </summary>
    void Awake()
    {
        GameInfo.UpdataInfo += UpdateInfo;
        isPause = true;
        OpenState = false;
        mStartPoint = new Vector3(LabelInfo.transform.localPosition.x, LabelInfo.transform.localPosition.y, LabelInfo.transform.localPosition.z);
    }

    /// <summary>
    /// Removes the handler added in Awake so GameInfo no longer calls into a destroyed object.
    /// </summary>
    void OnDestroy()
    {
        GameInfo.UpdataInfo -= UpdateInfo;
    }

    /// <summary>
    /// Shows the current LabaCount, which PutBroadCastSuccess lowers after a paid server post.
    /// </summary>
    void UpdateInfo()
    {
        MsgCount.text = GameCore.GameInfo.Bank.LabaCount.ToString();
    }

    /// <summary>
    /// Replaces the server history outright, but only appends to the marquee queue mItems. Entries
    /// with an empty n or m are skipped without being counted, and reading stops once the count
    /// reaches MsgItemList.Count: with 10 rows and 14 entries, of which 2 are empty, the first 10
    /// valid entries are kept.
    /// </summary>
    void GetBroadCastSuccess(uint msgId, object msg)
    {
        NetworkFrame.BroadCastInfo tmsg = msg as NetworkFrame.BroadCastInfo;

        MsgDataList = new List<BroadCastController.BroadData>();
        count = 0;

        if (tmsg.data != null && tmsg.data.Count >= 1)
        {
            foreach (NetworkFrame.StreamData si in tmsg.data)
            {
                if (string.IsNullOrEmpty(si.n) || string.IsNullOrEmpty(si.m))
                { continue; }

                if (count >= MsgItemList.Count)
                { break; }

                NetworkFrame.BroadCastItem item = new NetworkFrame.BroadCastItem();

                // Newlines are stripped so the marquee stays on one line and each row keeps only
                // the newline that ShowAllMessage inserts after the colon.
                si.n = si.n.Replace("\n", string.Empty);
                si.m = si.m.Replace("\n", string.Empty);

                BroadData bd = new BroadData();
                // A name that already contains '[' is used as it is, since NGUI labels read
                // bracket tags; other names are wrapped by Utility.OrangeColor.
                if (si.n.Contains("["))
                {
                    item.info = si.n + ":";
                }
                else
                {
                    item.info = Utility.OrangeColor(si.n) + ":";
                }

                bd.n = si.n;
                bd.m = si.m;
                bd.l = si.p;

                item.info += si.m;
                item.loopTimes = 1;
                item.speed = 2;

                // The oldest item is dropped before adding when more than 30 are queued, so the
                // queue holds at most 31 items.
                if (mItems.Count > 30)
                {
                    mItems.Dequeue();
                }
   
                mItems.Enqueue(item);
                MsgDataList.Add(bd);

                count++;
            }

            // The rows are repainted only when the server tab is visible; otherwise the new data
            // waits until SwitchView shows it.
            if (mChatState == ChatState.CURRENT_SERVER)
                ShowAllMessage();

        }

    }

    /// <summary>
    /// Same steps as GetBroadCastSuccess, applied to the union history, counter and queue.
    /// </summary>
    void GetUnionBroadCastSuccess(uint msgId, object msg)
    {
        NetworkFrame.BroadCastInfo tmsg = msg as NetworkFrame.BroadCastInfo;

        UnionMsgDataList = new List<BroadData>();
        unionCount = 0;

        if (tmsg.data != null && tmsg.data.Count >= 1)
        {
            foreach (NetworkFrame.StreamData si in tmsg.data)
            {
                if (string.IsNullOrEmpty(si.n) || string.IsNullOrEmpty(si.m))
                { continue; }

                if (unionCount >= MsgItemList.Count)
                { break; }

                NetworkFrame.BroadCastItem item = new NetworkFrame.BroadCastItem();

                si.n = si.n.Replace("\n", string.Empty);
                si.m = si.m.Replace("\n", string.Empty);

                BroadData bd = new BroadData();
                if (si.n.Contains("["))
                {
                    item.info = si.n + ":";
                }
                else
                {
                    item.info = Utility.OrangeColor(si.n) + ":";
                }

                bd.n = si.n;
                bd.m = si.m;
                bd.l = si.p;

                item.info += si.m;
                item.loopTimes = 1;
                item.speed = 2;

                if (mUnionItems.Count > 30)
                {
                    mUnionItems.Dequeue();
                }

                mUnionItems.Enqueue(item);
                UnionMsgDataList.Add(bd);

                unionCount++;
            }

            // The rows are repainted only when the union tab is visible.
            if (mChatState == ChatState.CURRENT_UNION)
                ShowAllMessage();

        }
    }

    /// <summary>
    /// Failures are ignored, so the view keeps whatever it last showed.
    /// </summary>
    void GetSilenceError(uint msgId, object err)
    {

    }

    void GetBroadCastError(uint msgId, object err)
    {

    }

    /// <summary>
    /// Only hides the rows; the history lists stay as they are.
    /// </summary>
    void ClearAllMessage()
    {
        foreach(var item in MsgItemList)
        {
            item.SetActive(false);
        }
    }

    /// <summary>
    /// Starts filling rows at index 0; each later row is filled only after the previous icon has
    /// been handled in logo_load_del. When the list is empty, no row changes, which is why
    /// SwitchView clears the rows first.
    /// </summary>
    void ShowAllMessage()
    {
        mShowSeq++;
        if(mChatState == ChatState.CURRENT_UNION)
        {
            // Union rows stay hidden until membership is confirmed, and the fill chain is not
            // started.
            if(mUnionState == UnionState.NOT_IN_UNION || mUnionState == UnionState.UNKNOWN)
            {
                foreach (var item in MsgItemList)
                {
                    item.SetActive(false);
                }
                return;
            }
        }

        i = 0;
        if (i < CurMsgDataList.Count)
        {
            BroadData bd = CurMsgDataList[i];
            MsgItemList[i].SetActive(true);
            MsgItemList[i].transform.FindChild("Text").GetComponent<UILabel>().text = Utility.OrangeColor(bd.n) + ":\n" + bd.m;
            // Notification rows use the placeholder sprite and call logo_load_del at once, so a
            // run of them is handled recursively within this single call.
            if (bd.n.Equals("Notification"))
            {
                MsgItemList[i].transform.FindChild("Icon").GetComponent<UITexture>().enabled = false;
                MsgItemList[i].transform.FindChild("IconNone").GetComponent<UISprite>().enabled = true;
                logo_load_del(null);
            }
            else
            {
                MsgItemList[i].transform.FindChild("Icon").GetComponent<UITexture>().enabled = true;
                MsgItemList[i].transform.FindChild("IconNone").GetComponent<UISprite>().enabled = false;
                // Records which fill this load belongs to, so a late texture from an older fill is
                // discarded.
                int seq = mShowSeq;
                TextureHandler.Instance.LoadLogo(bd.l.ToString(), (Texture2D tex) => { if (seq == mShowSeq) logo_load_del(tex); });
            }
        }
    }

    /// <summary>
    /// Applies the loaded texture to row i, or hides the icon when there is none, then moves on to
    /// the next row the same way. After the last entry it hides the remaining rows and asks the
    /// grid to lay out again: with 3 entries and 5 rows, rows 0 to 2 are filled, rows 3 and 4 are
    /// hidden, and then the grid repositions.
    /// </summary>
    void logo_load_del(Texture2D _tex)
    {
        if (_tex == null)
        {
            MsgItemList[i].transform.FindChild("Icon").GetComponent<UITexture>().enabled = false;
        }
        else
        {
            MsgItemList[i].transform.FindChild("Icon").GetComponent<UITexture>().mainTexture = _tex;
        }

        i++;
        if (i < CurMsgDataList.Count)
        {
            BroadData bd = CurMsgDataList[i];
            MsgItemList[i].SetActive(true);
            MsgItemList[i].transform.FindChild("Text").GetComponent<UILabel>().text = Utility.OrangeColor(bd.n) + ":\n" + bd.m;
            if (bd.n.Equals("Notification"))
            {
                MsgItemList[i].transform.FindChild("Icon").GetComponent<UITexture>().enabled = false;
                MsgItemList[i].transform.FindChild("IconNone").GetComponent<UISprite>().enabled = true;
                logo_load_del(null);
            }
            else
            {
                MsgItemList[i].transform.FindChild("Icon").GetComponent<UITexture>().enabled = true;
                MsgItemList[i].transform.FindChild("IconNone").GetComponent<UISprite>().enabled = false;
                int seq = mShowSeq;
                TextureHandler.Instance.LoadLogo(bd.l.ToString(), (Texture2D tex) => { if (seq == mShowSeq) logo_load_del(tex); });
            }             
        }
        else
        {
            while (i < MsgItemList.Count)
            {
                MsgItemList[i].SetActive(false);
                i++;
            }

            msgGrid.repositionNow = true;
        }
    }

    

	/// <summary>
	/// Always opens on the server tab; SwitchView paints the cached rows before RefreshAll's
	/// responses arrive.
	/// </summary>
	void OnEnable() 
	{
        mChatState = ChatState.CURRENT_SERVER;
        Reset();
        UpdateInfo();
        PlatformSpecificSetting();
        SwitchView();
        RefreshAll();
        
	}

    void PlatformSpecificSetting()
    {
    }
    /// <summary>
    /// When a union was cached and the server now reports none, julebu_gx is reset to 0; the reply
    /// then replaces the cached union info and sets mUnionState.
    /// </summary>
    void union_del(uint msgId, object ms)
    {
        NetworkFrame.MsgUnionMyInfo tmsg = (NetworkFrame.MsgUnionMyInfo)ms;

        if (UnionInfo.union_info != null)
        {
            if (tmsg.data == null)
                GameCore.GameInfo.Bank.julebu_gx = 0;
        }

        UnionInfo.union_info = tmsg.data;

        if (UnionInfo.union_info != null)
        {
            mUnionState = UnionState.IN_UNION;
            NetworkFrame.NetworkArgument arg = new NetworkFrame.NetworkArgument();
            arg.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
            arg.AddParam("union_id", UnionInfo.union_info._id);

            // Membership is confirmed here, so the union history request is made straight away.
            NetworkFrame.NetworkHandler.Instance.Request(169007, arg, GetUnionBroadCastSuccess, GetBroadCastError);
        }
        else
        {
            mUnionState = UnionState.NOT_IN_UNION;
        }

    }

    /// <summary>
    /// Requests the server history on every call; the union branch resets the state to UNKNOWN and
    /// resolves it either from the cache or through union_del.
    /// </summary>
    void RefreshAll()
    {
        Reset();
        UpdateInfo();

        NetworkFrame.NetworkArgument arg = new NetworkFrame.NetworkArgument();
        arg.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
        NetworkFrame.NetworkHandler.Instance.Request(10301, arg, GetBroadCastSuccess, GetBroadCastError); 

        {
            mUnionState = UnionState.UNKNOWN;

            if (UnionInfo.union_info == null)
            {
                arg = new NetworkFrame.NetworkArgument();
                arg.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
                NetworkFrame.NetworkHandler.Instance.Request(169000, arg, union_del, GetSilenceError); 
            }
            else
            {
                mUnionState = UnionState.IN_UNION;
                arg = new NetworkFrame.NetworkArgument();
                arg.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
                arg.AddParam("union_id", UnionInfo.union_info._id);
                NetworkFrame.NetworkHandler.Instance.Request(169007, arg, GetUnionBroadCastSuccess, GetBroadCastError); 
            }
        }
    }



    /// <summary>
    /// Unlike RefreshAll, it requests only the visible tab's history and leaves mUnionState
    /// unchanged.
    /// </summary>
    void Refresh()
    {
        Reset();
        UpdateInfo();

        NetworkFrame.NetworkArgument arg = new NetworkFrame.NetworkArgument();
        arg.AddParam("uid", GameCore.GameInfo.mUserID.ToString());

        if(mChatState == ChatState.CURRENT_SERVER)
            NetworkFrame.NetworkHandler.Instance.Request(10301, arg, GetBroadCastSuccess, GetBroadCastError);
        if (mChatState == ChatState.CURRENT_UNION)
        {
            NetworkFrame.NetworkArgument arg2 = new NetworkFrame.NetworkArgument();
            arg2.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
            arg2.AddParam("union_id", UnionInfo.union_info._id);
            NetworkFrame.NetworkHandler.Instance.Request(169007, arg2, GetUnionBroadCastSuccess, GetBroadCastError);
        }

    }
    
    /// <summary>
    /// Toggles the popup. Closing it resumes the marquee through Show(); opening it reloads both
    /// channels and hides the open button.
    /// </summary>
    public void ShowPopView()
    {
        if (SoundMgr.get_single() != null) 
        {
            SoundMgr.get_single().play_se(SeType.UI_OPEN, 0.0f);
        }
        if (OpenState)
        {
            PopView.Play(false);
            OpenState = false;
            Show();
            btn.SetActive(true);
        }
        else
        {
            RefreshAll();
            PopView.Play(true);
            OpenState = true;
            btn.SetActive(false);
        }
    }

    /// <summary>
    /// Always closes the popup, using the same steps as the closing branch of ShowPopView.
    /// </summary>
    public void HidePopView()
    {
        if (SoundMgr.get_single() != null) 
        {
            SoundMgr.get_single().play_se(SeType.UI_OPEN, 0.0f);
        }
        PopView.Play(false);
        OpenState = false;
        Show();
        btn.SetActive(true);
    }

    /// <summary>
    /// Leaves the component closed and paused, so it starts from a known state when it is enabled
    /// again.
    /// </summary>
    void OnDisable()
    {
        PopView.Play(false);
        OpenState = false;
        Reset();
        btn.SetActive(true);
    }

    /// <summary>
    /// When the queue is empty it only refreshes; the Reset inside RefreshAll leaves isPause true,
    /// so scrolling waits for a later Show call.
    /// </summary>
    public void Show()
    {
        if (CurItems.Count > 0)
        {
            NetworkFrame.BroadCastItem item = CurItems.Dequeue();
            Show(item.info, item.speed, item.loopTimes);
        }
        else
        {
            RefreshAll();
        }
    }

    /// <summary>
    /// Stops the marquee and puts the blank label back at its starting point.
    /// </summary>
    void Reset()
    {
        isPause = true;
        LabelInfo.text = string.Empty;
        LabelInfo.transform.localPosition = mStartPoint;
    }

    /// <summary>
    /// The width is estimated at 24 units per character, markup included. Speeds up to 1 become 2,
    /// and loop counts up to 1 become 1. A 30-character text gives a lineWidth of 720 and a travel
    /// of 1520.
    /// </summary>
    void Show(string info, int speed, int loopTimes)
    {
       if (!string.IsNullOrEmpty(info))
       {
           LabelInfo.lineWidth = info.Length * 24;
           LabelInfo.text = info;
           mSpeed = (speed > 1) ? speed : 2;
		   mLoopTimes = (loopTimes > 1) ? loopTimes : 1;
           mDistance = LabelInfo.lineWidth + mWidth;
           isPause = false;
       }
    }

	/// <summary>
	/// Scrolls only while the marquee is unpaused and the popup is closed. The step is scaled by
	/// deltaTime, so speed 2 moves 100 units per second, and the 1520-unit example takes about 15
	/// seconds per pass.
	/// </summary>
	void Update() 
    {              
       if (!isPause && !OpenState) 
       {
 	        if(mLoopTimes > 0)
            {
                if(mDistance > 0)
                {
                    float tSpeed = mSpeed * Time.deltaTime * 50f; 
                    mDistance -= tSpeed; 
                    Vector3 pos = LabelInfo.transform.localPosition;
                    pos.x -= tSpeed;
                    LabelInfo.transform.localPosition = pos;
                }
                else
                {
                    // At the end of a pass, the label returns to the start and one loop is used
                    // up.
                    mDistance = LabelInfo.lineWidth + mWidth;
                    LabelInfo.transform.localPosition = mStartPoint;
                    mLoopTimes--;

                }  
            }
            else
            {
                // Once all loops are used, the next queued item of the visible tab is started;
                // with nothing queued, Refresh pauses the marquee and asks the server again.
                if(CurItems.Count > 0)
                {
                    NetworkFrame.BroadCastItem item = CurItems.Dequeue();

                    Show(item.info, item.speed, item.loopTimes);
                    LabelInfo.transform.localPosition = mStartPoint;
                }
                else
                {
                    Refresh();

                }
            }
	   }
	}

    //发布消息成功
    void PutBroadCastSuccess(uint msgId, object msg)
    {
        // LabaCount is lowered only for server-tab posts, and only when the reply's c equals 1.
        if(mChatState == ChatState.CURRENT_SERVER)
        {
            NetworkFrame.BroadCastPut bcp = msg as NetworkFrame.BroadCastPut;
            if (bcp.c == 1)
            {
                GameCore.GameInfo.Bank.LabaCount--;
            }
        }
        LabelInput.text = string.Empty;
        MsgCount.text = GameCore.GameInfo.Bank.LabaCount.ToString();  

        // Built from curString, the text PushMsg captured before sending, with newlines removed.
        StreamData<string, string> sd = new StreamData<string, string>(GameCore.GameInfo.mPlayerName.Replace("\n", string.Empty), curString.Replace("\n", string.Empty));

        NetworkFrame.BroadCastItem item = new NetworkFrame.BroadCastItem();

        // The history grows by one entry until it holds 10. Each entry is then shifted down by
        // one, and when the list is full the last one is dropped: with 10 entries, entries 0 to 8
        // move to 1 to 9 and the new message takes index 0. The loop's i is a local variable and
        // does not move the shared row cursor.
        if (CurCount < 10)
        {
            CurMsgDataList.Add(new BroadData());
            CurCount++;
        }

        for (int i = CurCount - 1; i > 0; i--)
        {
            CurMsgDataList[i].n = CurMsgDataList[i - 1].n;
            CurMsgDataList[i].m = CurMsgDataList[i - 1].m;
            CurMsgDataList[i].l = CurMsgDataList[i - 1].l;
        }

        if (sd.n.Contains("["))
        {
            item.info = sd.n + ":";
        }
        else
        {
            item.info = Utility.OrangeColor(sd.n) + ":";
        }

        CurMsgDataList[0].n = sd.n;
        CurMsgDataList[0].m = sd.m;
        // The player's own logo id is stored, so the new row shows the sender's icon.
        CurMsgDataList[0].l = GameCore.GameInfo.mPlayerLogoID;

        item.info += sd.m;
        item.loopTimes = 1;
        item.speed = 2;

        CurItems.Enqueue(item);

        // Repaints from the top; raising mShowSeq here discards icon loads still pending from the
        // earlier fill.
        ShowAllMessage();
    }

    //发布消息失败
    void PutBroadCastError(uint msgId, object err)
    {
        // Shows the server's error text in a confirm-only dialog.
        NetworkFrame.ErrMessage tmsg = err as NetworkFrame.ErrMessage;
        UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, 9010148, tmsg.msg, false);
    }

	/// <summary>
	/// Checks channel membership, handles cheat commands, limits the length to 50 as measured by
	/// Utility.GetLength, and filters words before sending to the channel's request. Empty input
	/// only shows a dialog.
	/// </summary>
	void PushMsg()
	{
        if(mChatState == ChatState.CURRENT_UNION && mUnionState == UnionState.NOT_IN_UNION)
        {
            UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, 9010148, 9010147, false);
			return;
        }

        // While membership is UNKNOWN, a union post is dropped without any message.
        if (mChatState == ChatState.CURRENT_UNION)
        {
            if (mUnionState != UnionState.IN_UNION)
                return;
        }

        curString = LabelInput.text.Trim();
        if (!string.IsNullOrEmpty(curString))
        {
            if (curString.Contains("/cheat "))
            {
                cheat(curString);
                return;
            }

            if(Utility.GetLength(curString) > 50)
            {
                UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, 9010148, 10501, false);
                return ;
            }
            // Matching runs on a lowercase copy, while the '*' replacement is written into the
            // original text, so its casing is kept.
            if (Config.mCurLocal != Local.Local_TW)
            {
                StringBuilder sb = new StringBuilder(curString);
                if (KeyWordFilter.Replace(sb, curString.ToLower(), '*'))
                {
                    curString = sb.ToString();
                }
            }
            if (mChatState == ChatState.CURRENT_SERVER)
            {
                NetworkFrame.NetworkArgument arg = new NetworkFrame.NetworkArgument();
                arg.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
                arg.AddParam("nick", GameCore.GameInfo.mPlayerName);
                arg.AddParam("m", curString);
                NetworkFrame.NetworkHandler.Instance.Request(10310, arg, PutBroadCastSuccess, PutBroadCastError); 
            }
            else if (mChatState == ChatState.CURRENT_UNION)
            {
                NetworkFrame.NetworkArgument arg = new NetworkFrame.NetworkArgument();
                arg.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
                arg.AddParam("union_id", UnionInfo.union_info._id);
                arg.AddParam("m", curString);
                NetworkFrame.NetworkHandler.Instance.Request(169008, arg, PutBroadCastSuccess, PutBroadCastError); 
            }

            
        }
        else
        {
            UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, 9010148, 18001, false);
        }
	}

    /// <summary>
    /// Splits on spaces, so str[1] is the command word; SaveGuide also needs a numeric str[2],
    /// since int.Parse throws on anything else. Unknown commands do nothing, and in every case the
    /// input box is cleared.
    /// </summary>
    void cheat(string _info)
    {
        string[] str=_info.Split(new char[] {' '});


        if (str[1] == "SaveGuide")
        {
            int guide_id=int.Parse(str[2]);

            NetworkFrame.NetworkArgument arg = new NetworkFrame.NetworkArgument();
            arg.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
            arg.AddParam("ind", "0");
            arg.AddParam("value", guide_id.ToString());
            NetworkFrame.NetworkHandler.Instance.Request(160001, arg, cheat_suc, cheat_fail);
        }
        else if (str[1] == "CloseDebugInfo")
        {
            Single<GameCore.AssistMgr>.Instance.gui_show = false;
        }
        else if (str[1] == "ShowDebugInfo")
        {
            Single<GameCore.AssistMgr>.Instance.gui_show = true;
        }
        else if (str[1] == "SwitchMode8100")
        {
            // Both commands write the same key, 1 for Mode8100 and 0 for Mode8200.
            PlayerPrefs.SetInt("Mode8100", 1);
        }
        else if (str[1] == "SwitchMode8200")
        {
            PlayerPrefs.SetInt("Mode8100", 0);
        }


        LabelInput.text = string.Empty;
    }

    void cheat_suc(uint msgId, object msg)
    {
        
    }

    void cheat_fail(uint msgId, object msg)
    {
        
    }

    #region ChatState
    /// <summary>
    /// Keys other than 0 and 1 keep the current tab but still redraw the view.
    /// </summary>
    private void OnPressTabBtn(int key)
    {
        if(key == 0)
        {
            mChatState = ChatState.CURRENT_SERVER;
        }
        if(key == 1)
        {
            mChatState = ChatState.CURRENT_UNION;
        }

        SwitchView();
    }

    /// <summary>
    /// The order matters: the tabs are updated first, then the list scrolls to the top, then the
    /// rows are cleared before the new channel's rows are filled, since ShowAllMessage leaves an
    /// empty list's rows as they were.
    /// </summary>
    private void SwitchView()
    {
        UpdateTabs();
        ScrollBar.scrollValue = Mathf.Clamp01(0);
        ClearAllMessage();
        ShowAllMessage();
    }

    private void UpdateTabs()
    {
        ActiveChatTabGo_0.SetActive(mChatState == ChatState.CURRENT_SERVER);
        DeactiveChatTabGo_0.SetActive(mChatState != ChatState.CURRENT_SERVER);
        ActiveChatTabGo_1.SetActive(mChatState == ChatState.CURRENT_UNION);
        DeactiveChatTabGo_1.SetActive(mChatState != ChatState.CURRENT_UNION);

        // Only NOT_IN_UNION on the union tab hides the input and shows the note; while the state
        // is UNKNOWN, the input stays visible but PushMsg ignores sends.
        bool active = true;
        if(mChatState == ChatState.CURRENT_UNION)
        {
            if (mUnionState == UnionState.NOT_IN_UNION)
                active = false;
        }
        InputGo.SetActive(active);
        SubmitGo.SetActive(active);
        NoteGo.SetActive(!active);
    }
    #endregion
}
