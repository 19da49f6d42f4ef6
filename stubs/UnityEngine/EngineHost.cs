// Stand-in for the Unity player's frame loop: the public hooks a host program uses to run the engine stand-in.
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        // One frame: Time, pending Start, Update, Invoke, coroutines, LateUpdate, OnGUI, end-of-frame coroutines, Destroy, Input.
        public static void Tick(float seconds)
        {
            CoreLoop.Tick(seconds);
        }

        // Destroys every scene object, drops all pending work, resets Time and empties the Resources cache (for tests).
        public static void Reset()
        {
            CoreLoop.Reset();
            Resources.ClearCache();
        }

        // The scene's root objects in creation order (a snapshot).
        public static IList<GameObject> Roots
        {
            get { return CoreLoop.Roots; }
        }

        // Sends a message such as OnApplicationQuit to every MonoBehaviour of every active object.
        public static void SendApplicationMessage(string methodName)
        {
            CoreLoop.SendApplicationMessage(methodName, null);
        }

        // The same with an argument, e.g. ("OnApplicationPause", true).
        public static void SendApplicationMessage(string methodName, object value)
        {
            CoreLoop.SendApplicationMessage(methodName, value);
        }
    }
}
