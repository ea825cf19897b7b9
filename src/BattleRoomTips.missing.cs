/// <summary>BattleRoomTips: the achievement line of a type from whichever table Start loaded.</summary>
public partial class BattleRoomTips
{
    ConfigFightAchieveLine getConfigFightAchieveLine(string type)
    {
        if (m_configPvEFightAchieve != null)
        {
            return m_configPvEFightAchieve.GetLine(type);
        }
        return m_configFightAchieve != null ? m_configFightAchieve.GetLine(type) : null;
    }
}
