/// <summary>
/// ConfigBase over ConfigBattlePcKeySettingLine rows, given "Key"; private constructor only.
/// </summary>
public class ConfigBattlePcKeySetting : ConfigBase<ConfigBattlePcKeySettingLine>
{
    private ConfigBattlePcKeySetting()
        : base("Key")
    {
    }
}
