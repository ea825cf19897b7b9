/// <summary>
/// 品质
/// </summary>
public class ConfigQuality : ConfigBase<ConfigQualityLine>
{
    private ConfigQuality()
        : base("")
    {
    }
}
