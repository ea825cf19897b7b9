/// <summary>
/// Config table of reward rows; GetLangLine returns null when a row's Lang is not supported by
/// Util.isLangSupported.
/// </summary>
public class ConfigReward : ConfigBase<ConfigRewardLine>
{
	private ConfigReward()
        : base("ID")
    {
	}

	public ConfigRewardLine GetLangLine(object key)
    {
        ConfigRewardLine line = GetLine(key);

        if( !Util.isLangSupported(line.Lang) )
            return null;

        return line;
    }
}
