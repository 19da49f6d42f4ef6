using UnityEngine;

/// <summary>
/// Attaching this script to a child of a UIDraggableCamera will make it so dragging on the specified object will drag the entire camera.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Drag Camera")]
[ExecuteInEditMode]
public class UIDragCamera : IgnoreTimeScale
{
	public UIDraggableCamera draggableCamera;

	// Legacy functionality
	[SerializeField][HideInInspector] private Component target;

	/// <summary>
	/// A legacy serialized target wins: its UIDraggableCamera is used or added, then target is
	/// cleared so this happens once. Otherwise the nearest camera in the parents is used.
	/// </summary>
	void Awake ()
	{
		// If we have a target specified, get the draggable camera from it instead
		if (target != null)
		{
			if (draggableCamera == null)
			{
				draggableCamera = target.GetComponent<UIDraggableCamera>();

				if (draggableCamera == null)
				{
					draggableCamera = target.gameObject.AddComponent<UIDraggableCamera>();
				}
			}
			target = null;
		}
		else if (draggableCamera == null)
		{
			draggableCamera = NGUITools.FindInParents<UIDraggableCamera>(gameObject);
		}
	}

	/// <summary>
	/// Input is forwarded only while this component is enabled, its object is active and a camera
	/// was found.
	/// </summary>
	void OnPress (bool isPressed)
	{
		if (enabled && NGUITools.GetActive(gameObject) && draggableCamera != null)
		{
			draggableCamera.Press(isPressed);
		}
	}

	void OnDrag (Vector2 delta)
	{
		if (enabled && NGUITools.GetActive(gameObject) && draggableCamera != null)
		{
			draggableCamera.Drag(delta);
		}
	}

    void OnScroll(float delta)
    {
        if (enabled && NGUITools.GetActive(gameObject) && draggableCamera != null)
        {
            draggableCamera.Scroll(delta);
        }
    }
}
