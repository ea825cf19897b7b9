/// <summary>
/// Config table of ConfigGameSettingLine rows, the four WatchDeadCamera float values.
/// </summary>
public class ConfigGameSetting : ConfigBase<ConfigGameSettingLine>
{
    private ConfigGameSetting()
        : base("")
    {
    }
}
