/*
 * Top-level tab list that chooses which of four sub-lists is shown: logo, logo colour, flag or
 * flag colour. When a drag ends, it highlights the centred tab label. If the tab changed, it fades
 * out the previous sub-list and fades in the new one after CenterOnList.Duration. HideChildren
 * deactivates every sub-list item before PlayStartupAnim reveals them. GetUnionFlagId packs the
 * four sub-list selections into the decimal id that UnionFlag.SetFlagID decodes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GameCore;

public class FlagStyles : CenterOnList
{
    public CenterOnList LogoList;
    public CenterOnList LogoColorList;
    public CenterOnList FlagList;
    public CenterOnList FlagColorList;

    public Color UnselectedColor;
    public Color UnselectedOutlineColor;
    /// <summary>
    /// Outline of the centred label by default: white at 0.3 alpha.
    /// </summary>
    public Color NormalOutlineColor = new Color(1f, 1f, 1f, 0.3f);

    UILabel[] _labels;

    public override void Start()
    {
        base.Start();

        CenterOnChildComponent.FlickOffset = 75;
    }

    /// <summary>
    /// Tab order must follow the enum numbering, which starts at 1, because the style is
    /// CurrentIndex + 1.
    /// </summary>
    public UnionFlagStyleType CurrentStyle
    {
        get { return (UnionFlagStyleType)(CurrentIndex + 1); }
    }
    public UnionFlagStyleType PrevStyle
    {
        get { return (UnionFlagStyleType)(PrevIndex + 1); }
    }

    public CenterOnList GetCenterOnList(UnionFlagStyleType flagStyleType)
    {
        switch (flagStyleType)
        {
            case UnionFlagStyleType.Logo:
                return LogoList;
            case UnionFlagStyleType.LogoColor:
                return LogoColorList;
            case UnionFlagStyleType.Flag:
                return FlagList;
            case UnionFlagStyleType.FlagColor:
                return FlagColorList;
            default:
                // Any value other than the four styles yields null.
                return null;
        }
    }

    protected override void OnDragFinished()
    {
        if (_labels == null)
        {
            // Labels are collected once on the first drag, so labels added later are never
            // restyled.
            _labels = CenterOnChildComponent.gameObject.GetComponentsInChildren<UILabel>();
        }

        foreach (var item in _labels)
        {
            if (CenterOnChildComponent.centeredObject == item.gameObject)
            {
                item.color = Color.white;
                item.effectColor = NormalOutlineColor;
            }
            else
            {
                item.color = UnselectedColor;
                item.effectColor = UnselectedOutlineColor;
            }
        }

        SwitchType();
    }

    void SwitchType()
    {
        // Recentring on the same tab triggers no fade.
        if (PrevIndex != CurrentIndex)
        {
            GetCenterOnList(PrevStyle).FadeOut();

            // The fade-in waits for the fade-out duration so the two sub-lists don't overlap.
            Single<TimerMgr>.Instance.Wait(CenterOnList.Duration, () =>
            {
                GetCenterOnList(CurrentStyle).FadeIn();
            });
        }
    }

    public void PlayStartupAnim()
    {
        // The flag list is shifted down unless it is the current tab, in which case it fades
        // straight in. The logo list is shifted down unless it is current. After 0.4 s, any
        // current tab other than the flag list fades in. For example, with Logo current, the flag
        // list shifts and the logo list fades in.
        if (CurrentStyle != UnionFlagStyleType.Flag)
        {
            GetCenterOnList(UnionFlagStyleType.Flag).ShiftDown();
        }
        else
        {
            GetCenterOnList(UnionFlagStyleType.Flag).FadeIn(true);
        }

        if (CurrentStyle != UnionFlagStyleType.Logo)
        {
            GetCenterOnList(UnionFlagStyleType.Logo).ShiftDown();
        }

        if (CurrentStyle != UnionFlagStyleType.Flag)
        {
            Single<TimerMgr>.Instance.Wait(0.4f, () =>
            {
                GetCenterOnList(CurrentStyle).FadeIn(true);
            });
        }
    }

    public void HideChildren()
    {
        foreach (var item in LogoList.List)
            item.SetActive(false);
        foreach (var item in LogoColorList.List)
            item.SetActive(false);
        foreach (var item in FlagList.List)
            item.SetActive(false);
        foreach (var item in FlagColorList.List)
            item.SetActive(false);
    }

    public int GetUnionFlagId()
    {
        int num = 0;

        // Each list contributes one decimal digit, its index + 1. Logo index 2, logo colour 0,
        // flag 1 and flag colour 3 give 3000 + 100 + 20 + 4 = 3124. An index of 9 or more adds 10
        // or more and carries into the next digit.
        num += (LogoList.CurrentIndex + 1) * 1000;
        num += (LogoColorList.CurrentIndex + 1) * 100;
        num += (FlagList.CurrentIndex + 1) * 10;
        num += (FlagColorList.CurrentIndex + 1) * 1;

        return num;
    }
}
