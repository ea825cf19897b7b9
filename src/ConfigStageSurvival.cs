/// <summary>
/// Config table of ConfigStageSurvivalLine rows, passing "StageId" to ConfigBase.
/// </summary>
public class ConfigStageSurvival: ConfigBase<ConfigStageSurvivalLine>
{
    private ConfigStageSurvival()
        : base("StageId")
    {
    }
}
