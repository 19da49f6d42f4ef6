/*
 * Lays out a horizontal strip of cell containers under an NGUI grid inside a clipped panel. Each
 * frame it gives a pooled display object to every active container that falls inside the clip area
 * widened by one cell, and takes the object back when the container leaves. The nested list class
 * owns the containers, grows or hides them when Length changes, and shifts panel and clip range
 * together. Update maps each visible container to a 0–1 position across that band and drives its
 * child's offset, depth and scale from it. It also tracks the child nearest the middle, which
 * receives OnScrollCenter when the centering component finishes.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UIDragAnimation : MonoBehaviour {
	[Serializable]
	public class PoolObject {
		public GameObject obj;
		public bool isInUse;
	}
	
	[Serializable]
	public class DragElementList {
		public UIPanel panel;
		public UIDraggablePanel draggablePanel;
		public UIGrid grid;
		public GameObject cloneObj;
		/// <summary>
		/// Number of containers currently shown; Elements may hold more, with the extra ones kept
		/// inactive for reuse.
		/// </summary>
		private int length = 0;
		/// <summary>
		/// Captured in Start and restored when Length shrinks; MovePanel keeps the saved clip width
		/// and height.
		/// </summary>
		private Vector3 panelLocalPosition;
		private Vector4 clipRange;
		public Transform begin;
		public Transform end;
		
		private List<GameObject> elements = new List<GameObject>();
		
		/// <summary>
		/// Must run before Length or MovePanel, since both use the saved clip range; the template
		/// is hidden so only its copies appear.
		/// </summary>
		public void Start () {
			cloneObj.SetActive(false);
			panelLocalPosition = panel.transform.localPosition;
			clipRange = panel.clipRange;
			Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>>panelLocalPositionx:" + panelLocalPosition.x);
			Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>>panelLocalPositiony:" + panelLocalPosition.y);
			Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>>clipRangex:" + clipRange.x);
			Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>>clipRangey:" + clipRange.y);
		}
		public List<GameObject> Elements {
			get {
				return elements;
			}
		}
		
		/// <summary>
		/// Moves the panel and offsets the clip center by the opposite amount, so the visible
		/// window stays put on screen; absolute (-200,0,0) gives a clip center of (200,0).
		/// </summary>
		public void MovePanel (Vector3 absolute) {
			panel.transform.localPosition = absolute;
			Vector4 newClipRange = new Vector4(0, 0, clipRange.z, clipRange.w);
			newClipRange.x -= absolute.x;
			newClipRange.y -= absolute.y;
			panel.clipRange = newClipRange;
		}
		
		public int Length
        {
			get { return length; }
            set {
				// The begin and end markers are hidden when the list is empty and shown otherwise.
				if (value == 0) {
					begin.gameObject.SetActive(false);
					end.gameObject.SetActive(false);
				}else{
					begin.gameObject.SetActive(true);
					end.gameObject.SetActive(true);
				}
				// Growing reactivates containers already built, then copies the template under the
				// same parent up to value; going from 2 to 5 with 3 built reactivates index 2 and
				// creates 3 and 4.
				if (length < value) {
					begin.position = end.position = Vector3.zero;
					if (Elements.Count < value) {
						for (int i = length; i < Elements.Count; i++) {
							GameObject element = Elements[i];
							element.SetActive(true);
						}
						for (int i = Elements.Count; i < value; i++) {
							GameObject element = (GameObject)GameObject.Instantiate(cloneObj.gameObject);
							element.transform.name = "element:" + i;
							element.transform.parent = cloneObj.transform.parent;
							element.transform.localPosition = Vector3.zero;
							element.transform.localScale = Vector3.one;
							element.transform.localRotation = Quaternion.identity;
							element.SetActive(true);
							Elements.Add(element);
						}
					} else {
						for (int i = length; i < value; i++) {
							GameObject element = Elements[i];
							element.SetActive(true);
						}
					}
					// Lays the active containers out again so new copies are not left stacked at
					// zero.
					grid.Reposition();
				} else if (value < length) {
					for (int i = value; i < length; i++) {
						GameObject element = Elements[i];
						element.SetActive(false);
						element.transform.localPosition = Vector3.zero;
					}
					panel.transform.localPosition = panelLocalPosition;
					panel.clipRange = clipRange;
				}
				// The markers sit on the first and last shown containers; MoveLeft and MoveRight
				// read them as scroll limits.
				if (value > 0) {
					Debug.Log (">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>set being and end");
					begin.localPosition = elements [0].transform.localPosition;
					end.localPosition = elements [value - 1].transform.localPosition;
				}
				length = value;
			}
		}
		
		public void Tirm () {
			for (int i = Elements.Count; i < length; i++) {
				GameObject.DestroyImmediate(Elements[i].gameObject);
			}
		}
	}
	
	public DragElementList dragElementList;
	
	public GameObject pool;
	/// <summary>
	/// Filled once in Start from the children of pool; its size caps how many containers can show a
	/// child at once.
	/// </summary>
	private BetterList<PoolObject> poolObjects = new BetterList<PoolObject> ();
	
	/// <summary>
	/// When a flag is set, the child's x offset or uniform scale is interpolated between the start
	/// and middle values by the curve at the container's 0–1 position; otherwise the offset is zero
	/// and the scale one.
	/// </summary>
	public bool controlPosition;
	public float startPostion, middlePostion;
	public AnimationCurve positionCurve;
	public bool controlScale;
	public float startScale, middleScale;
	public AnimationCurve scaleCurve;
	public GameObject GetCloneObj()
	{
		return dragElementList.cloneObj;
	}
	
	public void SetLength(int length)
	{
		dragElementList.Length = length;
	}
	
	public UICenterOnChild centerOnChild;
	/// <summary>
	/// lastCenterChild is the child already sent OnScrollCenter; currentCenterChild is the one
	/// Update found nearest the middle.
	/// </summary>
	GameObject lastCenterChild =  null;
	GameObject currentCenterChild = null;
	/// <summary>
	/// Hooked to the centering component's finish callback in Awake, so each new centered child is
	/// notified once.
	/// </summary>
	public void CenterOnChild()
	{
		if(currentCenterChild != null && lastCenterChild != currentCenterChild){
			currentCenterChild.SendMessage("OnScrollCenter", SendMessageOptions.DontRequireReceiver);
			lastCenterChild = currentCenterChild;
		}
	}
	
	public void MoveLeft()
	{
		Debug.Log (dragElementList.begin.localPosition.x);
		Debug.Log (dragElementList.end.localPosition.x);
		// Does nothing once the panel is right of the first marker; otherwise springs the panel
		// one cell right and recenters when the spring ends.
		if (dragElementList.panel.transform.localPosition.x > dragElementList.begin.localPosition.x) {
			return;
		}
		SpringPanel.Begin(dragElementList.panel.gameObject,  Vector3.right *  dragElementList.grid.cellWidth + dragElementList.panel.transform.localPosition, 8).onFinished = ()=>{
			centerOnChild.Recenter();
		};
	}
	public void MoveRight()
	{
		// The last marker's x is negated because the panel must move left by that amount to bring
		// the last container into place.
		if (dragElementList.panel.transform.localPosition.x < -dragElementList.end.localPosition.x) {
			return;
		}
		SpringPanel.Begin(dragElementList.panel.gameObject,  Vector3.left * dragElementList.grid.cellWidth + dragElementList.panel.transform.localPosition, 8).onFinished = ()=>{
			centerOnChild.Recenter();
		};
	}
	
	/// <summary>
	/// Returns every pooled object, so disabling leaves no child attached to a container.
	/// </summary>
	void OnDisable () {
		Reset ();
	}
	
	void Awake () {
		if (centerOnChild != null) {
			centerOnChild.onFinished = CenterOnChild;
		}
	}
	
	/// <summary>
	/// Lays out the grid first so cell positions are current, then moves the panel left by index
	/// cells; index 3 with cellWidth 100 puts it at x -300.
	/// </summary>
	public void SetIndex (int index) {
		dragElementList.grid.Reposition();
		dragElementList.MovePanel(Vector3.left * dragElementList.grid.cellWidth * index);
		centerOnChild.Recenter();
		CenterOnChild();
	}
	
	void Start () {
		foreach (Transform child in pool.transform) {
			child.gameObject.SetActive(false);
			PoolObject poolObj = new PoolObject();
			poolObj.obj = child.gameObject;
			poolObj.isInUse = false;
			poolObjects.Add (poolObj);
		}
		poolObjects.Trim();
		dragElementList.Start();
	}

	void Update () {
		UIPanel panel = dragElementList.panel;
		Vector4 clipRange = panel.clipRange;
		Transform panelTransform = panel.transform;
		float cellWidth = dragElementList.grid.cellWidth;

		// The band starts half a cell left of the clip's left edge and spans the clip width plus
		// one cell; clip center 0, width 400, cell 100 gives baseX -250 and length 500, so a
		// container at x 0 maps to 0.5.
		float baseX = clipRange.x - clipRange.z / 2f - cellWidth / 2f;
		float length = clipRange.z + cellWidth;
		float minDistance = float.MaxValue;
		
		for (int i = 0, imax = dragElementList.Elements.Count; i < imax; ++i)
		{
			Transform container = dragElementList.Elements[i].transform;
			float distanceXArea = panelTransform.InverseTransformPoint( container.position ).x - baseX;
			float acturalX = distanceXArea / length;
			if (acturalX >= 0 && acturalX <= 1 && container.gameObject.activeSelf) {
				Transform child;
				// An empty container borrows a pooled object and passes its index through
				// OnScrollShow; if the pool is exhausted it stays empty and tries again next
				// frame.
				if (container.childCount == 0) {
					GameObject obj = Borrow ();
					if (obj != null) {
						child = obj.transform;
						child.parent = container;
						obj.SendMessage("OnScrollShow", i, SendMessageOptions.DontRequireReceiver);
					} else {
						child = null;
					}
				} else {
					child = container.GetChild (0);
				}
				if (child != null) {
					child.localPosition = controlPosition ? Vector3.right * Mathf.Lerp (startPostion, middlePostion, positionCurve.Evaluate (acturalX)) : Vector3.zero;	
					// Depth grows with distance from the middle, up to 50 at either edge, so the
					// centered child is nearest.
					child.localPosition = child.localPosition + Vector3.forward * Mathf.Abs(acturalX - 0.5f) * 100f;
					child.localScale = controlScale ? Vector3.one * Mathf.Lerp (startScale, middleScale, scaleCurve.Evaluate (acturalX)) : Vector3.one;
				}
				// The visible container nearest 0.5 becomes the candidate, which is null when that
				// container has no child.
				float tDistance = Mathf.Abs(acturalX - 0.5f);
				GameObject tObj = container.childCount > 0 ? container.GetChild(0).gameObject : null;
				if (tDistance < minDistance ) {
					currentCenterChild = tObj;
					minDistance = tDistance;
				}
			} else if (container.childCount > 0) {
				GameObject obj = container.GetChild(0).gameObject;
				obj.SendMessage("OnScrollHide", SendMessageOptions.DontRequireReceiver);
				GiveBack(obj);
			}
		}
		
		// When the nearest child changes, the previous one gets OnScrollOut and is cleared, so
		// CenterOnChild can notify the new one.
		if (lastCenterChild != currentCenterChild) {
			if (lastCenterChild != null) {
				lastCenterChild.SendMessage("OnScrollOut", SendMessageOptions.DontRequireReceiver);
			}
			lastCenterChild = null;
		}
	}
	
	/// <summary>
	/// Only objects found in the pool are reparented and released.
	/// </summary>
	void GiveBack(GameObject obj) {
		foreach (PoolObject poolObj in poolObjects) {
			if (poolObj.obj == obj) {
				obj.transform.parent = pool.transform;
				obj.SendMessage("OnScrollOut", SendMessageOptions.DontRequireReceiver);
				obj.SetActive(false);
				poolObj.isInUse = false;
				break;
			}
		}
	}
	
	/// <summary>
	/// Hands out the first free pooled object, activated, or null when every one is in use.
	/// </summary>
	GameObject Borrow () {
		foreach (PoolObject poolObj in poolObjects) {
			if (!poolObj.isInUse) {
				poolObj.isInUse = true;
				poolObj.obj.SetActive(true);
				return poolObj.obj;
			} 
		}
		return null;
	}
	
	/// <summary>
	/// Releases every pooled object regardless of its flag, so each gets OnScrollOut even if it was
	/// already free.
	/// </summary>
	void Reset () {
		if (lastCenterChild != null) {
			lastCenterChild.SendMessage("OnScrollOut", SendMessageOptions.DontRequireReceiver);
			lastCenterChild = null;
		}
		foreach (PoolObject poolObj in poolObjects) {
			poolObj.obj.transform.parent = pool.transform;
			poolObj.obj.SendMessage("OnScrollOut", SendMessageOptions.DontRequireReceiver);
			poolObj.obj.SetActive(false);
			poolObj.isInUse = false;
		}
	}
}
