// Stand-in for the NGUI 2 UI library: UISlider, a 0..1 value shown by a foreground and reported to listeners.
using UnityEngine;

public class UISlider : MonoBehaviour
{
    public enum Direction
    {
        Horizontal,
        Vertical,
    }

    public delegate void OnValueChange(float val);

    public static UISlider current;

    public Transform foreground;
    public Transform thumb;
    public Direction direction = Direction.Horizontal;
    public GameObject eventReceiver;
    public string functionName = "OnSliderChange";
    public OnValueChange onValueChange;
    public int numberOfSteps = 0;

    [HideInInspector][SerializeField] float rawValue = 1f;
    [HideInInspector][SerializeField] Vector2 mSize = Vector2.zero;

    /// <summary>
    /// The value 0..1 (snapped to numberOfSteps); a change updates the foreground, then sends functionName(value) to
    /// eventReceiver and calls onValueChange.
    /// </summary>
    public float sliderValue
    {
        get
        {
            float val = rawValue;
            if (numberOfSteps > 1) val = Mathf.Round(val * (numberOfSteps - 1)) / (numberOfSteps - 1);
            return val;
        }
        set { Set(value, false); }
    }

    public Vector2 fullSize
    {
        get { return mSize; }
        set { mSize = value; }
    }

    void Awake()
    {
        if (foreground != null && mSize == Vector2.zero)
        {
            Vector3 s = foreground.localScale;
            mSize = new Vector2(s.x, s.y);
        }
    }

    void Start()
    {
        Set(rawValue, true);
    }

    void Set(float input, bool force)
    {
        float val = Mathf.Clamp01(input);
        if (val < 0.001f) val = 0f;
        float prev = sliderValue;
        rawValue = val;
        float next = sliderValue;
        if (force || prev != next)
        {
            UpdateVisuals(next);
            if (force) return;
            current = this;
            if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
            {
                eventReceiver.SendMessage(functionName, next, SendMessageOptions.DontRequireReceiver);
            }
            if (onValueChange != null) onValueChange(next);
            current = null;
        }
    }

    void UpdateVisuals(float val)
    {
        if (foreground == null) return;
        UISprite sprite = foreground.GetComponent<UISprite>();
        if (sprite != null && sprite.type == UISprite.Type.Filled)
        {
            sprite.fillAmount = val;
        }
        else if (mSize != Vector2.zero)
        {
            Vector3 s = foreground.localScale;
            if (direction == Direction.Horizontal) s.x = mSize.x * val;
            else s.y = mSize.y * val;
            foreground.localScale = s;
        }
        if (thumb != null)
        {
            Vector3 pos = thumb.localPosition;
            Vector3 fp = foreground.localPosition;
            if (direction == Direction.Horizontal) pos.x = fp.x + mSize.x * val;
            else pos.y = fp.y + mSize.y * val;
            thumb.localPosition = pos;
        }
    }

    // A press on the slider (its collider) moves the value to the pressed point, as NGUI's
    // UISlider does: the point's offset from the foreground's start over the full size.
    void OnPress(bool pressed)
    {
        // Only a press moves the value in this stub; NGUI's UISlider also follows drags and arrow
        // keys.
        if (!pressed || foreground == null || mSize == Vector2.zero) return;
        Vector3 local = transform.InverseTransformPoint(UICamera.lastHit.point);
        Vector3 start = foreground.localPosition;
        sliderValue = direction == Direction.Horizontal ? (local.x - start.x) / mSize.x : (local.y - start.y) / mSize.y;
    }

    public void ForceUpdate()
    {
        Set(rawValue, true);
    }
}
