using System;
using System.Collections.Generic;
using UnityEngine;


class AndroidRusSdk : AndroidSdkBase
{
	//俄罗斯
	//登出
	public override void Logout()
	{
		//先暂停游戏： 再出现game登录界面，用户正常登录 , 没有中间的switchuser阶段
		SceneManager.ReturnToLogin();

		// The scene goes back to login before the Java side switches user.
		PlatformAPI.Call("switchUser");	//登出程序已经全部放在java代码中
	}

	public void ShowLogoutWin()
	{
		PlatformAPI.Call ("logout");
	}

	//支付
	public override void Pay(PayMentInfo info)
	{
		// The show flag is always the string "true" here, whatever the role level.
		PlatformAPI.Call("ssjjPayment", new object[]{info.serverId, info.price, info.roleId, info.level, info.Sku, "true",info.callbackInfo});
		PlayerSystem.isPaying = true;
	}
	//打开亲友客服号
	public override void ShowAssistant(string serverId)
	{
	}
	//打开问题提交
	public override void openCustomerServices(string serverId,string roleId)
	{
		//必须判断固定版本，否则调用不支持的API，程序崩溃
		if (IsSupportFunction ("openCustomerServices2")) {
			// The newer routine receives roleId as a string. The older one receives it parsed as
			// an int, which requires roleId to be numeric.
			PlatformAPI.Call("openCustomerServices2",new object[]{serverId,roleId});
		} else {
			PlatformAPI.Call("OpenCustomerServices", new object[] { serverId, int.Parse(roleId) });
		}

	}
	//打开五星评论
	public override void ShowFiveStarsComment()
	{
		var line = ConfigManager.GetConfig<ConfigFiveStar> ().GetLine (1);//五星
		// All seven text and URL fields of the configuration line go to the dialog. The button
		// pressed comes back as a string through CommentResult.
		PlatformAPI.Call ("FiveStarComment", new object[]{line.title, line.content, line.gofive,line.gobug,line.goout,line.storeUrl,line.bugUrl});
	}

	//////////////////////////////////////以下是JAVA回调///////////////////////////////////////////////////////////
	//android game sdk 
	public void AndroidLoginCompleteRus(string msg)//俄罗斯登录
	{
		// Missing keys fall back to "" or 0. The new-user flags are true only for the value 1.
		var dict = CJsonHelper.Load(msg) as CDict;
        SdkManager.m_userName = dict.Str ("name", "");
        SdkManager.m_uid = dict.Str("uid", "");
        String signstr = dict.Str("signstr", "");
        SdkManager.timestamp = dict.Int ("timestamp", 0);
        SdkManager.isNewTempUser = dict.Int("isNewTempUser", 0) == 1;
		SdkManager.isNewGameUser = dict.Int ("is_new_game_user", 0) == 1;
		SdkManager.server_last_login = dict.Str("server_last_login", "");

        // The platform ids are zeroed, and the signature string goes into m_ext for server
        // verification.
        SdkManager.m_pid = 0;
        SdkManager.m_fnpidraw = 0;
        SdkManager.m_fngid = "0";
		SdkManager.m_ext = signstr;
		Debug.LogError ("dddd");
		//获取sign && username成功！
		SdkLogger ("AndroidLoginCompleteRus", msg);

		UIManager.HideMask ();
		// When the token had expired, login_verify is dispatched before login_platform_complete.
		if (SdkManager.TokeyOverdue)
		{
			SdkManager.TokeyOverdue = false;
			GameDispatcher.Dispatch ("login_verify");
		}//切账号时候逻辑
		GameDispatcher.Dispatch("login_platform_complete");
	}


	public void RusPaySuccess(string msg)
	{
		TipsManager.Instance.showTips ("Успешно пополнить");
		SdkLogger("AndroidSdkPaySuccess", msg);
		PlayerSystem.TosGetRechargeData();
		UIManager.HideMask ();
        // 请求首充数据更新
		NetLayer.Send(
            new tos_player_first_recharge_data());
		//请求福利列表
		NetLayer.Send(
			new tos_player_recharge_welfare_list());

        int resultCode = 0;
        string[] array = msg.Split('|');
        if (array.Length>0)
        {
            if(int.TryParse(array[0],out resultCode))
            {
                TDRecharge rec = resultCode>0?ConfigManager.GetConfig<ConfigRecharge>().GetLine(resultCode):null;
                if (rec!=null)
                {
                    // A membership recharge shows the member effect panel; any other recharge may
                    // prompt for a rating.
                    if (rec.Associator > 0)
                    {
                        UIManager.PopPanel<PanelMemberEffect>(new object[] { rec.Associator }, true, null, LayerType.POP);
                    }
                    else
                    {
                        if (isGoToComment())
                        {
							ShowFiveStarsComment();
                            // ShowFiveStarsComment here does not touch m_logFrom, so 3 is the
                            // source later logged by CommentResult.
                            SdkManager.m_logFrom = 3;
                        }
                    }
                    TipsManager.Instance.showTips("Куплено" + rec.Name);
                }
            }
        }
	}

