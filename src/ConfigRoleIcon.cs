/// <summary>
/// 门派，icon配置表
/// </summary>
public class ConfigRoleIcon :ConfigBase<ConfigRoleIconLine>
{
    /// <summary>
    /// Passes the "ID" field name to ConfigBase for the role icon rows.
    /// </summary>
    private ConfigRoleIcon()
        : base("ID")
    {
    }
}
