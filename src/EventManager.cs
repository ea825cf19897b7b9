/*
 * Caches the player's welfare event states and event item counts in static collections, and a
 * player event list message replaces both wholesale. Lookups by welfare id return S_UN_GET, null
 * or 0 when nothing is cached. Status changes and new lists dispatch "ui_bubble_change" so
 * listeners can refresh their red dots.
 */
using System.Collections.Generic;
using UnityEngine;

public class EventManager
{
    //玩家赠在线领取奖励
    public enum Event_Status
    {
        S_UN_GET = 1,           //未领取
        S_ALLOW_RECEIVE = 2,    //可领取
        S_RECEIVED = 3,         //已领取
    }

    //************************API************************//

    private static Dictionary<int, p_event> m_dicWelfareStatus = new Dictionary<int, p_event>();
    private static List<ItemInfo> m_lstEventItemInfo = new List<ItemInfo>();

    public static bool HasWelfare()
    {
        foreach (KeyValuePair<int, p_event> item in m_dicWelfareStatus)
        {
			// Returns true as soon as any entry is claimable, but ids 23 through 32 inclusive are
			// never counted here.
			if (item.Value.status == (int)Event_Status.S_ALLOW_RECEIVE )
            {

				if(item.Value.id < 23 || item.Value.id > 32)
					return true;//排除翻牌子的按钮红点
            }
        }
        return false;
    }

    public static bool HasWelfare(int welId)
    {
        foreach (KeyValuePair<int, p_event> item in m_dicWelfareStatus)
        {
			// Unlike the parameterless overload, this check excludes no range of ids.
			if (item.Key == welId && item.Value.status == (int)Event_Status.S_ALLOW_RECEIVE)
            {
				return true;
            }
        }
        return false;
    }


    // 获取福利友情的状态
    public static int GetWelfareStatus(int welId)
    {
        foreach (KeyValuePair<int, p_event> item in m_dicWelfareStatus)
        {
            if (item.Key == welId)
            {
                return item.Value.status;
            }
        }

        // An unknown id reads as not completed rather than raising an error.
        return (int)Event_Status.S_UN_GET;
    }


    // 获取福利友情的对象
    public static p_event GetWelfareEvent(int welId)
    {
        foreach (KeyValuePair<int, p_event> item in m_dicWelfareStatus)
        {
            if (item.Key == welId)
            {
                return item.Value;
            }
        }
        return null;
    }

    public static void SetWelfareStatus(int welId, int status)
    {
        // The id must already be cached, because the dictionary indexer throws
        // KeyNotFoundException otherwise. The status is written onto the cached p_event object
        // itself.
        m_dicWelfareStatus[welId].status = status;
        GameDispatcher.Dispatch("ui_bubble_change");
    }

    //获在线得福利活动
    private static void Toc_player_event_list(toc_player_event_list proto)
    {
        // Both caches are cleared before refilling, so ids missing from the new message disappear;
        // if an id repeats, its last event wins.
        m_dicWelfareStatus.Clear();
        m_lstEventItemInfo.Clear();

        for (int i = 0; i < proto.events.Length; i++)
        {
            m_dicWelfareStatus[proto.events[i].id] = proto.events[i];
        }
        m_lstEventItemInfo.AddRange(proto.items);

        GameDispatcher.Dispatch("ui_bubble_change");
    }

    public static ItemInfo GetEventItemInfo(int id)
    {
        for (int i = 0; i < m_lstEventItemInfo.Count; i++)
        {
            if (m_lstEventItemInfo[i].ID == id)
            {
                return m_lstEventItemInfo[i];
            }
        }

        return null;
    }

    public static int GetEventItemNum(int id)
    {
        for (int i = 0; i < m_lstEventItemInfo.Count; i++)
        {
            if (m_lstEventItemInfo[i].ID == id)
            {
                return m_lstEventItemInfo[i].cnt;
            }
        }

        return 0;
    }

    public static void SetEventItemNum(int id, int num)
    {
        for (int i = 0; i < m_lstEventItemInfo.Count; i++)
        {
            // Every entry with a matching ID is updated, and an id that is not cached changes
            // nothing.
            if (m_lstEventItemInfo[i].ID == id)
            {
                m_lstEventItemInfo[i].cnt = num;
            }
        }
    }
}
