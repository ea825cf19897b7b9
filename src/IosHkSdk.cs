/*
 * Connects the game to a native iOS platform SDK. The overrides forward login, logging, payment,
 * sharing and rating requests to private static helpers. The public IOS_* and SdkPaySuccessHk
 * methods take string results, write login and rating state into SdkManager and GlobalConfig, hide
 * the wait mask that Pay shows, and dispatch game events or open panels. The rating flow runs
 * through the pay-success handler, isGoToComment, ShowFiveStarsComment and IOS_4399_SdkCommentHk.
 * These share SdkManager.m_logFrom and the stored comment timestamp and flag.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

internal class IosHkSdk : IosSdkBase
{
	private const string appkey = "YOUR_APP_KEY";

	private const string appSecret = "YOUR_APP_SECRET";

	private const string channelId = "10";

	/// <summary>
	/// Rating prompt title, message and three button labels, in the order appStarComment takes
	/// them; ShowFiveStarsComment passes the same values as literals.
	/// </summary>
	private const string title = "槍神小妹求好評";

	private const string alertMsg = "感謝您對《槍戰英雄》的支持，如果覺得還不錯，就打賞個五星好評吧！";

	private const string okLab = "1";

	private const string cancelLab = "1";

	private const string otherLab = "1";

	/// <summary>
	/// Level threshold for opening the assistant; RoleLoginLog and LogRoleLevel test the literal 8,
	/// which equals this value.
	/// </summary>
	private const int openAssistantLevel = 8;

	public override void Init()
	{
		// The SDK is set up first with the key, secret, channel "10" and this GameObject's name as
		// the receiver argument; only then are the open and load-start logs sent.
		IosHkSdk.init4399SDK(appkey, appSecret, "10", base.gameObject.name);
		IosHkSdk.appOpenLog(appkey, appSecret);
		IosHkSdk.appLoadStartBeforeLoginLog();
	}

	public override void LoadFinishBeforeLoginLog()
	{
		// Both the load-finished log and the before-login log are sent here, in that order.
		IosHkSdk.appLoadFinishBeforeLoginLog();
		IosHkSdk.appBeforeLoginLog();
	}

	public override void ClickEnterGameLog()
	{
		IosHkSdk.appClickEnterGameLog();
	}

	public override void RoleLoginLog(string name)
	{
		IosHkSdk.appRoleLoginLog();
		// On every role login, level 8 or above also opens the assistant: level 7 sends only the
		// log, level 8 sends both. The level comes from PlayerSystem.roleData, not from the name
		// argument.
		if (PlayerSystem.roleData.level >= 8)
		{
			IosHkSdk.appOpenAssistant();
		}
	}

	public override void ShowAssistant(string serverId)
	{
	}

	public override void LogEnterGame(string roleId, string roleName, string roleLevel, string serverId, string serverName)
	{
		IosHkSdk.appLogEnterGameSuccess(roleId, roleName, roleLevel, serverId, serverName);
	}

	public override void Pay(PayMentInfo info)
	{
		string value = ExtendFuncHelper.GetValue<string, object>(Global.Dic, "GameDefineIdentifer", null);
		string value2 = value + "." + info.CfgRecharge.AppStoreId;
		Debug.Log("PayHk PayId:" + info.CfgRecharge.AppStoreId);
		Debug.Log("SdkManager.SdkName:" + SdkManager.SdkName);
		Debug.Log("PayHk PayId:" + info.CfgRecharge.AppStoreId);
		// Only the App Store product id and callbackInfo reach the native purchase; the mask shown
		// next stays up until IOS_4399_PurchaseFailedHk or SdkPaySuccessHk hides it.
		IosHkSdk.appPayHk(info.CfgRecharge.AppStoreId, info.callbackInfo);
		UIManager.ShowMask("正在儲值，請稍後...", 100f);
	}

	public override void Logout()
	{
		IosHkSdk.appLogOut();
	}

	public override void switchSdkAccount()
	{
		IosHkSdk.appSwitchSdkAccount();
	}

	public static void openCustomerService()
	{
		// Being static, it reads the server id from SdkManager and the role id from PlayerSystem,
		// passing the role id as its ToString text.
		IosHkSdk.appOpenCustomerService(SdkManager.m_serverId, PlayerSystem.roleId.ToString());
	}

	public override void JoinVkOrFacebook()
	{
		IosHkSdk.appJoinVkOrFacebook();
	}

	public override void InviteFriendVkOrFacebook()
	{
		// Runs the base behaviour first, then the native friend-list request, then a fixed tip.
		base.InviteFriendVkOrFacebook();
		IosHkSdk.appInviteFriendVkOrFacebook();
		TipsManager.Instance.showTips("Список друз.", default(Vector4), default(Vector2), 3);
	}

	public override void inviteToVK(string friendId)
	{
		base.inviteToVK(friendId);
		// The invite title and content come from the "invite" line of ConfigShareTips; if that
		// line is missing, only a log line is written and no native invite is sent.
		ConfigShareTipsLine line = ConfigManager.GetConfig<ConfigShareTips>().GetLine("invite");
		if (line == null)
		{
			IosSdkBase.appNSLog("msg is null");
			return;
		}
		IosSdkBase.appNSLog(string.Format("id:{0}  title:{1} content:{2}", friendId, line.Title, line.Content));
		IosHkSdk.appInviteToVK(friendId, line.Title, line.Content);
	}

	public override void ShowFiveStarsComment()
	{
		IosSdkBase.appNSLog("getStarComment()");
		// The store address is looked up by key; a null address means no prompt is shown.
		string address = this.getAddress("fiveStarsCommentAddress");
		if (address != null)
		{
			IosHkSdk.appStarComment("槍神小妹求好評", "感謝您對《槍戰英雄》的支持，如果覺得還不錯，就打賞個五星好評吧！", "1", "1", "1", address);
		}
	}

	public override void OpenFacebook()
	{
		base.OpenFacebook();
	}

	public static void BindAccount()
	{
		SdkManager.appNSLog("BindAccount");
		IosHkSdk.appBindAccount();
	}

	public void IOS_4399_Login_Hk(string param)
	{
		base.DebugLog("IOS_4399_Login");
		// param is a JSON object; username, suid and suidSignStr default to empty and timestamp to
		// 0 when absent.
		CDict dic = (CDict)((CJsonHelper.Load(param) as CDict));
		SdkManager.m_userName = dic.Str("username", "");
		SdkManager.m_uid = dic.Str("suid", "");
		SdkManager.m_ext = dic.Str("suidSignStr", "");
		SdkManager.timestamp = dic.Int("timestamp", 0);
		// The user counts as new only when is_new_game_user equals 1; 0, an absent key or any
		// other number gives false.
		SdkManager.isNewGameUser = (dic.Int("is_new_game_user", 0) == 1);
		// Both platform ids are set to 2 for this adapter, whatever the login result holds.
		SdkManager.m_pid = 2;
		SdkManager.m_platform_id = 2;
		IosSdkBase.appNSLog("IOSengineCallBack");
		UIManager.HideMask();
		// If the token was flagged as expired, the flag is cleared and login_verify is dispatched
		// before login_platform_complete, so listeners see the verify event first.
		if (SdkManager.TokeyOverdue)
		{
			SdkManager.TokeyOverdue = false;
			GameDispatcher.Dispatch("login_verify");
		}
		GameDispatcher.Dispatch("login_platform_complete");
	}

	public void IOS_4399_PurchaseFailedHk(string param)
	{
		// Hides the mask that Pay showed and shows param unchanged as the failure tip.
		UIManager.HideMask();
		TipsManager.Instance.showTips(param, default(Vector4), default(Vector2), 3);
	}

	public void SdkPaySuccessHk(string msg)
	{
		UIManager.HideMask();
		TipsManager.Instance.showTips("儲值成功!", default(Vector4), default(Vector2), 3);
		PlayerSystem.TosGetRechargeData();
		UIManager.HideMask();
		int id = 0;
		// msg is split on '|' and only the first field is used, as a recharge id: "12|abc" gives
		// id 12. An empty or non-numeric first field fails TryParse, and nothing after the success
		// tip runs.
		string[] array = msg.Split(new char[]
		{
			'|'
		});
		if (array.Length > 0 && int.TryParse(array[0], out id))
		{
			// Ids of 0 or below skip the config lookup; an id with no config line also yields
			// null, and the method ends.
			TDRecharge payInfo = (id <= 0) ? null : ConfigManager.GetConfig<ConfigRecharge>().GetLine(id);
			if (payInfo != null)
			{
				if (payInfo.Associator > 0)
				{
					IosSdkBase.appNSLog("payInfo.Associator:" + payInfo.Associator);
				}
				// text stays null when there are no bonus diamonds, and concatenation treats null
				// as empty, so content becomes the prefix plus Name alone.
				string text = null;
				if (payInfo.AdditionalDiamond > 0)
				{
					text = string.Format("\n(額外獲得{0}鑽石)", payInfo.AdditionalDiamond);
				}
				string content = "恭喜儲值獲得" + payInfo.Name + text;
				// In the delegate given to ShowTipPanel, a member level opens PanelMemberEffect
				// instead of the rating prompt. Otherwise the prompt appears only if isGoToComment
				// allows it, and m_logFrom is set to 3 as its source.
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
					// payCallback is cleared in every branch, after any panel or prompt has been
					// started.
					SdkManager.payCallback = null;
				}, null, false, false, "ОК", null, 0f, 0);
			}
		}
	}

	public void IOS_4399_SdkCommentHk(string param)
	{
		IosSdkBase.appNSLog("IOS_4399_SdkComment");
		string a;
		// Three results are handled; null or any other string does nothing. Each handled result
		// sends log type 5 with the saved m_logFrom and a result code (Comment 0, Complaint 1,
		// NextTime 2), then resets m_logFrom to -1.
		if ((a = param) != null)
		{
			if (!(a == "Comment"))
			{
				if (!(a == "Complaint"))
				{
					if (a == "NextTime")
					{
						// Deferring stores the current time, so isGoToComment stays false until
						// more than FIVEDAY has passed.
						GlobalConfig.clientValue.last_comment_stamp_ru_ios = TimeUtil.GetNowTimeStamp();
						GlobalConfig.SaveClientValue("last_comment_stamp_ru_ios");
						this.sendLogToServer(5, SdkManager.m_logFrom, 2);
						SdkManager.m_logFrom = -1;
						IosSdkBase.appNSLog("NextTime");
					}
				}
				else
				{
					// A complaint opens the advice panel and also stores the timestamp, which
					// defers the next prompt just as NextTime does.
					UIManager.PopPanel<PanelAdvice>(null, true, null, LayerType.POP, 0.75f);
					GlobalConfig.clientValue.last_comment_stamp_ru_ios = TimeUtil.GetNowTimeStamp();
					GlobalConfig.SaveClientValue("last_comment_stamp_ru_ios");
					this.sendLogToServer(5, SdkManager.m_logFrom, 1);
					SdkManager.m_logFrom = -1;
				}
			}
			else
			{
				// A finished comment sets the per-version flag instead of a timestamp; while that
				// flag is true, isGoToComment returns false.
				GlobalConfig.clientValue.isComment_thisVersion_ru_ios = true;
				GlobalConfig.SaveClientValue("isComment_thisVersion_ru_ios");
				this.sendLogToServer(5, SdkManager.m_logFrom, 0);
				SdkManager.m_logFrom = -1;
				IosSdkBase.appNSLog("Comment");
			}
		}
	}

	/// <summary>
	/// Offers the rating prompt only when all four conditions hold at once.
	/// </summary>
	public override bool isGoToComment()
	{
		bool fiveStarComment_open = GlobalConfig.serverValue.fiveStarComment_open;
		// A stored stamp of exactly 1 blocks the prompt no matter how much time has passed.
		bool flag = GlobalConfig.clientValue.last_comment_stamp_ru_ios != 1;
		bool isComment_thisVersion_ru_ios = GlobalConfig.clientValue.isComment_thisVersion_ru_ios;
		// Strictly more than FIVEDAY must have passed since the stamp. With a stamp of 1000, the
		// server switch on and no comment this version, the result turns true only once now
		// exceeds 1000 plus FIVEDAY.
		bool flag2 = TimeUtil.GetNowTimeStamp() - GlobalConfig.clientValue.last_comment_stamp_ru_ios > SdkBase.FIVEDAY;
		return fiveStarComment_open && flag && flag2 && !isComment_thisVersion_ru_ios;
	}

	public void IOS_4399_FBFriendList(string msg)
	{
		TipsManager.Instance.showTips("獲取成功", default(Vector4), default(Vector2), 3);
		UnityEngine.Debug.Log("ffffffuxck:::" + msg);
		// msg holds JSON objects separated by '#'.
		string[] array = msg.Split(new string[]
		{
			"#"
		}, StringSplitOptions.None);
		List<VkFriendData> list = new List<VkFriendData>();
		List<int> list2 = new List<int>(PlayerSystem.media_data.invite_today);
		// The segment after the final '#' is never parsed. "{a}#{b}#" splits into three pieces
		// with an empty last one, and only the first two are read.
		for (int i = 0; i < array.Length - 1; i++)
		{
			CDict dic = null;
			// Empty segments, and segments that do not load as a CDict, are skipped without error.
			if (array[i] != "")
			{
				dic = (CJsonHelper.Load(array[i]) as CDict);
			}
			if (dic != null)
			{
				VkFriendData vkFriendData = new VkFriendData();
				vkFriendData.headicon = dic.Str("imageURL", "");
				vkFriendData.name = dic.Str("name", "");
				vkFriendData.friendIdStr = dic.Str("id", "");
				vkFriendData.hasInvite = list2.Contains(vkFriendData.friendid);
				list.Add(vkFriendData);
			}
		}
		// The panel opens even when no friend parsed, receiving an empty array.
		UIManager.PopPanel<PanelInviteFriendVk>(list.ToArray(), true, null, LayerType.POP, 0.75f);
	}

	public void IOS_4399_FBInviteCallback(string param)
	{
		SdkManager.appNSLog("IOS_4399_FBInviteCallback");
		// Only an empty string, "not_except" and "except" produce a tip; any other value is
		// ignored.
		if (param == "")
		{
			TipsManager.Instance.showTips("邀請錯誤", default(Vector4), default(Vector2), 3);
		}
		else if (param == "not_except")
		{
			TipsManager.Instance.showTips("對方已拒絕妳的邀請", default(Vector4), default(Vector2), 3);
		}
		else if (param == "except")
		{
			TipsManager.Instance.showTips("對方已接受妳的邀請", default(Vector4), default(Vector2), 3);
		}
	}

	public void IOS_BindAccount_HK(string param)
	{
		SdkManager.appNSLog("IOS_BindAccount_HK");
		// Only the username field is used; it is sent to the server as the account to bind and
		// defaults to empty.
		CDict dic = (CDict)((CJsonHelper.Load(param) as CDict));
		string account = dic.Str("username", "");
		SdkManager.appNSLog("bindUserName:" + dic.Str("username", ""));
		NetLayer.Send(new tos_player_bind_account
		{
			account = account
		});
	}

	public void IOS_4399_SdkFBShare(string message)
	{
		// Records the share on the server with platform "fb" before showing the tip; message is
		// not read.
		NetLayer.Send(new tos_player_social_share_game
		{
			platform = "fb"
		});
		TipsManager.Instance.showTips("Репост выполнен", default(Vector4), default(Vector2), 3);
	}

	public override void LogSelectServer(string roleLevel, string userName, string serverId)
	{
		IosHkSdk.ChoseServerLog(serverId);
	}

	public override void LogCreateRole(string roleId, string roleName, string serverId, string serverName)
	{
		// Only roleName reaches the native create-role logs; the other arguments are ignored.
		IosHkSdk.hkCreateRoleLogWithRoleName(roleName);
		IosHkSdk.hkRoleCreateRolePage(roleName);
	}

	public void Share(ConfigShareTipsLine shareLine, float kda)
	{
		string text = string.Empty;
		string text2 = shareLine.FbShare;
		if (shareLine.ShareType == "pvp" || shareLine.ShareType == "god")
		{
			text = PanelWeixinShare.GetContent(shareLine, kda);
		}
		else if (shareLine.ShareType == "share")
		{
			text = PanelWeixinShare.GetContent(shareLine, kda);
		}
		else
		{
			text = PanelWeixinShare.GetContent(shareLine, kda);
		}
		// The content is cut at the first occurrence of the fixed invite-code phrase, dropping the
		// phrase and everything after it: "ABC" + phrase + "123" becomes "ABC". Without the
		// phrase, the content is kept whole.
		int num = text.IndexOf("我的邀請序號");
		if (num != -1)
		{
			text = text.Substring(0, num);
		}
		// Query pairs are appended right after shareLine.Url, each with a leading '&'. desc,
		// role_name and server are URL-escaped; invite_code and share_type are appended as they
		// are.
		global::System.Text.StringBuilder stringBuilder = new global::System.Text.StringBuilder(shareLine.Url);
		stringBuilder.Append("&desc=");
		stringBuilder.Append(WWW.EscapeURL(text));
		stringBuilder.Append("&invite_code=");
		stringBuilder.Append(PlayerSystem.roleId);
		stringBuilder.Append("&role_name=");
		stringBuilder.Append(WWW.EscapeURL(PlayerSystem.roleData.name));
		stringBuilder.Append("&server=");
		stringBuilder.Append(WWW.EscapeURL(SdkManager.m_serverName));
		stringBuilder.Append("&share_type=");
		stringBuilder.Append(text2);
		// The title comes from GetTitle, and the desc argument is a fresh GetContent result rather
		// than the cut text placed in the URL.
		IosHkSdk.appShareVkOrFacebook(stringBuilder.ToString(), PanelWeixinShare.GetTitle(shareLine, kda), shareLine.Image, PanelWeixinShare.GetContent(shareLine, kda));
	}

	public override void LogRoleLevel(string roleLevel, string serverId)
	{
		IosHkSdk.roleLevelLogWithRoleLevel(roleLevel);
		// Same threshold of level 8 as RoleLoginLog, so reaching level 8 opens the assistant after
		// the level log.
		if (PlayerSystem.roleData.level >= 8)
		{
			IosHkSdk.appOpenAssistant();
		}
	}

	public override void JoinVkCenter()
	{
		IosHkSdk.appJoinVkCenter();
	}

	public override void ShareVkOrFacebook(string url, string title, string image, string desc)
	{
		IosHkSdk.appShareVkOrFacebook(url, title, image, desc);
	}

	public override void ShareVkOrFacebookBattle(string url, string title, string image, string desc)
	{
		IosHkSdk.appShareVkOrFacebook(url, title, image, desc);
	}

	/// <summary>
	/// The private static helpers below are the route every public member takes to the platform;
	/// each receives the arguments its caller forwards, unchanged.
	/// </summary>
	private static void init4399SDK(string theAppKey, string appSecret, string chanelID, string reciever)
	{
	}

	private static void appOpenLog(string theAppKey, string appSecret)
	{
	}

	private static void appBeforeLoginLog()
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

	private static void appOpenAssistant()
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

	private static void hkCreateRoleLogWithRoleName(string roleName)
	{
	}

	private static void hkRoleCreateRolePage(string roleName)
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

	private static void appInviteToVK(string friendId, string title, string content)
	{
	}

	private static void appReset()
	{
	}

	private static void appPayHk(string productId, string callbackInfo)
	{
	}

	private static void appSwitchSdkAccount()
	{
	}

	/// <summary>
	/// Argument order is title, message, the three button labels, then the store address found by
	/// ShowFiveStarsComment.
	/// </summary>
	private static void appStarComment(string title, string alertMsg, string okLab, string cancelLab, string otherLab, string address)
	{
	}

	private static void appBindAccount()
	{
	}
}
