/*
 * Bridges the game to a native Android layer. Requests go out through PlatformAPI.Call as a method
 * name plus an argument array, and replies come back as public methods that each take one string.
 * Init stores channel ids from Global.Dic, registers this object's name for replies and asks which
 * features exist; the answer fills m_supportFuncDic, which IsSupportFunction and the speech
 * methods read. Login, switch-user and logout callbacks write SdkManager's static session fields
 * and raise GameDispatcher events, while payment and share callbacks refresh server data and UI.
 * Subclasses override the methods that differ per storefront.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using System.Collections;
using System;

public class AndroidSdkBase : SdkBase
{
    /// <summary>
    /// Subclasses compare this against the difference between GetNowTimeStamp and a stored stamp to
    /// space out rating prompts.
    /// </summary>
    public const int FIVEDAY = 432000;

    #region 初始化

    /// <summary>
    /// fn_pid must be an integer string or int.Parse throws. Both ids set here are provisional,
    /// since AndroidLoginComplete overwrites them from the ext data. The object name is registered
    /// before the support list is requested, so the reply can reach AndroidSdkInitSupprotFunction
    /// on this object.
    /// </summary>
    public override void Init()
    {
        //初始化渠道id
        SdkManager.m_pid = int.Parse(Global.Dic.GetValue("fn_pid", "0").ToString());
        //初始化应用id
        SdkManager.m_fngid = Global.Dic.GetValue("fn_gameId", "").ToString();

        SetCallbackUnityObjectName(gameObject.name);
        // Debug mode is always switched on here; bool.ToString sends it as the string "True".
        SetDebug(true);
        InitSupportFuncCallBackUnity();
    }
    /// <summary>
    /// 设置是否支持调试
    /// </summary>
    public void SetDebug(bool isDebug)
    {
        PlatformAPI.Call("setDebug", new object[] { isDebug.ToString() });
    }

    /// <summary>
    /// 设置Unity收消息的GameObjectName
    /// </summary>
    public void SetCallbackUnityObjectName(string gameObjectName)
    {
        PlatformAPI.Call("setAndroidCallbackUnityObjectName", new object[] {gameObjectName });
    }

    /// <summary>
    /// //初始化支持的函数回调
    /// </summary>
    public void InitSupportFuncCallBackUnity()
    {
        PlatformAPI.Call("initSupportFuncCallBackUnity", new object[] {  });
    }
    #endregion

    /// <summary>
    /// Unity maps the Android back button to KeyCode.Escape, so pressing back opens the native exit
    /// dialog.
    /// </summary>
    public void Update()
    {
        ///Esc事件监听
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ShowExitDialog();
        }
    }


    public override void Login()
    {
        PlatformAPI.Call("login");
    }
	//插件验证
	public override void ValidateUploadPic(String url, Action<int> action)
	{
		
		// The coroutine runs on Driver.singleton rather than on this component.
		Driver.singleton.StartCoroutine(AndroidValidateUploadPicViaWww(url, action));
	}
	
	private IEnumerator AndroidValidateUploadPicViaWww(String url, Action<int> action)
	{
		// The url and client id are appended exactly as given. The callback receives the
		// response's code field, or 0 when that field is absent; if the request reports an error,
		// the callback is never called.
		WWW www = new WWW(SdkManager.apiValidateUploadPicUrl + "?url=" + url + "&client_id=" + SdkManager.m_fngid);
		yield return www;
		while (!www.isDone)
		{
			yield return null;
		}
		if (string.IsNullOrEmpty(www.error))
		{
			CDict data = CJsonHelper.Load(www.text) as CDict;
            if (action != null)
            {
                action(data.Int("code", 0));
            }
		}
	}

	#region 充值
    /// <summary>
    /// 充值
    /// </summary>
    public override void Pay(PayMentInfo info)
    {
        // The base payment call passes the logged-in uid first; subclasses may use a different
        // native method and argument list.
        PlatformAPI.Call("pay", new object[] { SdkManager.m_uid, info.productName, info.productDesc, info.price, info.productCount, info.rate, info.productId, info.coinName, info.serverId, info.roleName, info.roleId, info.level, info.callbackInfo });
    }

    #endregion

    #region 照相/选择图片
    public override void SelectPic()
    {
        // The chosen path returns through AndroidSdkSelectPicSuccess, which raises
        // ui_selectexternpic; SelfiePic's reply raises the same event.
        PlatformAPI.Call("selectPic");
    }
    public override void SelfiePic()
    {
        PlatformAPI.Call("selfiePic");
    }
    /// <summary>
    /// The result returns through AndroidSdkUploadPicSuccess or AndroidSdkUploadPicFail.
    /// </summary>
    public void UploadPic(string path)
    {
        PlatformAPI.Call("uploadPic",new object[] {path});
    }
    /// <summary>
    /// 裁剪图片
    /// </summary>
    public void CropPic(
                  string inputPath,
                  string outputPath,
                  int aspectW = 1,
                  int aspectH = 1,
                  int width = 0,
                  int height = 0)
    {
        // By default this requests a 1:1 aspect with width and height 0, and forwards every value
        // unchanged to the native crop.
        PlatformAPI.Call("cropPic", new object[] { inputPath, outputPath, aspectW, aspectH, width, height });
    }
    #endregion

    #region 退出

    public override void Logout()
    {
        PlatformAPI.Call("logout");
    }

    #endregion

    #region 分享

    public override void WeixinShare(string type, string imagePath)
    {
		// Only these two share types are logged, as 0 or 1, and then m_logFrom is reset to -1. Any
		// other type is shared without a log entry, using the same ShareCapture call as
		// MultipleShare.
		if (type.Equals("wechat_friends"))
		{
			sendWeixinShareLog(0);
			SdkManager.m_logFrom = -1;
		}
		else if(type.Equals("wechat_moments")) 
		{
			sendWeixinShareLog(1);
			SdkManager.m_logFrom = -1;
		}
		
        PlatformAPI.Call("ShareCapture", new object[] { type, imagePath, SdkManager.m_uid ,
            PlayerSystem.roleId.ToString() ,PlayerSystem.roleData.name,PlayerSystem.roleData.level.ToString(),
            SdkManager.m_serverId,SdkManager.m_serverName});
    }

    public void sendAndroidLogToServer(int fromType, int shareBtn, int shareType, string chooseType)
    {
        string flatFormName = string.Empty;
        // Channel id 166 reports a fixed platform name, and every other channel reports the
        // android enum name. The numbers go to log_typ, log_n1 and log_n2, and the choice string
        // to log_s2.
        if (SdkManager.m_pid == 166)
        {
            flatFormName = "yyb";
        }
        else
        {
            flatFormName = EnumPlatform.android.ToString();
        }
        Debug.Log(string.Format("sendAndroidLogToServer:fromType{0},shareBtn{1},shareType{2},chooseType{3}", fromType.ToString(), shareBtn, shareType, chooseType));
        NetLayer.Send(new tos_player_log_misc { log_typ = fromType,log_n1=shareBtn,log_n2=shareType,log_s1=flatFormName,log_s2=chooseType});
    }
    public override void SaveCapture(string imagePath)
    {
        DebugLog("SaveCapture--");
        TipsManager.Instance.showTips("Сохранено в альбоме");
        // The saved tip is shown before the native call is made, without waiting for its result.
        PlatformAPI.Call("saveCaptureToAlbum", new object[] { imagePath });
    }

    public override void MultipleShare(string type, string imagePath)
    {
        Debug.Log(string.Format("MultipleShare:{0},{1},{2},{3},{4},{5},{6},{7}", type, imagePath, SdkManager.m_uid, PlayerSystem.roleId.ToString(), PlayerSystem.roleData.name, PlayerSystem.roleData.level.ToString(), SdkManager.m_serverId, SdkManager.m_serverName));
        PlatformAPI.Call("ShareCapture", new object[] { type, imagePath, SdkManager.m_uid ,
            PlayerSystem.roleId.ToString() ,PlayerSystem.roleData.name,PlayerSystem.roleData.level.ToString(),
            SdkManager.m_serverId,SdkManager.m_serverName});
    }
	public override void GetShareData(string type, string info=null){
		// This checks SdkManager's support list, not this class's own dictionary. A null or empty
		// info is sent as "", and the reply arrives in AndroidSdkGetShareDataResult.
		if (!SdkManager.IsSupportFunction("GetShare"))
		{//不支持的功能，给出提示
			UIManager.ShowNoThisFunc();
			return ;
		}
		PlatformAPI.Call("GetShareData", new object[] { type,SdkManager.m_uid ,
            PlayerSystem.roleId.ToString() ,
			PlayerSystem.roleData.name,PlayerSystem.roleData.level.ToString(),
            SdkManager.m_serverId,SdkManager.m_serverName,
            (!string.IsNullOrEmpty(info)) ? info : ""
			});
	}

	public override void SaveFileToPhotoLib(string url)
	{
		//Tips: URL 必须是真是路径，网络地址、StreamingPath、PersistPath等等
        PlatformAPI.Call("SaveFileToPhotoLib", new object[] { url });
	}

	public override void CopyToClipBoard(string value)
	{
        PlatformAPI.Call("CopyToClipBoard", new object[] { value });
	}

    #endregion

    public void LocalPush()
    {
        // Each config row becomes one '#'-separated record, and the records are joined with '@'
        // into a single native argument. An empty table sends nothing to the native side.
        ConfigLocalPushLine[] configLines = ConfigManager.GetConfig<ConfigLocalPush>().m_dataArr;
        if (configLines.Length == 0)
        { return; }

        string[] noticeArr = new string[configLines.Length];

        
        DateTime nowTime = TimeUtil.GetNowTime();
        for (int i = 0; i < configLines.Length;i++ )
        {
            ConfigLocalPushLine pushLine = configLines[i];

            // A field of "0" means use the current value. Example: at March 3 10:42, month "0",
            // day "15", hour "20" and minute "0" give March 15 20:42 of the current year, which
            // ServerToClientTime then converts. A non-numeric field makes int.Parse throw, and an
            // impossible date makes the DateTime constructor throw.
            int month = int.Parse(pushLine.month);
            month = (month == 0) ? nowTime.Month : month;
            int day = int.Parse(pushLine.day);
            day = (day == 0) ? nowTime.Day : day;
            int hour = int.Parse(pushLine.hour);
            hour = (hour == 0) ? nowTime.Hour : hour;
            int minute = int.Parse(pushLine.minute);
            minute = (minute == 0) ? nowTime.Minute : minute;

            DateTime insTime = new DateTime(nowTime.Year, month, day, hour, minute, 0);
            insTime = TimeUtil.ServerToClientTime(insTime);

            // The record order is id, type, title, content, month, day, hour, minute, active flag;
            // the time fields are taken from the converted time.
            noticeArr[i] = string.Format("{0}#{1}#{2}#{3}#{4}#{5}#{6}#{7}#{8}",
                pushLine.ID, pushLine.type, pushLine.title, pushLine.content, insTime.Month,
                insTime.Day, insTime.Hour, insTime.Minute,pushLine.isActive);

            DebugLog("noticeInfo:"+pushLine.ID);
        }

        string noticeStr = string.Join("@", noticeArr);

        DebugLog(noticeStr);

        PlatformAPI.Call("localPushStart", new object[] { noticeStr });
    }

    public void ShowBBS()
    {
        PlatformAPI.Call("showBBS");
    }
	//vk invite friends
	public override void inviteToVK(int friendId)
	{
		base.inviteToVK(friendId);
	}
    /// <summary>
    /// The base build offers no rating prompt, because isGoToComment always returns false;
    /// subclasses override both methods to enable it.
    /// </summary>
    public override void ShowFiveStarsComment()
    {
        return;
    }
    public override bool isGoToComment()
    {
        return false;
    }

    public override void JoinVkCenter()
    {
        return;
    }
	#region 数数

	/// <summary>
	/// These analytics calls forward their arguments unchanged to lower-camel native names;
	/// subclasses may replace them with narrower calls.
	/// </summary>
	public override void LogLoginFinish(string userId)
	{
        PlatformAPI.Call("logLoginFinish", new object[] { userId});
	}

	public override void LogSelectServer(string roleLevel, string userName, string serverId)
	{
        PlatformAPI.Call("logSelectServer", new object[] { roleLevel , userName , serverId });
	}

	public override void LogCreateRole(string roleId, string roleName, string serverId, string serverName)
	{
        PlatformAPI.Call("logCreateRole", new object[] { roleId, roleName, serverId , serverName });
	}

	public override void LogEnterGame(string roleId, string roleName, string roleLevel, string serverId, string serverName)
	{
        PlatformAPI.Call("logEnterGame", new object[] { roleId, roleName, roleLevel, serverId, serverName });
	}

	public override void LogRoleLevel(string roleLevel, string serverId)
	{
        PlatformAPI.Call("logRoleLevel", new object[] { roleLevel, serverId });
	}

    #region 后台专用
    public void TP2OnUserLogin(int accountType, int worldId, string openId, string roleId)
    {
        PlatformAPI.Call("TP2OnUserLogin", new object[] { accountType, worldId, openId, roleId });
    }
    /// <summary>
    /// 设置客服悬浮球
    /// </summary>
    /// <param name="options">0要显示,1不要显示</param>
    public void TP2SDKSetPopupOptions(int options)
    {
        PlatformAPI.Call("TP2SDKSetPopupOptions", new object[] { options });
    }
    //显示渠道的悬浮球
    public void ShowFloatBar()
    {
        PlatformAPI.Call("showFloatBar");
    }
    public void SetOauthInfo(String oauthInfo)
    {
        PlatformAPI.Call("setOauthInfo", new object[] { oauthInfo });
    }
    //隐藏渠道的悬浮球
    public void HideFloatBar()
    {
        PlatformAPI.Call("hideFloatBar");
    }
    #endregion

    #endregion
    /// <summary>
    /// 能力检测
    /// 例如:IsSupportFunction"Logout";//判断是否支持退出
    /// </summary>
    public bool IsSupportFunction(string functionName)
    {
        // Reads the list filled by AndroidSdkInitSupprotFunction. A name that was never reported,
        // or was reported with a value other than "true", counts as unsupported, so every feature
        // is unsupported until that reply arrives.
        return m_supportFuncDic.ContainsKey(functionName) && m_supportFuncDic[functionName] == true;
    }

    /// <summary>
    /// 弹出全屏退出窗
    /// </summary>
    public void ShowExitDialog()
    {
        PlatformAPI.Call("showExitDialog");
    }
    /// <summary>
    /// 获取渠道icon图片路径
    /// </summary>
    public string GetIconPath(string fileName = "icon.png")
    {
        // The icon is copied from streaming assets into the external cache only once. Later calls
        // return the existing copy without checking the source again, and File.Copy throws if the
        // source is missing.
        string icon_src_path = Application.streamingAssetsPath + "/Icon/" + fileName;
        Logger.Error("src icon path:"+icon_src_path);
        Logger.Error("file exist"+(File.Exists(icon_src_path)?"yes":"no"));
        string icon_des_path = ResourceManager.ExternalCacheDir + fileName;
        Logger.Error("target icon path:" + icon_des_path);
        if (!File.Exists(icon_des_path))
        {
            File.Copy(icon_src_path, icon_des_path);
        }
        return icon_des_path;
    }
    /// <summary>
    /// 切换用户
    /// </summary>
    public void SwitchUser()
    {
        PlatformAPI.Call("switchUser");
    }
	public void ReleaseSDKAndExitApp()
	{
		PlatformAPI.Call("releaseSDKAndExitApp");
	}
    //检查更新
    public void CheckUpdate()
    {
        // AndroidCheckUpdate hides the mask again, whatever outcome is reported.
        UIManager.ShowMask("Проверка обновлений...", 8f);
        PlatformAPI.Call("checkUpdate");
    }



    #region 麦克风回调

    public override void InitSpeaker(string config)
    {
        // The config string is not used; the status depends only on whether the native side
        // reported showSpeaker as supported.
        if (IsSupportFunction("showSpeaker"))
            this._speech_status = EnumSpeechStatus.INITIALIZED;
        else this._speech_status = EnumSpeechStatus.NONE;
    }

    public override void ShowSpeaker(bool builtin_ui = false, string url = null)
    {
        if (!IsSpeechInitialized())
            return;
        // The url parameter is ignored. Recordings always go to NetChatData.SPEECH_DATA_URL, which
        // AndroidSdkOnSpeechSuccess later reads.
        PlatformAPI.Call("showSpeaker", new object[] { builtin_ui.ToString(), NetChatData.SPEECH_DATA_URL });
    }

    public override void CloseSpeaker(bool keep_recog)
    {
        if (!IsSpeechInitialized())
            return;
        PlatformAPI.Call("closeSpeaker");
    }

    public override void PlaySpeech(byte[] data)
    {
        // Unlike ShowSpeaker and CloseSpeaker, playback checks feature support rather than the
        // initialized status. The data is written to SPEECH_PLAY_URL, replacing any earlier file,
        // and the native player is pointed at that path.
        if (!IsSupportFunction("showSpeaker"))
            return;
        FileStream fs = File.Open(NetChatData.SPEECH_PLAY_URL, FileMode.Create);
        fs.Write(data, 0, data.Length);
        fs.Flush();
        fs.Close();
        PlatformAPI.Call("playSpeech", new object[] { NetChatData.SPEECH_PLAY_URL });
    }

    public override void StopSpeech()
    {
        if (!IsSupportFunction("showSpeaker"))
            return;
        PlatformAPI.Call("stopSpeech");
    }



    #endregion


    #region 智齿客服

    public override void openCustomerServices(string serverId, string roleId) {
    }

    #endregion 

    /***************楚手TV**************************/
    public void ShowChuShouTV()
    {
        PlatformAPI.Call("showChuShouTV");
    }

    public void IsSupportChuShouTV()
    { 
        PlatformAPI.Call("isSupportChuShouTV");
    }

    #region AndroidMessageInterface

    public void AndroidSdkInitSuccess(string msg)
    {
        SdkLogger("AndroidSdkInitSuccess", msg);
    }

    /************楚手助手**************/
    public override void ShowAssistant(string serverId)
    {
    }

    public void AndroidSdkInitFailed(string msg)
    {
        SdkLogger("AndroidSdkInitFailed", msg);
        // Init failures are also reported to the log server with code 1101, and login errors with
        // code 1102.
        Driver.SendLogServer(1101, msg);
    }

    public void AndroidLoginComplete(string msg)
    {
        // The ext value is itself a JSON string. The channel id, raw channel id and game id are
        // parsed from it and replace the values that Init read.
        CDict dic = (CJsonHelper.Load(msg) as CDict);
        SdkManager.m_userName = dic.Str("name", "");
        SdkManager.m_uid = dic.Str("uid", "");

        SdkManager.m_ext = dic.Str("ext", "");

        CDict extdic = (CJsonHelper.Load(SdkManager.m_ext) as CDict);
        SdkManager.m_pid = extdic.Int("fnpid", 0);
        SdkManager.m_fnpidraw = extdic.Int("fnpidraw", 0);
        SdkManager.m_fngid = extdic.Str("fngid", "");



        SdkLogger("AndroidLoginComplete", msg);
        ShowFloatBar();
        UIManager.HideMask();

        //登录验证失败未取回token时，需要重新拿token
        if (SdkManager.TokeyOverdue)
        {
            // The flag is cleared before login_verify is raised, so each overdue token triggers
            // exactly one retry, ahead of login_platform_complete.
            SdkManager.TokeyOverdue = false;
            GameDispatcher.Dispatch("login_verify");
        }

        GameDispatcher.Dispatch("login_platform_complete");
    }

    public void AndroidLoginError(string msg)
    {
        // Session fields are cleared before the tip appears, so a failed login leaves no partial
        // account data behind.
        SdkManager.ClearLoginInfo();
        TipsManager.Instance.showTips(msg);
        SdkLogger("AndroidLoginError", msg);
        Driver.SendLogServer(1102, msg);
        UIManager.HideMask();
    }

    /// <summary>
    /// 选择相册图片成功
    /// </summary>
    public void AndroidSdkSelectPicSuccess(string msg)
    {
        GameDispatcher.Dispatch("ui_selectexternpic", msg);
        SdkLogger("选择图片：", msg);
    }

    /// <summary>
    /// 选择相册图片失败
    /// </summary>
    public void AndroidSdkSelectPicFail(string msg)
    {
        TipsManager.Instance.showTips("Не удалось выбрать картинку"+msg);
    }

    /// <summary>
    /// 上传图片成功
    /// </summary>
    public void AndroidSdkUploadPicSuccess(string msg)
    {
        CDict dic = (CJsonHelper.Load(msg) as CDict);
        // The reply is JSON; its inputPath and url values are both passed along with the
        // ui_uploadpic event.
        GameDispatcher.Dispatch("ui_uploadpic",dic.Str("inputPath"),dic.Str("url"));
        SdkLogger("上传图片成功,返回url：", dic.Str("url"));
    }

    /// <summary>
    /// 上传图片失败
    /// </summary>
    public void AndroidSdkUploadPicFail(string msg)
    {
        TipsManager.Instance.showTips("Не удалось выбрать картинку:"+msg);
    }

    /// <summary>
    /// 照相图片成功
    /// </summary>
    public void AndroidSdkSelfiePicSuccess(string msg)
    {
        GameDispatcher.Dispatch("ui_selectexternpic", msg);
        SdkLogger("自拍选择图片路径：", msg);
    }
    /// <summary>
    /// 裁剪成功
    /// </summary>
    public void AndroidSdkCropPicSuccess(string msg)
    {
        CDict dic = (CJsonHelper.Load(msg) as CDict);
        GameDispatcher.Dispatch("ui_croppic", dic.Str("inputPath"), dic.Str("outputPath"));
        SdkLogger("裁剪图片返回路径：", dic.Str("outputPath"));
    }
    public void AndroidSwitchUserSuccess(string msg)
    {
        // Only the name, uid, ext and channel id are refreshed; the raw channel id and game id
        // keep their earlier values. The scene returns to login before login_platform_complete is
        // raised.
        CDict dic = (CJsonHelper.Load(msg) as CDict);
        SdkManager.m_userName = dic.Str("name", "");
        SdkManager.m_uid = dic.Str("uid", "");
        SdkManager.m_ext = dic.Str("ext", "");
        CDict extdic = (CJsonHelper.Load(SdkManager.m_ext) as CDict);
        SdkManager.m_pid = extdic.Int("fnpid", 0);
        SceneManager.ReturnToLogin();
        ShowFloatBar();
        SdkLogger("AndroidSwitchUserSuccess", msg);
        GameDispatcher.Dispatch("login_platform_complete");
    }
    public void AndroidLoginOutSuccess(string msg)
    {
        // Logout clears the session first, then returns to login and shows the floating bar again.
        SdkManager.ClearLoginInfo();
        UIManager.HideMask();
        SceneManager.ReturnToLogin();
        ShowFloatBar();
        SdkLogger("AndroidLoginOutSuccess", msg);
    }

    public void AndroidCheckUpdate(string msg)
    {
        SdkLogger("AndroidCheckUpdate", msg);
        // Every outcome is handled the same way: after logging, the mask is hidden and
        // sdk_check_update_complete is raised.
        switch (msg)
        {
            case "onNotSDCard":
                break;
            case "onNotNewVersion":
                break;
            case "onNormalUpdateLoading":
                break;
            case "onNetWorkError":
                break;
            case "onForceUpdateLoading":
                break;
            case "onException":
                break;
            case "onCheckVersionFailure":
                break;
            case "onCancelNormalUpdate":
                break;
        }
        UIManager.HideMask();
        GameDispatcher.Dispatch("sdk_check_update_complete");
    }
    /***************充值************************/

    public void AndroidSdkPaySuccess(string msg)
    {
        SdkLogger("AndroidSdkPaySuccess", msg);

		PlayerSystem.TosGetRechargeData();
        UIManager.HideMask();
        //充值成功显示月卡
        NetLayer.Send(new tos_player_first_recharge_data());
        NetLayer.Send(new tos_player_recharge_welfare_list());		

        int rechargeId = 0;
        string[] resultParams = msg.Split(new char[] { '|' });
        if (resultParams.Length > 0 && int.TryParse(resultParams[0], out rechargeId))
        {
            TDRecharge rechargeTD = (rechargeId > 0) ? ConfigManager.GetConfig<ConfigRecharge>().GetLine(rechargeId) : null;
            if (rechargeTD != null && rechargeTD.Associator > 0)
            {
                //充值成功显示会员特权
                UIManager.PopPanel<PanelMemberEffect>(new object[] { rechargeTD.Associator }, true);
            }
        }
    }
    /// <summary>
    /// Maps each feature name to whether it is available; only AndroidSdkInitSupprotFunction fills
    /// it.
    /// </summary>
    private Dictionary<string, bool> m_supportFuncDic = new Dictionary<string, bool>();
    /// <summary>
    /// 初始化支持的函数回调
    /// </summary>
    public void AndroidSdkInitSupprotFunction(string msg)
    {
        SdkLogger("AndroidSdkInitSupprotFunction", msg);
        // The reply is a flat list of name and value pairs separated by char 1. Example: "Logout",
        // char 1, "true", char 1, "GetShare", char 1, "false" stores Logout=true and
        // GetShare=false. Only the exact string "true" counts as true, and a repeated name keeps
        // its last value. An odd trailing name logs an error and stops, keeping the pairs already
        // read.
        var funs = msg.Split(Convert.ToChar(1));//以char1来分
        for (var i = 0; i < funs.Length; i += 2)
        {//2个为1个
            var funName = funs[i];
            if ((i + 1) >= funs.Length)
            {
                DebugError("AndroidSdkInitSupprotFunction 数组越界");
                return;
            }
            var v = funs[i + 1];
            var value = (v == "true");
            if (!m_supportFuncDic.ContainsKey(funName))
            {
                m_supportFuncDic.Add(funName, value);
            }
            else
            {
                m_supportFuncDic[funName] = value;
            }
        }
    }
    /// <summary>
    /// 麦克风回调 开始录制语音成功
    /// </summary>
    public void AndroidSdkOnSpeechSuccess(string msg)
    {
        byte[] data = null;
        // If the recording file is missing, null is cached. The event still reports success as 1,
        // with the message as the path.
        if (File.Exists(NetChatData.SPEECH_DATA_URL))
        {
            data = File.ReadAllBytes(NetChatData.SPEECH_DATA_URL);
        }
        NetChatData.CacheSpeechData(data);
        //录制成功 msg为文件路径，可以做播放操作 （File.ReadAllBytes(path)为二进制数据）
        GameDispatcher.Dispatch("sdk_speech_complete", 1, msg);
    }
    /// <summary>
    /// 麦克风回调 开始录制语音失败
    /// </summary>
    public void AndroidSdkOnSpeechError(string msg)
    {
        GameDispatcher.Dispatch("sdk_speech_complete", 0, msg);
    }

    /// <summary>
    /// 麦克风回调
    /// </summary>
    public void AndroidSdkOnSpeechBegin(string msg)
    {

    }
    /// <summary>
    /// 语音音量变化
    /// </summary>
    public void AndroidSdkOnSpeechVolumeChanged(string msg)
    {
        // The volume must be an integer string, or int.Parse throws.
        int volume = int.Parse(msg);
        PanelSpeechSpeaker.UpdateSpeaker(volume);
    }

    /// <summary>
    /// 语音部分结束，已经输出语音文件，在此可以上传语音文件
    /// </summary>
    public void AndroidSdkOnSpeechEnd(string msg)
    {
        PanelSpeechSpeaker.showSpeaker(1);
    }
    /// <summary>
    /// 播放完毕
    /// </summary>
    public void AndroidSdkOnSpeechPlayComplete(string msg)
    {

    }

    /// <summary>
    /// 返回推送的唯一id
    /// </summary>
    public void AndroidSdkOnGetGetuiClientId(string msg)
    {
        // Stored on SdkManager only; no event is raised.
        SdkManager.m_getuiClientId = msg;
        SdkLogger("AndroidSdkOnGetGetuiClientId",msg);
    }

	public void AndroidSdkGetShareDataResult(string msg){
		string[] valueList = msg.Split(new char[] { '|' });
		// A success reply looks like "1|shareUrl|qrUrl" and needs all three tokens. Any other
		// reply shows its second token as the tip, or a fixed text when there is none.
		if (valueList[0] == "1")
		{
			Singleton<EventModel>.Instance.share_url = valueList[1];
			Singleton<EventModel>.Instance.share_qcode_url = valueList[2];
			GameDispatcher.Dispatch("proxy_event_share_data_updated");
		}
		else
		{
			TipsManager.Instance.showTips(valueList.Length > 1 ? valueList[1] : "Не выдан адрес (поделиться игрой)");
		}
	}

	
	public void AndroidSdkSaveFileToPhotoLibResult(string msg)
	{
		// Codes 1 and 2 are failures shown in a panel; any other integer, including 0, shows the
		// saved tip. Non-numeric input makes int.Parse throw.
		int resultCode = int.Parse(msg);
		if (resultCode == 1)
		{
			UIManager.ShowTipPanel( "Ошибка сохранения, требуется доступ к альбомам");
			return;
		}
		if (resultCode == 2)
		{
			UIManager.ShowTipPanel( "Ошибка данных файла");
			return;
		}
		TipsManager.Instance.showTips("Сохранено в альбом");
	}

    public void AndroidSdkIsSupportChuShouTV(string msg)
    {
        Debug.Log("fuckskkdka::"+msg);
        if (msg != null)
        {
            // Convert.ToBoolean accepts "true" or "false" in any letter case and throws on other
            // text.
            ExtendFuncHelper.TrySetActive(PanelHallBattle.m_liveVideoGo, Convert.ToBoolean(msg));
        }
    }
    /***********分享日志*************/
    public void AndroidSdkShareLog(string msg)
    {
        if(msg !=  null)
        {
            int shareType=0;
            int choose=0;
            // Maps the share target to a type and a choice; for example, "qq_zone" gives type 2
            // and choice 2. An unrecognized target sends 0 and "0". The log always uses 2 as the
            // button value, together with the panel's current fromType.
            switch(msg)
            {
                case "wechat_friends":
                    shareType = 1;
                    choose = 1;
                break;
                case "wechat_moments":
                    shareType = 1;
                    choose = 2;
                break;
                case "qq_friends" :
                    shareType = 2;
                    choose = 1;
                break;
                case "qq_zone":
                    shareType = 2;
                    choose = 2;
                break;
                case "sina_weibo":
                    shareType = 3;
                    choose = 1;
                break;
                default :
                break;
            }
            Debug.Log(string.Format("AndroidSdkShareLog:type{0},choose{1}", shareType,choose.ToString()));
            sendAndroidLogToServer(PanelWeixinShare.fromType, 2, shareType, choose.ToString());
        }
    }

    #endregion

	public override void InviteFriendVkOrFacebook()
	{
		base.InviteFriendVkOrFacebook();
	}
    public override void ShareVkOrFacebookBattle(string url, string title, string image, string desc)
    {
        // Battle sharing does nothing here; a subclass must override this method to share.
        return;
    }

	public override void JoinVkOrFacebook()
	{
		base.JoinVkOrFacebook();
	}
	
	public override void ShareVkOrFacebook(string url, string title, string image, string desc)
	{
		base.ShareVkOrFacebook(url,title,image,desc);
	}

	public override void OpenFacebook()
	{
		base.OpenFacebook ();
	}
}
