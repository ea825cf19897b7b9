/// <summary>
/// Config table of ConfigMapItemLine rows; its constructor hands ConfigBase "MapId".
/// </summary>
public class ConfigMapItem : ConfigBase<ConfigMapItemLine>
{
    private ConfigMapItem()
        : base("MapId")
    {
    }
}
