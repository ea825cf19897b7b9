/*
 * Gives every SDK entry point a default, so the game can call any platform component through the
 * same virtual methods and a subclass overrides only what its platform supports. The defaults fall
 * into three kinds. Features the player starts call UIManager.ShowNoThisFunc. Passive and
 * analytics hooks only write a log line tagged with the runtime class name. A few return a neutral
 * answer: ValidateUploadPic reports 0 and isGoToComment reports false. The only state shared
 * between methods is _speech_status, which IsSpeechInitialized reads. Click logs go to the game
 * server through sendLogToServer the same way on every platform.
 */
using System;
using UnityEngine;

/// <summary>
/// Base of the platform SDK components (Android, iOS, PC). What a platform does not override is a
/// feature it lacks: actions the player starts say "not available", log hooks only log.
/// </summary>
public class SdkBase : MonoBehaviour
{
    /// <summary>Five days in seconds: the least gap between two store-rating prompts.</summary>
    public const int FIVEDAY = 5 * 24 * 3600;

    /// <summary>
    /// Speech state read by IsSpeechInitialized. This class only ever sets it to NONE, so without
    /// an overriding platform, speech never reports as initialized.
    /// </summary>
    protected EnumSpeechStatus _speech_status = EnumSpeechStatus.NONE;

    #region 登录
    /// <summary>
    /// Only logs. No login state is kept here, so a platform without overrides never reaches a
    /// logged-in state through this class.
    /// </summary>
    public virtual void Init()
    {
        DebugLog("Init: no platform SDK");
    }

    public virtual void Login()
    {
        DebugLog("Login: no platform SDK");
    }

    public virtual void Logout()
    {
        DebugLog("Logout: no platform SDK");
    }
    #endregion

    #region 充值
    public virtual void Pay(PayMentInfo info)
    {
        // Requires a non-null info, because its productId is read for the log line before the
        // player is told payment is unavailable.
        DebugLog("Pay " + info.productId + ": no payment on this platform");
        UIManager.ShowNoThisFunc();
    }
    #endregion

    #region 图片
    public virtual void ValidateUploadPic(string url, Action<int> action)
    {
        DebugLog("ValidateUploadPic " + url + ": no check on this platform");
        // A null action is allowed and simply skipped.
        if (action != null)
        {
            // Calls back at once and on the same call stack with 0, so a caller waiting on the
            // check continues immediately.
            action(0);
        }
    }

    public virtual void SelectPic()
    {
        UIManager.ShowNoThisFunc();
    }

    public virtual void SelfiePic()
    {
        UIManager.ShowNoThisFunc();
    }

    public virtual void SaveFileToPhotoLib(string url)
    {
        UIManager.ShowNoThisFunc();
    }

    public virtual void CopyToClipBoard(string value)
    {
        // Unlike its neighbours, this default works everywhere: it writes straight to Unity's
        // system clipboard.
        GUIUtility.systemCopyBuffer = value;
    }
    #endregion

    #region 分享
    public virtual void WeixinShare(string type, string imagePath)
    {
        UIManager.ShowNoThisFunc();
    }

    public virtual void SaveCapture(string imagePath)
    {
        UIManager.ShowNoThisFunc();
    }

    public virtual void MultipleShare(string type, string imagePath)
    {
        UIManager.ShowNoThisFunc();
    }

    public virtual void GetShareData(string type, string info = null)
    {
        UIManager.ShowNoThisFunc();
    }

    public virtual void ShareVkOrFacebook(string url, string title, string image, string desc)
    {
        // Only logs. desc is accepted but left out of the message.
        DebugLog(string.Format("ShareVkOrFacebook url:{0} title:{1} image:{2}", url, title, image));
    }

    public virtual void ShareVkOrFacebookBattle(string url, string title, string image, string desc)
    {
        UIManager.ShowNoThisFunc();
    }

    public virtual void JoinVkOrFacebook()
    {
        DebugLog("JoinVkOrFacebook");
    }

    public virtual void JoinVkCenter()
    {
        UIManager.ShowNoThisFunc();
    }

    public virtual void OpenFacebook()
    {
        DebugLog("OpenFacebook");
    }

    public virtual void InviteFriendVkOrFacebook()
    {
        DebugLog("InviteFriendVkOrFacebook");
    }

    /// <summary>
    /// Overloaded on int and string ids. Both versions only log the id.
    /// </summary>
    public virtual void inviteToVK(int friendId)
    {
        DebugLog("inviteToVK " + friendId);
    }

    public virtual void inviteToVK(string friendId)
    {
        DebugLog("inviteToVK " + friendId);
    }
    #endregion

