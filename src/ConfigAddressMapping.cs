/// <summary>
/// Address forwarding downloaded at login: "host:port" in SourceAddress is reached at DestAddress.
/// </summary>
public class ConfigAddressMapping : ConfigBase<ConfigAddressMappingLine>
{
    private ConfigAddressMapping()
        : base("SourceAddress")
    {
    }
}
