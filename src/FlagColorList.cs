/*
 * Flag colour picker. Start tints each swatch with its UnionFlagColorType, and when a drag
 * finishes the selected colour is painted onto every flag shape in FlagShape.
 */
using System.Collections.Generic;
using UnityEngine;
using GameCore;

public class FlagColorList : CenterOnList
{
    public FlagList FlagShape;

    public override void Start()
    {
        base.Start();

        // Colour enum values start at 1, so the item at position k gets type k+1, which matches
        // the CurrentIndex + 1 used by GetCurrentColorType.
        int i = 1;
        foreach (GameObject item in List)
        {
            item.transform.Find("Texture").GetComponent<UITexture>().color = GetColor((UnionFlagColorType)i);
            i++;
        }

        CenterOnChildComponent.FlickOffset = 85;
    }

    protected override void OnDragFinished()
    {
        // Every shape is tinted, not only the centred one, so all flag previews show the chosen
        // colour.
        foreach (GameObject item in FlagShape.List)
        {
            item.transform.Find("FlagSprite").GetComponent<UISprite>().color = GetColor(GetCurrentColorType);
        }
    }

    public UnionFlagColorType GetCurrentColorType
    {
        get { return (UnionFlagColorType)(CurrentIndex + 1); }
    }

    public UnionFlagColorType GetPrevColorType
    {
        get { return (UnionFlagColorType)(PrevIndex + 1); }
    }

    public Color GetColor(UnionFlagColorType color)
    {
        // The colour comes from the ColorAttribute placed on the enum member.
        return color.GetAttribute<ColorAttribute>().Color;
    }

    public override void FadeOut()
    {
        // Always passes true to the base FadeOut, whichever overload callers use.
        base.FadeOut(true);
    }
}
