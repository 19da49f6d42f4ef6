// Stand-in support for the platform SDK stand-ins (KNPlatform, Mobage, Tapjoy): runs their answers on a later frame, as the SDKs' native sides call back.
using System;
using System.Collections.Generic;
using UnityEngine;

public class SdkCallbackRunner : MonoBehaviour
{
    private static SdkCallbackRunner mInstance = null;

    private readonly List<Action> mPending = new List<Action>();

    public static void Post(Action answer)
    {
        if (!mInstance)
        {
            GameObject obj = new GameObject("SdkCallbackRunner");
            DontDestroyOnLoad(obj);
            mInstance = obj.AddComponent<SdkCallbackRunner>();
        }
        mInstance.mPending.Add(answer);
    }

    void Update()
    {
        if (mPending.Count == 0)
        {
            return;
        }
        List<Action> due = new List<Action>(mPending);
        mPending.Clear();
        for (int i = 0; i < due.Count; i++)
        {
            due[i]();
        }
    }
}
