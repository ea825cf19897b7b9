/// <summary>
/// ConfigBase over TDBuffInfo rows, given "ID"; its constructor is private.
/// </summary>
public class ConfigBuff : ConfigBase<TDBuffInfo>
{
    private ConfigBuff()
        : base("ID")
    {
    }
}
