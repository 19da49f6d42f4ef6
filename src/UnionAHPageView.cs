/*
 * Shows the AH page. SyncDataToUI copies the model's labels into the UI and passes its item list
 * to a container built from TemplateItem. While the page is enabled, the back action asks
 * UnionTourController to reload the PVE map.
 */
using UnityEngine;
public class UnionAHPageView : GUIView<UnionAHPageModel>
{
    public UnionAHItemView TemplateItem;
	public UILabel DistrLabel;
	public UILabel BetLabel;
	public UILabel BackBtnLabel;
    public UILabel TitleLabel;
    GUIViewContainer<UnionAHItemModel> _guiViewContainer = new GUIViewContainer<UnionAHItemModel>();

    private void Awake()
    {
        _guiViewContainer.Init(TemplateItem);
    }

    private void OnEnable()
    {
        Single<UIManager.UIHelper>.Instance.BackCallback = GoBack;
    }

    private void OnDisable()
    {
        Single<UIManager.UIHelper>.Instance.BackCallback = null;
    }

    public override void SyncDataToUI()
    {
        BetLabel.text = _data.BetLabel;
		BackBtnLabel.text = _data.BackBtnLabel;
        TitleLabel.text = _data.TitleLabel;
		_guiViewContainer.DataList = _data.AHItemList;
		// Unlike the other labels, this value is not taken from the model; it is read from the
		// bank's Julebu_Gx entry in GameInfo.
		DistrLabel.text = GameCore.GameInfo.GetBankInfo(GameCore.BankAttType.Julebu_Gx).ToString();
    }

    void GoBack()
    {
        UnionTourController.Instance.RequestPveInfo(PvePageType.Map);
    }


    void OnHelp()
    {
        UIManager.UIHandler.Instance.ShowDialog(UIManager.DialogStyle.DS_ConfirmOnly, NLocalizer.Instance.get_info(3000310),NLocalizer.Instance.get_info(3000281));
    }
}
