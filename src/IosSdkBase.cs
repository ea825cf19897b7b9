using UnityEngine;
using System.Runtime.InteropServices;
using System;

using System.Collections.Generic;

/// <summary>
/// IOS Sdk base.
/// </summary>
class IosSdkBase : SdkBase
{
	const string appkey = "YOUR_APP_KEY"; //删free依赖应用key
	const string appSecret = "YOUR_APP_SECRET"; //删free依赖应用秘钥
	const string channelId = "10";//渠道id
	
	const string title = "Милашка просит хороших отзывов";//评价界面title
	const string alertMsg = "Спасибо, что выбрали Герои войны! Если вам понравилось, поставьте 5 звезд!";//评价界面alertMsg
	const string okLab = "1";//评价界面okLab
	const string cancelLab = "1";//评价界面cancelLab
	const string otherLab = "1";//评价界面otherLab

    public const int FIVEDAY = 5 * 24 * 3600;	//5天

    //初始化SDk
    [DllImport("__Internal")]
	public static extern void OCinit4399SDK(string theAppKey,string appSecret,string chanelID,string reciever);
	
	//登录界面打开
	[DllImport("__Internal")]
	public static extern void OCappOpenLog(string theAppKey,string appSecret);
	
	//登录成功日志
	[DllImport("__Internal")]
	public static extern void OCappLogin();
	
	//退出日志
	[DllImport("__Internal")]
	public static extern void OCappLogOut();

	//选服页面打开后的日志记录
	[DllImport("__Internal")]
	public static extern void OCChoseServerLog(string serverId);

	//进入角色日志
	[DllImport("__Internal")]
	public static extern void OCroleLevelLogWithRoleLevel(string roleLevel);

	//重置游戏
	[DllImport("__Internal")]
	public static extern void OCappReset();

	//调用支付
	[DllImport("__Internal")]
	public static extern void OCappPay(string uid,string serverId,string roleId,string productId,string productCount,string callbackInfo);

	//输出Log
	[DllImport("__Internal")]
	public static extern void OCappNSLog(string msg);

	//激活码统计
	[DllImport("__Internal")]
	public static extern void OCappExchangeStatistic(string exchangeCode,string roleName);

	//评论请求
	[DllImport("__Internal")]
	public static extern void OCappStarComment(string title,string alertMsg,string okLab,string cancelLab,string otherLab,string address);

	//QQ、微信分享
	[DllImport("__Internal")]
	public static extern void OCappWeixinShare(int type,string imagePath);

	//保存到相册
	[DllImport("__Internal")]
	public static extern void OCappSaveCaptureToAlbum(string imagePath);
	
	//获取分享数据
	[DllImport("__Internal")]
	public static extern void OCappGetIOSShareData(string roleId,string roleName,string serverName,string roleLevel);
	
	//上传角色信息
	[DllImport("__Internal")]
	public static extern void OCappIOSShareLogin(string roleId,string roleName,string serverName,string roleLevel);
	
	//复制链接
	[DllImport("__Internal")]
	public static extern void OCappCopyToClipBoard(string text);
	//拍照
	[DllImport("__Internal")]
	public static extern void OCappTakePhoto(string fileName,string filePath);
	//上传
	[DllImport("__Internal")]
	public static extern void OCappLocalPhoto(string fileName,string filePath);
	
	//选择头像
	[DllImport("__Internal")]
	public static extern void OCappIOSValidatePhoto(string url);

	//开始播放
	[DllImport("__Internal")]
	public static extern void OCappPlaySpeech(string content);

	//停止播放
	[DllImport("__Internal")]
	public static extern void OCappStopSpeech();

	//显示音量
	[DllImport("__Internal")]
	public static extern void OCappShowSpeaker(string isBuildingUI, string url);

	//隐藏音量
	[DllImport("__Internal")]
	public static extern void OCappCloseSpeaker();

