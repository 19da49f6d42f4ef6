/*
 * Holds the data for one row of a talent or skill list. Its shape depends on which update_info
 * overload filled it: type 0 keeps a talent tag and unit, type 1 keeps a skill level. Both Create
 * factories return a row that can be selected.
 */
using UnityEngine;
using GameCore;
using NetworkFrame;
using ResourceLoad;
using meltania;

public class SelectSkillModel {
    public TalentUnit mTalentUnit;
    public TalentTag mTalentTag;
    public SkillLevel mskillLevel;

    public int Index;
    public int points;
    public int mPos;

    public int type; //0. talent,1. skill
    
    public GameObject Target;
    public bool CanSelect;
    public bool isCover;
    public bool BeSelected;

    public SelectSkillModel() { }
    public void update_info(TalentTag talentTag, TalentUnit talentUnit, int index, GameObject target)
    {
      
        type = 0;
        mTalentTag = talentTag;
        mTalentUnit = talentUnit;
        Index = index;
        Target = target;
    }
    public void update_info(SkillLevel skillLevel, int index, GameObject target)
    {
        type = 1;
        mskillLevel = skillLevel;
        Index = index;
        Target = target;
    }
    

    /// <summary>
    /// Always false when there is no talent tag, which includes every skill row. Otherwise it is
    /// true once p is at least the count of mTalentUnit.d: p 3 with 3 entries gives true, p 2 gives
    /// false.
    /// </summary>
    public bool FullPoints
    {
        get { 
            if(mTalentTag == null){return false;}
            return mTalentTag.p < mTalentUnit.d.Count ? false:true;
        }
    }
   
    public void set_can_select(bool b) {
        CanSelect = b;
    }
    public void set_cover(bool b) {
        isCover = b;
    }
    /// <summary>
    /// Builds a talent row. Skill rows come from the other overload.
    /// </summary>
    public static SelectSkillModel Create(UIManager.SkillStyle type, TalentTag mTalentTag, TalentUnit mTalentUnit, int index, GameObject target) { 
        SelectSkillModel scan_model = new SelectSkillModel();
        scan_model.update_info( mTalentTag, mTalentUnit, index, target);
        scan_model.set_can_select(true);
        return scan_model;
    }
    public static SelectSkillModel Create(SkillLevel mSkillLevel, int index, GameObject target)
    {
        SelectSkillModel scan_model = new SelectSkillModel();
        scan_model.update_info( mSkillLevel, index, target);
        scan_model.set_can_select(true);
        return scan_model;
    }
}