    public void RusPayFailure(string msg)
    {
        TipsManager.Instance.showTips("Не успешно пополнить");
    }
	public void AndroidLoginErrorRus(string msg)
	{
        TipsManager.Instance.showTips("Ошибка входа");
	}

	public void AndroidLoginCancelRus(string msg)
	{
        TipsManager.Instance.showTips("Отменить вход");
	}
	//加入vk
	public void AndroidJoinVk(string msg)
	{
        TipsManager.Instance.showTips("Вступить успешно");
        // 通知服务器 加入VK
        NetLayer.Send(
            new tos_player_social_joingroup(){
                platform="vk"
            });
	}
	//vk邀请好友
	public void AndroidInviteFriend(string msg)
	{
		TipsManager.Instance.showTips("Приглашать успешно");
		// The join-group request is sent to the server only when msg parses as an integer friend
		// id. The tip shows in any case.
		Int32 num;
		//发送给服务端
		if(Int32.TryParse(msg,out num))
		{
			NetLayer.Send(
				new tos_player_social_invite_friend(){
					friend_id = num,
					platform="vk"
				});

		}
	}

	public void GetFriendList(string msg)
	{
		//返回的好友列表
		TipsManager.Instance.showTips("Друг получит");
		Debug.Log ("ffffffuxck:::" + msg);
		// msg holds JSON objects separated by "**". Empty segments and segments that do not load
		// as a CDict are skipped.
		String[] paramArray = msg.Split(new string[]{"**"},StringSplitOptions.None);
		List<VkFriendData> data = new List<VkFriendData>();

		List<int> invite_today = new List<int>(PlayerSystem.media_data.invite_today);

		for (int i = 0; i < paramArray.Length; i++)
		{	
			CDict dict = null;
			if (paramArray [i] != ""){dict = CJsonHelper.Load (paramArray [i]) as CDict;}
			if (dict != null && paramArray [i] != "")
			{	
				VkFriendData vkData = new VkFriendData();
				// The keys are read as spelled here. A missing id gives 0.
				vkData.headicon = dict.Str ("photot","");
				vkData.name = dict.Str ("nane", "");
				vkData.friendid = dict.Int ("id", 0);
				vkData.hasInvite = invite_today.Contains(vkData.friendid);
				data.Add(vkData);
			}
		}
		UIManager.PopPanel<PanelInviteFriendVk>(data.ToArray(), true, null, LayerType.POP,0.75F);
	}

    public void CommentResult(string msg)
    {
		var line = ConfigManager.GetConfig<ConfigFiveStar> ().GetLine (1);//五星
        // Each of the three known answers logs a click with its code (0 Comment, 1 Complaint, 2
        // NextTime) and resets m_logFrom to -1. Any other string does nothing.
        switch (msg)
        {
            case "Comment":
                {
                    // Marking this version as rated makes isGoToComment false from then on.
                    GlobalConfig.clientValue.isComment_thisVersion_ru_an = true;
                    GlobalConfig.SaveClientValue ("isComment_thisVersion_ru_an");
                
                    sendLogToServer((int)EClickType.CLICK_FIVESTAR,SdkManager.m_logFrom,0);
                    SdkManager.m_logFrom = -1;
					Application.OpenURL(line.storeUrl);
                }
                break;
            case "Complaint":
                {
                    // A complaint or "next time" saves the current time, so isGoToComment waits
                    // more than FIVEDAY before prompting again.
                    GlobalConfig.clientValue.last_comment_stamp_ru_an=TimeUtil.GetNowTimeStamp();
                    GlobalConfig.SaveClientValue("last_comment_stamp_ru_an");
                    sendLogToServer((int)EClickType.CLICK_FIVESTAR,SdkManager.m_logFrom,1);
                    SdkManager.m_logFrom = -1;
					openCustomerServices(SdkManager.m_serverId,PlayerSystem.roleId.ToString());
                }
                break;
            case "NextTime":
                {
                    GlobalConfig.clientValue.last_comment_stamp_ru_an =TimeUtil.GetNowTimeStamp();
					GlobalConfig.SaveClientValue("last_comment_stamp_ru_an");
                    sendLogToServer((int)EClickType.CLICK_FIVESTAR, SdkManager.m_logFrom, 2);
                    SdkManager.m_logFrom = -1;
                }
                break;
        }
    }

