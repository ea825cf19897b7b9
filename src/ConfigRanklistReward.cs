/// <summary>
/// Config table of ConfigRanklistRewardLine rows, passing "ID" to ConfigBase.
/// </summary>
public class ConfigRanklistReward : ConfigBase<ConfigRanklistRewardLine>
{
	private ConfigRanklistReward()
        : base("ID")
    {
	}
}
