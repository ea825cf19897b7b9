/*
 * Adapts the shared Android bridge for one storefront build. It swaps in this build's own native
 * calls for payment, logout, login parsing and analytics, and adds a rating prompt after
 * purchases. Login and payment replies arrive as string callbacks; they update SdkManager's static
 * session fields and then raise GameDispatcher events. EnPaySuccess asks isGoToComment whether to
 * offer the prompt, and ShowFiveStarsComment opens it natively. CommentResult then saves the
 * player's answer in client values, which the next isGoToComment check reads.
 */
using System;
using UnityEngine;

class AndroidEnSdk : AndroidSdkBase
{
    /// <summary>
    /// Returns to the login scene first and then asks the native layer to switch accounts; the base
    /// logout call is not made.
    /// </summary>
    public override void Logout()
    {
        SceneManager.ReturnToLogin();
        PlatformAPI.Call("switchUser");
    }

    public override void Pay(PayMentInfo info)
    {
        // The argument order is what the native Pay method receives, and the sixth value is the
        // fixed string "true". PlayerSystem.isPaying is set as soon as the call is issued, before
        // any result callback arrives.
        PlatformAPI.Call("Pay", new object[] { info.serverId, info.price, info.roleId, info.level, info.Sku, "true", info.callbackInfo });
        PlayerSystem.isPaying = true;
    }

    /// <summary>
    /// Unlike the base AndroidLoginComplete, this parses no nested ext JSON. The channel id and raw
    /// channel id are reset to 0, the game id to "0", and m_ext holds the signstr value instead. A
    /// missing key yields an empty string, or 0 for the timestamp.
    /// </summary>
    public void AndroidLoginCompleteEn(string msg)
    {
        CDict dic = (CJsonHelper.Load(msg) as CDict);
        SdkManager.m_userName = dic.Str("name", "");
        SdkManager.m_uid = dic.Str("uid", "");
        string signStr = dic.Str("signstr", "");
        SdkManager.timestamp = dic.Int("timestamp", 0);
        SdkManager.m_pid = 0;
        SdkManager.m_fnpidraw = 0;
        SdkManager.m_fngid = "0";
        SdkManager.m_ext = signStr;
        Debug.LogError("dddd");

        SdkLogger("AndroidLoginCompleteRus", msg);
        UIManager.HideMask();

        //登录验证失败未取回token时，需要重新拿token
        if (SdkManager.TokeyOverdue)
        {
            SdkManager.TokeyOverdue = false;
            // login_verify is raised before login_platform_complete, and only once per overdue
            // flag because the flag is cleared first.
            GameDispatcher.Dispatch("login_verify");
        }

        GameDispatcher.Dispatch("login_platform_complete");
    }

    /// <summary>
    /// Заказ выполнен, получить результат платежа
    /// </summary>
    public void EnPaySuccess(string msg)
    {
        TipsManager.Instance.showTips("Успешно пополнить");
        SdkLogger("AndroidSdkPaySuccess", msg);
        PlayerSystem.TosGetRechargeData();
        UIManager.HideMask();
        //充值成功显示月卡
        NetLayer.Send(new tos_player_first_recharge_data());
        NetLayer.Send(new tos_player_recharge_welfare_list());

        // The first '|' token is the recharge id, and Split always yields at least one element.
        // Example: "1005|abc" parses to 1005 and looks up that config line. "abc|1005" or "0|abc"
        // skips the lookup, so no panel, prompt or purchase tip is shown.
        int rechargeId = 0;
        string[] resultParams = msg.Split(new char[] { '|' });
        if (resultParams.Length > 0 && int.TryParse(resultParams[0], out rechargeId))
        {
            TDRecharge rechargeTD = (rechargeId > 0) ? ConfigManager.GetConfig<ConfigRecharge>().GetLine(rechargeId) : null;
            if (rechargeTD != null)
            {
                //充值成功显示会员特权
                if (rechargeTD.Associator > 0)
                {
                    // The member panel takes priority: the rating prompt is considered only when
                    // Associator is 0 or less.
                    UIManager.PopPanel<PanelMemberEffect>(new object[] { rechargeTD.Associator }, true);
                }
                else if (isGoToComment())
                {
                    ShowFiveStarsComment();
                    // Set after the prompt opens, so CommentResult logs 3 as the source and then
                    // resets the value to -1.
                    SdkManager.m_logFrom = 3;
                }
                TipsManager.Instance.showTips("Куплено"+rechargeTD.Name);

            }
        }
    }

