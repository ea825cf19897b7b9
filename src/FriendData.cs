/// <summary>A friend as the friend and chat lists show him, taken from p_friend_data.</summary>
public class FriendData
{
    public long m_id;
    public string m_name;
    public int m_sex;
    public int m_icon;
    public int m_level;
    public int m_vip_level;
    public int m_mvp;
    public int m_goldace;
    public int m_sliverace;
    public int logouttime;
    public FRIEND_STATE m_state;
    public p_hero_card_info[] hero_cards;
    public p_title_info[] set_titles;

    public FriendData(p_friend_data data)
    {
        m_id = data.id;
        m_name = data.name;
        m_sex = data.sex;
        m_icon = data.icon;
        m_level = data.level;
        m_vip_level = data.vip_level;
        m_mvp = data.mvp;
        m_goldace = data.gold_ace;
        m_sliverace = data.silver_ace;
        logouttime = data.logout_time;
        hero_cards = data.hero_cards;
        set_titles = data.set_titles;
        m_state = StateOf(data);
    }

    /// <summary>Offline without a connection handle; otherwise in a fight, in a room, in a ranked team, or just online.</summary>
    public static FRIEND_STATE StateOf(p_friend_data data)
    {
        if (data.handle == 0)
        {
            return FRIEND_STATE.OFFLINE;
        }
        if (data.fight)
        {
            return FRIEND_STATE.INFIGHT;
        }
        if (data.room > 0)
        {
            return FRIEND_STATE.INROOM;
        }
        if (data.team > 0)
        {
            return FRIEND_STATE.INRANK;
        }
        return FRIEND_STATE.ONLINE;
    }
}
