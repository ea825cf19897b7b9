/// <summary>
/// How an accessory property adds up, looked up by the names in ConfigItemAccessoriesLine.AddProps.
/// </summary>
public class ConfigAccessoryQuality : ConfigBase<ConfigAccessoryQualityLine>
{
    private ConfigAccessoryQuality()
        : base("ID")
    {
    }
}
