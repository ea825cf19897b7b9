using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Lobby panel for the world boss room. It shows up to five teammates with the leader pinned in the
/// first slot, offers an action menu for each member, and counts down to the end of the current
/// boss window.
/// </summary>
class PanelWorldBoss : PanelRoomBase
{
    /// <summary>
    /// Returns 0 while now lies strictly inside the nearest boss window from GetWorldBossTime, and
    /// 1 otherwise, so a time exactly at begin or end counts as 1. The show time is computed but
    /// not read here.
    /// </summary>
    public static int IsOpenEvent()
    {
        int event_state = 0;
        DateTime now = TimeUtil.GetNowTime();
        DateTime begin;
        DateTime show;
        DateTime end;
        GetWorldBossTime(now, out show, out begin, out end);
        if (now > begin && now < end) event_state = 0;
        else event_state = 1;

        return event_state;
    }
    /// <summary>
    /// Number of teammate slots. Init expects nodes teammate1 through teammate5 under the team
    /// list, and every loop over m_listTeamItem uses this bound.
    /// </summary>
    private const int TEAM_ITEM_SIZE = 5;

    /// <summary>
    /// NORMAL marks an empty slot that shows the invite prompt; HOLD marks a slot bound to a player
    /// by HoldTeamListSlot.
    /// </summary>
    enum ITEM_STATE
    {
        NORMAL,
        HOLD
    }

    /// <summary>
    /// Pairs one slot's scene object with the player shown in it; m_data is null while m_state is
    /// NORMAL.
    /// </summary>
    class ItemData
    {
        public GameObject m_goItem;
        public p_player_info m_data;
        public ITEM_STATE m_state;
    }

  
    private GameObject m_goTeamList;
    private GameObject m_goTeamOperation;
    private ItemData[] m_listTeamItem;
    private GameObject m_goBtnStart;
    private GameObject m_inviteFriend;
    private Image _title_img;
    private Image _title_name_img;
    private Image _title_name_img_en;
    private GameObject _poplist_mask;
    private Text m_costtime;
    private Text m_guesttime;
    private Text m_leftTime;
    /// <summary>
    /// Actions offered to the room leader for another member. The subtype strings are matched in
    /// OnOpListItemSelected, and only this list includes KICK.
    /// </summary>
    private ItemDropInfo[] m_hostOpArr = new ItemDropInfo[]
    {
        new ItemDropInfo() { type = "OPERATION", subtype = "LOOKUP", label = "Проверить"},
        new ItemDropInfo() { type = "OPERATION", subtype = "ADDFRIEND", label = "Добавить"},
        new ItemDropInfo() { type = "OPERATION", subtype = "KICK", label = "Исключить из лобби"},
        new ItemDropInfo() { type = "OPERATION", subtype = "CHAT", label = "Личн. чат"},
    };
    /// <summary>
    /// Actions for non-leaders: the host list without KICK.
    /// </summary>
    private ItemDropInfo[] m_guestOpArr = new ItemDropInfo[]
    {
        new ItemDropInfo() { type = "OPERATION", subtype = "LOOKUP", label = "Проверить"},
        new ItemDropInfo() { type = "OPERATION", subtype = "ADDFRIEND", label = "Добавить"},
        new ItemDropInfo() { type = "OPERATION", subtype = "CHAT", label = "Личн. чат"},
    };

    private GameObject m_cancelBtn;
    private GameObject m_wait;
    private Image m_bossImg;
    private Image m_titlecn;
    private Image m_titleen;

    /// <summary>
    /// Registers the room functions and prefab path, and queues the prefab and atlases for
    /// preloading before the panel is built.
    /// </summary>
    public PanelWorldBoss()
    {
        SetRoomFunc(new RoomFunc[]{RoomFunc.InviteFriend, RoomFunc.WorldBoss});
        SetPanelPrefabPath("UI/Team/PanelWorldBoss");

        AddPreLoadRes("UI/Team/PanelWorldBoss", EResType.UI);
        AddPreLoadRes("Atlas/Room", EResType.Atlas);
        AddPreLoadRes("Atlas/Hall", EResType.Atlas);
        AddPreLoadRes("Atlas/Setting", EResType.Atlas);
        AddPreLoadRes("Atlas/Common", EResType.Atlas);
        AddPreLoadRes("Atlas/RankList", EResType.Atlas);
    }

