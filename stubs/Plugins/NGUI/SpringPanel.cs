// Stand-in for the NGUI 2 UI library: SpringPanel, springs a clipped panel to a target position (clip area follows).
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
    public delegate void OnFinished();

    public Vector3 target = Vector3.zero;
    public float strength = 10f;

    public OnFinished onFinished;

    float mThreshold = 0f;

    /// <summary>Starts (or retargets) the spring on the panel object; onFinished is cleared for the caller to set.</summary>
    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null) sp = go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.strength = strength;
        sp.onFinished = null;
        sp.mThreshold = 0f;
        sp.enabled = true;
        return sp;
    }

    void Update()
    {
        float delta = Time.unscaledDeltaTime;
        Transform t = transform;
        Vector3 before = t.localPosition;
        if (mThreshold == 0f) mThreshold = Mathf.Max((target - before).magnitude * 0.005f, 0.01f);
        Vector3 after = NGUIMath.SpringLerp(before, target, strength, delta);
        bool done = (after - target).magnitude <= mThreshold;
        if (done) after = target;
        t.localPosition = after;

        Vector3 offset = after - before;
        UIPanel panel = GetComponent<UIPanel>();
        if (panel != null)
        {
            Vector4 cr = panel.clipRange;
            cr.x -= offset.x;
            cr.y -= offset.y;
            panel.clipRange = cr;
        }
        UIDraggablePanel drag = GetComponent<UIDraggablePanel>();
        if (drag != null) drag.UpdateScrollbars(false);

        if (done)
        {
            enabled = false;
            if (onFinished != null) onFinished();
        }
    }
}
