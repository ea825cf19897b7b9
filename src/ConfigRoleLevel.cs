/// <summary>
/// Config table of ConfigRoleLevelLine rows; its constructor hands ConfigBase "Level".
/// </summary>
public class ConfigRoleLevel : ConfigBase<ConfigRoleLevelLine>
{
    private ConfigRoleLevel()
        : base("Level")
    {
    }
}
