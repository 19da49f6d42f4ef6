/*
 * Shows the player's union page. On PageStart it requests the union info, and the callback fills
 * the labels, emblem, experience bar and member count, then reveals Root, which OnEnable and
 * OnDisable keep hidden until then. If no union comes back, it clears the cached union, shows a
 * notice and returns to the main page. A union leader also gets the logo and announcement editing
 * controls, plus a second request that flags pending applications. Editing toggles between the
 * announcement label and an input, and the second press sends the trimmed text. Card clicks open
 * subpages only while the carousel is centered.
 */
using UnityEngine;
using System;

public class UnionMainPageController : Page {
	/// <summary>
	/// Announcement length limit, which is also shown to the leader in LimitationLabel.
	/// </summary>
	private const int mc_info_size = 150;  

    public GameObject Root;

	public UnionFlag EmblemFlag;
	public UILabel UnionNameLabel;
	public UILabel UnionValueLabel;
	public UILabel UnionLevelLabel;
	public UILabel UnionAnnouncementLabel;
	public UIFilledSprite UnionExpSprite;
	public GameObject EditBtnGo;
	public GameObject InputGo;
	public UILabel InputLabel;
	public UISprite EditSprite;
	public UISprite MemberNewSprite;
	public UILabel MemberNumLabel;
	public UnionMainCardRotation MainCardRotation;
	public UILabel LimitationLabel;

    public GameObject changeLogoSprite;
    public GameObject changeLogoCollider;

	private bool mIsEdit = false;

	void Start () {
	
	}

    public override void PageStart()
    {
        NetworkFrame.NetworkArgument args = new NetworkFrame.NetworkArgument();
		args.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
        NetworkFrame.NetworkHandler.Instance.Request(169000u, args, get_my_union_del, UnionInfo.default_union_error_logic);
    }

    void OnEnable()
    {
        Root.SetActive(false);
		UIManager.UIHandler.Instance.SwitchBG("union_bg", isAnim);
    }

    void OnDisable()
    {
        Root.SetActive(false);
    }

    void get_my_union_del(uint msgId, System.Object ms)
    {
        NetworkFrame.MsgUnionMyInfo data = (NetworkFrame.MsgUnionMyInfo)ms;
        // No union for this user: reset the cached union and the julebu_gx bank value, then leave
        // the page.
        if (data.data == null)
        {
            UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, null, NLocalizer.get_single().get_info(3000206));
            UnionInfo.union_info = null;
            GameCore.GameInfo.Bank.julebu_gx = 0;
            UIManager.UIHandler.Instance.ShowMainPage();
            return;
        }

        if (data != null)
        {
            GameCore.GameInfo.SetBankInfo(data.ii);
        }

