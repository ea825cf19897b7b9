using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's side of the platform SDK: which SDK component runs (GameDefine.txt "SdkName", by
/// platform), the account it signed in, and the calls the game makes on it. With no SDK named,
/// Enable is false and the game logs in with the account typed on the login screen.
/// </summary>
public static class SdkManager
{
    public const string SDK_OBJECT_NAME = "SdkManager";

    private static SdkBase m_sdk;
    private static Dictionary<int, int> m_platformToGameServer = new Dictionary<int, int>();

    #region 登录信息
    public static string m_uid = "";
    public static string m_userName = "";
    public static string m_ext = "";
    public static int m_pid;
    public static int m_fnpidraw;
    public static string m_fngid = "";
    public static int m_platform_id;
    /// <summary>The server the platform chose (web/PC launch parameters), as the platform numbers it.</summary>
    public static string m_platform_server_id = "";
    public static string server_last_login = "";
    public static int timestamp;
    public static bool isNewGameUser;
    public static bool isNewTempUser;
    /// <summary>Set when the server refused the SDK token; the next SDK sign-in verifies again at once.</summary>
    public static bool TokeyOverdue;
    /// <summary>Anti-addiction identity check: 1 passed, 0 not.</summary>
    public static int cm;

    public static string m_serverId = "";
    public static string m_serverName = "";

    public static string m_getuiClientId = "";
    public static string m_getClientId = "";
    public static string m_getDeviceToken = "";
    #endregion

    /// <summary>Where a log of a rating or share click came from (-1: none).</summary>
    public static int m_logFrom = -1;
    /// <summary>The recharge of the last Pay.</summary>
    public static TDRecharge payInfo;
    /// <summary>An iOS payment result kept until the recharge data has been refreshed.</summary>
    public static string payCallback;

    public static SdkBase CurrentSdk
    {
        get { return m_sdk; }
    }

    public static bool Enable
    {
        get { return m_sdk != null; }
    }

    public static string SdkName
    {
        get { return Global.Dic.GetValue("SdkName", "").ToString(); }
    }

    public static bool isAndroidRu { get { return m_sdk is AndroidRusSdk; } }
    public static bool isAndroidHk { get { return m_sdk is AndroidHkSdk; } }
    public static bool isAndroidEn { get { return m_sdk is AndroidEnSdk; } }
    public static bool isIosRu { get { return m_sdk is IosRuSdk; } }
    public static bool isIosHk { get { return m_sdk is IosHkSdk; } }
    public static bool isIosEn { get { return m_sdk is IosEnSdk; } }
    public static bool isHk { get { return isAndroidHk || isIosHk; } }

    /// <summary>A release outside the home market (the Russian, Hong Kong or English SDKs).</summary>
    public static bool IsOverSea
    {
        get { return isAndroidRu || isAndroidHk || isAndroidEn || isIosRu || isIosHk || isIosEn; }
    }

    public static bool IsSDKIOS
    {
        get { return m_sdk is IosSdkBase; }
    }

    /// <summary>An iOS device signed in without the App Store SDK, which then buys through its own panel.</summary>
    public static bool IsIOSAccountLoginOther
    {
        get { return Driver.m_platform == EnumPlatform.ios && !IsSDKIOS; }
    }

    /// <summary>The language code of config texts ("zh#..;en#.."): GameDefine.txt "Lang", else the SDK's.</summary>
    public static string Lang
    {
        get
        {
            string lang = Global.Dic.GetValue("Lang", "").ToString();
            if (lang != "")
            {
                return lang;
            }
            if (isAndroidRu || isIosRu)
            {
                return "ru";
            }
            if (isAndroidEn || isIosEn)
            {
                return "en";
            }
            if (isHk)
            {
                return "tw";
            }
            return "zh";
        }
    }

    /// <summary>The platform id the server list's PlatformList is matched against.</summary>
    public static int PlatformForLogin
    {
        get { return m_platform_id != 0 ? m_platform_id : m_pid; }
    }