    public override void Init()
    {
        base.Init();

        // These paths are fixed by the prefab; if Find returns null, reading .gameObject throws.
        this.m_goTeamList = this.m_tran.Find("pageframe/team/teamlist").gameObject;
        this.m_goTeamOperation = this.m_tran.Find("optionframe").gameObject;
        this.m_goBtnStart = this.m_goTeamOperation.transform.Find("btnStart").gameObject;

        this.m_listTeamItem = new ItemData[PanelWorldBoss.TEAM_ITEM_SIZE];

        // Slot nodes are numbered from 1 in the prefab, so the loop runs from 1 to TEAM_ITEM_SIZE
        // and stores each slot at i - 1.
        for(int i = 1; i <= PanelWorldBoss.TEAM_ITEM_SIZE; ++i)
        {
            var goItem = this.m_goTeamList.transform.Find("teammate" + i).gameObject;
            var ask = goItem.transform.Find("ask_tip").gameObject;
            // The slot's ask_tip opens the invite flow, while a click on the slot itself opens the
            // member menu.
            UGUIClickHandler.Get(ask).onPointerClick += new UGUIClickHandler.PointerEvetCallBackFunc(OnClickInviteFriend);
            UGUIClickHandler.Get(goItem).onPointerClick += new UGUIClickHandler.PointerEvetCallBackFunc(ShowInfoMenu);

            var itemData = new ItemData();
            itemData.m_goItem = goItem;
            itemData.m_data = null;
            itemData.m_state = ITEM_STATE.NORMAL;

            m_listTeamItem[i - 1] = itemData;

            // Each slot starts empty, with the invite prompt visible.
            this.InitTeamItem(itemData);
        }

        // Both frames stay hidden until OnUpdateTeamList receives room data and activates them.
        ExtendFuncHelper.TrySetActive(this.m_goTeamList, false);
        ExtendFuncHelper.TrySetActive(this.m_goTeamOperation, false);

        this._title_img = m_tran.Find("optionframe/titleframe/titleicon").GetComponent<Image>();
        this._title_name_img = m_tran.Find("optionframe/titleframe/titlename").GetComponent<Image>();
        this._title_name_img_en = m_tran.Find("optionframe/titleframe/titlenameen").GetComponent<Image>();

        this._poplist_mask = m_tran.Find("poplistpanel").gameObject;

        this.m_inviteFriend = m_tran.Find("optionframe/btnInviteFriend").gameObject;

        this.m_leftTime = m_tran.Find("optionframe/lefttime").GetComponent<Text>();
        this.m_wait = m_tran.Find("optionframe/WaitText").gameObject;
        // The pop-list mask catches clicks across the screen and is only active while a drop list
        // is open.
        ExtendFuncHelper.TrySetActive(_poplist_mask, false);

        this.m_bossImg = m_tran.Find("optionframe/titleframe/titleicon").GetComponent<Image>();
        this.m_titlecn = m_tran.Find("optionframe/titleframe/titlename").GetComponent<Image>();
        this.m_titleen = m_tran.Find("optionframe/titleframe/titlenameen").GetComponent<Image>();
    }

    public override void InitEvent()
    {
        // Clicking the mask outside an open drop list closes the list and hides the mask.
        UGUIClickHandler.Get(this._poplist_mask).onPointerClick += OnShowMenuHandler;
        UGUIClickHandler.Get(m_tran.Find("pageframe/ruleintro").gameObject).onPointerClick += (GameObject target, PointerEventData eventData) =>
        {
            UIManager.PopRulePanel("Ranking");
        };

        // The same handler serves the main invite button and each slot's ask_tip; it tells them
        // apart by comparing target.
        UGUIClickHandler.Get(this.m_inviteFriend).onPointerClick += new UGUIClickHandler.PointerEvetCallBackFunc(OnClickInviteFriend);

        UGUIClickHandler.Get(this.m_goBtnStart).onPointerClick += new UGUIClickHandler.PointerEvetCallBackFunc(this.OnClickStart);
        
    }

    void OnCancelClick(GameObject target, PointerEventData eventData)
    {
     
    }

    private void OnClickStart(GameObject target, PointerEventData eventData)
    {
    
    }

