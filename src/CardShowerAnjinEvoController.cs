/*
 * Runs three independent timers each frame: every half second it replays the position tween of a
 * randomly chosen evo_05 sprite, and every 0.75 s it enables the color tween of the next evo_04
 * sprite in turn. The third timer, time2, drives a 9-second frame cycle. For the first 3 s
 * frame_01 stays transparent while frame_02 fades and the side frames slide apart. From 3 s to 9 s
 * the side frames slide upward and frame_01's color tweens run, and after that everything is
 * rewound.
 */
using UnityEngine;
using System.Collections.Generic;

public class CardShowerAnjinEvoController : MonoBehaviour
{
    /// <summary>
    /// Starts at -1 so the first random pick may land on any index.
    /// </summary>
    private int curIndex_evo05 = -1;
    private int curIndex_evo04 = 0;
    private float time = 0f;
    private float time1 = 0f;
    private float time2 = 0f;
    System.Random rd = new System.Random();
    public List<UISprite> evo_04;
    public List<UISprite> evo_05;
    public List<UISprite> frame_01;
    public List<UISprite> frame_02;
    public TweenPosition leftFrame;
    public TweenPosition rightFrame;
    /// <summary>
    /// Set at the start of each 9-second cycle so the upward slide is reset exactly once, on the
    /// first frame after time2 passes 3 s.
    /// </summary>
    private bool flag = true;
    private bool flag1 = true;

    void Start()
    {

    }

    private void Update()
    {
        time += Time.deltaTime;
        time1 += Time.deltaTime;
        time2 += Time.deltaTime;
        if (time > 0.5f)
        {
            // Rerolls until the index differs from the previous one, so the same sprite is not
            // replayed twice in a row.
            int index = rd.Next(0, evo_05.Count);
            while (index == curIndex_evo05)
            {
                index = rd.Next(0, evo_05.Count);

            }
            curIndex_evo05 = index;
            // Random duration from 0.8 s to 1.43 s in 0.07 s steps; a roll of 5 gives 0.7 * 0.5 +
            // 0.8 = 1.15 s.
            evo_05[curIndex_evo05].gameObject.GetComponent<TweenPosition>().duration = 0.7f * (rd.Next(0, 10) / 10f) + 0.8f;
            evo_05[curIndex_evo05].gameObject.GetComponent<TweenPosition>().Play(true);
            evo_05[curIndex_evo05].gameObject.GetComponent<TweenPosition>().Reset();
            time = 0f;
        }
        if (time1 >= 0.75f)
        {
            evo_04[curIndex_evo04].gameObject.GetComponent<TweenColor>().enabled = true;
            time1 = 0f;
            // Wraps past the end: with four sprites, index 3 advances to 4 and becomes 4 % 4 = 0.
            curIndex_evo04 = curIndex_evo04 + 1;
            if (curIndex_evo04 >= evo_04.Count)
            {
                curIndex_evo04 = curIndex_evo04 % evo_04.Count;
            }

        }
        if (time2 <= 3f)
        {
            foreach (UISprite sp1 in frame_01)
            {
                sp1.color = new Color(0, 0, 0, 0);//隐藏frame_01

            }
            foreach (UISprite sp2 in frame_02)
            {
                sp2.gameObject.GetComponent<TweenColor>().duration = 3f;
                sp2.gameObject.GetComponent<TweenColor>().Play(true);
            }
            // These tween settings and Play are reapplied on every frame of the first 3 s, not
            // just once.
            leftFrame.GetComponent<TweenPosition>().from = new Vector3(-15f, -220f, 0f);
            leftFrame.GetComponent<TweenPosition>().to = new Vector3(-145f, -220f, 0f);
            leftFrame.GetComponent<TweenPosition>().duration = 3f;
            leftFrame.GetComponent<TweenPosition>().Play(true);
            rightFrame.GetComponent<TweenPosition>().from = new Vector3(-15f, -220f, 0f);
            rightFrame.GetComponent<TweenPosition>().to = new Vector3(145f, -220f, 0f);
            rightFrame.GetComponent<TweenPosition>().duration = 3f;
            rightFrame.GetComponent<TweenPosition>().Play(true);

        }//3s
        if (time2 > 3f && time2 <= 9f)
        {
            leftFrame.GetComponent<TweenPosition>().from = new Vector3(-145f, -220f, 0f);
            leftFrame.GetComponent<TweenPosition>().to = new Vector3(-145f, 220f, 0f);
            leftFrame.GetComponent<TweenPosition>().duration = 6f;

            rightFrame.GetComponent<TweenPosition>().from = new Vector3(145f, -220f, 0f);
            rightFrame.GetComponent<TweenPosition>().to = new Vector3(145f, 220f, 0f);
            rightFrame.GetComponent<TweenPosition>().duration = 6f;
            // Reset restarts both tweens from their new from positions at y = -220 instead of
            // continuing the horizontal slide.
            if (flag == true)
            {
                leftFrame.GetComponent<TweenPosition>().Reset();
                rightFrame.GetComponent<TweenPosition>().Reset();
                flag = false;
            }
            rightFrame.GetComponent<TweenPosition>().Play(true);
            leftFrame.GetComponent<TweenPosition>().Play(true);
        }
        if (time2 > 3f)
        {
            foreach (UISprite sp in frame_01)
            {
                sp.gameObject.GetComponent<TweenColor>().enabled = true;
            }
        }
        // On the frame time2 passes 9 s, the block above has just enabled frame_01's color tweens;
        // this block runs after it and disables them again, then clears time2 and flag for the
        // next cycle.
        if (time2 > 9f)
        {
            leftFrame.GetComponent<TweenPosition>().Reset();
            rightFrame.GetComponent<TweenPosition>().Reset();
            foreach (UISprite sp2 in frame_02)
            {
                sp2.gameObject.GetComponent<TweenColor>().Reset();
            }
            foreach (UISprite sp1 in frame_01)
            {
                sp1.gameObject.GetComponent<TweenColor>().enabled = false;
            }
            time2 = 0f;
            flag = true;
        }

    }
}
