using UnityEngine;

/// <summary>
/// Attaching this script to a child of a UIDraggablePanel will make it so dragging on the specified object will drag the entire panel.
/// </summary>

[ExecuteInEditMode]
[AddComponentMenu("NGUI/Interaction/Drag Panel Contents")]
public class UIDragPanelContents : MonoBehaviour {
    public UIDraggablePanel draggablePanel;

    // Legacy functionality
    [SerializeField][HideInInspector] private UIPanel panel;

    /// <summary>
    /// A legacy serialized panel wins: its UIDraggablePanel is used or added, then the field is
    /// cleared. The search through the parents waits until Start.
    /// </summary>
    void Awake ()
    {
        // If we have a panel specified, get the draggable panel from it instead
        if (panel != null)
        {
            if (draggablePanel == null)
            {
                draggablePanel = panel.GetComponent<UIDraggablePanel>();

                if (draggablePanel == null)
                {
                    draggablePanel = panel.gameObject.AddComponent<UIDraggablePanel>();
                }
            }
            panel = null;
        }
    }

    void Start ()
    {
        if (draggablePanel == null)
        {
            draggablePanel = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
        }
    }

    /// <summary>
    /// Input is forwarded only while this component is enabled, its object is active and a
    /// draggable panel was found.
    /// </summary>
    void OnPress (bool pressed)
    {
        if (enabled && NGUITools.GetActive(gameObject) && draggablePanel != null)
        {
            draggablePanel.Press(pressed);
        }
    }

    void OnDrag (Vector2 delta)
    {
        if (enabled && NGUITools.GetActive(gameObject) && draggablePanel != null)
        {
            draggablePanel.Drag();
        }
    }

    void OnScroll(float delta)
    {
        if (enabled && NGUITools.GetActive(gameObject) && draggablePanel != null) draggablePanel.Scroll(delta);
    }
}
