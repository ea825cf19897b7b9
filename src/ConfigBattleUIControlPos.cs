/// <summary>
/// ConfigBase over ConfigBattleUIControlPosLine rows, given "key"; private constructor only.
/// </summary>
public class ConfigBattleUIControlPos : ConfigBase<ConfigBattleUIControlPosLine>
{
    private ConfigBattleUIControlPos()
        : base("key")
    {
    }
}
