/// <summary>
/// ConfigBase over ConfigAISkillLine rows, given "ID"; private constructor only.
/// </summary>
public class ConfigAISkill : ConfigBase<ConfigAISkillLine>
{
    private ConfigAISkill()
        : base("ID")
    {
    }
}
