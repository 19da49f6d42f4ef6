/*
 * Shows a SelectSkillModel through a SelectSkillUnit widget: Init builds the widget, SyncDataToUI
 * copies model state onto it, and set_mark changes selection in both. Prefab and root are static,
 * so the latest Init sets them for every instance and clone.
 */
using UnityEngine;
using System;
using meltania;

public class SelectSkillView : GUIView<SelectSkillModel>
{
    public SelectSkillUnit SkillUnit;
    private static GameObject _prefab;
    private static Transform _root;

    

    /// <summary>
    /// Needs an earlier Init call, because it rebuilds the widget from the shared static prefab and
    /// root.
    /// </summary>
    protected override void CloneImp()
    {
        Init(_prefab, _root);
        ItemTransform = SkillUnit.gameObject.transform;
    }

    public SelectSkillView()
    {
        
    }
	// Use this for initialization
    public void Init(GameObject prefab, Transform root)
    {
        _prefab = prefab;
        _root = root;

        SkillUnit = new SelectSkillUnit(_prefab, _root);

        SkillUnit.set_mark(false);
        ItemTransform = SkillUnit.gameObject.transform;
    }
    public override void SyncDataToUI()
	{       
        SkillUnit.set_cover(_data.isCover);
        // Type 0 uses the talent overload, which also passes points; any other type shows a skill
        // level and position.
        if (_data.type == 0)
        {
            SkillUnit.update_info(_data.mTalentTag, _data.mTalentUnit, _data.Index, _data.Target, _data.points);
        }
        else
        {
        SkillUnit.update_info(_data.mskillLevel, _data.mPos, _data.Index, _data.Target);                
        }


        // When CanSelect is false, the mark is left as it was.
        if (_data.CanSelect)
        {
            SkillUnit.set_mark(_data.BeSelected);
        }
        SkillUnit.set_can_select(_data.CanSelect);

	}

    public override bool Visible
    {
        get {
            return base.Visible;
        }
        set
        {
            base.Visible = value;
            SkillUnit.set_enable(_visible);
        }
    }



    public void set_mark(bool b)
    {
        _data.BeSelected = b;
        SkillUnit.set_mark(_data.BeSelected);
    }
}
