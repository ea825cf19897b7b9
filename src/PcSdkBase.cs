/*
 * Desktop adapter. Setup, login, logout and saving to the photo library go through PlatformAPI;
 * payment opens the browser on a URL built from SdkManager's account fields, and clipboard copy
 * goes through Unity's TextEditor.
 */
using System.Collections.Generic;
using UnityEngine;

internal class PcSdkBase : SdkBase
{
	public override void Init()
	{
		PlatformAPI.ParseParams();
	}

	public override void Login()
	{
		PlatformAPI.Call("login", new object[0]);
	}

	public override void Pay(PayMentInfo info)
	{
		// The pay URL is gamePayUrl, then '?', then the pairs joined by '&':
		// gamePayUrl?fnpid=..&fngid=..&uid=..&name=..&serverid=..&ext=..&amount=..&device_type=pc.
		List<string> list = new List<string>();
		list.Add("fnpid=" + SdkManager.m_fnpidraw);
		list.Add("fngid=" + SdkManager.m_fngid);
		list.Add("uid=" + SdkManager.m_uid);
		// Only the user name is URL-escaped; the other values are appended as they are.
		list.Add("name=" + WWW.EscapeURL(SdkManager.m_userName));
		list.Add("serverid=" + SdkManager.m_serverId);
		list.Add("ext=" + info.callbackInfo);
		list.Add("amount=" + info.price);
		list.Add("device_type=pc");
		Application.OpenURL(SdkManager.gamePayUrl + "?" + string.Join("&", list.ToArray()));
	}

	public override void Logout()
	{
		PlatformAPI.Call("logout", new object[0]);
	}

	public override void GetShareData(string type, string info = null)
	{
		DockingModule.DockingService.GetShareData();
	}

	public override void SaveFileToPhotoLib(string url)
	{
		PlatformAPI.Call("SaveFileToPhotoLib", new object[]
		{
			url
		});
	}

	public override void CopyToClipBoard(string value)
	{
		// Copying works by placing the text in a TextEditor, focusing it and calling Copy.
		TextEditor textEditor = new TextEditor();
		textEditor.content.text = value;
		textEditor.OnFocus();
		textEditor.Copy();
	}

	public static void GetProcessList(string filter = "")
	{
	}
}
