/// <summary>
/// Growth fund rewards, one line a reward with the level it opens at. The server's foundation_data
/// tells which the player has and whether each is taken.
/// </summary>
public class ConfigFoundationReward : ConfigBase<ConfigFoundationRewardLine>
{
    private static p_foundation_info[] m_foundations = new p_foundation_info[0];

    private ConfigFoundationReward()
        : base("ID")
    {
    }

    static void Toc_player_foundation_data(toc_player_foundation_data data)
    {
        m_foundations = data.data ?? new p_foundation_info[0];
    }

    /// <summary>
    /// True when a reward the player has is not taken yet and its level is reached.
    /// </summary>
    public bool GetAllBubble()
    {
        int level = PlayerSystem.roleData != null ? PlayerSystem.roleData.level : 0;
        for (int i = 0; i < m_foundations.Length; i++)
        {
            p_foundation_info info = m_foundations[i];
            if (info == null || info.rewarded)
                continue;
            ConfigFoundationRewardLine line = GetLine(info.foundation_id);
            if (line != null && level >= line.Level)
                return true;
        }
        return false;
    }
}
