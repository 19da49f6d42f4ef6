/*
 * A row of the union member page, with two modes. MEMBER shows a member's stats, a leader marker,
 * the time since last login, and one action button. Its label and visibility depend on whether the
 * row is the player, whether the player leads, and the pending-leave state kept by
 * UnionMemberPageController. APPOVAL shows an applicant, with accept and reject shown only to the
 * leader. Button presses send requests whose callbacks ask the page controller to reload its
 * member or application list. The disband path clears the cached union and returns to MainPage.
 * SetInfo must run first, and it expects UnionInfo.union_info to be set.
 */
using System;
using UnityEngine;
using GameCore;
using UIManager;
using ResourceLoad;
using NetworkFrame;

public class UnionMemberItemController : MonoBehaviour
{
	public UITexture TeamLogo;
	public GameObject TabGo;
	public UILabel LvLabel;
	public UILabel NameLabel;
	public UISprite LeaderSprite;
	public UILabel IdentityLabel;
	public UILabel UnionPtsLabel;
	public UILabel TeamValueLabel;
	public GameObject BtnGo;
	public UILabel BtnLabel;
	public GameObject UnionPtsGo;

	public GameObject BlueGo;
	public GameObject GreenGo;

	// 上次登录时间
	public UILabel LastLogTime;
	public UISprite LastLogSprite;

	public GameObject TabGo_2;
	public UILabel LvLabel_2;
	public UILabel NameLabel_2;
	public UILabel TeamValueLabel_2;
	public GameObject BtnAcceptGo_2;
	public GameObject BtnRejectGo_2;

	public GameObject BlueGo_2;
	public GameObject GreenGo_2;

	private UnionMemberItemMode mMode = UnionMemberItemMode.MEMBER;
	private int mIndex = 0;
	/// <summary>
	/// Set by SetInfo and read by every press handler.
	/// </summary>
	private MsgUnionMemeber mInfo;

