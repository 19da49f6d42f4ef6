/*
 * Shows the grand-prize panel. Awake registers the template row with the container. SyncDataToUI
 * sets the title, hands the row models to the container and repositions the table when one is
 * assigned.
 */
using GameCore;
using NetworkFrame;
using UnityEngine;
using UIManager;


public class AllRewardViwer : GUIView<AllRewardControlModel>
{
    public UILabel TitleLabel;

    public AllRewardItemView TemplateView;

    public UITable Table;

    private AllRewardItemViewContainer _viewContainer = new AllRewardItemViewContainer();

    void Awake()
    {
        _viewContainer.Init(TemplateView);
    }


    public override void SyncDataToUI()
    {
        TitleLabel.text = _data.Title;
        _viewContainer.DataList = _data.AllRewardItemList;
        if (Table != null)
        {
            Table.Reposition();
        }
    }

    private void OnExit()
    {
        UIHandler.Instance.HideControl("AllRewardViwer");
    }

}
