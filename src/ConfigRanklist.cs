/// <summary>
/// Config table of ConfigRanklistLine rows, passing the "Name" field name to ConfigBase.
/// </summary>
public class ConfigRanklist : ConfigBase<ConfigRanklistLine>
{
    private ConfigRanklist()
        : base("Name")
    {
    }
}
