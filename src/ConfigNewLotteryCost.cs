public class ConfigNewLotteryCost : ConfigBase<ConfigNewLotteryCostLine>
{
    private ConfigNewLotteryCost()
        : base("")
    {
    }

    /// <summary>
    /// The cost line of a draw of count cards paid with stone type ("WHITE_STONE", ...); null when none.
    /// </summary>
    public ConfigNewLotteryCostLine GetbyCountAndType(int count, string type)
    {
        for (int i = 0; i < m_dataArr.Length; i++)
        {
            if (m_dataArr[i].Count == count && m_dataArr[i].Type == type)
                return m_dataArr[i];
        }
        return null;
    }
}
