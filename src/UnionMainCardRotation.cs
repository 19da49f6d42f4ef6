/*
 * Drives a looping card carousel. Each card's phase in [0,1] is its index over Count plus one
 * shared offset, mDelta. Dragging moves mDelta by the hit-point travel since the press. Releasing
 * lerps mDelta in Update to the nearest multiple of 1/Count. UpdateControllers then wraps each
 * phase, ranks cards by how near their phase is to 0, and passes both values to each controller.
 */
using UnityEngine;
using System.Collections.Generic;

public class UnionMainCardRotation : MonoBehaviour
{
	#region Fields

	private const float mcDeltaFixedValue = 0.01f;

	public Vector3 HalfSizeVector = new Vector3(120, 44, 10);
	public Vector3 CardAlphaChangeVector = new Vector3(1, 0.75f, 0.3f);
	public Vector3 LightAlphaChangeVector = new Vector3(1, 0.75f, 0.3f);
	public Vector3 CardSizeVector = new Vector3(1, 0.9f, 0.8f);
	public Vector3 VfxSizeVector = new Vector3(0.3f, 0.4f, 1);

	public float momentumAmount = 1.5f;
	public float fixedYCoff = 0.5f;
	public float onCenterTime = 0.5f;

	public List<UnionMainCardController> ControllerList;
	public bool isVertical;
	public BoxCollider boxCollider;

	/// <summary>
	/// Parallel to ControllerList: each card's wrapped phase and its front-to-back rank, rebuilt by
	/// UpdateControllers.
	/// </summary>
	private List<float> mDeltaList = new List<float>();
	private List<int> mOrderList = new List<int>();
	private float mDelta;
	private float mDeltaOffset;
	private Vector3 beginMousePos;

	private bool mNeedOnCenter;
	private float mOnCenterTimeElapsed;
	private float mOnCenterSrcDelta;
	private float mOnCenterDestDelta;

	#endregion

	#region Methods

	void Start ()
	{
		for (int i = 0; i < ControllerList.Count; i++) {
			ControllerList [i].InitParams (this, fixedYCoff, HalfSizeVector, CardAlphaChangeVector, LightAlphaChangeVector, CardSizeVector, VfxSizeVector);
			// Cards start evenly spaced; with 4 cards the phases are 0, 0.25, 0.5 and 0.75.
			mDeltaList.Add (1.0f * i / ControllerList.Count); 
			mOrderList.Add (1);
		}

		mDelta = 0.0f;

		// Pushes the collider back by the cards' total depth; with a z half size of 10 and 5
		// cards, its center z becomes -45.
		boxCollider.center = new Vector3 (boxCollider.center.x, boxCollider.center.y, -HalfSizeVector.z * (ControllerList.Count - 0.5f));

		UpdateControllers ();
	}

	void Update ()
	{
		if (mNeedOnCenter) {
			mOnCenterTimeElapsed += Time.deltaTime;
			// Clamping makes the last lerp land exactly on the target, and snapping then stops.
			if (mOnCenterTimeElapsed > onCenterTime) {
				mOnCenterTimeElapsed = onCenterTime;
				mNeedOnCenter = false;
			}

			mDelta = Mathf.Lerp (mOnCenterSrcDelta, mOnCenterDestDelta, mOnCenterTimeElapsed / onCenterTime);

			mDelta = AdjustDelta (mDelta);
			UpdateControllers ();
		}
	}

	public void OnPress (bool pressed)
	{
		if (enabled && NGUITools.GetActive (gameObject)) {
			if (pressed) {
				mNeedOnCenter = false;
				beginMousePos = UICamera.lastHit.point;
				mDeltaOffset = mDelta;
			} else {
				mNeedOnCenter = true;
				mOnCenterTimeElapsed = 0;
				mOnCenterSrcDelta = mDelta;
				// Target is the nearest card step; with 5 cards, an mDelta of 0.33 gives
				// round(1.65)/5 = 0.4.
				mOnCenterDestDelta = Mathf.Round (mDelta * ControllerList.Count) / ControllerList.Count;
			}
		}
	}

