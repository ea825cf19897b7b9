/// <summary>
/// ConfigBase over ConfigEventWelfareLine rows, given "Id"; private constructor only.
/// </summary>
public class ConfigEventWelfare : ConfigBase<ConfigEventWelfareLine>
{
    private ConfigEventWelfare()
        : base("Id")
    {
    }
}