    /// <summary>The channel id that picks platform-specific texts (ConfigPlatformContent).</summary>
    public static int PlatformForSeparate
    {
        get { return m_pid; }
    }

    public static string gamePayUrl { get { return Global.Dic.GetValue("GamePayUrl", "").ToString(); } }
    public static string gameCMUrl { get { return Global.Dic.GetValue("GameCMUrl", "").ToString(); } }
    public static string apiValidateUploadPicUrl { get { return Global.Dic.GetValue("ApiValidateUploadPicUrl", "").ToString(); } }

    #region 初始化
    /// <summary>
    /// Creates the SDK component that GameDefine.txt names for this platform, on its own object
    /// (the name the native side sends its answers to).
    /// </summary>
    public static void Init()
    {
        m_fngid = Global.Dic.GetValue("fn_gameId", "").ToString();
        int.TryParse(Global.Dic.GetValue("fn_pid", "0").ToString(), out m_pid);

        Type type = GetSdkType(SdkName);
        if (type == null)
        {
            if (SdkName != "")
            {
                Logger.Error("SdkManager: no SDK " + SdkName + " on " + Driver.m_platform);
            }
            return;
        }
        GameObject go = new GameObject(SDK_OBJECT_NAME);
        UnityEngine.Object.DontDestroyOnLoad(go);
        m_sdk = (SdkBase)go.AddComponent(type);
        m_sdk.Init();
        m_sdk.InitSpeaker("");
    }

    private static Type GetSdkType(string name)
    {
        switch (Driver.m_platform)
        {
            case EnumPlatform.android:
                if (name == "AndroidSdkBase") return typeof(AndroidSdkBase);
                if (name == "AndroidRusSdk") return typeof(AndroidRusSdk);
                if (name == "AndroidHkSdk") return typeof(AndroidHkSdk);
                if (name == "AndroidEnSdk") return typeof(AndroidEnSdk);
                break;
            case EnumPlatform.ios:
                if (name == "IosSdkBase") return typeof(IosSdkBase);
                if (name == "IosRuSdk") return typeof(IosRuSdk);
                if (name == "IosHkSdk") return typeof(IosHkSdk);
                if (name == "IosEnSdk") return typeof(IosEnSdk);
                break;
            case EnumPlatform.pc:
            case EnumPlatform.web:
                if (name == "PcSdkBase") return typeof(PcSdkBase);
                break;
        }
        return null;
    }

    /// <summary>
    /// After the configs: ConfigMisc "game_id_mapping" ("platformServerId:gameServerId,...") maps the
    /// platform's server numbers to the game's; a server not listed keeps its number.
    /// </summary>
    public static void InitGameIdMaping()
    {
        m_platformToGameServer.Clear();
        ConfigMiscLine line = ConfigManager.GetConfig<ConfigMisc>().GetLine("game_id_mapping");
        if (line == null || string.IsNullOrEmpty(line.ValueStr))
        {
            return;
        }
        foreach (string pair in line.ValueStr.Split(','))
        {
            string[] ids = pair.Split(':');
            int platformId, gameId;
            if (ids.Length == 2 && int.TryParse(ids[0].Trim(), out platformId) && int.TryParse(ids[1].Trim(), out gameId))
            {
                m_platformToGameServer[platformId] = gameId;
            }
            else
            {
                Logger.Error("SdkManager: bad game_id_mapping entry " + pair);
            }
        }
    }

    /// <summary>The game server of m_platform_server_id; 0 when there is none.</summary>
    public static int ConvertPlatformServerID()
    {
        int platformId;
        if (!int.TryParse(m_platform_server_id, out platformId))
        {
            return 0;
        }
        int gameId;
        return m_platformToGameServer.TryGetValue(platformId, out gameId) ? gameId : platformId;
    }

    /// <summary>The platform's number of the current game server (m_serverId); 0 when there is none.</summary>
    public static int ConvertGameServerID()
    {
        int gameId;
        if (!int.TryParse(m_serverId, out gameId))
        {
            return 0;
        }
        foreach (KeyValuePair<int, int> pair in m_platformToGameServer)
        {
            if (pair.Value == gameId)
            {
                return pair.Key;
            }
        }
        return gameId;
    }
    #endregion

