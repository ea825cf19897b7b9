/*
 * Finds survival stage rows by type, map id and level through a lazily built dictionary. The
 * dictionary key is the three values joined with "_". GetRoundId sits on top of GetConfig and
 * turns a 1-based round number into an entry of the stage's RoundList.
 */
using System;
using System.Collections.Generic;

public class ConfigSurvivalStage : ConfigBase<ConfigSurvivalStageLine>
{
    private Dictionary<string, ConfigSurvivalStageLine> m_stageData = new Dictionary<string, ConfigSurvivalStageLine>();

    private ConfigSurvivalStage() : base("Id")
    {
    }

    public ConfigSurvivalStageLine GetConfig(string type, int mapId, int level)
    {
        ConfigSurvivalStageLine line;
        string key = type + "_" + mapId + "_" + level;
        // The dictionary is filled from m_dataArr only while it is still empty, so a later miss
        // does not rebuild it. Add throws if two rows share the same type, map and level. For
        // example, type "A", map 3 and level 2 gives the key "A_3_2". A key with no row returns
        // null.
        if (!m_stageData.TryGetValue(key, out line) && m_stageData.Count == 0)
        {
            for (int i = 0, max = m_dataArr.Length; i < max; i++)
            {
                ConfigSurvivalStageLine value = m_dataArr[i];
                string sKey = value.Type + "_" + value.MapId + "_" + value.Level;
                m_stageData.Add(sKey, value);
            }
            m_stageData.TryGetValue(key, out line);
        }
        return line;
    }

    public int GetRoundId(string type, int mapId, int level, int round)
    {
        ConfigSurvivalStageLine line = GetConfig(type, mapId, level);
        // Round numbers are 1-based. For example, round 1 reads RoundList[0]. A missing stage, a
        // null list, or a round outside 1..Length all return -1.
        if (line == null || line.RoundList == null || round <= 0 || round > line.RoundList.Length)
            return -1;
        return line.RoundList[round - 1];
    }

}
