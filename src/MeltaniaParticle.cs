/*
 * Animates one sprite particle: after a delay it interpolates position, rotation, scale and color
 * over its lifetime, then hides itself and calls an end callback. SetInfo loads the parameters and
 * leaves the particle inactive; setting Active to true starts it, and Update advances it each
 * frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class MeltaniaParticle : MonoBehaviour
{
	public delegate void MeltaniaParticleEndCb(MeltaniaParticle np);

	public enum Style
	{
		Once,
		Loop
	}

	public UISprite Sprite;
	private int mIndex;

	private float mDelayTime;
	private float mLifeTime;

	private Vector3 mPositionFrom;
	private Vector3 mPositionTo;

	private Vector3 mRotationFrom;
	private Vector3 mRotationTo;

	private Vector3 mScaleFrom;
	private Vector3 mScaleTo;

	private Color mColorFrom;
	private Color mColorTo;

	private float mTimeElapsed = 0;
	private bool mActive = false;

	public Style style = Style.Loop;

	private MeltaniaParticleEndCb mEndCb = null;

	public bool Active
	{
		get { return mActive; }

		// Any assignment, true or false, restarts the timer and hides the sprite until the delay
		// passes.
		set
		{
			mActive = value;
			mTimeElapsed = 0;
			Sprite.enabled = false;
		}
	}

	public int Index
	{
		get { return mIndex; }

		set { mIndex = value; }
	}

	void Awake()
	{

	}

	// Use this for initialization
	void Start()
	{
		if (Sprite == null)
		{
			Sprite = transform.gameObject.GetComponent<UISprite>();	
		}
	}

	// Update is called once per frame
	void Update()
	{
		if (Active)
		{
			mTimeElapsed += Time.deltaTime;
			if (mTimeElapsed >= mDelayTime)
			{
				// This is true only on the frame where the delay is crossed, so the sprite is
				// enabled once.
				if (mTimeElapsed - Time.deltaTime < mDelayTime)
				{
					Sprite.enabled = true;
				}
				float lerp = (mTimeElapsed - mDelayTime) / mLifeTime;
				gameObject.transform.localPosition = Vector3.Lerp(mPositionFrom, mPositionTo, lerp);
				gameObject.transform.localEulerAngles = Vector3.Lerp(mRotationFrom, mRotationTo, lerp);
				gameObject.transform.localScale = Vector3.Lerp(mScaleFrom, mScaleTo, lerp);

				// Color reaches the target at mid-life and then returns: with delay 2, life 6 and
				// 3.5 s elapsed, lerp is 0.25 and the color is halfway to the target.
				if (lerp < 0.5f)
				{
					Sprite.color = Color.Lerp(mColorFrom, mColorTo, lerp * 2);
				}
				else
				{
					Sprite.color = Color.Lerp(mColorTo, mColorFrom, (lerp - 0.5f) * 2);
				}
			}

			if (mTimeElapsed > mDelayTime + mLifeTime)
			{
				// Deactivating before the callback keeps a callback that reactivates the particle
				// from being undone by this reset.
				Active = false;
				if (mEndCb != null)
				{
					mEndCb(this);
				}
			}
		}
	}

	public void SetInfo(float _delay_time, float _life_time, string _sprite_name, List<Vector3> _param_vec, List<float> _param_time, List<Color> _param_color, MeltaniaParticleEndCb _cb)
	{
		Sprite.spriteName = _sprite_name;
		Sprite.MakePixelPerfect();
		Sprite.enabled = false;
		mDelayTime = _delay_time;
		mLifeTime = _life_time;
		mEndCb = _cb;

		// _param_vec needs six entries: start and end position, start and end Euler angles, then
		// start and end scale factors, of which only x is read.
		mPositionFrom = _param_vec[0];
		mPositionTo = _param_vec[1];

		mRotationFrom = _param_vec[2];
		mRotationTo = _param_vec[3];

		// For example, a local scale of (32,32,1) times 0.25 gives (8,8,1) once z is forced to 1.
		mScaleFrom = Sprite.transform.localScale * _param_vec[4].x;
		mScaleFrom.z = 1;
		mScaleTo = Sprite.transform.localScale * _param_vec[5].x;
		mScaleTo.z = 1;

		mColorFrom = _param_color[0];
		mColorTo = _param_color[1];

		mEndCb = _cb;
		Active = false;
	}
}
