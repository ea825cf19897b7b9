/// <summary>
/// ConfigBase over TDCorpsLottery rows, given "ID"; private constructor only.
/// </summary>
public class ConfigCorpsLottery : ConfigBase<TDCorpsLottery>
{
    private ConfigCorpsLottery()
        : base("ID")
    {
    }
}
