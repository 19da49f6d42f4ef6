/*
 * A list row for a union the player can apply to join. SetInfo fills the labels from a MsgUnion,
 * reads the applied flag from the shared join page controller, and then calls UpdateBtns to choose
 * which button to show. Pressing apply or cancel sends a network request. On success, the callback
 * sets mState, updates the page controller's applied record and refreshes the buttons. SetInfo
 * must run before any press, because every handler reads mInfo.
 */
using UnityEngine;
using GameCore;
using UIManager;
using ResourceLoad;
using NetworkFrame;

public class UnionJoinItemController : MonoBehaviour
{
	public UnionFlag Flag;
	public UILabel LevelLabel;
	public UILabel UnionNameLabel;
	public UILabel UnionLeaderLabel;
	public UILabel UnionValueLabel;
	public UILabel UnionMemberNumLabel;

	public GameObject ApplyBtnGo;
	public GameObject CancelBtnGo;
	public UIButtonKeyMessage ApplyKeyMsg;
	public UIButtonKeyMessage CancelKeyMsg;

	public GameObject BlueGo;
	public GameObject GreenGo;

	private MsgUnion mInfo;
	private int mIndex = 0;
	/// <summary>
	/// Set only in SetInfo and in the two success callbacks, and read only by UpdateBtns.
	/// </summary>
	private UnionApplyState mState = UnionApplyState.NoApply;
	
	public void SetInfo(MsgUnion _info, int _index)
	{
		mInfo = _info;
		mIndex = _index;
		// The state is read back from the page controller, so a row that is refilled later still
		// shows an application recorded there by add_applyed.
		mState = UnionJoinPageController.get_single().is_applyed(mInfo._id) ? UnionApplyState.Applied : UnionApplyState.NoApply;

		// Both button messages carry the row index, but the handlers act on mInfo, not on the key.
		ApplyKeyMsg.key = _index;
		CancelKeyMsg.key = _index;
		Flag.SetFlagID(mInfo.u.i);
		LevelLabel.text = string.Format(NLocalizer.get_single().get_info(35), mInfo.u.lv);
		UnionNameLabel.text = mInfo.u.n;
		UnionLeaderLabel.text = string.Format(NLocalizer.get_single().get_info(9010128), mInfo.ln);
		UnionValueLabel.text = string.Format(NLocalizer.get_single().get_info(9010118), mInfo.u.v);
		int num = mInfo.u.mc;
		// The capacity comes from the static union level table, indexed by the union's level.
		int numMax = GameCore.NewStaticData.Instance.UnionLevel.data[mInfo.u.lv].member;
		// A union at or above capacity uses a different format string; for example, 20 of 20 takes
		// the second branch.
		if(num < numMax)
			UnionMemberNumLabel.text = string.Format(NLocalizer.get_single().get_info(9010119), num, numMax);
		else
			UnionMemberNumLabel.text = string.Format(NLocalizer.get_single().get_info(9010120), num, numMax);

		UpdateBtns();
	}

	private void UpdateBtns()
	{
		// Apply shows only when not yet applied and the union has room, so a full union the player
		// has not applied to shows neither button.
		ApplyBtnGo.SetActive((mState == UnionApplyState.NoApply && mInfo.u.mc < GameCore.NewStaticData.Instance.UnionLevel.data[mInfo.u.lv].member));
		CancelBtnGo.SetActive(mState == UnionApplyState.Applied);
	}

	public void OnPressApplyBtn(int key)
	{
		// Capacity is checked again at press time from the stored info.
		if (mInfo.u.mc < GameCore.NewStaticData.Instance.UnionLevel.data[mInfo.u.lv].member)
		{
			// When num_max is true, a confirm-only dialog shows and no request is sent.
			if (UnionJoinPageController.get_single().num_max())
			{
				UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, null, NLocalizer.get_single().get_info(3000204));
				return;
			}

			NetworkArgument args = new NetworkArgument();
			args.AddParam("uid", GameInfo.mUserID.ToString());
			args.AddParam("union_id", mInfo._id);
			NetworkHandler.Instance.Request(169003u, args, apply_del, UnionInfo.default_union_error_logic);
		}
		else
		{
			UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, null, NLocalizer.get_single().get_info(9010121));
		}
	}

	public void OnPressCancelBtn(int key)
	{
		NetworkArgument args = new NetworkArgument();
		args.AddParam("uid", GameInfo.mUserID.ToString());
		args.AddParam("union_id", mInfo._id);
		NetworkHandler.Instance.Request(169004u, args, cancel_del, UnionInfo.default_union_error_logic);
	}

	public void apply_del(uint msgId, object ms)
	{
		// Runs only when the server reports success. On failure the default error logic handles it
		// and the state stays unchanged.
		mState = UnionApplyState.Applied;
		UnionJoinPageController.get_single().add_applyed(mInfo);
		UpdateBtns();
	}

	public void cancel_del(uint msgId, object ms)
	{
		mState = UnionApplyState.NoApply;
		UnionJoinPageController.get_single().remove_applyed(mInfo._id);
		UpdateBtns();
	}
}
