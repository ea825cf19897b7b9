using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Settings shared by the whole game: the server list, the values kept on this device (clientValue),
/// the switches the server sends (serverValue), the net and battle tuning (gameSetting) and the config
/// tables the battle reads most.
/// </summary>
public static class GlobalConfig
{
    /// <summary>Values kept on this device between runs; save one with SaveClientValue(name).</summary>
    public class ClientValue
    {
        public int last_comment_stamp_ch;
        public int last_comment_stamp_ru_an;
        public int last_comment_stamp_ru_ios;
        public int last_comment_stamp_en_an;
        public int last_comment_stamp_en_ios;
        public bool isComment_thisVersion_ch;
        public bool isComment_thisVersion_ru_an;
        public bool isComment_thisVersion_ru_ios;
        public bool isComment_thisVersion_en_an;
        public bool isComment_thisVersion_en_ios;
        public int last_online_stamp;
        public int today_online_time;
        public bool newHandWordBoss_enter;
        public string guideChapterName = "";
    }

    /// <summary>Feature switches the server sends in player.server_value; all off until it does.</summary>
    public class ServerValue
    {
        public bool fiveStarComment_open;
        public bool weixinShare_open;
        public bool shareCash_open;
        public bool activity_open_ios;
        public bool localNotification_open;
        public bool new_server_open;
        public bool newplayer_acivity_open;
        public bool legionWar_open;
        public bool recharge_open_android;
        public bool recharge_open_ios;
        public bool recharge_open_pc;
        public bool recharge_open_web;
        public int pvpAdvChooseLv;
    }

    /// <summary>Net and battle tuning; a ConfigMisc line of the same name overrides a value.</summary>
    public class GameSettingValue
    {
        public float SendPosInterval = 0.1f;          // 主角位置发送间隔
        public float TweenTime = 0.1f;                // 其他玩家位置插值时间
        public float AITweenTime = 0.2f;
        public float TweenSpeedUpFactor = 1f;
        public float AITweenSpeedUpFactor = 1f;
        public int PosQueueNormalNum = 3;             // 位置队列超过此数加速
        public int PosQueueMaxNum = 10;
        public int AIPosQueueMaxNum = 10;
        public float OPPosDelayTime = 1f;             // 落后超过 时间*速度 直接瞬移
        public float TweenFakeJumpSpeed = 0.3f;
        public float TweenJumpTime = 0.3f;
        public float TweenJumpGroundTime = 0.1f;
        public int OptimizeRoleColliderNum = 6;
        public int MaxBloodEffectNum = 5;
        public int OPHitBuildingInterval = 3;         // 其他玩家打墙特效帧间隔
        public float HitBuildingEffectDis = 20f;
        public int SmallMemory = 550;                 // MB
        public int MinFreeMemory = 50;                // MB
        public int MaxUsedMemory = 600;               // MB
    }

    private const string CLIENT_VALUE_KEY = "client_value_";

    public static ClientValue clientValue = new ClientValue();
    public static ServerValue serverValue = new ServerValue();
    public static GameSettingValue gameSetting;

    public static TDServerListData[] serverList;
    public static string[] recentServerIdList;
    public static ConfigAddressMapping addressMapping;

    public static ConfigItemWeapon configWeapon;
    public static ConfigItemRole configRole;
    public static ConfigItemDecoration configDecoration;
    public static ConfigSceneItem configSceneItem;

    public static bool showSpreadDebugInfo = false;
    public static bool showHitDebugInfo = false;

    /// <summary>
    /// After the configs are loaded: takes the tables, the tuning and the saved client values.
    /// </summary>
    public static void Init()
    {
        configWeapon = ConfigManager.GetConfig<ConfigItemWeapon>();
        configRole = ConfigManager.GetConfig<ConfigItemRole>();
        configDecoration = ConfigManager.GetConfig<ConfigItemDecoration>();
        configSceneItem = ConfigManager.GetConfig<ConfigSceneItem>();
        addressMapping = ScriptableObject.CreateInstance<ConfigAddressMapping>();

        gameSetting = new GameSettingValue();
        ConfigMisc misc = ConfigManager.GetConfig<ConfigMisc>();
        foreach (FieldInfo field in typeof(GameSettingValue).GetFields())
        {
            ConfigMiscLine line = misc.GetLine(field.Name);
            if (line != null)
            {
                string text = string.IsNullOrEmpty(line.ValueStr) ? line.ValueInt.ToString() : line.ValueStr;
                field.SetValue(gameSetting, Convert.ChangeType(text, field.FieldType, System.Globalization.CultureInfo.InvariantCulture));
            }
        }
        LoadClientValues();
    }

    /// <summary>
    /// Back at the login screen: the last server's switches are dropped and the saved values read again.
    /// </summary>
    public static void ResetConfig()
    {
        serverValue = new ServerValue();
        LoadClientValues();
    }

    public static void SaveClientValue(string name)
    {
        FieldInfo field = typeof(ClientValue).GetField(name);
        if (field == null)
        {
            Logger.Error("GlobalConfig: no client value " + name);
            return;
        }
        object value = field.GetValue(clientValue);
        string key = CLIENT_VALUE_KEY + name;
        if (field.FieldType == typeof(int))
        {
            PlayerPrefs.SetInt(key, (int)value);
        }
        else if (field.FieldType == typeof(bool))
        {
            PlayerPrefs.SetInt(key, (bool)value ? 1 : 0);
        }
        else
        {
            PlayerPrefs.SetString(key, value as string);
        }
        PlayerPrefs.Save();
    }

    public static void SaveClientValues(params string[] names)
    {
        for (int i = 0; i < names.Length; i++)
        {
            SaveClientValue(names[i]);
        }
    }

    private static void LoadClientValues()
    {
        ClientValue values = new ClientValue();
        foreach (FieldInfo field in typeof(ClientValue).GetFields())
        {
            string key = CLIENT_VALUE_KEY + field.Name;
            if (!PlayerPrefs.HasKey(key))
            {
                continue;
            }
            if (field.FieldType == typeof(int))
            {
                field.SetValue(values, PlayerPrefs.GetInt(key));
            }
            else if (field.FieldType == typeof(bool))
            {
                field.SetValue(values, PlayerPrefs.GetInt(key) != 0);
            }
            else
            {
                field.SetValue(values, PlayerPrefs.GetString(key));
            }
        }
        clientValue = values;
    }

    /// <summary>
    /// player.server_value: "val" maps switch names to values. Takes object, as the table also names a binary form without fields.
    /// </summary>
    static void Toc_player_server_value(object proto)
    {
        CDict data = proto as CDict;
        CDict values = data != null ? data.Dict("val") : null;
        if (values == null)
        {
            return;
        }
        foreach (FieldInfo field in typeof(ServerValue).GetFields())
        {
            if (!values.ContainsKey(field.Name))
            {
                continue;
            }
            if (field.FieldType == typeof(bool))
            {
                field.SetValue(serverValue, values.Bool(field.Name));
            }
            else
            {
                field.SetValue(serverValue, values.Int(field.Name));
            }
        }
    }
}
