/// <summary>
/// ConfigBase over ConfigAchievementIconLine rows, given "ID"; private constructor only.
/// </summary>
public class ConfigAchievementIcon : ConfigBase<ConfigAchievementIconLine>
{
    private ConfigAchievementIcon()
        : base("ID")
    {
    }
}