	public void SetInfo(UnionMemberItemMode _mode, MsgUnionMemeber _info, int _index)
	{
		mMode = _mode;
		mInfo = _info;
		mIndex = _index;

		// The logo loads through a callback keyed by the member's i, and a null texture hides the
		// logo.
		TextureHandler.Instance.LoadLogo(mInfo.i.ToString(), logo_load_del);

		// Exactly one tab is active, matching the mode.
		TabGo.SetActive(mMode == UnionMemberItemMode.MEMBER);
		TabGo_2.SetActive(mMode == UnionMemberItemMode.APPOVAL);

		if (mMode == UnionMemberItemMode.MEMBER)
		{
			LvLabel.text = string.Format(NLocalizer.get_single().get_info(35), mInfo.lv);
			NameLabel.text = mInfo.n;
			TeamValueLabel.text = string.Format(NLocalizer.get_single().get_info(9010131), mInfo.v);
			UnionPtsLabel.text = string.Format(NLocalizer.get_single().get_info(9010130), mInfo.cb);

			// The leader is found by comparing the member id with the union's l.
			if(mInfo._id == UnionInfo.union_info.l)
			{
				LeaderSprite.enabled = true;
				IdentityLabel.text = NLocalizer.get_single().get_info(9010135);
			}
			else
			{
				LeaderSprite.enabled = false;
				IdentityLabel.text = NLocalizer.get_single().get_info(9010134);
			}
				
			// The player's own row is green and hides the last-login text. Its button label may be
			// replaced below.
			if(mInfo._id == GameInfo.mPlayerID)
			{
				BlueGo.SetActive(false);
				GreenGo.SetActive(true);

				LastLogTime.enabled = false;
				LastLogSprite.enabled = false;
				BtnLabel.text = NLocalizer.get_single().get_info(9010136);

				// When the player's own leave is pending, the button hides if is_fire is true.
				// Otherwise it is relabelled, and a press sends request 169015 in OnPressViewBtn.
				if(UnionMemberPageController.get_single().already_in_leave(mInfo._id))
				{
					if(UnionMemberPageController.get_single().is_fire(mInfo._id))
					{
						BtnGo.SetActive(false);
					}
					else
					{
						BtnLabel.text = NLocalizer.get_single().get_info(682);
						BtnGo.SetActive(true);
					}
				}
				else if(GameInfo.mPlayerID == UnionInfo.union_info.l)
				{
					if(UnionMemberPageController.get_single().get_memeber_num() > 1)
						BtnGo.SetActive(false);
					else
						BtnGo.SetActive(true);
				}
				else
					BtnGo.SetActive(true);
			}
			else
			{
				BlueGo.SetActive(true);
				GreenGo.SetActive(false);
				BtnLabel.text = NLocalizer.get_single().get_info(9010129);

				if(UnionMemberPageController.get_single().already_in_leave(mInfo._id))
				{
					// For another member with a pending leave, the button shows only when is_fire
					// is true and the player is the leader.
					if(UnionMemberPageController.get_single().is_fire(mInfo._id) && GameInfo.mPlayerID == UnionInfo.union_info.l)
					{
						BtnLabel.text = NLocalizer.get_single().get_info(3000366);
						BtnGo.SetActive(true);
					}
					else
						BtnGo.SetActive(false);
				}
				else
					BtnGo.SetActive(true);

                // Elapsed time since the member's t, converted from server seconds and compared
                // with the current server time.
                TimeSpan _time = MonoTimer.CurServerTime - MonoTimer.ServerTimeToClientTimeBySecond(_info.t);

				// 1 to 99 days shows the day count, and more than 99 days shows a fixed text.
				// Anything under a day uses the hour format, and under an hour it shows 1. For
				// example, 5 hours shows 5 and 30 minutes shows 1.
				if(_time.Days > 0 && _time.Days <= 99)
				{
					LastLogTime.text = String.Format(NLocalizer.get_single().get_element(268).get_info(), _time.Days);
				}
				else if(_time.Days > 99)
				{
					LastLogTime.text = String.Format(NLocalizer.get_single().get_element(9030047).get_info());
				}
				else if(_time.Hours > 0)
				{
					LastLogTime.text = String.Format(NLocalizer.get_single().get_element(9030048).get_info(), _time.Hours);
				}
				else
				{
					LastLogTime.text = String.Format(NLocalizer.get_single().get_element(9030048).get_info(), 1);
				}

				LastLogTime.enabled = true;
				LastLogSprite.enabled = true;
			}

			// The points area is hidden for any member with a pending leave.
			if(UnionMemberPageController.get_single().already_in_leave(mInfo._id))
			{
				UnionPtsGo.SetActive(false);
			}
			else
			{
				UnionPtsGo.SetActive(true);
			}
		}
		else if (mMode == UnionMemberItemMode.APPOVAL)
		{
			LvLabel_2.text = string.Format(NLocalizer.get_single().get_info(35), mInfo.lv);
			NameLabel_2.text = mInfo.n;
			TeamValueLabel_2.text = string.Format(NLocalizer.get_single().get_info(9010131), mInfo.v);
			// Only the leader sees the accept and reject buttons.
			bool isShow = GameInfo.mPlayerID == UnionInfo.union_info.l;
			BtnAcceptGo_2.SetActive(isShow);
			BtnRejectGo_2.SetActive(isShow);
		}
	}

	private void logo_load_del(Texture2D _tex)
	{
		if(_tex == null)
		{
			TeamLogo.enabled = false;
		}
		else
		{
			TeamLogo.mainTexture = _tex;
			TeamLogo.enabled = true;
		}
	}

