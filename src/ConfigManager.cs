/*
 * Keeps one config table object per type, created on demand by GetConfig or in bulk by
 * LoadAllConfig, and fills each from a text file named after its class. Both paths share m_configs
 * and skip a type already present, so each table is created and read at most once. LoadAllConfig
 * goes from file names to classes through a name map built once by reflection; GetConfig goes from
 * the class to its file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Hands out the config tables. Each table is read from Config/&lt;class name&gt;.txt under
/// Application.streamingAssetsPath the first time it is asked for; a table with no file is empty.
/// </summary>
public static class ConfigManager
{
    public const string CONFIG_DIR = "Config";
    public const string CONFIG_EXT = ".txt";

    /// <summary>
    /// Holds one instance per table type for the life of the program; nothing here removes an
    /// entry.
    /// </summary>
    private static Dictionary<Type, IConfig> m_configs = new Dictionary<Type, IConfig>();

    public static string ConfigDir
    {
        get { return Path.Combine(Application.streamingAssetsPath, CONFIG_DIR); }
    }

    /// <summary>
    /// First call for T reads Config/&lt;T's class name&gt;.txt; every later call returns the same
    /// instance without touching the disk.
    /// </summary>
    public static T GetConfig<T>() where T : ScriptableObject, IConfig
    {
        IConfig config;
        if (!m_configs.TryGetValue(typeof(T), out config))
        {
            config = Create(typeof(T));
            // Cached before it is read, so later calls get this same object whatever Read did with
            // it.
            m_configs[typeof(T)] = config;
            Read(config, typeof(T).Name);
        }
        // The cast holds because each entry is created by CreateInstance of its own key type.
        return (T)config;
    }

    /// <summary>
    /// Reads every table that has a file in the config folder, then calls onComplete.
    /// </summary>
    public static void LoadAllConfig(Action onComplete)
    {
        // The name-to-type map is built by reflection on the first call and reused afterwards.
        Dictionary<string, Type> tables = ConfigTypes();
        string dir = ConfigDir;
        if (Directory.Exists(dir))
        {
            // Only files directly in the folder are listed; subfolders are not searched.
            foreach (string file in Directory.GetFiles(dir, "*" + CONFIG_EXT))
            {
                // Example: Config/ConfigHalo.txt yields the name ConfigHalo, which has to equal a
                // class name exactly, case included.
                string name = Path.GetFileNameWithoutExtension(file);
                Type type;
                if (!tables.TryGetValue(name, out type))
                {
                    Debug.LogWarning("ConfigManager: no table class for " + file);
                    continue;
                }
                // A table GetConfig already created is left as it is and not read again.
                if (m_configs.ContainsKey(type))
                    continue;
                IConfig config = Create(type);
                m_configs[type] = config;
                Read(config, name);
            }
        }
        else
        {
            // A missing folder is only logged; onComplete still runs with nothing loaded.
            Debug.LogError("ConfigManager: no config folder " + dir);
        }
        // onComplete runs synchronously before this method returns; a null callback is allowed.
        if (onComplete != null)
            onComplete();
    }

    private static IConfig Create(Type type)
    {
        // Made through ScriptableObject.CreateInstance; the cast needs the type to implement
        // IConfig.
        return (IConfig)ScriptableObject.CreateInstance(type);
    }

    private static void Read(IConfig config, string name)
    {
        // Both callers pass the class name, so the file is always <class name>.txt in ConfigDir.
        string path = Path.Combine(ConfigDir, name + CONFIG_EXT);
        if (!File.Exists(path))
        {
            Debug.LogWarning("ConfigManager: " + name + " has no file " + path + ", the table is empty");
            // Clear is still called, so a table with no file ends up empty rather than untouched.
            config.Clear();
            return;
        }
        // The whole file goes to the table's own Load as one string; parsing happens there.
        config.Load(File.ReadAllText(path));
    }

    /// <summary>
    /// Built lazily by ConfigTypes and never rebuilt.
    /// </summary>
    private static Dictionary<string, Type> m_types;

    private static Dictionary<string, Type> ConfigTypes()
    {
        if (m_types == null)
        {
            m_types = new Dictionary<string, Type>();
            foreach (Type t in typeof(ConfigManager).Assembly.GetTypes())
            {
                // Abstract classes and open generic definitions are skipped because they cannot be
                // instantiated; if two types share a Name, the one met later in GetTypes replaces
                // the earlier.
                if (!t.IsAbstract && !t.IsGenericTypeDefinition && typeof(IConfig).IsAssignableFrom(t)
                    && typeof(ScriptableObject).IsAssignableFrom(t))
                    m_types[t.Name] = t;
            }
        }
        return m_types;
    }
}
