/*
 * Runs the union page's two tabs: the member list and the applicant list. SwitchView requests the
 * chosen list from the server, and each response callback sorts the data and passes it to
 * refresh_list, which reuses or instantiates rows under that tab's grid. Picking a member opens a
 * detail box whose buttons depend on a freshly fetched friend list and on union_info.l. Transfer
 * and kick go through a confirm dialog first, while challenge and friend requests are sent
 * directly; each callback then updates the view. The quit entries from the member response are
 * kept in m_leave_list and block transfer and kick.
 */
using UnityEngine;
using System.Collections.Generic;
using ResourceLoad;

// 公会-成员 界面
public class UnionMemberPageController : Page
{
    public GameObject TabGo;
    public UIGrid Grid;
    public UIScrollBar ScrollBar;

    public GameObject TabGo2;
    public UIGrid Grid2;
    public UIScrollBar ScrollBar2;
    public UISprite NewSprite;

    public UILabel MemberNumLabel;

    public GameObject MemberDetailBoxGo;
    public GameObject MemberDetailBoxBtnGo_1;
    public GameObject MemberDetailBoxBtnGo_2;
    public GameObject MemberDetailBoxBtnGo_3;
    public GameObject MemberDetailBoxBtnGo_4;

    public GameObject RejectAllBtnGo;


    private MemberDetailBox m_detail_box;
    private NetworkFrame.MsgUnionMemeber mSelectMemberInfo;

    /// <summary>
    /// m_leave_list holds the quit entries from the last member response and is never null after
    /// mem_del. m_member_list holds whatever list refresh_list last received, so it may be null or
    /// either tab's data.
    /// </summary>
    private List<NetworkFrame.MsgUnionMemeberInfo> m_leave_list = new List<NetworkFrame.MsgUnionMemeberInfo>();
    private List<NetworkFrame.MsgUnionMemeber> m_member_list = new List<NetworkFrame.MsgUnionMemeber>();

    /// <summary>
    /// One pool of row controllers per tab. A pool grows when a list is longer than it, and surplus
    /// rows are deactivated, not destroyed.
    /// </summary>
    private List<UnionMemberItemController> MemberItemControllerList = new List<UnionMemberItemController>();
    private List<UnionMemberItemController> MemberItemControllerList2 = new List<UnionMemberItemController>();


    /// <summary>
    /// Cached on the first get_single call by searching the scene. If no instance is found, an
    /// error is logged, null is returned, and the search runs again on the next call.
    /// </summary>
    private static UnionMemberPageController instance = null;


    public static UnionMemberPageController get_single()
    {
        if (instance == null)
        {
            instance = (UnionMemberPageController)GameObject.FindObjectOfType(typeof(UnionMemberPageController));
            if (!instance)
                Debug.LogError("There needs to be one active test script on a UnionMemberPageController in your scene.");
        }
        return instance;
    }

    void OnEnable()
    {
        UIManager.UIHandler.Instance.SwitchBG("union_bg", isAnim);
        UIManager.UIHandler.Instance.ShowControl("TopTitleControl", true);
    }
    void Start()
    {
        // get_friend_info_del uses m_detail_box, which is only created here.
        m_detail_box = new MemberDetailBox(MemberDetailBoxGo);
    }

    public override void PageStart()
    {
        SwitchView(0);
    }

    void OnPressMemberBtn()
    {
        SwitchView(0);
    }

    void OnPressApprovalBtn()
    {
        SwitchView(1);
    }

    void SwitchView(int type)
    {
        // The New marker shows only when UnionInfo.apply_ditry is set and the player's id equals
        // union_info.l. The app_del and refresh_list paths can change it again later.
        NewSprite.enabled = false;        

        if (UnionInfo.apply_ditry == true && GameCore.GameInfo.mPlayerID == UnionInfo.union_info.l)
        {
            NewSprite.enabled = true;
        }

        if (type == 0)
        {
            // Any type other than 0 or 1 requests nothing and still hides both tabs.
            refresh_member_list(true);
        }
        else if (type == 1)
        {
            refresh_app_list(true);
        }

        TabGo.SetActive((type == 0));
        TabGo2.SetActive((type == 1));
    }

