/// <summary>
/// Config table of ConfigItemOtherLine rows; its constructor hands ConfigBase "ID".
/// </summary>
public class ConfigItemOther : ConfigBase<ConfigItemOtherLine>
{
    private ConfigItemOther()
        : base("ID")
    {
    }
}
