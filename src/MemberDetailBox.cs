/*
 * Drives a detail panel for another player's team. It fills in name, level, last-login time, logo,
 * up to five lineup portraits, a talent badge and skill icons, using either data handed in or
 * server replies. Data arrives through set_info, RefreshMemberInfo or the refresh_* requests;
 * their callbacks write into the same labels, and most of them lead to refresh_card_info, whose
 * reply get_layout_del lays out the cards. The gift, fight, delete and compare requests all share
 * the target id m_wuid, which only set_info with a MsgFriendInfo stores, so that call must come
 * first. The owner must call update every frame, or the timed message never hides.
 */
using System;
using System.Collections.Generic;
using GameCore;
using NetworkFrame;
using ResourceLoad;
using UIManager;
using UnityEngine;

public class MemberDetailBox
{
    /// <summary>
    /// Seconds a message from speak stays visible before update hides it.
    /// </summary>
    const float mc_msg_time = 2.0f;

    GameObject analy_go;

    /// <summary>
    /// Five portrait slots built in the constructor, with index 0 being the scene's own card. The
    /// layout callbacks fill slots from index 0 (in reverse for league data) and hide the rest.
    /// </summary>
    private List<PortraitUnitUSController> m_card_list = new List<PortraitUnitUSController>();

    /// <summary>
    /// Last friend shown by set_info(MsgFriendInfo). A repeated call with the same reference is
    /// ignored, and compare_ok_del reads this object's name.
    /// </summary>
    private MsgFriendInfo m_raw_card = null;

    UILabel m_name_label;

    UILabel m_level_label;

    UILabel m_time_label;

    UITexture m_head;

    /// <summary>
    /// Target player id, sent as twuid by fight, delete, analyse_b and the gift request. Only
    /// set_info(MsgFriendInfo) assigns it, so after the other fill paths it stays 0 or points at
    /// the previous friend.
    /// </summary>
    long m_wuid = 0;

    GameObject m_root;

    GameObject m_team_root;

    GameObject m_gift_root;

    /// <summary>
    /// Gift count chosen on the slider, from 0 to m_max_ticket. send_gift does nothing while it is
    /// 0.
    /// </summary>
    private int m_num = 0;

    UILabel m_num_label;

    UISlider m_slider;

    /// <summary>
    /// Player's QiuPiao balance, captured by switch_active(true) and ok_del. set_value scales the
    /// slider fraction by this value.
    /// </summary>
    private int m_max_ticket;

    GameObject m_msg_root;

    UILabel m_msg_label;

    /// <summary>
    /// Remaining seconds of the message. -1 marks that no message is pending, so update skips the
    /// countdown.
    /// </summary>
    float m_msg_tick = -1;

    GameObject m_left_btn;

    GameObject m_center_btn;

    GameObject m_right_btn;

    UILabel m_left_label;

    UILabel m_center_label;

    UILabel m_right_label;
    /// <summary>
    /// Label under TeamValue/Name, used by RefreshMemberInfo. It is separate from
    /// m_team_value_label under PriceUnit, which set_info(FriendDetialModel) uses.
    /// </summary>
    UILabel mTeamValueLabel;
    GameObject m_team_value_object;

    UILabel m_team_value_label;

    GameObject m_skill_type;

    UISprite m_skill_sprite;

    UILabel m_skill_label;

