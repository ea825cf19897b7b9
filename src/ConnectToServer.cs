using UnityEngine;

/// <summary>
/// Login to a game server: connects NetLayer to the chosen server list entry, sends the account for
/// verification and, once verified, enters with the account's role (creating it the first time).
/// </summary>
internal static class ConnectToServer
{
    /// <summary>ConnectServer's answers.</summary>
    public const int CONNECT_OK = 0;
    public const int CONNECT_NO_REPLY = 1;
    public const int CONNECT_SOCKET_FAIL = 2;
    public const int CONNECT_NO_ADDRESS = 3;
    public const int CONNECT_MAINTENANCE = 4;
    public const int CONNECT_REFUSED = 5;

    private static bool m_loginVerifySuccess;

    /// <summary>The server accepted the account on the current link.</summary>
    public static bool LoginVerifySuccess
    {
        get { return m_loginVerifySuccess; }
    }

    /// <summary>
    /// 0 connected; 1 no answer to the connect packet and 5 refused (both: wait in the queue);
    /// 2 no socket; 3 no address; 4 server in maintenance (Tag 1).
    /// </summary>
    public static int ConnectServer(TDServerListData server)
    {
        m_loginVerifySuccess = false;
        if (server == null || string.IsNullOrEmpty(server.IP) || server.Port <= 0)
        {
            return CONNECT_NO_ADDRESS;
        }
        if (server.Tag == 1)
        {
            return CONNECT_MAINTENANCE;
        }
        int ret = NetLayer.Connect(server.IP, server.Port);
        Logger.Log("ConnectServer {0}:{1} -> {2} {3}", server.IP, server.Port, ret, NetLayer.LastConnectErrorType);
        return ret;
    }

    /// <summary>Sends the account (and the platform SDK's sign-in, when there is one) to the connected server.</summary>
    public static void LoginVerify()
    {
        CDict other = new CDict();
        other["device"] = SystemInfo.deviceModel;
        other["did"] = SystemInfo.deviceUniqueIdentifier;
        other["os"] = SystemInfo.operatingSystem;
        other["version"] = Global.currentVersion;
        other["pid"] = SdkManager.m_pid;
        other["fnpidraw"] = SdkManager.m_fnpidraw;
        other["fngid"] = SdkManager.m_fngid;
        other["timestamp"] = SdkManager.timestamp;
        other["client_id"] = SdkManager.m_getuiClientId;
        other["cm"] = SdkManager.cm;
        NetLayer.Send(new tos_login_verify
        {
            sdkplat = SdkManager.SdkName,
            platform = SdkManager.PlatformForLogin,
            ext_info = SdkManager.m_ext,
            plat_uid = SdkManager.m_uid,
            account = SdkManager.m_userName,
            other_info = other,
        }, OnLoginVerifyError);
    }

    private static void OnLoginVerifyError(toc_player_err_msg proto)
    {
        m_loginVerifySuccess = false;
        HideQueueMask();
        UIManager.ShowTipPanel(Util.GetErrMsg(proto.err_code, proto.err_msg));
        GameDispatcher.Dispatch("login_enable_btn");
        // The platform's sign-in is no longer accepted: sign in again and verify at once.
        if (SdkManager.Enable)
        {
            SdkManager.ClearLoginInfo();
            SdkManager.TokeyOverdue = true;
            SdkManager.Login();
        }
    }

    static void Toc_login_verify(toc_login_verify proto)
    {
        m_loginVerifySuccess = true;
        HideQueueMask();
        if (SdkManager.Enable)
        {
            SdkManager.CurrentSdk.LogLoginFinish(proto.uid);
            AndroidSdkBase android = SdkManager.CurrentSdk as AndroidSdkBase;
            if (android != null && !string.IsNullOrEmpty(proto.oauth_info))
            {
                android.SetOauthInfo(proto.oauth_info);
            }
        }
        if (proto.list == null || proto.list.Length == 0)
        {
            NetLayer.Send(new tos_login_create { name = SdkManager.m_userName });
            return;
        }
        toc_login_verify.RoleInfo role = proto.list[0];
        if (SdkManager.Enable)
        {
            SdkManager.CurrentSdk.LogSelectServer(role.level.ToString(), SdkManager.m_userName, SdkManager.m_serverId);
            SdkManager.CurrentSdk.RoleLoginLog(role.name);
        }
        NetLayer.Send(new tos_login_select { id = role.id });
    }

    /// <summary>The role exists now: verify again, which lists it, and enter with it.</summary>
    static void Toc_login_create(toc_login_create proto)
    {
        if (SdkManager.Enable)
        {
            SdkManager.CurrentSdk.LogCreateRole("", SdkManager.m_userName, SdkManager.m_serverId, SdkManager.m_serverName);
        }
        LoginVerify();
    }

    private static void HideQueueMask()
    {
        if (Driver.singleton != null && Driver.singleton.m_showQueueMask)
        {
            Driver.singleton.m_showQueueMask = false;
            UIManager.HideMask();
        }
    }
}
