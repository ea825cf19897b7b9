/// <summary>
/// Config table of ConfigItemDecorationLine rows; its constructor hands ConfigBase "ID".
/// </summary>
public class ConfigItemDecoration : ConfigBase<ConfigItemDecorationLine>
{
    private ConfigItemDecoration()
        : base("ID")
    {
    }
}