    public void refresh_member_list(bool _force_clear = false)
    {
        if(_force_clear == true)
        {
            // A null list only hides this tab's rows; mem_del fills them again when the response
            // arrives.
            refresh_list(null, 0, true);
        }        

        NetworkFrame.NetworkArgument arg = new NetworkFrame.NetworkArgument();
        arg.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
        arg.AddParam("union_id", UnionInfo.union_info._id);
        NetworkFrame.NetworkHandler.Instance.Request((uint)GameCore.MessageID.UNION_MEMBER_LIST, arg, mem_del);
    }

    public void refresh_app_list(bool _force_clear = false)
    {
        if(_force_clear == true)
        {
            refresh_list(null, 1, true);
        }        

        NetworkFrame.NetworkArgument arg = new NetworkFrame.NetworkArgument();
        arg.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
        arg.AddParam("union_id", UnionInfo.union_info._id);
        NetworkFrame.NetworkHandler.Instance.Request((uint)GameCore.MessageID.UNION_APPLY_MEMBER_LIST, arg, app_del);
    }

    public void mem_del(uint msgId, object ms)
    {
        NetworkFrame.MsgUnionMemeberList tmpMsg = (NetworkFrame.MsgUnionMemeberList)ms;

        // A missing quit list is replaced with an empty one, so the lookups and button checks
        // below can iterate it safely.
        m_leave_list = tmpMsg.quit;
        if (m_leave_list == null)
        {
            m_leave_list = new List<NetworkFrame.MsgUnionMemeberInfo>();
        }

        // 添加排序
        foreach (NetworkFrame.MsgUnionMemeber tmp_union_member in tmpMsg.data)
        {
            // The entry whose _id equals union_info.l gets sort_value 1 and every other entry gets
            // 0, so _mem_sort places that entry first.
            if (tmp_union_member._id == UnionInfo.union_info.l)
            {
                tmp_union_member.sort_value = 1;
            }
            else
            {
                tmp_union_member.sort_value = 0;
            }
        }
        tmpMsg.data.Sort(_mem_sort);

        refresh_list(tmpMsg.data, 0, true);

        // The count is shown against the member field of the UnionLevel row for the union's level.
        // For example, 18 entries and a member value of 30 read "18/30".
        MemberNumLabel.text = tmpMsg.data.Count + "/" + GameCore.NewStaticData.Instance.UnionLevel.data[UnionInfo.get_level()].member;
    }

    public void app_del(uint msgId, object ms)
    {
        NetworkFrame.MsgUnionMemeberList tmpMsg = (NetworkFrame.MsgUnionMemeberList)ms;
      
        tmpMsg.data.Sort(_app_sort);

        refresh_list(tmpMsg.data, 1, true);
        // Both the New marker and the reject-all button are shown only to the player whose id
        // equals union_info.l. Reject-all also needs at least two applicants.
        NewSprite.enabled = (tmpMsg.data.Count > 0 && GameCore.GameInfo.mPlayerID == UnionInfo.union_info.l);
        RejectAllBtnGo.SetActive(tmpMsg.data.Count > 1 && GameCore.GameInfo.mPlayerID == UnionInfo.union_info.l);
    }

    /// <summary>
    /// Orders by sort_value descending, then cb descending, then n ascending using string.Compare.
    /// For example, two entries with sort_value 0 and cb 500 and 300 put the 500 entry first.
    /// </summary>
    int _mem_sort(NetworkFrame.MsgUnionMemeber _l, NetworkFrame.MsgUnionMemeber _r)
    {
        if (_l.sort_value > _r.sort_value)
        {
            return -1;
        }
        else if (_l.sort_value < _r.sort_value)
        {
            return 1;
        }

        if (_l.cb > _r.cb)
        {
            return -1;
        }
        else if (_l.cb < _r.cb)
        {
            return 1;
        }

        return string.Compare(_l.n, _r.n);
    }

    /// <summary>
    /// Orders applicants by v descending, then by n ascending.
    /// </summary>
    int _app_sort(NetworkFrame.MsgUnionMemeber _l, NetworkFrame.MsgUnionMemeber _r)
    {
        if (_l.v > _r.v)
        {
            return -1;
        }
        else if (_l.v < _r.v)
        {
            return 1;
        }

        return string.Compare(_l.n, _r.n);
    }

