/// <summary>
/// Config table whose rows are the plain base ConfigItemLine, passing "ID".
/// </summary>
public class ConfigItemArmor : ConfigBase<ConfigItemLine>
{
    private ConfigItemArmor()
        : base("ID")
    {
    }
}
