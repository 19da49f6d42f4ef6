/*
 * Shows rank rows: SetInfo hands the models to a container built from TemplateItem in Awake, and
 * OnExit hides the control by name.
 */
using UnityEngine;
using System.Collections.Generic;

public class UnionPveRankView : MonoBehaviour
{
    public PveRankItem TemplateItem;
    GUIViewContainer<UnionPveRankItemModel> _guiViewContainer = new GUIViewContainer<UnionPveRankItemModel>();
    private void Awake()
    {
        _guiViewContainer.Init(TemplateItem);
    }

    public void SetInfo(List<UnionPveRankItemModel> info)
    {
        _guiViewContainer.DataList = info;
    }

    void OnExit()
    {
        UIManager.UIHandler.Instance.HideControl("UnionPveRankViewControl");
    }
}