    /// <summary>
    /// Picks the grid, scroll bar, pool and item mode from _type. Any value other than 0 or 1 falls
    /// back to the member tab's objects.
    /// </summary>
    void refresh_list(List<NetworkFrame.MsgUnionMemeber> _list,int _type,bool _force_head)
    {
        UnionMemberItemMode tmpMode = UnionMemberItemMode.MEMBER;
        UIGrid tmpGrid = Grid;
        UIScrollBar tmpScrollBar = ScrollBar;
        List<UnionMemberItemController> tmpItemControllerList = MemberItemControllerList;
        if (_type == 0)
        {
            tmpMode = UnionMemberItemMode.MEMBER;
            tmpGrid = Grid;
            tmpScrollBar = ScrollBar;
            tmpItemControllerList = MemberItemControllerList;
        }
        else if (_type == 1)
        {
            tmpMode = UnionMemberItemMode.APPOVAL;
            tmpGrid = Grid2;
            tmpScrollBar = ScrollBar2;
            tmpItemControllerList = MemberItemControllerList2;

            // For the applicant tab, a non-null list also sets UnionInfo.apply_ditry and the New
            // marker, based on whether the list has any entries.
            if(_list != null)
            {
                if(_list.Count > 0)
                {
                    UnionInfo.apply_ditry = true;
                    NewSprite.enabled = true;
                }
                else
                {
                    UnionInfo.apply_ditry = false;
                    NewSprite.enabled = false;
                }
            }            
        }


        // Stored even when null or when it is the applicant list. get_memeber_num and
        // OnPressRejectAllBtn read this field later.
        m_member_list = _list;

        if (_list == null)
        {
            for (int i = 0; i < tmpItemControllerList.Count; i++)
            {
                tmpItemControllerList[i].gameObject.SetActive(false);
            }
            return;
        }

        // Rows are filled inside the prefab-load callback, which captures _list together with the
        // chosen grid and pool.
        ResourceHandler.Instance.LoadRes("Prefabs/CustomItem/UnionMemberItem", delegate(Object prefab)
        {
            int itemControllerCount = 0;
            for (int i = 0; i < _list.Count; i++)
            {
                // A row is instantiated only when the pool is shorter than the list. Because
                // itemControllerCount equals i at this point, the new row lands at index i.
                if (itemControllerCount >= tmpItemControllerList.Count)
                {
                    GameObject go = ResourceHandler.Instance.Instantiate(prefab, tmpGrid.gameObject.transform) as GameObject;
                    go.transform.localPosition = new Vector3(0, 0, 0);
                    tmpItemControllerList.Add(go.GetComponent<UnionMemberItemController>());
                }
                tmpItemControllerList[i].gameObject.transform.parent = tmpGrid.gameObject.transform;
                tmpItemControllerList[i].gameObject.transform.localPosition = new Vector3(0, 0, 0);
                tmpItemControllerList[i].SetInfo(tmpMode, _list[i], itemControllerCount);
                tmpItemControllerList[i].gameObject.SetActive(true);
                itemControllerCount++;
            }

            //InActive
            for (int i = itemControllerCount; i < tmpItemControllerList.Count; i++)
            {
                tmpItemControllerList[i].gameObject.SetActive(false);
            }

            tmpGrid.Reposition();
            // Only after Reposition does _force_head move the scroll bar back to the top.
            if (_force_head == true)
            {
                tmpScrollBar.scrollValue = 0;
            }
        });
    }

    /// <summary>
    /// Linear search of the quit entries by _id. is_fire does the same search but returns that
    /// entry's isFired flag, or false when the id is absent.
    /// </summary>
    public bool already_in_leave(long _wuid)
    {
        foreach(NetworkFrame.MsgUnionMemeberInfo u in m_leave_list)
        {
            if(u._id == _wuid)
            {
                return true;
            }
        }
        return false;
    }

    public bool is_fire(long _wuid)
    {
        foreach (NetworkFrame.MsgUnionMemeberInfo u in m_leave_list)
        {
            if (u._id == _wuid)
            {
                return u.isFired;
            }
        }
        return false;
    }

