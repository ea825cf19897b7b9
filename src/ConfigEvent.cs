/// <summary>
/// ConfigBase over ConfigEventLine rows, given "EventId"; private constructor only.
/// </summary>
public class ConfigEvent : ConfigBase<ConfigEventLine>
{
    private ConfigEvent()
        : base("EventId")
    {
    }
}
