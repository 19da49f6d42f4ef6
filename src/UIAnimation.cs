/*
 * Plays a flipbook on a sprite by choosing the frame from the fraction of the duration that has
 * passed. Play starts a run from time zero unless GameInfo.fast_mode is set. Update moves the time
 * forward each frame, and it either loops or stops at the end, hiding the sprite if hideLastFrame
 * is set. UITweeners on the sprite's object are turned off in Awake and restarted at the start of
 * each run. Stop and Contineu pause and resume without resetting the time.
 */
using UnityEngine;

public class UIAnimation : IgnoreTimeScale
{
    public UISprite sprite;
    public float duration;
    public Vector3 scaleOffset = Vector3.one;
    /// <summary>
    /// -1 means no frame has been shown yet, so the first Update always sets a frame.
    /// </summary>
    private int curIndex = -1;
    public bool hideFirstFrame;
    public bool hideLastFrame;
    public bool loop;
    public string[] frames;
    private bool isPlaying;
    private float curTime;
    private UITweener[] tweens;

    void Awake()
    {
        tweens = sprite.gameObject.GetComponents<UITweener>();
        foreach (UITweener tween in tweens)
        {
            tween.enabled = false;
        }
        // hideFirstFrame hides the sprite until Play starts a run.
        sprite.enabled = !hideFirstFrame;
    }

    void Update()
    {
        if (isPlaying)
        {
            if (curTime < duration)
            {
                // The tweens restart only when time is exactly zero, which is at Play and at each
                // loop restart.
                if (curTime == 0f && tweens != null)
                {
                    foreach (UITweener tween in tweens)
                    {
                        tween.Reset();
                        tween.enabled = true;
                    }
                }
                sprite.enabled = true;
                // With 8 frames and a duration of 0.4, a time of 0.25 gives index 5. Because time
                // stays below the duration here, the index stays below frames.Length.
                int index = (int)((curTime / duration) * frames.Length);
                if (curIndex != index)
                {
                    SetFrame(index);
                    curIndex = index;
                }
                curTime += Time.deltaTime;
            }
            else
            {
                if (loop)
                {
                    curTime = 0f;
                }
                else
                {
                    isPlaying = false;
                    sprite.enabled = !hideLastFrame;
                }
            }
        }
    }

    public void ResetAnimation()
    {
        curIndex = -1;
        SetFrame(0);
        isPlaying = false;
    }

    public void Play()
    {
        if (GameCore.GameInfo.fast_mode)
        {
            return;
        }
        isPlaying = true;
        curTime = 0f;
    }

    public void Stop()
    {
        isPlaying = false;
    }

    public void Contineu()
    {
        isPlaying = true;
    }

    public void Hide()
    {
        sprite.enabled = false;
    }

    public void Show()
    {
        sprite.enabled = true;
    }

    private void SetFrame(int index)
    {
        UIAtlas.Sprite temp = sprite.atlas.GetSprite(frames[index]);
        sprite.SetAtlasSprite(temp);
        sprite.Make3DPixelPerfect();
        // Multiplies the size that Make3DPixelPerfect gives by scaleOffset, for each axis
        // separately.
        sprite.transform.localScale = Vector3.Scale(sprite.transform.localScale, scaleOffset);

        curIndex = index;

    }
}