    /// <summary>
    /// Default parameters let this be called directly as well as used as a click callback.
    /// </summary>
    private void OnShowMenuHandler(GameObject target = null, PointerEventData eventData = null)
    {
        UIManager.HideDropList();
        ExtendFuncHelper.TrySetActive(this._poplist_mask, false);
    }

    /// <summary>
    /// Finds the clicked slot and records its player as the menu target. A drop list opens only for
    /// an occupied slot holding someone other than the local player, and the leader gets the list
    /// with KICK. The mask is activated first so that a click elsewhere closes the list.
    /// </summary>
    private void ShowInfoMenu(GameObject target, PointerEventData eventData)
    {
        for (int i = 0; i < PanelWorldBoss.TEAM_ITEM_SIZE; ++i)
        {
            var item = m_listTeamItem[i];
            if (item.m_goItem.gameObject == target)
            {
                m_selected_data = item.m_data;
                if (item.m_state == ITEM_STATE.HOLD && m_selected_data != null && m_selected_data.id != PlayerSystem.roleId)
                {
                    if (m_bIsOwner)
                    {
                        ExtendFuncHelper.TrySetActive(this._poplist_mask, true);
                        UIManager.ShowDropList(this.m_hostOpArr, this.OnOpListItemSelected, m_tran, item.m_goItem, 220, 30, UIManager.DropListPattern.Ex);
                    }
                    else
                    {
                        ExtendFuncHelper.TrySetActive(this._poplist_mask, true);
                        UIManager.ShowDropList(this.m_guestOpArr, this.OnOpListItemSelected, m_tran, item.m_goItem, 220, 30, UIManager.DropListPattern.Ex);
                    }
                }

                break;
            }
        }
    }

    private void OnClickInviteFriend(GameObject target, PointerEventData eventData)
    {
        // Clears the menu target first, so a plain invite never leaves a stale player for
        // OnOpListItemSelected.
        this.m_selected_data = null;

        // Any target other than the main invite button is matched against the slots' ask_tip
        // objects, and the loop stops at the first match.
        if (this.m_inviteFriend != target)
        {
            for (int i = 0; i < PanelWorldBoss.TEAM_ITEM_SIZE; ++i)
            {
                var item = m_listTeamItem[i];
                if (item.m_goItem.transform.Find("ask_tip").gameObject == target)
                {
                    m_selected_data = item.m_data;
                    // An occupied slot behaves like ShowInfoMenu; an empty slot requests the
                    // friend invite list from the server.
                    if (item.m_state == ITEM_STATE.HOLD)
                    {
                        if (m_selected_data != null && m_selected_data.id != PlayerSystem.roleId)
                        {
                            if (m_bIsOwner)
                            {

                                ExtendFuncHelper.TrySetActive(this._poplist_mask, true);
                                UIManager.ShowDropList(this.m_hostOpArr, this.OnOpListItemSelected, m_tran, item.m_goItem, 220, 30, UIManager.DropListPattern.Ex);
                            }
                            else
                            {
                                ExtendFuncHelper.TrySetActive(this._poplist_mask, true);
                                UIManager.ShowDropList(this.m_guestOpArr, this.OnOpListItemSelected, m_tran, item.m_goItem, 220, 30, UIManager.DropListPattern.Ex);
                            }
                        }
                    }
                    else
                    {
                    
                        NetLayer.Send(new tos_player_room_invitelist() { is_friend = true, stage = 0, stage_type = ""});
                    }

                    break;
                }
            }
        }
        else
        {
            // The main invite button always requests the friend invite list, with stage 0 and an
            // empty stage type.
            NetLayer.Send(new tos_player_room_invitelist() { is_friend = true, stage = 0, stage_type = "" });
        }
    }

