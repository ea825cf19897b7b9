/// <summary>
/// ConfigBase over TDCorpsLotteryBox rows, given "ID"; private constructor only.
/// </summary>
public class ConfigCorpsLotteryBox : ConfigBase<TDCorpsLotteryBox>
{
    private ConfigCorpsLotteryBox()
        : base("ID")
    {
    }
}