    public int get_memeber_num()
    {
        return m_member_list.Count;
    }

    public void show_mem_detail(NetworkFrame.MsgUnionMemeber _info)
    {
        // Every detail-box button handler and network callback below acts on this stored
        // selection.
        mSelectMemberInfo = _info;
        MemberDetailBoxGo.SetActive(true);
        refresh_friend_data();
    }

    public void refresh_friend_data()
    {
        NetworkFrame.NetworkArgument arg = new NetworkFrame.NetworkArgument();
        arg.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
        arg.AddParam("pos", "0");

        NetworkFrame.NetworkHandler.Instance.Request((uint)GameCore.MessageID.FRIEND_GET, arg, get_friend_info_del);
    }

    private void get_friend_info_del(uint msgId, object msg)
    {
        NetworkFrame.MsgFriendRoot ms = (NetworkFrame.MsgFriendRoot)msg;

        // FriendDatar's friend and applied lists are cleared and rebuilt from the response before
        // the button checks below use them.
        FriendDatar.get_single().friend_list.Clear();
        foreach (NetworkFrame.MsgFriendInfo tmp_info in ms.data)
        {
            FriendDatar.get_single().friend_list.Add(tmp_info._id);
        }

        FriendDatar.get_single().applyed_list.Clear();
        foreach (long tmp_id in ms.fa)
        {
            FriendDatar.get_single().applyed_list.Add(tmp_id);
        }

        // Buttons 1 and 2 show only when the player's id equals union_info.l. Button 3 shows only
        // for a member who is neither a friend nor already in the applied list.
        MemberDetailBoxBtnGo_1.SetActive(GameCore.GameInfo.mPlayerID == UnionInfo.union_info.l);
        MemberDetailBoxBtnGo_2.SetActive(GameCore.GameInfo.mPlayerID == UnionInfo.union_info.l);
        MemberDetailBoxBtnGo_3.SetActive(!FriendDatar.get_single().is_friend(mSelectMemberInfo._id) && !FriendDatar.get_single().is_applyed(mSelectMemberInfo._id));

        m_detail_box.RefreshMemberInfo(mSelectMemberInfo);
    }

    void OnPressTransferBtn()
    {
        // check can be leave
        foreach(NetworkFrame.MsgUnionMemeberInfo u in m_leave_list)
        {
            if(u._id == mSelectMemberInfo._id)
            {
                // can not be leave
                UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmCancel, null, NLocalizer.get_single().get_info(3000328));
                return;
            }
        }

