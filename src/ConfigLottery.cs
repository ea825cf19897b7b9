/// <summary>
/// Config table whose rows are TDLottery; its constructor hands ConfigBase "ID".
/// </summary>
public class ConfigLottery : ConfigBase<TDLottery>
{
    private ConfigLottery()
        : base("ID")
    {
    }
}
