/// <summary>
/// ConfigBase over ConfigDropItemLine rows, given "DropId"; private constructor only.
/// </summary>
public class ConfigDropItem : ConfigBase<ConfigDropItemLine>
{
    private ConfigDropItem()
        : base("DropId")
    {
    }
}
