/*
 * One channel row of flags, display and sort data, level limits kept as text, and a
 * ChannelTypeEnum. IsPlatformEnable tests the EnumPlatform list against Driver.m_platform, and
 * Array.IndexOf needs just one matching entry for the channel to count as enabled.
 */
using System;

[Serializable]
public class ConfigChannelLine
{
    public int Id;
    public bool ByCenter;
    public bool Display;
    public string DisplayName;
    public EnumPlatform[] EnablePlatforms;
    public bool IsAIFakeServerName;
    public bool isBase;
    public bool IsPve;
    public bool IsRoleServerName;
    public string LevelMax;
    public string LevelMin;
    public string Name;
    public bool PlatDivide;
    public int SortIndex;
    public string SubType;
    public ChannelTypeEnum Type;

    /// <summary>
    /// A channel with no platform list is open on every platform.
    /// </summary>
    public bool IsPlatformEnable()
    {
        return EnablePlatforms == null || EnablePlatforms.Length == 0 || Array.IndexOf(EnablePlatforms, Driver.m_platform) != -1;
    }
}
