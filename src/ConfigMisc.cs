using UnityEngine;

/// <summary>
/// Single values of the game, one line a key: a number in ValueInt, a text in ValueStr.
/// </summary>
public class ConfigMisc : ConfigBase<ConfigMiscLine>
{
    private static ConfigMisc m_instance;

    private ConfigMisc()
        : base("Key")
    {
    }

    /// <summary>
    /// Takes the loaded table for the static getters; Driver calls it once the configs are loaded.
    /// </summary>
    public static void Load()
    {
        m_instance = ConfigManager.GetConfig<ConfigMisc>();
    }

    private static ConfigMiscLine Find(string key)
    {
        if (m_instance == null)
            Load();
        ConfigMiscLine line = m_instance.GetLine(key);
        if (line == null)
            Debug.LogError("ConfigMisc: no key " + key);
        return line;
    }

    /// <summary>
    /// 0 when the key is missing.
    /// </summary>
    public static int GetInt(string key)
    {
        ConfigMiscLine line = Find(key);
        return line != null ? line.ValueInt : 0;
    }

    /// <summary>
    /// The text value; "" when the key is missing.
    /// </summary>
    public static string GetValue(string key)
    {
        ConfigMiscLine line = Find(key);
        return line != null ? line.ValueStr : "";
    }

    /// <summary>
    /// An item and count written "ID#cnt" (or "ID,cnt"); null when the key is missing or the text
    /// is not in that form.
    /// </summary>
    public static ItemInfo GetItemInfo(string key)
    {
        string text = GetValue(key);
        string[] parts = text.Split('#', ',');
        ItemInfo info = new ItemInfo();
        if (parts.Length < 2 || !int.TryParse(parts[0].Trim(), out info.ID) || !int.TryParse(parts[1].Trim(), out info.cnt))
        {
            if (text != "")
                Debug.LogError("ConfigMisc: " + key + " is not an item \"ID#cnt\": " + text);
            return null;
        }
        return info;
    }
}
