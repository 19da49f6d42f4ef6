/*
 * Runs the draw page: it fills the luck label, then asks the server (request 10113) whether a
 * previous draw result is waiting. If the reply says so, it stores the returned bank data,
 * requests pick info (10100) and opens ShowCardsPage with the saved result. Otherwise it requests
 * the same pick info and builds a list of NiuDan entries, sorted by seq and filtered to those
 * whose time window contains the current time. Item objects are pooled in itemList and reused on
 * later fills. The clip panel's first geometry is recorded once and written back on every later
 * fill.
 */
using System.Collections.Generic;
using UnityEngine;

public class DraftViewPageController : Page
{
    public UIPanel ClipPanel;
    public UIGrid Grid;
    public UIScrollBar ScrollBar;
    public UILabel LuckLabel;

    /// <summary>
    /// False until the first list fill records the clip panel geometry; after that, each fill
    /// restores the recorded values instead of recording new ones.
    /// </summary>
    bool mInitClipPanel = false;

    /// <summary>
    /// Reply of request 10113, kept so PickWnd2Callback can pass its cards, rpi and iid to the card
    /// page after the second request returns.
    /// </summary>
    NetworkFrame.PickLastResult result = null;

    /// <summary>
    /// Pool of item objects. It only grows, and entries are reused by position, so a shorter list
    /// hides the extra objects rather than destroying them.
    /// </summary>
    List<GameObject> itemList = new List<GameObject>();

    private Vector4 mClipRange = Vector4.zero;

    private Vector3 mPanelLocalPosition = Vector3.zero;

    void Start()
    {
        ScrollBar.gameObject.SetActive(true);
    }

    void OnEnable()
    {
        // Runs every time the page is enabled, so the background and title bar are set again on
        // each return to this page.
        UIManager.UIHandler.Instance.SwitchBG("PLBG", isAnim);
        UIManager.UIHandler.Instance.ShowControl("TopTitleControl", true);
    }

    void Update()
    {
    }

    void OnDestroy()
    {
    }

    public override void PageStart()
    {
        // The label is filled from bank values held before any request, so it shows the rp value
        // as it was before this page's replies arrive.
        UpdateLuckInfo();
        CheckLastDraft();
    }

    // Server 交互

    void CheckNiuDan()
    {
        NetworkFrame.NetworkArgument argu = new NetworkFrame.NetworkArgument();
        argu.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
        // The reply goes to PickWndCallback, which builds the item list. The event below is sent
        // as soon as the request is issued, without waiting for the reply.
        NetworkFrame.NetworkHandler.Instance.Request(10100, argu, this.PickWndCallback,
            GetInfoErrorCallback);

        meltania.ClientEventSys.get_single().send_event(meltania.ClientEventType.ENTER_PICKER);
    }

    void CheckLastDraft()
    {
        NetworkFrame.NetworkArgument argu = new NetworkFrame.NetworkArgument();
        argu.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
        NetworkFrame.NetworkHandler.Instance.Request(10113, argu, this.CheckLastDraftCallback,
            CheckLastDraftErrorCallback);
    }

    void CheckLastDraftCallback(uint msgId, System.Object msg)
    {
        result = msg as NetworkFrame.PickLastResult;

        // Only REPLY_TRUE takes the card-page path. Any other sw value falls back to the normal
        // list request in CheckNiuDan.
        if (result.sw == GameCore.ReplyType.REPLY_TRUE)
        {
			GameCore.GameInfo.SetBank(result.user);

            NetworkFrame.NetworkArgument argu = new NetworkFrame.NetworkArgument();
            argu.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
            // Same request id as CheckNiuDan, but with a callback that opens the card page instead
            // of building the list.
            NetworkFrame.NetworkHandler.Instance.Request(10100, argu, this.PickWnd2Callback,
                GetInfoErrorCallback);
        }
        else
        {
            CheckNiuDan();
        }
    }

    /// <summary>
    /// Comparer for an ascending sort by seq. For example, l.seq 2 and r.seq 5 gives -1, so l comes
    /// first. Equal seq values return 0, and List.Sort is not stable, so their order is not fixed.
    /// </summary>
    int _compass(NetworkFrame.NiuDan l, NetworkFrame.NiuDan r)
    {
        if (l.seq < r.seq)
            return -1;
        else if (l.seq > r.seq)
            return 1;
        return 0;
    }

    /// <summary>
    /// True when now lies inside [t1, t2] in Unix seconds, with 0 meaning an open bound. With now
    /// 1000: t1 0 and t2 1500 gives true, t1 1200 gives false, t2 900 gives false. A negative t1 is
    /// neither 0 nor positive, so it always gives false.
    /// </summary>
    bool Check(NetworkFrame.NiuDan nd)
    {
        int secondsValue = (int)Utility.ConvertToUnixTimestamp(System.DateTime.Now);
        if (nd.t1 == 0 || (nd.t1 > 0 && nd.t1 <= secondsValue))
        {
            if (nd.t2 == 0 || (nd.t2 >= secondsValue))
            {
                return true;
            }
        }
        return false;
    }

