/// <summary>
/// Config table of ConfigLocalPushLine rows; its constructor hands ConfigBase "ID".
/// </summary>
public class ConfigLocalPush : ConfigBase<ConfigLocalPushLine>
{
    private ConfigLocalPush()
        : base("ID")
    {
    }
}
