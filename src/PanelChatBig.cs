using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// The full chat screen; a chat line's "private" option turns it to a private chat with the
/// sender while it is open.
/// </summary>
public class PanelChatBig : BasePanel
{
    ChatView m_chatView;
    Text m_txtTitle;

    public PanelChatBig()
    {
        SetPanelPrefabPath("UI/Chat/PanelChatBig");
        AddPreLoadRes("UI/Chat/PanelChatBig", EResType.UI);
        AddPreLoadRes("UI/Chat/ItemChat", EResType.UI);
        AddPreLoadRes("Atlas/Chat", EResType.Atlas);
    }

    public override void Init()
    {
        m_chatView = m_tran.Find("list/content").gameObject.AddMissingComponent<ChatView>();
        m_txtTitle = m_tran.Find("title").GetComponent<Text>();
    }

    public void SwitchPersonChat(PlayerRecord rcd)
    {
        if (rcd == null || m_chatView == null)
            return;
        NetChatData.AddGuest(rcd);
        m_txtTitle.text = rcd.m_strName;
        List<ChatRecord> records = NetChatData.GetPersonChatRcds(rcd.m_iPlayerId);
        m_chatView.ReShowAllItems(records.ToArray());
    }
}
