// Stand-in for the Unity engine: Debug (standard output and the Application log callbacks).
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace UnityEngine
{
    public partial class Debug
    {
        static readonly object s_lock = new object();
        static readonly ConcurrentQueue<(string, string, LogType)> s_pending = new ConcurrentQueue<(string, string, LogType)>();

        public static void Log(object message) { Write(Text(message), LogType.Log); }
        /// <summary>
        /// The context argument is ignored here. Unity uses it to link the message to that object
        /// in the Editor console.
        /// </summary>
        public static void Log(object message, Object context) { Write(Text(message), LogType.Log); }
        public static void LogWarning(object message) { Write(Text(message), LogType.Warning); }
        public static void LogWarning(object message, Object context) { Write(Text(message), LogType.Warning); }
        public static void LogError(object message) { Write(Text(message), LogType.Error); }
        public static void LogError(object message, Object context) { Write(Text(message), LogType.Error); }
        public static void LogFormat(string format, params object[] args) { Write(string.Format(format, args), LogType.Log); }
        public static void LogWarningFormat(string format, params object[] args) { Write(string.Format(format, args), LogType.Warning); }
        public static void LogErrorFormat(string format, params object[] args) { Write(string.Format(format, args), LogType.Error); }
        public static void LogException(Exception exception) { LogException(exception, null); }
        public static void LogException(Exception exception, Object context)
        {
            if (exception == null) return;
            Write(exception.GetType().Name + ": " + exception.Message, LogType.Exception, exception.StackTrace ?? "");
        }

        static string Text(object message) { return message == null ? "Null" : message.ToString(); }

        static void Write(string condition, LogType type, string stackTrace = null)
        {
            string prefix = type == LogType.Log ? "" : type == LogType.Warning ? "Warning: " : type == LogType.Exception ? "" : "Error: ";
            lock (s_lock)
            {
                Console.Out.WriteLine(prefix + condition);
                if (type == LogType.Exception) Console.Out.WriteLine(stackTrace);
            }
            if (!Application.HasLogCallbacks) return;
            if (stackTrace == null) stackTrace = new System.Diagnostics.StackTrace(2, true).ToString();
            var main = Engine.s_mainThread;
            // As with Unity's logMessageReceived, callbacks run only on the main thread. Messages
            // from other threads wait in s_pending until FlushPending delivers them.
            if (main == null || main == Thread.CurrentThread) Application.InvokeLog(condition, stackTrace, type);
            else s_pending.Enqueue((condition, stackTrace, type));
        }

        internal static void FlushPending()
        {
            while (s_pending.TryDequeue(out var e)) Application.InvokeLog(e.Item1, e.Item2, e.Item3);
        }
    }
}
