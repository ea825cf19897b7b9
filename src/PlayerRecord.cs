/// <summary>A player as the chat lists hold him: a friend, a guest of private chat or a legion member.</summary>
public class PlayerRecord
{
    public long m_iPlayerId;
    public string m_strName = "";
    public int m_iHead;
    public int m_iSex;
    public int m_iLevel;
    public string m_area = "";
    public bool m_bOnline;
    public bool m_isFriend;
    public bool m_bHasMsg;
    public bool m_bHasOfflineMsg;

    public void Clone(PlayerRecord other)
    {
        if (other == null)
        {
            return;
        }
        m_iPlayerId = other.m_iPlayerId;
        m_strName = other.m_strName;
        m_iHead = other.m_iHead;
        m_iSex = other.m_iSex;
        m_iLevel = other.m_iLevel;
        m_area = other.m_area;
        m_bOnline = other.m_bOnline;
        m_isFriend = other.m_isFriend;
        m_bHasMsg = other.m_bHasMsg;
        m_bHasOfflineMsg = other.m_bHasOfflineMsg;
    }
}
