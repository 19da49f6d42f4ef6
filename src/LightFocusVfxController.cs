/*
 * Plays a staged light-focus effect on this object's sprite. Play shows the sprite and starts the
 * first scale and alpha tweens. VfxStep2 optionally shakes shakeObj, moves the sprite forward by
 * zOffset, starts the second pair of tweens and calls the first callback, and VfxStep3 calls the
 * second callback. Reset, also run from Start, hides the sprite, rewinds and disables all four
 * tweens and undoes the z move.
 */
using UnityEngine;

public class LightFocusVfxController : MonoBehaviour
{
    public delegate void LightFocusCb(string msg);

    public TweenScale tweenScale1;
    public TweenAlpha tweenAlpha1;
    LightFocusCb lightCb1;

    public TweenScale tweenScale2;
    public TweenAlpha tweenAlpha2;
    LightFocusCb lightCb2;

    public GameObject shakeObj;
    public Vector3 shakeAmount;
    public float shakeDuration;
    public float zOffset;
    /// <summary>
    /// Records that VfxStep2 added zOffset, so Reset subtracts it only once: z 0 with zOffset 5
    /// becomes 5, returns to 0, and a second Reset leaves it at 0.
    /// </summary>
    private bool hasFixOffset;

    void Awake()
    {
        
    }

    void Start()
    {
        Reset();
    }

    public void Reset()
    {
        gameObject.GetComponent<UISprite>().enabled = false;

        tweenScale1.Reset();
        tweenAlpha1.Reset();
        tweenScale2.Reset();
        tweenAlpha2.Reset();
        
        tweenScale1.enabled = false;
        tweenAlpha1.enabled = false;
        tweenScale2.enabled = false;
        tweenAlpha2.enabled = false;

        if (hasFixOffset)
        {
            gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, 
                gameObject.transform.localPosition.y, 
                gameObject.transform.localPosition.z - zOffset);
        }
        hasFixOffset = false;
    }

    /// <summary>
    /// Callbacks set here are called from VfxStep2 and VfxStep3; a null callback leaves that step
    /// silent.
    /// </summary>
    public void SetDel1(LightFocusCb cb)
    {
        lightCb1 = cb;
    }

    public void SetDel2(LightFocusCb cb)
    {
        lightCb2 = cb;
    }

    public void Play()
    {
        gameObject.GetComponent<UISprite>().enabled = true;

        VfxStep1();
    }

    public void VfxStep1()
    {
        tweenScale1.Play(true);
        tweenAlpha1.Play(true);
    }

    public void VfxStep2()
    {
        if (shakeObj != null)
        {
            iTween.ShakePosition(shakeObj, shakeAmount, shakeDuration);
        }

        gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, 
            gameObject.transform.localPosition.y, 
            gameObject.transform.localPosition.z + zOffset);

        hasFixOffset = true;

        tweenScale2.Play(true);
        tweenAlpha2.Play(true);

        if (lightCb1 != null)
        {
            lightCb1(string.Empty);
        }        
    }

    public void VfxStep3()
    {
        if (lightCb2 != null)
        {
            lightCb2(string.Empty);
        }
        
    }
}
