using System;
[Serializable]
public class ConfigPlatformContentLine
{
    public string GroupName;
	public int PlatformId;
	public string Device;
	public string Content;
	public string Lang;
}
