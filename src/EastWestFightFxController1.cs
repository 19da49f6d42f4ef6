/*
 * Plays one staged fade-in over the widgets under root, then calls the stored handler. Every
 * widget under root is first made transparent and root6 is moved down to y = -200. Groups root0 to
 * root7 are then revealed in timed steps; some also slide, root1 only restarts its own tweeners,
 * and time is tinted yellow. root6 overshoots to y = 10 and settles at 0 just before the callback,
 * about 1.167 s plus one frame after the start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Battle 魔力搏擊 FX 管理
/// </summary>
public class EastWestFightFxController1 : MonoBehaviour
{
    // FIRST
    public GameObject root;
    public GameObject root0;
    public GameObject root1;
    public GameObject root2;
    public GameObject root3;
    public GameObject root4;
    public GameObject time;
    public GameObject root5;
    public GameObject root6;
    public GameObject root7;

    /// <summary>
    /// Set by PlayAnimation0 and invoked with null arguments when the coroutine ends, only if
    /// non-null.
    /// </summary>
    private System.EventHandler handler;
    private Color visible = new Color(1f, 1f, 1f, 0f);

    /// <summary>
    /// FX播放
    /// </summary>
    public void PlayAnimation0(System.EventHandler h)
    {
        this.handler = h;
        StartCoroutine(this.PlayAnimation0());
    }

    //開始
    private IEnumerator PlayAnimation0()
    {
        UIWidget[] sprites = root.GetComponentsInChildren<UIWidget>();
        foreach (UIWidget sprite in sprites)
        {
            sprite.color = visible;
        }

        root6.transform.localPosition = new Vector3(0f, -200f, 0f);

        yield return 0;
        root0.transform.localPosition = new Vector3(0f, 15f, 0f);
        // root0 drops from y = 15 to 0 while every widget under it fades in over 0.3 s.
        TweenPosition.Begin(root0, 0.3f, new Vector3(0f, 0f, 0f));
        sprites = root0.GetComponentsInChildren<UIWidget>();
        foreach (UIWidget sprite in sprites)
        {
            TweenColor.Begin(sprite.gameObject, 0.3f, Color.white);
        }

        // root1 is not tinted here; each of its tweeners is reset and re-enabled so its authored
        // animation replays from the beginning.
        UITweener[] tweeners = root1.GetComponentsInChildren<UITweener>();
        foreach (UITweener tweener in tweeners)
        {
            tweener.Reset();
            tweener.enabled = true;
        }

        sprites = root2.GetComponentsInChildren<UIWidget>();
        foreach (UIWidget sprite in sprites)
        {
            // Labels under root2 fade to a dark grey of 0.125 per channel and other widgets to
            // white.
            if (sprite is UILabel)
            {
                TweenColor.Begin(sprite.gameObject, 0.433f, new Color(0.125f, 0.125f, 0.125f));
            }
            else
            {
                TweenColor.Begin(sprite.gameObject, 0.433f, Color.white);
            }
        }

        yield return new WaitForSeconds(0.167f);
        sprites = root3.GetComponentsInChildren<UIWidget>();
        foreach (UIWidget sprite in sprites)
        {
            TweenColor.Begin(sprite.gameObject, 0.267f, Color.white);
            // Each widget keeps its current local position as the target: one at (40, 80, 0) jumps
            // to (40, 150, 0) and slides back down over 0.267 s.
            Vector3 pos = sprite.transform.localPosition;
            sprite.transform.localPosition = new Vector3(pos.x, 150f, pos.z);
            TweenPosition.Begin(sprite.gameObject, 0.267f, pos);
        }

        yield return new WaitForSeconds(0.267f);
        root4.transform.localPosition = new Vector3(0f, -30f, 0f);
        TweenPosition.Begin(root4, 0.2f, new Vector3(0f, 0f, 0f));
        sprites = root4.GetComponentsInChildren<UIWidget>();
        foreach (UIWidget sprite in sprites)
        {
            TweenColor.Begin(sprite.gameObject, 0.433f, Color.white);
        }
        TweenColor.Begin(time, 0.433f, Color.yellow);

        yield return new WaitForSeconds(0.167f);
        sprites = root5.GetComponentsInChildren<UIWidget>();
        foreach (UIWidget sprite in sprites)
        {
            TweenColor.Begin(sprite.gameObject, 0.233f, Color.white);
        }
        // root6 rises from -200 past its rest point to y = 10, then is pulled back to 0 after
        // root7 starts fading in.
        TweenPosition.Begin(root6, 0.4f, new Vector3(0f, 10f, 0f));

        yield return new WaitForSeconds(0.333f);
        sprites = root7.GetComponentsInChildren<UIWidget>();
        foreach (UIWidget sprite in sprites)
        {
            TweenColor.Begin(sprite.gameObject, 0.233f, Color.white);
        }
        yield return new WaitForSeconds(0.033f);
        TweenPosition.Begin(root6, 0.1f, new Vector3(0f, 0f, 0f));
        yield return new WaitForSeconds(0.2f);

        if (this.handler != null) this.handler(this, null);
    }
}