    /// <summary>
    /// Handles a choice from either drop list. The mask is hidden before the null check so it never
    /// stays up; with no target player, no action is taken.
    /// </summary>
    private void OnOpListItemSelected(ItemDropInfo data)
    {
        ExtendFuncHelper.TrySetActive(this._poplist_mask, false);

        if(m_selected_data == null)
            return;

        var roleId = m_selected_data.id;
        if(data.subtype == "LOOKUP")
        {
            PlayerFriendData.ViewPlayer(roleId);
        }
        else if(data.subtype == "ADDFRIEND")
        {
            PlayerFriendData.AddFriend(roleId);
        }
        else if(data.subtype == "CHAT")
        {
            // Builds a chat record from the cached player info. Online is set to true, and friend
            // status is looked up at the moment of selection.
            PlayerRecord record = new PlayerRecord();
            record.m_iPlayerId = roleId;
            record.m_strName = PlayerSystem.GetRoleNameFull(this.m_selected_data.name, this.m_selected_data.id);
            record.m_iLevel = this.m_selected_data.level;
            record.m_bOnline = true;
            record.m_isFriend = PlayerFriendData.singleton.isFriend(roleId);
            record.m_iHead = this.m_selected_data.icon;

            ChatMsgTips content = new ChatMsgTips();
            content.m_rcd = record;
            content.m_eChannel = CHAT_CHANNEL.CC_PRIVATE;
            UIManager.PopChatPanel<PanelChatSmall>(new object[] { content }, false);
        }
        else if(data.subtype == "KICK")
        {
            // Only reachable from the host list, since KICK appears only in m_hostOpArr; the
            // result comes from the server's reply.
            NetLayer.Send(new tos_room_kick_player() { id = roleId });
        }
    }

    /// <summary>
    /// A call with parameters switches to is4newer mode: the time label gets fixed text, m_isOver
    /// is cleared, and Update stops refreshing the countdown. The flag is set before base.OnShow
    /// runs.
    /// </summary>
    public override void OnShow()
    {
        if (HasParams())
        {
            is4newer = true;
            PanelWorldBoss.m_isOver = false;
            m_leftTime.text = "Без ограничений";
        }
        else
        {
            is4newer = false;
        }
        base.OnShow();

        if(!RoomModel.IsInRoom)
        {

            // When not in a room, asks the server to create or join a room on the world boss
            // channel; the room info that comes back is rendered by OnUpdateTeamList.
            NetLayer.Send(new tos_joinroom_create() { channel = RoomModel.FindChannelByType(ChannelTypeEnum.worldboss), stage = 0 });
        }

        // Renders any room info already held by RoomModel, then drops the reference so it is not
        // reused on a later show.
        m_tempTeamListData = RoomModel.RoomInfo;

        if(this.m_tempTeamListData != null)
        {
            OnUpdateTeamList(this.m_tempTeamListData);
            m_tempTeamListData = null;
        }

        // Removes boss health bars that the survival and dota score panels may still hold from an
        // earlier battle.
        PanelBattleSurvivalScore.TryDeleteBossHPBar(null, true);
        PanelBattleDotaScore.TryDeleteBossHPBar(null, true);

        if (TimeUtil.GetNowTime().Hour > 14)
        {
            m_bossImg.SetSprite(ResourceManager.LoadSprite("RankList", "boss"));
            m_titlecn.SetSprite(ResourceManager.LoadSprite("RankList", "bossJushi"));
         
        }
        else
        {
            
            m_bossImg.SetSprite(ResourceManager.LoadSprite("RankList", "boss"));
            m_titlecn.SetSprite(ResourceManager.LoadSprite("RankList", "bossJushi"));
        }
        // Resizes the title images to match their sprites after the swap above.
        m_bossImg.SetNativeSize();
        m_titleen.SetNativeSize();
        m_titlecn.SetNativeSize();
    
     }

    public override void OnHide()
    {
        base.OnHide();
    }

    public override void OnBack()
    {
        UIManager.ShowPanel<PanelHallBattle>();
    }

    /// <summary>
    /// Detaches OnClickInviteFriend from each slot's ask_tip. Removal works with a new delegate
    /// because C# delegates with the same method and target compare equal.
    /// </summary>
    public override void OnDestroy()
    {
        for (int i = 0; i < PanelWorldBoss.TEAM_ITEM_SIZE; ++i)
        {
            var ask = m_listTeamItem[i].m_goItem.transform.Find("ask_tip").gameObject;
            UGUIClickHandler.Get(ask).onPointerClick -= new UGUIClickHandler.PointerEvetCallBackFunc(OnClickInviteFriend);
        }
    }

    public override void Update()
    {
        base.Update();
        // The countdown runs every frame except in is4newer mode, where the label keeps its fixed
        // text.
        if (!is4newer)
        {
            UpdateTime();
        }
    }

