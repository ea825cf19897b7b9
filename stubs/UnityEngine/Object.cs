// Stand-in for the Unity engine: UnityEngine.Object (identity, fake null, Destroy, Instantiate, FindObjectsOfType).
using System;
using System.Collections.Generic;
using System.Threading;

namespace UnityEngine
{
    public partial class Object
    {
        static int s_nextId;
        internal int m_instanceID;
        internal bool m_destroyed;
        internal string m_name = "";

        public Object() { m_instanceID = Interlocked.Increment(ref s_nextId); }

        public string name
        {
            get { return this is Component c && c.m_go != null ? c.m_go.m_name : m_name; }
            set
            {
                if (this is Component c && c.m_go != null) c.m_go.m_name = value;
                else m_name = value;
            }
        }

        public int GetInstanceID() { return m_instanceID; }
        public override int GetHashCode() { return m_instanceID; }
        public override bool Equals(object other)
        {
            var o = other as Object;
            if (ReferenceEquals(o, null) && other != null) return false;
            return this == o;
        }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            if (obj is Transform) { Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); return; }
            Engine.QueueDestroy(obj, t);
        }
        public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }
        /// <summary>
        /// The allowDestroyingAssets argument is ignored in this stub, while Unity refuses to
        /// destroy an asset unless it is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (IsNull(obj)) return;
            if (obj is Transform) { Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); return; }
            Engine.DestroyNow(obj);
        }
        /// <summary>
        /// This does nothing in this stub, while Unity keeps the target, and for a GameObject its
        /// whole hierarchy, alive when a new scene is loaded.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        public static Object Instantiate(Object original)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is GameObject go) return Cloner.CloneTree(go);
            if (original is Component comp)
            {
                Cloner.CloneTree(comp.gameObject, out var map);
                return map.TryGetValue(comp, out var o) ? o : null;
            }
            var copy = (Object)original.MemberwiseClone();
            copy.m_instanceID = Interlocked.Increment(ref s_nextId);
            copy.m_destroyed = false;
            copy.m_name = original.m_name + "(Clone)";
            return copy;
        }
        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var list = new List<T>();
            foreach (var o in Engine.LiveObjects(typeof(T))) list.Add((T)o);
            return list.ToArray();
        }
        public static Object[] FindObjectsOfType(Type type) { return Engine.LiveObjects(type).ToArray(); }
        public static T FindObjectOfType<T>() where T : Object
        {
            var l = Engine.LiveObjects(typeof(T));
            return l.Count > 0 ? (T)l[0] : null;
        }
    }
}