    /// <summary>
    /// All four conditions must hold. A stored stamp of exactly 1 blocks the prompt outright;
    /// otherwise more than FIVEDAY must have passed since the stamp. Example: stamp 100000 and now
    /// 532000 give 432000, which is not greater, so the result is false; one unit later it is true.
    /// After a "Comment" answer, the per-version flag keeps the result false.
    /// </summary>
    public override bool isGoToComment()
    {
        bool isOpenComment = GlobalConfig.serverValue.fiveStarComment_open;
        bool isCommentLimit = (GlobalConfig.clientValue.last_comment_stamp_en_an == 1) ? false : true;
        bool isClickComment = GlobalConfig.clientValue.isComment_thisVersion_en_an;
        bool isGoToCommentTime = (TimeUtil.GetNowTimeStamp() - GlobalConfig.clientValue.last_comment_stamp_en_an) > FIVEDAY;
        return isOpenComment && isCommentLimit && isGoToCommentTime && (!isClickComment);
    }
    public void CommentResult(string msg)
    {
        ConfigFiveStarLine fiveStarLine = ConfigManager.GetConfig<ConfigFiveStar>().GetLine(1);
        switch (msg)
        {
            case "Comment":
                GlobalConfig.clientValue.isComment_thisVersion_en_an = true;
                GlobalConfig.SaveClientValue("isComment_thisVersion_en_an");
                sendLogToServer(6, SdkManager.m_logFrom, 0);
                SdkManager.m_logFrom = -1;
                Application.OpenURL(fiveStarLine.storeUrl);
                TipsManager.Instance.showTips("Оценить");
                break;
            case "Complaint":
                // "Complaint" and "NextTime" both restart the waiting period that isGoToComment
                // measures, whereas "Comment" sets the per-version flag instead.
                GlobalConfig.clientValue.last_comment_stamp_en_an = TimeUtil.GetNowTimeStamp();
                GlobalConfig.SaveClientValue("last_comment_stamp_en_an");
                sendLogToServer(6, SdkManager.m_logFrom, 1);
                SdkManager.m_logFrom = -1;
                Application.OpenURL(fiveStarLine.bugUrl);
                TipsManager.Instance.showTips("Критика");
                break;
            case "NextTime":
                GlobalConfig.clientValue.last_comment_stamp_en_an = TimeUtil.GetNowTimeStamp();
                GlobalConfig.SaveClientValue("last_comment_stamp_en_an");
                sendLogToServer(6, SdkManager.m_logFrom, 2);
                SdkManager.m_logFrom = -1;
                TipsManager.Instance.showTips("Пока нет");
                break;
        }
    }

    /************楚手助手**************/
    public override void ShowAssistant(string serverId)
    {
        PlatformAPI.Call("showAssistant",new object[]{serverId});
    }
    #region 数数

    /// <summary>
    /// Only the role name is forwarded; the other parameters exist to match the base signature.
    /// </summary>
    public override void LogCreateRole(string roleId, string roleName, string serverId, string serverName)
    {
        PlatformAPI.Call("CreateRoleLog", new object[] { roleName });
    }

    public override void LogRoleLevel(string roleLevel, string serverId)
    {
        // int.Parse throws when roleLevel is not an integer string.
        PlatformAPI.Call("RoleLevelUpLog", new object[] {int.Parse(roleLevel)});
    }

    public override void LogSelectServer(string roleLevel, string userName, string serverId)
    {
        PlatformAPI.Call("SelectServerLog", new object[] { serverId });
    }

    /// <summary>
    /// These empty overrides send nothing for their events and replace the base class's native
    /// calls.
    /// </summary>
    public override void LogEnterGame(string roleId, string roleName, string roleLevel, string serverId, string serverName)
    {

    }

    public override void LogLoginFinish(string userId)
    {

    }

    /// <summary>
    /// 数数角色日志
    /// </summary>
    /// <param name="name"></param>
    public override void RoleLoginLog(string name)
    {

    }
    /// <summary>
    /// 数数
    /// 登陆前加载完成
    /// </summary>
    public override void LoadFinishBeforeLoginLog()
    {
    }
    /// <summary>
    /// 数数
    /// 点击进入游戏
    /// </summary>
    public override void ClickEnterGameLog()
    {
    }
    #endregion

    /*******************分享*****************/
    public override void JoinVkOrFacebook()
    {
        base.JoinVkOrFacebook();
        Application.OpenURL("https://social-page.example/game.en/");
    }

    public override void OpenFacebook()
    {
        Application.OpenURL("https://social-page.example/game.en/");
    }

    public override void ShowFiveStarsComment()
    {
        ConfigFiveStarLine fiveStarLine = ConfigManager.GetConfig<ConfigFiveStar>().GetLine(1);
        PlatformAPI.Call("FiveStarComment", new object[] { 
            fiveStarLine.title,
            fiveStarLine.content,
            fiveStarLine.gofive,
            fiveStarLine.gobug,
            fiveStarLine.goout,
            fiveStarLine.storeUrl,
            fiveStarLine.bugUrl
        });
    }

    /// <summary>
    /// Both share methods call the same native method and differ only in the last argument,
    /// "normal" or "battle". The battle variant restores a call that the base class turns into a
    /// no-op.
    /// </summary>
    public override void ShareVkOrFacebook(string url, string title, string image, string desc)
    {
        PlatformAPI.Call("ShareToFaceBook", new object[] { title, 
            desc, image, PlayerSystem.roleId.ToString(), url, "normal"});
    }

    public override void ShareVkOrFacebookBattle(string url, string title, string image, string desc)
    {
        PlatformAPI.Call("ShareToFaceBook", new object[] { title, 
            desc, image, PlayerSystem.roleId.ToString(), url, "battle"});
    }

    /****************facebook分享成功请求***********************/
    public void FacebookShareSuccess( string msg )
    {
        // Runs after a completed share and reports it to the server with platform "fb".
        NetLayer.Send(new tos_player_social_share_game() { platform = "fb" });
        TipsManager.Instance.showTips("Репост выполнен");
    }
}
