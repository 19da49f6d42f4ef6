/*
 * Plays two timed UI effect sequences as coroutines over NGUI widgets assigned in the inspector.
 * Each public entry stores the callback in the shared handler field and starts its coroutine,
 * which calls that handler once its last wait ends. PlayAnimation0 hides every child widget, then
 * reveals the background flash, lights, both icons, titles and labels in stages. PlayAnimation1
 * fades those out, zooms one icon, slides in borders, flies both icons back, replays the stars and
 * switches the background twice. It expects at least four lights, two icons, three titles, two
 * labels and two borders.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Battle 魔力搏擊 FX 管理
/// </summary>
public class EastWestFightFxController0 : MonoBehaviour
{
    // ANIM INFO
    public UIWidget bg;
    public UIWidget[] lights;
    public UIWidget[] icons;
    public UIWidget[] titles;
    public UIWidget[] labels;
    public UIWidget[] borders;
    public GameObject[] stars;

    /// <summary>
    /// Written by each public entry and read only at the end of a coroutine, so a second call
    /// before the first sequence ends makes both sequences report to the later callback.
    /// </summary>
    private System.EventHandler handler;
    /// <summary>
    /// White with zero alpha, so tweening a widget to it fades the widget out without tinting it.
    /// </summary>
    private Color visible = new Color(1f, 1f, 1f, 0f);

    /// <summary>
    /// FX播放
    /// </summary>
    /// <param name="h">event</param>
    public void PlayAnimation0(System.EventHandler h)
    {
        this.handler = h;
        // The coroutine takes about 2.367 s plus one frame: 0.8 + 0.1 + 0.1 + 0.1 + 0.4 + 0.4 +
        // 0.267 + 0.2 seconds of waits.
        StartCoroutine(this.PlayAnimation0());
    }

    /// <summary>
    /// FX播放
    /// </summary>
    /// <param name="h">event</param>
    /// <param name="isEast">是否東營開始</param>
    public void PlayAnimation1(System.EventHandler h, bool isEast = true)
    {
        this.handler = h;
        // The coroutine takes about 4.533 s plus one frame before the handler runs.
        StartCoroutine(this.PlayAnimation1(isEast));
    }

    //開始
    private IEnumerator PlayAnimation0()
    {
        // With the default arguments Unity returns only widgets on active objects, including this
        // object itself, so inactive children keep their previous colour.
        UIWidget[] sprites = gameObject.GetComponentsInChildren<UIWidget>();
        foreach (UIWidget sprite in sprites)
        {
            sprite.color = new Color(1f, 1f, 1f, 0f);
        }

        // Waits one frame after hiding everything before the first tween starts.
        yield return 0;
        // Snaps the background to opaque white and fades it to transparent over 0.5 s, giving a
        // single flash.
        bg.color = Color.white;
        TweenColor.Begin(bg.gameObject, 0.5f, new Color(1f, 1f, 1f, 0f));

        yield return new WaitForSeconds(0.8f);
        TweenColor.Begin(lights[0].gameObject, 0.1f, Color.white);
        TweenColor.Begin(lights[1].gameObject, 0.1f, Color.white);
        TweenColor.Begin(lights[2].gameObject, 0.1f, Color.blue);
        TweenColor.Begin(lights[3].gameObject, 0.1f, Color.red);

        yield return new WaitForSeconds(0.1f);
        TweenColor.Begin(lights[0].gameObject, 0.1f, new Color(1f, 1f, 1f, 0.5f));
        TweenColor.Begin(lights[1].gameObject, 0.1f, new Color(1f, 1f, 1f, 0.5f));
        TweenColor.Begin(lights[0].gameObject, 0.1f, new Color(1f, 0f, 0f, 0.5f));
        TweenColor.Begin(lights[1].gameObject, 0.1f, new Color(0f, 0f, 1f, 0.5f));

        yield return new WaitForSeconds(0.1f);
        TweenColor.Begin(lights[0].gameObject, 0.1f, Color.white);
        TweenColor.Begin(lights[1].gameObject, 0.1f, Color.white);
        TweenColor.Begin(lights[2].gameObject, 0.1f, Color.blue);
        TweenColor.Begin(lights[3].gameObject, 0.1f, Color.red);
  
        yield return new WaitForSeconds(0.1f);
        // Resets both icons to their starting pose because PlayAnimation1 leaves them off-screen
        // at x = ±1000 with a sheared, different scale; they then rise 20 units, from y = 10 to y
        // = 30, while fading in.
        icons[0].transform.localPosition = new Vector3(-222f, 10f, 0f);
        icons[0].transform.localScale = new Vector3(222f, 224f, 1f);
        icons[0].shear = 0f;
        icons[1].transform.localPosition = new Vector3(222f, 10f, 0f);
        icons[1].transform.localScale = new Vector3(222f, 224f, 1f);
        icons[1].shear = 0f;
        TweenColor.Begin(icons[0].gameObject, 0.25f, Color.white);
        TweenPosition.Begin(icons[0].gameObject, 0.25f, new Vector3(-222f, 30f, 0f));
        TweenColor.Begin(icons[1].gameObject, 0.25f, Color.white);
        TweenPosition.Begin(icons[1].gameObject, 0.25f, new Vector3(222f, 30f, 0f));

        yield return new WaitForSeconds(0.4f);
        // Each title starts displaced and tweens to rest: the first grows from height 20 to 45,
        // the second rises from y = 257 to 272 and the third drops from 245 to 230; PlayAnimation1
        // tweens them back to the same start values.
        titles[0].transform.localScale = new Vector3(400f, 20f, 1f);
        titles[0].color = Color.white;
        TweenScale.Begin(titles[0].gameObject, 0.167f, new Vector3(400f, 45f, 1f));
        titles[1].transform.localPosition = new Vector3(0f, 257f, 0f);
        titles[1].color = Color.white;
        TweenPosition.Begin(titles[1].gameObject, 0.167f, new Vector3(0f, 272f, 0f));
        titles[2].transform.localPosition = new Vector3(0f, 245f, 0f);
        titles[2].color = Color.white;
        TweenPosition.Begin(titles[2].gameObject, 0.167f, new Vector3(0f, 230f, 0f));

        yield return new WaitForSeconds(0.4f);
        TweenColor.Begin(labels[0].gameObject, 0.133f, Color.white);
        yield return new WaitForSeconds(0.267f);
        // The second label starts 5 units right of rest and slides to x = 0; PlayAnimation1 later
        // carries it on to x = -5 as it fades.
        labels[1].transform.localPosition = new Vector3(5f, 205f, 0f);
        TweenColor.Begin(labels[1].gameObject, 0.167f, Color.white);
        TweenPosition.Begin(labels[1].gameObject, 0.167f, new Vector3(0f, 205f, 0f));
        yield return new WaitForSeconds(0.2f);

        // Passes this controller as sender and null event arguments.
        if (this.handler != null) this.handler(this, null);
    }

    //轉場
    private IEnumerator PlayAnimation1(bool isEast)
    {
        yield return 0;
        TweenColor.Begin(labels[0].gameObject, 0.3f, visible);
        yield return new WaitForSeconds(0.1f);
        // With isEast true the second icon fades and the first is zoomed below; with false the
        // roles swap.
        TweenColor.Begin(icons[isEast ? 1 : 0].gameObject, 0.3f, visible);

        yield return new WaitForSeconds(0.067f);
        TweenColor.Begin(labels[1].gameObject, 0.3f, visible);
        TweenPosition.Begin(labels[1].gameObject, 0.3f, new Vector3(-5f, 205f, 0f));

        yield return new WaitForSeconds(0.033f);
        TweenColor.Begin(lights[0].gameObject, 0.3f, visible);
        TweenColor.Begin(lights[1].gameObject, 0.3f, visible);
        TweenScale.Begin(titles[0].gameObject, 0.1f, new Vector3(400f, 20f, 1f));
        TweenColor.Begin(titles[0].gameObject, 0.1f, visible);
        TweenPosition.Begin(titles[1].gameObject, 0.1f, new Vector3(0f, 257f, 0f));
        TweenColor.Begin(titles[1].gameObject, 0.1f, visible);
        TweenPosition.Begin(titles[2].gameObject, 0.1f, new Vector3(0f, 245f, 0f));
        TweenColor.Begin(titles[2].gameObject, 0.1f, visible);

        yield return new WaitForSeconds(0.033f);
        TweenPosition.Begin(icons[isEast ? 0 : 1].gameObject, 0.3f, Vector3.zero);
        // The chosen icon moves to the centre, grows to 333, waits 0.6 s, then grows to 1000 while
        // fading out.
        TweenScale.Begin(icons[isEast ? 0 : 1].gameObject, 0.3f, new Vector3(333f, 333f, 1f));

        yield return new WaitForSeconds(0.6f);
        TweenScale.Begin(icons[isEast ? 0 : 1].gameObject, 0.367f, new Vector3(1000f, 1000f, 1f));
        TweenColor.Begin(icons[isEast ? 0 : 1].gameObject, 0.367f, visible);

        yield return new WaitForSeconds(0.1f);
        // The borders are made opaque and start at y = -400 and 400, then slide in to -355 and
        // 325.
        borders[0].color = Color.white;
        borders[1].color = Color.white;
        borders[0].transform.localPosition = new Vector3(0f, -400f, 0f);
        borders[1].transform.localPosition = new Vector3(0f, 400f, 0f);
        TweenPosition.Begin(borders[0].gameObject, 0.367f, new Vector3(0f, -355f, 0f));
        TweenPosition.Begin(borders[1].gameObject, 0.367f, new Vector3(0f, 325f, 0f));

        yield return new WaitForSeconds(0.1f);
        // Both icons restart off-screen at x = ±1000, scale 800 and opposite shear, then fly over
        // 0.333 s to the rest pose PlayAnimation0 uses, at 90% alpha; the shear is not tweened and
        // stays until PlayAnimation0 resets it.
        icons[0].transform.localPosition = new Vector3(-1000f, 200f, 0f);
        icons[0].transform.localScale = new Vector3(800f, 800f, 1f);
        icons[0].shear = -0.2f;
        icons[1].transform.localPosition = new Vector3(1000f, 200f, 0f);
        icons[1].transform.localScale = new Vector3(800f, 800f, 1f);
        icons[1].shear = 0.2f;
        TweenColor.Begin(icons[0].gameObject, 0.333f, new Color(1f, 1f, 1f, 0.9f));
        TweenPosition.Begin(icons[0].gameObject, 0.333f, new Vector3(-222f, 30f, 0f));
        TweenScale.Begin(icons[0].gameObject, 0.333f, new Vector3(222f, 224f, 1f));
        TweenColor.Begin(icons[1].gameObject, 0.333f, new Color(1f, 1f, 1f, 0.9f));
        TweenPosition.Begin(icons[1].gameObject, 0.333f, new Vector3(222f, 30f, 0f));
        TweenScale.Begin(icons[1].gameObject, 0.333f, new Vector3(222f, 224f, 1f));

        yield return new WaitForSeconds(0.333f);
        // A slow 2.167 s squeeze from width 222 to 200; the same 2.167 is passed as the last
        // argument to SwitchBG below.
        TweenScale.Begin(icons[0].gameObject, 2.167f, new Vector3(200f, 224f, 1f));
        TweenScale.Begin(icons[1].gameObject, 2.167f, new Vector3(200f, 224f, 1f));
        // Each star is activated and every tweener under it reset and enabled, so its own tweens
        // replay from the start on each run.
        foreach (GameObject star in this.stars)
        {
            star.SetActive(true);
            UITweener[] tweeners = star.GetComponentsInChildren<UITweener>();
            foreach (UITweener tweener in tweeners)
            {
                tweener.Reset();
                tweener.enabled = true;
            }
        }
        UIManager.UIHandler.Instance.SwitchBG("nterlude-bg", 0.5f, 0, 2.167f);

        // 2.667 s covers the 2.167 s squeeze plus a further 0.5 s.
        yield return new WaitForSeconds(2.667f);
        TweenPosition.Begin(icons[0].gameObject, 0.2f, new Vector3(-1000f, 0f, 0f));
        TweenPosition.Begin(icons[1].gameObject, 0.2f, new Vector3(1000f, 0f, 0f));
        TweenColor.Begin(borders[0].gameObject, 0.2f, visible);
        TweenColor.Begin(borders[1].gameObject, 0.2f, visible);
        // Stars are turned off at once while the icons slide out and the borders fade over 0.2 s.
        foreach (GameObject star in this.stars)
        {
            star.SetActive(false);
        }
        UIManager.UIHandler.Instance.SwitchBG("dualmeet-bg_1", 0.5f, 1, 0.2f);
        yield return new WaitForSeconds(0.5f);

        if (this.handler != null) this.handler(this, null);
    }
}
