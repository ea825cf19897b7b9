// Stand-in for the Unity engine: small types (yield instructions, enums, attributes, Screen, SystemInfo, LayerMask, Profiler, QualitySettings, StackTraceUtility).
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public partial class YieldInstruction { }

    public sealed partial class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;
        internal readonly Stack<System.Collections.IEnumerator> m_stack = new Stack<System.Collections.IEnumerator>();
        internal System.Collections.IEnumerator m_root;
        internal string m_methodName;
        internal object m_wait;
        internal bool m_done;
        internal int m_lastFrame;
        internal Coroutine() { }
    }

    public partial class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// An operation is done from the start, so progress reads only 1, or 0 if m_isDone is
        /// cleared. Unity's progress rises between 0 and 1 while the work runs.
        /// </summary>
        internal bool m_isDone = true;
        public AsyncOperation() { }
        public bool isDone { get { return m_isDone; } }
        public float progress { get { return m_isDone ? 1f : 0f; } }
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }
    }

    public enum Space { World = 0, Self = 1 }
    public enum PrimitiveType { Sphere = 0, Capsule = 1, Cylinder = 2, Cube = 3, Plane = 4, Quad = 5 }
    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4, WindowsWebPlayer = 5,
        WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, WebGLPlayer = 17,
    }
    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    [AttributeUsage(AttributeTargets.Field)]
    public partial class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)]
    public partial class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public partial class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) : this(requiredComponent) { m_Type1 = requiredComponent2; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) : this(requiredComponent, requiredComponent2) { m_Type2 = requiredComponent3; }
    }

    public partial class Screen
    {
        static int s_width = 1280, s_height = 720;
        public static int width { get { return s_width; } set { s_width = value; } }
        public static int height { get { return s_height; } set { s_height = value; } }
        public static float dpi { get; set; } = 96f;
        public static bool lockCursor { get; set; }
        public static bool fullScreen { get; set; }
        public static void SetResolution(int width, int height, bool fullscreen) { s_width = width; s_height = height; fullScreen = fullscreen; }
    }

    public partial class SystemInfo
    {
        /// <summary>
        /// These values are fixed in this stub, unlike Unity, which reports the real device.
        /// </summary>
        public static int systemMemorySize { get { return 4096; } }
        public static int graphicsMemorySize { get { return 1024; } }
        public static string deviceModel { get { return "StandIn"; } }
        public static string deviceUniqueIdentifier { get { return "standin-" + Environment.MachineName; } }
        public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
    }

    public partial struct LayerMask
    {
        static readonly List<string> s_names = new List<string>
        {
            "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
        };
        int m_Mask;

        public int value { get { return m_Mask; } set { m_Mask = value; } }
        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
        public static implicit operator LayerMask(int intVal) { return new LayerMask { m_Mask = intVal }; }

        /// <summary>
        /// A name that is not yet in the list is added as a new layer here, up to 32 layers, and
        /// GetMask does the same. Unity's NameToLayer gives -1 for any layer that is not defined.
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            lock (s_names)
            {
                int i = s_names.IndexOf(layerName);
                if (i >= 0) return i;
                if (s_names.Count >= 32) return -1;
                s_names.Add(layerName);
                return s_names.Count - 1;
            }
        }
        public static string LayerToName(int layer)
        {
            lock (s_names) return layer >= 0 && layer < s_names.Count ? s_names[layer] : "";
        }
        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (var n in layerNames)
            {
                int l = NameToLayer(n);
                if (l >= 0) mask |= 1 << l;
            }
            return mask;
        }
    }

    public partial class Profiler
    {
        public static uint GetTotalAllocatedMemory() { return (uint)Math.Min(GC.GetTotalMemory(false), uint.MaxValue); }
    }

    public partial class QualitySettings
    {
        static int s_level = 3;
        public static int GetQualityLevel() { return s_level; }
        public static void SetQualityLevel(int index) { s_level = index; }
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { s_level = index; }
    }

    public partial class StackTraceUtility
    {
        public static string ExtractStringFromException(object exception)
        {
            var e = exception as Exception;
            return e == null ? "" : e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace;
        }
    }
}
