/*
 * Reads device identifiers on Android through Unity's Java bridge. Each static method starts from
 * the UnityPlayer class's currentActivity, then either queries Settings.Secure through the
 * activity's content resolver or asks the activity for a system service ("phone" or "wifi") and
 * calls one getter on it. The methods share no state and can be called in any order. Each returns
 * whatever string the Java call yields, so the empty-string initial value is replaced on every
 * path that doesn't throw.
 */
using UnityEngine;


namespace GameCore
{
		public class AndroidSystemInfo
		{

				public static string GetAndroidID ()
				{
						string result = string.Empty;
		
						AndroidJavaClass up = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
						AndroidJavaObject currentActivity = up.GetStatic<AndroidJavaObject> ("currentActivity");
						AndroidJavaObject CR = currentActivity.Call<AndroidJavaObject> ("getContentResolver");
						AndroidJavaClass secure = new AndroidJavaClass ("android.provider.Settings$Secure");
						// getString is a static method of Settings.Secure, so it is called on the
						// class with the content resolver first and the "android_id" key second.
						result = secure.CallStatic<string> ("getString", CR, "android_id");
		
						return result;
				}
	
				public static string GetAndroidIMEI ()
				{
						string result = string.Empty;
		
						// Gets the TelephonyManager from the system service; the call may
						// return null. Reading it also needs
						// phone permission.
						AndroidJavaClass up = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
						AndroidJavaObject currentActivity = up.GetStatic<AndroidJavaObject> ("currentActivity");
						AndroidJavaObject phone = currentActivity.Call<AndroidJavaObject> ("getSystemService", "phone");
						result = phone.Call<string> ("getDeviceId");
		
						return result;
				}

				public static string GetAndroidIMSI ()
				{
						string result = string.Empty;
		
						AndroidJavaClass up = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
						AndroidJavaObject currentActivity = up.GetStatic<AndroidJavaObject> ("currentActivity");
						AndroidJavaObject phone = currentActivity.Call<AndroidJavaObject> ("getSystemService", "phone");
						// This uses the same TelephonyManager lookup as the IMEI method but reads
						// getSubscriberId instead of getDeviceId.
						result = phone.Call<string> ("getSubscriberId");
		
						return result;
				}
	
				public static string GetAndroidMacAddr ()
				{
						string result = string.Empty;
		
						AndroidJavaClass up = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
						AndroidJavaObject currentActivity = up.GetStatic<AndroidJavaObject> ("currentActivity");
						AndroidJavaObject wifiManager = currentActivity.Call<AndroidJavaObject> ("getSystemService", "wifi");
		
						result = wifiManager.Call<AndroidJavaObject> ("getConnectionInfo").Call<string> ("getMacAddress");

						return result;
				}
		}
}
