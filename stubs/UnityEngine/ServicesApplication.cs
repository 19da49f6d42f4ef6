// Stand-in for the Unity engine: Application, Screen, SystemInfo, QualitySettings, Caching, Handheld and their enums.
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        OSXWebPlayer = 3,
        OSXDashboardPlayer = 4,
        WindowsWebPlayer = 5,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        PS3 = 9,
        XBOX360 = 10,
        Android = 11,
        NaCl = 12,
        LinuxPlayer = 13,
        FlashPlayer = 15,
        MetroPlayerX86 = 18,
        MetroPlayerX64 = 19,
        WP8Player = 20,
        MetroPlayerARM = 21,
        BlackBerryPlayer = 22,
        TizenPlayer = 23
    }

    public enum ThreadPriority
    {
        Low = 0,
        BelowNormal = 1,
        Normal = 2,
        High = 4
    }

    public enum FullScreenMovieControlMode
    {
        Full = 0,
        Minimal = 1,
        CancelOnInput = 2,
        Hidden = 3
    }

    public enum FullScreenMovieScalingMode
    {
        None = 0,
        AspectFit = 1,
        AspectFill = 2,
        Fill = 3
    }

    public sealed partial class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        // Set by Quit(); the host ends its frame loop when it sees it.
        public static bool quitRequested;

        private static RuntimePlatform? platformValue;
        private static string persistentPath;
        private static LogCallback logCallback;
        private static LogCallback logCallbackThreaded;
        [ThreadStatic] private static int callbackDepth;

        /// <summary>
        /// Unity's platform is read-only and reports the platform actually running. This stub reads
        /// the GAME_PLATFORM environment variable once, falls back to Android when it is missing or
        /// can't be parsed, and also allows the value to be set.
        /// </summary>
        public static RuntimePlatform platform
        {
            get
            {
                if (!platformValue.HasValue)
                {
                    RuntimePlatform parsed = RuntimePlatform.Android;
                    string env = Environment.GetEnvironmentVariable("GAME_PLATFORM");
                    if (!string.IsNullOrEmpty(env) && !Enum.TryParse<RuntimePlatform>(env.Trim(), true, out parsed))
                    {
                        parsed = RuntimePlatform.Android;
                    }
                    platformValue = parsed;
                }
                return platformValue.Value;
            }
            set { platformValue = value; }
        }

        /// <summary>
        /// In this stub isEditor is always false and isPlaying always true, however the code is
        /// run.
        /// </summary>
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static bool isMobilePlatform
        {
            get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer || platform == RuntimePlatform.WP8Player; }
        }

        public static string unityVersion { get { return "4.6.9f1"; } }
        public static int targetFrameRate = -1;
        public static bool runInBackground;

        public static string persistentDataPath
        {
            get
            {
                if (persistentPath == null)
                {
                    string env = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                    if (string.IsNullOrEmpty(env))
                    {
                        string home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
                        env = Path.Combine(home, ".local", "share", "basketball-cards");
                    }
                    persistentPath = Path.GetFullPath(env);
                }
                Directory.CreateDirectory(persistentPath);
                return persistentPath;
            }
            set { persistentPath = string.IsNullOrEmpty(value) ? null : Path.GetFullPath(value); }
        }

        // The folder that holds Resources, as Assets does in the editor.
        public static string dataPath
        {
            get
            {
                string resources = EngineHost.ResourcesPath;
                if (string.IsNullOrEmpty(resources))
                {
                    return AppContext.BaseDirectory.TrimEnd('/', '\\');
                }
                string parent = Path.GetDirectoryName(Path.GetFullPath(resources).TrimEnd('/', '\\'));
                return parent ?? resources;
            }
        }

        public static string streamingAssetsPath { get { return dataPath + "/StreamingAssets"; } }

        public static string temporaryCachePath
        {
            get
            {
                string path = Path.Combine(Path.GetTempPath(), "basketball-cards-cache");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>
        /// Only logs in this stub; Unity opens the URL in the system browser.
        /// </summary>
        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL: " + url);
        }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            quitRequested = true;
        }

        public static void RegisterLogCallback(LogCallback handler)
        {
            logCallback = handler;
        }

        public static void RegisterLogCallbackThreaded(LogCallback handler)
        {
            logCallbackThreaded = handler;
        }

        internal static bool HasLogCallback
        {
            get { return logCallback != null || logCallbackThreaded != null; }
        }

        internal static void CallLogCallback(string condition, string stackTrace, LogType type)
        {
            if (callbackDepth > 8)
            {
                return;
            }
            callbackDepth++;
            try
            {
                LogCallback threaded = logCallbackThreaded;
                if (threaded != null)
                {
                    threaded(condition, stackTrace, type);
                }
                LogCallback handler = logCallback;
                if (handler != null)
                {
                    handler(condition, stackTrace, type);
                }
            }
            catch (Exception e)
            {
                Console.Out.WriteLine("[Exception] in log callback: " + e);
            }
            finally
            {
                callbackDepth--;
            }
        }
    }

    public sealed partial class Screen
    {
        private static int screenWidth = 960;
        private static int screenHeight = 640;

        /// <summary>
        /// Fixed at 960 by 640 until SetResolution is called, and dpi is always 160, whereas Unity
        /// reports the real display.
        /// </summary>
        public static int width { get { return screenWidth; } }
        public static int height { get { return screenHeight; } }
        public static float dpi { get { return 160f; } }
        public static bool fullScreen = true;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            screenWidth = width;
            screenHeight = height;
            fullScreen = fullscreen;
        }
    }

    public sealed partial class SystemInfo
    {
        // A SHA-1 of the data path: stable for one install, different for another.
        public static string deviceUniqueIdentifier
        {
            get
            {
                byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(Application.persistentDataPath));
                return Convert.ToHexString(hash).ToLowerInvariant();
            }
        }

        public static string deviceModel { get { return "Stand-in Device"; } }
        public static string deviceName { get { return Environment.MachineName; } }
        /// <summary>
        /// Fixed values in this stub; Unity reports the device's actual memory sizes.
        /// </summary>
        public static int systemMemorySize { get { return 2048; } }
        public static int graphicsMemorySize { get { return 512; } }
        public static int processorCount { get { return Environment.ProcessorCount; } }
        public static string operatingSystem { get { return "Android OS (stand-in on " + RuntimeInformation.OSDescription + ")"; } }
    }

    public sealed partial class QualitySettings
    {
        private static int level = 1;

        public static string[] names { get { return new string[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" }; } }

        public static int GetQualityLevel()
        {
            return level;
        }

        public static void SetQualityLevel(int index)
        {
            SetQualityLevel(index, true);
        }

        public static void SetQualityLevel(int index, bool applyExpensiveChanges)
        {
            level = Mathf.Clamp(index, 0, names.Length - 1);
        }
    }

    public sealed partial class Caching
    {
        public static bool enabled = true;

        /// <summary>
        /// In this stub CleanCache always reports success and IsVersionCached always returns false,
        /// since nothing is cached.
        /// </summary>
        public static bool CleanCache()
        {
            return true;
        }

        public static bool IsVersionCached(string url, int version)
        {
            return false;
        }
    }

    public sealed partial class Handheld
    {
        public static bool PlayFullScreenMovie(string path)
        {
            return PlayFullScreenMovie(path, Color.black, FullScreenMovieControlMode.Full, FullScreenMovieScalingMode.AspectFit);
        }

        public static bool PlayFullScreenMovie(string path, Color bgColor)
        {
            return PlayFullScreenMovie(path, bgColor, FullScreenMovieControlMode.Full, FullScreenMovieScalingMode.AspectFit);
        }

        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
        {
            return PlayFullScreenMovie(path, bgColor, controlMode, FullScreenMovieScalingMode.AspectFit);
        }

        /// <summary>
        /// Only logs and returns true at once in this stub; Unity plays the movie full screen.
        /// </summary>
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
        {
            Debug.Log("Handheld.PlayFullScreenMovie: " + path + " (" + controlMode + ")");
            return true;
        }

        /// <summary>
        /// Only logs here; Unity vibrates the device.
        /// </summary>
        public static void Vibrate()
        {
            Debug.Log("Handheld.Vibrate");
        }
    }
}