    #region logic implementation
    /// <summary>
    /// Player targeted by the open drop list; set by the click handlers and read by
    /// OnOpListItemSelected.
    /// </summary>
    p_player_info m_selected_data;

    /// <summary>
    /// True when the local player leads the room. It is recomputed on every OnUpdateTeamList and
    /// decides which menu and buttons appear.
    /// </summary>
    bool m_bIsOwner;

    bool m_matching;

    public bool is4newer = false;

    /// <summary>
    /// Static, so shared across instances: set when the countdown passes the window end, and
    /// cleared on an is4newer show.
    /// </summary>
    public static bool m_isOver = false;

    Vector2 m_anchorName;

    /// <summary>
    /// Time.time of the last countdown refresh, used to throttle UpdateTime.
    /// </summary>
    float m_lastUpdateTime;
    #endregion

    #region member func

    /// <summary>
    /// Refreshes the remaining-time label at most once per second of game time.
    /// </summary>
    void UpdateTime()
    {
        if (Time.time - m_lastUpdateTime < 1f)
            return;

        m_lastUpdateTime = Time.time;

        DateTime now = TimeUtil.GetNowTime();
        DateTime begin;
        DateTime show;
        DateTime end;
        GetWorldBossTime(now,out show, out begin,out end);
        if (now < end)
        {
            TimeSpan span = end - now;
            // Only the minutes and seconds parts of the span are shown, so 1 h 05 min 10 s left
            // reads 05:10.
            m_leftTime.text = string.Format("Осталось   {0:D2}:{1:D2}", span.Minutes, span.Seconds);
        }
        else
        {
            // Once the end is reached the label shows zero and m_isOver is raised; nothing in this
            // method lowers it again.
            m_leftTime.text = "00:00";
            m_isOver = true;
        }
    }
    
    public static void GetWorldBossTime(DateTime date,out DateTime showTime,out DateTime openTime,out DateTime endTime)
    {
        int minTime = int.MaxValue; //最小时间差
        string strConfig = ConfigManager.GetConfig<ConfigEventList>().GetLine(1110).TimeLimit; //配置表内容
        string[] configs = strConfig.Split(';');

        DateTime meltTime = date;
        DateTime meltOpenTime = date; //离当前时间最近的开放时间点
        DateTime meltEndTime = date;

        for (int i = 0; i < configs.Length; i++)
        {
            // Each entry must contain '#' with four-digit HHMM text on both sides, or the indexing
            // or parsing below throws.
            string[] configs2 = configs[i].Split('#');

            string openStr = configs2[0]; //一组Boss活动开始时间
            string endStr = configs2[1];//一组Boss活动结束时间

            DateTime time = GetTime(date, openStr);
            int t = Mathf.Abs((int)(date - time).TotalSeconds);
            // The strict comparison keeps the earlier entry on a tie, so entry order decides
            // between equally distant windows.
            if (t < minTime)
            {
                minTime = t;
                meltOpenTime = time;
                meltTime = time.AddMinutes(-30);
                // The end time is parsed only for the entry that is currently closest.
                meltEndTime = GetTime(date, endStr);
            }
        }

        showTime = meltTime;
        openTime = meltOpenTime;
        endTime = meltEndTime;
    }

    /// <summary>
    /// Reads the first two characters as the hour and the next two as the minute, so '2030' gives
    /// 20:30, and passes them with now to TimeUtil.GetDayTime. Strings that are shorter or not
    /// numeric throw.
    /// </summary>
    private static DateTime GetTime(DateTime now, string str)
    {
        string hourStr = str.Substring(0, 2);
        string minStr = str.Substring(2, 2);

        DateTime time = TimeUtil.GetDayTime(now, int.Parse(hourStr), int.Parse(minStr), 0);
        return time;
    }


