using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The full chat screen that the small chat window opens: the world channel, new lines added as
/// they come; a chat line's "private" option turns it to a private chat with the sender while it
/// is open. Its input sends to the channel on show, as the small window's does.
/// </summary>
public class PanelChatBig : BasePanel
{
    ChatView m_chatView;
    Text m_txtTitle;
    InputField m_input;
    long m_targetId;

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
        m_input = m_tran.Find("input").GetComponent<InputField>();
    }

    public override void InitEvent()
    {
        UGUIClickHandler.Get(m_tran.Find("send")).onPointerClick += OnClickSend;
        UGUIClickHandler.Get(m_tran.Find("close")).onPointerClick += (target, data) => HidePanel();
        AddEventListener<ChatRecord>("ui_new_chat_msg", OnNewChatMsg);
    }

    public override void OnShow()
    {
        m_targetId = 0;
        m_txtTitle.text = "";
        m_chatView.ReShowAllItems(NetChatData.m_lstLocalServerChatRcds.ToArray());
    }

    void OnNewChatMsg(ChatRecord record)
    {
        bool shown = m_targetId == 0 ? record.m_eChannel == CHAT_CHANNEL.CC_LOCALSERVER
            : record.m_eChannel == CHAT_CHANNEL.CC_PRIVATE && (record.m_iPlayerId == m_targetId || record.m_isMyself);
        if (shown)
            m_chatView.AddItem(record);
    }

    void Toc_player_view_player(toc_player_view_player data)
    {
        if (IsOpen() && !UIManager.IsOpen<PanelMainPlayerInfo>())
            UIManager.PopPanel<PanelMainPlayerInfo>(new object[] { data, UIManager.CurContentPanel }, true, this, LayerType.Chat, 0.75f);
    }

    public void SwitchPersonChat(PlayerRecord rcd)
    {
        if (rcd == null || m_chatView == null)
            return;
        NetChatData.AddGuest(rcd);
        m_targetId = rcd.m_iPlayerId;
        m_txtTitle.text = rcd.m_strName;
        List<ChatRecord> records = NetChatData.GetPersonChatRcds(rcd.m_iPlayerId);
        m_chatView.ReShowAllItems(records.ToArray());
    }

    void OnClickSend(GameObject target, PointerEventData eventData)
    {
        CHAT_CHANNEL channel = m_targetId == 0 ? CHAT_CHANNEL.CC_LOCALSERVER : CHAT_CHANNEL.CC_PRIVATE;
        if (NetChatData.SndChatInfo((int)channel, m_targetId, m_input.text))
            m_input.text = "";
    }
}
