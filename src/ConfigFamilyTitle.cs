/// <summary>
/// ConfigBase over ConfigFamilyTitleLine rows, given "ID"; private constructor only.
/// </summary>
public class ConfigFamilyTitle : ConfigBase<ConfigFamilyTitleLine>
{
    private ConfigFamilyTitle()
        : base("ID")
    {
    }
}
