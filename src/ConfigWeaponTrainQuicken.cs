/// <summary>
/// Training speed-ups of a day, one line a use (Times counts from 1): its cost in diamonds (0 is
/// free), the VIP level it needs, and NeedCard when only a training card unlocks it.
/// </summary>
public class ConfigWeaponTrainQuicken : ConfigBase<TDStrengthenTrainQuicken>
{
    private ConfigWeaponTrainQuicken()
        : base("Times")
    {
    }

    /// <summary>
    /// The last use the VIP level allows without cards; null when it allows none.
    /// </summary>
    public TDStrengthenTrainQuicken GetQuickenUpper(int vipLevel)
    {
        TDStrengthenTrainQuicken upper = null;
        for (int i = 0; i < m_dataArr.Length; i++)
        {
            TDStrengthenTrainQuicken line = m_dataArr[i];
            if (line.VipLevel <= vipLevel && line.NeedCard == 0 && (upper == null || line.Times > upper.Times))
                upper = line;
        }
        return upper;
    }

    /// <summary>
    /// Uses the VIP level allows, cards included.
    /// </summary>
    public int GetMaxQuickenTimes(int vipLevel)
    {
        int max = 0;
        for (int i = 0; i < m_dataArr.Length; i++)
        {
            if (m_dataArr[i].VipLevel <= vipLevel && m_dataArr[i].Times > max)
                max = m_dataArr[i].Times;
        }
        return max;
    }

    /// <summary>
    /// Free uses the VIP level allows.
    /// </summary>
    public int GetTotalFreeQuickenTimes(int vipLevel)
    {
        int count = 0;
        for (int i = 0; i < m_dataArr.Length; i++)
        {
            if (m_dataArr[i].VipLevel <= vipLevel && m_dataArr[i].NeedCard == 0 && m_dataArr[i].Diamond == 0)
                count++;
        }
        return count;
    }
}
