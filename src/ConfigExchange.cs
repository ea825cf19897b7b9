/// <summary>
/// ConfigBase over ConfigExchangeLine rows, given "Id"; private constructor only.
/// </summary>
public class ConfigExchange : ConfigBase<ConfigExchangeLine>
{
    private ConfigExchange()
        : base("Id")
    {
    }
}
