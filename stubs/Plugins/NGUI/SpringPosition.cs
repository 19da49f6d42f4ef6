// Stand-in for the NGUI 2 UI library: SpringPosition, eases the object towards a target position like a damped spring.
using UnityEngine;

public class SpringPosition : IgnoreTimeScale
{
    public delegate void OnFinished();

    public Vector3 target = Vector3.zero;
    public float strength = 10f;
    public bool worldSpace = false;
    public bool ignoreTimeScale = false;
    public GameObject eventReceiver;
    public string callWhenFinished;
    public OnFinished onFinished;

    float mThreshold;

    Vector3 current
    {
        get { return worldSpace ? transform.position : transform.localPosition; }
        set
        {
            if (worldSpace)
            {
                transform.position = value;
            }
            else
            {
                transform.localPosition = value;
            }
        }
    }

    protected void Update()
    {
        float delta = ignoreTimeScale ? UpdateRealTimeDelta() : Time.deltaTime;
        Vector3 pos = current;
        if (mThreshold == 0f)
        {
            mThreshold = (target - pos).magnitude * 0.001f;
        }

        // Closes the same share of the remaining distance per second, whatever the frame length.
        float t = 1f - Mathf.Exp(-strength * delta);
        pos = pos + (target - pos) * t;
        current = pos;

        if (mThreshold >= (target - pos).magnitude)
        {
            current = target;
            enabled = false;
            if (onFinished != null)
            {
                onFinished();
            }
            if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
            {
                eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    /// <summary>
    /// Gets or adds the spring on the object and sends it towards pos.
    /// </summary>
    public static SpringPosition Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPosition sp = go.GetComponent<SpringPosition>();
        if (sp == null)
        {
            sp = go.AddComponent<SpringPosition>();
        }
        sp.target = pos;
        sp.strength = strength;
        sp.onFinished = null;
        sp.mThreshold = 0f;
        sp.enabled = true;
        return sp;
    }
}
