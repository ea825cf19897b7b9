// Stand-in for the Unity engine: PlayerPrefs kept in a text file under persistentDataPath (type, key, value a line).
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public partial class PlayerPrefs
    {
        static readonly object s_lock = new object();
        static Dictionary<string, object> s_values;

        static string FilePath { get { return Path.Combine(Engine.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, object> Values
        {
            get
            {
                if (s_values != null) return s_values;
                s_values = new Dictionary<string, object>();
                if (!File.Exists(FilePath)) return s_values;
                foreach (var line in File.ReadAllLines(FilePath, Encoding.UTF8))
                {
                    var parts = line.Split('\t');
                    if (parts.Length != 3) continue;
                    string key = Unescape(parts[1]), val = Unescape(parts[2]);
                    if (parts[0] == "i" && int.TryParse(val, NumberStyles.Integer, CultureInfo.InvariantCulture, out var i)) s_values[key] = i;
                    else if (parts[0] == "f" && float.TryParse(val, NumberStyles.Float, CultureInfo.InvariantCulture, out var f)) s_values[key] = f;
                    else if (parts[0] == "s") s_values[key] = val;
                }
                return s_values;
            }
        }

        static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }
        static string Unescape(string s)
        {
            var sb = new StringBuilder(s.Length);
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c != '\\' || i + 1 >= s.Length) { sb.Append(c); continue; }
                char n = s[++i];
                sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
            }
            return sb.ToString();
        }

        static void Set(string key, object value) { lock (s_lock) Values[key] = value; }
        static object Get(string key) { lock (s_lock) return Values.TryGetValue(key, out var v) ? v : null; }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Get(key) is int i ? i : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return Get(key) is float f ? f : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key) is string s ? s : defaultValue; }
        public static bool HasKey(string key) { lock (s_lock) return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { lock (s_lock) Values.Remove(key); }
        public static void DeleteAll() { lock (s_lock) Values.Clear(); }

        public static void Save()
        {
            lock (s_lock)
            {
                var lines = new List<string>();
                foreach (var kv in Values)
                {
                    string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                    string val = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture)
                        : kv.Value is int i ? i.ToString(CultureInfo.InvariantCulture) : (string)kv.Value;
                    lines.Add(type + "\t" + Escape(kv.Key) + "\t" + Escape(val));
                }
                File.WriteAllLines(FilePath, lines, new UTF8Encoding(false));
            }
        }

        /// <summary>
        /// Unity has no such member: this drops the cached table, so the next access rereads
        /// PlayerPrefs.txt and loses any changes not yet written by Save.
        /// </summary>
        internal static void Reload() { lock (s_lock) s_values = null; }
    }
}
