/// <summary>
/// ConfigBase over ConfigChannelLine rows, given "Id"; its constructor is private.
/// </summary>
public class ConfigChannel : ConfigBase<ConfigChannelLine>
{
    private ConfigChannel()
        : base("Id")
    {
    }
}