    void PickWndCallback(uint msgId, System.Object msg)
    {
        if (this.gameObject == null)
        {
            return;
        }

        NetworkFrame.PickCardInfo data = msg as NetworkFrame.PickCardInfo;
        // Bank fields are replaced before the delayed build, so they are current even if the item
        // list is never drawn.
        GameCore.GameInfo.Bank.nu = data.niudan;
		GameCore.GameInfo.Bank.dailyInfo = data.daily;
        // Sorts the shared static list in place, so every other reader of niudanList also sees it
        // ordered by seq.
        GameCore.NewStaticData.Instance.niudanList.Sort(_compass);
        // After a 0.1 second timer the prefab is loaded, and all list building happens inside the
        // load callback.
        Single<GameCore.TimerMgr>.Instance.Wait(0.1f, () =>
            ResourceLoad.ResourceHandler.Instance.LoadRes("Prefabs/CustomItem/DraftItem", (UnityEngine.Object prefab) =>
            {
                // i counts only the entries that pass Check, so SetInfo gets each item's position
                // among the visible ones, not its index in niudanList.
                int i = 0;
                foreach (NetworkFrame.NiuDan item in GameCore.NewStaticData.Instance.niudanList)
                {
                    if (Check(item) == false)
                        continue;
                    // A new object is created only when the pool is too short. For example, a pool
                    // of 3 with 5 visible entries instantiates 2.
                    if (i >= itemList.Count)
                    {
                        GameObject obj = ResourceLoad.ResourceHandler.Instance.Instantiate(prefab, Grid.gameObject.transform);
                        obj.transform.localPosition = new Vector3(0, 0, 0);
                        itemList.Add(obj);
                    }

                    itemList[i].GetComponent<DraftItemController>().SetInfo(i, item);
                    itemList[i].SetActive(true);
                    i++;
                }

                {
                    // Hides pooled objects left over from an earlier, longer fill. For example, 5
                    // pooled and 3 shown hides indexes 3 and 4.
                    for (int j = i; j < itemList.Count; ++j)
                    {
                        itemList[j].SetActive(false);
                    }
                    // Lays the grid out again after the active set has changed.
                    Grid.Reposition();
                    if (mInitClipPanel == false)
                    {
                        // The first fill records the panel's clip range and position as they are
                        // then. Every later fill writes them back, returning the scroll view to
                        // that recorded state.
                        mClipRange = new Vector4(ClipPanel.clipRange.x, ClipPanel.clipRange.y, ClipPanel.clipRange.z, ClipPanel.clipRange.w);
                        mPanelLocalPosition = new Vector3(ClipPanel.transform.localPosition.x, ClipPanel.transform.localPosition.y, ClipPanel.transform.localPosition.z);
                        mInitClipPanel = true;
                    }
                    else
                    {
                        ClipPanel.clipRange = new Vector4(mClipRange.x, mClipRange.y, mClipRange.z, mClipRange.w);
                        ClipPanel.transform.localPosition = new Vector3(mPanelLocalPosition.x, mPanelLocalPosition.y, mPanelLocalPosition.z);
                    }
                }
            })
            );
    }

    void PickWnd2Callback(uint msgId, System.Object msg)
    {
        if (this.gameObject == null)
        {
            return;
        }

        NetworkFrame.PickCardInfo data = msg as NetworkFrame.PickCardInfo;
        GameCore.GameInfo.Bank.nu = data.niudan;
		GameCore.GameInfo.Bank.dailyInfo = data.daily;

        // The callback reads the result field set in CheckLastDraftCallback, which still holds the
        // 10113 reply at this point.
        UIManager.UIHandler.Instance.ShowPage("ShowCardsPage", (page) =>
        {
            ShowCardsController ShowCardsController = page.GetComponent<ShowCardsController>();
            ShowCardsController.SetInfoNew(result.cards, result.rpi, result.iid);
        }, false);
    }

    void CheckLastDraftErrorCallback(uint msgId, System.Object err)
    {
        NetworkFrame.ErrMessage errMessage = err as NetworkFrame.ErrMessage;

        // The server message is shown with an empty title in a confirm-only dialog.
        UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, string.Empty, errMessage.msg);
    }

    void GetInfoErrorCallback(uint msgId, System.Object err)
    {
        NetworkFrame.ErrMessage errMessage = err as NetworkFrame.ErrMessage;

        UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, string.Empty, errMessage.msg);
    }

    void UpdateLuckInfo()
    {
        // Localized text 9010046 receives the bank rp as argument 0 and the configured niudan_rp
        // as argument 1.
        LuckLabel.text = string.Format(NLocalizer.get_single().get_info(9010046), GameCore.GameInfo.Bank.rp, GameCore.NewStaticData.Instance.SystemConfig.data.niudan_rp);
    }

    void OnRp()
    {
		UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, 234, 1045);
    }
}
