/// <summary>
/// Config table of ConfigNewLotteryLine rows; its constructor hands ConfigBase "ID".
/// </summary>
public class ConfigNewLottery : ConfigBase<ConfigNewLotteryLine>
{
    private ConfigNewLottery()
        : base("ID")
    {
    }
}
