public class ConfigGameRule : ConfigBase<ConfigGameRuleLine>
{
    private ConfigGameRule()
        : base("Type")
    {
    }

    /// <summary>
    /// The line of the rule, or else the first line whose GameType is that name; null when neither.
    /// </summary>
    public ConfigGameRuleLine GetLineByGameRule(string rule)
    {
        ConfigGameRuleLine line = GetLine(rule);
        if (line != null)
            return line;
        for (int i = 0; i < m_dataArr.Length; i++)
        {
            if (m_dataArr[i].GameType == rule)
                return m_dataArr[i];
        }
        return null;
    }
}