    /// <summary>
    /// Resets a slot to its empty look: player details are hidden, the ask prompt and ask_tip are
    /// shown, and the slot is marked NORMAL with no data.
    /// </summary>
    private void InitTeamItem(ItemData item)
    {
        ExtendFuncHelper.TrySetActive(item.m_goItem.transform.Find("head").gameObject, false);
        ExtendFuncHelper.TrySetActive(item.m_goItem.transform.Find("armylvl").gameObject, false);
        ExtendFuncHelper.TrySetActive(item.m_goItem.transform.Find("inner").gameObject, false);
        
        ExtendFuncHelper.TrySetActive(item.m_goItem.transform.Find("owner").gameObject, false);

        ExtendFuncHelper.TrySetActive(item.m_goItem.transform.Find("goldace").gameObject, false);
        ExtendFuncHelper.TrySetActive(item.m_goItem.transform.Find("silverace").gameObject, false);
        ExtendFuncHelper.TrySetActive(item.m_goItem.transform.Find("acheive").gameObject, false);

        ExtendFuncHelper.TrySetActive(item.m_goItem.transform.Find("ask").gameObject, true);
        ExtendFuncHelper.TrySetActive(item.m_goItem.transform.Find("ask_tip").gameObject, true);
        ExtendFuncHelper.TrySetActive(item.m_goItem.transform.Find("vip").gameObject, false); 
        ExtendFuncHelper.TrySetActive(item.m_goItem.transform.Find("databg").gameObject, false);
        
        this.m_anchorName = item.m_goItem.transform.Find("inner/name").GetComponent<RectTransform>().anchoredPosition;
        item.m_data = null;
        item.m_state = ITEM_STATE.NORMAL;
    }

    /// <summary>
    /// Rebuilds all slots from a room info message. It sets leadership, resets every slot, then
    /// places the players so the leader always sits in slot 0.
    /// </summary>
    private void OnUpdateTeamList(toc_room_info teamData)
    {
        ExtendFuncHelper.TrySetActive(this.m_goTeamList, true);
        ExtendFuncHelper.TrySetActive(this.m_goTeamOperation, true);

        var info = teamData.players;
        var ownerId = teamData.leader;

        if(ownerId == PlayerSystem.roleId)
            m_bIsOwner = true;
        else
            m_bIsOwner = false;

        ExtendFuncHelper.TrySetActive(this.m_inviteFriend, this.m_bIsOwner);
        ExtendFuncHelper.TrySetActive(m_goBtnStart, this.m_bIsOwner);
        ExtendFuncHelper.TrySetActive(this.m_wait, !this.m_bIsOwner);

        // Every slot is reset first so that players who have left do not linger.
        for (int i = 0; i < TEAM_ITEM_SIZE; i++)
        {
            InitTeamItem(this.m_listTeamItem[i]);
        }

        // Players listed before the leader move one slot right to leave slot 0 free; those after
        // the leader keep their index. With players [A, L, B, C] and leader L, A goes to slot 1, L
        // to slot 0, B to slot 2 and C to slot 3. Players past slot 4 are not shown, and if the
        // leader is not in the list, at most four players appear, in slots 1 to 4.
        bool ownerFound = false;
        for (int i = 0; i < info.Length; ++i)
        {
            var data = info[i];
            var id = data.id;

            if (id == ownerId)
            {
                ownerFound = true;
                var item = m_listTeamItem[0];
                HoldTeamListSlot(item, data);
            }
            else if(!ownerFound)
            {
                if (i + 1 < TEAM_ITEM_SIZE)
                {
                    var item = m_listTeamItem[i + 1];
                    HoldTeamListSlot(item, data);
                }
            }
            else
            {
                if (i < TEAM_ITEM_SIZE)
                {
                    var item = m_listTeamItem[i];
                    HoldTeamListSlot(item, data);
                }
            }
        }

        // The owner badge appears only when the leader was placed in slot 0.
        var ownerItem = m_listTeamItem[0];
        if (ownerItem.m_state == ITEM_STATE.HOLD)
        {
            ExtendFuncHelper.TrySetActive(ownerItem.m_goItem.transform.Find("owner").gameObject, true);
        }

        ShowOperationPri();
    }

