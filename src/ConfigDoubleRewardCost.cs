public class ConfigDoubleRewardCost : ConfigBase<ConfigDoubleRewardCostLine>
{
    private ConfigDoubleRewardCost()
        : base("Times")
    {
    }

    /// <summary>
    /// The cost after times doubles today: the line of that count, or past the table the line
    /// with the highest count; a free line (Diamond 0) for an empty table.
    /// </summary>
    public ConfigDoubleRewardCostLine getCostData(int times)
    {
        ConfigDoubleRewardCostLine line = GetLine(times);
        if (line != null)
            return line;
        ConfigDoubleRewardCostLine last = null;
        for (int i = 0; i < m_dataArr.Length; i++)
        {
            if (m_dataArr[i].Times <= times && (last == null || m_dataArr[i].Times > last.Times))
                last = m_dataArr[i];
        }
        return last ?? new ConfigDoubleRewardCostLine();
    }
}
