/// <summary>
/// Config table of ConfigHaloLine rows; its constructor hands ConfigBase "ID".
/// </summary>
public class ConfigHalo : ConfigBase<ConfigHaloLine>
{
    private ConfigHalo()
        : base("ID")
    {
    }
}
