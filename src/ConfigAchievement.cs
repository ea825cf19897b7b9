/// <summary>
/// ConfigBase over ConfigAchievementLine rows, given "ID"; private constructor only.
/// </summary>
public class ConfigAchievement : ConfigBase<ConfigAchievementLine>
{
    private ConfigAchievement()
        : base("ID")
    {
    }
}
