/*
 * Renders one battle chat row: channel badge, coloured sender name with message, an audio icon,
 * and row height. Each row is an ItemBattleChatInfo that pairs the server chat proto with the time
 * it was received. OnSetData hides the row for null data or messages more than 30 seconds old,
 * picks the badge by type, and resolves the sender name. It then sets the layout height from how
 * tall the text wants to be.
 */
using UnityEngine;
using UnityEngine.UI;

class ItemBattleChatRender : ItemRender
{
    Text m_txtContent;
    Text m_txtType;
    Image m_imgChannel;
    Image m_audio_img;
    LayoutElement m_layoutElement;
    ItemBattleChatInfo m_data;

    public override void Awake()
    {
        m_txtContent = transform.Find("name").GetComponent<Text>();
        m_txtType    = transform.Find("channel/Text").GetComponent<Text>();
        m_imgChannel = transform.Find("channel").GetComponent<Image>();
        m_audio_img  = transform.Find("audio").GetComponent<Image>();
        m_layoutElement = GetComponent<LayoutElement>();
    }

    protected override void OnSetData(object data)
    {
        m_data = data as ItemBattleChatInfo;
        // Null data hides the row and stops here.
        gameObject.TrySetActive(m_data != null);

        if (m_data == null)
            return;

        // Rows 30 seconds or older are hidden but still filled in below.
        if (UnityEngine.Time.realtimeSinceStartup - m_data.m_startTime >= 30.0f)
        {
            gameObject.TrySetActive(false);
        }

        // A voice message shows the audio icon and moves the text right from 62 to 80 to make room
        // for it.
        if (m_data.m_proto.audio_chat != null && m_data.m_proto.audio_chat.audio_id > 0)
        {
            m_audio_img.gameObject.TrySetActive(true);
            m_txtContent.rectTransform.anchoredPosition= new Vector2(80.0f, 0.0f);
        }
        else
        {
            m_audio_img.gameObject.TrySetActive(false);
            m_txtContent.rectTransform.anchoredPosition = new Vector2(62.0f, 0.0f);
        }

        // Only types 0 to 2 set a badge; any other type keeps the badge text and sprite from the
        // row's previous data.
        if (m_data.m_proto.type == 0)//世界
        {
            m_txtType.text = "Итого";
            m_imgChannel.SetSprite(ResourceManager.LoadSprite("Chat", "world_channel"));
        }
        else if (m_data.m_proto.type == 1)//队伍
        {
            m_txtType.text = "Отряд";
            m_imgChannel.SetSprite(ResourceManager.LoadSprite("Chat", "team_channel"));
        }
        else if (m_data.m_proto.type == 2)//系统
        {
            m_txtType.text = "Наблюдать";
            m_imgChannel.SetSprite(ResourceManager.LoadSprite("Chat", "system_channel"));
        }

        if (m_data.m_proto.type == 2)
        {
            // Type 2 messages use the spectator name; when it is empty, the format leaves out the
            // ": " separator.
            string spectatorName = Singleton<PlayerBattleModel>.Instance.GetSpecatorName(m_data.m_proto.from);
            if (spectatorName == "")
            {
                m_txtContent.text = string.Format("<color='#EAFFFF'>{0}</color>{1}", PlayerSystem.GetRoleNameFull(spectatorName, m_data.m_proto.from), m_data.m_proto.msg);
            }
            else
            {
                m_txtContent.text = string.Format("<color='#EAFFFF'>{0}</color>: {1}", PlayerSystem.GetRoleNameFull(spectatorName, m_data.m_proto.from), m_data.m_proto.msg);
            }
        }
        else
        {
            // Other messages look up the sender by pid; an unknown sender gets an empty name and
            // no separator.
            BasePlayer p = WorldManager.singleton.GetPlayerByPid(m_data.m_proto.from);
            if (p != null)
            {
                m_txtContent.text = string.Format("<color='#EAFFFF'>{0}</color>: {1}", p != null ? p.PlayerName : "", m_data.m_proto.msg);
            }
            else
            {
                m_txtContent.text = string.Format("<color='#EAFFFF'>{0}</color>{1}", p != null ? p.PlayerName : "", m_data.m_proto.msg);
            }
        }
        
        // Text taller than 20 means it wrapped, so the row is given 50 height instead of 25.
        if (m_txtContent.preferredHeight > 20.0f)
        {
            m_layoutElement.preferredHeight = 50.0f;
        }
        else
        {
            m_layoutElement.preferredHeight = 25.0f;
        }
    }

}

class ItemBattleChatInfo
{
    public toc_fight_chat m_proto;
    /// <summary>
    /// Receive time on the realtimeSinceStartup clock, used for the 30-second expiry.
    /// </summary>
    public float m_startTime;
}
