using UnityEngine;
using System;

/// <summary>
/// Ios en sdk.
/// </summary>
class IosEnSdk : IosSdkBase
{
	const string appkey = "YOUR_APP_KEY"; //删free依赖应用key
	const string appSecret = "YOUR_APP_SECRET"; //删free依赖应用秘钥
	const string channelId = "10";//渠道id
	
	const string title = "5-Star Rating";//评价界面title 
	const string alertMsg = "Enjoy our game? Why not give us a 5-Star rating! It means a lot to us!";//评价界面alertMsg
	const string okLab = "1";//评价界面okLab
	const string cancelLab = "1";//评价界面cancelLab
	const string otherLab = "1";//评价界面otherLab

	/// <summary>
	/// Inits the sdk.
	/// </summary>
	/// <returns>The sdk.</returns>
	public override void Init()
	{
		// These are the English variant's own constants and hidden stubs, not the base class's.
		init4399SDK(appkey, appSecret, channelId,gameObject.name);
		appOpenLog(appkey,appSecret);
		// Unlike the base Init, this does not set m_fngid and does not start the push SDK.
		appLoadStartBeforeLoginLog();
	}

	public override void LoadFinishBeforeLoginLog()
	{
		appLoadFinishBeforeLoginLog();
	}

	/// <summary>
	/// 点击进入游戏日志
	/// </summary>
	public override void ClickEnterGameLog()
	{
		appClickEnterGameLog();
	}

	/// <summary>
	/// 登录后点击进入游戏上传角色名字 
	/// </summary>
	/// <param name="name">Name.</param>
	public override void RoleLoginLog(string name)
	{
		// The role name argument is not passed on.
		appRoleLoginLog();
	}
	
	/// <summary>
	/// Shows the assistant.
	/// </summary>
	public override void ShowAssistant(string serverId)
	{
		appShowAssistant();
	}


	/// <summary>
	/// 进入游戏 上传用户相关数据给独立平台后台
	/// </summary>
	/// <param name="roleId">Role identifier.</param>
	/// <param name="roleName">Role name.</param>
	/// <param name="roleLevel">Role level.</param>
	/// <param name="serverId">Server identifier.</param>
	/// <param name="serverName">Server name.</param>
	public override void LogEnterGame(string roleId,string roleName,string roleLevel,string serverId,string serverName)
	{
		appLogEnterGameSuccess(roleId,roleName,roleLevel,serverId,serverName);
	}

	/// <summary>
	/// Pay the specified info.
	/// </summary>
	/// <param name="info">Info.</param>
	public override void Pay(PayMentInfo info)
	{
		// The composed productId is not used; the English pay flow sends only the raw AppStoreId.
		string productId = ExtendFuncHelper.GetValue(Global.Dic, "GameDefineIdentifer", null) + "." + info.CfgRecharge.AppStoreId;
		Debug.Log("PayEn PayId:"+info.CfgRecharge.AppStoreId);
		Debug.Log("SdkManager.SdkName:"+SdkManager.SdkName);
		Debug.Log("PayEn PayId:"+info.CfgRecharge.AppStoreId);

		appPayEn(info.CfgRecharge.AppStoreId, info.callbackInfo);
         
        // The mask stays until PurchaseFailedEn or a success handler hides it.
        UIManager.ShowMask("Пополнение,  подождите...", 100);
	}

	/// <summary>
	/// 用户退出游戏并再次返回登录界面
	/// </summary>
	public override void Logout()
	{
        appLogOut();
	}

    /// <summary>
    /// 切换社交账户
    /// </summary>
    public override void switchSdkAccount()
    {
        appSwitchSdkAccount();
    }	

	/// <summary>
	/// 提示用户加入社区群组
	/// </summary>
	public override void JoinVkOrFacebook()
	{
		appJoinVkOrFacebook();
	}
	
	/// <summary>
	/// 请求邀请好友列表
	/// </summary>
	public override void InviteFriendVkOrFacebook()
	{
		base.InviteFriendVkOrFacebook();
	}
	
	/// <summary>
	/// Shows the five stars comment.
	/// </summary>
	public override void ShowFiveStarsComment()
	{
		appNSLog("getStarComment()");
		// Calls the inherited getAddress, so a missing config line also skips the English prompt.
		string address = getAddress("fiveStarsCommentAddress");
		if(address != null)
		{
			appStarComment(title, alertMsg, okLab, cancelLab, otherLab, address); 
		}
	}

