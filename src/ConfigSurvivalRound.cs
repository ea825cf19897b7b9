/// <summary>
/// Config table of ConfigSurvivalRoundLine rows; its constructor hands ConfigBase "Round".
/// </summary>
public class ConfigSurvivalRound : ConfigBase<ConfigSurvivalRoundLine>
{
    private ConfigSurvivalRound()
        : base("Round")
    {
    }
}