    /// <summary>
    /// Resolves every widget by a fixed child path, so a renamed or missing node in the prefab
    /// fails here. The gift and message panels start hidden.
    /// </summary>
    public MemberDetailBox(GameObject _root)
    {
        m_root = _root;

        mTeamValueLabel = m_root.transform.FindChild("TeamValue/Name").GetComponent<UILabel>();

        m_name_label = m_root.transform.FindChild("Name").GetComponent<UILabel>();
        m_level_label = m_root.transform.FindChild("Level").GetComponent<UILabel>();
        m_time_label = m_root.transform.FindChild("Time").GetComponent<UILabel>();
        m_head = m_root.transform.FindChild("Head").GetComponent<UITexture>();

        m_msg_root = m_root.transform.FindChild("Msg").gameObject;
        m_msg_label = m_msg_root.transform.FindChild("Label").GetComponent<UILabel>();

        m_team_root = m_root.transform.FindChild("TeamRoot").gameObject;

        m_gift_root = m_root.transform.FindChild("GiftRoot").gameObject;
        m_num_label = m_gift_root.transform.FindChild("Num").GetComponent<UILabel>();
        m_num_label.text = "0";

        m_slider = m_gift_root.transform.FindChild("Slider").GetComponent<UISlider>();


        m_left_btn = m_team_root.transform.FindChild("DeleteButton").gameObject;
        m_center_btn = m_team_root.transform.FindChild("GiftButton").gameObject;
        m_right_btn = m_team_root.transform.FindChild("FightButton").gameObject;
        analy_go = m_team_root.transform.FindChild("AnalyButton").gameObject;

        m_skill_type = m_root.transform.FindChild("SkillType").gameObject;

        m_team_value_object = m_root.transform.FindChild("PriceUnit").gameObject;

        m_team_value_label = m_team_value_object.transform.Find("Panel/tween/LabelValue").GetComponent<UILabel>();

        m_skill_label = m_skill_type.transform.FindChild("LabelTalentType").GetComponent<UILabel>();
        m_skill_sprite = m_skill_type.transform.FindChild("TalentIcon").GetComponent<UISprite>();


        m_left_label = m_left_btn.transform.FindChild("Label").GetComponent<UILabel>();
        m_center_label = m_center_btn.transform.FindChild("Label").GetComponent<UILabel>();
        m_right_label = m_right_btn.transform.FindChild("Label").GetComponent<UILabel>();

        m_gift_root.SetActive(false);
        m_msg_root.SetActive(false);

        // The scene card becomes slot 0 and four clones are made next to it. Every slot stays
        // hidden until a layout callback fills it.
        GameObject small_card = m_team_root.transform.FindChild("PortraitUnit_US").gameObject;
        m_card_list.Add(small_card.transform.GetComponent<PortraitUnitUSController>());
        small_card.SetActive(false);
        for (int i = 0; i < 4; i++)
        {
            GameObject card = GameObject.Instantiate(small_card) as GameObject;
            card.transform.parent = small_card.transform.parent;
            // Clones are set to half scale and stepped 125 units right per index, so slot 4 sits
            // 500 units from the original. The original keeps its own scale.
            card.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
            card.transform.localPosition = small_card.transform.localPosition + new Vector3((i + 1) * 125, 0, 0);
            m_card_list.Add(card.transform.GetComponent<PortraitUnitUSController>());
            card.SetActive(false);
        }
    }
    /// <summary>
    /// 转让
    /// </summary>
    public void Tranfer()
    {
    }
    /// <summary>
    /// 开除
    /// </summary>
    public void Dismiss()
    {
    }

    public void Invite()
    {
    }
    public void Challenge()
    {
    }
    /// <summary>
    /// Fills the panel from a union member record. Level and value go through localized format
    /// strings, the logo loads asynchronously, and the layout is requested for the member id.
    /// m_wuid is not updated on this path.
    /// </summary>
    public void RefreshMemberInfo(MsgUnionMemeber _info)
    {
        long uid = _info._id;
        string name = _info.n;
        int level = _info.lv;
        int tempvalue =_info.v;
        int logoid = _info.i;
        m_name_label.text = name;
        m_level_label.text = string.Format(NLocalizer.get_single().get_info(35), level);

        mTeamValueLabel.text = string.Format(NLocalizer.get_single().get_info(9010131), tempvalue);

        TextureHandler.Instance.LoadLogo(logoid.ToString(), logo_load_del);
        refresh_card_info(uid);
    }
    /// <summary>
    /// 赠送体力
    /// </summary>
    private void send_check_del(string _info)
    {
        // Dialog callback for send_gift; any answer other than "confirm" sends nothing. The count
        // sent is m_num as it stands when the answer arrives.
        if (_info == "confirm")
        {
            NetworkArgument arg = new NetworkArgument();

            arg.AddParam("uid", GameInfo.mUserID.ToString());
            arg.AddParam("twuid", m_wuid.ToString());
            arg.AddParam("iid", ((int)ITEM_ID.HART_BEAT).ToString());
            arg.AddParam("count", m_num.ToString());

            NetworkHandler.Instance.Request((uint)EventIDAndType.EIDT_Hart_Beat_Give, arg, ok_del, error_del);
        }
    }

