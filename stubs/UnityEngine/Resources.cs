// Stand-in for the Unity engine: Resources.Load returns a blank object of the asked type (a placeholder GameObject for prefabs).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Resources
    {
        static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        /// <summary>
        /// Builds and caches a blank object instead of loading an asset, while Unity returns null
        /// when no asset exists at the path.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            var type = systemTypeInstance ?? typeof(Object);
            var key = type.FullName + "|" + path;
            if (s_cache.TryGetValue(key, out var cached) && cached) return cached;
            string name = path ?? "";
            int slash = name.LastIndexOf('/');
            if (slash >= 0) name = name.Substring(slash + 1);
            Object result;
            if (type.IsAssignableFrom(typeof(GameObject)) || typeof(Component).IsAssignableFrom(type))
            {
                var go = new GameObject(name, true) { m_placeholder = true, m_asset = true };
                result = type.IsAssignableFrom(typeof(GameObject)) ? (Object)go : go.GetComponent(type);
            }
            else if (typeof(Object).IsAssignableFrom(type) && !type.IsAbstract)
            {
                result = (Object)Activator.CreateInstance(type, true);
                result.name = name;
            }
            else return null;
            if (result) s_cache[key] = result;
            return result;
        }

        internal static void Clear() { s_cache.Clear(); }
    }
}
