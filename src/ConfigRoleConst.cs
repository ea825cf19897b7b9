/// <summary>
/// Config table of ConfigRoleConstLine rows, passing an empty key name to ConfigBase.
/// </summary>
public class ConfigRoleConst : ConfigBase<ConfigRoleConstLine>
{
    private ConfigRoleConst()
        : base("")
    {
    }
}
