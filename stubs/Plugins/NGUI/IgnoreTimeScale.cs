// Stand-in for the NGUI 2 UI library: IgnoreTimeScale, a behaviour that measures real (unscaled) time between its updates.
using UnityEngine;

public class IgnoreTimeScale : MonoBehaviour
{
    float mTimeStart;
    float mTimeDelta;
    bool mTimeStarted;

    /// <summary>
    /// Real seconds measured by the last UpdateRealTimeDelta call.
    /// </summary>
    public float realTimeDelta
    {
        get { return mTimeDelta; }
    }

    protected virtual void OnEnable()
    {
        mTimeStarted = true;
        mTimeDelta = 0f;
        mTimeStart = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// Real seconds since the previous call (0 on the first call after the behaviour was enabled).
    /// </summary>
    protected float UpdateRealTimeDelta()
    {
        float now = Time.realtimeSinceStartup;
        if (mTimeStarted)
        {
            mTimeDelta = Mathf.Max(0f, now - mTimeStart);
        }
        else
        {
            mTimeStarted = true;
            mTimeDelta = 0f;
        }
        mTimeStart = now;
        return mTimeDelta;
    }
}
