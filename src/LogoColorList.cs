/*
 * Logo colour picker. Start tints each swatch with its UnionLogoColorType. After a drag, only the
 * logo centred in Logos takes the chosen colour and the others return to white, mirroring
 * LogoList.OnDragFinished.
 */
using System.Collections.Generic;
using UnityEngine;
using GameCore;

public class LogoColorList : CenterOnList
{
    public LogoList Logos;

    public override void Start()
    {
        base.Start();

        // Swatch k gets type k+1, matching the CurrentIndex + 1 mapping in GetCurrentColorType.
        int i = 1;
        foreach (var item in List)
        {
            item.transform.Find("Texture").GetComponent<UITexture>().color = GetColor((UnionLogoColorType)i);
            i++;
        }

        CenterOnChildComponent.FlickOffset = 85;
    }

    protected override void OnDragFinished()
    {
        foreach (var item in Logos.List)
        {
            // Only the centred logo is coloured, so the preview shows the colour on the chosen
            // logo alone.
            if (item == Logos.CenterOnChildComponent.centeredObject)
            { 
                item.GetComponent<UISprite>().color = GetColor(GetCurrentColorType);
            }
            else
            {
                item.GetComponent<UISprite>().color = Color.white;
            }
        }
    }

    public UnionLogoColorType GetCurrentColorType
    {
        get { return (UnionLogoColorType)(CurrentIndex + 1); }
    }

    public UnionLogoColorType GetPrevColorType
    {
        get { return (UnionLogoColorType)(PrevIndex + 1); }
    }

    public Color GetColor(UnionLogoColorType color)
    {
        return color.GetAttribute<ColorAttribute>().Color;
    }

    public override void FadeOut()
    {
        // The base fade is always called with true.
        base.FadeOut(true);
    }
}
