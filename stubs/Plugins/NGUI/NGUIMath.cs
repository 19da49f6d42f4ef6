// Stand-in for the NGUI 2 UI library: NGUIMath, rectangle conversions, widget bounds and springs.
using UnityEngine;

/// <summary>
/// Maps rectangles between bottom-left texture coordinates and top-left pixels, and finds widget
/// bounds by moving the four corners of each enabled, active widget into a root transform's space;
/// world bounds are built from those local bounds. Every SpringLerp overload blends by
/// SpringFactor, 1 - (1 - 0.001 × strength)^ms, with deltaTime capped at one second and ms its
/// rounded milliseconds.
/// </summary>
public static class NGUIMath
{
    /// <summary>Texture coordinates (0..1, origin bottom-left) to pixels (origin top-left).</summary>
    public static Rect ConvertToPixels(Rect rect, int width, int height, bool round)
    {
        float xMin = rect.xMin * width;
        float xMax = rect.xMax * width;
        float yMin = (1f - rect.yMax) * height;
        float yMax = (1f - rect.yMin) * height;
        if (round)
        {
            xMin = Mathf.Round(xMin);
            xMax = Mathf.Round(xMax);
            yMin = Mathf.Round(yMin);
            yMax = Mathf.Round(yMax);
        }
        return new Rect(xMin, yMin, xMax - xMin, yMax - yMin);
    }

    /// <summary>Pixels (origin top-left) to texture coordinates (0..1, origin bottom-left).</summary>
    public static Rect ConvertToTexCoords(Rect rect, int width, int height)
    {
        if (width == 0 || height == 0) return rect;
        float xMin = rect.xMin / width;
        float xMax = rect.xMax / width;
        float yMin = 1f - rect.yMax / height;
        float yMax = 1f - rect.yMin / height;
        return new Rect(xMin, yMin, xMax - xMin, yMax - yMin);
    }

    /// <summary>Bounds of the widgets under trans, in trans's own local space.</summary>
    public static Bounds CalculateRelativeWidgetBounds(Transform trans)
    {
        return CalculateRelativeWidgetBounds(trans, trans);
    }

    /// <summary>Bounds of the active widgets under child, in root's local space.</summary>
    public static Bounds CalculateRelativeWidgetBounds(Transform root, Transform child)
    {
        if (root == null || child == null) return new Bounds(Vector3.zero, Vector3.zero);
        UIWidget[] widgets = child.GetComponentsInChildren<UIWidget>();
        bool any = false;
        Vector3 vMin = Vector3.zero;
        Vector3 vMax = Vector3.zero;
        for (int i = 0; i < widgets.Length; ++i)
        {
            UIWidget w = widgets[i];
            if (w == null || !w.enabled || !NGUITools.GetActive(w.gameObject)) continue;
            Vector3 cMin;
            Vector3 cMax;
            w.GetLocalCorners(out cMin, out cMax);
            Transform wt = w.transform;
            for (int c = 0; c < 4; ++c)
            {
                Vector3 corner = new Vector3((c & 1) == 0 ? cMin.x : cMax.x, (c & 2) == 0 ? cMin.y : cMax.y, 0f);
                Vector3 p = root.InverseTransformPoint(wt.TransformPoint(corner));
                if (!any)
                {
                    vMin = p;
                    vMax = p;
                    any = true;
                }
                else
                {
                    vMin = Vector3.Min(vMin, p);
                    vMax = Vector3.Max(vMax, p);
                }
            }
        }
        if (!any) return new Bounds(Vector3.zero, Vector3.zero);
        Bounds b = new Bounds(vMin, Vector3.zero);
        b.Encapsulate(vMax);
        return b;
    }

    /// <summary>Bounds of the active widgets under trans, in world space.</summary>
    public static Bounds CalculateAbsoluteWidgetBounds(Transform trans)
    {
        if (trans == null) return new Bounds(Vector3.zero, Vector3.zero);
        Bounds local = CalculateRelativeWidgetBounds(trans, trans);
        Vector3 a = trans.TransformPoint(local.min);
        Vector3 b = trans.TransformPoint(local.max);
        Bounds result = new Bounds(a, Vector3.zero);
        result.Encapsulate(b);
        return result;
    }

    /// <summary>
    /// The offset that keeps the rectangle (minRect, maxRect) inside the area (minArea, maxArea); a rectangle larger
    /// than the area is kept covering it instead.
    /// </summary>
    public static Vector2 ConstrainRect(Vector2 minRect, Vector2 maxRect, Vector2 minArea, Vector2 maxArea)
    {
        return new Vector2(ConstrainAxis(minRect.x, maxRect.x, minArea.x, maxArea.x),
            ConstrainAxis(minRect.y, maxRect.y, minArea.y, maxArea.y));
    }

    static float ConstrainAxis(float min, float max, float areaMin, float areaMax)
    {
        if (max - min > areaMax - areaMin)
        {
            if (min > areaMin) return areaMin - min;
            if (max < areaMax) return areaMax - max;
            return 0f;
        }
        if (min < areaMin) return areaMin - min;
        if (max > areaMax) return areaMax - max;
        return 0f;
    }

    /// <summary>Fraction of the way a spring of that strength travels in deltaTime (NGUI's per-millisecond spring).</summary>
    public static float SpringFactor(float strength, float deltaTime)
    {
        if (deltaTime > 1f) deltaTime = 1f;
        float step = Mathf.Clamp01(0.001f * strength);
        int ms = Mathf.RoundToInt(deltaTime * 1000f);
        return 1f - Mathf.Pow(1f - step, ms);
    }

    public static float SpringLerp(float from, float to, float strength, float deltaTime)
    {
        return Mathf.Lerp(from, to, SpringFactor(strength, deltaTime));
    }

    public static Vector2 SpringLerp(Vector2 from, Vector2 to, float strength, float deltaTime)
    {
        return Vector2.Lerp(from, to, SpringFactor(strength, deltaTime));
    }

    public static Vector3 SpringLerp(Vector3 from, Vector3 to, float strength, float deltaTime)
    {
        return Vector3.Lerp(from, to, SpringFactor(strength, deltaTime));
    }

    public static Quaternion SpringLerp(Quaternion from, Quaternion to, float strength, float deltaTime)
    {
        return Quaternion.Slerp(from, to, SpringFactor(strength, deltaTime));
    }

    public static float SpringLerp(float strength, float deltaTime)
    {
        return SpringFactor(strength, deltaTime);
    }
}