    public void send_gift()
    {
        // Asks for confirmation only when at least one ticket is chosen. The prompt shows the
        // count and the name currently on the label.
        if (m_num > 0)
        {
            UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmCancel, null,
                string.Format(NLocalizer.get_single().get_info(280001), m_num, m_name_label.text), send_check_del);
        }
    }

    /// <summary>
    /// After a successful gift, this shows a notice with the sent count, then deducts it from the
    /// local bank and resets the slider. speak must run before m_num is zeroed, since it formats
    /// the sent count. Example: with a balance of 10 and 4 sent, the label reads 0/6. When the
    /// balance reaches 0, the box is hidden and the friend page runs gift_close_b; otherwise the
    /// team view returns.
    /// </summary>
    private void ok_del(uint msgId, object er)
    {
        speak(string.Format(NLocalizer.get_single().get_element(280).get_info(), m_num));
        GameInfo.Bank.QiuPiao -= m_num;
        m_max_ticket = GameInfo.Bank.QiuPiao;
        m_num = 0;
        m_num_label.text = m_num.ToString() + "/" + m_max_ticket.ToString();

        m_slider.sliderValue = 0.0f;

        if (GameInfo.Bank.QiuPiao <= 0)
        {
            switch_active(false);
            FriendPageController.get_single().gift_close_b();
        }
        m_gift_root.SetActive(false);
        m_team_root.SetActive(true);
    }

    /// <summary>
    /// Showing the box always resets it to the team view and rereads the balance, so any earlier
    /// slider choice is dropped. Hiding only deactivates the root.
    /// </summary>
    public void switch_active(bool _active)
    {
        m_root.SetActive(_active);
        if (_active)
        {
            m_team_root.SetActive(true);
            m_gift_root.SetActive(false);
            m_msg_root.SetActive(false);

            m_max_ticket = GameInfo.Bank.QiuPiao;
            m_num = 0;
            m_num_label.text = m_num.ToString() + "/" + m_max_ticket.ToString();

            m_slider.sliderValue = 0.0f;
        }
    }

    /// <summary>
    /// Fills everything from a prepared model, without a server call for the cards, and always
    /// hides the compare button. The team value badge shows only for a positive value, and the
    /// talent badge only for a non-empty SkillType.
    /// </summary>
    public void set_info(FriendDetialModel friendInfo)
    {
        m_name_label.text = friendInfo.TeamName;
        m_level_label.text = friendInfo.TeamLevel;
        m_time_label.text = friendInfo.LastLoginTimeMsg;

        m_left_btn.SetActive(friendInfo.LeftBtnEnable);
        m_center_btn.SetActive(friendInfo.CenterBtnEnable);
        m_right_btn.SetActive(friendInfo.RightBtnEnable);
        analy_go.SetActive(false);

        m_left_label.text = friendInfo.LeftBtnMsg;
        m_center_label.text = friendInfo.CenterBtnMsg;
        m_right_label.text = friendInfo.RightBtnMsg;

        m_team_value_object.SetActive(friendInfo.TeamValue > 0);
        m_team_value_label.text = friendInfo.TeamValue.ToString();

        m_skill_type.SetActive(!string.IsNullOrEmpty(friendInfo.SkillType));
        m_skill_sprite.spriteName = friendInfo.SkillSpriteName;
        m_skill_label.text = friendInfo.SkillType;

        TextureHandler.Instance.LoadLogo(friendInfo.LogoID.ToString(), logo_load_del);

        // Reuses the layout callback directly with message id 0. friendInfo.Cards is cast to
        // CardsList inside it.
        get_layout_del(0, friendInfo.Cards);
    }

    public void set_info(MsgFriendInfo _card, bool ananly)
    {
        // Skips everything when given the same object as last time, so refreshed data must arrive
        // as a new instance. Level is derived from the a value of the first ii entry via
        // get_level_frome_exp.
        if (_card != m_raw_card)
        {
            analy_go.SetActive(ananly);

            m_raw_card = _card;
            m_name_label.text = _card.n;
            m_wuid = _card._id;
            m_level_label.text = "Lv. " + GameInfo.get_level_frome_exp(_card.ii[0].a);

            // Time since last login: current server time minus the friend's stored time, which is
            // given in seconds.
            System.TimeSpan off_time = MonoTimer.CurServerTime - MonoTimer.ServerTimeToClientTimeBySecond(_card.t);

            // Examples: 3 days 5 hours uses entry 268 with 3; 120 days uses 9030047 with no
            // number; 5 hours uses 9030048 with 5. Twenty minutes falls through to the last branch
            // and shows 1.
            if (off_time.Days > 0 && off_time.Days <= 99) m_time_label.text = string.Format(NLocalizer.get_single().get_element(268).get_info(), off_time.Days);
            else if (off_time.Days > 99) m_time_label.text = string.Format(NLocalizer.get_single().get_element(9030047).get_info());
            else if (off_time.Hours > 0) m_time_label.text = string.Format(NLocalizer.get_single().get_element(9030048).get_info(), off_time.Hours);
            else m_time_label.text = string.Format(NLocalizer.get_single().get_element(9030048).get_info(), 1);

            m_team_value_object.SetActive(false);
            m_skill_type.SetActive(false);

            TextureHandler.Instance.LoadLogo(_card.i.ToString(), logo_load_del);
            refresh_card_info(m_wuid);
        }
    }

    /// <summary>
    /// 查看对手信息
    /// </summary>
    public void refresh_League_Box_info(int _index)
    {
        // Opponent view: hides all three action buttons and points the close button's message at
        // close_friend_detail_box. It then requests the team by index, and refresh_league_info_del
        // fills the panel.
        m_left_btn.SetActive(false);
        m_center_btn.SetActive(false);
        m_right_btn.SetActive(false);

        UIButtonMessage close = m_root.transform.FindChild("CloseButton").GetComponent<UIButtonMessage>();
        close.functionName = "close_friend_detail_box";

        NetworkArgument check_arg = new NetworkArgument();

        check_arg.AddParam("uid", GameInfo.mUserID.ToString());
        check_arg.AddParam("tid", _index.ToString());

        NetworkHandler.Instance.Request((UInt32)EventIDAndType.EIDT_Partner_Find, check_arg, refresh_league_info_del, error_del);
    }

    public void refresh_box_info(long _wuid)
    {
        // Same setup as the league view, but looks up a friend by id. The reply goes through
        // set_info with the compare button shown.
        m_left_btn.SetActive(false);
        m_center_btn.SetActive(false);
        m_right_btn.SetActive(false);

        UIButtonMessage close = m_root.transform.FindChild("CloseButton").GetComponent<UIButtonMessage>();
        close.functionName = "close_friend_detail_box";

        NetworkArgument check_arg = new NetworkArgument();

        check_arg.AddParam("uid", GameInfo.mUserID.ToString());
        check_arg.AddParam("twuid", _wuid.ToString());

        NetworkHandler.Instance.Request((UInt32)EventIDAndType.EIDT_Friend_Check, check_arg, refresh_box_info_del, error_del);
    }

    private void refresh_league_info_del(UInt32 msgId, object msg)
    {
        // Fills the panel from a league reply without touching m_wuid or m_raw_card. Gift, fight
        // and compare therefore still use whatever those held before.
        NewLeagueTeamInfo my_info = msg as NewLeagueTeamInfo;

        analy_go.SetActive(false);

        m_name_label.text = my_info.data.n;
        m_level_label.text = "Lv. " + my_info.data.lv;
        m_time_label.text = string.Empty;

        m_team_value_object.SetActive(false);
        m_skill_type.SetActive(false);

        TextureHandler.Instance.LoadLogo(my_info.data.i.ToString(), logo_load_del);

        for (int i = my_info.data.card.Count; i < m_card_list.Count; i++)
        {
            m_card_list[i].gameObject.SetActive(false);
        }

        // Cards are placed in reverse: with three cards, card 0 goes to slot 2 and card 2 to slot
        // 0.
        for (int i = 0; i < my_info.data.card.Count; i++)
        {
            m_card_list[my_info.data.card.Count - 1 - i].SetUnit(my_info.data.card[i], -1);
            m_card_list[my_info.data.card.Count - 1 - i].gameObject.SetActive(true);
        }

        // Talent types 1 to 3 pick sprite Temp_icon 01–03 and localizer entries 11114–11116. Any
        // other value hides the badge.
        if (my_info.data.strT > 0 && my_info.data.strT < 4)
        {
            m_root.transform.FindChild("SkillType").gameObject.SetActive(true);
            m_root.transform.FindChild("SkillType/TalentIcon").GetComponent<UISprite>().spriteName = "Temp_icon 0" + my_info.data.strT;
            m_root.transform.FindChild("SkillType/LabelTalentType").GetComponent<UILabel>().text = NLocalizer.get_single().get_info(11113 + my_info.data.strT);
        }
        else
        {
            m_root.transform.FindChild("SkillType").gameObject.SetActive(false);
        }

        // Skill slots are found by path TeamRoot/Skill0, Skill1 and so on. An id of 0 hides the
        // slot; otherwise the icon name is the first value of the skill's first static data entry.
        // Slots beyond the reply's skill count keep their previous state.
        for (int i = 0; i < my_info.data.skill.Count; i++)
        {
            string path = "TeamRoot/Skill" + i;

            if (my_info.data.skill[i].i > 0)
            {
                m_root.transform.FindChild(path).gameObject.SetActive(true);

                m_root.transform.FindChild(path + "/Level").GetComponent<UILabel>().text = my_info.data.skill[i].lv.ToString();
                m_root.transform.FindChild(path + "/Icon").GetComponent<UISprite>().spriteName =
                    GameCore.NewStaticData.Instance.SkillDataList.GetElement(my_info.data.skill[i].i)[0].i[0].ToString();
            }
            else
            {
                m_root.transform.FindChild(path).gameObject.SetActive(false);
            }
        }
    }
    private void refresh_box_info_del(UInt32 msgId, object msg)
    {
        MsgFriendInfo card = msg as MsgFriendInfo;
        // set_info already requests the layout when the friend is new. The call below also covers
        // the case where set_info skipped a repeated friend.
        set_info(card, true);

        refresh_card_info(m_wuid);
    }

    public void refresh_card_info(long _wuid)
    {
        // Requests the lineup for a player; get_layout_del then fills the slots and skill icons.
        NetworkArgument check_arg = new NetworkArgument();

        check_arg.AddParam("uid", GameInfo.mUserID.ToString());
        check_arg.AddParam("twuid", _wuid.ToString());

        NetworkHandler.Instance.Request((UInt32)EventIDAndType.EIDT_Layout_Get, check_arg, get_layout_del, error_del);
    }

    private void get_layout_del(UInt32 msgId, object msg)
    {
        // Handles both the server reply and the direct call from set_info(FriendDetialModel).
        // Slots beyond the received count are hidden first.
        CardsList my_card = (CardsList)msg;

        for (int i = my_card.data.Count; i < m_card_list.Count; i++)
        {
            m_card_list[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < my_card.data.Count; i++)
        {

            // The lineup fills slots in server order; only the cards received are activated, and
            // the slots beyond them are hidden above.
            m_card_list[i].SetUnit(my_card.data[i], -1);
            m_card_list[i].gameObject.SetActive(true);
        }

        // Same mapping as the league path: type 2 gives sprite Temp_icon 02 and localizer entry
        // 11115.
        if (my_card.type > 0 && my_card.type < 4)
        {
            m_root.transform.FindChild("SkillType").gameObject.SetActive(true);
            m_root.transform.FindChild("SkillType/TalentIcon").GetComponent<UISprite>().spriteName = "Temp_icon 0" + my_card.type;
            m_root.transform.FindChild("SkillType/LabelTalentType").GetComponent<UILabel>().text = NLocalizer.get_single().get_info(11113 + my_card.type);
        }
        else
        {
            m_root.transform.FindChild("SkillType").gameObject.SetActive(false);
        }

        // Skill slots here follow the same rules as the league path, so slots past the reply's
        // count are left untouched.
        for (int i = 0; i < my_card.skill.Count; i++)
        {
            string path = "TeamRoot/Skill" + i;

            if (my_card.skill[i].i > 0)
            {
                m_root.transform.FindChild(path).gameObject.SetActive(true);

                m_root.transform.FindChild(path + "/Level").GetComponent<UILabel>().text = my_card.skill[i].lv.ToString();
                m_root.transform.FindChild(path + "/Icon").GetComponent<UISprite>().spriteName =
                    GameCore.NewStaticData.Instance.SkillDataList.GetElement(my_card.skill[i].i)[0].i[0].ToString();
            }
            else
            {
                m_root.transform.FindChild(path).gameObject.SetActive(false);
            }
        }
    }
    private void logo_load_del(Texture2D _tex)
    {
        // A null texture hides the head, rather than leaving the old logo showing.
        if (_tex == null)
        {
            m_head.enabled = false;
        }
        else
        {
            m_head.mainTexture = _tex;
            m_head.enabled = true;
        }
    }

    public void fight()
    {
        // Requests a friendly match against m_wuid. On success, fight_ok_del stores the replay and
        // opens the match page.
        NetworkArgument arg = new NetworkArgument();

        arg.AddParam("uid", GameInfo.mUserID.ToString());
        arg.AddParam("twuid", m_wuid.ToString());

        NetworkHandler.Instance.Request((uint)EventIDAndType.EIDT_Friend_Fight, arg, fight_ok_del, error_del);
    }

    private void fight_ok_del(uint msgId, object msg)
    {
        MsgReplayInfo replay_info = (MsgReplayInfo)msg;

        // Replay, replay type and field type are written to shared GameInfo before the page opens.
        // The page itself is given no argument.
        GameInfo.mReplayInfo = replay_info.replay;
        GameInfo.mReplayType = REPLAY_TYPE.FRIEND;
        GameInfo.mFieldType = FIELD_TYPE.TRAIN;

        UIHandler.Instance.ShowPage("MatchReadyPage", null, true);
    }

    private void error_del(uint msgId, object err)
    {
        // Shared failure callback for every request in this class. It expects err to be an
        // ErrMessage and shows its text in a confirm-only dialog.
        Debug.Log("xxxxxx");
        UIHandler.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, null, (err as ErrMessage).msg);
    }

    public void delete()
    {
        // Removes m_wuid as a friend. del_ok_del reloads the friend page data and returns that
        // page to its root view.
        NetworkArgument arg = new NetworkArgument();

        arg.AddParam("uid", GameInfo.mUserID.ToString());
        arg.AddParam("twuid", m_wuid.ToString());

        NetworkHandler.Instance.Request((uint)EventIDAndType.EIDT_Friend_Delete, arg, del_ok_del, error_del);
    }

    private void del_ok_del(uint msgId, object msg)
    {
        FriendPageController.get_single().refresh_data();
        FriendPageController.get_single().enter_root();
    }

    public void set_value(float _g)
    {
        // Slider callback: scales the 0–1 fraction by the balance and truncates. Example: 0.5 with
        // a balance of 7 gives 3.
        m_num = (int)(_g * m_max_ticket);
        m_num_label.text = m_num.ToString() + "/" + m_max_ticket.ToString();
    }

    public void show_gift(bool _show)
    {
        // Swaps between the gift panel and the team view; exactly one of them is active after the
        // call.
        if (_show)
        {
            m_gift_root.SetActive(true);
            m_team_root.SetActive(false);
        }
        else
        {
            m_gift_root.SetActive(false);
            m_team_root.SetActive(true);
        }
    }

    public void speak(string _msg)
    {
        // Shows a message and restarts its timer. A new message replaces the old one and gets the
        // full two seconds.
        m_msg_root.SetActive(true);
        m_msg_label.text = _msg;
        m_msg_tick = mc_msg_time;
    }

    public void update()
    {
        // Counts the timer down by frame time. Once it crosses zero, the timer returns to -1 and
        // the message hides.
        if (m_msg_tick > 0)
        {
            m_msg_tick -= Time.deltaTime;
            if (m_msg_tick <= 0)
            {
                m_msg_tick = -1;
                m_msg_root.SetActive(false);
            }
        }
    }

    public void analyse_b()
    {

        // Requests a strength comparison with m_wuid. compare_ok_del hides this box and opens
        // MatchAnalysePage.
        NetworkArgument arg = new NetworkArgument();

        arg.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
        arg.AddParam("twuid", m_wuid.ToString());

        NetworkHandler.Instance.Request((UInt32)EventIDAndType.EIDT_CapacityCompare_Friend, arg, compare_ok_del, error_del);

    }

    private void compare_ok_del(UInt32 msgId, object msg)
    {
        MsgFriendCompareInfo back_data = msg as MsgFriendCompareInfo;
        switch_active(false);

        // The callback runs once the control is ready and reads m_raw_card's name, so it depends
        // on set_info(MsgFriendInfo) having run earlier.
        UIHandler.Instance.ShowControl("MatchAnalysePage", delegate (GameObject control)
        {
            control.GetComponent<MatchAnalyse>().setinfo(back_data.data, m_raw_card.n);
        });
    }
}