    #region 登录
    public static void Login()
    {
        if (m_sdk == null)
        {
            return;
        }
        UIManager.ShowMask("Вход...", 10);
        m_sdk.Login();
    }

    public static bool IsSdkLoginSuccess()
    {
        return !string.IsNullOrEmpty(m_uid);
    }

    public static void ClearLoginInfo()
    {
        m_uid = "";
        m_ext = "";
        timestamp = 0;
        isNewGameUser = false;
        isNewTempUser = false;
        if (Enable)
        {
            m_userName = "";
        }
    }

    public static void SwitchUser()
    {
        AndroidSdkBase android = m_sdk as AndroidSdkBase;
        if (android != null)
        {
            android.SwitchUser();
        }
        else
        {
            SwitchUserAccount();
        }
    }

    public static void SwitchUserAccount()
    {
        IosSdkBase ios = m_sdk as IosSdkBase;
        if (ios != null)
        {
            ios.switchSdkAccount();
        }
        else if (m_sdk != null)
        {
            m_sdk.Logout();
        }
        else
        {
            UIManager.ShowNoThisFunc();
        }
    }
    #endregion

    #region 能力
    /// <summary>Whether the platform SDK reported the function; nothing is supported without one.</summary>
    public static bool IsSupportFunction(string functionName)
    {
        AndroidSdkBase android = m_sdk as AndroidSdkBase;
        return android != null && android.IsSupportFunction(functionName);
    }
    #endregion

    #region 充值
    public static void Pay(int rechargeId, int count)
    {
        TDRecharge recharge = ConfigManager.GetConfig<ConfigRecharge>().GetLine(rechargeId);
        if (recharge == null)
        {
            Logger.Error("SdkManager.Pay: no recharge " + rechargeId);
            return;
        }
        if (m_sdk == null)
        {
            UIManager.ShowNoThisFunc();
            return;
        }
        payInfo = recharge;
        PayMentInfo info = new PayMentInfo();
        info.CfgRecharge = recharge;
        info.productId = recharge.ID.ToString();
        info.productName = recharge.Name;
        info.productDesc = recharge.Name;
        info.price = recharge.PlatformCost;
        info.productCount = count.ToString();
        info.rate = "1";
        info.coinName = "Алмазы";
        info.Sku = recharge.AppStoreId;
        info.serverId = m_serverId;
        info.roleId = PlayerSystem.roleId.ToString();
        info.roleName = PlayerSystem.roleData != null ? PlayerSystem.roleData.name : "";
        info.level = PlayerSystem.roleData != null ? PlayerSystem.roleData.level.ToString() : "0";
        info.callbackInfo = string.Join("|", new string[] { info.productId, info.roleId, info.serverId });
        m_sdk.Pay(info);
    }

    /// <summary>The iOS payment result kept in payCallback, once the recharge data is back.</summary>
    public static void SdkPaySuccess(string msg)
    {
        IosSdkBase ios = m_sdk as IosSdkBase;
        if (ios != null)
        {
            ios.SdkPaySuccess(msg);
        }
        else
        {
            payCallback = null;
        }
    }
    #endregion

    #region 评价
    public static bool isGoComment()
    {
        return m_sdk != null && m_sdk.isGoToComment();
    }

    public static void getStarComment()
    {
        if (m_sdk != null)
        {
            m_sdk.ShowFiveStarsComment();
        }
    }

    public static void ShowAssistant()
    {
        if (m_sdk != null)
        {
            m_sdk.ShowAssistant(m_serverId);
        }
    }
    #endregion

    #region 分享/图片
    public static void GetShareData(string type, string info = null)
    {
        if (m_sdk == null)
        {
            UIManager.ShowNoThisFunc();
            return;
        }
        m_sdk.GetShareData(type, info);
    }