	/// <summary>
	/// Openes the facebook.
	/// </summary>
	public override void OpenFacebook()
	{
		// Opening Facebook runs the same community-join call as JoinVkOrFacebook.
		appJoinVkOrFacebook();
	}
	
	#region KPlatformMEj 公共平台集成接口
	/// <summary>
	/// Inits the S dk.
	/// </summary>
	/// <param name="theAppKey">The app key.</param>
	/// <param name="appSecret">App secret.</param>
	/// <param name="chanelID">Chanel ID.</param>
	/// <param name="reciever">Reciever.</param>
	private static void init4399SDK(string theAppKey,string appSecret,string chanelID,string reciever)
	{
	}
	
	/// <summary>
	/// Apps the open log.
	/// </summary>
	/// <param name="theAppKey">The app key.</param>
	/// <param name="appSecret">App secret.</param>
	private static void appOpenLog(string theAppKey,string appSecret)
	{
	}
	
	/// <summary>
	/// Appls the login.
	/// </summary>
	private static void appLogin()
	{
	}
	
	/// <summary>
	/// Applogs out.
	/// </summary>
	private static void appLogOut()
	{
	}
	
	/// <summary>
	/// Apps the load start before login log.
	/// </summary>
	private static void appLoadStartBeforeLoginLog()
	{
	}
	
	/// <summary>
	/// Apps the load finish before login log.
	/// </summary>
	private static void appLoadFinishBeforeLoginLog()
	{
	}
	
	/// <summary>
	/// Apps the click enter game log.
	/// </summary>
	private static void appClickEnterGameLog()
	{
	}
	
	/// <summary>
	/// Apps the role login log.
	/// </summary>
	private static void appRoleLoginLog()
	{
	}
	
	/// <summary>
	/// Apps the show assistant.
	/// </summary>
	private static void appShowAssistant()
	{
	}

	/// <summary>
	/// Apps the log enter game success.
	/// </summary>
	/// <param name="roleId">Role identifier.</param>
	/// <param name="roleName">Role name.</param>
	/// <param name="roleLevel">Role level.</param>
	/// <param name="serverId">Server identifier.</param>
	/// <param name="serverName">Server name.</param>
	private static void appLogEnterGameSuccess(string roleId,string roleName,string roleLevel,string serverId,string serverName)
	{
	}
	
	/// <summary>
	/// Choses the server log.
	/// </summary>
	/// <param name="serverId">Server identifier.</param>
	private static void ChoseServerLog(string serverId)
	{
	}
	
	/// <summary>
	/// Ens the create role log with role name.
	/// </summary>
	/// <param name="roleName">Role name.</param>
	private static void enCreateRoleLogWithRoleName(string roleName)
	{
	}
	
	private static void enRoleCreateRolePage(string roleName)
	{
	}
	
	/// <summary>
	/// Roles the level log with role level.
	/// </summary>
	/// <param name="roleLevel">Role level.</param>
	private static void roleLevelLogWithRoleLevel(string roleLevel)
	{
	}
	
	/// <summary>
	/// Apps the share vk or facebook.
	/// </summary>
	/// <param name="url">URL.</param>
	/// <param name="title">Title.</param>
	/// <param name="image">Image.</param>
	/// <param name="desc">Desc.</param>
	private static void appShareVkOrFacebook(string url, string title, string image, string desc)
	{
	}
	
	/// <summary>
	/// Apps the reset.
	/// </summary>
	private static void appReset()
	{
	}
	
	/// <summary>
	/// Apps the pay en.
	/// </summary>
	/// <param name="productId">Product identifier.</param>
	/// <param name="callbackInfo">Callback info.</param>
	private static void appPayEn(string productId, string callbackInfo)
	{
	}
	#endregion

	#region X-code公共平台集成接口
	
	/// <summary>
	/// Apps the N slog.
	/// </summary>
	/// <param name="msg">Message.</param>
	public static void appNSLog(string msg)
	{
	}
	
	/// <summary>
	/// Apps the switch sdk account.
	/// </summary>
	private static void appSwitchSdkAccount()
	{
	}
		
	/// <summary>
	/// Apps the join vk or facebook.
	/// </summary>
	private static void appJoinVkOrFacebook()
	{
	}

