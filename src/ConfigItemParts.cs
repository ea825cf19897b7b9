/// <summary>
/// Config table of ConfigItemPartsLine rows; its constructor hands ConfigBase "ID".
/// </summary>
public class ConfigItemParts : ConfigBase<ConfigItemPartsLine>
{
    private ConfigItemParts()
        : base("ID")
    {
    }
}
