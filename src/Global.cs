using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Process-wide values of the build: the GameDefine.txt entries (Dic), the package and downloaded versions, the server list address.
/// </summary>
public static class Global
{
    public class DefineDic : Dictionary<string, object>
    {
        public object GetValue(string key, object defaultValue)
        {
            object value;
            return key != null && TryGetValue(key, out value) && value != null ? value : defaultValue;
        }
    }

    public const string GAME_DEFINE_FILE = "GameDefine.txt";

    public static readonly DefineDic Dic = new DefineDic();

    /// <summary>The version this package was built as (GameDefine.txt "Version").</summary>
    public static string appVersion;
    /// <summary>The version last downloaded; the package's own until Version.txt says otherwise.</summary>
    public static string currentVersion;
    public static string gameDefineServerlistUrl;
    public static bool useDebugServerlistUrl;

    static Global()
    {
        LoadGameDefine(Path.Combine(Application.streamingAssetsPath, GAME_DEFINE_FILE));
        appVersion = Dic.GetValue("Version", "").ToString();
        currentVersion = appVersion;
    }

    /// <summary>
    /// Reads key=value lines into Dic; later lines win.
    /// </summary>
    public static void LoadGameDefine(string path)
    {
        if (!File.Exists(path))
        {
            Debug.LogWarning("Global: no " + path);
            return;
        }
        foreach (string line in File.ReadAllLines(path))
        {
            int eq = line.IndexOf('=');
            if (eq <= 0)
            {
                continue;
            }
            Dic[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
        }
    }
}
