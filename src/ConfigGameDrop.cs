public class ConfigGameDrop : ConfigBase<TDGameDrop>
{
    private ConfigGameDrop()
        : base("")
    {
    }

    /// <summary>
    /// The drop of that ID under the rule; null when the rule has none.
    /// </summary>
    public TDGameDrop GetGameDropInfo(string rule, int id)
    {
        for (int i = 0; i < m_dataArr.Length; i++)
        {
            if (m_dataArr[i].GameRule == rule && m_dataArr[i].ID == id)
                return m_dataArr[i];
        }
        return null;
    }
}
