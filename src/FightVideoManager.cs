/// <summary>
/// State of fight replays: whether one is playing and at what speed, the record chosen, and the kind
/// and honor level of the record list last fetched (toc_record_history_list).
/// </summary>
public static class FightVideoManager
{
    public static bool isPlayFight;
    /// <summary>Set when the settings panel ends a replay, so leaving the scene skips the replay mask.</summary>
    public static bool isCloseBySettingPanel;
    public static int PlaySpeed = 1;
    public static long m_curFightId;
    public static string m_fightType = "";
    public static int m_honorLevel;

    /// <summary>Match records (and their joke variant) are kept on the cross-server centre.</summary>
    public static bool ByCenter()
    {
        string match = ChannelTypeEnum.match.ToString();
        return m_fightType == match || m_fightType == match + "_joke";
    }

    /// <summary>The honor title row of the record list's honor level (its range), or null.</summary>
    public static TDScoreTitle GetHonorConfig()
    {
        TDScoreTitle[] lines = ConfigManager.GetConfig<ConfigScoreTitle>().m_dataArr;
        for (int i = 0; i < lines.Length; i++)
        {
            if (lines[i].range == m_honorLevel)
            {
                return lines[i];
            }
        }
        return null;
    }

    static void Toc_record_history_list(toc_record_history_list proto)
    {
        m_fightType = proto.game_type ?? "";
        m_honorLevel = proto.level;
    }
}
