// Stand-in for the NGUI 2 UI library: UIButtonColor, tints the target widget on hover and press.
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
    public GameObject tweenTarget;
    public Color hover = new Color(0.6f, 1f, 0.2f, 1f);
    public Color pressed = Color.grey;
    public float duration = 0.2f;

    protected Color mColor;
    protected bool mStarted;
    protected bool mHighlighted;

    /// <summary>
    /// The target's colour when idle, read from its UIWidget the first time it is needed.
    /// </summary>
    public Color defaultColor
    {
        get
        {
            Start();
            return mColor;
        }
        set
        {
            Start();
            mColor = value;
        }
    }

    protected void Start()
    {
        if (!mStarted)
        {
            mStarted = true;
            Init();
        }
    }

    protected virtual void OnEnable()
    {
        if (mStarted && mHighlighted)
        {
            OnHover(false);
        }
    }

    protected void OnDisable()
    {
        if (mStarted && tweenTarget != null)
        {
            TweenColor tc = tweenTarget.GetComponent<TweenColor>();
            if (tc != null)
            {
                tc.color = mColor;
                tc.enabled = false;
            }
        }
    }

    protected void Init()
    {
        if (tweenTarget == null)
        {
            tweenTarget = gameObject;
        }
        UIWidget widget = tweenTarget.GetComponent<UIWidget>();
        // Without a UIWidget this stub takes white, whereas NGUI reads the colour of a renderer's
        // material or a light, and otherwise warns and disables the component.
        mColor = widget != null ? widget.color : Color.white;
    }

    public virtual void OnPress(bool isPressed)
    {
        if (enabled)
        {
            Start();
            TweenColor.Begin(tweenTarget, duration, isPressed ? pressed : (mHighlighted ? hover : mColor));
        }
    }

    public virtual void OnHover(bool isOver)
    {
        if (enabled)
        {
            Start();
            TweenColor.Begin(tweenTarget, duration, isOver ? hover : mColor);
            mHighlighted = isOver;
        }
    }
}
