/*
 * Drives a scroll-style easing over real elapsed time. Scroll picks a curve, works out from the
 * distance how long a constant-speed middle part lasts, and starts rolling; Update then advances
 * time each frame and reports a progress factor through the callback. Every curve is built from f
 * - sin(2πf)/2π, whose slope is 0 at f = 0 and peaks at 2 at f = 0.5, so the linear parts run at
 * slope 2 to join it without a jump. When the chosen method's time runs out, the callback receives
 * (1, true) once and rolling stops.
 */
using UnityEngine;
/// <summary>
/// SlotMachine管理器
/// </summary>
public class SlotMachineMath : IgnoreTimeScale
{
    public enum Method { EaseInLinerOut, EaseInOut, EaseInLiner, EaseIn, Wait, Immediately }

    public Method method;

    public float easeTime;

    public float easeDistance;

    public delegate void ScrollCallBack(float percent, bool finished);

    ScrollCallBack scrollCallBack;

    bool IsRolling = false;

    float time = 0f;

    float linerTime;

    float linerDistance;

    void Update()
    {
        if (IsRolling)
        {
            float factor = -1f;

            switch (method)
            {
                case Method.EaseInLinerOut:
                    if (time <= easeTime + linerTime)
                    {
                        factor = EaseInLinerOut(time / easeTime, linerTime / easeTime);
                    }
                    else
                    {
                        IsRolling = false;
                    }
                    break;
                case Method.EaseInOut:
                    if (time <= easeTime )
                    {
                        factor = EaseInOut(time / easeTime);
                    }
                    else
                    {
                        IsRolling = false;
                    }
                    break;
                case Method.EaseInLiner:
                    // EaseInLiner uses only the accelerating half of the ease, so it ends after
                    // half of easeTime plus the linear time.
                    if (time <= easeTime/2 + linerTime)
                    {
                        factor = EaseInLiner(time / easeTime, linerTime / easeTime);
                    }
                    else
                    {
                        IsRolling = false;
                    }
                    break;
                case Method.EaseIn:
                    if (time <= easeTime)
                    {
                        factor = EaseIn(time / easeTime);
                    }
                    else
                    {
                        IsRolling = false;
                    }
                    break;
                case Method.Wait:
                    // Wait only lets linerTime, the durTime given to Scroll, elapse without
                    // progress callbacks, then finishes like the others.
                    if (time <= linerTime)
                    {
                        time = time + UpdateRealTimeDelta();
                        return;
                    }
                    else
                    {
                        IsRolling = false;
                    }
                    break;
            }

            if (!IsRolling)
            {
                scrollCallBack(1f, true);
            }
            else
            {
                scrollCallBack(factor, false);
                // Time advances after the callback, so the first report is for time 0, which gives
                // factor 0.
                time = time + UpdateRealTimeDelta();
            }
        }
    }

    public void Scroll(float distance, float durTime, Method method, ScrollCallBack scrollCallBack)
    {
        this.scrollCallBack = scrollCallBack;
        this.method = method; ;

        switch (method)
        {
            case Method.EaseInLinerOut:
                {
                    // The eased part covers easeDistance in easeTime, and the linear part runs at
                    // twice that average speed; distance 300, easeDistance 100 and easeTime 1 give
                    // linerDistance 200, linerTime 1 and a total roll of 2.
                    linerDistance = Mathf.Abs(distance) - easeDistance;
                    linerTime = easeTime * linerDistance / easeDistance / 2;

                    IsRolling = true;
                    time = 0f;
                    OnEnable();
                    break;
                }
            case Method.EaseInLiner:
                {
                    linerDistance = Mathf.Abs(distance) - easeDistance;
                    linerTime = easeTime * linerDistance / easeDistance / 2; //二分之一慢速时间转化为线性时间

                    IsRolling = true;
                    time = 0f;
                    OnEnable();
                    break;
                }
            case Method.EaseInOut:
                {
                    IsRolling = true;
                    time = 0f;
                    OnEnable();
                    break;
                }
            case Method.EaseIn:
                {
                    IsRolling = true;
                    time = 0f;
                    OnEnable();
                    break;
                }
            case Method.Wait:
                {
                    linerTime = durTime;

                    IsRolling = true;
                    time = 0f;
                    OnEnable();
                    break;
                }
            case Method.Immediately:
                {
                    // No rolling state is set; the finish callback fires straight from Scroll.
                    scrollCallBack(1f, true);
                    break;
                }
        }
    }
    /// <summary>
    /// 加线性区
    /// </summary>
    public float EaseInLinerOut( float fac , float linerFac )
    {
        float Factor2 = 2.0f * Mathf.PI; // sin参数
        float lineTime = 2; // 线性区加速倍数
        // The raw curve covers 1 for the two eased halves plus 2 * linerFac for the linear part,
        // so with linerFac 1 it ends at 3 and is divided back to 1.
        float factor = 1f + lineTime * linerFac;//标化后总体系数

        fac = Mathf.Clamp(fac , 0 , 1f + linerFac );

        //加速
        if ( fac < 0.5f )
        {
            fac = fac - Mathf.Sin(fac * Factor2) / Factor2; ;
        }
        //线性
        else if ( fac < 0.5f + linerFac)
        {
            fac = 0.5f + lineTime * (fac - 0.5f);
        }
        //减速
        else
        {
            // Shifts back by linerFac to resume the sine curve's second half, adding the 2 *
            // linerFac covered linearly; at fac = 0.5 + linerFac both branches give 0.5 + 2 *
            // linerFac.
            fac = lineTime * linerFac + (fac - linerFac) - Mathf.Sin((fac - linerFac) * Factor2) / Factor2;
        }

        fac = fac / factor;

        return fac;
    }

    /// <summary>
    /// 正弦曲线插值
    /// </summary>
    public float EaseInOut(float fac)
    {
        float fTime = fac;

        fTime = Mathf.Clamp(fTime, 0.0f, 1.0f);
        // Gives 0 at 0, 0.5 at 0.5 and 1 at 1, slow at both ends.
        fTime = fTime - Mathf.Sin(fTime * 2.0f * Mathf.PI) / (2.0f * Mathf.PI);
        return fTime;
    }
    public float EaseInLiner( float fac , float linerFac )
    {
        float Factor2 = 2.0f * Mathf.PI; // sin参数
        float lineTime = 2; // 线性区加速倍数
        // There is no decelerating half, so the total is 0.5 from the ease plus 2 * linerFac.
        float factor = 0.5f + lineTime * linerFac;//标化后总体系数

        fac = Mathf.Clamp(fac, 0, 0.5f + linerFac);

        //加速
        if (fac < 0.5f)
        {
            fac = fac - Mathf.Sin(fac * Factor2) / Factor2; ;
        }
        //线性
        else 
        {
            fac = 0.5f + lineTime * (fac - 0.5f);
        }


        fac = fac / factor;

        return fac;

    }
    public float EaseIn(float fac)
    {
        float Factor2 = 2.0f * Mathf.PI; // sin参数

        // Uses only the first half of the sine curve, whose value at 0.5 is 0.5, which is why it
        // divides by 0.5 to reach 1.
        fac = Mathf.Clamp(fac, 0, 0.5f);

        fac = fac - Mathf.Sin(fac * Factor2) / Factor2;

        fac = fac / 0.5f;

        return fac;
    }
}
