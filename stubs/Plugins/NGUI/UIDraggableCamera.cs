// Stand-in for the NGUI 2 UI library: UIDraggableCamera, a camera moved by dragging, kept over the bounds of a root.
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class UIDraggableCamera : MonoBehaviour
{
    public Transform rootForBounds;
    public Vector2 scale = Vector2.one;
    public float scrollWheelFactor = 0f;
    public UIDraggablePanel.DragEffect dragEffect = UIDraggablePanel.DragEffect.MomentumAndSpring;
    public bool smoothDragStart = true;
    public float momentumAmount = 35f;

    public Camera cachedCamera
    {
        get { return GetComponent<Camera>(); }
    }

    /// <summary>The offset (world space) that keeps the camera's view over rootForBounds' widgets.</summary>
    public Vector3 CalculateConstrainOffset()
    {
        Camera cam = cachedCamera;
        if (rootForBounds == null || cam == null) return Vector3.zero;
        Bounds b = NGUIMath.CalculateAbsoluteWidgetBounds(rootForBounds);
        if (b.size.x == 0f && b.size.y == 0f) return Vector3.zero;
        float halfH = cam.orthographicSize;
        float halfW = halfH * cam.aspect;
        Vector3 pos = transform.position;
        Vector2 viewMin = new Vector2(pos.x - halfW, pos.y - halfH);
        Vector2 viewMax = new Vector2(pos.x + halfW, pos.y + halfH);
        Vector2 offset = NGUIMath.ConstrainRect(viewMin, viewMax, b.min, b.max);
        return new Vector3(offset.x, offset.y, 0f);
    }

    public bool ConstrainToBounds(bool immediate)
    {
        Vector3 offset = CalculateConstrainOffset();
        if (offset.magnitude > 0f)
        {
            // The immediate flag is ignored, so the camera always jumps. NGUI moves it at once
            // only when immediate, and otherwise springs it into place.
            transform.position += offset;
            return true;
        }
        return false;
    }

    public void Press(bool isPressed)
    {
        if (!isPressed && rootForBounds != null) ConstrainToBounds(false);
    }

    /// <summary>Moves the camera against the drag (screen pixels taken as local units).</summary>
    public void Drag(Vector2 delta)
    {
        if (UICamera.currentTouch != null) UICamera.currentTouch.clickNotification = UICamera.ClickNotification.BasedOnDelta;
        // No momentum is built here, and smoothDragStart does not skip the first drag, unlike
        // NGUI.
        Vector2 offset = Vector2.Scale(delta, -scale);
        transform.localPosition += new Vector3(offset.x, offset.y, 0f);
        if (dragEffect != UIDraggablePanel.DragEffect.MomentumAndSpring) ConstrainToBounds(true);
    }

    public void Scroll(float delta)
    {
        if (!enabled || !NGUITools.GetActive(gameObject) || scrollWheelFactor == 0f) return;
        Vector2 offset = scale * (delta * scrollWheelFactor * 100f);
        transform.localPosition += new Vector3(offset.x, offset.y, 0f);
        ConstrainToBounds(true);
    }
}
