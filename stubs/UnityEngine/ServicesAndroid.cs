// Stand-in for the Unity engine: AndroidJavaObject, AndroidJavaClass and AndroidJNI (no Java here: calls log and return empty values).
using System;

namespace UnityEngine
{
    public partial class AndroidJavaObject : IDisposable
    {
        protected string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
        }

        /// <summary>
        /// No Java is called in this stub: each call only logs. Calls that return a value get,
        /// through Empty, an empty string, a new object of the requested Android Java type, or the
        /// type's default value. Unity invokes the Java method through JNI.
        /// </summary>
        public void Call(string methodName, params object[] args)
        {
            Note("Call", methodName);
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            Note("Call", methodName);
            return Empty<ReturnType>(methodName);
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Note("CallStatic", methodName);
        }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            Note("CallStatic", methodName);
            return Empty<ReturnType>(methodName);
        }

        public FieldType Get<FieldType>(string fieldName)
        {
            Note("Get", fieldName);
            return Empty<FieldType>(fieldName);
        }

        public void Set<FieldType>(string fieldName, FieldType val)
        {
            Note("Set", fieldName);
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            Note("GetStatic", fieldName);
            return Empty<FieldType>(fieldName);
        }

        public void SetStatic<FieldType>(string fieldName, FieldType val)
        {
            Note("SetStatic", fieldName);
        }

        public IntPtr GetRawObject()
        {
            return IntPtr.Zero;
        }

        public IntPtr GetRawClass()
        {
            return IntPtr.Zero;
        }

        public void Dispose()
        {
        }

        private void Note(string kind, string member)
        {
            Debug.Log("AndroidJava " + kind + " " + className + "." + member + " (no Java on this host)");
        }

        // Strings come back empty and Java objects as further stand-ins, so chained calls go on.
        private static T Empty<T>(string member)
        {
            if (typeof(T) == typeof(string))
            {
                return (T)(object)string.Empty;
            }
            if (typeof(T) == typeof(AndroidJavaClass))
            {
                return (T)(object)new AndroidJavaClass(member);
            }
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject(member);
            }
            return default(T);
        }
    }

    public partial class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }

    public partial class AndroidJNI
    {
        public static int AttachCurrentThread()
        {
            return 0;
        }

        public static int DetachCurrentThread()
        {
            return 0;
        }
    }
}
