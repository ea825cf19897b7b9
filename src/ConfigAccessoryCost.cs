/// <summary>
/// ConfigBase over ConfigAccessoryCostLine rows, given "Quality"; private constructor only.
/// </summary>
public class ConfigAccessoryCost : ConfigBase<ConfigAccessoryCostLine>
{
    private ConfigAccessoryCost()
        : base("Quality")
    {
    }
}
