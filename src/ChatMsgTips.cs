/// <summary>What a chat notice or a chat window opened on a player needs: the channel, the sender and the text.</summary>
public class ChatMsgTips
{
    public CHAT_CHANNEL m_eChannel;
    public string m_strName = "";
    public string m_strChatMsg = "";
    public string m_area = "";
    public PlayerRecord m_rcd;
    public bool m_is_audio;
    public int m_heroType;
}
