/// <summary>
/// Config table of ConfigQuickStartListLine rows, passing "Id" to ConfigBase.
/// </summary>
public class ConfigQuickStartList : ConfigBase<ConfigQuickStartListLine>
{
    private ConfigQuickStartList()
        : base("Id")
    {
    }
}
