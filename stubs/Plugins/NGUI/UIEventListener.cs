// Stand-in for the NGUI 2 UI library: UIEventListener, turns the UI messages an object receives into delegate calls.
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void FloatDelegate(GameObject go, float delta);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);
    public delegate void StringDelegate(GameObject go, string text);
    public delegate void ObjectDelegate(GameObject go, GameObject draggedObject);
    public delegate void KeyCodeDelegate(GameObject go, KeyCode key);

    public object parameter;

    public VoidDelegate onSubmit;
    public VoidDelegate onClick;
    public VoidDelegate onDoubleClick;
    public BoolDelegate onHover;
    public BoolDelegate onPress;
    public BoolDelegate onSelect;
    public FloatDelegate onScroll;
    public VectorDelegate onDrag;
    public ObjectDelegate onDrop;
    public StringDelegate onInput;
    public KeyCodeDelegate onKey;

    protected void OnSubmit()
    {
        if (onSubmit != null)
        {
            onSubmit(gameObject);
        }
    }

    protected void OnClick()
    {
        if (onClick != null)
        {
            onClick(gameObject);
        }
    }

    protected void OnDoubleClick()
    {
        if (onDoubleClick != null)
        {
            onDoubleClick(gameObject);
        }
    }

    protected void OnHover(bool isOver)
    {
        if (onHover != null)
        {
            onHover(gameObject, isOver);
        }
    }

    protected void OnPress(bool isPressed)
    {
        if (onPress != null)
        {
            onPress(gameObject, isPressed);
        }
    }

    protected void OnSelect(bool selected)
    {
        if (onSelect != null)
        {
            onSelect(gameObject, selected);
        }
    }

    protected void OnScroll(float delta)
    {
        if (onScroll != null)
        {
            onScroll(gameObject, delta);
        }
    }

    protected void OnDrag(Vector2 delta)
    {
        if (onDrag != null)
        {
            onDrag(gameObject, delta);
        }
    }

    protected void OnDrop(GameObject go)
    {
        if (onDrop != null)
        {
            onDrop(gameObject, go);
        }
    }

    protected void OnInput(string text)
    {
        if (onInput != null)
        {
            onInput(gameObject, text);
        }
    }

    protected void OnKey(KeyCode key)
    {
        if (onKey != null)
        {
            onKey(gameObject, key);
        }
    }

    /// <summary>
    /// The object's listener, added on first use.
    /// </summary>
    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null)
        {
            listener = go.AddComponent<UIEventListener>();
        }
        return listener;
    }
}
