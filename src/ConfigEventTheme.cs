/// <summary>
/// ConfigBase over ConfigEventThemeLine rows, given "Id"; private constructor only.
/// </summary>
public class ConfigEventTheme : ConfigBase<ConfigEventThemeLine>
{
    private ConfigEventTheme()
        : base("Id")
    {
    }
}
