/*
 * Applies curve-driven offset, depth and scale to the first child of each grid cell in a clipped
 * panel. The child is shown only while its cell lies within the clip width plus one cell. Each
 * Update also finds the nearest cell on each side of the clip center and the cell closest to it,
 * sending Select true to a newly centered cell and Select false to the previous one. ToLeft and
 * ToRight spring the panel to bring a neighbour to the center and ignore calls until OnSelect
 * clears the playing flag.
 */
using UnityEngine;

public class UIDragAnimationSimple : MonoBehaviour {
	
	public UIPanel panel;
	public UIDraggablePanel dragPanel;
	public UIGrid grid;

	public bool controlPosition;
	public float startPostion, middlePostion;
	public AnimationCurve positionCurve;
	public bool controlScale;
	public float startScale, middleScale;
	public AnimationCurve scaleCurve;
	public float springStrength = 8f;
	public UICenterOnChild center;
	/// <summary>
	/// Set while a spring from ToLeft or ToRight runs, cleared by OnSelect.
	/// </summary>
	bool isPlaying = false;
	
	GameObject toCenterLast;
	GameObject toCenter;
	GameObject toLeft;
	GameObject toRight;
	/// <summary>
	/// Signed distances of the chosen cells from the clip center, reset each frame; the left one is
	/// negative, the right one positive.
	/// </summary>
	float leftSmallest = float.MinValue;
	float rightSmallest = float.MaxValue;
	float centerSmallest = float.MaxValue;
	/// <summary>
	/// Keeps centering off until SetIndex, and runs one Update so the neighbours are known before
	/// any input.
	/// </summary>
	void Awake () {
		center.enabled = false;
		center.onFinished = OnSelect;
		Update ();
	}
	void Update () {
		
		Vector4 clipRange = panel.clipRange;
		Transform panelTransform = panel.transform;
		float cellWidth = grid.cellWidth;
		
		float length = clipRange.z + cellWidth;
		
		leftSmallest = float.MinValue;
		rightSmallest = float.MaxValue;
		centerSmallest = float.MaxValue;
		toLeft = null;
		toRight = null;
		toCenter =  null;
		for (int i = 0, imax = grid.transform.childCount; i < imax; ++i) {
			Transform container = grid.transform.GetChild(i);
			float distanceAt = panelTransform.InverseTransformPoint( container.position ).x - clipRange.x;
			// With width 400 and cell 100, a cell at the clip center gives (0 + 50 + 200) / 500 =
			// 0.5.
			float acturalX = (distanceAt + cellWidth / 2 + clipRange.z / 2 ) / length;
			if (container.childCount > 0) {
				Transform child = container.GetChild(0);

				if (acturalX >= 0 && acturalX <= 1 && container.gameObject.activeSelf) {
					if (!child.gameObject.activeSelf) {
						child.gameObject.SetActive (true);
					}
					child.localPosition = controlPosition ? Vector3.right * Mathf.Lerp (startPostion, middlePostion, positionCurve.Evaluate (acturalX)) : Vector3.zero;	
					child.localPosition = child.localPosition + Vector3.forward * Mathf.Abs(acturalX - 0.5f) * 100f;
					child.localScale = controlScale ? Vector3.one * Mathf.Lerp (startScale, middleScale, scaleCurve.Evaluate (acturalX)) : Vector3.one;

				} else if (child.gameObject.activeSelf) {
					child.gameObject.SetActive (false);
				}
			}
			// The 0.1 margin keeps the centered cell from counting as a neighbour.
			if (distanceAt < -0.1 && leftSmallest < distanceAt) {
				leftSmallest = distanceAt;
				toLeft = container.gameObject;
			}

			if (0.1 < distanceAt && distanceAt < rightSmallest ) {
				rightSmallest = distanceAt; 
				toRight = container.gameObject;
			}
			
			if (Mathf.Abs (distanceAt) < Mathf.Abs (centerSmallest) ) {
				centerSmallest = distanceAt;
				toCenter = container.gameObject;
			}
		}
		if (toCenter != null && toCenter.transform.childCount > 0) {
			Transform child = toCenter.transform.GetChild(0);
			// The centered child gets depth zero, overriding its distance-based depth.
			child.localPosition = new Vector3(child.localPosition.x, child.localPosition.y, 0);
		}
		if (toCenterLast != toCenter) {
			if (toCenter != null ) {
				toCenter.SendMessage("Select", true, SendMessageOptions.DontRequireReceiver);
			}
			if (toCenterLast != null) {
				toCenterLast.SendMessage("Select", false, SendMessageOptions.DontRequireReceiver);
			}
			toCenterLast = toCenter;
		}
	}
	public void ToLeft()
	{
		if (isPlaying) {
			return;
		}
		if (toRight != null) {
			isPlaying = true;
			// Moving the panel left by the right neighbour's distance brings that cell to the clip
			// center.
			SpringPanel.Begin (panel.gameObject, panel.transform.localPosition + Vector3.left * rightSmallest, springStrength).onFinished = OnSelect;
		}
	}
	public void ToRight()
	{
		if (isPlaying) {
			return;
		}
		if (toLeft != null) {
			isPlaying = true;
			SpringPanel.Begin (panel.gameObject, panel.transform.localPosition + Vector3.left * leftSmallest, springStrength).onFinished = OnSelect;
		}
	}
	public void SetIndex(int index)
	{
		Transform t = panel.transform;
		Vector4 clipRange = panel.clipRange;
		float x = grid.cellWidth * index;
		// Shifts the panel and clip center oppositely so the cell comes into view; index 2 with
		// cell 100 sets clip x to 200 and moves the panel by the old clip x minus 200.
		t.localPosition = new Vector3(t.localPosition.x + clipRange.x - x, t.localPosition.y, t.localPosition.z);
		clipRange.x = x;
		panel.clipRange = clipRange;
		center.enabled = true;
	}
	public void OnSelect () {
		isPlaying = false;
	}
}
