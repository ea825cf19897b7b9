using System;
using UnityEngine;

/// <summary>
/// The player's battle settings (aim, fire, jump buttons...) and PC key bindings: the tables give the
/// defaults, the player's changes are kept in PlayerPrefs.
/// </summary>
public class GlobalBattleParams
{
    public const string KEY_JUMP = "Jump";
    public const string KEY_GRENDADE = "Grenade";

    private const string PARAM_PREFS = "battle_param_";
    private const string PC_KEY_PREFS = "battle_pc_key_";

    public static GlobalBattleParams singleton;

    /// <summary>Fired with the name and new value each time a setting changes.</summary>
    public event Action<string, float> NotifyEvent;

    public GlobalBattleParams()
    {
        singleton = this;
    }

    /// <summary>The player's value, else the table's, else 0.</summary>
    public float GetBattleParam(string key)
    {
        if (PlayerPrefs.HasKey(PARAM_PREFS + key))
        {
            return PlayerPrefs.GetFloat(PARAM_PREFS + key);
        }
        ConfigBattleParamSettingLine line = ConfigManager.GetConfig<ConfigBattleParamSetting>().GetLine(key);
        return line != null ? line.value : 0f;
    }

    public void SetBattleParam(string key, float value)
    {
        PlayerPrefs.SetFloat(PARAM_PREFS + key, value);
        PlayerPrefs.Save();
        if (NotifyEvent != null)
        {
            NotifyEvent(key, value);
        }
    }

    /// <summary>The KeyCode name bound to an input (e.g. "INPUT_KEY_W_DOWN" -> "W"); "" when unbound.</summary>
    public string GetPcKeyParam(string inputKey)
    {
        if (PlayerPrefs.HasKey(PC_KEY_PREFS + inputKey))
        {
            return PlayerPrefs.GetString(PC_KEY_PREFS + inputKey);
        }
        return GetDefaultPcKey(inputKey);
    }

    /// <summary>Binds an input to a KeyCode name (PanelPCKeySetting); GetPcKeyParam returns it from then on.</summary>
    public void SetPcKeyParam(string inputKey, string keyName)
    {
        PlayerPrefs.SetString(PC_KEY_PREFS + inputKey, keyName);
        PlayerPrefs.Save();
    }

    /// <summary>True while the input still has its default key, which the battle's key pictures show.</summary>
    public bool IsPcKeyAutoDefine(string inputKey)
    {
        string key = GetPcKeyParam(inputKey);
        return key != "" && key == GetDefaultPcKey(inputKey);
    }

    public string GetPcKeyTextByKey(string inputKey)
    {
        return PcKeyToText(GetPcKeyParam(inputKey));
    }

    /// <summary>How a KeyCode name is shown: "Alpha1" as "1", "Keypad5" as "5", others as they are.</summary>
    public string PcKeyToText(string keyName)
    {
        if (string.IsNullOrEmpty(keyName))
        {
            return "";
        }
        if (keyName.StartsWith("Alpha") && keyName.Length > 5)
        {
            return keyName.Substring(5);
        }
        if (keyName.StartsWith("Keypad") && keyName.Length > 6)
        {
            return keyName.Substring(6);
        }
        return keyName;
    }

    private static string GetDefaultPcKey(string inputKey)
    {
        ConfigBattlePcKeySettingLine line = ConfigManager.GetConfig<ConfigBattlePcKeySetting>().GetLine(inputKey);
        return line != null && line.Value != null ? line.Value : "";
    }
}
