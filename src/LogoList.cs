/*
 * Logo picker. Each time it is enabled, it requests icons 40001, 40002 and so on for its items in
 * list order and assigns the loaded atlas and sprite in the callbacks. After a drag, it tints the
 * centred logo with LogoColorSelector's current colour and sets the rest to white.
 */
using System.Collections.Generic;
using UnityEngine;
using ResourceLoad;
using GameCore;

public class LogoList : CenterOnList
{
    public LogoColorList LogoColorSelector;

    public void OnEnable()
    {
        // Item k gets icon 40001 + k, the same number UnionFlag loads as 40000 + logo digit, where
        // the digit is index + 1.
        int logoId = 40001;
        foreach(var x in List)
        {
            // The local copy gives each load callback its own item, not a reference shared across
            // the loop.
            GameObject tempObj = x;
            SpriteHandler.Instance.LoadIcon(logoId,(_atlas, _sprite) =>
                                            {
                tempObj.GetComponent<UISprite>().atlas = _atlas;
                tempObj.GetComponent<UISprite>().spriteName = _sprite.name;
                });
            logoId++;
        }

    }

    public override void Start()
    {
        base.Start();

        CenterOnChildComponent.FlickOffset = 100;
    }

    protected override void OnDragFinished()
    {
        foreach (var item in List)
        {
            if (item == CenterOnChildComponent.centeredObject)
            {
                item.GetComponent<UISprite>().color = LogoColorSelector.GetColor(LogoColorSelector.GetCurrentColorType);
            }
            else
            {
                item.GetComponent<UISprite>().color = Color.white;
            }
        }
    }
}
