// Stand-in for the Unity engine: the host (object registry, message dispatch, frame loop, coroutines, Invoke, destroy queue).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    internal sealed class Messages
    {
        public MethodInfo Awake, OnEnable, Start, Update, LateUpdate, FixedUpdate, OnDisable, OnDestroy, OnApplicationQuit;
        public bool Loops { get { return Start != null || Update != null || LateUpdate != null || FixedUpdate != null; } }
    }

    public static partial class Engine
    {
        static string s_dataPath, s_persistentDataPath;
        public static string dataPath
        {
            get { return s_dataPath ?? (s_dataPath = Path.GetFullPath("data")); }
            set { s_dataPath = value; }
        }
        public static string persistentDataPath
        {
            get
            {
                if (s_persistentDataPath == null) s_persistentDataPath = Path.Combine(Path.GetTempPath(), "unity-standin-persistent");
                Directory.CreateDirectory(s_persistentDataPath);
                return s_persistentDataPath;
            }
            set { s_persistentDataPath = value; }
        }
        /// <summary>
        /// Each Frame call advances the clock by this fixed step rather than by the measured real
        /// time Unity uses.
        /// </summary>
        public static float frameTime { get; set; } = 1f / 30f;
        static volatile bool s_quitRequested;
        public static bool quitRequested { get { return s_quitRequested; } }

        internal static Thread s_mainThread;
        static readonly List<GameObject> s_objects = new List<GameObject>();
        static readonly List<Component> s_loopers = new List<Component>();
        static readonly List<Component> s_startQueue = new List<Component>();
        static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> s_invokes = new List<InvokeEntry>();
        static readonly List<Object> s_destroyQueue = new List<Object>();
        static readonly List<KeyValuePair<Object, float>> s_timedDestroy = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<Type, Messages> s_messages = new Dictionary<Type, Messages>();
        static readonly Dictionary<(Type, string, int), MethodInfo> s_methods = new Dictionary<(Type, string, int), MethodInfo>();
        static float s_fixedAccum;
        static bool s_quitSent;

        sealed class InvokeEntry
        {
            public MonoBehaviour owner;
            public string name;
            public MethodInfo method;
            public float due, rate;
            public bool dead;
        }

        internal static void Register(GameObject go) { s_objects.Add(go); }
        internal static void Register(Component c) { if (MessagesOf(c.GetType()).Loops) s_loopers.Add(c); }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            foreach (var go in s_objects.ToArray())
                if (!go.m_destroyed && !go.m_asset) yield return go;
        }
        internal static IEnumerable<GameObject> Roots()
        {
            foreach (var go in SceneObjects())
                if (go.m_transform.m_parent == null) yield return go;
        }
        internal static string PathOf(GameObject go)
        {
            var s = go.m_name;
            for (var t = go.m_transform.m_parent; t != null; t = t.m_parent) s = t.m_go.m_name + "/" + s;
            return s;
        }
        internal static List<Object> LiveObjects(Type type)
        {
            var l = new List<Object>();
            foreach (var go in SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) l.Add(go);
                foreach (var c in go.m_components)
                    if (!c.m_destroyed && type.IsInstanceOfType(c)) l.Add(c);
            }
            return l;
        }

        internal static Messages MessagesOf(Type t)
        {
            if (s_messages.TryGetValue(t, out var m)) return m;
            m = new Messages
            {
                Awake = FindMethod(t, "Awake", 0),
                OnEnable = FindMethod(t, "OnEnable", 0),
                Start = FindMethod(t, "Start", 0),
                Update = FindMethod(t, "Update", 0),
                LateUpdate = FindMethod(t, "LateUpdate", 0),
                FixedUpdate = FindMethod(t, "FixedUpdate", 0),
                OnDisable = FindMethod(t, "OnDisable", 0),
                OnDestroy = FindMethod(t, "OnDestroy", 0),
                OnApplicationQuit = FindMethod(t, "OnApplicationQuit", 0),
            };
            s_messages[t] = m;
            return m;
        }

        internal static MethodInfo FindMethod(Type type, string name, int paramCount)
        {
            var key = (type, name, paramCount);
            if (s_methods.TryGetValue(key, out var found)) return found;
            const BindingFlags f = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = type; t != null && t != typeof(object) && found == null; t = t.BaseType)
                foreach (var m in t.GetMethods(f))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == paramCount) { found = m; break; }
            s_methods[key] = found;
            return found;
        }

        internal static object Call(object target, MethodInfo m, object[] args = null)
        {
            if (m == null) return null;
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
            return null;
        }

        internal static void RefreshComponent(Component c)
        {
            var go = c.m_go;
            if (go == null || c.m_destroyed || go.m_dying) return;
            var ms = MessagesOf(c.GetType());
            bool active = !go.m_asset && go.activeInHierarchy;
            if (active && !c.m_awoken)
            {
                c.m_awoken = true;
                Call(c, ms.Awake);
                if (c.m_destroyed || go.m_dying) return;
                active = !go.m_asset && go.activeInHierarchy;
            }
            bool want = active && c.IsEnabledFlag;
            if (want && !c.m_live)
            {
                c.m_live = true;
                if (!c.m_started && ms.Loops) s_startQueue.Add(c);
                Call(c, ms.OnEnable);
            }
            else if (!want && c.m_live)
            {
                c.m_live = false;
                Call(c, ms.OnDisable);
                if (c is MonoBehaviour mb && !go.activeInHierarchy) StopCoroutines(mb, co => true);
            }
        }

        internal static void RefreshTree(GameObject go)
        {
            if (go == null || go.m_destroyed || go.m_dying) return;
            foreach (var c in go.m_components.ToArray())
                if (c.m_go == go) RefreshComponent(c);
            foreach (var ch in go.m_transform.m_children.ToArray())
                RefreshTree(ch.m_go);
        }

        internal static void QueueDestroy(Object o, float t)
        {
            if (t <= 0f) s_destroyQueue.Add(o);
            else s_timedDestroy.Add(new KeyValuePair<Object, float>(o, Time.time + t));
        }

        internal static void DestroyNow(Object o)
        {
            if (ReferenceEquals(o, null) || o.m_destroyed) return;
            if (o is GameObject go) DestroyGameObject(go);
            else if (o is Component c) DestroyComponent(c);
            else o.m_destroyed = true;
        }

        static void Collect(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (var ch in go.m_transform.m_children) Collect(ch.m_go, into);
        }

        static void DestroyGameObject(GameObject go)
        {
            if (go.m_dying) return;
            var list = new List<GameObject>();
            Collect(go, list);
            foreach (var g in list) g.m_dying = true;
            foreach (var g in list)
                foreach (var c in g.m_components.ToArray())
                    if (c.m_live) { c.m_live = false; Call(c, MessagesOf(c.GetType()).OnDisable); }
            foreach (var g in list)
                foreach (var c in g.m_components.ToArray())
                {
                    if (c is MonoBehaviour mb) { StopCoroutines(mb, co => true); CancelInvoke(mb, null); }
                    if (c.m_awoken) { c.m_awoken = false; Call(c, MessagesOf(c.GetType()).OnDestroy); }
                }
            var t = go.m_transform;
            if (t.m_parent != null) { t.m_parent.m_children.Remove(t); t.m_parent = null; }
            foreach (var g in list)
            {
                g.m_destroyed = true;
                foreach (var c in g.m_components) c.m_destroyed = true;
            }
        }

        static void DestroyComponent(Component c)
        {
            // Asking to destroy a Transform is ignored silently here, while Unity logs an error
            // and keeps the Transform.
            if (c is Transform) return;
            var ms = MessagesOf(c.GetType());
            if (c.m_live) { c.m_live = false; Call(c, ms.OnDisable); }
            if (c is MonoBehaviour mb) { StopCoroutines(mb, co => true); CancelInvoke(mb, null); }
            if (c.m_awoken) { c.m_awoken = false; Call(c, ms.OnDestroy); }
            if (c.m_go != null) c.m_go.m_components.Remove(c);
            c.m_destroyed = true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (routine == null) { Debug.LogError("StartCoroutine: routine is null"); return null; }
            if (owner.m_destroyed || owner.m_go == null || !owner.m_go.activeInHierarchy || owner.m_go.m_asset)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { m_owner = owner, m_root = routine, m_methodName = name };
            co.m_stack.Push(routine);
            s_coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            co.m_lastFrame = Time.frameCount;
            co.m_wait = null;
            while (true)
            {
                if (co.m_stack.Count == 0) { co.m_done = true; return; }
                var top = co.m_stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.m_done = true; return; }
                if (co.m_done) return;
                if (!moved) { co.m_stack.Pop(); continue; }
                var y = top.Current;
                if (y is IEnumerator nested) { co.m_stack.Push(nested); continue; }
                co.m_wait = y;
                return;
            }
        }

        /// <summary>
        /// Only these three wait types are ever held back; any other yielded value, null included,
        /// lets the coroutine resume on the next frame, so Unity waits such as WaitForSeconds do
        /// not delay here.
        /// </summary>
        static bool Ready(object wait)
        {
            if (wait is WWW w) return w.isDone;
            if (wait is AsyncOperation a) return a.isDone;
            if (wait is Coroutine c) return c.m_done;
            return true;
        }

        static void RunCoroutines()
        {
            foreach (var co in s_coroutines.ToArray())
            {
                if (co.m_done) continue;
                var o = co.m_owner;
                if (o.m_destroyed || o.m_go == null || !o.m_go.activeInHierarchy) { co.m_done = true; continue; }
                if (co.m_lastFrame == Time.frameCount || !Ready(co.m_wait)) continue;
                Step(co);
            }
            s_coroutines.RemoveAll(c => c.m_done);
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (var co in s_coroutines)
                if (ReferenceEquals(co.m_owner, owner) && match(co)) co.m_done = true;
        }

        internal static void AddInvoke(MonoBehaviour owner, string name, float time, float rate)
        {
            var m = FindMethod(owner.GetType(), name, 0);
            if (m == null) { Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + name + " couldn't be called."); return; }
            s_invokes.Add(new InvokeEntry { owner = owner, name = name, method = m, due = Time.time + time, rate = rate });
        }
        internal static void CancelInvoke(MonoBehaviour owner, string name)
        {
            foreach (var e in s_invokes)
                if (ReferenceEquals(e.owner, owner) && (name == null || e.name == name)) e.dead = true;
        }
        internal static bool IsInvoking(MonoBehaviour owner, string name)
        {
            foreach (var e in s_invokes)
                if (!e.dead && ReferenceEquals(e.owner, owner) && (name == null || e.name == name)) return true;
            return false;
        }
        static void RunInvokes()
        {
            foreach (var e in s_invokes.ToArray())
            {
                if (e.dead) continue;
                if (e.owner.m_destroyed) { e.dead = true; continue; }
                if (Time.time < e.due || e.owner.m_go == null || !e.owner.m_go.activeInHierarchy) continue;
                if (e.rate > 0f) e.due += e.rate; else e.dead = true;
                Call(e.owner, e.method);
            }
            s_invokes.RemoveAll(e => e.dead);
        }

        static void RunStarts()
        {
            while (s_startQueue.Count > 0)
            {
                var q = s_startQueue.ToArray();
                s_startQueue.Clear();
                foreach (var c in q)
                {
                    if (c.m_started || !c.m_live || c.m_destroyed) continue;
                    c.m_started = true;
                    var r = Call(c, MessagesOf(c.GetType()).Start);
                    if (r is IEnumerator e && c is MonoBehaviour mb) StartCoroutine(mb, e, "Start");
                }
            }
        }

        static void RunLoop(Func<Messages, MethodInfo> pick)
        {
            foreach (var c in s_loopers.ToArray())
            {
                if (!c.m_live || !c.m_started || c.m_destroyed) continue;
                var m = pick(MessagesOf(c.GetType()));
                if (m != null) Call(c, m);
            }
        }

        static void EndOfFrameDestroys()
        {
            for (int i = s_timedDestroy.Count - 1; i >= 0; i--)
                if (s_timedDestroy[i].Value <= Time.time) { s_destroyQueue.Add(s_timedDestroy[i].Key); s_timedDestroy.RemoveAt(i); }
            while (s_destroyQueue.Count > 0)
            {
                var q = s_destroyQueue.ToArray();
                s_destroyQueue.Clear();
                foreach (var o in q) DestroyNow(o);
            }
            s_loopers.RemoveAll(c => c.m_destroyed);
            s_objects.RemoveAll(g => g.m_destroyed);
        }

        public static void Frame()
        {
            s_mainThread = Thread.CurrentThread;
            Debug.FlushPending();
            Time.Advance(frameTime);
            Input.BeginFrame();
            RunStarts();
            RunLoop(m => m.Update);
            RunInvokes();
            RunCoroutines();
            RunLoop(m => m.LateUpdate);
            s_fixedAccum += Time.deltaTime;
            // Fixed steps run after LateUpdate here, whereas Unity runs them before Update. At
            // most five run per frame, and leftover time above one step is dropped. For example,
            // 0.1 s of backlog with a 0.02 s step runs five steps and then clears the remaining
            // 0.0 to 0.02 s remainder only if it exceeds one step.
            for (int i = 0; s_fixedAccum >= Time.fixedDeltaTime && i < 5; i++)
            {
                s_fixedAccum -= Time.fixedDeltaTime;
                Time.s_inFixed = true;
                RunLoop(m => m.FixedUpdate);
                Physics.SendTriggers();
                Time.s_inFixed = false;
            }
            if (s_fixedAccum > Time.fixedDeltaTime) s_fixedAccum = 0f;
            EndOfFrameDestroys();
            if (s_quitRequested) SendQuit();
        }

        public static void RunFrames(int n)
        {
            for (int i = 0; i < n; i++) Frame();
        }

        internal static void RequestQuit() { s_quitRequested = true; }

        static void SendQuit()
        {
            if (s_quitSent) return;
            s_quitSent = true;
            foreach (var go in SceneObjects())
                foreach (var c in go.m_components.ToArray())
                    if (!c.m_destroyed) Call(c, MessagesOf(c.GetType()).OnApplicationQuit);
            PlayerPrefs.Save();
        }

        public static void Reset()
        {
            s_mainThread = Thread.CurrentThread;
            foreach (var go in s_objects.ToArray())
                if (!go.m_destroyed && go.m_transform.m_parent == null) DestroyGameObject(go);
            foreach (var go in s_objects.ToArray())
                if (!go.m_destroyed) DestroyGameObject(go);
            s_objects.Clear();
            s_loopers.Clear();
            s_startQueue.Clear();
            s_coroutines.Clear();
            s_invokes.Clear();
            s_destroyQueue.Clear();
            s_timedDestroy.Clear();
            s_fixedAccum = 0f;
            s_quitRequested = false;
            s_quitSent = false;
            Resources.Clear();
            Input.Reset();
            Time.Reset();
            PlayerPrefs.Reload();
            Application.ResetCallbacks();
            Debug.FlushPending();
        }
    }
}
