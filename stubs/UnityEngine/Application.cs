// Stand-in for the Unity engine: Application (paths from Engine, platform values, log callbacks, Quit).
using System;

namespace UnityEngine
{
    public partial class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        static LogCallback s_registered;
        public static event LogCallback logMessageReceived;
        [ThreadStatic] static bool s_inCallback;
        internal static string s_loadedLevelName = "";
        static int s_targetFrameRate = -1;

        public static void RegisterLogCallback(LogCallback handler) { s_registered = handler; }

        internal static void InvokeLog(string condition, string stackTrace, LogType type)
        {
            if (s_inCallback) return;
            s_inCallback = true;
            try
            {
                s_registered?.Invoke(condition, stackTrace, type);
                logMessageReceived?.Invoke(condition, stackTrace, type);
            }
            catch (Exception e) { Console.WriteLine("Exception in log callback: " + e); }
            finally { s_inCallback = false; }
        }
        internal static bool HasLogCallbacks { get { return s_registered != null || logMessageReceived != null; } }
        internal static void ResetCallbacks() { s_registered = null; logMessageReceived = null; }

        public static string dataPath { get { return Engine.dataPath; } }
        /// <summary>
        /// This gives the same path as dataPath, unlike Unity, which keeps streaming assets in a
        /// folder of their own.
        /// </summary>
        public static string streamingAssetsPath { get { return Engine.dataPath; } }
        public static string persistentDataPath { get { return Engine.persistentDataPath; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isEditor { get { return false; } }
        public static bool isMobilePlatform { get { return true; } }
        public static bool isPlaying { get { return true; } }
        public static string unityVersion { get { return "5.x"; } }
        public static int targetFrameRate { get { return s_targetFrameRate; } set { s_targetFrameRate = value; } }
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        public static string loadedLevelName { get { return s_loadedLevelName; } }

        /// <summary>
        /// This only logs the URL and opens nothing, unlike Unity.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
        public static void Quit() { Engine.RequestQuit(); }
    }
}