    public static void CopyToClipBoard(string value)
    {
        if (m_sdk != null)
        {
            m_sdk.CopyToClipBoard(value);
        }
        else
        {
            GUIUtility.systemCopyBuffer = value;
        }
    }

    public static void SaveFileToPhotoLib(string url)
    {
        if (m_sdk == null)
        {
            UIManager.ShowNoThisFunc();
            return;
        }
        m_sdk.SaveFileToPhotoLib(url);
    }

    public static void SelectPic()
    {
        if (m_sdk == null)
        {
            UIManager.ShowNoThisFunc();
            return;
        }
        m_sdk.SelectPic();
    }

    public static void SelfiePic()
    {
        if (m_sdk == null)
        {
            UIManager.ShowNoThisFunc();
            return;
        }
        m_sdk.SelfiePic();
    }

    public static void CropPic(string inputPath, string outputPath, int aspectW, int aspectH, int width, int height)
    {
        AndroidSdkBase android = m_sdk as AndroidSdkBase;
        if (android == null)
        {
            UIManager.ShowNoThisFunc();
            return;
        }
        android.CropPic(inputPath, outputPath, aspectW, aspectH, width, height);
    }

    public static void UploadPic(string path)
    {
        AndroidSdkBase android = m_sdk as AndroidSdkBase;
        if (android == null)
        {
            UIManager.ShowNoThisFunc();
            return;
        }
        android.UploadPic(path);
    }

    public static void HallOpenFacebook()
    {
        if (m_sdk == null)
        {
            UIManager.ShowNoThisFunc();
            return;
        }
        m_sdk.OpenFacebook();
    }

    public static void ShowChuShouTV()
    {
        AndroidSdkBase android = m_sdk as AndroidSdkBase;
        if (android != null)
        {
            android.ShowChuShouTV();
        }
    }

    /// <summary>Asks the platform; the answer comes back as AndroidSdkIsSupportChuShouTV.</summary>
    public static void IsSupportChuShouTV()
    {
        AndroidSdkBase android = m_sdk as AndroidSdkBase;
        if (android != null)
        {
            android.IsSupportChuShouTV();
        }
    }

    public static void LocalPush()
    {
        AndroidSdkBase android = m_sdk as AndroidSdkBase;
        if (android != null)
        {
            android.LocalPush();
        }
    }
    #endregion

    #region 语音
    public static void PlaySpeech(byte[] data)
    {
        if (m_sdk != null)
        {
            m_sdk.PlaySpeech(data);
        }
    }

    public static void StopSpeech()
    {
        if (m_sdk != null)
        {
            m_sdk.StopSpeech();
        }
    }
    #endregion

    #region 数据统计
    public static void LoadEndBeforeLoginLog()
    {
        if (m_sdk != null)
        {
            m_sdk.LoadFinishBeforeLoginLog();
        }
    }

    public static void ClickEnterGameLog()
    {
        if (m_sdk != null)
        {
            m_sdk.ClickEnterGameLog();
        }
    }

    public static void LogRoleLevel(string roleLevel, string serverId)
    {
        if (m_sdk != null)
        {
            m_sdk.LogRoleLevel(roleLevel, serverId);
        }
    }

    public static void LogEnterGame(string roleId, string roleName, string roleLevel, string serverId, string serverName)
    {
        if (m_sdk != null)
        {
            m_sdk.LogEnterGame(roleId, roleName, roleLevel, serverId, serverName);
        }
    }
    #endregion

    #region 日志
    /// <summary>The iOS SDK's own log; elsewhere the game's.</summary>
    public static void appNSLog(string msg)
    {
        if (IsSDKIOS)
        {
            IosSdkBase.appNSLog(msg);
        }
        else
        {
            Logger.Log(msg);
        }
    }

    /// <summary>Every Unity log, handed to the iOS SDK's log (the other platforms keep theirs through Bugly).</summary>
    public static void LogCallBack(string condition, string stackTrace, LogType type)
    {
        if (IsSDKIOS)
        {
            IosSdkBase.LogCallBack(condition, stackTrace, type);
        }
    }
    #endregion
}
