/*
 * Flies a sprite from StartObject to EndObject. Setting FlyNow makes the next Update call
 * PlayAnimation once, which plays a sound, aims the sprite along the path and tweens this object's
 * position and scale over FlightPeriod.
 */
using UnityEngine;

public class FlightFly : MonoBehaviour
{
    public bool FlyNow;

    public UISprite FlightSprite;

    public GameObject StartObject;
    public GameObject EndObject;

    public UITweener.OnFinished onFinished;
    public float FlightPeriod;
    public Vector3 FlightScaleTo;
    public Vector3 FlightScaleFrom;
    void Update()
    {
        if (FlyNow)
        {
            PlayAnimation();
            FlyNow = false;
        }
    }

    public void PlayAnimation()
    {
        SoundMgr.get_single().play_se(SeType.FLIGHT_FLY);

        // Both endpoints are converted into the parent's local space, so they can be used as
        // localPosition values. Each is also moved 2 units along -z.
        Vector3 TempStationPosition = transform.parent.InverseTransformPoint(StartObject.transform.position) - Vector3.forward * 2;
        Vector3 TempTargetPosition = transform.parent.InverseTransformPoint(EndObject.transform.position) - Vector3.forward * 2;
        
        FlightSprite.enabled = true;
        FlightSprite.transform.localPosition = TempStationPosition;

        FlightSprite.transform.up = TempTargetPosition - TempStationPosition;

        TweenPosition.Begin(this.gameObject, FlightPeriod, TempTargetPosition).onFinished = onFinished;

        // A TweenScale must already be on this object. The first half eases in to FlightScaleTo,
        // and its finish callback starts the second half easing out to FlightScaleFrom, so the two
        // halves together last FlightPeriod.
        gameObject.GetComponent<TweenScale>().method = UITweener.Method.EaseIn;
        TweenScale.Begin(this.gameObject, FlightPeriod/2, FlightScaleTo).onFinished = delegate(UITweener tween)
        {
            TweenScale.Begin(this.gameObject, FlightPeriod / 2, FlightScaleFrom).method = UITweener.Method.EaseOut;
        };
    }
}
