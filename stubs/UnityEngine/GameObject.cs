// Stand-in for the Unity engine: GameObject (components, activation, placeholders for missing art).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class GameObject : Object
    {
        internal Transform m_transform;
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_activeSelf = true;
        internal bool m_placeholder;
        internal bool m_asset;
        internal bool m_dying;
        internal int m_layer;

        static readonly HashSet<Type> s_baseTypes = new HashSet<Type>
        {
            typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(EventSystems.UIBehaviour), typeof(UI.Graphic),
            typeof(UI.MaskableGraphic), typeof(UI.BaseMeshEffect), typeof(UI.LayoutGroup), typeof(Collider), typeof(Renderer), typeof(AudioBehaviour),
        };
        static bool Addable(Type t)
        {
            return t != null && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters && !s_baseTypes.Contains(t);
        }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (var t in components) AddComponent(t);
        }
        internal GameObject(string name, bool rect)
        {
            m_name = name;
            m_transform = rect ? new RectTransform() : new Transform();
            m_transform.m_go = this;
            m_components.Add(m_transform);
            Engine.Register(this);
        }

        internal bool IsPlaceholder { get { return m_placeholder; } set { m_placeholder = value; } }

        public Transform transform { get { return m_transform; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any value is stored here, while Unity rejects layers outside 0 to 31 with an error.
        /// </summary>
        public int layer { get { return m_layer; } set { m_layer = value; } }
        public bool activeSelf { get { return m_activeSelf; } }
        public bool activeInHierarchy
        {
            get
            {
                for (var t = m_transform; t != null; t = t.m_parent)
                    if (t.m_go == null || !t.m_go.m_activeSelf) return false;
                return !m_destroyed;
            }
        }
        public Renderer renderer { get { return (Renderer)FindComponent(typeof(Renderer)); } }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value) return;
            m_activeSelf = value;
            Engine.RefreshTree(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (!Addable(type))
            {
                Debug.LogError("AddComponent: " + type + " is not a concrete Component type");
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(type))
                return type == typeof(RectTransform) ? MakeRect() : null;
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var rt in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (rt != null && FindComponent(rt) == null) AddComponent(rt);
            Component c;
            try { c = (Component)Activator.CreateInstance(type, true); }
            catch (Exception e) { Debug.LogException(e.InnerException ?? e); return null; }
            c.m_go = this;
            m_components.Add(c);
            Engine.Register(c);
            Engine.RefreshComponent(c);
            return c;
        }

        internal RectTransform MakeRect()
        {
            var old = m_transform;
            if (old is RectTransform r) return r;
            var rt = new RectTransform();
            rt.m_go = this;
            rt.m_localPosition = old.m_localPosition;
            rt.m_localRotation = old.m_localRotation;
            rt.m_localScale = old.m_localScale;
            rt.m_parent = old.m_parent;
            rt.m_children = old.m_children;
            foreach (var ch in rt.m_children) ch.m_parent = rt;
            if (old.m_parent != null) old.m_parent.m_children[old.m_parent.m_children.IndexOf(old)] = rt;
            m_components[m_components.IndexOf(old)] = rt;
            m_transform = rt;
            old.m_children = new List<Transform>();
            old.m_parent = null;
            old.m_destroyed = true;
            return rt;
        }

        internal Component FindComponent(Type type)
        {
            foreach (var c in m_components)
                if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        internal Component PlaceholderAdd(Type type)
        {
            if (!m_placeholder) return null;
            if (type == typeof(Transform)) return m_transform;
            if (!Addable(type)) return null;
            return AddComponent(type);
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        /// <summary>
        /// Unity returns null for a missing component, but on a placeholder object this stub adds
        /// one of the requested type and returns it.
        /// </summary>
        public Component GetComponent(Type type) { return FindComponent(type) ?? PlaceholderAdd(type); }

        public T[] GetComponents<T>()
        {
            var l = new List<T>();
            foreach (var c in m_components) if (!c.m_destroyed && c is T t) l.Add(t);
            return l.ToArray();
        }
        public Component[] GetComponents(Type type)
        {
            var l = new List<Component>();
            foreach (var c in m_components) if (!c.m_destroyed && type.IsInstanceOfType(c)) l.Add(c);
            return l.ToArray();
        }

        internal void CollectInChildren(Type type, bool includeInactive, List<Component> into, bool firstOnly)
        {
            if (!includeInactive && !activeInHierarchy) return;
            foreach (var c in m_components)
                if (!c.m_destroyed && type.IsInstanceOfType(c)) { into.Add(c); if (firstOnly) return; }
            foreach (var ch in m_transform.m_children.ToArray())
            {
                ch.m_go.CollectInChildren(type, includeInactive, into, firstOnly);
                if (firstOnly && into.Count > 0) return;
            }
        }

        public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }
        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            var l = new List<Component>();
            CollectInChildren(type, includeInactive, l, true);
            // A placeholder adds the child once: when it (or this object) is inactive, the one it added is given again.
            if (l.Count == 0 && m_placeholder) CollectInChildren(type, true, l, true);
            // On a placeholder, a missing child component is made by creating a new child object
            // that holds it, whereas Unity would return null.
            if (l.Count == 0 && m_placeholder && Addable(type))
                return m_transform.AddPlaceholderChild(type.Name).m_go.AddComponent(type);
            return l.Count > 0 ? l[0] : null;
        }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }

        public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            var l = new List<Component>();
            CollectInChildren(type, includeInactive, l, false);
            return l.ToArray();
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var l = new List<Component>();
            CollectInChildren(typeof(T), includeInactive, l, false);
            var a = new T[l.Count];
            for (int i = 0; i < a.Length; i++) a[i] = (T)(object)l[i];
            return a;
        }

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            var go = new GameObject(type.ToString());
            go.AddComponent<MeshFilter>();
            go.AddComponent<MeshRenderer>();
            // Types other than those listed get no collider here, and no mesh is assigned to the
            // MeshFilter; Unity gives Plane and Quad a MeshCollider and fills in each shape's
            // mesh.
            switch (type)
            {
                case PrimitiveType.Sphere: go.AddComponent<SphereCollider>(); break;
                case PrimitiveType.Capsule:
                case PrimitiveType.Cylinder: go.AddComponent<CapsuleCollider>(); break;
                case PrimitiveType.Cube: go.AddComponent<BoxCollider>(); break;
            }
            return go;
        }

        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            var path = name.TrimStart('/');
            int slash = path.IndexOf('/');
            string first = slash < 0 ? path : path.Substring(0, slash);
            foreach (var root in Engine.Roots())
            {
                if (root.m_name != first || !root.m_activeSelf) continue;
                var t = slash < 0 ? root.m_transform : root.m_transform.FindNoCreate(path.Substring(slash + 1));
                if (t != null && t.m_go.activeInHierarchy) return t.m_go;
            }
            if (name.StartsWith("/")) return null;
            foreach (var go in Engine.SceneObjects())
                if (go.activeInHierarchy && Engine.PathOf(go).EndsWith("/" + path)) return go;
            return null;
        }
    }
}
