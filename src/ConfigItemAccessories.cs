/// <summary>
/// Config table of ConfigItemAccessoriesLine rows; its constructor hands ConfigBase "ID".
/// </summary>
public class ConfigItemAccessories : ConfigBase<ConfigItemAccessoriesLine>
{
    private ConfigItemAccessories()
        : base("ID")
    {
    }
}
