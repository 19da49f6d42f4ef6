/*
 * Renders the monthly attendance panel from DailyAttendController. Awake builds a
 * DailyRewardContainer pool from TemplateView, registers it with ProcessManager and fills it
 * through UpdateData, which the controller calls again after a claim. DailyRewardContainer writes
 * each reward's Days into its button key, so OnTap receives that day and forwards it to
 * ClaimMonthlySigning. DailyRewardView turns each model's flags into the badge, highlight, border
 * and tint.
 */
using UnityEngine;
using System.Collections.Generic;
using UIManager;
using GameCore;

public class DailyAttendViewer : MonoBehaviour
{
	DailyRewardContainer _guiViewContainer;

	public DailyRewardView TemplateView;

	public UILabel Title;
	public UILabel AttendTimes;
	public UILabel Description;
	public UIPanel ClipPanal;

	/// <summary>
	/// Captured in Awake before any Reposition call; offsets are applied from it, so repeated calls
	/// do not accumulate.
	/// </summary>
	Vector3 _panalOriginalPosition = Vector3.zero;

	void Awake()
	{
		_guiViewContainer = new DailyRewardContainer();
		_guiViewContainer.Init(TemplateView);
		_guiViewContainer.FirstItemPos = new Vector3(0, 100);
		// Added here and removed in OnDestroy; in between, ProcessManager drives the pool.
		Single<GameCore.ProcessManager>.Instance.Add(_guiViewContainer);

		_panalOriginalPosition = ClipPanal.transform.localPosition;
		UpdateData();
	}

	void OnEnable()
	{
	}

	public void UpdateData()
	{
		// Reading DailyRewards also rewrites every model's flags from the controller's current
		// state.
		_guiViewContainer.DataList = DailyAttendController.Instance.DailyRewards;

		Title.text = string.Format(NLocalizer.get_single().get_info(3000004), DailyAttendController.Instance.MonthlySigningState.m);
		// Wraps a in NGUI colour tags before formatting it into the localized text.
		AttendTimes.text = string.Format(NLocalizer.get_single().get_info(3000005), "[FFFF00] ", DailyAttendController.Instance.MonthlySigningState.a + " [FFFFFF]");
		Description.text = NLocalizer.get_single().get_info(3000008);
	}

	public void Reposition(int yAxis)
	{
		// Springs the clip panel toward the offset target with strength 22.
		SpringPanel.Begin(ClipPanal.gameObject, _panalOriginalPosition + Vector3.up * yAxis, 22f);
	}

	/// <summary>
	/// Hides the panel and, if the controller's SendEventOnClose is set, reports completion to
	/// LoginHelper.
	/// </summary>
	void OnExit()//Close
	{
		UIHandler.Instance.HideControl("DailyAttendControl");

		if (DailyAttendController.Instance.SendEventOnClose)
		{
			Single<LoginHelper>.Instance.MonthlySigningFinish();
		}
	}

	/// <summary>
	/// Refreshes the main page's activity info whenever the panel is disabled, if a
	/// MainPageController exists.
	/// </summary>
	void OnDisable()
	{
		MainPageController mPage = FindObjectOfType<MainPageController>();
		if (mPage != null)
		{ mPage.refresh_active_info(); }
	}

	/// <summary>
	/// key is the reward's Days, assigned by DailyRewardContainer.
	/// </summary>
	void OnTap(int key)
	{
		DailyAttendController.Instance.ClaimMonthlySigning(key);
	}

	void OnDestroy()
	{
		Single<GameCore.ProcessManager>.Instance.Remove(_guiViewContainer);
	}
}

public class DailyRewardContainer : GUIViewPool<DailyRewardModel>
{
	/// <summary>
	/// Runs the base sync first, then copies each view's Days into its UIButtonKeyMessage key;
	/// views without the component or data are skipped.
	/// </summary>
	public override void SyncDataToUI()
	{
		base.SyncDataToUI();

		foreach (var item in _viewList)
		{
			UIButtonKeyMessage comp = item.gameObject.GetComponent<UIButtonKeyMessage>();
			if (comp != null && item.Data != null)
			{ comp.key = item.Data.Days; }
		}
	}
}