	/// <summary>
	/// Inits the sdk.
	/// </summary>
	/// <returns>The sdk.</returns>
	public override void Init()
	{
        // The app key is also stored on the manager, so other code can read it without reaching
        // into this class.
        SdkManager.m_fngid = appkey;

        // The game object's name is handed to the native side as the receiver, so renaming the
        // object would break every IOS_pellador_ callback sent back to this component.
        init4399SDK(appkey, appSecret, channelId, gameObject.name);
		appOpenLog(appkey,appSecret);
		// This log is sent after the open log, keeping the order of the startup events as a fixed
		// sequence.
		appBeforeLoginLog();
		
		//初始化个推SDK
		initGeTuiSDK();
	}
	
	/// <summary>
	/// Login this instance.
	/// </summary>
	public override void Login()
	{
		appLogin();
	}

	/// <summary>
	/// Validates the upload pic.
	/// </summary>
	/// <param name="url">URL.</param>
	public override void ValidateUploadPic(string url, System.Action<int> action)
	{
		appIOSValidatePhoto(url, action);
	}

	/// <summary>
	/// Pay the specified info.
	/// </summary>
	/// <param name="info">Info.</param>
	public override void Pay(PayMentInfo info)
	{
		// The store product id is built as the configured game identifier, a dot, then the
		// recharge's AppStoreId; if the identifier is missing the id starts with just the dot.
		string productId = ExtendFuncHelper.GetValue(Global.Dic, "GameDefineIdentifer", null) + "." + info.CfgRecharge.AppStoreId;

		appPay(SdkManager.m_uid,
		       info.serverId,
		       info.roleId,
		       productId,
		       info.productCount,
		       info.callbackInfo
		       );

        // The mask stays up until a purchase callback calls HideMask, so every native pay result
        // has to reach one of those handlers.
        UIManager.ShowMask("Пополнение,  подождите...", 100);
    }

	public override void SelectPic()
	{
		// The file name comes from the current timestamp, so two picks in the same second share a
		// name and the later one overwrites the earlier.
		appIOSLocalPhoto(TimeUtil.GetNowTimeStamp() + ".png", ResourceManager.ExternalCacheDir);
	}

	public override void SelfiePic()
	{
		appIOSTakePhoto(TimeUtil.GetNowTimeStamp() + ".png", ResourceManager.ExternalCacheDir);
	}

	/// <summary>
	/// Logout this instance.
	/// </summary>
	public override void Logout()
	{
		appLogOut();
	}

    /// <summary>
    /// 切换社交账户
    /// </summary>
    public virtual void switchSdkAccount()
    {

    }



	/// <summary>
	/// Shows the assistant.
	/// </summary>
	public override void ShowAssistant(string serverId)
	{

	}
	 
	/// <summary>
	/// Weixins the share.
	/// </summary>
	/// <param name="type">Type.</param>
	public override void WeixinShare(string type, string imagePath)
	{
         // Convert.ToInt32 throws on text that is not a number, and returns 0 for null.
         int t = Convert.ToInt32(type);
         // Only types 1 and 2 send a share log and clear m_logFrom; any other type goes straight
         // to the share call.
         if (t == 1)
         {
             sendWeixinShareLog(0);
             SdkManager.m_logFrom = -1;
         }
         else if (t == 2)
         {
             sendWeixinShareLog(1);
             SdkManager.m_logFrom = -1;
         }

         // The type string is converted a second time here, with the same result as t.
         appWeixinShare(Convert.ToInt32(type), imagePath);
	}
    
    /// <summary>
    /// 保存截图
    /// </summary>
    /// <param name="imagePath"></param>
    public override void SaveCapture(string imagePath)
    {
        DebugLog("SaveCapture--");
		// The tip is shown before the save call, so it appears even if the save does not happen.
		TipsManager.Instance.showTips("Сохранено в альбоме", Vector4.zero, Vector2.zero, 3);
        appSaveCaptureToAlbum(imagePath);
    }

	/// <summary>
	/// 获取分享数据.
	/// </summary>
	/// <returns>The share data.</returns>
	public override void GetShareData(string type, string info=null)
	{
		getIOSShareData(PlayerSystem.roleId.ToString(),PlayerSystem.roleData.name,SdkManager.m_serverName,PlayerSystem.roleData.level.ToString());
	}
	