	/// <summary>
	/// Apps the star comment.
	/// </summary>
	/// <param name="title">Title.</param>
	/// <param name="alertMsg">Alert message.</param>
	/// <param name="okLab">Ok lab.</param>
	/// <param name="cancelLab">Cancel lab.</param>
	/// <param name="otherLab">Other lab.</param>
	/// <param name="address">Address.</param>
	private static void appStarComment(string title, string alertMsg, string okLab, string cancelLab, string otherLab, string address)
	{
	}
	
	/// <summary>
	/// IOS_pellador_s the login.
	/// </summary>
	/// <param name="param">Parameter.</param>
	public void IOS_pellador_Login_En(string param)
	{
		DebugLog("IOS_pellador_Login");
		CDict dic = CJsonHelper.Load(param) as CDict;
		
		SdkManager.m_userName = dic.Str("username", "");
		SdkManager.m_uid = dic.Str("suid", "");
		// The English login keeps the signature string as m_ext and also stores the timestamp,
		// which defaults to 0 when it is absent.
		SdkManager.m_ext = dic.Str("suidSignStr", "");
		SdkManager.timestamp = dic.Int("timestamp", 0);
		SdkManager.m_pid = 2;
		SdkManager.m_platform_id = 2;

		appNSLog("IOSengineCallBack");
		UIManager.HideMask();
		
		//请求登录验证
		if (SdkManager.TokeyOverdue){
			SdkManager.TokeyOverdue = false;
			GameDispatcher.Dispatch("login_verify");
		}
		GameDispatcher.Dispatch("login_platform_complete");
	}
	
	/// <summary>
	/// IOS_pellador_s the purchase failed en.
	/// </summary>
	/// <param name="param">Parameter.</param>
	public void IOS_pellador_PurchaseFailedEn(string param)
	{
		//没有拿到SDK充值返回参数不弹出
		UIManager.HideMask();
        // The native failure text is shown to the player exactly as it arrives.
        TipsManager.Instance.showTips(param, Vector4.zero, Vector2.zero, 3);
		
	}

	/// <summary>
	/// SDKs the pay success en.
	/// </summary>
	/// <param name="msg">Message.</param>
	public void SdkPaySuccessEn(String msg)
	{
		UIManager.HideMask();
       // The success tip is shown before the message is parsed, so it appears even when the
       // recharge id is not valid.
       TipsManager.Instance.showTips("Успешно пополнить!", Vector4.zero, Vector2.zero,3);

        PlayerSystem.TosGetRechargeData();

        UIManager.HideMask();
        int rechargeId = 0;

        string[] sArray = msg.Split('|');
        if (sArray.Length > 0
            && int.TryParse(sArray[0], out rechargeId))
        {
            TDRecharge payInfo = rechargeId > 0 ?
                ConfigManager.GetConfig<ConfigRecharge>().GetLine(rechargeId) : null;

            if (payInfo != null)
            {
                if (payInfo.Associator > 0)
                {
                    appNSLog("payInfo.Associator:" + payInfo.Associator);
                }
                string addition = null;
                if (payInfo.AdditionalDiamond > 0)
                {
                    addition = string.Format("\n(Бонус {0} алмазов)", payInfo.AdditionalDiamond);
                }

                string tipsContent = "Вы купили" + payInfo.Name + addition;
                Action handler = () =>
                {
                    if (payInfo.Associator > 0)
                    {
                        // Unlike the base version, this pops the panel with default arguments.
                        UIManager.PopPanel<PanelMemberEffect>(new object[] { payInfo.Associator });
                    }
                    else if (isGoToComment())
                    {
                        ShowFiveStarsComment();
                        SdkManager.m_logFrom = 3;
                    }

                    SdkManager.payCallback = null;
                };

                UIManager.ShowTipPanel(tipsContent, handler);


            }
        }
	}
	
	/// <summary>
	/// IOS_pellador_s the sdk pay success.
	/// </summary>
	/// <param name="msg">Message.</param>
	public void IOS_pellador_SdkPaySuccess(String msg)
	{
        PlayerSystem.TosGetRechargeData();
        SdkManager.payCallback = msg;
    }
	
