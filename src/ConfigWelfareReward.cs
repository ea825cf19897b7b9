/// <summary>
/// Config table of ConfigWelfareRewardLine rows; its constructor hands ConfigBase "ID".
/// </summary>
public class ConfigWelfareReward : ConfigBase<ConfigWelfareRewardLine>
{
    private ConfigWelfareReward()
        : base("ID")
    {
    }
}
