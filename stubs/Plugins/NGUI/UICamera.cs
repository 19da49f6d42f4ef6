// Stand-in for the NGUI 2 UI library: UICamera, the event system state (the host plays the taps and drags through Tap, Drag or Notify).
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class UICamera : MonoBehaviour
{
    public enum ClickNotification
    {
        None,
        Always,
        BasedOnDelta,
    }

    /// <summary>One mouse button or finger: where it is, how far it moved and what it pressed.</summary>
    public class MouseOrTouch
    {
        public Vector2 pos;
        public Vector2 lastPos;
        public Vector2 delta;
        public Vector2 totalDelta;
        public Camera pressedCam;
        public GameObject current;
        public GameObject pressed;
        public GameObject dragged;
        public float clickTime = 0f;
        public ClickNotification clickNotification = ClickNotification.Always;
        public bool touchBegan = true;
        public bool pressStarted = false;
        public bool dragStarted = false;
    }

    public static List<UICamera> list = new List<UICamera>();

    public static UICamera current = null;
    public static Camera currentCamera = null;
    public static int currentTouchID = -1;
    public static MouseOrTouch currentTouch = null;
    public static Vector2 lastTouchPosition = Vector2.zero;
    public static RaycastHit lastHit;
    public static GameObject hoveredObject;
    public static GameObject fallThrough;
    public static GameObject genericEventHandler;
    public static bool inputHasFocus = false;

    static GameObject mSel;

    public bool useMouse = true;
    public bool useTouch = true;
    public bool allowMultiTouch = true;
    public bool useKeyboard = true;
    public bool useController = true;
    public bool clipRaycasts = true;
    public float tooltipDelay = 1f;
    public float mouseDragThreshold = 4f;
    public float mouseClickThreshold = 10f;
    public float touchDragThreshold = 40f;
    public float touchClickThreshold = 40f;
    public float rangeDistance = -1f;

    public Camera cachedCamera
    {
        get { return GetComponent<Camera>(); }
    }

    public static Camera mainCamera
    {
        get
        {
            UICamera mouse = eventHandler;
            return mouse != null ? mouse.cachedCamera : null;
        }
    }

    public static UICamera eventHandler
    {
        get
        {
            for (int i = 0; i < list.Count; ++i)
            {
                UICamera cam = list[i];
                if (cam != null && cam.enabled && NGUITools.GetActive(cam.gameObject)) return cam;
            }
            return null;
        }
    }

    /// <summary>The selected object; changing it sends OnSelect(false) to the old one and OnSelect(true) to the new one.</summary>
    public static GameObject selectedObject
    {
        get { return mSel; }
        set
        {
            if (mSel == value) return;
            GameObject old = mSel;
            mSel = value;
            if (old != null) Notify(old, "OnSelect", false);
            if (mSel != null) Notify(mSel, "OnSelect", true);
        }
    }

    /// <summary>Sends the event to the object (only when it is active), and a copy to the generic handler.</summary>
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (!NGUITools.GetActive(go)) return;
        go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
        if (genericEventHandler != null && genericEventHandler != go)
        {
            genericEventHandler.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// For the host: what NGUI does when a finger taps the object: OnPress(true), the object becomes selected,
    /// OnPress(false), OnClick; lastHit and currentTouch describe that touch meanwhile.
    /// </summary>
    public static void Tap(GameObject go)
    {
        MouseOrTouch touch = Touch(go);
        if (touch == null) return;
        Notify(go, "OnPress", true);
        selectedObject = go;
        Notify(go, "OnPress", false);
        if (touch.clickNotification != ClickNotification.None) Notify(go, "OnClick", null);
        currentTouch = null;
        currentTouchID = -1;
    }

    /// <summary>
    /// For the host: a finger pressed on the object, moved by delta (screen pixels) and lifted: OnPress(true),
    /// OnDrag(delta) with currentTouch.delta and lastHit moved by it, OnPress(false); no click follows a drag.
    /// </summary>
    public static void Drag(GameObject go, Vector2 delta)
    {
        MouseOrTouch touch = Touch(go);
        if (touch == null) return;
        Notify(go, "OnPress", true);
        selectedObject = go;
        touch.dragged = go;
        touch.dragStarted = true;
        touch.clickNotification = ClickNotification.None;
        touch.delta = delta;
        touch.totalDelta = delta;
        touch.pos = touch.lastPos + delta;
        lastTouchPosition = touch.pos;
        if (currentCamera != null)
        {
            Vector3 screen = currentCamera.WorldToScreenPoint(lastHit.point);
            RaycastHit hit = lastHit;
            hit.point = currentCamera.ScreenToWorldPoint(new Vector3(screen.x + delta.x, screen.y + delta.y, screen.z));
            lastHit = hit;
        }
        Notify(go, "OnDrag", delta);
        Notify(go, "OnPress", false);
        currentTouch = null;
        currentTouchID = -1;
    }

    /// <summary>The touch on the object that Tap and Drag begin with, or null when the raycast reaches nothing there.</summary>
    static MouseOrTouch Touch(GameObject go)
    {
        if (!NGUITools.GetActive(go)) return null;
        // The raycast passes through a disabled collider, so a tap there reaches nothing.
        Collider collider = go.GetComponent<Collider>();
        if (collider != null && !collider.enabled) return null;
        MouseOrTouch touch = new MouseOrTouch();
        touch.pressedCam = currentCamera;
        touch.current = go;
        touch.pressed = go;
        touch.clickTime = Time.realtimeSinceStartup;
        RaycastHit hit = new RaycastHit();
        hit.point = go.transform.position;
        hit.collider = collider;
        lastHit = hit;
        if (currentCamera != null)
        {
            Vector3 screen = currentCamera.WorldToScreenPoint(hit.point);
            touch.pos = new Vector2(screen.x, screen.y);
            touch.lastPos = touch.pos;
            lastTouchPosition = touch.pos;
        }
        currentTouchID = 0;
        currentTouch = touch;
        return touch;
    }

    void Awake()
    {
        if (!list.Contains(this)) list.Add(this);
        if (current == null) current = this;
        if (currentCamera == null) currentCamera = cachedCamera;
    }

    void OnDestroy()
    {
        list.Remove(this);
        if (current == this)
        {
            current = list.Count > 0 ? list[0] : null;
            currentCamera = current != null ? current.cachedCamera : null;
        }
    }
}
