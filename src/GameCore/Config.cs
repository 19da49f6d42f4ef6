using UnityEngine;

namespace GameCore
{
    /// <summary>
    /// Build and session settings. The defaults are those of a US release build; the login and
    /// server pages overwrite the mode and the versions.
    /// </summary>
    public static class Config
    {
        public static Local mCurLocal = Local.Local_US;
        public static DevelopMode mCurDevelopMode = DevelopMode.DM_Release;

        /// <summary>
        /// The UI is laid out for 960 x 640.
        /// </summary>
        public static float FixedWidth = 960f;
        public static float FixedHeight = 640f;

        /// <summary>
        /// True while the UI scales with the screen height; MainMgr.ScreenFit clears it for screens
        /// taller than 3:2, which then scale with the width.
        /// </summary>
        public static bool BaseHeght = true;

        /// <summary>
        /// The visible UI area in UI units: the fixed side plus the other side stretched to the
        /// screen's aspect.
        /// </summary>
        public static Vector2 ViewSize
        {
            get
            {
                float w = Screen.width;
                float h = Screen.height;
                if (w <= 0 || h <= 0)
                {
                    return new Vector2(FixedWidth, FixedHeight);
                }
                if (BaseHeght)
                {
                    return new Vector2(FixedHeight * w / h, FixedHeight);
                }
                return new Vector2(FixedWidth, FixedWidth * h / w);
            }
        }

        /// <summary>
        /// Downloaded resources and the local check list live here; the path ends with "/".
        /// </summary>
        public static string FilePath
        {
            get
            {
                string path = Application.persistentDataPath;
                if (!path.EndsWith("/"))
                {
                    path += "/";
                }
                return path;
            }
        }

        public static string affcode = string.Empty;

        public static PLATFORM curDevice
        {
            get
            {
                switch (Application.platform)
                {
                    case RuntimePlatform.Android:
                        return PLATFORM.ANDROID;
                    case RuntimePlatform.IPhonePlayer:
                        return PLATFORM.IOS;
                    case RuntimePlatform.WP8Player:
                        return PLATFORM.WP;
                    case RuntimePlatform.OSXEditor:
                    case RuntimePlatform.OSXPlayer:
                        return PLATFORM.MAC;
                    default:
                        return PLATFORM.WINDOWS;
                }
            }
        }

        public static int currentMainVersion = 33;
        public static int currentResVersion = 0;
        public static int currentServerResVersion = 0;

        public static int curHotFixVersion = 0;
        public static int curResHotFixVersion = 0;
        public static int curCheckListVersion = 0;

        /// <summary>
        /// Local Unix seconds minus server Unix seconds, set at check-in.
        /// </summary>
        public static int mServerClientTimeOffset = 0;
    }
}
