/// <summary>
/// Config table whose rows are TDLotteryExchange; its constructor hands ConfigBase "ID".
/// </summary>
public class ConfigLotteryExchange : ConfigBase<TDLotteryExchange>
{
    private ConfigLotteryExchange()
        : base("ID")
    {
    }
}
