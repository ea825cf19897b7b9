using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The small chat window that the hall, room and team screens pop: the world channel, or a private
/// chat with the player the ChatMsgTips param names; "big" turns it into the full chat screen. New
/// messages of the channel on show are added as they come.
/// </summary>
public class PanelChatSmall : BasePanel
{
    CHAT_CHANNEL m_channel = CHAT_CHANNEL.CC_LOCALSERVER;
    PlayerRecord m_target;
    ChatView m_chatView;
    Text m_txtTitle;
    InputField m_input;

    public PanelChatSmall()
    {
        SetPanelPrefabPath("UI/Chat/PanelChatSmall");
        AddPreLoadRes("UI/Chat/PanelChatSmall", EResType.UI);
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
        UGUIClickHandler.Get(m_tran.Find("big")).onPointerClick += OnClickBig;
        AddEventListener<ChatRecord>("ui_new_chat_msg", OnNewChatMsg);
    }

    public override void OnShow()
    {
        ChatMsgTips tips = HasParams() ? m_params[0] as ChatMsgTips : null;
        if (tips != null && tips.m_eChannel == CHAT_CHANNEL.CC_PRIVATE && tips.m_rcd != null)
        {
            SwitchPersonChat(tips.m_rcd);
            return;
        }
        m_channel = CHAT_CHANNEL.CC_LOCALSERVER;
        m_target = null;
        UpdateView();
    }

    /// <summary>
    /// Private chat with the player; he joins the recent contacts.
    /// </summary>
    public void SwitchPersonChat(PlayerRecord rcd)
    {
        if (rcd == null)
            return;
        m_channel = CHAT_CHANNEL.CC_PRIVATE;
        m_target = rcd;
        NetChatData.AddGuest(rcd);
        UpdateView();
    }

    /// <summary>
    /// Shows the channel's messages again (after the friends or contacts changed).
    /// </summary>
    public void UpdateView()
    {
        if (m_chatView == null)
            return;
        List<ChatRecord> records = m_channel == CHAT_CHANNEL.CC_PRIVATE && m_target != null
            ? NetChatData.GetPersonChatRcds(m_target.m_iPlayerId)
            : NetChatData.m_lstLocalServerChatRcds;
        m_txtTitle.text = m_channel == CHAT_CHANNEL.CC_PRIVATE && m_target != null ? m_target.m_strName : "";
        m_chatView.ReShowAllItems(records.ToArray());
    }

    void OnNewChatMsg(ChatRecord record)
    {
        if (record == null || record.m_eChannel != m_channel)
            return;
        if (m_channel == CHAT_CHANNEL.CC_PRIVATE && (m_target == null || (record.m_iPlayerId != m_target.m_iPlayerId && !record.m_isMyself)))
            return;
        m_chatView.AddItem(record);
    }

    void Toc_player_view_player(toc_player_view_player data)
    {
        if (IsOpen() && !UIManager.IsOpen<PanelMainPlayerInfo>())
            UIManager.PopPanel<PanelMainPlayerInfo>(new object[] { data, UIManager.CurContentPanel }, true, this, LayerType.Chat, 0.75f);
    }

    /// <summary>
    /// The full chat screen takes the small window's place.
    /// </summary>
    void OnClickBig(GameObject target, PointerEventData eventData)
    {
        HidePanel();
        UIManager.PopChatPanel<PanelChatBig>(null, true, m_parentPanel);
    }

    void OnClickSend(GameObject target, PointerEventData eventData)
    {
        long to = m_channel == CHAT_CHANNEL.CC_PRIVATE && m_target != null ? m_target.m_iPlayerId : 0;
        if (NetChatData.SndChatInfo((int)m_channel, to, m_input.text))
            m_input.text = "";
    }
}
