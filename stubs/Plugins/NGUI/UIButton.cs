// Stand-in for the NGUI 2 UI library (with the game's additions): UIButton, a UIButtonColor that can be disabled (collider off, target and label greyed, background sprite swapped).
using UnityEngine;

public class UIButton : UIButtonColor
{
    public Color disabledColor = Color.grey;

    /// <summary>
    /// The caption; found among the children by Awake when not set. Disabling greys it.
    /// </summary>
    public UILabel Label;

    /// <summary>
    /// Sprite names the target's UISprite shows when the button is enabled / disabled (empty: unchanged).
    /// </summary>
    public string EnabledSpriteName;
    public string DisabledSpriteName;

    // Used only when the object has no collider to switch.
    [SerializeField] bool mEnabledWithoutCollider = true;

    bool mAwake;
    Color mLabelColor = Color.white;

    /// <summary>
    /// Whether the button takes input: its collider's enabled flag, as NGUI's raycasts only hit enabled colliders.
    /// </summary>
    public bool isEnabled
    {
        get
        {
            Collider col = GetComponent<Collider>();
            if (col != null)
            {
                return col.enabled;
            }
            return mEnabledWithoutCollider;
        }
        set
        {
            Awake();
            if (isEnabled == value)
            {
                return;
            }
            Collider col = GetComponent<Collider>();
            if (col != null)
            {
                col.enabled = value;
            }
            else
            {
                mEnabledWithoutCollider = value;
            }
            UpdateColor(value, false);
        }
    }

    /// <summary>
    /// Finds the label and remembers its colour; callers may run it early, it works once.
    /// </summary>
    public void Awake()
    {
        if (mAwake)
        {
            return;
        }
        mAwake = true;
        if (Label == null)
        {
            Label = GetComponentInChildren<UILabel>();
        }
        if (Label != null)
        {
            mLabelColor = Label.color;
        }
    }

    protected override void OnEnable()
    {
        if (isEnabled)
        {
            base.OnEnable();
        }
        else
        {
            UpdateColor(false, true);
        }
    }

    public override void OnHover(bool isOver)
    {
        if (isEnabled)
        {
            base.OnHover(isOver);
        }
    }

    public override void OnPress(bool isPressed)
    {
        if (isEnabled)
        {
            base.OnPress(isPressed);
        }
    }

    /// <summary>
    /// Shows the enabled or disabled look: target colour (at once or over 0.15 s), label colour and sprite.
    /// </summary>
    public void UpdateColor(bool shouldBeEnabled, bool immediate)
    {
        Awake();
        Start();
        if (tweenTarget == null)
        {
            return;
        }
        Color c = shouldBeEnabled ? defaultColor : disabledColor;
        TweenColor tc = TweenColor.Begin(tweenTarget, 0.15f, c);
        if (immediate)
        {
            tc.color = c;
            tc.enabled = false;
        }

        if (Label != null)
        {
            if (!shouldBeEnabled && !Label.color.Equals(disabledColor))
            {
                mLabelColor = Label.color;
            }
            Label.color = shouldBeEnabled ? mLabelColor : disabledColor;
        }
        string spriteName = shouldBeEnabled ? EnabledSpriteName : DisabledSpriteName;
        if (!string.IsNullOrEmpty(spriteName))
        {
            UISprite sprite = tweenTarget.GetComponent<UISprite>();
            if (sprite != null)
            {
                sprite.spriteName = spriteName;
            }
        }
    }
}
