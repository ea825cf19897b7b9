/// <summary>
/// ConfigBase over ConfigAIActionLine rows, given "ID"; its constructor is private.
/// </summary>
public class ConfigAIAction : ConfigBase<ConfigAIActionLine>
{
    private ConfigAIAction()
        : base("ID")
    {
    }
}
