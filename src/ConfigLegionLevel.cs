/// <summary>Legion levels by activeness (used by LegionManager).</summary>
public class ConfigLegionLevel : ConfigBase<ConfigLegionLevelLine>
{
    private ConfigLegionLevel()
        : base("Level")
    {
    }
}
