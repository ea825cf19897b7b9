/// <summary>
/// ConfigBase over ConfigFightAchieveLine rows, given "Type"; private constructor only.
/// </summary>
public class ConfigFightAchieve : ConfigBase<ConfigFightAchieveLine>
{
    private ConfigFightAchieve()
        : base("Type")
    {
    }
}
