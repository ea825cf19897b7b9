/// <summary>
/// PVE关卡
/// </summary>
public class ConfigStage : ConfigBase<ConfigStageLine>
{
    private ConfigStage()
        : base("StageId")
    {
    }
}
