public class ConfigBigHeadLevel : ConfigBase<ConfigBigHeadLevelLine>
{
    private ConfigBigHeadLevel()
        : base("Level")
    {
    }

    /// <summary>
    /// The highest level whose Score the score reaches; the lowest level below all of them, null
    /// for an empty table.
    /// </summary>
    public ConfigBigHeadLevelLine GetBigHeadConfig(int score)
    {
        ConfigBigHeadLevelLine best = null;
        ConfigBigHeadLevelLine lowest = null;
        for (int i = 0; i < m_dataArr.Length; i++)
        {
            ConfigBigHeadLevelLine line = m_dataArr[i];
            if (lowest == null || line.Score < lowest.Score)
                lowest = line;
            if (score >= line.Score && (best == null || line.Score > best.Score))
                best = line;
        }
        return best ?? lowest;
    }
}