        // The transfer request is sent only after the dialog returns, through yijiao_check.
        UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmCancel, null, NLocalizer.get_single().get_info(3000210), yijiao_check);
    }

    void OnPressChallengeBtn()
    {
        // UnionInfo.showMember is set before the fight request goes out. The response is handled
        // in fight_ok_del.
        UnionInfo.showMember = true;
        // 发消息给后端
        NetworkFrame.NetworkArgument arg = new NetworkFrame.NetworkArgument();
        arg.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
        arg.AddParam("twuid", mSelectMemberInfo._id.ToString());
        NetworkFrame.NetworkHandler.Instance.Request((uint)GameCore.MessageID.UNION_FIGHT_START, arg, fight_ok_del, UnionInfo.default_union_error_logic);
    }

    void OnPressDismissBtn()
    {
        // check can be leave
        foreach (NetworkFrame.MsgUnionMemeberInfo u in m_leave_list)
        {
            if (u._id == mSelectMemberInfo._id)
            {
                // can not be leave
                UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmCancel, null, NLocalizer.get_single().get_info(3000326));
                return;
            }
        }

        UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmCancel, null, NLocalizer.get_single().get_info(3000209), fire_check);
    }

    void OnPressInviteBtn()
    {
        // Inviting oneself is refused with a dialog. A member already in the applied list gets a
        // different dialog instead of a repeat request.
        if (mSelectMemberInfo._id == GameCore.GameInfo.mPlayerID)
        {
            UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, null, NLocalizer.get_single().get_info(2880001));
            return;
        }
        if (!FriendDatar.get_single().is_applyed(mSelectMemberInfo._id))
        {
            NetworkFrame.NetworkArgument arg = new NetworkFrame.NetworkArgument();
            arg.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
            arg.AddParam("twuid", mSelectMemberInfo._id.ToString());
            NetworkFrame.NetworkHandler.Instance.Request((uint)GameCore.MessageID.FRIEND_ADD, arg, friend_add_del, UnionInfo.default_union_error_logic);
        }
        else
        {
            UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, null, NLocalizer.get_single().get_info(2880002));
        }
    }

    void OnCloseMemberDetailBoxBtn()
    {
        enter_root();
    }

    void yijiao_check(string _msg)
    {
        // Acts only on the "confirm" result. Any other result sends nothing; fire_check follows
        // the same rule.
        if (_msg == "confirm")
        {
            NetworkFrame.NetworkArgument arg = new NetworkFrame.NetworkArgument();
            arg.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
            arg.AddParam("union_member_id", mSelectMemberInfo._id.ToString());
            arg.AddParam("union_member_name", mSelectMemberInfo.n);
            NetworkFrame.NetworkHandler.Instance.Request((uint)GameCore.MessageID.UNION_TRANSFER, arg, yijiao_del, UnionInfo.default_union_error_logic);
        }
    }

    void fire_check(string _msg)
    {
        if (_msg == "confirm")
        {
            NetworkFrame.NetworkArgument arg = new NetworkFrame.NetworkArgument();
            arg.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
            arg.AddParam("union_member_id", mSelectMemberInfo._id.ToString());
            NetworkFrame.NetworkHandler.Instance.Request((uint)GameCore.MessageID.UNION_KICK, arg, fire_del, UnionInfo.default_union_error_logic);
        }
    }

    void fire_del(uint msgId, object msg)
    {
        enter_root();
    }

    void enter_root()
    {
        MemberDetailBoxGo.SetActive(false);
        // Passing false keeps the current rows visible until the new member list arrives.
        refresh_member_list(false);
    }

    void yijiao_del(uint msgId, object msg)
    {
        // refresh view
        UnionInfo.union_info.l = mSelectMemberInfo._id;
        MemberDetailBoxBtnGo_1.SetActive(false);
        MemberDetailBoxBtnGo_2.SetActive(false);
    }

    void friend_add_del(uint msgId, object msg)
    {
        // Records the request locally, so is_applyed is now true for this member and the invite
        // button stays hidden.
        FriendDatar.get_single().add_applyed(mSelectMemberInfo._id);
        MemberDetailBoxBtnGo_3.SetActive(false);
    }

    void fight_ok_del(uint msgId, object msg)
    {
        // Clears i1 and i2 on any existing reward info. Then it stores the returned replay and
        // sets the replay and field types before MatchReadyPage opens.
        if (GameCore.GameInfo.mRewardInfo != null)
        {
            GameCore.GameInfo.mRewardInfo.i1 = null;
            GameCore.GameInfo.mRewardInfo.i2 = null;
        }

        NetworkFrame.MsgReplayInfo tmpMsg = (NetworkFrame.MsgReplayInfo)msg;
        GameCore.GameInfo.mReplayInfo = tmpMsg.replay;

        GameCore.GameInfo.mReplayType = GameCore.REPLAY_TYPE.UNION;
        GameCore.GameInfo.mFieldType = GameCore.FIELD_TYPE.TRAIN;
        UIManager.UIHandler.Instance.ShowPage("MatchReadyPage");
    }

    void OnPressRejectAllBtn()
    {
        // The request is sent only when the last list given to refresh_list is non-empty.
        if(m_member_list != null && m_member_list.Count > 0)
        {
            NetworkFrame.NetworkArgument arg = new NetworkFrame.NetworkArgument();
            arg.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
            NetworkFrame.NetworkHandler.Instance.Request((uint)GameCore.MessageID.UNION_REJECT_ALL, arg, all_reject_del, UnionInfo.default_union_error_logic);
        }
    }

    void all_reject_del(uint msgId, object msg)
    {
        // Passing false keeps the old applicant rows until the new list returns.
        refresh_app_list(false);
    }
}
