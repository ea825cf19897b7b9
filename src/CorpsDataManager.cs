using System;
using System.Collections.Generic;

/// <summary>
/// The player's corps (squad) and the corps match: the corps record from toc_corps_data and its
/// notices, the match stage and week, the top-16 list, and the match's daily time windows.
/// </summary>
public static class CorpsDataManager
{
    /// <summary>Players a corps holds (ItemLegionInfo also reckons a legion's room as capacity times 20).</summary>
    public const int CORPS_PLAYER_NUM = 20;

    /// <summary>The two corps of a corps-match room, in room slot order; a slot stays null until known.</summary>
    public class RoomCorpsData
    {
        public long corpsid;
        public string corpsname;
        public int corpsicon;
    }

    /// <summary>One daily window of the corps match, today's date.</summary>
    public class TimeData
    {
        public DateTime startTime;
        public DateTime endTime;
    }

    public static p_corps_data_toc m_corpsData = new p_corps_data_toc();
    public static RoomCorpsData[] m_roomdata = new RoomCorpsData[2];
    public static ToS_CorpsMatchState m_matchStage = ToS_CorpsMatchState.eCorpsMatchRest;
    public static int m_matchWeek;
    public static int m_CorpsMatcheftTimes;
    public static p_corpsmatch_member[] m_Top16NameList16;
    public static bool IsOpenByCorpsPanel;
    public static bool IsOpenByHallBattlePanel;

    /// <summary>Timestamp at which the corps guard instance ends; 0 while none runs.</summary>
    public static int m_guardEndStamp;

    public static bool IsJoinCorps()
    {
        return m_corpsData != null && m_corpsData.corps_id != 0;
    }

    public static bool IsLeader()
    {
        return IsJoinCorps() && m_corpsData.leader_id == PlayerSystem.roleId;
    }

    public static int GetFightting()
    {
        return IsJoinCorps() ? m_corpsData.fighting : 0;
    }

    /// <summary>Seconds left of the guard instance, never below 0.</summary>
    public static int GedtGuardCD()
    {
        if (m_guardEndStamp <= 0)
        {
            return 0;
        }
        return Math.Max(0, m_guardEndStamp - TimeUtil.GetNowTimeStamp());
    }

    /// <summary>
    /// The match's windows for today from the corps match line of ConfigEventList: TimeLimit is
    /// "start#end" pairs split by ';', each time as HHMM.
    /// </summary>
    public static List<TimeData> corpsMatchTimeList
    {
        get
        {
            List<TimeData> list = new List<TimeData>();
            ConfigEventListLine line = ConfigManager.GetConfig<ConfigEventList>().GetLine((int)EventTypeEnum.CorpsMatch);
            if (line == null || string.IsNullOrEmpty(line.TimeLimit))
            {
                return list;
            }
            string[] windows = line.TimeLimit.Split(';');
            for (int i = 0; i < windows.Length; i++)
            {
                string[] pair = windows[i].Split('#');
                int start, end;
                if (pair.Length < 2 || !int.TryParse(pair[0], out start) || !int.TryParse(pair[1], out end))
                {
                    continue;
                }
                list.Add(new TimeData
                {
                    startTime = TimeUtil.GetTodayTime(start / 100, start % 100, 0),
                    endTime = TimeUtil.GetTodayTime(end / 100, end % 100, 0),
                });
            }
            return list;
        }
    }

    /// <summary>The window that is open now, else the next one today, else the first (or an empty one when none is set).</summary>
    public static TimeData GetCorpsMatchTime()
    {
        List<TimeData> list = corpsMatchTimeList;
        if (list.Count == 0)
        {
            return new TimeData();
        }
        DateTime now = TimeUtil.GetNowTime();
        for (int i = 0; i < list.Count; i++)
        {
            if (now <= list[i].endTime)
            {
                return list[i];
            }
        }
        return list[0];
    }

    static void Toc_corps_data(toc_corps_data proto)
    {
        m_corpsData = proto.data ?? new p_corps_data_toc();
    }

    static void Toc_corps_create_corps(toc_corps_create_corps proto)
    {
        if (proto.data != null)
        {
            m_corpsData = proto.data;
        }
    }

    static void Toc_corps_quit(toc_corps_quit proto)
    {
        m_corpsData = new p_corps_data_toc();
    }

    static void Toc_corps_dismiss(toc_corps_dismiss proto)
    {
        m_corpsData = new p_corps_data_toc();
    }

    /// <summary>Changed fields of the corps record, by field name.</summary>
    static void Toc_corps_notify_infos(toc_corps_notify_infos proto)
    {
        if (proto.list == null || !IsJoinCorps())
        {
            return;
        }
        for (int i = 0; i < proto.list.Length; i++)
        {
            toc_corps_notify_infos.notify_info info = proto.list[i];
            switch (info.key)
            {
                case "level": m_corpsData.level = info.int_val; break;
                case "tribute": m_corpsData.tribute = info.int_val; break;
                case "fighting": m_corpsData.fighting = info.int_val; break;
                case "max_member": m_corpsData.max_member = info.int_val; break;
                case "enter_level": m_corpsData.enter_level = info.int_val; break;
                case "logo_pannel": m_corpsData.logo_pannel = info.int_val; break;
                case "logo_icon": m_corpsData.logo_icon = info.int_val; break;
                case "logo_color": m_corpsData.logo_color = info.int_val; break;
                case "name": m_corpsData.name = info.str_val; break;
                case "notice": m_corpsData.notice = info.str_val; break;
                case "leader_name": m_corpsData.leader_name = info.str_val; break;
            }
        }
    }

    static void Toc_corpsmatch_stage(toc_corpsmatch_stage proto)
    {
        m_matchStage = (ToS_CorpsMatchState)proto.stage;
        m_matchWeek = proto.week;
    }

    static void Toc_corpsmatch_top16(toc_corpsmatch_top16 proto)
    {
        m_Top16NameList16 = proto.members;
    }
}
