/// <summary>
/// Settings of a map under a rule (jump heights, springs, strong points).
/// </summary>
public class ConfigMapRule : ConfigBase<ConfigMapRuleLine>
{
    private ConfigMapRule()
        : base("")
    {
    }

    /// <summary>
    /// Null when the map has no line for the rule.
    /// </summary>
    public ConfigMapRuleLine GetRule(int mapId, string rule)
    {
        for (int i = 0; i < m_dataArr.Length; i++)
        {
            if (m_dataArr[i].MapId == mapId && m_dataArr[i].GameRule == rule)
                return m_dataArr[i];
        }
        return null;
    }
}