	/// <summary>
	/// IOS_pellador_s the sdk comment.
	/// </summary>
	/// <param name="param">Parameter.</param>
	public void IOS_pellador_SdkCommentEn(string param)
	{
		appNSLog("IOS_pellador_SdkComment");
		
		switch (param)
		{
		case "Comment":
			
			
			GlobalConfig.clientValue.isComment_thisVersion_en_ios=true;
			GlobalConfig.SaveClientValue("isComment_thisVersion_en_ios");
			// Channel 4 tags English iOS rating logs; the base class uses 0.
			sendLogToServer(4, SdkManager.m_logFrom, 0);
            SdkManager.m_logFrom = -1;
			appNSLog("Comment");
			
			break;
			
		case "Complaint":
			
			UIManager.PopPanel<PanelAdvice>(null, true, null, LayerType.POP);

			// Uses the en_ios keys, so the English and base rating timers are stored apart.
			GlobalConfig.clientValue.last_comment_stamp_en_ios = TimeUtil.GetNowTimeStamp();
			GlobalConfig.SaveClientValue("last_comment_stamp_en_ios");
			
            sendLogToServer(4, SdkManager.m_logFrom, 1);
            SdkManager.m_logFrom = -1;
			
			break;
			
		case "NextTime":
			
			GlobalConfig.clientValue.last_comment_stamp_en_ios = TimeUtil.GetNowTimeStamp();
			GlobalConfig.SaveClientValue("last_comment_stamp_en_ios");
			
			sendLogToServer(4, SdkManager.m_logFrom, 2);
            SdkManager.m_logFrom = -1;
			appNSLog("NextTime");
			
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// Ios the sdk FacebookShare success.
	/// </summary>
	/// <param name="message">Message.</param>
	public void IOS_pellador_SdkFBShare(string message)
	{
		// The share is reported to the server before the tip is shown, on every callback without a
		// check.
		NetLayer.Send(new tos_player_social_share_game{platform = "fb"});
		TipsManager.Instance.showTips("Репост выполнен", Vector4.zero, Vector2.zero, 3);
	}
	
	/// <summary>
	/// Determines whether this instanceis go to comment.
	/// </summary>
	/// <returns><c>true</c> if this instance is go to comment; otherwise, <c>false</c>.</returns>
	public override bool isGoToComment()
	{
		bool isClientOpen = GlobalConfig.serverValue.fiveStarComment_open;
		bool isFirstSetComment = GlobalConfig.clientValue.last_comment_stamp_en_ios != 1;
		bool isSetCommentThisVersion = GlobalConfig.clientValue.isComment_thisVersion_en_ios;
		// Same five-day rule as the base class, using the en_ios stamp.
		bool isOverTimeComment = TimeUtil.GetNowTimeStamp() - GlobalConfig.clientValue.last_comment_stamp_en_ios > FIVEDAY;
		
		if (isClientOpen && isFirstSetComment != false && isOverTimeComment != false && !isSetCommentThisVersion)
		{
			return true;
		}
		
		return false;
	}
	#endregion	
	#region 统计接口
	/// <summary>
	/// Logs the select server.
	/// </summary>
	/// <param name="roleLevel">Role level.</param>
	/// <param name="userName">User name.</param>
	/// <param name="serverId">Server identifier.</param>
	public override void LogSelectServer(string roleLevel,string userName,string serverId)
	{
		ChoseServerLog(serverId);
	}
	
	/// <summary>
	/// Logs the create role.
	/// </summary>
	/// <param name="roleId">Role identifier.</param>
	/// <param name="roleName">Role name.</param>
	/// <param name="serverId">Server identifier.</param>
	/// <param name="serverName">Server name.</param>
	public override void LogCreateRole(string roleId,string roleName,string serverId,string serverName)
	{
		enCreateRoleLogWithRoleName(roleName);
		// Creating a role sends two separate logs, both with only the name.
		enRoleCreateRolePage(roleName);
	}
	
	/// <summary>
	/// Logs the role level.
	/// </summary>
	/// <param name="roleLevel">Role level.</param>
	/// <param name="serverId">Server identifier.</param>
	public override void LogRoleLevel(string roleLevel,string serverId)
	{
		roleLevelLogWithRoleLevel(roleLevel);
	}
	#endregion
	
	public override void ShareVkOrFacebook(string url,string title,string image,string desc)
	{
		appShareVkOrFacebook(url, title, image, desc);
	}
	/// <summary>
	/// Battle shares use the same native call as normal shares.
	/// </summary>
	public override void ShareVkOrFacebookBattle(string url, string title, string image, string desc)
	{
		appShareVkOrFacebook(url, title, image, desc);
	}
}