public class DailyRewardView : GUIView<DailyRewardModel>
{
	public UISprite LightEffect;
	public UISprite Boarder;

	public UISprite SpriteVIP;
	public UISprite SpriteGet;

	public UILabel LabelVIP;
	public UILabel LabelGet;

	public UISprite SpriteIcon;
	public UILabel LabelCount;
    public UISprite fragment;

	public UISprite qualityGB;

	public override void SyncDataToUI()
	{
        // An empty quality string disables the quality frame.
        string quality = GameCore.GameInfo.GetNewEquipQuality(_data.q);
        qualityGB.spriteName = quality;
        qualityGB.enabled = quality == string.Empty ? false : true;

        // For type 1, the icon is taken from the player record named by the crumb's pid and loaded
        // by that record's _id. Otherwise it is loaded by ItemID and applied only when an atlas is
        // returned.
        if (GameCore.GameInfo.GetFlagmentType((int)_data.ItemID) == 1)
        {
            if (fragment != null)
            {
                fragment.enabled = true;
            }

            NetworkFrame.CommonCardData pd = NewStaticData.Instance.PlayerDataList.GetElement(NewStaticData.Instance.MeltaniaCardCrumbList.GetElement(_data.ItemID).pid);

            ResourceLoad.SpriteHandler.Instance.LoadIcon(pd._id.ToString(),
                    (atlas, sprite) =>
                    {
                        SpriteIcon.enabled = true;
                        SpriteIcon.atlas = atlas;
                        SpriteIcon.spriteName = sprite.name;
                        SpriteIcon.MakePixelPerfect();
                        SpriteIcon.transform.localPosition = Vector3.back * 0.5f;
                    });
        }
        else
        {
            ResourceLoad.SpriteHandler.Instance.LoadIcon(_data.ItemID,
                (atlas, sprite) =>
                {
                    if (atlas != null)
                    {
						SpriteIcon.enabled = true;
						SpriteIcon.atlas = atlas;
						SpriteIcon.spriteName = sprite.name;
						SpriteIcon.MakePixelPerfect();
						SpriteIcon.transform.localPosition = Vector3.back * 0.5f;
                    }
                });
        }

		LabelCount.text = string.Format("X{0}", _data.Count);

		LabelVIP.text = string.Format(NLocalizer.get_single().get_info(3000006), _data.VIPLv);

		// SetLightEffectVisible and SetBoarderStyle both set Boarder.enabled to the opposite of
		// IsLighten; SetBoarderStyle also chooses the sprite.
		SetGetItemVisibile(_data.IsGet);
		SetVipVisible(_data.IsShowVIP);
		SetLightEffectVisible(_data.IsLighten);
		SetBoarderStyle(_data.IsDarken);
		SetIconStyle(_data.IsDarken);
		SetCountStyle(_data.IsDarken);
	}

	void SetGetItemVisibile(bool isVisible)
	{
		LabelGet.text = NLocalizer.get_single().get_info(3000007);
		LabelGet.enabled = isVisible;
		SpriteGet.enabled = isVisible;
	}

	void SetVipVisible(bool isVisible)
	{
		LabelVIP.enabled = isVisible;
		SpriteVIP.enabled = isVisible;
	}

	void SetLightEffectVisible(bool isVisible)
	{
		LightEffect.gameObject.SetActive(isVisible);
		Boarder.enabled = !isVisible;
	}

	void SetBoarderStyle(bool isDarken)
	{
		Boarder.spriteName = isDarken ? "button-2" : "button-1";
		Boarder.enabled = !_data.IsLighten;
	}

	void SetIconStyle(bool isDarken)
	{
		// Darkened icons are multiplied to about 28.5% grey; others keep their original colours.
		SpriteIcon.color = isDarken ? new Color(0.285f, 0.285f, 0.285f) : Color.white;
	}

	void SetCountStyle(bool isDarken)
	{
		// Darkened counts use 51/255 grey (about 0.2); others use a fixed light tone.
		LabelCount.color = isDarken ? new Color(51 / 255f, 51 / 255f, 51 / 255f) : new Color(0.886f, 0.843f, 0.781f);
	}
}
