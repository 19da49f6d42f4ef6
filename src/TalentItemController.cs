/*
 * Controls one cell of a talent grid. SetInfo fills the cell from a TalentUnit and an optional
 * TalentTag, and lights connecting lines on the left and upper neighbour cells when they also hold
 * a talent. The point label shows spent points against the number of levels in d. AddPoint creates
 * a TalentTag on first use and counts up, State switches between highlighted and grey colours, and
 * Select and UnSelect toggle the selection sprite.
 */
using UnityEngine;
using System.Collections.Generic;
using NetworkFrame;

public class TalentItemController : MonoBehaviour
{
    public UISprite NormalState;
    public UISprite SelectedState;
    public UISprite SkillIcon;
    public UISprite PointBg;
    public UISprite NameBg;
    public UISprite EmptyState;

    public UILabel TalentPoint;
    public UILabel SkillName;
    public UISprite ArrowVertical;
    public UISprite ArrowHorizontal;

    public UISprite LineHorizontal;
    public UISprite LineVertical;

    TalentUnit mTalentUnit;
    TalentTag mTalentTag;

    bool state = false;
    public bool PreTalentHorizontal
    {
        get
        {
           return this.ArrowHorizontal.enabled;
        }
        set
        {
            this.ArrowHorizontal.enabled = value;
        }
    }

    public bool PreTalentVertical
    {
        get
        {
           return this.ArrowVertical.enabled;
        }
        set
        {
            this.ArrowVertical.enabled = value;
        }
    }
    /// <summary>
    /// The cell at index - 1 counts as the left neighbour and index - 5 as the upper one. Because
    /// index % 15 is used, these checks restart every 15 cells: index 17 gives 2, so only cell 16
    /// is checked, while index 20 gives 5, so cells 19 and 15 are both checked.
    /// </summary>
    public void SetInfo(TalentUnit talentUnit, TalentTag talentTag, int index, List<TalentItemController> talents)
    {
        mTalentUnit = talentUnit;
        mTalentTag = talentTag;
        // With a null unit nothing is touched, so the cell keeps whatever Reset or an earlier
        // SetInfo left.
        if (mTalentUnit != null)
        {
            this.NormalState.enabled = true;
            this.PointBg.enabled = true;
            this.NameBg.enabled = true;
            this.SkillIcon.enabled = true;
            this.TalentPoint.text = string.Empty;
            this.SkillName.text = string.Empty;
            this.ArrowVertical.enabled = false;
            this.ArrowHorizontal.enabled = false;
            // Name and icon come from the first level entry, d[0].
            this.SkillName.text = talentUnit.d[0].n;
            // CanSelect is true inside this branch because mTalentUnit is non-null, so EmptyState
            // is enabled for every filled cell.
            if (this.CanSelect())
            {
                this.EmptyState.enabled = true;
            }
            if (index%15 - 1 >= 0  )
            {
                if (talents[index - 1].CanSelect())
                {
                    // The line sprite belongs to the neighbour and may be absent, hence the null
                    // checks.
                    if (talents[index - 1].LineHorizontal != null)
                        talents[index - 1].LineHorizontal.enabled = true;
                }
            }
            if (index %15- 5 >= 0 )
            {
                if (talents[index - 5].CanSelect())
                {
                    if(talents[index-5].LineVertical!=null)
                        talents[index - 5].LineVertical.enabled = true;
                }
            }

            this.NormalState.enabled = true;
            // The icon arrives asynchronously and takes its atlas and sprite from the first icon
            // id of the first level.
            ResourceLoad.SpriteHandler.Instance.LoadIcon(mTalentUnit.d[0].i[0], delegate(UIAtlas atlas, UIAtlas.Sprite sprite)
            {
                this.SkillIcon.atlas = atlas;
                this.SkillIcon.spriteName = sprite.name;
                this.SkillIcon.MakePixelPerfect();
            });

            UpdatePoint();
        }
    }

    private void UpdatePoint()
    {
        if (mTalentTag != null)
        {
            // Formats spent points against the level count, for example 2 of 5; with no tag the
            // spent count is 0.
            this.TalentPoint.text = string.Format(NLocalizer.get_single().get_info(11104), mTalentTag.p, mTalentUnit.d.Count);
        }
        else
        {
            this.TalentPoint.text = string.Format(NLocalizer.get_single().get_info(11104), 0, mTalentUnit.d.Count);
        }
    }

    public void Reset()
    {
        this.NormalState.enabled = false;
        this.SelectedState.enabled = false;
        this.SkillIcon.enabled = false;
        this.TalentPoint.text = string.Empty;
        this.PointBg.enabled = false;
        this.SkillName.text = string.Empty;
        this.NameBg.enabled = false;
        this.ArrowVertical.enabled = false;
        this.ArrowHorizontal.enabled = false;
        this.EmptyState.enabled = false;
        // Line sprites are optional per cell, so they are null-checked before being hidden.
        if (this.LineHorizontal != null)
            this.LineHorizontal.enabled = false;
        if (this.LineVertical != null)
            this.LineVertical.enabled = false;
    }

    public bool CanSelect()
    {
        return mTalentUnit != null ? true : false;
    }

    public void Select()
    {
        this.SelectedState.enabled = true;
    }

    public void UnSelect()
    {
        this.SelectedState.enabled = false;
    }

    public TalentUnit GetInfo()
    {
        return mTalentUnit;
    }

    /// <summary>
    /// Returns 0 until a tag exists.
    /// </summary>
    public int CurPoints()
    {
        return mTalentTag == null ? 0 : mTalentTag.p;
    }

    /// <summary>
    /// Only changes colours and alpha; CanSelect and the point count are unaffected.
    /// </summary>
    public bool State
    {
        get
        {
            return state;
        }
        set
        {
            if (value)
            {
                this.SkillIcon.color = Color.white;
                this.SkillIcon.alpha = 1.0f;
                this.SkillName.color = Color.yellow;
                this.TalentPoint.color = Color.yellow;
            }
            else
            {
                this.SkillIcon.color = Color.grey;
                this.SkillIcon.alpha = 0.8f;
                this.SkillName.color = Color.grey;
                this.TalentPoint.color = Color.grey;
            }
            state = value;
        }
    }

    /// <summary>
    /// False while no tag exists; true once p reaches d.Count, so p = 3 with three levels counts as
    /// full.
    /// </summary>
    public bool FullPoints
    {
        get
        {
            if (mTalentTag == null)
                return false;
            return mTalentTag.p < mTalentUnit.d.Count ? false : true;
        }
    }

    /// <summary>
    /// The first point creates a local tag, taking p from 0 to 1; each call then refreshes the
    /// label.
    /// </summary>
    public void AddPoint()
    {
        if (mTalentTag == null)
        {
            mTalentTag = new TalentTag();
            mTalentTag.p = 0;
        }
        mTalentTag.p++;
        UpdatePoint();
    }
}
