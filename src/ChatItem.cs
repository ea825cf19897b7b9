/*
 * Builds one chat-list row from a ChatRecord and handles clicks on it. CreateView must run first:
 * it stores the record and fills the prefab's named children. It picks the bubble and head-frame
 * sprites from the higher of the record's hero card type and a VIP-level value, computes
 * m_itemHeight, and flips elements to the right for the player's own messages. Clicking the head
 * opens a drop-down menu whose choice is routed to a player action. The audio button starts or
 * stops voice playback, and Update animates the speaker icon while m_playTime is set.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

internal class ChatItem : MonoBehaviour
{
    //预制体RectTransform
    public RectTransform m_rect;
    //item高度
    public float m_itemHeight;
    //聊天记录
    private ChatRecord m_chatRecord;
    /// <summary>
    /// Kept only when the record has audio, so Update and OnResetItem must tolerate it being null.
    /// </summary>
    private Image m_imgAudioIcon;

    //弹出菜单选项-世界
    private readonly ItemDropInfo[] m_popMenuWorld = new ItemDropInfo[]
    {
        new ItemDropInfo
    {
        // Same entries as m_popMenuOther plus the PRIVATE entry; OnClickOperation shows this list
        // only for the local-server and LABA channels.
        type = "CHAT",
            subtype = "ADDFRIEND",
            label = "Добавить"
    },

        new ItemDropInfo
    {
        type = "CHAT",
            subtype = "LOOKUP",
            label = "Проверить"
    },

        new ItemDropInfo
    {
        type = "CHAT",
            subtype = "FOLLOW",
            label = "Следовать"
    },

        new ItemDropInfo
    {
        type = "CHAT",
            subtype = "PRIVATE",
            label = "Личн. чат"
    },

        new ItemDropInfo
    {
        type = "CHAT",
            subtype = "BLACK",
            label = "Заблокировать"
    }
    };

    //弹出菜单选项-好友，队伍，个人
    private readonly ItemDropInfo[] m_popMenuOther = new ItemDropInfo[]
    {
        new ItemDropInfo
    {
        // Has no PRIVATE entry, so friend, corps, private and other channels cannot open a private
        // chat from the menu.
        type = "CHAT",
            subtype = "ADDFRIEND",
            label = "Добавить"
    },

        new ItemDropInfo
    {
        type = "CHAT",
            subtype = "LOOKUP",
            label = "Проверить"
    },

        new ItemDropInfo
    {
        type = "CHAT",
            subtype = "FOLLOW",
            label = "Следовать"
    },

        new ItemDropInfo
    {
        type = "CHAT",
            subtype = "BLACK",
            label = "Заблокировать"
    }
    };

    //昵称背景
    private float m_nameBgInitWidth;

    /// <summary>
    /// Zero means no playback; otherwise it holds the Time.time at which playback started, and
    /// Update measures the icon animation from it.
    /// </summary>
    private float m_playTime;
    /// <summary>
    /// Last speaker frame shown (0 to 3), kept so Update reloads the sprite only when the frame
    /// changes.
    /// </summary>
    private int m_audioIconIndex;

    //构造，配置item
    public void CreateView(ChatRecord data)
    {
        // Stored before the null check, so a null record leaves the item unconfigured and every
        // later step skipped.
        m_chatRecord = data;

        //没有数据，返回
        if (m_chatRecord == null) return;

        // 老不更新服版本
        m_chatRecord.m_strChatInfo = m_chatRecord.m_strChatInfo.Replace("00EAFF", "503C64");

        // All lookups below use fixed child paths inside the prefab, so renaming a child breaks
        // this method.
        RectTransform chatFrame = GetComponent<RectTransform>();

        Image headImg = chatFrame.Find("head").GetComponent<Image>();
        Image headBg = chatFrame.Find("headBg").GetComponent<Image>();
        Image headVipBg = chatFrame.Find("headVipBg").GetComponent<Image>();
        Text chatText = chatFrame.Find("chat").GetComponent<Text>();
        Image chatBg = chatFrame.Find("chatBg").GetComponent<Image>();

        HorizontalLayoutGroup infoLayout = chatFrame.Find("info").GetComponent<HorizontalLayoutGroup>();
        Text channelLabel = chatFrame.Find("info/channel/Text").GetComponent<Text>();
        Image channelIcon = chatFrame.Find("info/channel").GetComponent<Image>();
        Image sexIcon = chatFrame.Find("info/sex").GetComponent<Image>();
        Image titleIcon = chatFrame.Find("info/title").GetComponent<Image>();
        Text nameText = chatFrame.Find("info/name").GetComponent<Text>();
        LayoutElement nameBgLayout = chatFrame.Find("info/channel").GetComponent<LayoutElement>();
        // Captured before SetChannelIcon runs, because the friend channel scales the name
        // background from this initial width.
        m_nameBgInitWidth = nameBgLayout.preferredWidth;

        // Minimum bubble width passed to the clamp below: 0 for text, 105 for audio so the button
        // fits.
        int contentAndWidth = 0;
        if (HasAudio())
        {
            var btnAudio = chatFrame.Find("btnAudio").GetComponent<RectTransform>();
            var btnAudioText = chatFrame.Find("btnAudio/Text").GetComponent<Text>();
            m_imgAudioIcon = chatFrame.Find("imgAudioIcon").GetComponent<Image>();
            // For the player's own messages, the audio button is moved to the right and the icon
            // is mirrored, matching the other elements flipped at the end.
            if (m_chatRecord.m_isMyself)
            {
                SetToRight(btnAudio);
                MirrirToRight(m_imgAudioIcon.rectTransform);
            }
            btnAudio.gameObject.TrySetActive(true);
            m_imgAudioIcon.gameObject.TrySetActive(true);
            // Shows the duration followed by a double-quote mark, e.g. a duration of 7 reads 7".
            btnAudioText.text = m_chatRecord.m_audio.duration + "\"";
            contentAndWidth = 105;

            UGUIClickHandler.Get(btnAudio.transform).onPointerClick += OnAudioBtnClick;
        }

        //预制体赋值
        m_rect = chatFrame;

        //头像赋值
        headImg.SetSprite(ResourceManager.LoadRoleIcon(m_chatRecord.m_iHead, 0));

        //玩家名赋值
        string areaStr = (m_chatRecord.m_area == null || m_chatRecord.m_area == "") ? "" : "(" + m_chatRecord.m_area + ")";
        nameText.text = string.Format("<color='#898989'>{0}</color>", m_chatRecord.m_strName + areaStr);

        //世界/队伍/好友信息赋值
        SetChannelIcon(channelLabel, channelIcon, nameBgLayout);

        //性别图片赋值
        sexIcon.SetSprite(ResourceManager.LoadSprite("Friend", m_chatRecord.m_iSex == 0 ? "man" : "woman"));

        // Messages on the LABA channel get a tinted bubble; a hero-card bubble sprite set later is
        // drawn with this tint too.
        if (m_chatRecord.m_eChannel == CHAT_CHANNEL.CC_LABA)
        {
            chatBg.color = new Color32(255, 160, 0, 255);
        }

        titleIcon.enabled = false;

        string bubble = null;

        // The hero type is worked out three times from the record, each time taking the larger of
        // the record's value and a separate VIP lookup: once for the text effect, once for the
        // bubble and once for the head frame. For example, a record type 1 with a VIP value of 2
        // gives 2.
        EnumHeroCardType heroType = (EnumHeroCardType)data.m_heroType;

        int faceHeroCard = VipDataManager.Instance.GetFaceHeroCard(data.vip_level);
        heroType = faceHeroCard > (int)heroType ? (EnumHeroCardType)faceHeroCard : heroType;

        // 稀有气泡框
        if (heroType == EnumHeroCardType.super)
        {
            // Only super and legend produce a bubble name for MotionText; normal and 0 leave it
            // null.
            bubble = "user_hero_card_super";
        }
        else if (heroType == EnumHeroCardType.legend)
        {
            bubble = "user_hero_card_legend";
        }

        // Reset to the record's own type so the chat-background lookup does not inherit the
        // face-card result.
        heroType = (EnumHeroCardType)data.m_heroType;

        int chatBgHeroCard = VipDataManager.Instance.GetChatBgHeroCard(data.vip_level);
        heroType = chatBgHeroCard > (int)heroType ? (EnumHeroCardType)chatBgHeroCard : heroType;

        string chatText_ = string.Empty;

        // Only messages with no hero card are wrapped in the grey color tag; card holders keep
        // their own markup.
        if (heroType == 0)
        {
            chatText_ = string.Format("<color='#BFB9B2'>{0}</color>", m_chatRecord.m_strChatInfo);
        }
        else
        {
            chatText_ = m_chatRecord.m_strChatInfo;
        }

        // With audio, the text starts with a newline so its first line sits beside the audio
        // button. Overseas builds show only that newline and drop the message text.
        if (SdkManager.IsOverSea)
        {
            chatText.text = HasAudio() ? "\n" : chatText_;
        }
        else
        {
            chatText.text = HasAudio() ? "\n" + chatText_ : chatText_;
        }
        chatText.gameObject.AddComponent<MotionText>().Create(NetChatData.HandleLinkAction, bubble);

        //聊天背景图片大小
        chatBg.rectTransform.sizeDelta = new Vector2(Mathf.Clamp(chatText.preferredWidth, contentAndWidth, chatText.rectTransform.sizeDelta.x) + 18f, chatText.preferredHeight + 7f);

        // 设置稀有聊天气泡&头像框
        if (heroType != 0)
        {
            if (heroType == EnumHeroCardType.normal)
            {
                SetChatBgHeroCard(chatBg, "bubble_purple");
            }
            else if (heroType == EnumHeroCardType.super)
            {
                SetChatBgHeroCard(chatBg, "bubble_yellow");
            }
            else if (heroType == EnumHeroCardType.legend)
            {
                SetChatBgHeroCard(chatBg, "bubble_red");
            }
        }

        // 设置稀有头像框
        heroType = (EnumHeroCardType)data.m_heroType;

        int headBgHeroCard = VipDataManager.Instance.GetHeadBgHeroCard(data.vip_level);
        heroType = headBgHeroCard > (int)heroType ? (EnumHeroCardType)headBgHeroCard : heroType;
        // Hidden first so only rows with a hero type above 0 show the VIP frame.
        headVipBg.transform.gameObject.TrySetActive(false);

        if (heroType != 0)
        {
            headVipBg.transform.gameObject.TrySetActive(true);

            if (heroType == EnumHeroCardType.normal)
            {
                SetHeadHeroCard(headVipBg, "head_normal");
            }
            else if (heroType == EnumHeroCardType.super)
            {
                SetHeadHeroCard(headVipBg, "head_super");
            }
            else if (heroType == EnumHeroCardType.legend)
            {
                SetHeadHeroCard(headVipBg, "head_legend");
            }
        }

        // The click goes to whichever image is on top: the plain head, or the VIP frame when it is
        // shown.
        if (heroType == 0)
        {
            UGUIClickHandler.Get(headImg.gameObject).onPointerClick += OnClickOperation;
        }
        else
        {
            UGUIClickHandler.Get(headVipBg.gameObject).onPointerClick += OnClickOperation;
        }

        //item高度
        m_itemHeight = 37 + chatText.preferredHeight + 7f;
        // The frame is resized to the computed height so later rows placed at the summed heights
        // do not overlap.
        chatFrame.sizeDelta = new Vector2(chatFrame.sizeDelta.x, m_itemHeight);

        //自己发的消息，相应元件，做响应偏移
        if (m_chatRecord.m_isMyself)
        {
            SetToRight(headImg.rectTransform);
            SetToRight(headBg.rectTransform);
            SetToRight(headVipBg.rectTransform);
            MirrirToRight(chatBg.rectTransform);
            SetToRight(infoLayout.GetComponent<RectTransform>());
            infoLayout.childAlignment = TextAnchor.MiddleRight;
            SetToRight(chatText.rectTransform);
            Vector2 chatTextPos = chatText.rectTransform.anchoredPosition;
            float max = chatText.rectTransform.sizeDelta.x;
            // Shifts the text by its unused width (box width minus preferred width, never negative
            // because of Min). A box of 300 with 120 of text moves it by 180.
            chatTextPos.x += (max - Mathf.Min(chatText.preferredWidth, max));
            chatText.rectTransform.anchoredPosition = chatTextPos;
        }
    }

    /// <summary> 设置聊天气泡框 </summary>
    private void SetChatBgHeroCard(Image charBg, string bubble)
    {
        charBg.SetSprite(ResourceManager.LoadSprite("HeroCard", bubble));
    }

    /// <summary> 设置头像框 </summary>
    private void SetHeadHeroCard(Image headBg, string head)
    {
        headBg.SetSprite(ResourceManager.LoadSprite("HeroCard", head));
    }

    /// <summary>
    /// Re-anchors the rect to its top-right corner and negates x, so an offset of 20 from the left
    /// becomes -20 from the right. It relies on the rect having been anchored on the left before.
    /// </summary>
    private void SetToRight(RectTransform rect)
    {
        var tempPos = rect.anchoredPosition;
        rect.pivot = Vector2.one;
        rect.anchorMin = Vector2.one;
        rect.anchorMax = Vector2.one;
        rect.anchoredPosition = new Vector2(-tempPos.x, tempPos.y);
    }

    private void MirrirToRight(RectTransform rect)
    {
        SetToRight(rect);
        // Scale -1 on x flips the graphic, which then extends to the right of the right-edge
        // pivot. Moving it left by its width brings it back inside, so x -20 with width 100
        // becomes -120.
        rect.localScale = new Vector3(-1f, 1f, 1f);
        var pos = rect.anchoredPosition;
        pos.x -= rect.rect.width;
        rect.anchoredPosition = pos;
    }

    //设置频道，世界/好友/队伍
    private void SetChannelIcon(Text label, Image img, LayoutElement nameBgLayout)
    {
        //世界频道<----->跨服频道
        if (m_chatRecord.m_eChannel == CHAT_CHANNEL.CC_LOCALSERVER)
        {
            // The local-server and cross-server labels swap when the cross-server world channel is
            // open. These two checks sit outside the else-if chain below.
            label.text = NetChatData.WorldChannelCrsSerOpen ? "Сервер" : "Мир";
            img.SetSprite(ResourceManager.LoadSprite("Chat", "world_channel"));
        }

        if (m_chatRecord.m_eChannel == CHAT_CHANNEL.CC_CRSSERVER)
        {
            label.text = NetChatData.WorldChannelCrsSerOpen ? "Мир" : "Межсерверный";
            img.SetSprite(ResourceManager.LoadSprite("Chat", "world_channel"));
        }

        if (m_chatRecord.m_eChannel == CHAT_CHANNEL.CC_LABA)
        {
            label.text = "Рупор";
            img.SetSprite(ResourceManager.LoadSprite("Chat", "world_channel"));
        }
        //好友频道
        else if (m_chatRecord.m_eChannel == CHAT_CHANNEL.CC_FRIEND)
        {
            if (!m_chatRecord.m_isMyself && FamilyDataManager.Instance.IsFamilyMember(m_chatRecord.m_iPlayerId))
            {
                string familiarityStr = FamilyDataManager.Instance.GetRelativeName(m_chatRecord.m_iPlayerId);
                // Scales the background by half the relation name's length: an initial width of 60
                // with a 3-character name gives 60 * 3 / 2 = 90. The else branch restores the
                // initial width.
                nameBgLayout.preferredWidth = m_nameBgInitWidth * familiarityStr.Length / 2;
                label.text = familiarityStr;
            }
            else
            {
                nameBgLayout.preferredWidth = m_nameBgInitWidth;
                label.text = "Друзья";
            }
            img.SetSprite(ResourceManager.LoadSprite("Chat", "friend_channel"));
        }
        //队伍频道
        else if (m_chatRecord.m_eChannel == CHAT_CHANNEL.CC_CORPS)
        {
            label.text = "Отряда";
            img.SetSprite(ResourceManager.LoadSprite("Chat", "team_channel"));
        }
        else if (m_chatRecord.m_eChannel == CHAT_CHANNEL.CC_PRIVATE)
        {
            label.text = "Личн. чат";
            img.SetSprite(ResourceManager.LoadSprite("Chat", "friend_channel"));
        }
        else if (m_chatRecord.m_eChannel == CHAT_CHANNEL.CC_LEGION)
        {
            label.text = "Корпус";
            img.SetSprite(ResourceManager.LoadSprite("Chat", "legion_channel"));
        }
    }

    private void Update()
    {
        // Animates only while playback is running and an audio icon exists.
        if (m_playTime <= 0 || m_imgAudioIcon == null)
        {
            return;
        }
        // Cycles frames 1, 2, 3 every third of a second. After 0.5 s, floor(1.5) = 1, and 1 % 3 +
        // 1 = 2, giving voice_2.
        int idx = (int)Mathf.Floor((Time.time - m_playTime) * 3);
        idx = idx % 3 + 1;
        if (idx != m_audioIconIndex)
        {
            m_audioIconIndex = idx;
            m_imgAudioIcon.SetSprite(ResourceManager.LoadSprite("Common", "voice_" + m_audioIconIndex));
        }
    }

    private void OnClickOperation(GameObject target, PointerEventData eventData)
    {
        // No menu for the player's own messages.
        if (m_chatRecord.m_isMyself) return;

        ItemDropInfo[] menu = m_popMenuOther;
        if (m_chatRecord.m_eChannel == CHAT_CHANNEL.CC_LOCALSERVER || m_chatRecord.m_eChannel == CHAT_CHANNEL.CC_LABA)
        {
            menu = m_popMenuWorld;
        }
        // The menu is placed in the item's great-grandparent, and the head's position is converted
        // into that space so the list opens level with the clicked row.
        RectTransform parent = m_rect.parent.parent.parent as RectTransform;
        var scrollPos = parent.InverseTransformPoint(target.GetComponent<RectTransform>().position);
        UIManager.ShowDropList(menu, OnOpListItemSelected, parent, parent, new Vector2(325, scrollPos.y - 92), UIManager.Direction.Down, 145, 39, UIManager.DropListPattern.Ex);
    }

    private void OnOpListItemSelected(ItemDropInfo data)
    {
        // Refreshes the friend flag on the player record from the friend list before any action
        // reads it.
        if (PlayerFriendData.singleton.isFriend(m_chatRecord.m_playerRcd.m_iPlayerId))
        {
            m_chatRecord.m_playerRcd.m_isFriend = true;
        }
        else
        {
            m_chatRecord.m_playerRcd.m_isFriend = false;
        }
        if (data.subtype == "ADDFRIEND")
        {
            PlayerFriendData.AddFriend(m_chatRecord.m_iPlayerId);
        }
        else if (data.subtype == "FOLLOW")
        {
            RoomModel.FollowFriend(m_chatRecord.m_iPlayerId);
        }
        else if (data.subtype == "BLACK")
        {
            NetChatData.AddBlack(m_chatRecord.m_iPlayerId);
        }

        else if (data.subtype == "LOOKUP")
        {
            PlayerFriendData.ViewPlayer(m_chatRecord.m_iPlayerId);
        }
        else if (data.subtype == "PRIVATE")
        {
            // Private chat switches the small chat panel if it is open, otherwise the big one; if
            // neither is open, nothing happens.
            PanelChatSmall panelChatSmall = UIManager.GetPanel<PanelChatSmall>();
            if (panelChatSmall != null && panelChatSmall.IsOpen())
            {
                panelChatSmall.SwitchPersonChat(m_chatRecord.m_playerRcd);
            }
            else
            {
                PanelChatBig panelChatBig = UIManager.GetPanel<PanelChatBig>();
                if (panelChatBig != null && panelChatBig.IsOpen())
                {
                    panelChatBig.SwitchPersonChat(m_chatRecord.m_playerRcd);
                }
            }
        }
    }

    #region 语音播放

    private bool HasAudio()
    {
        // An audio_id of 0 counts as no audio, just like a null audio object.
        return m_chatRecord.m_audio != null && m_chatRecord.m_audio.audio_id != 0;
    }

    private void OnAudioBtnClick(GameObject target, PointerEventData eventData)
    {
        if (!HasAudio())
        {
            return;
        }
        if (!SdkManager.IsSupportFunction("showSpeaker"))
        {
            UIManager.ShowNoThisFunc();
            return;
        }
        // A click starts playback if nothing is playing, and stops and resets it otherwise.
        // OnResetItem is also handed to playSpeech as its callback.
        if (m_playTime <= 0)
        {
            m_playTime = Time.time;
            NetChatData.playSpeech(
                m_chatRecord.m_audio.audio_id,
                OnResetItem,
                m_chatRecord.m_audio.content,
                m_chatRecord.m_audio.duration
            );
        }
        else
        {
            NetChatData.stopSpeech();
            OnResetItem();
        }
    }

    private void OnResetItem()
    {
        // Setting m_playTime to 0 stops the Update animation; resetting the index makes the next
        // playback reload its first frame.
        m_playTime = 0;
        m_audioIconIndex = 0;
        if (m_imgAudioIcon != null)
        {
            m_imgAudioIcon.SetSprite(ResourceManager.LoadSprite("Common", "voice_0"));
            m_imgAudioIcon.SetNativeSize();
        }

    }
    #endregion
}
