/*
 * Shows a single union PVE stage. SyncDataToUI copies the model's texts into labels and hides each
 * optional block whose text is empty. It also rebuilds the stage reward row by cloning a template
 * item as needed, and fills a second reward table through a container. The main button either
 * starts a fight or selects the stage, depending on IsSelectStageState. Back reloads the PVE map,
 * and rank asks UnionPveRankController for the ranking.
 */
using UnityEngine;
using System.Collections.Generic;
using ResourceLoad;

public class UnionPveStageView : GUIView<UnionPveStagePageModel>
{
    public UILabel TitleLabel;
    public UILabel UnionPvePoint;
	public UILabel UnionPveMyPoint;
    public UILabel ExpLabel;
    public UILabel DistrLabel;
    public UILabel UnionExpLabel;
    public UILabel ChallengeTimes;
    public UILabel ButtonLabel;
	public UILabel BackBtnLabel;

    public GameObject ButtonObject;
    public GameObject ChallengeObject;
    public GameObject ExpObject;
    public GameObject DistrObject;
    public GameObject UnionExpObject;
    public GameObject StageRewardObject;

    public UITable RewardTable;
    public AllRewardItemView TemplateView;
    private AllRewardItemViewContainer _viewContainer = new AllRewardItemViewContainer();

    public ItemGroupInfoItem Item;
    /// <summary>
    /// This pool of cloned reward items only grows; surplus entries are hidden rather than
    /// destroyed.
    /// </summary>
    List<ItemGroupInfoItem> _viewList = new List<ItemGroupInfoItem>();

    private void Awake()
    {
        _viewContainer.Init(TemplateView);
        
    }

    private void OnEnable()
    {
        // The top title control is shown on every enable, alongside the back callback that
        // OnDisable clears.
        UIManager.UIHandler.Instance.ShowControl("TopTitleControl");
        Single<UIManager.UIHelper>.Instance.BackCallback = GoBack;
    }

    private void OnDisable()
    {
        Single<UIManager.UIHelper>.Instance.BackCallback = null;
    }

    void OnFight()
    {
        // In select state the button selects this stage, after a confirm dialog; otherwise it
        // starts a fight.
        if(!_data.IsSelectStageState)
        {
            UnionTourController.Instance.Fight();
        }
        else
        {
            UnionTourController.Instance.SelectStage(_data.StageId);
        }
        
    }

    void GoBack()
    {
        UnionTourController.Instance.RequestPveInfo(PvePageType.Map);
    }

    void OnHelp()
    {
        UIManager.UIHandler.Instance.ShowGuideControl(NLocalizer.Instance.get_info(3000306), NLocalizer.Instance.get_info(3000258));
    }

    void Rank()
    {
        UnionPveRankController.Instance.RequestRankInfo();

    }

    public override void SyncDataToUI()
    {
        TitleLabel.text = _data.Title;
        BackBtnLabel.text = _data.BackBtnLabel;
        UnionPvePoint.text = _data.UnionPoint;
		UnionPveMyPoint.text = _data.MyPoint;
        ExpLabel.text = _data.StageExp;
        ExpObject.SetActive(!string.IsNullOrEmpty(_data.StageExp));
        DistrLabel.text = _data.DistriPoint;
        DistrObject.SetActive(!string.IsNullOrEmpty(_data.DistriPoint));
        UnionExpLabel.text = _data.UnionExp;
        UnionExpObject.SetActive(!string.IsNullOrEmpty(_data.UnionExp));
        ChallengeTimes.text = _data.ChallengeTimes;
        ChallengeObject.SetActive(!string.IsNullOrEmpty(_data.ChallengeTimes));
        ButtonLabel.text = _data.ButtonLabel;
        ButtonObject.SetActive(_data.ShowButton);

        SyncStageRewards(_data.StageId);
        // SyncStageRewards has already updated the pooled items; the whole block is hidden when
        // the model lists no stage rewards.
        StageRewardObject.SetActive(_data.StageRewards.Count>0);
        _viewContainer.DataList = _data.EventRewardItemList;
        // Repositioning after DataList changes lets the table lay out the new entries.
        RewardTable.Reposition();
    }

    void SyncStageRewards(int stageId)
    {
        // Example: with 3 pooled items and 5 rewards, two clones are made and all five are shown;
        // if the next sync has 2 rewards, items 2–4 are hidden.
        for (int i = 0; i < _data.StageRewards.Count; i++)
        {
            if (i >= _viewList.Count)
            {
                // Each clone copies the template's parent, local position and scale; the grid
                // below then arranges them.
                var obj = Instantiate(Item.gameObject) as GameObject;
                var copyItem = obj.GetComponent<ItemGroupInfoItem>();
                copyItem.transform.parent = Item.transform.parent;
                copyItem.transform.localPosition = Item.transform.localPosition;
                copyItem.transform.localScale = Item.transform.localScale;
                _viewList.Add(copyItem);
            }
            _viewList[i].gameObject.SetActive(true);
            _viewList[i].Show(_data.StageRewards[i], true, true, false);
        }

        for (int i = _data.StageRewards.Count; i < _viewList.Count; i++)
        {
            _viewList[i].gameObject.SetActive(false);
        }

        if (_viewList.Count > 0)
        {
            // Every clone shares the template's parent, so the first item's parent gives the grid.
            UIGrid grid = _viewList[0].transform.parent.gameObject.GetComponent<UIGrid>();
            if (grid != null)
            {
                grid.Reposition();
            }
        }
    }
}
