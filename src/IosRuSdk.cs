/*
 * Connects the game to a native iOS platform SDK, using VK for the social features. The overrides
 * forward login, logging, payment, sharing and rating requests to private static helpers. The
 * public IOS_* and SdkPaySuccessRu methods take string results, fill SdkManager and GlobalConfig
 * state, hide the wait mask that Pay shows, and open panels or dispatch events. Whether a purchase
 * leads to the rating prompt depends on isGoToComment. That check reads the timestamp and flag
 * IOS_4399_SdkCommentRu stores, while SdkManager.m_logFrom carries the prompt's source into the
 * server log.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

internal class IosRuSdk : IosSdkBase
{
	private const string appkey = "YOUR_APP_KEY";

	private const string appSecret = "YOUR_APP_SECRET";

	private const string channelId = "10";

	/// <summary>
	/// Rating prompt title, message and three button labels, ordered as appStarComment takes them;
	/// ShowFiveStarsComment passes equal literals.
	/// </summary>
	private const string title = "5 звезд";

	private const string alertMsg = "Спасибо за вашу поддержку! Ваша оценка очень важно для нас!";

	private const string okLab = "1";

	private const string cancelLab = "1";

	private const string otherLab = "1";

	/// <summary>
	/// Extern bindings with the "__Internal" library name, which Unity on iOS resolves against code
	/// linked into the app binary; each matches one of the private helpers below by signature.
	/// </summary>
	[global::System.Runtime.InteropServices.DllImport("__Internal")]
	private static extern void OCruCreateRoleLogWithRoleName(string roleName);

	[global::System.Runtime.InteropServices.DllImport("__Internal")]
	private static extern void OCruRoleCreateRolePage(string roleName);

	[global::System.Runtime.InteropServices.DllImport("__Internal")]
	private static extern void OCappPayRu(string productId, string callbackInfo);

	[global::System.Runtime.InteropServices.DllImport("__Internal")]
	private static extern void OCappOpenCustomerService(string serverId, string roleId);

	[global::System.Runtime.InteropServices.DllImport("__Internal")]
	private static extern void OCappJoinVkOrFacebook();

	[global::System.Runtime.InteropServices.DllImport("__Internal")]
	private static extern void OCappInviteFriendVkOrFacebook();

	[global::System.Runtime.InteropServices.DllImport("__Internal")]
	private static extern void OCappLoadStartBeforeLoginLog();

	[global::System.Runtime.InteropServices.DllImport("__Internal")]
	private static extern void OCappLoadFinishBeforeLoginLog();

	[global::System.Runtime.InteropServices.DllImport("__Internal")]
	private static extern void OCappClickEnterGameLog();

	[global::System.Runtime.InteropServices.DllImport("__Internal")]
	private static extern void OCappRoleLoginLog();

	[global::System.Runtime.InteropServices.DllImport("__Internal")]
	private static extern void OCappSwitchSdkAccount();

	[global::System.Runtime.InteropServices.DllImport("__Internal")]
	private static extern void OCappLogEnterGameSuccess(string roleId, string roleName, string roleLevel, string serverId, string serverName);

	[global::System.Runtime.InteropServices.DllImport("__Internal")]
	private static extern void OCappShareVkOrFacebook(string url, string title, string image, string desc);

	[global::System.Runtime.InteropServices.DllImport("__Internal")]
	private static extern void OCappJoinVkCenter();

	[global::System.Runtime.InteropServices.DllImport("__Internal")]
	private static extern void OCappInviteToVK(string friendId);

	public override void Init()
	{
		// Setup comes first, with the key, secret, channel "10" and this GameObject's name as the
		// receiver argument; after it come the open log and the load-start log.
		IosRuSdk.init4399SDK(appkey, appSecret, "10", base.gameObject.name);
		IosRuSdk.appOpenLog(appkey, appSecret);
		IosRuSdk.appLoadStartBeforeLoginLog();
	}

	public override void LoadFinishBeforeLoginLog()
	{
		// Only the load-finished log is sent here; no before-login log follows it.
		IosRuSdk.appLoadFinishBeforeLoginLog();
	}

	public override void ClickEnterGameLog()
	{
		IosRuSdk.appClickEnterGameLog();
	}

	public override void RoleLoginLog(string name)
	{
		// Only the login log is sent; there is no level-based assistant call in this adapter.
		IosRuSdk.appRoleLoginLog();
	}

	public override void ShowAssistant(string serverId)
	{
	}

	public override void LogEnterGame(string roleId, string roleName, string roleLevel, string serverId, string serverName)
	{
		IosRuSdk.appLogEnterGameSuccess(roleId, roleName, roleLevel, serverId, serverName);
	}

	public override void Pay(PayMentInfo info)
	{
		string value = ExtendFuncHelper.GetValue<string, object>(Global.Dic, "GameDefineIdentifer", null);
		string value2 = value + "." + info.CfgRecharge.AppStoreId;
		Debug.Log("PayRu PayId:" + info.CfgRecharge.AppStoreId);
		Debug.Log("SdkManager.SdkName:" + SdkManager.SdkName);
		Debug.Log("PayRu PayId:" + info.CfgRecharge.AppStoreId);
		// The App Store product id and callbackInfo go to the native purchase; the mask shown next
		// is hidden by IOS_4399_PurchaseFailedRu or SdkPaySuccessRu.
		IosRuSdk.appPayRu(info.CfgRecharge.AppStoreId, info.callbackInfo);
		UIManager.ShowMask("Пополнение,  подождите...", 100f);
	}

	public override void Logout()
	{
		IosRuSdk.appLogOut();
	}

	public override void switchSdkAccount()
	{
		IosRuSdk.appSwitchSdkAccount();
	}

	public static void openCustomerService()
	{
		// Being static, it takes the server id from SdkManager and the role id from PlayerSystem,
		// converted with ToString.
		IosRuSdk.appOpenCustomerService(SdkManager.m_serverId, PlayerSystem.roleId.ToString());
	}

	public override void JoinVkOrFacebook()
	{
		IosRuSdk.appJoinVkOrFacebook();
	}

	public override void InviteFriendVkOrFacebook()
	{
		base.InviteFriendVkOrFacebook();
		// Calls the base behaviour, then the native friend request, then shows a fixed tip.
		IosRuSdk.appInviteFriendVkOrFacebook();
		TipsManager.Instance.showTips("Список друз.", default(Vector4), default(Vector2), 3);
	}

	public override void inviteToVK(int friendId)
	{
		base.inviteToVK(friendId);
		// The numeric friend id is passed as its decimal text, and no share-tip config is read for
		// the invite.
		IosRuSdk.appInviteToVK(friendId.ToString());
	}

	public override void ShowFiveStarsComment()
	{
		IosSdkBase.appNSLog("getStarComment()");
		// A null store address for the key means the prompt is never shown.
		string address = this.getAddress("fiveStarsCommentAddress");
		if (address != null)
		{
			IosRuSdk.appStarComment("5 звезд", "Спасибо за вашу поддержку! Ваша оценка очень важно для нас!", "1", "1", "1", address);
		}
	}

	public override void OpenFacebook()
	{
		base.OpenFacebook();
	}

	public void IOS_4399_Login_Ru(string param)
	{
		base.DebugLog("IOS_4399_Login");
		// param is a JSON object; missing string fields become empty and a missing timestamp
		// becomes 0. No new-user flag is read in this adapter.
		CDict dic = (CDict)((CJsonHelper.Load(param) as CDict));
		SdkManager.m_userName = dic.Str("username", "");
		SdkManager.m_uid = dic.Str("suid", "");
		SdkManager.m_ext = dic.Str("suidSignStr", "");
		SdkManager.timestamp = dic.Int("timestamp", 0);
		// Both platform ids are set to 2 whatever the login result holds.
		SdkManager.m_pid = 2;
		SdkManager.m_platform_id = 2;
		IosSdkBase.appNSLog("IOSengineCallBack");
		UIManager.HideMask();
		// An expired-token flag is cleared and login_verify is dispatched ahead of
		// login_platform_complete.
		if (SdkManager.TokeyOverdue)
		{
			SdkManager.TokeyOverdue = false;
			GameDispatcher.Dispatch("login_verify");
		}
		GameDispatcher.Dispatch("login_platform_complete");
	}

	public void IOS_4399_PurchaseFailedRu(string param)
	{
		// Hides the mask that Pay raised and shows param unchanged as the failure tip.
		UIManager.HideMask();
		TipsManager.Instance.showTips(param, default(Vector4), default(Vector2), 3);
	}

	public void SdkPaySuccessRu(string msg)
	{
		UIManager.HideMask();
		TipsManager.Instance.showTips("Успешно пополнить!", default(Vector4), default(Vector2), 3);
		PlayerSystem.TosGetRechargeData();
		UIManager.HideMask();
		int id = 0;
		// Only the first '|'-separated field is read, as a recharge id: "7|x" gives 7. An empty or
		// non-numeric first field fails TryParse, and the method stops after the success tip.
		string[] array = msg.Split(new char[]
		{
			'|'
		});
		if (array.Length > 0 && int.TryParse(array[0], out id))
		{
			// An id of 0 or less, or one with no config line, leaves payInfo null and ends the
			// method.
			TDRecharge payInfo = (id <= 0) ? null : ConfigManager.GetConfig<ConfigRecharge>().GetLine(id);
			if (payInfo != null)
			{
				if (payInfo.Associator > 0)
				{
					IosSdkBase.appNSLog("payInfo.Associator:" + payInfo.Associator);
				}
				// With no bonus diamonds, text remains null, which concatenation treats as empty.
				string text = null;
				if (payInfo.AdditionalDiamond > 0)
				{
					text = string.Format("\n(Бонус {0} алмазов)", payInfo.AdditionalDiamond);
				}
				string content = "Вы купили" + payInfo.Name + text;
				// In the delegate given to ShowTipPanel, a member level takes priority and opens
				// PanelMemberEffect. Otherwise the rating prompt opens only when isGoToComment is
				// true, setting m_logFrom to 3.
				UIManager.ShowTipPanel(content, delegate
				{
					if (payInfo.Associator > 0)
					{
						UIManager.PopPanel<PanelMemberEffect>(new object[]
						{
							payInfo.Associator
						}, true, null, LayerType.POP, 0.75f);
					}
					else if (this.isGoToComment())
					{
						this.ShowFiveStarsComment();
						SdkManager.m_logFrom = 3;
					}
					// payCallback is reset whichever branch ran.
					SdkManager.payCallback = null;
				}, null, false, false, "ОК", null, 0f, 0);
			}
		}
	}

	public void IOS_4399_SdkCommentRu(string param)
	{
		IosSdkBase.appNSLog("IOS_4399_SdkComment");
		string a;
		// Only Comment, Complaint and NextTime are handled; null or anything else is ignored. Each
		// handled case logs type 5 with m_logFrom and a result code of 0, 1 or 2, then sets
		// m_logFrom to -1.
		if ((a = param) != null)
		{
			if (!(a == "Comment"))
			{
				if (!(a == "Complaint"))
				{
					if (a == "NextTime")
					{
						// Saving the current time here keeps isGoToComment false for the next
						// FIVEDAY.
						GlobalConfig.clientValue.last_comment_stamp_ru_ios = TimeUtil.GetNowTimeStamp();
						GlobalConfig.SaveClientValue("last_comment_stamp_ru_ios");
						this.sendLogToServer(5, SdkManager.m_logFrom, 2);
						SdkManager.m_logFrom = -1;
						IosSdkBase.appNSLog("NextTime");
					}
				}
				else
				{
					// A complaint opens the advice panel and defers the next prompt through the
					// same timestamp as NextTime.
					UIManager.PopPanel<PanelAdvice>(null, true, null, LayerType.POP, 0.75f);
					GlobalConfig.clientValue.last_comment_stamp_ru_ios = TimeUtil.GetNowTimeStamp();
					GlobalConfig.SaveClientValue("last_comment_stamp_ru_ios");
					this.sendLogToServer(5, SdkManager.m_logFrom, 1);
					SdkManager.m_logFrom = -1;
				}
			}
			else
			{
				// Setting the per-version flag makes isGoToComment return false for as long as it
				// stays true.
				GlobalConfig.clientValue.isComment_thisVersion_ru_ios = true;
				GlobalConfig.SaveClientValue("isComment_thisVersion_ru_ios");
				this.sendLogToServer(5, SdkManager.m_logFrom, 0);
				SdkManager.m_logFrom = -1;
				IosSdkBase.appNSLog("Comment");
			}
		}
	}

	/// <summary>
	/// Returns true only when the server switch is on, the stamp is not 1, FIVEDAY has passed and
	/// no comment was made this version.
	/// </summary>
	public override bool isGoToComment()
	{
		bool fiveStarComment_open = GlobalConfig.serverValue.fiveStarComment_open;
		// A stamp equal to 1 suppresses the prompt regardless of elapsed time.
		bool flag = GlobalConfig.clientValue.last_comment_stamp_ru_ios != 1;
		bool isComment_thisVersion_ru_ios = GlobalConfig.clientValue.isComment_thisVersion_ru_ios;
		// The comparison is strict: with a stamp of 500, now must be greater than 500 plus
		// FIVEDAY.
		bool flag2 = TimeUtil.GetNowTimeStamp() - GlobalConfig.clientValue.last_comment_stamp_ru_ios > SdkBase.FIVEDAY;
		return fiveStarComment_open && flag && flag2 && !isComment_thisVersion_ru_ios;
	}

	public void IOS_4399_VkFriendList(string msg)
	{
		TipsManager.Instance.showTips("Друг получит", default(Vector4), default(Vector2), 3);
		UnityEngine.Debug.Log("ffffffuxck:::" + msg);
		// Friends arrive as JSON objects joined by '#'.
		string[] array = msg.Split(new string[]
		{
			"#"
		}, StringSplitOptions.None);
		List<VkFriendData> list = new List<VkFriendData>();
		List<int> list2 = new List<int>(PlayerSystem.media_data.invite_today);
		// The loop stops before the last segment, so "{a}#{b}#" yields two friends and any text
		// after the final '#' is ignored.
		for (int i = 0; i < array.Length - 1; i++)
		{
			CDict dic = null;
			if (array[i] != "")
			{
				dic = (CJsonHelper.Load(array[i]) as CDict);
			}
			if (dic != null)
			{
				VkFriendData vkFriendData = new VkFriendData();
				// This list uses the keys imageUrl and first_name, and reads id as an integer that
				// defaults to 0.
				vkFriendData.headicon = dic.Str("imageUrl", "");
				vkFriendData.name = dic.Str("first_name", "");
				vkFriendData.friendid = dic.Int("id", 0);
				// A friend is marked invited when its id appears in today's invite list: with
				// invite_today [5, 9], id 9 gives true.
				vkFriendData.hasInvite = list2.Contains(vkFriendData.friendid);
				list.Add(vkFriendData);
			}
		}
		// The panel opens even with an empty array.
		UIManager.PopPanel<PanelInviteFriendVk>(list.ToArray(), true, null, LayerType.POP, 0.75f);
	}

	public void IOS_4399_VkShareSuccess(string param)
	{
		IosSdkBase.appNSLog("IOS_4399_VkShreSuccess");
		// Records a VK share on the server; param is not read and no tip is shown.
		NetLayer.Send(new tos_player_social_share_game
		{
			platform = "vk"
		});
	}

	public override void LogSelectServer(string roleLevel, string userName, string serverId)
	{
		IosRuSdk.ChoseServerLog(serverId);
	}

	public override void LogCreateRole(string roleId, string roleName, string serverId, string serverName)
	{
		// Only roleName is forwarded to both create-role logs.
		IosRuSdk.ruCreateRoleLogWithRoleName(roleName);
		IosRuSdk.ruRoleCreateRolePage(roleName);
	}

	public override void LogRoleLevel(string roleLevel, string serverId)
	{
		// Only the level log is sent, with no assistant check.
		IosRuSdk.roleLevelLogWithRoleLevel(roleLevel);
	}

	public override void JoinVkCenter()
	{
		IosRuSdk.appJoinVkCenter();
	}

	public override void ShareVkOrFacebook(string url, string title, string image, string desc)
	{
		IosRuSdk.appShareVkOrFacebook(url, title, image, desc);
	}

	public override void ShareVkOrFacebookBattle(string url, string title, string image, string desc)
	{
		IosRuSdk.appShareVkOrFacebook(url, title, image, desc);
	}

	private static void init4399SDK(string theAppKey, string appSecret, string chanelID, string reciever)
	{
	}

	private static void appOpenLog(string theAppKey, string appSecret)
	{
	}

	private static void appLogin()
	{
	}

	private static void appLogOut()
	{
	}

	private static void appLoadStartBeforeLoginLog()
	{
	}

	private static void appLoadFinishBeforeLoginLog()
	{
	}

	private static void appClickEnterGameLog()
	{
	}

	private static void appRoleLoginLog()
	{
	}

	private static void appLogEnterGameSuccess(string roleId, string roleName, string roleLevel, string serverId, string serverName)
	{
	}

	private static void appOpenCustomerService(string serverId, string roleId)
	{
	}

	private static void appJoinVkOrFacebook()
	{
	}

	private static void appInviteFriendVkOrFacebook()
	{
	}

	private static void ChoseServerLog(string serverId)
	{
	}

	private static void ruCreateRoleLogWithRoleName(string roleName)
	{
	}

	private static void ruRoleCreateRolePage(string roleName)
	{
	}

	private static void roleLevelLogWithRoleLevel(string roleLevel)
	{
	}

	private static void appJoinVkCenter()
	{
	}

	private static void appShareVkOrFacebook(string url, string title, string image, string desc)
	{
	}

	private static void appInviteToVK(string friendId)
	{
	}

	private static void appReset()
	{
	}

	private static void appPayRu(string productId, string callbackInfo)
	{
	}

	private static void appSwitchSdkAccount()
	{
	}

	private static void appStarComment(string title, string alertMsg, string okLab, string cancelLab, string otherLab, string address)
	{
	}
}