	public void OnDrag (Vector2 delta)
	{
		if (enabled && NGUITools.GetActive (gameObject)) {
			Vector3 target = UICamera.lastHit.point;
			if (target == Vector3.zero) {
				return;
			}

			if (!isVertical) {
				// Dragging left (smaller x) raises mDelta; vertical mode uses the negated y
				// difference instead.
				mDelta = mDeltaOffset + (beginMousePos - target).x * momentumAmount;
			} else {
				mDelta = mDeltaOffset + -(beginMousePos - target).y * momentumAmount;
			}

			if (mDelta > 1.0f) {
				mDelta = AdjustDelta (mDelta);
			} else if (mDelta < 0.0f) {
				mDelta = AdjustDelta (mDelta);
			}

			UpdateControllers ();
			return;
		}
	}

	/// <summary>
	/// Wraps a phase into [0,1]: -0.3 becomes 0.7 and 1.3 becomes 0.3, while exactly 1 is left
	/// unchanged.
	/// </summary>
	private float AdjustDelta (float delta)
	{
		if (delta < 0) {
			delta -= (int)delta - 1;
		} else if (delta > 1) {
			delta -= (int)delta;
		}

		return delta;
	}

	/// <summary>
	/// Folds each phase to its distance from 0 around the loop, so 0.8 counts as 0.2. Returns 1
	/// when the first card is nearer the front, 0 on a tie and -1 otherwise.
	/// </summary>
	private int IsFront (float delta1, float delta2)
	{
		if (delta1 > 0.5f) {
			delta1 = 1 - delta1;
		}
		if (delta2 > 0.5f) {
			delta2 = 1 - delta2;
		}

		float delta = delta1 - delta2;

		if (delta < 0) {
			return 1;
		} else if (delta == 0) {
			return 0;
		} else {
			return -1;
		}
	}

	private bool IsOnCenter (float delta)
	{
		// Distance to the nearest card step; with 5 cards, 0.405 is 0.005 from 0.4 and so counts
		// as centered.
		float offset = delta - Mathf.Round (delta * ControllerList.Count) / ControllerList.Count;
		offset = Mathf.Abs (offset);
		if (offset < mcDeltaFixedValue) {
			return true;
		}

		return false;
	}

	public bool IsClickValid ()
	{
		return IsOnCenter (mDelta);
	}

	private void UpdateControllers ()
	{
		for (int i = 0; i < ControllerList.Count; i++) {
			mDeltaList [i] = mDelta + i * 1.0f / ControllerList.Count;
			mDeltaList [i] = AdjustDelta (mDeltaList [i]);
			mOrderList [i] = 1;
		}

		int delta;
		// A card's rank is 1 plus the number of cards it is in front of, so the front card gets
		// Count. Ties go to the lower index, which keeps every rank distinct.
		for (int i = 0; i < ControllerList.Count; i++) {
			for (int j = 0; j < ControllerList.Count; j++) {
				if (i == j) {
					continue;
				}
				delta = IsFront (mDeltaList [i], mDeltaList [j]);
				if (delta > 0) {
					mOrderList [i]++;
				} else if (delta == 0 && i < j) {
					mOrderList [i]++;
				}
			}
		}

		for (int i = 0; i < ControllerList.Count; i++) {
			// The front card gets true for both flags. Every other card gets the first flag when
			// its phase is below 0.5 and the last flag when its phase is above 0.5.
			ControllerList [i].UpdateState (mDeltaList [i], 
			                                mOrderList [i],
			                                mOrderList [i] == ControllerList.Count ? true : mDeltaList [i] < 0.5f,
			                                true,
			                                mOrderList [i] == ControllerList.Count ? true : mDeltaList [i] > 0.5f);
		}
	}
	#endregion
}
