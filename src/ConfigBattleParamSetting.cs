/// <summary>
/// ConfigBase over ConfigBattleParamSettingLine rows, given lower-case "key"; private constructor
/// only.
/// </summary>
public class ConfigBattleParamSetting : ConfigBase<ConfigBattleParamSettingLine>
{
    private ConfigBattleParamSetting()
        : base("key")
    {
    }
}