    /// <summary>
    /// Saves the file to photo lib.
    /// </summary>
    /// <param name="url">URL.</param>
    public override void SaveFileToPhotoLib(string url)
    {
        appNSLog("SaveFileToPhotoLib-url:" + url);
        // A photo-lib save goes through SaveCapture, so it also shows the "saved" tip.
        SaveCapture(url);
    }	
	
    /// <summary>
    /// Copies to clip board.
    /// </summary>
    /// <param name="value">Value.</param>
	public override void CopyToClipBoard(string value) {
		appCopyToClipBoard(value);
	}

    /// <summary>
    /// Joins the vk or facebook.
    /// </summary>
	public override void JoinVkOrFacebook()
	{
		base.JoinVkOrFacebook();
	}

    public override void ShareVkOrFacebook(string url, string title, string image, string desc)
    {
    }
	
	public override void ShareVkOrFacebookBattle(string url, string title, string image, string desc)
	{

	}

    /// <summary>
    /// 激活码统计.
    /// </summary>
    /// <param name="exchangeCode">Exchange code.</param>
    public void ExchangeStatistic(string exchangeCode)
	{
		string roleName = PlayerSystem.roleData.name;
		appExchangeStatistic(exchangeCode, roleName);
	}

    /// <summary>
    /// Shows the five stars comment.
    /// </summary>
	public override void ShowFiveStarsComment()
	{
		appNSLog("getStarComment()");
		// With no config line for this key, getAddress returns null and the rating prompt is
		// skipped without any notice.
		string address = getAddress("fiveStarsCommentAddress");
		if(address != null)
		{
			appStarComment(title, alertMsg, okLab, cancelLab, otherLab, address);
		}
	}
	
	//查询服务端传回来的数据地址
	/// <summary>
	/// Gets the address.
	/// </summary>
	/// <returns>The address.</returns>
	/// <param name="type">Type.</param>
	public string getAddress(string type)
	{
		// Returns null when the key has no line in the config, and callers treat null as "feature
		// off".
		ConfigXcodeParameterLine line = ConfigManager.GetConfig<ConfigXcodeParameter>().GetLine(type);
		if(line == null)
		{
			return null;
		}
		string address = line.Content;
		return address;
	}
	
	/// <summary>
	/// Gets the IosShareData.
	/// </summary>
	/// <returns>The IosShareData.</returns>
	/// <param name="roleId">Role identifier.</param>
	/// <param name="roleName">Role name.</param>
	/// <param name="serverName">Server name.</param>
	/// <param name="roleLevel">Role level.</param>
	public void getIOSShareData(string roleId, string roleName, string serverName, string roleLevel)
	{
		appGetIOSShareData(roleId, roleName, serverName, roleLevel);
	}
	
	/// <summary>
	/// Ios share login.
	/// </summary>
	public void IOSShareLogin()
	{
		appIOSShareLogin(PlayerSystem.roleId.ToString(), PlayerSystem.roleData.name, SdkManager.m_serverName, PlayerSystem.roleData.level.ToString());
	}	
		
	/// <summary>
	/// Inits the speaker.
	/// </summary>
	/// <param name="config">Config.</param>
	public override void InitSpeaker(string config)
	{
		// Only the status flag is set here; the config argument is not used.
		_speech_status = EnumSpeechStatus.INITIALIZED;
	}
	
	/// <summary>
	/// Shows the speaker.
	/// </summary>
	/// <param name="builtin_ui">If set to <c>true</c> builtin_ui.</param>
	/// <param name="url">URL.</param>
	public override void ShowSpeaker(bool builtin_ui = false, string url = null)
	{
		// An empty or null url falls back to the shared speech data path.
		appShowSpeaker(builtin_ui.ToString(), !string.IsNullOrEmpty(url) ? url : NetChatData.SPEECH_DATA_URL);
	}
	
	/// <summary>
	/// Closes the speaker.
	/// </summary>
	/// <param name="keep_recog">If set to <c>true</c> keep_recog.</param>
	public override void CloseSpeaker(bool keep_recog = false)
	{
		// Closing before the speaker was initialised does nothing.
		if(!IsSpeechInitialized())
		{
			return;
		}
		
		appCloseSpeaker();
	}
	
