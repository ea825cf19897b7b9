/*
 * Keeps achievement states by id, updated by the server handlers, and dispatches
 * "proxy_daily_mission_data_updated" after every change. A full data message replaces the whole
 * dictionary. Add, update and reward messages each set a single entry through SetAchievement.
 */
using System.Collections.Generic;

/// <summary>The player's achievements by id, and how many of them wait for their reward to be taken.</summary>
public static class PlayerAchieveData
{
    public static Dictionary<int, p_achievement> m_dicAchievement = new Dictionary<int, p_achievement>();

    /// <summary>
    /// The count is redone on every read by a pass over all entries, and only AS_UN_GET entries are
    /// counted.
    /// </summary>
    public static int m_rewardNum
    {
        get
        {
            int num = 0;
            foreach (p_achievement achieve in m_dicAchievement.Values)
            {
                if (achieve.stat == (int)Achieve_Stat.AS_UN_GET)
                {
                    num++;
                }
            }
            return num;
        }
    }

    static void Toc_player_achievement_data(toc_player_achievement_data proto)
    {
        m_dicAchievement.Clear();
        for (int i = 0; i < proto.list.Length; i++)
        {
            m_dicAchievement[proto.list[i].id] = proto.list[i];
        }
        GameDispatcher.Dispatch("proxy_daily_mission_data_updated");
    }

    static void Toc_player_achieve_add(toc_player_achieve_add proto)
    {
        SetAchievement(proto.data.id, proto.data.stat);
    }

    static void Toc_player_achieve_update(toc_player_achieve_update proto)
    {
        SetAchievement(proto.data.id, proto.data.stat);
    }

    static void Toc_player_get_achieve_reward(toc_player_get_achieve_reward proto)
    {
        // Taking a reward moves the entry to AS_GETTED, which removes it from the m_rewardNum
        // count.
        SetAchievement(proto.id, (int)Achieve_Stat.AS_GETTED);
    }

    /// <summary>Stores the state and tells the mission screen, whose achievement tab shows m_rewardNum.</summary>
    static void SetAchievement(int id, int stat)
    {
        // The entry is replaced by a new record that holds only id and stat, so any other field of
        // the earlier record is not kept.
        m_dicAchievement[id] = new p_achievement() { id = id, stat = stat };
        GameDispatcher.Dispatch("proxy_daily_mission_data_updated");
    }
}
