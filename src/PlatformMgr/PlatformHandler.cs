/*
 * Bridges to the Android Mobage activity and reads platform settings from Config and MainMgr.
 */
using UnityEngine;
using GameCore;
using NetworkFrame;

namespace PlatformMgr
{
    public class PlatformHandler : MonoSingle<PlatformHandler>
    {
        
        public void Create(int mode)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.mobage.android.unity3d.MobageUnitySDKActivity");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            // Calls the static Create method on the object returned by currentActivity, passing
            // mode; this works only on Android.
            jo.CallStatic<int>("Create", mode);
        }

        /// <summary>
        /// Both locale branches return MainMgr's GameMode cast to int, so the result is the same
        /// for every locale.
        /// </summary>
        public int GetServerMode()
        {
            int ret;

            if (Config.mCurLocal == Local.Local_CN ||
                Config.mCurLocal == Local.Local_TW)
            {
                ret = (int)(MainMgr.Instance.GameMode);
            }
            else
            {
                ret = (int)(MainMgr.Instance.GameMode);
            }

            return ret;
        }

        static public void GetAffcode(string msg)
        {
            if (Config.mCurLocal != Local.Local_CN && Config.mCurLocal == Local.Local_TW)
            {
            }
        }

        public void TapJoy(string msg)
        {
            if (Config.mCurLocal != Local.Local_CN && Config.mCurLocal == Local.Local_TW)
            {
            }
        }

        /// <summary>
        /// Stores the affcode received from the platform in Config.affcode for later use.
        /// </summary>
        public void GetAffcodeCallback(string affcode)
        {
            Config.affcode = affcode;
        }
    }
}