    public override bool isGoToComment()
    {
		// All four conditions must hold, and the values are logged for diagnosis. The ru_an keys
		// are kept separate from the en_an keys of the other platform class.
		bool isOpen = GlobalConfig.serverValue.fiveStarComment_open;

		bool isThisVersion = GlobalConfig.clientValue.last_comment_stamp_ru_an!=1?true:false;
		bool isComment = GlobalConfig.clientValue.isComment_thisVersion_ru_an;
		bool isAfterFiveDay = (TimeUtil.GetNowTimeStamp() - GlobalConfig.clientValue.last_comment_stamp_ru_an) > FIVEDAY ? true : false;
		Debug.Log (string.Format("isCommentOpen:{0}  isThisVersion:{1}   isComment:{2}   isAfterFiveDay:{3}",isOpen.ToString(),isThisVersion.ToString(),isComment.ToString(),isAfterFiveDay.ToString ()));

        return isOpen && isThisVersion && isAfterFiveDay && !isComment;
    }

    public override void LogCreateRole(String roleId, String roleName, String serverId, String serverName)
    {
        PlatformAPI.Call("CreateRoleLog", new object[] { roleName });
    }

    public override void LogEnterGame(String roleId, String roleName, String roleLevel, String serverId, String serverName)
    {
        PlatformAPI.Call("EnterSuccessLog");
    }

    public override void LogRoleLevel(String roleLevel, String serverId)
    {
        // Unlike the other platform class, every call is forwarded with no check for repeats, and
        // roleLevel must be numeric.
        PlatformAPI.Call("RoleLevelUpLog", new object[] { int.Parse(roleLevel) });
    }

    public override void LogLoginFinish(String userId)
    {
    }

    public override void LogSelectServer(String roleLevel, String userName, String serverId)
    {
        PlatformAPI.Call("SelectServerLog", new object[] { serverId });
    }

    public override void LoadFinishBeforeLoginLog()
    {
        PlatformAPI.Call("EndLoadingLog");
    }

    public override void ClickEnterGameLog()
    {
        PlatformAPI.Call("ClickEnterGameLog");
    }

    public override void RoleLoginLog(String name)
    {
        PlatformAPI.Call("RoleLoginLog", new object[] { name });
    }

	//加入社群
	public override void JoinVkOrFacebook()
	{
        base.JoinVkOrFacebook();
		// The group id and page address are sent together to the Java join routine after the base
		// handling.
		PlatformAPI.Call("joinVKGroup", new object[]{133109711,"https://vk.com/examplegame.community"});
	}
	public override void  JoinVkCenter()
	{
		PlatformAPI.Call("joinVKGroup", new object[]{78616012,"https://vk.com/vkgames"});
	}

    public override void ShareVkOrFacebook(string url, string title, string image, string desc)
    {
		PlatformAPI.Call("shareToVk", new object[]{url,title,image,desc});
		//分享成功默认给5秒就说分享成功
		TimerManager.SetTimeOut (5f, () => {shareSuccess();});
    }

	//打开脸书页
	public override void OpenFacebook()
	{
        base.OpenFacebook();
	}
	// 分享成功方法
	private void shareSuccess()
	{
		NetLayer.Send (new tos_player_social_share_game () { platform = "vk" });
		TipsManager.Instance.showTips ("Репост выполнен");
	}

	public override void ShareVkOrFacebookBattle (string url, string title, string image, string desc)
	{
		// The battle share uses the same Java call but schedules no reward request.
		PlatformAPI.Call ("shareToVk", new object[]{url,title,image,desc});
	}

	public override void InviteFriendVkOrFacebook()
	{
		base.InviteFriendVkOrFacebook ();
		// The friend list arrives later through GetFriendList.
		PlatformAPI.Call ("GetVkFriendUninstall");
		TipsManager.Instance.showTips ("Список друз.");
	}

	public override void inviteToVK(int friendId)
	{
		base.inviteToVK(friendId);
		PlatformAPI.Call ("InviteToVk", new object[]{friendId});
	}
}
