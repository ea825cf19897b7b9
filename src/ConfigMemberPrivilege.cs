/// <summary>
/// Config table of ConfigMemberPrivilegeLine rows; its constructor hands ConfigBase "ID".
/// </summary>
public class ConfigMemberPrivilege : ConfigBase<ConfigMemberPrivilegeLine>
{
    private ConfigMemberPrivilege()
        : base("ID")
    {
    }
}
