/*
 * Stores the given row view as the container's template and hides that template object.
 */
using UnityEngine;
using GameCore;
using UIManager;

public class AllRewardItemViewContainer : GUIViewContainer<AllRewardItemModel>
{
    public override void Init(GUIView<AllRewardItemModel> guiView)
    {
        _templateView = guiView;
        _templateView.gameObject.SetActive(false);
    }

}
