/*
 * Keeps the player's membership records from the server and answers whether a normal or high
 * membership is active and how long it has left. The handler replaces the whole static list with
 * the records of a toc_player_recharge_associator_info message, then dispatches "ui_member_change"
 * so listeners can refresh. Each query scans the list for the first record of the asked type whose
 * associator_guarantee timestamp is still later than now.
 */
using UnityEngine;
using System;

using System.Collections.Generic;

public class MemberManager
{
    /// <summary>
    /// Shared by all queries and empty until the first message arrives, so until then every query
    /// reports no membership and zero time.
    /// </summary>
    private static List<p_recharge_associator_info> m_lstData = new List<p_recharge_associator_info>();

    private static void Toc_player_recharge_associator_info(toc_player_recharge_associator_info proto)
    {
        // Clearing before AddRange makes each message a full snapshot rather than a merge with
        // earlier records.
        m_lstData.Clear();
        m_lstData.AddRange(proto.recharge_associator_info);

        GameDispatcher.Dispatch("ui_member_change");
    }

    public static bool IsMember()
    {
        for (int i = 0; i < m_lstData.Count; i++)
        {
            if (m_lstData[i].associator_type == (int)MEMBER_TYPE.MEMBER_NORMAL && TimeUtil.GetNowTimeStamp() < m_lstData[i].associator_guarantee)
            {
                return true;
            }
        }
        return false;
    }

    public static TimeSpan GetMemberRemainTime()
    {
        for (int i = 0; i < m_lstData.Count; i++)
        {
            if (m_lstData[i].associator_type == (int)MEMBER_TYPE.MEMBER_NORMAL && TimeUtil.GetNowTimeStamp() < m_lstData[i].associator_guarantee)
            {
                return TimeUtil.GetRemainTime((uint)m_lstData[i].associator_guarantee);
            }
        }
        return TimeSpan.Zero;
    }

    public static bool IsHighMember()
    {
        for (int i = 0; i < m_lstData.Count; i++)
        {
            if (m_lstData[i].associator_type == (int)MEMBER_TYPE.MEMBER_HIGH && TimeUtil.GetNowTimeStamp() < m_lstData[i].associator_guarantee)
            {
                return true;
            }
        }
        return false;
    }

    public static TimeSpan GetHighMemberRemainTime()
    {
        for (int i = 0; i < m_lstData.Count; i++)
        {
            if (m_lstData[i].associator_type == (int)MEMBER_TYPE.MEMBER_HIGH && TimeUtil.GetNowTimeStamp() < m_lstData[i].associator_guarantee)
            {
                return TimeUtil.GetRemainTime((uint)m_lstData[i].associator_guarantee);
            }
        }
        return TimeSpan.Zero;
    }

    public enum MEMBER_TYPE
    {
        MEMBER_NONE = 0,
        /// <summary>
        /// Same value as MEMBER_NONE, so a zero type matches either name.
        /// </summary>
        MEMBER_NULL = 0,

        MEMBER_NORMAL = 1,

        MEMBER_HIGH = 2
    }
}
