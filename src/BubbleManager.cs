using System.Collections.Generic;

/// <summary>
/// Red-dot counts by key. A change is announced with "ui_bubble_change" unless the caller batches
/// changes and asks for the announcement only on the last one.
/// </summary>
public static class BubbleManager
{
    private static readonly Dictionary<string, int> m_bubbles = new Dictionary<string, int>();

    public static int GetBubble(string key)
    {
        int num;
        return key != null && m_bubbles.TryGetValue(key, out num) ? num : 0;
    }

    public static bool HasBubble(string key)
    {
        return GetBubble(key) > 0;
    }

    public static void SetBubble(string key, int num, bool dispatch = true)
    {
        if (key == null)
        {
            return;
        }
        if (num > 0)
        {
            m_bubbles[key] = num;
        }
        else
        {
            m_bubbles.Remove(key);
        }
        if (dispatch)
        {
            GameDispatcher.Dispatch("ui_bubble_change");
        }
    }

    public static void SetBubble(string key, bool has, bool dispatch = true)
    {
        SetBubble(key, has ? 1 : 0, dispatch);
    }

    /// <summary>
    /// Activity events with ids 10000 to 19999 are for new players, 8000 to 9999 for returning
    /// players; the rest are ordinary activities.
    /// </summary>
    public static bool isNewerActivityFrameHasBubble()
    {
        return AnyEventBubble(1);
    }

    public static bool isOldActivityFrameHasBubble()
    {
        return AnyEventBubble(2);
    }

    public static bool isActivityFrameHasBubble()
    {
        return AnyEventBubble(0);
    }

    private static int EventGroup(int id)
    {
        if (id / 10000 == 1)
        {
            return 1;
        }
        return id > 7999 && id < 10000 ? 2 : 0;
    }

    private static bool AnyEventBubble(int group)
    {
        foreach (int id in ActivityFrameDataManager.m_EventDic.Keys)
        {
            if (EventGroup(id) == group && HasBubble(id.ToString()))
            {
                return true;
            }
        }
        return false;
    }
}
