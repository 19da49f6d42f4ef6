/*
 * Moves a slider toward a target value at speed per real second, ignoring time scale, and calls a
 * handler when it arrives. The first Show sets the value at once and calls the handler straight
 * away; later Shows animate. A target below the current value restarts the fill from 0.
 */
using UnityEngine;

using UIManager;
using GameCore;
using System;
using NetworkFrame;

using Object = UnityEngine.Object;

public class ActiveProgressController : IgnoreTimeScale
{
    public UISlider progress;
    public float speed = 0.2f;
    bool progressDirty = false;
    /// <summary>
    /// -1 marks "never shown", which makes the first Show skip the animation.
    /// </summary>
    float targetProgressValue = -1f;
    public delegate void ProgressStopHandler();
    ProgressStopHandler stopHandler;
    void Update()
    {
        if (progressDirty)
        {
            // Dropping from 0.8 to 0.3 resets to 0 this frame, then climbs; at speed 0.2 it
            // reaches 0.3 in 1.5 real seconds.
            if (progress.sliderValue > targetProgressValue)
            {
                progress.sliderValue = 0;
                return;
            }
            float time = UpdateRealTimeDelta();
            time *= speed;
            progress.sliderValue += time;
            if (progress.sliderValue >= targetProgressValue)
            {
                // The value is clamped to the target so it never overshoots, then animation stops
                // and the handler runs once.
                progress.sliderValue = targetProgressValue;
                progressDirty = false;
                if (stopHandler != null)
                {
                    stopHandler();
                }
            }
        }
    }

    public void Show(float v, ProgressStopHandler handler)
    {
        v = Mathf.Clamp01(v);
        if (targetProgressValue == -1f)
        {
            targetProgressValue = v;
            progress.sliderValue = targetProgressValue;
            if (handler != null)
            {
                handler();
            }
        }
        else
        {
            targetProgressValue = v;
            progressDirty = true;
            // A newer Show replaces the pending handler, so only the latest caller is notified.
            stopHandler = handler;
        }
    }
}
