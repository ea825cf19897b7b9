/// <summary>
/// Config table of ConfigXcodeParameterLine rows; its constructor hands ConfigBase "Key".
/// </summary>
public class ConfigXcodeParameter : ConfigBase<ConfigXcodeParameterLine>
{
    private ConfigXcodeParameter()
        : base("Key")
    {
    }
}
