/// <summary>
/// Config table of ConfigMapListLine rows; its constructor hands ConfigBase "MapId".
/// </summary>
public class ConfigMapList : ConfigBase<ConfigMapListLine>
{
    private ConfigMapList()
        : base("MapId")
    {
    }
}
