// Stand-in for the Tapjoy Unity plug-in: connects and logs what it is asked; it has no offers, videos or points to give.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class TapjoyPlugin
{
    public static event Action connectCallSucceeded;
    public static event Action connectCallFailed;
    public static event Action<int> getTapPointsSucceeded;
    public static event Action getTapPointsFailed;
    public static event Action videoAdStarted;
    public static event Action videoAdFailed;
    public static event Action videoAdCompleted;

    // Answers connectCallSucceeded on a later frame.
    public static void RequestTapjoyConnect(string appId, string secretKey, Dictionary<string, object> flags)
    {
        Debug.Log("Tapjoy stand-in: connect app " + appId + " with " + (flags == null ? 0 : flags.Count) + " flags");
        SdkCallbackRunner.Post(delegate()
        {
            if (connectCallSucceeded != null)
            {
                connectCallSucceeded();
            }
        });
    }

    // Answers getTapPointsSucceeded(0) on a later frame.
    public static void GetTapPoints()
    {
        Debug.Log("Tapjoy stand-in: get tap points");
        SdkCallbackRunner.Post(delegate()
        {
            if (getTapPointsSucceeded != null)
            {
                getTapPointsSucceeded(0);
            }
        });
    }

    public static void GetDisplayAd()
    {
        Debug.Log("Tapjoy stand-in: get display ad");
    }

    public static void ShowOffers()
    {
        Debug.Log("Tapjoy stand-in: show offers");
    }

    public static void AppPause()
    {
        Debug.Log("Tapjoy stand-in: app pause");
    }

    public static void AppResume()
    {
        Debug.Log("Tapjoy stand-in: app resume");
    }
}
