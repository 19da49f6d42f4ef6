// Stand-in for the NGUI 2 UI library: UIStretch, scales its transform to a fraction of the screen (or a container).
using UnityEngine;

public class UIStretch : MonoBehaviour
{
    public enum Style
    {
        None,
        Horizontal,
        Vertical,
        Both,
        BasedOnHeight,
        BasedOnWidth,
    }

    public Camera uiCamera;
    public UIWidget widgetContainer;
    public UIPanel panelContainer;
    public Style style = Style.None;
    public Vector2 relativeSize = Vector2.one;

    void Update()
    {
        if (style == Style.None) return;
        // uiCamera is ignored here and the full screen size is used; NGUI takes the size of the
        // camera's pixel rectangle.
        float width = Screen.width;
        float height = Screen.height;
        if (panelContainer != null && panelContainer.clipping != UIDrawCall.Clipping.None)
        {
            Vector4 cr = panelContainer.clipRange;
            width = cr.z;
            height = cr.w;
        }
        else if (widgetContainer != null)
        {
            Vector2 size = widgetContainer.localSize;
            width = size.x;
            height = size.y;
        }

        Transform t = transform;
        Vector3 scale = t.localScale;
        switch (style)
        {
            case Style.Horizontal:
                scale.x = relativeSize.x * width;
                break;
            case Style.Vertical:
                scale.y = relativeSize.y * height;
                break;
            case Style.Both:
                scale.x = relativeSize.x * width;
                scale.y = relativeSize.y * height;
                break;
            case Style.BasedOnHeight:
                scale.x = relativeSize.x * height;
                scale.y = relativeSize.y * height;
                break;
            case Style.BasedOnWidth:
                scale.x = relativeSize.x * width;
                scale.y = relativeSize.y * width;
                break;
        }
        if (t.localScale != scale) t.localScale = scale;
    }
}