    #region 评价/客服
    public virtual void ShowFiveStarsComment()
    {
        DebugLog("ShowFiveStarsComment: no store rating on this platform");
    }

    /// <summary>Whether to ask for a store rating now; never without a store.</summary>
    public virtual bool isGoToComment()
    {
        return false;
    }

    public virtual void ShowAssistant(string serverId)
    {
        DebugLog("ShowAssistant " + serverId + ": no assistant on this platform");
    }

    public virtual void openCustomerServices(string serverId, string roleId)
    {
        UIManager.ShowNoThisFunc();
    }
    #endregion

    #region 语音
    public virtual void InitSpeaker(string config)
    {
        // Resets rather than initializes. config is ignored and the status stays NONE, so
        // IsSpeechInitialized returns false afterwards.
        _speech_status = EnumSpeechStatus.NONE;
    }

    public virtual void ShowSpeaker(bool builtin_ui = false, string url = null)
    {
        UIManager.ShowNoThisFunc();
    }

    public virtual void CloseSpeaker(bool keep_recog = false)
    {
        DebugLog("CloseSpeaker: no speech on this platform");
    }

    public virtual void PlaySpeech(byte[] data)
    {
        DebugLog("PlaySpeech: no speech on this platform");
    }

    public virtual void StopSpeech()
    {
        DebugLog("StopSpeech: no speech on this platform");
    }

    /// <summary>
    /// Not virtual, so every platform answers from _speech_status alone.
    /// </summary>
    public bool IsSpeechInitialized()
    {
        return _speech_status == EnumSpeechStatus.INITIALIZED;
    }
    #endregion

    #region 数据统计
    public virtual void LoadFinishBeforeLoginLog()
    {
        DebugLog("LoadFinishBeforeLoginLog");
    }

    public virtual void ClickEnterGameLog()
    {
        DebugLog("ClickEnterGameLog");
    }

    public virtual void LogLoginFinish(string userId)
    {
        DebugLog("LogLoginFinish " + userId);
    }

    public virtual void RoleLoginLog(string name)
    {
        DebugLog("RoleLoginLog " + name);
    }

    public virtual void LogSelectServer(string roleLevel, string userName, string serverId)
    {
        DebugLog(string.Format("LogSelectServer level:{0} user:{1} server:{2}", roleLevel, userName, serverId));
    }

    public virtual void LogCreateRole(string roleId, string roleName, string serverId, string serverName)
    {
        DebugLog(string.Format("LogCreateRole {0} {1} server:{2} {3}", roleId, roleName, serverId, serverName));
    }

    public virtual void LogEnterGame(string roleId, string roleName, string roleLevel, string serverId, string serverName)
    {
        DebugLog(string.Format("LogEnterGame {0} {1} level:{2} server:{3} {4}", roleId, roleName, roleLevel, serverId, serverName));
    }

    public virtual void LogRoleLevel(string roleLevel, string serverId)
    {
        DebugLog(string.Format("LogRoleLevel level:{0} server:{1}", roleLevel, serverId));
    }

    /// <summary>
    /// Tells the server about a click: which button (clickType), where the player came from
    /// (SdkManager.m_logFrom) and what was chosen.
    /// </summary>
    public void sendLogToServer(int clickType, int from, int choose)
    {
        // Not virtual, so the packet has the same shape on every platform: the three ints go in
        // log_typ, log_n1 and log_n2, Driver.m_platform goes in log_s1 as a string, and log_s2 is
        // always empty.
        NetLayer.Send(new tos_player_log_misc { log_typ = clickType, log_n1 = from, log_n2 = choose, log_s1 = Driver.m_platform.ToString(), log_s2 = "" });
    }

    /// <summary>0: shared to friends, 1: to moments.</summary>
    public void sendWeixinShareLog(int shareTo)
    {
        // Reads SdkManager.m_logFrom at call time, so the share is logged against whatever origin
        // was last stored there.
        sendLogToServer((int)EClickType.CLICK_WEIXIN_SHARE, SdkManager.m_logFrom, shareTo);
    }
    #endregion

    #region 日志
    public void DebugLog(string msg)
    {
        // Uses GetType rather than a fixed name, so a call from an overriding platform class is
        // tagged with that subclass's name instead of SdkBase.
        Logger.Log("[" + GetType().Name + "] " + msg);
    }

    public void DebugError(string msg)
    {
        Logger.Error("[" + GetType().Name + "] " + msg);
    }

    /// <summary>A platform callback and its message.</summary>
    public void SdkLogger(string tag, string msg)
    {
        // Goes through DebugLog, so an entry reads "[ClassName] tag: msg".
        DebugLog(tag + ": " + msg);
    }
    #endregion
}
