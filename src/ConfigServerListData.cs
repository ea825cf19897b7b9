/// <summary>
/// The server list the login panel downloads, in the table text form (ServerId, ServerName, IP, Port,
/// Tag, ErrorMsg, PlatformList).
/// </summary>
public class ConfigServerListData : ConfigBase<TDServerListData>
{
    private ConfigServerListData()
        : base("ServerId")
    {
    }
}
