/// <summary>
/// ConfigBase over ConfigCumulateSignInNewLine rows, given "ID"; private constructor only.
/// </summary>
public class ConfigCumulateSignInNew : ConfigBase<ConfigCumulateSignInNewLine>
{
    private ConfigCumulateSignInNew()
        : base("ID")
    {
    }
}
