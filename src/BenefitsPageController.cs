/*
 * A lazily found singleton page listing promotion-code rows. Each enable reads an optional return
 * page from the page parameters, fills the grid with one row per promotion-code entry, and asks
 * the server whether MgmInputer should show. Rows are made from a prefab only when the list
 * outgrows the existing ones; otherwise they are reused. OnClose hides the page and reopens the
 * page it was entered from, when one was passed in.
 */
using GameCore;
using UIManager;
using UnityEngine;
using System.Collections.Generic;



public class BenefitsPageController : Page
{
    #region instance
    private static BenefitsPageController instance = null;
    /// <summary>
    /// Caches the first active BenefitsPageController found in the scene. If none exists, it logs
    /// an error, returns null, and searches again on the next call.
    /// </summary>
    public static BenefitsPageController get_single()
    {
        if (instance == null)
        {
            instance = FindObjectOfType(typeof(BenefitsPageController)) as BenefitsPageController;
            if (instance == null)
            {
                Debug.LogError("There needs to be one active test script on a BenefitsPageController in your scene.");
            }
        }
        return instance;
    }

    #endregion

    void Start()
    {

    }

    void Update()
    {

    }
    public UIGrid Grid;

    void Awake()
    {
        // Caches this instance early so rows can reach it through get_single.
        get_single();
        mItems = new List<GameObject>();
    }


    public GameObject MgmInputer;
    List<GameObject> mItems;
    private string prePageName;

    void OnEnable()
    {
        // Cleared on each enable so an old return page isn't reused; setting CurPagePrams to null
        // consumes the parameters.
        prePageName = null;
        VipParams info = Single<UIHelper>.Instance.CurPagePrams as VipParams;
        if (info != null)
        {
            prePageName = info.m_prePageName;
            Single<UIHelper>.Instance.CurPagePrams = null;
        }
        open();

        NetworkFrame.NetworkArgument datas = new NetworkFrame.NetworkArgument();
        datas.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
        NetworkFrame.NetworkHandler.Instance.Request(161003U, datas, check_mgm_del, error_del);

    }

    private void open()
    {
        // The grid returns to its starting position before refilling.
        Grid.transform.localPosition = new Vector3(-355, 148, 0);
        // The load callback captures index and uses it to count filled rows.
        int index = 0;

        //获取预设
        ResourceLoad.ResourceHandler.Instance.LoadRes("Prefabs/CustomItem/BenefitsItem", (prefab) =>
            {
                foreach (NetworkFrame.PromotionCodeData m in GameCore.NewStaticData.Instance.PromotionCodeDataList.data)
                {
                    // The pool grows only when entries outnumber rows; with 3 rows and 5 entries,
                    // two new rows are created.
                    if (index >= mItems.Count)
                    {
                        GameObject newObj =(GameObject)ResourceLoad.ResourceHandler.Instance.Instantiate(prefab, Grid.transform);
                        newObj.transform.localPosition = new Vector3(0, 0, 0);
                        mItems.Add(newObj);
                    }

                    mItems[index].GetComponent<BenefitsItemController>().SetInfo(m);
                    index++;
                }
                // The grid reflows once after all rows are set.
                Grid.Reposition();
            }
        );
    }

    private void check_mgm_del(uint msgId, object msg)
    {
        NetworkFrame.MsgMgmCheckResult _mmcr = (NetworkFrame.MsgMgmCheckResult)msg;
        // A data value of 1 hides the input, and any other value shows it; then the grid reflows
        // for the changed set of children.
        if (_mmcr.data == 1)
        {
            MgmInputer.SetActive(false);
        }
        else
        {
            MgmInputer.SetActive(true);
        }
        Grid.Reposition();

    }

    private void error_del(uint msgId, object err)
    {
        UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, null, (err as NetworkFrame.ErrMessage).msg);
    }


    /**输入框*/
    public void close_mgm()
    {
        // Runs after a successful MgmInputer redemption: it resets the grid position and reflows
        // it, and leaves the page open.
        Grid.transform.localPosition = new Vector3(-355, 148, 0);
        Grid.Reposition();
    }


    void OnLike()
    {
        // The URL comes from localized text.
        string url = NLocalizer.get_single().get_info(9000089);
        Application.OpenURL(url);
    }

    void SwitchView(int _index)
    {
        // 10 and 11 open FriendPage on view 0 or 1, and 1 opens InventionPage, each after a 0.5 s
        // wait; other values do nothing.
        switch (_index)
        {
            case 10:
                Single<TimerMgr>.Instance.Wait(0.5f, () =>
                    {
                        UIHandler.Instance.SwitchViewIndex = 0;
                        UIHandler.Instance.ShowPage("FriendPage", false);
                    }
                );
                break;
            case 11:
                Single<TimerMgr>.Instance.Wait(0.5f, () =>
                {
                    UIHandler.Instance.SwitchViewIndex = 1;
                    UIHandler.Instance.ShowPage("FriendPage", false);
                }
                );
                break;
            case 1:
                Single<TimerMgr>.Instance.Wait(0.5f, () =>
                    {
                        UIHandler.Instance.ShowPage("InventionPage", false);
                    }
                );
                break;
            default:
                break;
        }
    }

    public void OnClose()
    {
        UIHandler.Instance.HideControl("BenefitsPage");

        // 不能直接回MainPage，   因为地图也要回地图页面， 所以在这里使用PrePageName
        if (!string.IsNullOrEmpty(prePageName))
        {
            UIHandler.Instance.ShowControl(prePageName);
        }

    }

}
