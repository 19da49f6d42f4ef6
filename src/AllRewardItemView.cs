/*
 * Renders one grand-prize row. SyncDataToUI sets the heading and reuses or clones reward cells
 * from the Item template, so each reward has one active cell. It hides any surplus cells and
 * routes each cell's click to OnDetail with that cell's index. Start must register the template as
 * the first cell before the first sync.
 */
using GameCore;
using System;
using System.Collections.Generic;
using UIManager;
using UnityEngine;

public class AllRewardItemView : GUIView<AllRewardItemModel>
{
    public UILabel TitleLabel;

    public ItemGroupInfoItem Item;
    private List<ItemGroupInfoItem> _viewList = new List<ItemGroupInfoItem>();
    public UISprite BackgroundSprite;


    private void Start()
    {
        _viewList.Add(Item);
    }

    public override void SyncDataToUI()
    {
        TitleLabel.text = _data.HeadTitle;

        for (int i = 0; i < _data.Rewards.Count; i++)
        {
            if (i >= _viewList.Count)
            {
                // Clones are placed at the template's local position and scale; no spacing is
                // applied here.
                ItemGroupInfoItem newItem = (Instantiate(Item.gameObject) as GameObject).GetComponent<ItemGroupInfoItem>();
                newItem.transform.parent = Item.transform.parent;
                newItem.transform.localPosition = Item.transform.localPosition;
                newItem.transform.localScale = Item.transform.localScale;
                _viewList.Add(newItem);
            }

            _viewList[i].gameObject.SetActive(true);
            _viewList[i].Show(_data.Rewards[i]);
            // The click forwarder is added to a cell only once and reused on later syncs; only its
            // target, method name and key are rewritten.
            if (_viewList[i].msg == null)
            {
                _viewList[i].msg = _viewList[i].gameObject.AddComponent<UIButtonKeyMessage>();
            }
            _viewList[i].msg.target = this.gameObject;
            _viewList[i].msg.functionName = "OnDetail";
            _viewList[i].msg.key = i;
            _viewList[i].msg.enabled = true;
        }

        for (int i = _data.Rewards.Count; i < _viewList.Count; i++)
        {
            _viewList[i].gameObject.SetActive(false);
        }
        // After half a second, the background height is set to twice the vertical extent of this
        // row's widget bounds, so it follows the cells just enabled.
        Single<TimerMgr>.Instance.Wait(0.5f, () =>
       {
           BackgroundSprite.transform.localScale = new Vector3(BackgroundSprite.transform.localScale.x,
              NGUIMath.CalculateRelativeWidgetBounds(transform).extents.y * 2, BackgroundSprite.transform.localScale.z);
       });
    }

    private void OnDetail(int index)
    {
        // Skips an index that the current rewards no longer reach.
        if (_data.Rewards.Count > index)
        {
            UIHandler.Instance.ShowControl("ItemGroupInfoControl", (obj) =>
            {
                var itemInfo = obj.GetComponent<ItemGroupInfoController>();
                itemInfo.Init().SetItems(_data.Rewards[index].details, 1, null, null);
                itemInfo.Title = _data.Rewards[index].n;
                itemInfo.Description = NLocalizer.get_single().get_info(3000334);
            });
        }
    }

}
