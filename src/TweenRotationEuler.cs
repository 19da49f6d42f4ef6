using UnityEngine;

/// <summary>
/// Tween the object's local rotation eulerAngles.
/// </summary>

[AddComponentMenu("NGUI/Tween/RotationEuler")]
public class TweenRotationEuler : UITweener
{
	public Vector3 from;
	public Vector3 to;
	
	Transform mTrans;

	public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }
	/// <summary>
	/// Rotation is done in local space.
	/// </summary>

	public Quaternion rotation { get { return cachedTransform.localRotation; } set { cachedTransform.localRotation = value; } }

	/// <summary>
	/// Tween's current value.
	/// </summary>

	protected override void OnUpdate (float factor, bool isFinished) { 
		cachedTransform.localRotation = Quaternion.Euler(Vector3.Lerp(from, to, factor));
	}

	/// <summary>
	/// Start the tweening operation.
	/// </summary>

	static public TweenRotationEuler Begin (GameObject go, float duration, Vector3 rot)
	{
		TweenRotationEuler comp = UITweener.Begin<TweenRotationEuler>(go, duration);
		// Starts from the current angles; these are read in the 0 to 360 range, so a negative
		// target can turn the long way.
		comp.from = comp.rotation.eulerAngles;
		comp.to = rot;

		// A zero duration jumps straight to the end and stops the tween.
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
