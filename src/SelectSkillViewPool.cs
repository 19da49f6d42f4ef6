/*
 * Pool of SelectSkillView items with lookups by the model's Index and a bulk refresh. Each search
 * walks _viewList in order, skips views with no Data, and stops at the first match.
 */
using System;
using UnityEngine;
using meltania;

public class SelectSkillViewPool : GUIViewPool<SelectSkillModel>
{
    public SelectSkillViewPool()
    {
    }
    /// <summary>
    /// Returns false and leaves skillView null when no view with data has that Index.
    /// </summary>
    public bool TryGetSkillViewByIndex(int index, out GUIView<SelectSkillModel> skillView)
    {
        skillView = null;

        foreach (GUIView<SelectSkillModel> view in this._viewList)
        {
            if (view.Data != null)
            {
                if (view.Data.Index == index)
                {
                    skillView = view;

                    return true;
                }
            }
        }

        return false;
    }
    /// <summary>
    /// Re-syncs each view that has data, so changes made to the models show on screen.
    /// </summary>
    public void updatPoints()
    {
        foreach (GUIView<SelectSkillModel> view in this._viewList)
        {
            if (view.Data != null)
            {
                view.SyncDataToUI();
            }
        }
    }
    public SelectSkillUnit GetSkillUnitByIndex(int index)
    {
        foreach (GUIView<SelectSkillModel> view in this._viewList)
        {
            if (view.Data != null)
            {
                if (view.Data.Index == index)
                {

                    return (view as SelectSkillView).SkillUnit;
                }
            }
        }

        return null;
    }

}