    /// <summary>
    /// Fills a slot with one player's details. An occupied slot is left unchanged, so the first
    /// player placed there keeps it.
    /// </summary>
    private void HoldTeamListSlot(ItemData item, p_player_info data)
    {
        if(item.m_state == ITEM_STATE.HOLD)
            return;

        item.m_state = ITEM_STATE.HOLD;
        item.m_data = data;

        ExtendFuncHelper.TrySetActive(item.m_goItem.transform.Find("ask").gameObject, false);
        ExtendFuncHelper.TrySetActive(item.m_goItem.transform.Find("ask_tip").gameObject, false);
        ExtendFuncHelper.TrySetActive(item.m_goItem.transform.Find("databg").gameObject, true);
        var goHead = item.m_goItem.transform.Find("head").gameObject;
        ExtendFuncHelper.TrySetActive(goHead, true);
        var imgHead = goHead.transform.Find("icon").GetComponent<Image>();
        ExtendFuncHelper.SetSprite(imgHead, ResourceManager.LoadRoleIconBig(data.icon), "");
        imgHead.SetNativeSize();
        // The head icon is scaled to 80% after taking its sprite's native size.
        imgHead.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
        var goArmylvl = item.m_goItem.transform.Find("armylvl").gameObject;
        ExtendFuncHelper.TrySetActive(goArmylvl, true);
        var imgArmy = goArmylvl.transform.Find("army").GetComponent<Image>();
        ExtendFuncHelper.SetSprite(imgArmy, ResourceManager.LoadArmyIcon(data.level), "");
        var txtLvl = goArmylvl.transform.Find("level").GetComponent<Text>();
        txtLvl.text = string.Format("{0} ур", data.level);
        var goInner = item.m_goItem.transform.Find("inner").gameObject;
        ExtendFuncHelper.TrySetActive(goInner, true);

        var txtName = goInner.transform.Find("name").GetComponent<Text>();
        txtName.text = PlayerSystem.GetRoleNameFull(data.name, data.id);
        var goNamePosition = goInner.transform.Find("name").gameObject;

        var vipBgImg = item.m_goItem.transform.Find("vip").gameObject;
        var vipLvImg = item.m_goItem.transform.Find("vip").GetComponent<Image>();

        
        // vip_level is cast to the member enum and only NONE, NORMAL and HIGH are handled; any
        // other value leaves the vip badge hidden, as InitTeamItem set it.
        var member = (MemberManager.MEMBER_TYPE)data.vip_level;
        if (member == MemberManager.MEMBER_TYPE.MEMBER_NONE)
        {
            ExtendFuncHelper.TrySetActive(vipBgImg, false);

            var nameSize = vipBgImg.GetComponent<RectTransform>().sizeDelta;
        }
        else if(member == MemberManager.MEMBER_TYPE.MEMBER_NORMAL)
        {
            ExtendFuncHelper.TrySetActive(vipBgImg, true);
            ExtendFuncHelper.SetSprite(vipLvImg, ResourceManager.LoadSprite("Common", "member_icon"), "");
            vipLvImg.SetNativeSize();
        }
        else if(member == MemberManager.MEMBER_TYPE.MEMBER_HIGH)
        {
            ExtendFuncHelper.TrySetActive(vipBgImg, true);
            ExtendFuncHelper.SetSprite(vipLvImg, ResourceManager.LoadSprite("Common", "high_member_icon"), "");
            vipLvImg.SetNativeSize();
        }

        ExtendFuncHelper.TrySetActive(goInner.transform.Find("vipname").gameObject, false);

        // Each badge first shows the count field from the player record; a matching entry in
        // titles then overrides it, and title names other than mvp, gold_ace and silver_ace are
        // ignored.
        var goldObj = item.m_goItem.transform.Find("goldace");
        ExtendFuncHelper.TrySetActive(goldObj.gameObject, true);
        goldObj.Find("num").GetComponent<Text>().text = data.gold_ace.ToString();

        var silverObj = item.m_goItem.transform.Find("silverace");
        ExtendFuncHelper.TrySetActive(silverObj.gameObject, true);
        silverObj.Find("num").GetComponent<Text>().text = data.silver_ace.ToString();

        var mvpObj = item.m_goItem.transform.Find("acheive");
        ExtendFuncHelper.TrySetActive(mvpObj.gameObject, true);
        mvpObj.Find("num").GetComponent<Text>().text = data.mvp.ToString();

        foreach(var titleInfo in data.titles)
        {
            if(titleInfo.title == "mvp")
            {
                mvpObj.Find("num").GetComponent<Text>().text = titleInfo.cnt.ToString();
            }
            else if(titleInfo.title == "gold_ace")
            {
                goldObj.Find("num").GetComponent<Text>().text = titleInfo.cnt.ToString();
            }
            else if(titleInfo.title == "silver_ace")
            {
                silverObj.Find("num").GetComponent<Text>().text = titleInfo.cnt.ToString();
            }
        }
    }

