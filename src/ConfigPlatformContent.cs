/// <summary>
/// Looks up text content by group name, platform id and device, with wildcards and a fallback.
/// GetContent(groupName) supplies the current SDK platform id and the driver platform name. Rows
/// come from m_dataArr.
/// </summary>
public class ConfigPlatformContent : ConfigBase<ConfigPlatformContentLine>
{
    public const string LOGO = "Logo";

    public const string GAME_SHARE_QRCODE = "GameShareQRCode";

    public const string CUSTOMER_SERVICE = "CustomerService";
    public const string EXIT_TIP = "ExitTip";
    public const string SHOW_CHUSHOUTV = "ShowChuShouTVButton";

	private ConfigPlatformContent()
        : base("")
    {
	}

	public string GetContent(string groupName)
	{
		return GetContent(groupName, SdkManager.PlatformForSeparate, Driver.m_platform.ToString());
	}

	/// <summary>
	/// Rows are scanned in table order, and the first row that matches the group, platform and
	/// device wins. PlatformId 0 and an empty Device each match anything. If no row matches, the
	/// last row of the group is used, and "" is returned when the group has no rows at all. For
	/// example, with group rows (pid 5, "Android") then (pid 0, ""), a call with pid 7 and "IOS"
	/// returns the second row.
	/// </summary>
	private string GetContent(string groupName, int pid, string device)
	{
		int defaultIdx = -1;
		for(int i = 0; i < m_dataArr.Length; ++i)
		{
			ConfigPlatformContentLine v = m_dataArr[i];
			if (v.GroupName != groupName)
				continue;
			defaultIdx = i;
			if (v.PlatformId == 0 || v.PlatformId == pid)
			{
				if (string.IsNullOrEmpty(v.Device) || v.Device == device)
					return v.Content;
			}
		}

		if (defaultIdx != -1)
			return m_dataArr[defaultIdx].Content;

		return "";
	}
}
