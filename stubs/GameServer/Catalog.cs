// Stand-in for the game server: the message classes that the built game assembly holds, found by
// reflection (tos_* by Id, toc_* by name, a request's toc_* twin by its name and Id).
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public class Catalog
    {
        readonly Dictionary<int, Type> m_tosById = new Dictionary<int, Type>();
        readonly Dictionary<string, Type> m_tocByName = new Dictionary<string, Type>();
        readonly Dictionary<Type, string> m_names = new Dictionary<Type, string>();
        readonly Dictionary<Type, int> m_ids = new Dictionary<Type, int>();

        public Catalog()
        {
            Type[] types;
            try
            {
                types = typeof(toc_base).Assembly.GetTypes();
            }
            catch (System.Reflection.ReflectionTypeLoadException e)
            {
                types = e.Types.Where(t => t != null).ToArray();
            }
            foreach (var type in types)
            {
                bool toc = typeof(toc_base).IsAssignableFrom(type), tos = typeof(tos_base).IsAssignableFrom(type);
                if (type.IsAbstract || (!toc && !tos) || type.GetConstructor(Type.EmptyTypes) == null) continue;
                object msg = Activator.CreateInstance(type);
                string name = toc ? ((toc_base)msg).Name : ((tos_base)msg).Name;
                int id = toc ? ((toc_base)msg).Id : ((tos_base)msg).Id;
                if (name == null) continue;
                m_names[type] = name;
                m_ids[type] = id;
                if (toc && (!m_tocByName.ContainsKey(name) || type.Name == name)) m_tocByName[name] = type;
                if (tos && (!m_tosById.ContainsKey(id) || type.Name == name)) m_tosById[id] = type;
            }
        }

        public Type Request(int id)
        {
            Type type;
            return m_tosById.TryGetValue(id, out type) ? type : null;
        }

        public Type Message(string name)
        {
            Type type;
            return m_tocByName.TryGetValue(name, out type) ? type : null;
        }

        /// <summary>The toc_* of the same typ and key, when it also has the same Id.</summary>
        public Type Twin(Type request)
        {
            Type reply = Message("toc_" + Name(request).Substring(4));
            return reply != null && Id(reply) == Id(request) ? reply : null;
        }

        public string Name(Type type) { return m_names[type]; }
        public int Id(Type type) { return m_ids[type]; }
        public IEnumerable<string> MessageNames { get { return m_tocByName.Keys.OrderBy(n => n); } }
    }
}
