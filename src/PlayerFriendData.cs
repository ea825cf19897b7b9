/*
 * Keeps the local player's friend, fan and black lists, plus the ids of masters and apprentices,
 * all rebuilt from server messages; the constructor registers the instance with NetLayer to
 * receive them. A full data message replaces all three lists. A change message adds or removes one
 * entry and keeps the lists consistent, for example by dropping a newly blocked player from
 * friends. Each change raises an event through GameDispatcher so that views can refresh. The
 * static request methods only send messages, and the lists change only when the server answers.
 */
using System.Collections.Generic;

/// <summary>
/// The player's friends, fans and blacklist, and his master and apprentices, as the server sends
/// them; the requests to view, befriend or block another player.
/// </summary>
public class PlayerFriendData
{
    /// <summary>
    /// Set by the constructor, so it always refers to the instance created last; the static
    /// AddFriend checks for duplicates through it.
    /// </summary>
    public static PlayerFriendData singleton;

    public List<FriendData> friendList = new List<FriendData>();
    public List<FriendData> fansList = new List<FriendData>();
    public List<FriendData> blackList = new List<FriendData>();

    private List<long> m_masterIds = new List<long>();
    private List<long> m_apprenticeIds = new List<long>();

    public PlayerFriendData()
    {
        singleton = this;
        NetLayer.AddHandler(this);
    }

    public static void ViewPlayer(long id)
    {
        PlayerSystem.SendMsg("view_player", id);
    }

    public static void AddFriend(long id)
    {
        // A request to befriend oneself is never sent.
        if (id == PlayerSystem.roleId)
        {
            return;
        }
        // With no instance the duplicate check is skipped and the request is sent anyway.
        if (singleton != null && singleton.isFriend(id))
        {
            TipsManager.Instance.showTips("Игрок уже есть в вашем списке друзей!");
            return;
        }
        PlayerSystem.SendMsg("add_friend", id);
    }

    public static void AddBlack(long id)
    {
        PlayerSystem.SendMsg("add_black", id);
    }

    public bool isFriend(long id)
    {
        return GetFriend(id) != null;
    }

    public FriendData GetFriend(long id)
    {
        for (int i = 0; i < friendList.Count; i++)
        {
            if (friendList[i].m_id == id)
            {
                return friendList[i];
            }
        }
        return null;
    }

    /// <summary>1: id is the player's master, 2: his apprentice, 0: neither.</summary>
    public int CheckIsMasterOrStudent(long id)
    {
        // Masters are checked first, so an id found in both lists reports 1.
        if (m_masterIds.Contains(id))
        {
            return 1;
        }
        if (m_apprenticeIds.Contains(id))
        {
            return 2;
        }
        return 0;
    }

    private static List<FriendData> ToList(p_friend_data[] list)
    {
        List<FriendData> result = new List<FriendData>();
        if (list != null)
        {
            for (int i = 0; i < list.Length; i++)
            {
                result.Add(new FriendData(list[i]));
            }
        }
        return result;
    }

    private static void Remove(List<FriendData> list, long id)
    {
        // Removes every entry with the id, so duplicates go as well.
        list.RemoveAll(f => f.m_id == id);
    }

    private static void Put(List<FriendData> list, FriendData data)
    {
        // Removing first keeps one entry per id and replaces stale data; the entry always ends up
        // last in the list.
        Remove(list, data.m_id);
        list.Add(data);
    }

    void Toc_player_friend_data(toc_player_friend_data proto)
    {
        friendList = ToList(proto.friend_list);
        fansList = ToList(proto.fans_list);
        blackList = ToList(proto.black_list);
        GameDispatcher.Dispatch("friend_data_update");
    }

    /// <summary>One change: type names the list ("friend", "fan", "black") and whether it was added or removed ("del").</summary>
    void Toc_player_friend_msg(toc_player_friend_msg proto)
    {
        if (proto.friend_data == null)
        {
            return;
        }
        FriendData data = new FriendData(proto.friend_data);
        string type = proto.type ?? "";
        // The type is matched by substring, with black tested before fan, so "del_black" selects
        // the black list and a plain "del" the friend list.
        List<FriendData> list = type.Contains("black") ? blackList : type.Contains("fan") ? fansList : friendList;
        if (type.Contains("del"))
        {
            Remove(list, data.m_id);
            GameDispatcher.Dispatch("friend_data_update");
            return;
        }
        Put(list, data);
        // A newly blocked player leaves the friend list and a new friend leaves the fan list. Only
        // the new-friend case raises add_friend instead of friend_data_update.
        if (list == blackList)
        {
            Remove(friendList, data.m_id);
            GameDispatcher.Dispatch("friend_data_update");
        }
        else if (list == friendList)
        {
            Remove(fansList, data.m_id);
            GameDispatcher.Dispatch("add_friend");
        }
        else
        {
            GameDispatcher.Dispatch("friend_data_update");
        }
    }

    void Toc_master_apprentice_info(toc_master_apprentice_info proto)
    {
        // Clearing first makes each message replace both lists in full, and a null array leaves
        // that role empty.
        m_masterIds.Clear();
        m_apprenticeIds.Clear();
        if (proto.masters != null)
        {
            for (int i = 0; i < proto.masters.Length; i++)
            {
                m_masterIds.Add(proto.masters[i].id);
            }
        }
        if (proto.apprentices != null)
        {
            for (int i = 0; i < proto.apprentices.Length; i++)
            {
                m_apprenticeIds.Add(proto.apprentices[i].id);
            }
        }
    }
}