	/// <summary>
	/// Plaies the speech.
	/// </summary>
	/// <param name="data">Data.</param>
	public override void PlaySpeech(byte[] data)
	{
		// FileMode.Create truncates any earlier clip, so the path always holds only the latest
		// one; a null data argument throws at Length.
		System.IO.FileStream streamWriter = System.IO.File.Open(NetChatData.SPEECH_PLAY_URL, System.IO.FileMode.Create);
		streamWriter.Write(data, 0, data.Length);
		streamWriter.Flush();
		streamWriter.Close();
		// The file is closed before the native player opens it, so all bytes are on disk by then.
		appPlaySpeech(NetChatData.SPEECH_PLAY_URL);
	}
	
	/// <summary>
	/// Stops the speech.
	/// </summary>
	public override void StopSpeech()
	{
		appStopSpeech();
	}

	#region KPlatformMEj 公共平台集成接口
	/// <summary>
	/// Inits the S dk.
	/// </summary>
	/// <param name="theAppKey">The app key.</param>
	/// <param name="appSecret">App secret.</param>
	/// <param name="chanelID">Chanel I.</param>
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
	/// Apps the before login log.
	/// </summary>
	private static void appBeforeLoginLog()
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
	/// Choses the server log.
	/// </summary>
	/// <param name="serverId">Server identifier.</param>
	private static void ChoseServerLog(string serverId)
	{
	}
	
	/// <summary>
	/// Creates the role log with role name.
	/// </summary>
	/// <param name="roleName">Role name.</param>
	/// <param name="serverId">Server identifier.</param>
	private static void createRoleLogWithRoleName(string roleName, string serverId)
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
	/// Apps the reset.
	/// </summary>
	private static void appReset()
	{
	}
	
	/// <summary>
	/// Apps the pay.
	/// </summary>
	/// <param name="uid">User id.</param>
	/// <param name="serverId">Server identifier.</param>
	/// <param name="roleId">Role identifier.</param>
	/// <param name="productId">Product identifier.</param>
	/// <param name="productCount">Product count.</param>
	/// <param name="callbackInfo">Callback info.</param>
	private static void appPay(string uid,string serverId,string roleId,string productId,string productCount,string callbackInfo)
	{
	}
	
	private static void appExchangeStatistic(string exchangeCode, string roleName)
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
	/// Apps the weixin share.
	/// </summary>
	/// <param name="type">Type.</param>
	/// <param name="imagePath">Image path.</param>
	private static void appWeixinShare(int type, string imagePath)
	{
	}
	
	/// <summary>
	/// Apps the save capture to album.
	/// </summary>
	/// <param name="imagePath">Image path.</param>
	private static void appSaveCaptureToAlbum(string imagePath)
	{
	}
	
	/// <summary>
	/// Apps the play speech.
	/// </summary>
	/// <param name="content">Content.</param>
	private static void appPlaySpeech(string content)
	{
	}
	
	/// <summary>
	/// Apps the stop speech.
	/// </summary>
	private static void appStopSpeech()
	{
	}
	
	/// <summary>
	/// Apps the show speaker.
	/// </summary>
	/// <param name="isBuildingUI">Is building user interface.</param>
	/// <param name="url">URL.</param>
	private static void appShowSpeaker(string isBuildingUI,string url)
	{
	}
	
	/// <summary>
	/// Apps the close speaker.
	/// </summary>
	private static void appCloseSpeaker()
	{
	}
	
	/// <summary>
	/// Apps the get I os share data.
	/// </summary>
	/// <param name="roleId">Role identifier.</param>
	/// <param name="roleName">Role name.</param>
	/// <param name="serverName">Server name.</param>
	/// <param name="roleLevel">Role level.</param>
	private static void appGetIOSShareData(string roleId,string roleName,string serverName,string roleLevel)
	{
	}
	
	/// <summary>
	/// Apps the ios share login.
	/// </summary>
	/// <param name="roleId">Role identifier.</param>
	/// <param name="roleName">Role name.</param>
	/// <param name="serverName">Server name.</param>
	/// <param name="roleLevel">Role level.</param>
	private static void appIOSShareLogin(string roleId,string roleName,string serverName,string roleLevel)
	{
	}
	
