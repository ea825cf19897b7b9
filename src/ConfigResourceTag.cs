/// <summary>
/// 资源标签
/// </summary>
public class ConfigResourceTag : ConfigBase<ConfigResourceTagLine>
{
    /// <summary>
    /// An empty string is passed to ConfigBase in place of a key field name.
    /// </summary>
    private ConfigResourceTag()
        : base("")
    {
    }
}
