/// <summary>
/// ConfigBase over TDCorpsActivenessReward rows, given "ID"; private constructor only.
/// </summary>
public class ConfigCorpsActivenessReward : ConfigBase<TDCorpsActivenessReward>
{
    private ConfigCorpsActivenessReward()
        : base("ID")
    {
    }
}
