using System.Collections.Generic;

/// <summary>
/// Strengthen levels of each weapon group: every state has its own run of levels starting at 1.
/// </summary>
public class ConfigWeaponStrengthenLevel : ConfigBase<TDStrengthenLevel>
{
    private ConfigWeaponStrengthenLevel()
        : base("")
    {
    }

    /// <summary>
    /// The line of that level in the group at the lowest state not below state, so that asking for
    /// the level after a state's last one gives the next state's line. Null when there is none.
    /// </summary>
    public TDStrengthenLevel getStrengthenLevelInfo(int level, int state, int group)
    {
        TDStrengthenLevel found = null;
        for (int i = 0; i < m_dataArr.Length; i++)
        {
            TDStrengthenLevel line = m_dataArr[i];
            if (line.Group == group && line.Level == level && line.State >= state && (found == null || line.State < found.State))
                found = line;
        }
        return found;
    }

    /// <summary>
    /// The lines of a state in the group, by level; empty when there are none.
    /// </summary>
    public TDStrengthenLevel[] getStateLevelInfo(int state, int group)
    {
        List<TDStrengthenLevel> list = new List<TDStrengthenLevel>();
        for (int i = 0; i < m_dataArr.Length; i++)
        {
            if (m_dataArr[i].State == state && m_dataArr[i].Group == group)
                list.Add(m_dataArr[i]);
        }
        list.Sort((a, b) => a.Level.CompareTo(b.Level));
        return list.ToArray();
    }
}
