/*
 * Shows a ranked player list for a page type, split into five position tabs. SetInfo picks the
 * title, resets to the first tab and calls UpdateView, which highlights the tab and sends request
 * 199005. GetInfoCallback then fills the grid, reusing rows kept in showElementList. OnPressTab
 * only refreshes when the tab actually changes.
 */
using System.Collections.Generic;
using NetworkFrame;
using UnityEngine;
using UIManager;

public class TrendPlayerPageController : Page
{
    public UILabel title;
    public UIGrid grid;
    public GameObject showUnit;
    public List<UISprite> tabSprites;
    public UILabel tip;
    public UIPanel clippingPanel;
	
    private int curTab;
    private int curPageType;
    /// <summary>
    /// Row pool that grows when a larger result arrives and is not shrunk; surplus rows are hidden
    /// instead.
    /// </summary>
    private List<TrendPlayerInfoItemController> showElementList = new List<TrendPlayerInfoItemController>();

    /// <summary>
    /// A tab index cast to this enum gives the label shown in the tip; for example, tab 2 prints
    /// SF.
    /// </summary>
    enum Position
    {
        PG, SG, SF, PF, C
    }

    void Start()
    {

    }

    public override void PageStart()
    {
        UIHandler.Instance.SwitchBG("LightningandFire", false);
    }

    void Update()
    {

    }

    public void SetInfo(int pageID)
    {
        // Pages 0 and 1 have their own titles, and any other id shares the third.
        switch (pageID) {
        case 0:
            title.text = NLocalizer.get_single().get_info(9030039);
            break;
        case 1:
            title.text = NLocalizer.get_single().get_info(9030040);
            break;
        default:
            title.text = NLocalizer.get_single().get_info(9030041);
            break;
        }
        title.enabled = true;
        curTab = 0;
        curPageType = pageID;
        UpdateView();
    }

    void UpdateView()
    {
        for (int i=0;i<tabSprites.Count;i++) {
            tabSprites [i].enabled = false;
        }
        // curTab must be a valid index into tabSprites; all sprites are hidden first so exactly
        // one stays lit.
        tabSprites [curTab].enabled = true;
        tip.text = string.Format(NLocalizer.get_single().get_info(9030042), ((Position)curTab).ToString());
        tip.enabled = true;
        NetworkArgument arg = new NetworkArgument ();
        arg.AddParam ("uid", GameCore.GameInfo.mUserID.ToString ());
        arg.AddParam ("typeId", curPageType.ToString());
        arg.AddParam ("position", curTab.ToString());
        NetworkHandler.Instance.Request(199005u, arg,
            new NetworkCallback(GetInfoCallback), new NetworkErrorCallback(GetInfoErrorCallback));
    }
        
    void GetInfoCallback(uint msgId, object msg)
    {
        PlayerTrendRankInfo rankInfo = msg as PlayerTrendRankInfo;
        bool isOdd = true;
        int index = 0;
        foreach (PlayerTrendRankUnitData unitInfo in rankInfo.data) {
            if (index >= showElementList.Count) {
                // Rows beyond the pool are cloned from the showUnit template and parented under
                // the grid with position and scale reset.
                GameObject showU = Instantiate(showUnit)as GameObject;
                showU.transform.parent = grid.transform;
                showU.transform.localPosition = Vector3.zero;
                showU.transform.localScale = Vector3.one;
                showU.GetComponent<TrendPlayerInfoItemController>().SetInfo(unitInfo, isOdd, index + 1);
                showU.SetActive(true);
                showElementList.Add(showU.GetComponent<TrendPlayerInfoItemController>());
            } else {
                showElementList[index].SetInfo(unitInfo, isOdd, index + 1);
                showElementList[index].gameObject.SetActive(true);
            }
            isOdd = !isOdd;
            index++;
        }
        // With 7 pooled rows and 5 results, rows 0 to 4 were refilled above and rows 5 and 6 are
        // hidden here.
        for (int i = index; i < showElementList.Count; i++) {
            showElementList[i].gameObject.SetActive(false);
        }
        // Resets the scroll position and clip window before Reposition, so the refreshed list is
        // laid out from a fixed origin.
        clippingPanel.transform.localPosition = Vector3.zero;
        clippingPanel.clipRange = new Vector4 (0, -16.6f, 530, 334);
        grid.Reposition();
    }

    void GetInfoErrorCallback(uint msgId, object err)
    {
        UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, string.Empty, (err as ErrMessage).msg);
    }

    void OnPressTab(int index)
    {
        if (curTab != index) {
            curTab = index;
            UpdateView ();
        }
    }
}
