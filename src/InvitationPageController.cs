/*
 * Runs the invitation page. Each time the page is enabled it switches the background and requests
 * the player's invitation data. On the first reply it stores the invitation code and builds one
 * row per reward entry by cloning the InvitationUnit template. Every reply then fills each row in
 * order. The page object is the target for the rows' claim buttons and routes them by index. It
 * also handles sharing, gift-code and navigation buttons.
 */
using GameCore;
using NetworkFrame;
using System.Collections.Generic;
using UnityEngine;


public class InvitationPageController : Page
{

    public UILabel InventationCode;

    public UILabel FriendsCount;

    public GameObject InvitationUnit;

    public GameObject View;

    /// <summary>
    /// The raw invitation code, kept apart from the colored label text for OnShare. It is empty
    /// until the first reply arrives.
    /// </summary>
    private string InvitationCode = string.Empty;
    private bool m_init = false;

    /// <summary>
    /// Rows in the order of the server's data list. A row's position is also its button key.
    /// </summary>
    private List<InvitationItemController> m_unit_list = new List<InvitationItemController>();

    #region Static Method ...
    private static InvitationPageController instance = null;
    public static InvitationPageController get_single()
    {

        // The scene is searched only while no instance is cached. If none is found, an error is
        // logged and null is returned.
        if (!instance)
        {
            instance = FindObjectOfType(typeof(InvitationPageController)) as InvitationPageController;
            if (!instance)
            {
                Debug.LogError("There needs to be one active test script on a EventPageController in your scene.");
            }
        }

        return instance;
    }

    void Awake()
    {
        get_single();
    }

    #endregion



    void OnEnable()
    {
        UIManager.UIHandler.Instance.SwitchBG("BG21", isAnim);

        NetworkArgument arg = new NetworkArgument();
        arg.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
        NetworkHandler.Instance.Request(161000, arg, get_encourage_del, error_del);
    }



    private void OnBack()
    {
        UIManager.UIHandler.Instance.ShowLastPage();
    }

    private void OnShare()
    {
        Single<FacebookMgr>.Instance.BuildInvitation(GameCore.GameInfo.mPlayerName,InvitationCode);
        Single<FacebookMgr>.Instance.Share();
    }









    //邀请码返回
    private void get_encourage_del(uint msgId, object msg)
    {
        MsgMgmInfo _mmi = (MsgMgmInfo)msg;
        // The first entry of l sets InvitationDatar.m_get when it is non-zero. The second entry is
        // shown as the friend count.
        InvitationDatar.m_get = _mmi.my.l[0] != 0 ? true : false;


        FriendsCount.text = _mmi.my.l[1].ToString();


        // Rows are created only on the first reply. Later replies fill the existing rows by index,
        // so each later reply needs at least as many data entries as that first one.
        if (!m_init)
        {
            m_init = true;
            InventationCode.text = Utility.YellowColor(_mmi.my.k);
            InvitationCode = _mmi.my.k;

            m_unit_list.Add(InvitationUnit.GetComponent<InvitationItemController>());
            if (_mmi.data.Count > 1)
            {
                // The template itself is the first row, so Count - 1 clones are made. Each clone
                // sits 60 units lower than the one before: i = 0 at -60, i = 1 at -120.
                for (int i = 0; i < _mmi.data.Count - 1; i++)
                {
                    GameObject go_new = Instantiate(InvitationUnit) as GameObject;
                    go_new.transform.parent = InvitationUnit.transform.parent;
                    go_new.transform.localScale = InvitationUnit.transform.localScale;
                    go_new.transform.localPosition = InvitationUnit.transform.localPosition + new Vector3(0, -60 * (i + 1), 0);
                    m_unit_list.Add(go_new.GetComponent<InvitationItemController>());
                }
            }


        }

        for (int i = 0; i < m_unit_list.Count; i++)
        {
            m_unit_list[i].SetInfo(_mmi.my.l, _mmi.data[i], i);
        }


        View.SetActive(true);

    }

    //错误返回
    private void error_del(uint msgId, object err)
    {
        UIManager.UIHandler.Instance.ShowDialog(
            UIManager.DialogStyle.DS_ConfirmOnly,
            null, (err as NetworkFrame.ErrMessage).msg);
    }


    /// <summary>
    /// 按鈕領取
    /// </summary>
    /// <param name="_index"></param>
    private void claim_b(int _index)
    {
        // _index is the key set on the row's button in SetInfo.
        m_unit_list[_index].claim();
    }





    /// <summary>
    /// 頁面跳轉
    /// </summary>
    /// <param name="_index"></param>
    private void SwitchView(int _index)
    {
        // 10 and 11 open FriendPage on view 0 or 1. 0 opens BenefitsPage. Each opens after a 0.5
        // second wait, and other values do nothing.
        switch (_index)
        {
            case 10:
                Single<GameCore.TimerMgr>.Instance.Wait(0.5f,
                () =>
                {
                    UIManager.UIHandler.Instance.SwitchViewIndex = 0;
                    UIManager.UIHandler.Instance.ShowPage("FriendPage", false);
                }
            );
                break;
            case 11:
                Single<GameCore.TimerMgr>.Instance.Wait(0.5f,
() =>
{
    UIManager.UIHandler.Instance.SwitchViewIndex = 1;
    UIManager.UIHandler.Instance.ShowPage("FriendPage", false);
}
);
                break;
            case 0:
                Single<GameCore.TimerMgr>.Instance.Wait(0.5f,
                () => { UIManager.UIHandler.Instance.ShowPage("BenefitsPage", false); }
            );
                break;
        }

    }

    private void OnGiftCode()
    {

        // Opens BenefitsPage as a control instead of switching to it as a page.
        UIManager.UIHandler.Instance.ShowControl("BenefitsPage");
    }
}