    /// <summary>
    /// Shows the invite and start buttons only to the leader, matching what OnUpdateTeamList set
    /// just before.
    /// </summary>
    private void ShowOperationPri()
    {
        if(this.m_bIsOwner)
        {
            ExtendFuncHelper.TrySetActive(this.m_inviteFriend, true);
            ExtendFuncHelper.TrySetActive(this.m_goBtnStart, true);

        }
        else
        {
            ExtendFuncHelper.TrySetActive(this.m_inviteFriend, false);
            ExtendFuncHelper.TrySetActive(this.m_goBtnStart, false);
        }
    }
    #endregion

    #region net

    /// <summary>
    /// Room info held for display in OnShow, which fills it from RoomModel and clears it after
    /// rendering.
    /// </summary>
    toc_room_info m_tempTeamListData;

    void SetTeamListData(toc_room_info data)
    {
        this.m_tempTeamListData = data;
    }

    void Toc_room_info(toc_room_info data)
    {
        // Renders from RoomModel.RoomInfo, not from the data parameter.
        this.OnUpdateTeamList(RoomModel.RoomInfo);
    }

    void Toc_room_leave_team(CDict data)
    {
        // Leaving the team returns to the battle hall panel.
        UIManager.ShowPanel<PanelHallBattle>();
    }

    void Toc_player_view_player(toc_player_view_player data)
    {
        // Opens the player profile for a view reply unless one is already open, passing the
        // current content panel and placing it on the chat layer.
        if (!UIManager.IsOpen<PanelMainPlayerInfo>())
        {
            UIManager.PopPanel<PanelMainPlayerInfo>(new object[] { data, UIManager.CurContentPanel }, true, this, LayerType.Chat, 0.75f);
        }
    }
    #endregion


}

/// <summary>
/// Shows a hero level as one of three coloured progress sprites, in the short or long variant
/// chosen at construction.
/// </summary>
public class TeamHeroLevelGrid
{
    private GameObject m_go;
    private Transform m_trans;
    private Image m_image;
    private bool m_isShort;

    public TeamHeroLevelGrid(Transform tran, bool isShort)
    {
        m_trans = tran;
        m_isShort = isShort;

        m_go = m_trans.gameObject;
        m_image = m_trans.GetComponent<Image>();
    }

    /// <summary>
    /// Levels 1 to 3 load the blue, red or yellow sprite from the Battle atlas and enable the
    /// image; 0 and any other value hide the image without changing its sprite.
    /// </summary>
    public void SetLevel(int level)
    {
        switch (level)
        {
            case 0:
                m_image.enabled = false;
                break;

            case 1:
                m_image.SetSprite(ResourceManager.LoadSprite("Battle", m_isShort ? LevelSprite.LEVEL_SHORT_1 : LevelSprite.LEVEL_LONG_1));
                m_image.enabled = true;
                break;

            case 2:
                m_image.SetSprite(ResourceManager.LoadSprite("Battle", m_isShort ? LevelSprite.LEVEL_SHORT_2 : LevelSprite.LEVEL_LONG_2));
                m_image.enabled = true;
                break;

            case 3:
                m_image.SetSprite(ResourceManager.LoadSprite("Battle", m_isShort ? LevelSprite.LEVEL_SHORT_3 : LevelSprite.LEVEL_LONG_3));
                m_image.enabled = true;
                break;

            default:
                m_image.enabled = false;
                break;
        }
    }

    /// <summary>
    /// Sprite names in the Battle atlas, by level and length.
    /// </summary>
    private class LevelSprite
    {
        public const string LEVEL_SHORT_1 = "team_hero_progress_blue_short";
        public const string LEVEL_SHORT_2 = "team_hero_progress_red_short";
        public const string LEVEL_SHORT_3 = "team_hero_progress_yellow_short";
        public const string LEVEL_LONG_1 = "team_hero_progress_blue_long";
        public const string LEVEL_LONG_2 = "team_hero_progress_red_long";
        public const string LEVEL_LONG_3 = "team_hero_progress_yellow_long";
    }
}
