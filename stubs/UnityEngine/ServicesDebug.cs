// Stand-in for the Unity engine: Debug (log to the console and to the registered log callback) and LogType.
using System;
using System.Diagnostics;

namespace UnityEngine
{
    /// <summary>
    /// Every Debug log call prints one line to standard output and hands the same text and trace to
    /// Application's log callback. Plain logs get no prefix; other types are prefixed with their
    /// bracketed type name. Unlike Unity, the context object is always ignored and isDebugBuild is
    /// always true. Break prints a line rather than pausing, and the DrawLine, DrawRay and
    /// ClearDeveloperConsole calls do nothing.
    /// </summary>
    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public sealed partial class Debug
    {
        private static readonly object consoleGate = new object();

        public static bool isDebugBuild { get { return true; } }

        public static void Log(object message)
        {
            Write(LogType.Log, message);
        }

        public static void Log(object message, Object context)
        {
            Write(LogType.Log, message);
        }

        public static void LogWarning(object message)
        {
            Write(LogType.Warning, message);
        }

        public static void LogWarning(object message, Object context)
        {
            Write(LogType.Warning, message);
        }

        public static void LogError(object message)
        {
            Write(LogType.Error, message);
        }

        public static void LogError(object message, Object context)
        {
            Write(LogType.Error, message);
        }

        public static void LogFormat(string format, params object[] args)
        {
            Write(LogType.Log, string.Format(format, args));
        }

        public static void LogWarningFormat(string format, params object[] args)
        {
            Write(LogType.Warning, string.Format(format, args));
        }

        public static void LogErrorFormat(string format, params object[] args)
        {
            Write(LogType.Error, string.Format(format, args));
        }

        public static void LogException(Exception exception)
        {
            LogException(exception, null);
        }

        public static void LogException(Exception exception, Object context)
        {
            if (exception == null)
            {
                Write(LogType.Exception, "NullReferenceException: exception is null");
                return;
            }
            string condition = exception.GetType().Name + ": " + exception.Message;
            string trace = exception.StackTrace ?? string.Empty;
            Exception inner = exception.InnerException;
            while (inner != null)
            {
                trace += "\nRethrow as " + inner.GetType().Name + ": " + inner.Message + "\n" + inner.StackTrace;
                inner = inner.InnerException;
            }
            Emit(LogType.Exception, condition, trace);
        }

        public static void Assert(bool condition)
        {
            if (!condition)
            {
                Write(LogType.Assert, "Assertion failed");
            }
        }

        public static void Assert(bool condition, object message)
        {
            if (!condition)
            {
                Write(LogType.Assert, message);
            }
        }

        public static void DrawLine(Vector3 start, Vector3 end)
        {
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration)
        {
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration)
        {
        }

        public static void Break()
        {
            Write(LogType.Log, "Debug.Break");
        }

        public static void ClearDeveloperConsole()
        {
        }

        private static void Write(LogType type, object message)
        {
            string condition = message == null ? "Null" : message.ToString();
            string trace = string.Empty;
            if (Application.HasLogCallback)
            {
                bool withFiles = type == LogType.Error || type == LogType.Assert || type == LogType.Exception;
                trace = new StackTrace(2, withFiles).ToString();
            }
            Emit(type, condition, trace);
        }

        private static void Emit(LogType type, string condition, string trace)
        {
            lock (consoleGate)
            {
                string prefix = type == LogType.Log ? string.Empty : "[" + type + "] ";
                Console.Out.WriteLine(prefix + condition);
                if (type == LogType.Exception && trace.Length > 0)
                {
                    Console.Out.WriteLine(trace);
                }
                Console.Out.Flush();
            }
            Application.CallLogCallback(condition, trace, type);
        }
    }
}
