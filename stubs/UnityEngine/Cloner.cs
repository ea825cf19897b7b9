// Stand-in for the Unity engine: deep copy of a GameObject tree for Instantiate (references inside the tree remapped).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly Engine_ = typeof(Object).Assembly;

        public static GameObject CloneTree(GameObject original) { return CloneTree(original, out _); }

        public static GameObject CloneTree(GameObject original, out Dictionary<Object, Object> map)
        {
            map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var root = CopyObjects(original, null, map);
            root.m_name = original.m_name + "(Clone)";
            var ot = original.m_transform;
            root.m_transform.m_localPosition = ot.position;
            root.m_transform.m_localRotation = ot.rotation;
            foreach (var kv in map)
                if (kv.Key is Component oc && !(oc is Transform)) CopyFields(oc, (Component)kv.Value, map);
            Engine.RefreshTree(root);
            return root;
        }

        static GameObject CopyObjects(GameObject o, Transform parent, Dictionary<Object, Object> map)
        {
            var c = new GameObject(o.m_name, o.m_transform is RectTransform);
            c.m_activeSelf = o.m_activeSelf;
            c.m_layer = o.m_layer;
            c.m_placeholder = o.m_placeholder;
            map[o] = c;
            Transform ot = o.m_transform, ct = c.m_transform;
            map[ot] = ct;
            ct.m_localPosition = ot.m_localPosition;
            ct.m_localRotation = ot.m_localRotation;
            ct.m_localScale = ot.m_localScale;
            if (ot is RectTransform ro && ct is RectTransform rc)
            {
                rc.m_anchorMin = ro.m_anchorMin;
                rc.m_anchorMax = ro.m_anchorMax;
                rc.m_pivot = ro.m_pivot;
                rc.m_sizeDelta = ro.m_sizeDelta;
            }
            if (parent != null)
            {
                ct.m_parent = parent;
                parent.m_children.Add(ct);
            }
            foreach (var comp in o.m_components)
            {
                if (comp is Transform || comp.m_destroyed) continue;
                Component nc;
                try { nc = (Component)Activator.CreateInstance(comp.GetType(), true); }
                catch (Exception e) { Debug.LogException(e.InnerException ?? e); continue; }
                nc.m_go = c;
                if (comp is Behaviour b) ((Behaviour)nc).m_enabled = b.m_enabled;
                c.m_components.Add(nc);
                map[comp] = nc;
                Engine.Register(nc);
            }
            foreach (var ch in o.m_transform.m_children.ToArray())
                CopyObjects(ch.m_go, ct, map);
            return c;
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            for (var t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                bool engine = t.Assembly == Engine_;
                foreach (var f in t.GetFields(Fields))
                {
                    if (f.IsLiteral) continue;
                    if (!engine && !IsSerialized(f)) continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), engine, map, 0));
                }
            }
        }

        static bool IsSerialized(FieldInfo f)
        {
            return !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                && IsSerializableType(f.FieldType, true);
        }

        static bool IsSerializableType(Type t, bool allowCollection)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return allowCollection && t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType(), false);
            if (t.IsGenericType)
                return allowCollection && t.GetGenericTypeDefinition() == typeof(List<>) && IsSerializableType(t.GetGenericArguments()[0], false);
            if (t.Assembly == Engine_) return !t.IsInterface;
            if (t.Assembly == typeof(object).Assembly || t.IsInterface || t.IsAbstract || typeof(Delegate).IsAssignableFrom(t)) return false;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        static object CopyValue(object v, bool engine, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object uo) return map.TryGetValue(uo, out var m) ? m : uo;
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is Delegate || t.IsValueType) return v;
            // An event field gets a fresh empty instance, so the clone has none of the original's
            // listeners, unlike Unity's Instantiate, which copies persistent listeners.
            if (v is Events.UnityEventBase) return Activator.CreateInstance(t, true);
            if (v is Array arr)
            {
                var na = Array.CreateInstance(t.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) na.SetValue(CopyValue(arr.GetValue(i), engine, map, depth + 1), i);
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (var e in (IList)v) nl.Add(CopyValue(e, engine, map, depth + 1));
                return nl;
            }
            if (engine || t.Assembly == Engine_ || depth >= 7) return v;
            var n = Activator.CreateInstance(t, true);
            for (var bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
                foreach (var f in bt.GetFields(Fields))
                    if (!f.IsLiteral && IsSerialized(f)) f.SetValue(n, CopyValue(f.GetValue(v), false, map, depth + 1));
            return n;
        }
    }
}