        UnionInfo.union_info = data.data;
        UnionNameLabel.text = UnionInfo.union_info.u.n;
        UnionAnnouncementLabel.text = UnionInfo.union_info.u.txt;
        UnionLevelLabel.text = string.Format(NLocalizer.get_single().get_info(9010109), UnionInfo.get_level());
        UnionValueLabel.text = UnionInfo.union_info.u.v.ToString();
        UnionExpSprite.fillAmount = UnionInfo.get_exp_offset();
        EmblemFlag.SetFlagID(UnionInfo.get_flag_id());
		// Current member count over the member cap for the union's level, looked up in the
		// UnionLevel table.
		MemberNumLabel.text = UnionInfo.union_info.u.mc + " / " + GameCore.NewStaticData.Instance.UnionLevel.data[UnionInfo.get_level()].member;
        // Leadership is checked against mPlayerID, while the requests send mUserID.
        if (GameCore.GameInfo.mPlayerID == UnionInfo.union_info.l)
        {
            changeLogoSprite.SetActive(true);
            changeLogoCollider.SetActive(true);
            LimitationLabel.text = string.Format(NLocalizer.get_single().get_info(9010155), mc_info_size);
            EditBtnGo.SetActive(true);
            refresh_app_list();
        }
        else
        {
            EditBtnGo.SetActive(false);
            changeLogoSprite.SetActive(false);
            changeLogoCollider.SetActive(false);
        }
        Root.SetActive(true);
        // The quit notice appears once, and clearing quit_alarm suppresses it on later loads while
        // the flag stays false.
        if (data.quit && UnionInfo.quit_alarm)
        {
            UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, null,
                3000364, false);
            UnionInfo.quit_alarm = false;
        }
    }

    public void refresh_app_list()
    {
        NetworkFrame.NetworkArgument args = new NetworkFrame.NetworkArgument();
        args.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
        args.AddParam("union_id", UnionInfo.union_info._id);
        NetworkFrame.NetworkHandler.Instance.Request(169006u, args, app_del, UnionInfo.default_union_error_logic);
    }

    public void app_del(uint msgId, System.Object ms)
    {
        NetworkFrame.MsgUnionMemeberList data = (NetworkFrame.MsgUnionMemeberList)ms;
        // Any entry in the returned list marks applications as pending and shows the new-member
        // marker; an empty list clears both.
        if (data.data.Count > 0)
        {
            UnionInfo.apply_ditry = true;
            MemberNewSprite.enabled = true;
        }
        else
        {
            UnionInfo.apply_ditry = false;
            MemberNewSprite.enabled = false;
        }

    }

	/// <summary>
	/// Called after mIsEdit flips, so entering edit mode shows the done sprite and leaving edit
	/// mode restores the edit button.
	/// </summary>
	void switch_edit_state()
	{
		if (mIsEdit)
		{
			EditSprite.spriteName = "club_wordfixdone";
		}
		else
		{
			EditSprite.spriteName = "club_wordfixbutton";
		}

		EditSprite.MakePixelPerfect();
	}

	void edit_del(uint msgId, System.Object ms)
	{
	}

	void send_edit()
	{
		// Unchanged text sends nothing; in every case the input then closes and the label shows
		// again.
		if (InputLabel.text != UnionAnnouncementLabel.text)
		{
			bool long_astr = false;
			// First cuts the text to mc_info_size characters, then drops one character at a time
			// until Utility.GetLength is within the limit. Either cut triggers a notice.
			if (InputLabel.text.Length > mc_info_size)
			{
				InputLabel.text = InputLabel.text.Substring(0, mc_info_size);
				long_astr = true;
			}

			while (Utility.GetLength(InputLabel.text) > mc_info_size)
			{
				InputLabel.text = InputLabel.text.Substring(0, InputLabel.text.Length - 1);
				long_astr = true;
			}
			
			if (long_astr)
			{
				UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, null, NLocalizer.get_single().get_info(3000321));
			}
			NetworkFrame.NetworkArgument args = new NetworkFrame.NetworkArgument();
			args.AddParam("uid", GameCore.GameInfo.mUserID.ToString());
			args.AddParam("txt", InputLabel.text);
			// edit_del ignores the reply, so the label is updated locally without waiting for the
			// server.
			NetworkFrame.NetworkHandler.Instance.Request(169017u, args, edit_del);
			UnionAnnouncementLabel.text = InputLabel.text;
		}

		InputGo.SetActive(false);
		UnionAnnouncementLabel.enabled = true;
	}

	void OnSubmit()
	{
		// Strips a trailing '|' before treating the submit as a second press of the edit button.
		if (InputLabel.text.Length > 0 && InputLabel.text[InputLabel.text.Length - 1] == '|')
		{
			InputLabel.text = InputLabel.text.Substring(0, InputLabel.text.Length - 1);
		}
		OnPressEditBtn();
	}

	void OnPressEditBtn()
	{
		// A press while editing sends the text. Otherwise it copies the announcement into the
		// input and swaps which of the two is shown.
		if (mIsEdit)
		{
			send_edit();
		}
		else
		{
			InputLabel.text = UnionAnnouncementLabel.text;
			InputGo.SetActive(true);
			UnionAnnouncementLabel.enabled = false;
		}

		mIsEdit = !mIsEdit;
		switch_edit_state();
	}

	void OnPressCardBtn(int key)
	{
		// Ignored unless the carousel rests on a card step; keys outside 0 to 4 do nothing.
		if (!MainCardRotation.IsClickValid()) {
			return;
		}

		if (key == 0) {
			UIManager.UIHandler.Instance.ShowPageWithUiHelper("UnionMainPage", "UnionBuildPage", false);
		} else if (key == 1) {
			UnionTourController.Instance.RequestPveInfo(PvePageType.Map);
		} else if (key == 2) {
			UIManager.CommonShopViewParams param = new UIManager.CommonShopViewParams(UIManager.UIType.UI_CONRTOL, "CommonShopDetailControl", NetworkFrame.CommonShopType.UNION);
			UIManager.UIHandler.Instance.ShowPageWithUiHelper("UnionMainPage", "CommonShopViewPage", false, param);
		} else if (key == 3) {
			UIManager.UIHandler.Instance.ShowPageWithUiHelper("UnionMainPage", "UnionTrainPage", false);
		} else if (key == 4) {
			UIManager.UIHandler.Instance.ShowPageWithUiHelper("UnionMainPage", "UnionPVPPage", false);
		}
	}

	void OnPressMemberBtn()
	{
		UIManager.UIHandler.Instance.ShowPageWithUiHelper("UnionMainPage", "UnionMemberPage", false);
	}

	void OnPressRankingBtn()
	{
		UIManager.UIHandler.Instance.ShowPageWithUiHelper("UnionMainPage", "UnionLeaderboardPage", false);
	}

	void OnPressDonationBtn()
	{
		UIManager.UIHandler.Instance.ShowPageWithUiHelper("UnionMainPage", "UnionDailyTaskPage", false);
	}

    void ChangeClubLogo()
    {
        // Opens the logo page, then caches page parameters naming UnionMainPage in the UIHelper.
        UIManager.UIHandler.Instance.ShowPage("ChangeUnionLogoPage", false);
        Single<UIManager.UIHelper>.Instance.SaveCachePageParams(new UIManager.BaseUiParams(UIManager.UIType.UI_PAGE, "UnionMainPage"), null);
    }
}
