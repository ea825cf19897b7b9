/// <summary>One chat message as the chat views show it, built from toc_player_chat_msg or an offline message.</summary>
public class ChatRecord
{
    public CHAT_CHANNEL m_eChannel;
    public long m_iPlayerId;
    public string m_strName = "";
    public int m_iHead;
    public int m_iSex;
    public string m_area = "";
    public string m_strChatInfo = "";
    public p_audio_chat m_audio;
    public MemberManager.MEMBER_TYPE m_eMrbType;
    public int m_heroType;
    public int vip_level;
    public bool m_isMyself;
    public PlayerRecord m_playerRcd;
}

/// <summary>A room chat line shown as a bubble over the sender in the room panel (toc_room_chat_msg).
/// Kept in this file: a file chatRecord.cs would clash with ChatRecord.cs on case-insensitive file systems and in MSBuild.</summary>
public class chatRecord
{
    public long id;
    public string msg;
    public float startTime;
}