	/// <summary>
	/// On the player's own row: a pending leave sends 169015; otherwise a confirm dialog opens,
	/// with a different text for the leader, and goes to quit_check. On another row, a pending
	/// leave seen by the leader sends 169012. Otherwise the member is stored in
	/// UnionInfo.member_unit and its detail view opens.
	/// </summary>
	void OnPressViewBtn(int key)
	{
		if(mInfo._id == GameInfo.mPlayerID)
		{
			if(UnionMemberPageController.get_single().already_in_leave(GameInfo.mPlayerID))
			{
				NetworkArgument args = new NetworkArgument();
				args.AddParam("uid", GameInfo.mUserID.ToString());
				args.AddParam("union_member_id", mInfo._id.ToString());
				NetworkHandler.Instance.Request(169015u, args, cancel_del, cancel_error_del);
			}
			else if(GameInfo.mPlayerID == UnionInfo.union_info.l)
			{
				UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmCancel, null, NLocalizer.get_single().get_info(3000337), quit_check);
			}
			else
			{
				UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmCancel, null, NLocalizer.get_single().get_info(3000211), quit_check);
			}
		}
		else
		{
			if(UnionMemberPageController.get_single().already_in_leave(mInfo._id) && GameInfo.mPlayerID == UnionInfo.union_info.l)
			{
				NetworkArgument args = new NetworkArgument();
				args.AddParam("uid", GameInfo.mUserID.ToString());
				args.AddParam("union_member_id", mInfo._id.ToString());
				NetworkHandler.Instance.Request(169012u, args, cancel_del, cancel_error_del);
			}
			else
			{
				UnionInfo.member_unit = mInfo;
				UnionMemberPageController.get_single().show_mem_detail(mInfo);
			}
		}
	}

	/// <summary>
	/// Both leave-related requests share this callback, and it reloads the member list.
	/// </summary>
	public void cancel_del(uint msgId, object ms)
	{
		UnionMemberPageController.get_single().refresh_member_list(false);
	}

	private void cancel_error_del(uint msgId, object ms)
	{
		// The dialog and the reload happen only when union_error_logic returns true for the
		// message.
		ErrMessage msg = (ErrMessage)ms;
		if(UnionInfo.union_error_logic(msg))
		{
			UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, null, msg.msg);
			UnionMemberPageController.get_single().refresh_member_list(false);
		}
	}

	private void quit_check(string _msg)
	{
		// Only the "confirm" result acts. Any other dialog result sends nothing.
		if(_msg == "confirm")
		{
			// The leader's request goes to jiesan_del, and anyone else's goes to quit_del.
			if(GameInfo.mPlayerID == UnionInfo.union_info.l)
			{
				NetworkArgument args = new NetworkArgument();
				args.AddParam("uid", GameInfo.mUserID.ToString());
				NetworkHandler.Instance.Request(169014u, args, jiesan_del, UnionInfo.default_union_error_logic);
			}
			else
			{
				NetworkArgument args = new NetworkArgument();
				args.AddParam("uid", GameInfo.mUserID.ToString());
				NetworkHandler.Instance.Request(169014u, args, quit_del, UnionInfo.default_union_error_logic);
			}
		}
	}

	public void jiesan_del(uint msgId, object ms)
	{
		// Clears the cached union and julebu_gx before asking for the effects. Both the success
		// and error callbacks of that request show MainPage.
		UnionInfo.union_info = null;
		GameInfo.Bank.julebu_gx = 0;
		NetworkArgument args = new NetworkArgument();
		args.AddParam("uid", GameInfo.mUserID.ToString());
		NetworkHandler.Instance.Request(169037u, args, update_effect_del, update_effect_error_del);
	}

	public void quit_del(uint msgId, object ms)
	{
		UnionMemberPageController.get_single().refresh_member_list(false);
	}

	private void update_effect_del(uint msgId, object ms)
	{
		MsgUpdateEffectResult _info = ms as MsgUpdateEffectResult;
		GameInfo.Bank.e = _info.e;
		UIHandler.Instance.ShowPage("MainPage");
	}

	private void update_effect_error_del(uint msgId, object ms)
	{
		UIHandler.Instance.ShowPage("MainPage");
	}

	void OnPressAcceptBtn(int key)
	{
		NetworkArgument args = new NetworkArgument();
		args.AddParam("uid", GameInfo.mUserID.ToString());
		args.AddParam("union_member_id", mInfo._id.ToString());
		// Accept sends status "3" and reject sends "4" to the same request id, and both share the
		// callbacks below.
		args.AddParam("status", "3");
		NetworkHandler.Instance.Request(169009u, args, check_del, check_error_del);
	}

	void OnPressRejectBtn(int key)
	{
		NetworkArgument args = new NetworkArgument();
		args.AddParam("uid", GameInfo.mUserID.ToString());
		args.AddParam("union_member_id", mInfo._id.ToString());
		args.AddParam("status", "4");
		NetworkHandler.Instance.Request(169009u, args, check_del, check_error_del);
	}

	public void check_del(uint msgId, object ms)
	{
		MsgUnionSimpleInfo result = (MsgUnionSimpleInfo)ms;
		// A result data of 2 adds a dialog, and the application list reloads after every success.
		if(result.data == 2)
			UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, null, NLocalizer.get_single().get_info(3000315));
		UnionMemberPageController.get_single().refresh_app_list(false);
	}

	private void check_error_del(uint msgId, object ms)
	{
		ErrMessage msg = (ErrMessage)ms;
		if(UnionInfo.union_error_logic(msg))
		{
			UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, null, msg.msg);
			UnionMemberPageController.get_single().refresh_app_list(false);
		}
	}
}
