/// <summary>
/// 
/// 名称配置文件
/// 
/// </summary>
public class ConfigRoleName : ConfigBase<ConfigRoleNameLine>
{
    /// <summary>
    /// Passes an empty key field name to ConfigBase for the name rows.
    /// </summary>
    private ConfigRoleName()
        : base("")
    {
    }
}
