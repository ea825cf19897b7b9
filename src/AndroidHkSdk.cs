/*
 * Connects the game to the Android platform SDK for this build by forwarding requests through
 * PlatformAPI.Call and handling the Java callbacks that come back by method name. Login, payment,
 * sharing, the friend list and Google Play sign-in each begin with a call out from here and end in
 * one of the callback methods below. Those callbacks write login results into SdkManager, refresh
 * recharge data over NetLayer, and open panels through UIManager. The store-rating prompt is gated
 * by isGoToComment, which reads flags saved in GlobalConfig.clientValue. Level logging keeps a
 * per-instance set so that each level is reported only once.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;


class AndroidHkSdk : AndroidSdkBase
{
	//台湾平台
	//登出
	public override void Logout()
	{
		//先暂停游戏： 再出现game登录界面，用户正常登录 , 没有中间的switchuser阶段
		SceneManager.ReturnToLogin();

		// Google Play Games is signed out as well, so the next account does not inherit the
		// previous Google session.
		GoogleSignOut ();

		PlatformAPI.Call("switchUser");	//登出程序已经全部放在java代码中
	}

	public void ShowLogoutWin()
	{
		PlatformAPI.Call ("logout");
	}


	public override void InviteFriendVkOrFacebook()
	{
		PlatformAPI.Call("GetFbFriends");

	}
	//加入社群
	public override void JoinVkOrFacebook()
	{
		// The community page address is passed to the Java share routine as its only argument.
		PlatformAPI.Call("FbShare", new object[] { "https://www.facebook.com/examplegame.community/"});

	}
	//支付
	public override void Pay(PayMentInfo info)
	{
		// The Java payment call receives is_show as a string flag: "1" from role level 11 upward,
		// otherwise "0".
		String is_show = "0";
		if(PlayerSystem.roleData.level >= 11)
		{
			is_show = "1";
		}
		PlatformAPI.Call("ssjjPayment", new object[]{info.serverId,info.price,info.roleId,info.level,info.Sku,is_show,info.callbackInfo});

		// The assistant opens from level 10, one level lower than the is_show threshold. A
		// level-10 role therefore gets the assistant with is_show "0".
		if (PlayerSystem.roleData.level >= 10) ShowAssistant (SdkManager.m_serverId);

		// This flag stays set until other code clears it. HkPaySuccess and HkPayFailure do not
		// reset it.
		PlayerSystem.isPaying = true;

	}
	//打开亲友客服号
	public override void ShowAssistant(string serverId)
	{
		//showAssistant (int level, String server_id)
		PlatformAPI.Call("showAssistant", new object[]{PlayerSystem.roleData.level,serverId});
	}

    public void BindTempAccount() 
    {
        PlatformAPI.Call("BindTmpAccount");
    }

	//分享
	public void Share(ConfigShareTipsLine shareLine, float kda)
	{
		string contentStr = "";
		string key = shareLine.FbShare;
		//由于这里会存在最终content的拼接，所以不取shareLine.Content字段
		if (shareLine.ShareType == "pvp" || shareLine.ShareType == "god") {
			// Each share type takes its text from PanelWeixinShare.GetContent with the same
			// arguments.
			contentStr = PanelWeixinShare.GetContent (shareLine, kda);
		} else if (shareLine.ShareType == "share") {
			contentStr = PanelWeixinShare.GetContent (shareLine, kda);
		} else {
			contentStr = PanelWeixinShare.GetContent (shareLine, kda);
		}
		//去掉邀请序列号的内容；
		int inviteCodeInd = contentStr.IndexOf("我的邀请序列号");
		// Only the share description loses everything from the first invite-code marker onward.
		// The fourth argument passed to ShareToFaceBook is recomputed uncut.
		if (inviteCodeInd != -1)
		{
			contentStr = contentStr.Substring(0, inviteCodeInd);
		}
		//后面的参数都不能赋值 空 ，否则平台在做判断的时候会出现问题
		var af = new StringBuilder (shareLine.Url);
		af.Append ("&desc=");
		af.Append (WWW.EscapeURL(contentStr));
		af.Append ("&invite_code=");
		af.Append (PlayerSystem.roleId);
		af.Append ("&role_name=");
		af.Append (WWW.EscapeURL (PlayerSystem.roleData.name));
		af.Append ("&server=");
		af.Append (WWW.EscapeURL (SdkManager.m_serverName));
		af.Append ("&share_type=");
		af.Append (key);

		PlatformAPI.Call("ShareToFaceBook", new object[]{af.ToString(),PanelWeixinShare.GetTitle (shareLine, kda),shareLine.Image,PanelWeixinShare.GetContent (shareLine, kda),PlayerSystem.roleId.ToString()});
	}

	//打开问题提交
	public override void openCustomerServices(string serverId,string roleId)
	{
		string[] parts = Global.appVersion.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
		if (int.Parse(parts[1]) * 1000 + int.Parse(parts[2]) * 100 + int.Parse(parts[3]) < 5915) {
			Debug.Log ("openCustomerServices: parse int id");
			PlatformAPI.Call("OpenCustomerServices", new object[] { serverId, int.Parse(roleId) });
		} else {
			Debug.Log ("openCustomerServices: not parse id");
			PlatformAPI.Call("OpenCustomerServices", new object[] { serverId, roleId });
		}
	}
    //打开五星评论
    public override void ShowFiveStarsComment()
    {
        //先默认四星, 5星版本暂时关闭
        SdkManager.m_logFrom = -1;
        // m_logFrom is reset to -1 before the store prompt. Callers that want a source code must
        // set it afterwards, as HkPaySuccess does with 3.
        ShowStorePraise();
    }
    //显示谷歌商店打分
	public void ShowStorePraise()
	{
		PlatformAPI.Call ("GoogleStorePraiseGuide");
	}
	public void AndroidGmsPraise(string msg)
	{
		// The flag is persisted at once so that isGoToComment stays false for later purchases.
		GlobalConfig.clientValue.isComment_thisVersion_en_an = true;
		GlobalConfig.SaveClientValue ("isComment_thisVersion_en_an");

	}
    ////////////////////////////////////////////////////////以下是JAVA回调///////////////////////////////////////////////////////////
	//android game sdk
	public void AndroidLoginCompleteHk(string msg)
	{
		// Missing keys fall back to "" or 0. Both new-user flags are true only when the value is
		// exactly 1.
		var dict = CJsonHelper.Load(msg) as CDict;
		SdkManager.m_userName = dict.Str ("name", "");
		SdkManager.m_uid = dict.Str("uid", "");
		String signstr = dict.Str("signstr", "");
		SdkManager.timestamp = dict.Int ("timestamp", 0);
		SdkManager.isNewTempUser = dict.Int ("isNewTempUser", 0) == 1;
		SdkManager.isNewGameUser = dict.Int ("is_new_game_user", 0) == 1;
		SdkManager.server_last_login = dict.Str("server_last_login", "");

        // The platform ids are zeroed for this SDK, and the signature string goes into m_ext for
        // server verification.
        SdkManager.m_pid = 0;
        SdkManager.m_fnpidraw = 0;
        SdkManager.m_fngid = "0";
		SdkManager.m_ext = signstr;
		//获取sign && username成功！
		SdkLogger ("AndroidLoginCompleteHk", msg);
        UIManager.HideMask ();
        // When the token had expired, login_verify is dispatched and the flag cleared before
        // login_platform_complete. Listeners therefore see the re-verification first.
        if (SdkManager.TokeyOverdue)
        {
            SdkManager.TokeyOverdue = false;
            GameDispatcher.Dispatch ("login_verify");
        }//切账号时候逻辑
        GameDispatcher.Dispatch("login_platform_complete");
	}

	public void AndroidBindTmpAccountComplete(string userName)
	{
		NetLayer.Send (new tos_player_bind_account (){ account = userName });
	}

	public void AndroidGmsConnect(string param)
	{
		// On Google connect, the panel opens first, then unlocked achievements are replayed and
		// the current level is submitted as the leaderboard score.
		UIManager.PopPanel <PanelGoogle>(null,true,null,LayerType.POP, 0.75F);

		//同步存储的成就数据
		UpdateAchievement ();
		//提交分数
		submitScore("LEADERBOARD_ID_PLACEHOLDER", PlayerSystem.roleData.level);
	}

	//同步成就
	public void UpdateAchievement()
	{
		var dic = PlayerAchieveData.m_dicAchievement;

		foreach (var achieve in dic) {

			p_achievement tempAchieve = achieve.Value;
			// Only achievements with stat 2 or 3 are pushed. Configuration lines without a Google
			// id are skipped.
			if (tempAchieve.stat == 2 || tempAchieve.stat == 3) {

				//已解锁或者已完成, 则解锁成就
				var config = ConfigManager.GetConfig<ConfigAchievement> ();
				ConfigAchievementLine line = config.GetLine (tempAchieve.id);

				if (line != null && !string.IsNullOrEmpty(line.GoogleAchieveId)) {
					unLockAchievements (line.GoogleAchieveId);
				}
					
			}
		}
	}
    public void HkPaySuccess(string msg)
    {
        // The recharge, first-recharge and welfare data are requested again before the result is
        // examined, so they refresh even if msg cannot be parsed.
        TipsManager.Instance.showTips("Успешно пополнить" );
        SdkLogger("AndroidSdkPaySuccess", msg);
        PlayerSystem.TosGetRechargeData();
        UIManager.HideMask();
        // 请求首充数据更新
        NetLayer.Send(
            new tos_player_first_recharge_data());
        //请求福利列表
        NetLayer.Send(
            new tos_player_recharge_welfare_list());

        int resultCode = 0;
        String[] array = msg.Split('|');
       if (array.Length > 0)
        {
            if (int.TryParse(array[0], out resultCode))
            {
                TDRecharge rec = resultCode > 0 ? ConfigManager.GetConfig<ConfigRecharge>().GetLine(resultCode) : null;
                if (rec != null)
                {
                    if (rec.Associator > 0)
                    {
                        // A membership recharge shows the member effect panel instead of the
                        // rating prompt.
                        UIManager.PopPanel<PanelMemberEffect>(new object[] { rec.Associator }, true, null, LayerType.POP);
                    }
                    else
                    {
                        if (isGoToComment())
                        {
							//非会员点击关闭时触发五星评
                            ShowFiveStarsComment();
                            // This is set after ShowFiveStarsComment, which resets the value to
                            // -1, so the stored source ends up as 3.
                            SdkManager.m_logFrom = 3;
                        }
                    }
                    TipsManager.Instance.showTips("Куплено" + rec.Name);
                }
            }
        }
    }
    public override bool isGoToComment()
    {
        // All four conditions must hold: the server switch is on, the stamp is not 1, more than
        // FIVEDAY has passed since last_comment_stamp_en_an, and this version has not been rated.
        bool isOpen = GlobalConfig.serverValue.fiveStarComment_open;

        bool isThisVersion = GlobalConfig.clientValue.last_comment_stamp_en_an!=1?true:false;
        bool isComment = GlobalConfig.clientValue.isComment_thisVersion_en_an;
        bool isAfterFiveDay = (TimeUtil.GetNowTimeStamp() - GlobalConfig.clientValue.last_comment_stamp_en_an) > FIVEDAY ? true : false;

        return isOpen && isThisVersion && isAfterFiveDay && !isComment;
    }

	public void showLeaderboards()
	{
		PlatformAPI.Call("showLeaderboards");
	}
	public void showAchievements()
	{
		PlatformAPI.Call("showAchievements");
	}
	public void GoogleSignIn()
	{
		PlatformAPI.Call("GoogleSignIn");
	}
	public void GoogleSignOut()
	{
		PlatformAPI.Call("SignOut");
	}

	/**
     * 解锁谷歌成就
     */
	public void unLockAchievements(string achieveStr)
	{
		PlatformAPI.Call("unLockAchievements",new object[]{achieveStr});
	}
	//提交分数
	public void submitScore(string leaderboard_id, long score)
	{
		PlatformAPI.Call("submitScore",new object[]{leaderboard_id, score});
	}

    public void HkPayFailure(string msg)
    {
        TipsManager.Instance.showTips("Не успешно пополнить");
    }
	public void AndroidLoginErrorHk(string msg)
	{
        TipsManager.Instance.showTips("Ошибка входа");
	}

	public void AndroidLoginCancelHk(string msg)
	{
        TipsManager.Instance.showTips("Отменить вход");
	}
		

    public void AndroidSdkGetFBFriends(string msg)
    {
        // The trailing segment after the last ';' is skipped by the loop bound. Each remaining
        // segment is '#'-separated and needs at least four fields, with field 0 as the id, 2 as
        // the name and 3 as the icon.
        string[] array = msg.Split(new string[] { ";" }, StringSplitOptions.None);
        List<VkFriendData> data = new List<VkFriendData>();
        
        List<int> invite_today = new List<int>(PlayerSystem.media_data.invite_today);

        for (int i = 0; i < array.Length - 1; i++)
        {
            String s = array[i];
            String[] array1 = s.Split('#');
            VkFriendData vkData = new VkFriendData();
            vkData.headicon = array1[3];
            vkData.name = array1[2];
            vkData.friendIdStr = array1[0];
            vkData.hasInvite = invite_today.Contains(vkData.friendid);
            data.Add(vkData);
        }
		UIManager.PopPanel<PanelInviteFriendVk>(data.ToArray(), true, null, LayerType.POP,0.75F);
    }

    public override void LogCreateRole(String roleId, String roleName, String serverId, String serverName)
    {
        PlatformAPI.Call("CreateRoleLog", new object[] { roleName });
    }

    public override void LogEnterGame(String roleId, String roleName, String roleLevel, String serverId, String serverName)
    {
        PlatformAPI.Call("EnterSuccessLog");
    }

    /// <summary>
    /// This holds the level strings already reported, so repeated LogRoleLevel calls for the same
    /// level send nothing.
    /// </summary>
    HashSet<String> m_lvlDic = new HashSet<string>();

    public override void LogRoleLevel(String roleLevel, String serverId)
    {
        if (m_lvlDic.Contains(roleLevel))
        {
            return;
        }
        else
        {
            // The level is recorded before it is parsed. A later call with the same string returns
            // early even if this call fails.
            m_lvlDic.Add(roleLevel);
        }
        PlatformAPI.Call("RoleLevelUpLog", new object[] { int.Parse(roleLevel) });
        // Each first-time level is also submitted as the leaderboard score.
        submitScore("LEADERBOARD_ID_PLACEHOLDER", long.Parse(roleLevel));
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
	//打开脸书页
	public override void OpenFacebook()
	{
        base.OpenFacebook();
	}
	// 分享成功方法
	private void shareSuccess()
	{
		TipsManager.Instance.showTips ("Репост выполнен");
	}

	public override void ShareVkOrFacebookBattle (string url, string title, string image, string desc)
	{
		PlatformAPI.Call ("ShareToFaceBook", new object[]{url,title,image,desc,PlayerSystem.roleId.ToString()});
	}

	public override void ShareVkOrFacebook(string url, string title, string image, string desc)
	{
		PlatformAPI.Call("ShareToFaceBook", new object[]{url,title,image,desc,PlayerSystem.roleId.ToString()});
	}

	public void FacebookShareSuccess(string msg)
	{
		// The share reward request and its tip are sent only outside battle. A share from battle
		// produces no server message here.
		if (!UIManager.IsBattle ()) {
			NetLayer.Send (new tos_player_social_share_game () {
				platform = "fb"
			});
			TipsManager.Instance.showTips ("Репост выполнен");
		}
	}

	public override void inviteToVK(string friendId)
	{
		base.inviteToVK(friendId);
		// After the base handling, the invite text is read from the "invite" share-tips line and
		// sent with the friend id.
		string content = ConfigManager.GetConfig<ConfigShareTips> ().GetLine ("invite").Content;
		PlatformAPI.Call ("FbInviteFriend", new object[]{friendId, content});
	}
}