	/// <summary>
	/// Apps the copy to clip board.
	/// </summary>
	/// <param name="text">Text.</param>
	private static void appCopyToClipBoard(string text)
	{
	}
	
	private static void appIOSTakePhoto(string fileName,string filePath)
	{
	}
	
	private static void appIOSLocalPhoto(string fileName,string filePath)
	{
	}
	
	private static void appIOSValidatePhoto(string url, System.Action<int> action)
	{
	}
	#endregion

	#region X-code公共平台集成接口
	public static void LogCallBack(string condition, string stackTrace, LogType type)
	{
		
	}

	public static void appNSLog(string msg)
	{
		
	}

	/// <summary>
	/// This acts as a FIFO: each validation result is taken from index 0 and then removed, so
	/// results have to arrive in the same order as the requests.
	/// </summary>
	static List<Action<int>> _iosValidatePicCallback = new List<Action<int>>();
	//initGeTuiSDK
	void initGeTuiSDK()
	{
	}
	
	/// <summary>
	/// IOS_pellador_s the login.
	/// </summary>
	/// <param name="param">Parameter.</param>
	public void IOS_pellador_Login(string param)
	{
		DebugLog("IOS_pellador_Login");
		// A param that is not a JSON object makes dic null, and the next line then throws.
		CDict dic = CJsonHelper.Load(param) as CDict;
		
		SdkManager.m_userName = dic.Str("username", "");
		SdkManager.m_uid = dic.Str("suid", "");
		SdkManager.m_ext = dic.Str("verifyToken", "");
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
	/// IOS_pellador_s the purchase compelted.
	/// </summary>
	/// <param name="param">Parameter.</param>
	public void IOS_pellador_PurchaseCompelted(string param)
	{
		UIManager.HideMask();
	}

	/// <summary>
	/// Handles the validate pic result.
	/// </summary>
	/// <param name="result">Result.</param>
	public void IOS_pellador_ValidatePicResult(string result)
	{
		appNSLog("Проверка изображений успешна,вернуться url：" + result);
		if (_iosValidatePicCallback.Count > 0)
		{
			// "ok" is checked before "delete", so a result holding both words counts as success
			// (1); -1 means deleted, 0 anything else.
			if (result.Contains("ok"))
			{
				_iosValidatePicCallback[0](1);
			}
			else if (result.Contains ("delete")) {
				_iosValidatePicCallback[0](-1);
			}
			else
			{
				_iosValidatePicCallback[0](0);
			}
			_iosValidatePicCallback.RemoveAt(0);
		}
	}

	/// <summary>
	/// Handles the upload pic back.
	/// </summary>
	/// <param name="msg">Message.</param>
	public void IOS_pellador_UploadPic(string msg)
	{
		appNSLog("Загрузка картинки завершена; url возвр.:" + msg);
		GameDispatcher.Dispatch<string, string>("ui_uploadpic", "name", msg);
		
	}
	
	/// <summary>
	/// IOS_pellador_s the purchase failed.
	/// </summary>
	/// <param name="param">Parameter.</param>
	public void IOS_pellador_PurchaseFailed(string param)
	{
		//没有拿到SDK充值返回参数不弹出
		UIManager.HideMask();
	}
	
	/// <summary>
	/// IOS_pellador_s the cancel login.
	/// </summary>
	/// <param name="param">Parameter.</param>
	public void IOS_pellador_CancelLogin(string param)
	{
		DebugLog("#IOS_pellador_CancelLogin");
	}

	/// <summary>
	/// SDKs the pay success.
	/// </summary>
	/// <param name="msg">Message.</param>
	public void IOS_pellador_SdkPaySuccess(String msg)
	{
        // The recharge data refresh starts here, and the message is kept in payCallback until the
        // purchase tip closes.
        PlayerSystem.TosGetRechargeData();
        SdkManager.payCallback = msg;
	}

	/// <summary>
	/// Speechs the success.
	/// </summary>
	/// <param name="msg">Message.</param>
	public void IOS_pellador_SpeechSuccess(string msg)
    {
		appNSLog("IOS_pellador_SpeechSuccess");
		byte[] data = null;
		if (System.IO.File.Exists(NetChatData.SPEECH_DATA_URL))
		{
			appNSLog("IOS_pellador_SpeechSuccess11");
			data = System.IO.File.ReadAllBytes(NetChatData.SPEECH_DATA_URL);
			// Builds one long decimal string of every byte for the log; its cost grows with the
			// square of the file size.
			string dataString = string.Empty;
			foreach (var item in data)
			{
				dataString += item.ToString();
			}
			appNSLog("dataString:" + dataString);
		}
		// When the file is missing, null is cached and the completion is still sent.
		NetChatData.CacheSpeechData(data);
		GameDispatcher.Dispatch("sdk_speech_complete", 1, msg);
	}

	/// <summary>
	/// Speechs the error.
	/// </summary>
	/// <param name="msg">Message.</param>
	public void IOS_pellador_SpeechError(string msg)
	{
		appNSLog("IOS_pellador_SpeechError:" + msg);
		PanelSpeechSpeaker.closeSpeaker();
		TipsManager.Instance.showTips("Вы ничего не сказали", Vector4.zero, Vector2.zero, 3);
	}

	/// <summary>
	/// Handles the speech volume changed.
	/// </summary>
	/// <param name="msg">Message.</param>
	public void IOS_pellador_SpeechVolumeChanged(string msg)
	{
        // A message that is not an integer throws FormatException.
        int volume = int.Parse (msg);
		PanelSpeechSpeaker.UpdateSpeaker(volume);
	}
	
	/// <summary>
	/// Handles the speech end.
	/// </summary>
	/// <param name="msg">Message.</param>
	public void IOS_pellador_SpeechEnd(string msg)
	{
		PanelSpeechSpeaker.showSpeaker(1);
	}

	public void IOS_pellador_SdkComment(string param)
	{
		appNSLog("IOS_pellador_SdkComment");

        switch (param)
        {
            case "Comment":
				// Rating is remembered per version, which stops any further prompts for this
				// version.
				GlobalConfig.clientValue.isComment_thisVersion_ch=true;
				GlobalConfig.SaveClientValue("isComment_thisVersion_ch");
                sendLogToServer(0, SdkManager.m_logFrom, 0);
                SdkManager.m_logFrom = -1;
                appNSLog("Comment");

                break;
            case "Complaint":

                UIManager.PopPanel<PanelAdvice>(null, true, null, LayerType.POP);
				// Complaint and NextTime restart the five-day wait instead of stopping the prompt.
				GlobalConfig.clientValue.last_comment_stamp_ch = TimeUtil.GetNowTimeStamp();
				GlobalConfig.SaveClientValue("last_comment_stamp_ch");
                sendLogToServer(0, SdkManager.m_logFrom, 1);
                SdkManager.m_logFrom = -1;

                break;
            case "NextTime":

				GlobalConfig.clientValue.last_comment_stamp_ch = TimeUtil.GetNowTimeStamp();
				GlobalConfig.SaveClientValue("last_comment_stamp_ch");
                sendLogToServer(0, SdkManager.m_logFrom, 2);
				SdkManager.m_logFrom = -1;
                appNSLog("NextTime");


                break;
            default:
                break;
        }
	}

	public override bool isGoToComment()
	{
		bool isClientOpen = GlobalConfig.serverValue.fiveStarComment_open;
		// A stored stamp of exactly 1 turns the prompt off.
		bool isFirstSetComment = (GlobalConfig.clientValue.last_comment_stamp_ch!=1)?true:false;
		bool isSetCommentThisVersion = GlobalConfig.clientValue.isComment_thisVersion_ch;
		// The prompt is allowed only once more than FIVEDAY (432000) seconds have passed since the
		// last dismissal; for example, a stamp 432001 seconds old passes.
		bool isOverTimeComment = (TimeUtil.GetNowTimeStamp() - GlobalConfig.clientValue.last_comment_stamp_ch > (int)FIVEDAY) ? true : false;

		if (isClientOpen && isFirstSetComment != false && isOverTimeComment != false && !isSetCommentThisVersion)
		{
			return true;
		}

        return false;
	}

	/// <summary>
	/// Opens the facebook.
	/// </summary>
	public override void OpenFacebook()
	{
		base.OpenFacebook();
	}

	/// <summary>
	/// SDKs the pay success.
	/// </summary>
	/// <param name="msg">Message.</param>
	public void SdkPaySuccess(string msg)
	{
		PlayerSystem.TosGetRechargeData();
		UIManager.HideMask();

		int rechargeId = 0;
		string[] parts = msg.Split('|');
		// A message without a leading integer id stops the handling after the data refresh and the
		// mask hide.
		if (parts.Length == 0 || !int.TryParse(parts[0], out rechargeId))
		{
			return;
		}

		TDRecharge payInfo = rechargeId > 0 ? ConfigManager.GetConfig<ConfigRecharge>().GetLine(rechargeId) : null;
		if (payInfo == null)
		{
			return;
		}

		if (payInfo.Associator > 0)
		{
			appNSLog("payInfo.Associator:" + payInfo.Associator);
		}

		string bonusText = null;
		if (payInfo.AdditionalDiamond > 0)
		{
			bonusText = string.Format("\n(Бонус {0} алмазов)", payInfo.AdditionalDiamond);
		}

		// When there is no bonus, bonusText is null and string concatenation treats it as empty.
		string message = "Вы купили" + payInfo.Name + bonusText;
		Action onClose = () =>
		{
			// A membership purchase shows its effect panel and never triggers the rating prompt in
			// the same close.
			if (payInfo.Associator > 0)
			{
				UIManager.PopPanel<PanelMemberEffect>(new object[] { payInfo.Associator }, true, null, LayerType.POP);
			}
			else if (isGoToComment())
			{
				ShowFiveStarsComment();
				// m_logFrom is set after the prompt call and tags the rating log as coming from a
				// purchase.
				SdkManager.m_logFrom = 3;
			}

			SdkManager.payCallback = null;
		};

		UIManager.ShowTipPanel(message, onClose, null, false, false, "ОК", null, 0f, 0);
	}

	/// <summary>
	/// Handles the share data result.
	/// </summary>
	/// <param name="param">Parameter.</param>
	public void IOS_pellador_SdkShareDataResult(string param)
	{
		CDict dic = CJsonHelper.Load(param) as CDict;
		// The success check reads the "come" key and compares it to the word "come".
		string code = dic.Str("come", "");
		string qrcodeUrl = dic.Str("qrcode", "");
		string shareUrl = dic.Str("url", "");
		if (code.Equals("come"))
		{
			Singleton<EventModel>.Instance.share_qcode_url = qrcodeUrl;
			Singleton<EventModel>.Instance.share_url = shareUrl;
			GameDispatcher.Dispatch("proxy_event_share_data_updated");
			return;
		}
		TipsManager.Instance.showTips("Не выдан адрес (поделиться игрой)", Vector4.zero, Vector2.zero, 3);
	}

	/// <summary>
	/// IOS_pellador_s the not weixin install.
	/// </summary>
	public void IOS_pellador_NotWeixinInstall()
	{
		TipsManager.Instance.showTips("Вы не установили WeChat", Vector4.zero, Vector2.zero, 3);
	}

	/// <summary>
	/// Ios the get client id.
	/// </summary>
	/// <param name="msg">Message.</param>
	public void IOS_pellador_GetClientId(string msg)
	{
		SdkManager.m_getClientId = msg;
	}

	/// <summary>
	/// IOS_pellador_s the get device token.
	/// </summary>
	/// <param name="msg">Message.</param>
	public void IOS_pellador_GetDeviceToken(string msg)
	{
		SdkManager.m_getDeviceToken=msg;
	}

	/// <summary>
	/// Ios the get ge tui push back.
	/// </summary>
	/// <param name="msg">Message.</param>
	public void IOS_pellador_GeTuiPushPayBack(string msg)
	{
		appNSLog("IOS_pellador_GeTuiPushPayBack:" + msg);
		UIManager.ShowTipPanel(msg);
	}
	#endregion

	#region 统计接口
	/// <summary>
	/// Logs the select server.
	/// </summary>
	/// <param name="roleLevel">Role level.</param>
	/// <param name="userName">User name.</param>
	/// <param name="serverId">Server id.</param>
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
		createRoleLogWithRoleName(roleName,serverId);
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
}
