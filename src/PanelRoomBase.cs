/*
 * Drives a Unity room lobby panel that mirrors the server's room state (RoomModel.RoomInfo) into
 * roommate slots, map preview and download status, chat bubbles, auto-aim, password, mode, camp
 * and start/ready controls. A subclass first fills the feature set with SetRoomFunc, and each
 * Init* and Update* step then acts only for the features it contains. OnShow and every
 * Toc_room_info message run UpdateData, which copies server state into m_roomRule and finds the
 * local player or spectator, before UpdateView, which rebuilds the widgets from that state. Update
 * drives per-frame work: expiring spectator chat lines, the auto-start countdown and download
 * progress text. Static fields (m_currentRoom, the per-map download dictionaries, chatList and the
 * remind timer) let the static network and download callbacks reach whichever room panel is
 * current.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

internal partial class PanelRoomBase : BasePanel
{
    /// <summary>
    /// Id of the pending idle-remind timeout from TimerManager; 0 means none is pending.
    /// AddRemindTimer stores it and resets it to 0 when the timeout fires, and DelRemindTimer
    /// removes the timeout only while the id is positive.
    /// </summary>
    private static int m_RemindTimer = 0;

    // 聊天多个人的时候
    public static List<chatRecord> chatList;

    /// <summary>
    /// Outgoing rule request reused for every change. UpdateData copies map, max_player, rule and
    /// level from the server; ChangeMap and OnRuleChanged edit it; ApplyRoomRule sends it.
    /// </summary>
    readonly tos_room_rule m_roomRule = new tos_room_rule();

    /// <summary>
    /// True only when UpdateData found the local role id among the spectators.
    /// </summary>
    protected bool IsViewing { get { return m_selfView != null; } }
    /// <summary>
    /// Uses the spectator's ready flag while viewing, otherwise the player's flag; false when the
    /// local user is in neither list.
    /// </summary>
    protected bool IsReady { get { return m_selfView != null ? m_selfView.ready : (m_selfPlay != null && m_selfPlay.ready); } }
    /// <summary>
    /// Compares the local player's id with the room leader id, so a spectator is never host.
    /// </summary>
    protected bool IsHost { get { return m_selfPlay != null && m_selfPlay.id == RoomModel.RoomInfo.leader; } }
    protected bool IsPlayer { get { return m_selfPlay != null; } }

    private p_spectator_info m_selfView;
    protected p_player_info m_selfPlay;
    /// <summary>
    /// Ready state the user last asked for with the start button. UpdateMap sends it back to the
    /// server once the map no longer needs an update, so a ready request made while the map was
    /// outdated takes effect after the download.
    /// </summary>
    protected bool UserChooseReady;
    /// <summary>
    /// Drop-down actions for a clicked roommate. The host list adds leader transfer (CHANGE) and
    /// KICK; the leader list is used in channel 8 when CorpsDataManager.IsLeader is true; the guest
    /// list covers everyone else.
    /// </summary>
    private ItemDropInfo[] m_hostOpArr;
    private ItemDropInfo[] m_guestOpArr;
    private ItemDropInfo[] m_leaderOpArr;

    /// <summary>
    /// One item per entry of RoomInfo.players, in the same order, because GetMate maps a player
    /// index straight to an index in this list.
    /// </summary>
    protected List<ItemRoommate> m_mates;
    protected GameObject m_goPopListAnchor;
    protected GameObject m_goPopListPanel;
    /// <summary>
    /// Both camp counters are reset to 0 before slots are built, and the placeholder loops start
    /// from them, so every slot index from 0 gets a placeholder.
    /// </summary>
    private int m_camp1;
    private int m_camp2;

    protected Transform m_roomParent;
    protected ItemRoommate m_self;

    /// <summary>
    /// Roommate whose drop-down is open; OnOpListItemSelected acts on it and then clears it.
    /// </summary>
    private ItemRoommate m_selRoomMate;

    /// <summary>
    /// Index of the room's map in ConfigMapList.m_dataArr. UpdateMap sets it from the server's map,
    /// and ChangeMap moves it when the host steps through maps.
    /// </summary>
    private int m_mapIndex;
    private Image m_imgSmallMap;
    private Text m_txtMapName;
    private GameObject m_goLeftMap;
    private GameObject m_goRightMap;
    private GameObject m_goShowAllMap;
    private GameObject m_triangleImage;
    private Text m_fightstate;
    private GameObject m_goDownloadPg;
    private Image m_imgDownloadPg;

    /// <summary>
    /// Per-map flag, kept in a static dictionary under the current room's map id. The getter
    /// returns false outside a room or when no entry exists; the setter does nothing outside a
    /// room.
    /// </summary>
    private bool MapNeedUpdate
    {
        get { return RoomModel.IsInRoom && ExtendFuncHelper.GetValue(m_mapNeedUpdateDic, RoomModel.RoomInfo.map, false); }
        set { if (RoomModel.IsInRoom) m_mapNeedUpdateDic[RoomModel.RoomInfo.map] = value; }
    }

    /// <summary>
    /// Same per-map storage as MapNeedUpdate. It is also written by the static OnProgressCallBack,
    /// so it survives this panel being hidden.
    /// </summary>
    private bool MapDownloading
    {
        get { return RoomModel.IsInRoom && ExtendFuncHelper.GetValue(m_mapDownloadingDic, RoomModel.RoomInfo.map, false); }
        set { if (RoomModel.IsInRoom) m_mapDownloadingDic[RoomModel.RoomInfo.map] = value; }
    }

    /// <summary>
    /// Replaces the whole feature set; duplicate values collapse in the HashSet. It must run before
    /// Init, because each Init* step looks up and wires its widgets only for features already in
    /// the set.
    /// </summary>
    protected void SetRoomFunc(params RoomFunc[] funcs)
    {
        m_roomFuncDic.Clear();
        for (int i = 0; i < funcs.Length; ++i)
            m_roomFuncDic.Add(funcs[i]);
    }

    private HashSet<RoomFunc> m_roomFuncDic = new HashSet<RoomFunc>();

    private bool IsSupport(RoomFunc func)
    {
        return m_roomFuncDic.Contains(func);
    }

    /// <summary>
    /// Finds the roommate list parent and runs each Init* step. Most steps return early when their
    /// feature is absent. InitStart and InitAutoStart run unconditionally, so the prefab must
    /// contain optionframe/btnStart.
    /// </summary>
    public override void Init()
    {
        m_roomParent = m_tran.Find("pageframe/list");

        chatList = new List<chatRecord>();
        InitRoommate();
        InitMap();
        InitAutoKick();
        InitViewing();
        InitChat();
        InitAutoAim();
        InitPassword();
        InitRule();
        InitStart();
        InitInviteFriend();
        InitCampChange();
        InitAutoStart();
    }

    public override void InitEvent()
    {
        AddEventListener<int>("ui_select_map", OnMapSelect);
    }
    /// <summary>
    /// Closes side panels that would overlap the room, registers this panel as the current room,
    /// resets local password and idle state, rebuilds the view, and then applies any pending
    /// automatic rule.
    /// </summary>
    public override void OnShow()
    {
        if (UIManager.IsOpen<PanelMainPlayerInfo>())
            UIManager.HidePanel<PanelMainPlayerInfo>();

        if (UIManager.IsOpen<PanelFriend>())
            UIManager.HidePanel<PanelFriend>();

        chatList.Clear();
        UIManager.HideDropList();
        if (UIManager.IsOpen<PanelHall>())
            UIManager.GetPanel<PanelHall>().SetNormalBack();

        // Static handlers such as OnProgressCallBack and ShowMinimizeRoom reach the panel through
        // this reference.
        m_currentRoom = this;
        UISystem.panelRoomParent = m_tran.parent;

        // The server only reports whether a password is set, so the host's password popup starts
        // empty.
        m_password = "";

        m_lastActiveTime = Time.realtimeSinceStartup;
        // UpdateData must come first, because UpdateView reads m_selfPlay and m_selfView, which it
        // fills.
        UpdateData();
        UpdateView();

        // A pending rule stored in RoomModel.m_autoRoomRule is applied once, only when mode
        // changes are supported and the channel is not survival. It is sent only if the current
        // rule string does not already contain it, with "10", which OnRuleChanged parses into
        // max_player = 10. The field is then cleared so a later OnShow does not apply it again.
        if (RoomModel.m_autoRoomRule != null && IsSupport(RoomFunc.ChangeMode) && RoomModel.ChannelType != ChannelTypeEnum.survival)
        {
            if (RoomModel.RoomInfo.rule.IndexOf(RoomModel.m_autoRoomRule) == -1)
                OnRuleChanged(RoomModel.m_autoRoomRule, "10");

            RoomModel.m_autoRoomRule = null;
        }
    }

    public static bool IsCurrentRoomOpen()
    {
        if (m_currentRoom == null || !m_currentRoom.IsOpen())
            return false;
        else
            return true;
    }

    static PanelRoomBase m_currentRoom;
    static Dictionary<int, bool> m_mapNeedUpdateDic = new Dictionary<int, bool>();
    static Dictionary<int, bool> m_mapDownloadingDic = new Dictionary<int, bool>();

    // 缩到最小显示
    public static void ShowMinimizeRoom()
    {
        // When the room exists but is hidden, a chat line announces the player's return before the
        // panel is shown again. The panel is then shown under the saved parent, whatever content
        // panel was active is hidden, the room becomes the content panel, and the minimize flag is
        // cleared.
        if (m_currentRoom != null && !m_currentRoom.IsOpen())
        {
            NetLayer.Send(new tos_room_chat() { msg = "Я здесь" });
        }
        if (m_currentRoom != null)
        {
            m_currentRoom.ShowPanel(UISystem.panelRoomParent, false, null, 0.75f);
        }
        if (UIManager.CurContentPanel != null)
        {
            UIManager.CurContentPanel.HidePanel();
        }
        UIManager.CurContentPanel = m_currentRoom;
        UISystem.isMinimizeRoom = false;
    }
    // 离开房间
    public override void OnHide()
    {
        // Setting -1 stops the auto-start countdown. Leaving for good sends tos_room_leave unless
        // a room switch or a minimize is under way. Minimizing instead posts a chat line, tucks
        // the room into the hall and withdraws the ready state, and the matching and popup state
        // is cleared on every path.
        m_startTime = -1;
        if (RoomModel.IsInRoom && !RoomModel.m_roomswitch && !UISystem.isMinimizeRoom)
        {
            NetLayer.Send(new tos_room_leave());
        }
        else if (UISystem.isMinimizeRoom)
        {
            NetLayer.Send(new tos_room_chat() { msg = "Мне надо отойти" });
            PanelHall panel = UIManager.GetPanel<PanelHall>();
            if (panel != null)
            {
                panel.MinimizePanelRoom();
            }
            // A minimized non-host stops being ready. Clearing UserChooseReady keeps UpdateMap
            // from sending ready again on the next refresh.
            if (!IsHost && IsReady)
            {
                NetLayer.Send(new tos_room_ready() { ready = false });
                UserChooseReady = false;
            }
        }
        RoomModel.m_roomswitch = false;
        PanelMatchingTips.m_sid = 0;
        UIManager.HidePanel<PanelInviteFriend>();
        UIManager.HidePanel<PanelMapSelect>();
    }

    private static void AddRemindTimer()
    {
        // Reads configuration through m_currentRoom, so a room must be registered first. The tip
        // appears after (remind - kick) seconds; for example room_idle_remind 120 and
        // room_idle_remind_kick 30 give a tip at 90 seconds reporting 90 and 30. The first button
        // restores the room and resets the hall's back state; the second also sends
        // tos_room_leave.
        int remindTime = m_currentRoom.m_cfgRemindTime - m_currentRoom.m_cfgRemindKickTime;
        int kickTime = m_currentRoom.m_cfgRemindKickTime;
        m_RemindTimer = TimerManager.SetTimeOut(remindTime, () =>
        {
            UIManager.ShowTipPanel(string.Format("За неактивность в лобби в течение {0} сек. вас исключат через {1} сек.", remindTime, kickTime),
                 () =>
                 {
                     ShowMinimizeRoom();
                     PanelHall panel = UIManager.GetPanel<PanelHall>();
                     if (panel != null)
                     {
                         panel.SetNormalBack();
                     }
                 }
            , () =>
            {
                PanelHall panel = UIManager.GetPanel<PanelHall>();
                if (panel != null)
                {
                    panel.SetNormalBack();
                }
                NetLayer.Send(new tos_room_leave());
            }, false, true, "В лобби", "Покинуть");

            // The timeout has fired, so its id no longer refers to anything DelRemindTimer could
            // remove.
            m_RemindTimer = 0;
        }, true);
    }
    private static void DelRemindTimer()
    {
        // Removes the pending timeout only when one exists, then marks that none is pending.
        if (m_RemindTimer > 0)
        {
            TimerManager.RemoveTimeOut(m_RemindTimer);
        }
        m_RemindTimer = 0;
    }
    public static void RoomMinimizeCheck(Action callback)
    {
        // With the room minimized, the user must confirm leaving it first; callback runs only from
        // the confirm action, after tos_room_leave is sent and the minimize flag is cleared. With
        // no minimized room, callback runs at once.
        if (UISystem.isMinimizeRoom)
        {
            string content = "Уже в лобби, покинуть его?";
           
            UIManager.ShowTipPanel(content, () => {
                PanelHall panel = UIManager.GetPanel<PanelHall>();
                if (panel != null)
                {
                    panel.SetNormalBack();
                }
                UISystem.isMinimizeRoom = false;
                NetLayer.Send(new tos_room_leave());
                callback();
            });
            return;
        }
        callback();
    }

    public override void OnBack()
    { }
    public override void OnDestroy()
    { }

    public override void Update()
    {
        // Per-frame work is skipped while the panel is closed or the player is out of a room,
        // because each step reads RoomModel.RoomInfo.
        if (!IsOpen() || !RoomModel.IsInRoom)
            return;

        Update_Viewing();
        Update_AutoStart();
        Update_Map();
    }



    // 房间阵容
    private void InitRoommate()
    {
        // The popup anchor and catch-all panel exist only in layouts with normal roommate lists.
        // The operation arrays are built in every case.
        if (IsSupport(RoomFunc.NormalRoommate))
        {
            m_camp1 = 0;
            m_camp2 = 0;
            m_goPopListAnchor = m_tran.Find("poplistanchor").gameObject;
            m_goPopListPanel = m_tran.Find("poplistpanel").gameObject;
        }

        m_mates = new List<ItemRoommate>();

        m_hostOpArr = new ItemDropInfo[] 
        {
            // Инфо, пригласить, передать, исключить, личка
            new ItemDropInfo() { type = "OPERATION", subtype = "LOOKUP", label = "Проверить" },
            new ItemDropInfo() { type = "OPERATION", subtype = "ADDFRIEND", label = "Добавить" },
            new ItemDropInfo() { type = "OPERATION", subtype = "CHANGE", label = "Передать пост Хозяина Зала" },
            new ItemDropInfo() { type = "OPERATION", subtype = "KICK", label = "Исключить из лобби" },
            new ItemDropInfo() { type = "OPERATION", subtype = "CHAT", label = "Личн. чат" },
        };
        m_guestOpArr = new ItemDropInfo[]
        {
            // Инфо, пригласить, личка
            new ItemDropInfo() { type = "OPERATION", subtype = "LOOKUP", label = "Проверить" },
            new ItemDropInfo() { type = "OPERATION", subtype = "ADDFRIEND", label = "Добавить" },
            new ItemDropInfo() { type = "OPERATION", subtype = "CHAT", label = "Личн. чат" },
        };
        m_leaderOpArr = new ItemDropInfo[]
        {
            // Инфо, пригласить, исключить, личка
            new ItemDropInfo() { type = "OPERATION", subtype = "LOOKUP", label = "Проверить" },
            new ItemDropInfo() { type = "OPERATION", subtype = "ADDFRIEND", label = "Добавить" },
            new ItemDropInfo() { type = "OPERATION", subtype = "KICK", label = "Исключить из лобби" },
            new ItemDropInfo() { type = "OPERATION", subtype = "CHAT", label = "Личн. чат" },
        };
    }

    private void UpdateRoommate()
    {
        // Rebuilds every slot from scratch on each call. It destroys the old children of both team
        // containers and the list parent, fills both sides with empty placeholders, swaps in a
        // roommate item at each player's slot, and finally parents the left and right arrays into
        // their containers in slot order.
        if (!IsSupport(RoomFunc.NormalRoommate))
            return;

        long selfId = PlayerSystem.roleId;
        Transform leftTeam = m_tran.Find("pageframe/Camp1/content");
        Transform rightTeam = m_tran.Find("pageframe/Camp2/content");

        // 显示左右队伍的各5个人，无人显示空roomspace
        GameObject[] ospLeft = new GameObject[5];
        // These size-5 arrays are kept only by zombie rooms of up to 10 players; every other case
        // below replaces them with arrays sized for the room.
        GameObject[] ospRight = new GameObject[5];

        // 销毁所有子节点，即销毁原有的队列
        foreach (Transform oldMate in leftTeam)
            UnityEngine.Object.Destroy(oldMate.gameObject);
        foreach (Transform oldMate in rightTeam)
            UnityEngine.Object.Destroy(oldMate.gameObject);

        m_mates = new List<ItemRoommate>();

        // 重建列表toggle控件
        ToggleGroup roomMatesGroup = m_goPopListAnchor.GetComponent<ToggleGroup>();
        m_camp1 = 0;
        m_camp2 = 0;

        List<GameObject> childrenList = new List<GameObject>();
        foreach (Transform childTran in m_roomParent)
            childrenList.Add(childTran.gameObject);
        for (int i = 0; i < childrenList.Count; ++i)
            GameObject.Destroy(childrenList[i]);

        // 是僵尸模式
        bool zombie = false;
        // These rules count as zombie modes and get fixed side sizes instead of max_player / 2.
        switch(RoomModel.RoomInfo.rule)
        {
            case "zombie":
            case "zombie_hero":
            case "zombie_ultimate":
                zombie = true;
                break;
        }

        // 初始化空闲成员节点
        if (zombie)
        {// 僵尸模式
            // Zombie rooms of up to 10 players always show 5 placeholders per side, whatever
            // max_player is.
            if (RoomModel.RoomInfo.max_player <= 10)
            {
                for (int i = m_camp1; i < 5; ++i)
                {
                    ItemRoomspace roommate = ResourceManager.LoadUI("UI/Room/ItemRoomspace").AddComponent<ItemRoomspace>();
                    ospLeft[i] = roommate.gameObject;
                }
                for (int i = m_camp2; i < 5; ++i)
                {
                    ItemRoomspace roommate = ResourceManager.LoadUI("UI/Room/ItemRoomspace").AddComponent<ItemRoomspace>();
                    roommate.m_camp = 2;
                    roommate.SetCampColor(2);
                    ospRight[i] = roommate.gameObject;
                }
            }
            else
            { // 8人僵尸 4V8V8
                // Larger zombie rooms use 8 compact slots per side.
                ospLeft = new GameObject[8];
                ospRight = new GameObject[8];

                for (int i = m_camp1; i < 8; ++i)
                {
                    ItemRoomspace8 roommate = ResourceManager.LoadUI("UI/Room/ItemRoomspace8").AddComponent<ItemRoomspace8>();
                    ospLeft[i] = roommate.gameObject;
                }
                for (int i = m_camp2; i < 8; ++i)
                {
                    ItemRoomspace8 roommate = ResourceManager.LoadUI("UI/Room/ItemRoomspace8").AddComponent<ItemRoomspace8>();
                    roommate.m_camp = 2;
                    roommate.SetCampColor(2);
                    ospRight[i] = roommate.gameObject;
                }
            }
        }
        else
        {// 非僵尸模式
            // Integer division sets the side size, so max_player 10 gives 5 per side and an odd
            // value such as 9 gives 4.
            ospLeft = new GameObject[RoomModel.RoomInfo.max_player / 2];
            ospRight = new GameObject[RoomModel.RoomInfo.max_player / 2];

            if (RoomModel.RoomInfo.max_player <= 10)
            {
                for (int i = m_camp1; i < RoomModel.RoomInfo.max_player / 2; ++i)
                {
                    ItemRoomspace roommate = ResourceManager.LoadUI("UI/Room/ItemRoomspace").AddComponent<ItemRoomspace>();
                    ospLeft[i] = roommate.gameObject;
                }
                for (int i = m_camp2; i < RoomModel.RoomInfo.max_player / 2; ++i)
                {
                    ItemRoomspace roommate = ResourceManager.LoadUI("UI/Room/ItemRoomspace").AddComponent<ItemRoomspace>();
                    roommate.m_camp = 2;
                    roommate.SetCampColor(2);
                    ospRight[i] = roommate.gameObject;
                }
            }
            else
            { // 16V16排位赛
                // Rooms over 10 players use the compact ItemRoomspace8 placeholders.
                for (int i = m_camp1; i < RoomModel.RoomInfo.max_player / 2; ++i)
                {
                    ItemRoomspace8 roommate = ResourceManager.LoadUI("UI/Room/ItemRoomspace8").AddComponent<ItemRoomspace8>();
                    ospLeft[i] = roommate.gameObject;
                }
                for (int i = m_camp2; i < RoomModel.RoomInfo.max_player / 2; ++i)
                {
                    ItemRoomspace8 roommate = ResourceManager.LoadUI("UI/Room/ItemRoomspace8").AddComponent<ItemRoomspace8>();
                    roommate.m_camp = 2;
                    roommate.SetCampColor(2);
                    ospRight[i] = roommate.gameObject;
                }
            }
        }

        // 根据model数据结构创建itemRoommate
        foreach (p_player_info playerInfo in RoomModel.RoomInfo.players)
        {
            // Positions alternate sides: pos 1 gives camp 0 (left), pos 2 gives camp 1 (right),
            // pos 3 gives camp 0. Pos must be at least 1, or both camp and slot index become
            // invalid.
            int camp = (playerInfo.pos - 1) % 2;

            // Rooms of up to 10 players use the full item with area prefix and member styling;
            // larger rooms use ItemRoommate8, which drops the area and always passes MEMBER_NONE.
            if (RoomModel.RoomInfo.max_player <= 10)
            {
                GameObject item = ResourceManager.LoadUI("UI/Room/ItemRoommate");
                ItemRoommate itemRoommate = item.AddComponent<ItemRoommate>();
                itemRoommate.m_camp = camp;
                itemRoommate.m_txtName.text = PlayerSystem.GetAreaFull(playerInfo.area) + PlayerSystem.GetRoleNameFull(playerInfo.name, playerInfo.id);
                itemRoommate.m_iHead = playerInfo.icon;
                ExtendFuncHelper.SetSprite(itemRoommate.m_imgHead, ResourceManager.LoadRoleIcon(playerInfo.icon, camp), "");
                MemberManager.MEMBER_TYPE mtype = (MemberManager.MEMBER_TYPE)playerInfo.vip_level;
                Vector3 position = itemRoommate.m_goPlayerName.GetComponent<RectTransform>().anchoredPosition;
                itemRoommate.setVipInfo(mtype, playerInfo.level, playerInfo.honor);

                // The head frame uses the higher of the player's hero_type and the card tied to
                // their VIP level; for example hero_type 1 with a VIP card of 3 shows card 3.
                EnumHeroCardType heroCardType = (EnumHeroCardType)playerInfo.hero_type;
                int cardtype = VipDataManager.Instance.GetHeadBgHeroCard(playerInfo.vip_level);
                heroCardType = cardtype > (int)heroCardType ? (EnumHeroCardType)cardtype : heroCardType;
                itemRoommate.SetHeroCardHead((int)heroCardType);

                itemRoommate.m_iLvl = playerInfo.level;
                itemRoommate.m_txtLv.text = playerInfo.level.ToString();
                ExtendFuncHelper.SetSprite(itemRoommate.m_imgArmy, ResourceManager.LoadArmyIcon(playerInfo.level), "");
                if (playerInfo.id == RoomModel.RoomInfo.leader)
                    itemRoommate.IsHost = true;
                if (playerInfo.id == selfId)
                {
                    m_self = itemRoommate;
                    // The local player's own toggle is disabled so it can never be selected for
                    // the operation list.
                    itemRoommate.gameObject.GetComponent<Toggle>().enabled = false;
                }
                itemRoommate.SetState(playerInfo.ready, playerInfo.fight);
                itemRoommate.m_iPlayerId = playerInfo.id;

                // 给需要的对象加点击回调函数
                if (IsPlayer && itemRoommate.m_iPlayerId > 0 && itemRoommate.m_iPlayerId != selfId)
                {
                    UGUIClickHandler.Get(item).onPointerClick += OnClickOperation;
                    item.GetComponent<Toggle>().group = roomMatesGroup;
                }
                
                // 队伍corlor
                itemRoommate.SetCampColor(camp + 1);

                // 给自己名字高亮
                if (itemRoommate.m_iPlayerId == selfId)
                {
                    itemRoommate.m_txtName.color = new Color32(134,253,131,255);
                }
                m_mates.Add(itemRoommate);

                // 称号显示
                itemRoommate.title_cnt[0].text = "0";
                itemRoommate.title_cnt[1].text = "0";
                for (int i = 0; i < itemRoommate.m_title.Length; ++i)
                {
                    // 如果未获得过称号
                    if (playerInfo.titles.Length <= 2)
                    {
                        // 如果为空,则都显示图标
                        ExtendFuncHelper.SetSprite(itemRoommate.m_title[0], ResourceManager.LoadSprite("PlayerInfo", ConfigTitle.GetIcon("mvp", 1)), "");
                        itemRoommate.m_title[0].SetNativeSize();
                        itemRoommate.m_title[0].transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                        itemRoommate.title_cnt[0].text = playerInfo.mvp.ToString();

                        ExtendFuncHelper.SetSprite(itemRoommate.m_title[1], ResourceManager.LoadSprite("PlayerInfo", ConfigTitle.GetIcon("gold_ace", 1)), "");
                        itemRoommate.m_title[1].SetNativeSize();
                        itemRoommate.m_title[1].transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                        itemRoommate.title_cnt[1].text = playerInfo.gold_ace.ToString();

                    }
                    else
                    {
                        ExtendFuncHelper.SetSprite(itemRoommate.m_title[i], ResourceManager.LoadSprite("PlayerInfo", ConfigTitle.GetIcon(playerInfo.titles[i].title, playerInfo.titles[i].type)), "");
                        itemRoommate.m_title[i].SetNativeSize();
                        itemRoommate.m_title[i].transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                        itemRoommate.title_cnt[i].text = playerInfo.titles[i].cnt.ToString();
                    }
                }

                // 替换空roomspace
                int idx = (playerInfo.pos - 1) / 2;
                if (camp == 0)
                {
                    UnityEngine.Object.Destroy(ospLeft[idx]);
                    ospLeft[idx] = itemRoommate.gameObject;
                }
                else
                {
                    UnityEngine.Object.Destroy(ospRight[idx]);
                    ospRight[idx] = itemRoommate.gameObject;
                }
            }
            else
            {
                GameObject item = ResourceManager.LoadUI("UI/Room/ItemRoommate8");
                ItemRoommate8 itemRoommate = item.AddComponent<ItemRoommate8>();
                itemRoommate.m_camp = camp;
                itemRoommate.m_txtName.text = PlayerSystem.GetRoleNameFull(playerInfo.name, playerInfo.id);
                itemRoommate.m_iHead = playerInfo.icon;
                ExtendFuncHelper.SetSprite(itemRoommate.m_imgHead, ResourceManager.LoadRoleIcon(playerInfo.icon, camp), "");
                MemberManager.MEMBER_TYPE mtype = (MemberManager.MEMBER_TYPE)playerInfo.vip_level;
                Vector3 position = itemRoommate.m_goPlayerName.GetComponent<RectTransform>().anchoredPosition;
                itemRoommate.setVipInfo(MemberManager.MEMBER_TYPE.MEMBER_NONE, playerInfo.level, playerInfo.honor);

                EnumHeroCardType heroCardType = (EnumHeroCardType)playerInfo.hero_type;
                int cardtype = VipDataManager.Instance.GetHeadBgHeroCard(playerInfo.vip_level);
                heroCardType = cardtype > (int)heroCardType ? (EnumHeroCardType)cardtype : heroCardType;
                itemRoommate.SetHeroCardHeadV8((int)heroCardType);
                itemRoommate.m_iLvl = playerInfo.level;
                itemRoommate.m_txtLv.text = playerInfo.level.ToString();
                ExtendFuncHelper.SetSprite(itemRoommate.m_imgArmy, ResourceManager.LoadArmyIcon(playerInfo.level), "");
                if (playerInfo.id == RoomModel.RoomInfo.leader)
                    itemRoommate.IsHost = true;
                if (playerInfo.id == selfId)
                {
                    m_self = itemRoommate;
                    itemRoommate.gameObject.GetComponent<Toggle>().enabled = false;
                }
                itemRoommate.SetState(playerInfo.ready, playerInfo.fight);
                itemRoommate.m_iPlayerId = playerInfo.id;

                // 给需要的对象加点击回调函数
                if (itemRoommate.m_iPlayerId > 0 && itemRoommate.m_iPlayerId != selfId)
                {
                    UGUIClickHandler.Get(item).onPointerClick += OnClickOperation;
                    item.GetComponent<Toggle>().group = roomMatesGroup;
                }

                // 队伍corlor
                itemRoommate.SetCampColor(camp + 1);

                // 给自己名字高亮
                if (itemRoommate.m_iPlayerId == selfId)
                {
                    itemRoommate.m_txtName.color = new Color32(134, 253, 131, 255);
                }
                m_mates.Add(itemRoommate);

                // 替换空roomspace
                int idx = (playerInfo.pos - 1) / 2;
                if (camp == 0)
                {
                    UnityEngine.Object.Destroy(ospLeft[idx]);
                    ospLeft[idx] = itemRoommate.gameObject;
                }
                else
                {
                    UnityEngine.Object.Destroy(ospRight[idx]);
                    ospRight[idx] = itemRoommate.gameObject;
                }
            }
        }

        // 将左右列表放进panel
        for (int i = 0; i < ospLeft.Length; ++i)
        {
            ExtendFuncHelper.SetUILocation(ExtendFuncHelper.GetRectTransform(ospLeft[i].gameObject), leftTeam);
            ExtendFuncHelper.SetUILocation(ExtendFuncHelper.GetRectTransform(ospRight[i].gameObject), rightTeam);
        }
    }

    protected void OnClickOperation(GameObject target, PointerEventData eventdata)
    {
        // ItemRoommate8 items are stored where ItemRoommate is expected, so the lookup also finds
        // the compact items; placeholders carry neither and are ignored.
        ItemRoommate itemRoommate = target.GetComponent<ItemRoommate>();
        if (itemRoommate == null)
            return;

        m_selRoomMate = itemRoommate;
        // Outside channel 8, the menu depends on whether the local player is room host; in channel
        // 8 it depends on CorpsDataManager.IsLeader. The list is parented to the hall panel and
        // anchored at the clicked item, and the catch-all panel is then armed to close it.
        if (RoomModel.RoomInfo.channel != 8)
            UIManager.ShowDropList(m_self.IsHost ? m_hostOpArr : m_guestOpArr, OnOpListItemSelected, UIManager.GetPanel<PanelHall>().transform, target, 220, 30, UIManager.DropListPattern.Ex);
        else
            UIManager.ShowDropList(CorpsDataManager.IsLeader() ? m_leaderOpArr : m_guestOpArr, OnOpListItemSelected, UIManager.GetPanel<PanelHall>().transform, target, 220, 30, UIManager.DropListPattern.Ex);
        
        SetPopListPanelCallBack(true, OnClickBeyoundPopList);
    }

    private void SetPopListPanelCallBack(bool value, UGUIClickHandler.PointerEvetCallBackFunc func)
    {
        // Each call with true adds one more subscription and each call with false removes one, so
        // opening and closing must stay paired or clicks outside would run the handler several
        // times.
        if (IsSupport(RoomFunc.NormalRoommate))
        {
            ExtendFuncHelper.TrySetActive(m_goPopListPanel, value);
            if (value)
                UGUIClickHandler.Get(m_goPopListPanel).onPointerClick += func;
            else
                UGUIClickHandler.Get(m_goPopListPanel).onPointerClick -= func;
        }
    }

    private void OnOpListItemSelected(ItemDropInfo data)
    {
        // Acts only while a roommate is selected, then clears the selection and disarms the
        // catch-all panel, whichever action was chosen.
        if (m_selRoomMate == null)
            return;

        if (data.subtype == "CHANGE")
        {
            NetLayer.Send(new tos_room_leader() { id = m_selRoomMate.m_iPlayerId });
        }
        else if (data.subtype == "KICK")
        {
            NetLayer.Send(new tos_room_kick_player() { id = m_selRoomMate.m_iPlayerId });
        }
        else if (data.subtype == "LOOKUP")
        {
            PlayerFriendData.ViewPlayer(m_selRoomMate.m_iPlayerId);
        }
        else if (data.subtype == "ADDFRIEND")
        {
            PlayerFriendData.AddFriend(m_selRoomMate.m_iPlayerId);
        }
        else if (data.subtype == "CHAT")
        {
            // The private chat record is built from the item's UI fields, so the name includes any
            // area prefix shown in rooms of up to 10 players.
            PlayerRecord playerRecord = new PlayerRecord()
            {
                m_iPlayerId = m_selRoomMate.m_iPlayerId,
                m_strName = m_selRoomMate.m_txtName.text,
                m_iLevel = m_selRoomMate.m_iLvl,
                m_bOnline = true,
                m_isFriend = PlayerFriendData.singleton.isFriend(m_selRoomMate.m_iPlayerId),
                m_iHead = m_selRoomMate.m_iHead,
            };
            ChatMsgTips info = new ChatMsgTips()
            {
                m_rcd = playerRecord,
                m_eChannel = CHAT_CHANNEL.CC_PRIVATE,
            };
            UIManager.PopChatPanel<PanelChatSmall>(new object[] { info });
        }

        m_selRoomMate = null;
        SetPopListPanelCallBack(false, OnClickBeyoundPopList);
    }

    private void OnClickBeyoundPopList(GameObject target, PointerEventData eventdata)
    {
        // A click outside the drop list closes it and removes this handler, so the next menu
        // starts with a single subscription.
        SetPopListPanelCallBack(false, OnClickBeyoundPopList);
        UIManager.HideDropList();
    }

    protected void Toc_player_view_player(toc_player_view_player data)
    {
        // 如果左侧面板没有开的话
        if (!UIManager.IsOpen<PanelMainPlayerInfo>())
        {
            UIManager.PopPanel<PanelMainPlayerInfo>(new object[] { data, UIManager.CurContentPanel }, true, this, LayerType.Chat, 0.75f);
        }
    }


    // 地图文件
    private void InitMap()
    {
        // The download progress widgets are optional and may stay null. The arrow buttons change
        // the map and send the rule at once. The full-list button opens the selection panel only
        // when mapList, rebuilt by UpdateMode, has entries.
        if (!IsSupport(RoomFunc.SmallMap))
            return;

        m_imgSmallMap = m_tran.Find("optionframe/smallMap/map").GetComponent<Image>();
        m_txtMapName = m_tran.Find("optionframe/smallMap/mapname").GetComponent<Text>();
        m_goLeftMap = m_tran.Find("optionframe/btnLeftMap").gameObject;
        m_goRightMap = m_tran.Find("optionframe/btnRightMap").gameObject;
        m_goShowAllMap = m_tran.Find("optionframe/btnShowAllMap").gameObject;
        m_triangleImage = m_tran.Find("optionframe/btnShowAllMap/Image").gameObject;
        if(m_tran.Find("optionframe/smallMap/dlPg"))
            m_goDownloadPg = m_tran.Find("optionframe/smallMap/dlPg").gameObject;
        if(m_tran.Find("optionframe/smallMap/dlPg/value"))
            m_imgDownloadPg = m_tran.Find("optionframe/smallMap/dlPg/value").GetComponent<Image>();
        UGUIClickHandler.Get(m_goLeftMap).onPointerClick += (go, eventdata) =>
        {
            ChangeMap(false);
            ApplyRoomRule();
        };
        UGUIClickHandler.Get(m_goRightMap).onPointerClick += (go, eventdata) =>
        {
            ChangeMap(true);
            ApplyRoomRule();
        };
        UGUIClickHandler.Get(m_goShowAllMap).onPointerClick += (go,eventdata) =>
        {
            if (mapList.Count > 0)
            {
                int curMapID = RoomModel.RoomInfo.map;
                UIManager.PopPanel<PanelMapSelect>(new object[] { this.mapList, m_modeName, curMapID }, true, null, LayerType.POP, 0.75f);
            }
        };

        // The arrow indicator stays hidden until UpdateMap shows it to the host.
        ExtendFuncHelper.TrySetActive(m_triangleImage, false);

        if (IsSupport(RoomFunc.FightState))
            m_fightstate = m_tran.Find("optionframe/fightstate/fight").GetComponent<Text>();
    }

    /// <summary>
    /// Cache of the last CRC check. OnProgressCallBack sets the id to 0 after a download finishes,
    /// which forces a fresh check for any real map id.
    /// </summary>
    private int m_lastCheckMapId;
    private bool m_lastCheckMapResult;

    bool CheckMapCRC(int mapid)
    {
        // On non-mobile platforms maps are always treated as current. On mobile the CRC of the
        // map's asset files is checked once per map id and the result is reused until the id
        // changes or the cache is cleared.
        if (!Driver.isMobilePlatform)
            return true;
        
        if (mapid == m_lastCheckMapId)
            return m_lastCheckMapResult;

        m_lastCheckMapId = mapid;
        m_lastCheckMapResult = ResourceManager.CheckOutsideAssetsCrc(GetMapDependAssets(mapid));
        return m_lastCheckMapResult;
    }

    int GetMapSize(int mapid)
    {
        // Size reported by ResourceManager for all asset paths of the map, shown in the download
        // prompt.
        return ResourceManager.GetAssetsSize(GetMapDependAssets(mapid));
    }

    string[] GetMapDependAssets(int mapid)
    {
        // Always returns four paths: scene, scene prefab, lightmap and light probe. The fourth is
        // an empty string when the map list has no light-probe entry for the map.
        string path1 = "Scenes/" + PathHelper.GetBattleScenePath(mapid);
        string path2 = PathHelper.GetScenePrefabPath(mapid);
        string path3 = PathHelper.GetLightMapPath(mapid);
        string path4 = "";
        ConfigMapListLine line = ConfigManager.GetConfig<ConfigMapList>().GetLine(mapid.ToString());
        if (line != null && !line.LightProbe.IsNullOrEmpty())
            path4 = PathHelper.GetLightProbePath(mapid, line.LightProbe);
        string[] strRet = { path1, path2, path3, path4 };
        return strRet;
    }

    private void UpdateMap()
    {
        if (!IsSupport(RoomFunc.SmallMap))
            return;

        toc_room_info info = RoomModel.RoomInfo;
        ConfigMapList confMap = ConfigManager.GetConfig<ConfigMapList>();

        // Recomputed on every refresh, so a finished download clears the flag once the CRC cache
        // is reset.
        MapNeedUpdate = !CheckMapCRC(RoomModel.RoomInfo.map);
        // For a non-host, an outdated map withdraws ready. Once the map is current, the ready
        // state is brought back to UserChooseReady; for example a player who pressed ready during
        // a download becomes ready when the download ends.
        if (!IsHost)
        {
            if (MapNeedUpdate && IsReady)
                NetLayer.Send(new tos_room_ready() { ready = false });
            else if (!MapNeedUpdate && UserChooseReady != IsReady)
                NetLayer.Send(new tos_room_ready() { ready = UserChooseReady });
        }

        // Falls back to the unknown preview when no sprite exists or the map still needs an
        // update.
        Sprite spriteMap = ResourceManager.LoadSprite("SmallMap", info.map.ToString());
        if (spriteMap == null || MapNeedUpdate)
            spriteMap = ResourceManager.LoadSprite("SmallMap", "unknown");

        ExtendFuncHelper.SetSprite(m_imgSmallMap, spriteMap, "");

        if (m_goDownloadPg)
            ExtendFuncHelper.TrySetActive(m_goDownloadPg, MapDownloading);

        ConfigMapListLine item = confMap.GetLine(info.map.ToString());

        if (MapDownloading)
        {
            // Progress is read from the shared download dictionary under the map id as a string.
            // The (int) cast truncates, so 0.456 shows as 45.
            DownloadAssetsInfo dlInfo = ExtendFuncHelper.GetValue(ResourceManager.DownloadProgressDic, RoomModel.RoomInfo.map.ToString(), null);
            if (m_imgDownloadPg)
                m_imgDownloadPg.fillAmount = dlInfo.Progress;
            m_txtMapName.text = "Загрузка" + (int)(dlInfo.Progress * 100) + "%";
        }
        else
        {
            m_txtMapName.text = item != null ? item.MapName : "Неизвестно";
        }

        // A map id missing from the local map list produces a tip asking the user to restart and
        // update.
        if (item == null)
        {
            UIManager.ShowTipPanel(" перезапустите игру и обновите ее");
        }

        // Only the host sees the controls for changing the map.
        ExtendFuncHelper.TrySetActive(m_goRightMap, IsHost);
        ExtendFuncHelper.TrySetActive(m_goLeftMap, IsHost);
        ExtendFuncHelper.TrySetActive(m_triangleImage, IsHost);

        // Locates the room's map in the configuration array; m_mapIndex keeps its old value when
        // the map has no configuration line.
        for (int i = 0; i < confMap.m_dataArr.Length; ++i)
        {
            if (item != null && item.MapId == confMap.m_dataArr[i].MapId)
            {
                m_mapIndex = i;
                break;
            }
        }

        if (IsSupport(RoomFunc.FightState))
        {        
            // States 1, 2 and 3 map to waiting, in battle and ending soon; any other state leaves
            // the text unchanged.
            if (info.state == 1)
            {
                m_fightstate.text = "Ожидание";
            }
            else if(info.state == 2)
            {
                m_fightstate.text = "В бою";
            }
            else if(info.state == 3)
            {
                m_fightstate.text = "Скоро завершится";
            }
        }
    }

    private void Update_Map()
    {
        // Per-frame refresh of the progress text while downloading; a missing dictionary entry
        // counts as 0%.
        if (MapDownloading)
        {
            string key = RoomModel.RoomInfo.map.ToString();
            float fProgress = ResourceManager.DownloadProgressDic.ContainsKey(key) ? ResourceManager.DownloadProgressDic[key].Progress : 0;
            if (m_imgDownloadPg)
                m_imgDownloadPg.fillAmount = fProgress;

            m_txtMapName.text = "Загрузка" + (int)(fProgress * 100) + "%";
        }
    }

    private void ChangeMap(bool nextMap)
    {
        ConfigMapListLine[] arr = ConfigManager.GetConfig<ConfigMapList>().m_dataArr;
        int iDir = nextMap ? 1 : -1;

        // Searches cyclically from the current index in the chosen direction, skipping maps the
        // rule cannot use and maps hidden in custom rooms. Adding arr.Length * 2 keeps the sum
        // non-negative: with 5 maps, index 0 and direction -1, the first candidate is (0 - 1 + 10)
        // % 5 = 4. If no map qualifies, the index stays put.
        for (int i = 0; i < arr.Length * 2; ++i)
        {
            int n = ((m_mapIndex + (i + 1) * iDir) + arr.Length * 2) % arr.Length;
            if (arr[n].isCanUse(m_roomRule.rule))
                if (!(RoomModel.ChannelType == ChannelTypeEnum.custom && arr[n].HideInUserDefine))
                {
                    m_mapIndex = n;
                    break;
                }
        }
        // MapId is stored as a string in the configuration and must parse as an integer.
        m_roomRule.map = int.Parse(arr[m_mapIndex].MapId);
    }

    private void curModeMapList()
    {
        // Uses the same filters as ChangeMap, so the selection panel lists exactly the maps the
        // arrows can reach.
        mapList.Clear();
        ConfigMapListLine[] items = ConfigManager.GetConfig<ConfigMapList>().m_dataArr;
        for(int i=0;i<items.Length;i++)
        {
            if(items[i].isCanUse(m_roomRule.rule))
            {
                if (!(RoomModel.ChannelType == ChannelTypeEnum.custom && items[i].HideInUserDefine))
                    mapList.Add(items[i]);
            }
        }
    }

    private List<ConfigMapListLine> mapList = new List<ConfigMapListLine>();

    // 自动踢人
    private float m_lastActiveTime;
    private int m_cfgRemindTime;
    private int m_cfgRemindKickTime;

    private void InitAutoKick()
    {
        // Both values are seconds from the misc configuration: idle time before the warning, and
        // the extra time before removal.
        m_cfgRemindTime = ConfigMisc.GetInt("room_idle_remind");
        m_cfgRemindKickTime = ConfigMisc.GetInt("room_idle_remind_kick");
    }

    private void Update_AutoKick()
    {
        // Activity means any key press, spectating, or being a ready non-host, since those users
        // are not blocking the room.
        if (Input.anyKeyDown || IsViewing || (!IsHost && IsReady))
            m_lastActiveTime = Time.realtimeSinceStartup;

        // With remind 60 and kick 30, the warning appears from 60 seconds of idleness, shown only
        // while no tip panel is open. Past 90 seconds the player is sent back to the previous
        // panel.
        if (IsSupport(RoomFunc.AutoKick) && Time.realtimeSinceStartup > m_lastActiveTime + m_cfgRemindTime)
        {
            if (Time.realtimeSinceStartup > m_lastActiveTime + m_cfgRemindTime + m_cfgRemindKickTime)
            {
                UIManager.ShowTipPanel("Вы были перемещены в лобби за бездействие");

                UISystem.isNormalBack = true;
                UIManager.BackPanel();
            }
            else if (!UIManager.IsOpen<PanelTip>())
            {
                UIManager.ShowTipPanel("Через" + m_cfgRemindTime + " сек. бездействия вы вернетесь в лобби", null, null, false, false);
            }
        }
    }


    // 观战
    private bool m_isspchat;
    /// <summary>
    /// Visual lines currently in the spectator chat bubble. A message counts 2 lines when its
    /// preferred height exceeds 40 and 1 otherwise, and the total is kept at 4 or below.
    /// </summary>
    private int m_lines;
    /// <summary>
    /// Spectator chat lines, oldest first.
    /// </summary>
    private List<Text> m_texts;
    private GameObject m_spchat;
    private GameObject m_chatclose;
    private GameObject m_spchatbubble;
    private GameObject m_chattxt;
    private Text m_spnum;
    private GameObject m_sptxt;
    private GameObject m_spchatimage;
    private float m_spchatTime;

    public Button m_btnChangeMode;
    public Text m_txtChangeMode;

    private Text m_sps;

    private void InitViewing()
    {
        if (!IsSupport(RoomFunc.Viewing))
            return;

        // Spectator chat starts enabled with an empty bubble.
        m_isspchat = true;
        m_lines = 0;
        m_texts = new List<Text>();
        m_sptxt = m_tran.Find("optionframe/viewing").gameObject;
        m_spnum = m_tran.Find("optionframe/viewnum").GetComponent<Text>();
        m_btnChangeMode = m_tran.Find("optionframe/fightstate/change_mod").GetComponent<Button>();
        m_txtChangeMode = m_tran.Find("optionframe/fightstate/change_mod/Text").GetComponent<Text>();
        m_spchat = m_tran.Find("optionframe/spector").gameObject;
        m_chatclose = m_tran.Find("optionframe/spector/chatclose").gameObject;
        ExtendFuncHelper.TrySetActive(m_chatclose, false);
        m_spchatbubble = m_tran.Find("optionframe/spchat/Image").gameObject;
        m_spchatimage = m_tran.Find("optionframe/spchat").gameObject;
        m_chattxt = m_tran.Find("optionframe/spchat/Image/chat").gameObject;
        m_sps = m_tran.Find("optionframe/spector/num").GetComponent<Text>();
        UGUIClickHandler.Get(m_btnChangeMode.gameObject).onPointerClick += OnChangeModeClick;

        UGUIClickHandler.Get(m_spchat).onPointerClick += OnClickSpchat;
    }

    private void OnClickSpchat(GameObject target, PointerEventData eventData)
    {
        // Flips the flag that Update_Viewing uses to hide the bubble. Both branches toggle the
        // bubble and the close icon and show a tip chosen from the new state of the close icon.
        m_isspchat = !m_isspchat;
        if (m_isspchat)
        {
            ExtendFuncHelper.TrySetActive(m_spchatimage, !m_spchatimage.activeSelf);
            ExtendFuncHelper.TrySetActive(m_chatclose, !m_chatclose.activeSelf);
            TipsManager.Instance.showTips(!m_chatclose.activeSelf ? "Вы открыли сообщения зрителей" : "Вы скрыли сообщения зрителей");
        }
        else
        {
            ExtendFuncHelper.TrySetActive(m_spchatimage, !m_spchatimage.activeSelf);
            ExtendFuncHelper.TrySetActive(m_chatclose, !m_chatclose.activeSelf);
            TipsManager.Instance.showTips(!m_chatclose.activeSelf ? "Вы открыли сообщения зрителей" : "Вы скрыли сообщения зрителей");
        }
    }

    private void OnChangeModeClick(GameObject target, PointerEventData eventData)
    {
        // Asks the server to switch sides of the spectator line: a player asks to spectate and a
        // spectator asks to play.
        NetLayer.Send(new tos_room_change_spectator() { spectator = !IsViewing });
    }

    private void Update_Viewing()
    {
        if (!IsSupport(RoomFunc.Viewing))
            return;

        // The bubble is shown only while it holds lines and spectator chat is enabled.
        ExtendFuncHelper.TrySetActive(m_spchatimage, m_texts.Count > 0 && m_isspchat);
        // Once 3 seconds have passed since the last message, one line is dropped each frame,
        // because m_spchatTime is not refreshed by removal. The line count falls by the same
        // amount that line added.
        if (Time.realtimeSinceStartup - m_spchatTime >= 3 && m_texts.Count > 0)
        {
            if (m_texts[0].preferredHeight > 40)
                m_lines -= 2;
            else
                m_lines -= 1;
            UnityEngine.Object.Destroy(m_texts[0].gameObject);
            m_texts.RemoveAt(0);
        }
    }

    private void UpdateViewing()
    {
        if (!IsSupport(RoomFunc.Viewing))
            return;

        // The spectator icon appears only while at least one spectator is present; the counts are
        // shown against a fixed 50.
        ExtendFuncHelper.TrySetActive(m_spchat, RoomModel.RoomInfo.spectators.Length > 0);
        m_txtChangeMode.text = IsViewing ? "Войти в бой" : "Просмотр";
        ExtendFuncHelper.TrySetActive(m_sptxt.gameObject, IsViewing);
        ExtendFuncHelper.TrySetActive(m_spnum.gameObject, IsViewing);
        m_spnum.text = string.Format("Сейчас Зрителей: {0}/50", RoomModel.RoomInfo.spectators.Length);
        m_sps.text = string.Format("Зрители ({0}/50)", RoomModel.RoomInfo.spectators.Length);
    }


    // 聊天
    private InputField m_chat;
    private ItemDropInfo[] m_commonSpeakArr;

    private void InitChat()
    {
        if (!IsSupport(RoomFunc.Chat))
            return;

        // The fixed input field raises onEndEdit, which sends the message.
        m_chat = m_tran.Find("pageframe/chatInput").GetComponent<InputField>();
        m_chat.gameObject.AddComponent<InputFieldFix>().onEndEdit += OnBtnChatClick;

        m_commonSpeakArr = new ItemDropInfo[]
        {
            new ItemDropInfo() { type = "", subtype = "", label = "Вперед, вперед!" },
            new ItemDropInfo() { type = "", subtype = "", label = "Исключите не готовых игроков!" },
            new ItemDropInfo() { type = "", subtype = "", label = "Можно ли менять карту?" },
            new ItemDropInfo() { type = "", subtype = "", label = "Подходит ли этот режим?" },
            new ItemDropInfo() { type = "", subtype = "", label = "Подождите меня, спасибо!" },
        };
        UGUIClickHandler.Get(m_tran.Find("pageframe/btnCommonSpeak")).onPointerClick += OnBtnCommonSpeakClick;
    }

    void OnBtnChatClick(string content)
    {
        // Every newline and every space is removed, so words are joined together. An empty result
        // sends nothing and leaves the input text as it was.
        content = content.Replace("\n", "");
        content = content.Replace(" ", "");
        if (content == "")
            return;

        NetLayer.Send(new tos_room_chat() { msg = WordFiterManager.Fiter(content) });
        m_chat.text = "";
    }

    void OnBtnCommonSpeakClick(GameObject target, PointerEventData eventData)
    {
        // The chosen quick phrase label is sent as the chat message.
        UIManager.ShowDropListUp(m_commonSpeakArr, (info) =>
        {
            NetLayer.Send(new tos_room_chat() { msg = info.label });
        }, m_tran, target, 130, 50, UIManager.DropListPattern.Normal);
    }

    protected void Toc_room_chat_msg(toc_room_chat_msg proto)
    {
        if (!IsSupport(RoomFunc.Chat))
            return;

        string name = proto.name;
        string msg = proto.msg;

        // 发送者是房间内玩家时，在其头像旁显示
        if (GetMate(proto.id) != null)
        {
            AddInChatList(new chatRecord() { msg = proto.msg, id = proto.id, startTime = Time.time });
            CheckShowChat();
            return;
        }
        // 否则在观战聊天框显示
        GameObject newtxt = UIHelper.Instantiate(m_chattxt);
        if (newtxt != null)
        {
            Text txt = newtxt.GetComponent<Text>();
            txt.text = "<color=#70e1f9ff>[" + PlayerSystem.GetRoleNameFull(name, proto.id) + "]</color>" + msg;
            ExtendFuncHelper.TrySetActive(newtxt, true);
            newtxt.transform.SetParent(m_spchatbubble.transform);
            newtxt.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            // The text must be parented and scaled before preferredHeight is read, because the
            // height depends on layout.
            float height = txt.preferredHeight; //生成之后会有一个控件高度的计算返回值为，字符高度
            int newlines = height > 40 ? 2 : 1;
            // Oldest lines are removed until the new message fits in 4 lines. For example, with 3
            // lines used and a new 2-line message, removing a 1-line message leaves 2, and 2 + 2
            // fits.
            if (m_lines + newlines > 4)
            {
                while (m_lines + newlines > 4)
                {
                    if (m_texts[0].preferredHeight > 40)
                        m_lines -= 2;
                    else
                        m_lines -= 1;

                    UnityEngine.Object.Destroy(m_texts[0].gameObject);
                    m_texts.RemoveAt(0);
                }
            }
            m_lines += newlines;
            m_texts.Add(txt);
        }
        m_spchatTime = Time.realtimeSinceStartup;
    }

    ItemRoommate GetMate(long id)
    {
        // Relies on m_mates matching RoomInfo.players index for index, which holds after
        // UpdateRoommate has run on the same player list. Returns null for ids that are not
        // players.
        p_player_info[] players = RoomModel.RoomInfo.players;
        for (int i = 0; i < players.Length; ++i)
        {
            if (players[i].id == id)
                return m_mates[i];
        }
        return null;
    }


    // 玩家瞄准辅助开关
    private Text m_txtAim;
    private Toggle m_toggleAutoAim;
    private Image m_toggleAutoAimOffImg;
    private Image m_toggleAutoAimOnImg;


    private void InitAutoAim()
    {
        if (!IsSupport(RoomFunc.AutoAim))
            return;

        m_txtAim = m_tran.Find("optionframe/aimtext").GetComponent<Text>();
        m_toggleAutoAim = m_tran.Find("optionframe/toggleAutoAim").GetComponent<Toggle>();
        m_toggleAutoAimOffImg = m_tran.Find("optionframe/toggleAutoAim/offTick").GetComponent<Image>();
        m_toggleAutoAimOnImg = m_tran.Find("optionframe/toggleAutoAim/onTick").GetComponent<Image>();

        // Starts showing auto-aim as on; UpdateAutoAim then applies the server value.
        ExtendFuncHelper.TrySetActive(m_toggleAutoAimOnImg.gameObject, true);
        m_toggleAutoAim.isOn = true;
        m_toggleAutoAimOffImg.enabled = false;
        m_toggleAutoAimOnImg.enabled = true;
        UGUIClickHandler.Get(m_toggleAutoAim.gameObject).onPointerClick += OnAutoAimClick;

    }

    private void OnAutoAimClick(GameObject target, PointerEventData eventData)
    {
        // Ignored while the toggle is not interactable, which UpdateAutoAim sets for non-hosts.
        // Local auto-aim is enabled only when the toggle is on and the battle parameter AutoAim
        // equals 1; the choice is then sent to the server.
        if (!m_toggleAutoAim.interactable)
            return;

        AutoAim.Enable = m_toggleAutoAim.isOn && GlobalBattleParams.singleton.GetBattleParam("AutoAim") == 1;
        m_toggleAutoAimOffImg.enabled = !m_toggleAutoAim.isOn;
        NetLayer.Send(new tos_room_auto_aim() { auto_aim = m_toggleAutoAim.isOn });
    }

    private void UpdateAutoAim()
    {
        if (!IsSupport(RoomFunc.AutoAim))
            return;

        // Hidden for spectators. The server's auto_aim flag overrides the toggle's images and the
        // local AutoAim state on every refresh.
        ExtendFuncHelper.TrySetActive(m_toggleAutoAim.gameObject, !IsViewing);
        ExtendFuncHelper.TrySetActive(m_txtAim.gameObject, !IsViewing);

        m_toggleAutoAim.interactable = IsHost;
        // Non-hosts see the label greyed, matching the disabled toggle.
        m_txtAim.color = IsHost ? new Color(1f, 1f, 1f) : new Color(0.63f, 0.63f, 0.63f);
        m_toggleAutoAimOffImg.enabled = !RoomModel.RoomInfo.auto_aim;
        m_toggleAutoAimOnImg.enabled = RoomModel.RoomInfo.auto_aim;

        AutoAim.Enable = RoomModel.RoomInfo.auto_aim && GlobalBattleParams.singleton.GetBattleParam("AutoAim") == 1;
    }

    private void InitPassword()
    {
        if (!IsSupport(RoomFunc.Password))
            return;

        m_txtPassword = m_tran.Find("optionframe/passwordtext").GetComponent<Text>();
        m_passin = m_tran.Find("optionframe/InputField").gameObject;
        m_ipt = m_tran.Find("optionframe/InputField/Text").GetComponent<Text>();
        m_passimage = m_tran.Find("optionframe/InputField/Image").GetComponent<Image>();
        // The input image stays disabled; clicks on the field open the password popup.
        m_passimage.enabled = false;
        UGUIClickHandler.Get(m_passin).onPointerClick += OnInputPasswordClick;
    }

    private Text m_txtPassword;
    private GameObject m_passin;
    private string m_password;
    private Text m_ipt;
    private Image m_passimage;

    // 密码
    private void OnInputPasswordClick(GameObject target, PointerEventData eventdata)
    {
        // Only the host can edit. The popup is prefilled with the last password set in this
        // session, and its callback stores and sends the new value. Clicks from others do nothing.
        if (IsHost)
        {
            PanelPassward panel = UIManager.PopPanel<PanelPassward>(new object[] { m_password }, true, this, LayerType.POP, 0.75f);
            panel.m_callBack = (s) =>
            {
                m_password = s;
                NetLayer.Send(new tos_room_password() { password = m_password });
            };
        }
    }

    private void UpdatePassword()
    {
        if (!IsSupport(RoomFunc.Password))
            return;

        // Shows only whether the room has a password, never its text.
        m_ipt.text = RoomModel.RoomInfo.password == true ? "Настроено" : "Не настроено";
        ExtendFuncHelper.TrySetActive(m_passin.gameObject, !IsViewing);
        ExtendFuncHelper.TrySetActive(m_txtPassword.gameObject, !IsViewing);
        m_txtPassword.color = IsHost ? new Color(1f, 1f, 1f) : new Color(0.63f, 0.63f, 0.63f);
    }


    // 模式选择
    private string m_modeName = "";

    private Text m_txtModeBtnName;
    private GameObject m_btnModeGo;

    private Text m_modeDisableText;
    private GameObject m_modeDisable;

    private void InitRule()
    {
        if (IsSupport(RoomFunc.ChangeMode))
        {
            m_btnModeGo = m_tran.Find("optionframe/btnMode").gameObject;
            m_txtModeBtnName = m_tran.Find("optionframe/btnMode/Text").GetComponent<Text>();
            // The mode selection panel raises this event with a rule and a player count or level
            // string, which OnRuleChanged applies.
            AddEventListener<string, string>("ui_room_mode_selected", OnRuleChanged);
            UGUIClickHandler.Get(m_btnModeGo).onPointerClick += OnClickSelectMode;
        }

        if (IsSupport(RoomFunc.DisableMode))
        {
            m_modeDisableText = m_tran.Find("optionframe/modename/Text").GetComponent<Text>();
            m_modeDisable = m_tran.Find("optionframe/modename").gameObject;
        }
    }

    private void ApplyRoomRule()
    {
        // The rule list is sent as an empty array with every rule or map change.
        m_roomRule.rule_list = new string[0];
        NetLayer.Send(m_roomRule);
    }

    void OnRuleChanged(string rule, string people)
    {
        // Events arriving while the panel is closed are ignored.
        if (!IsOpen())
            return;

        // In survival, switching to a different rule first resets the level limit to 0. The people
        // string then becomes the level in survival and max_player elsewhere, and int.Parse throws
        // on non-numeric input.
        if (RoomModel.ChannelType == ChannelTypeEnum.survival && m_roomRule.rule != rule)
        {
            NetLayer.Send(new tos_room_level_limit() { level_limit = 0 });
        }

        m_roomRule.rule = rule;
        if (RoomModel.ChannelType == ChannelTypeEnum.survival)
            m_roomRule.level = int.Parse(people);
        else
            m_roomRule.max_player = int.Parse(people);

        // When the current map cannot be used under the new rule, the search restarts forward from
        // index 0. With 4 maps it checks 1, 2, 3 and then 0, so the first usable map after the
        // start is chosen.
        if (!ConfigManager.GetConfig<ConfigMapList>().m_dataArr[m_mapIndex].isCanUse(rule))
        {
            m_mapIndex = 0;
            ChangeMap(true);
        }

        ApplyRoomRule();
    }

    private void OnClickSelectMode(GameObject target, PointerEventData eventdata)
    {
        if (RoomModel.ChannelType == ChannelTypeEnum.survival)
        {
            // In survival, the player's best level for the current rule is passed to the panel, or
            // 0 when the rule has no record, together with the current level; other channels pass
            // the current max_player instead.
            int best = 0;
            p_survival_type_data[] all = PlayerSystem.survival_data.types_data;
            for (int i = 0; i < all.Length; ++i)
            {
                if (all[i].type == RoomModel.RoomInfo.rule)
                {
                    best = all[i].top_level;
                    break;
                }
            }

            UIManager.PopPanel<PanelModeSelect>(new object[] { RoomModel.RoomInfo.rule, null, RoomModel.RoomInfo.level.ToString(), best }
            , true, this, LayerType.POP, 0.75f);
        }
        else
            UIManager.PopPanel<PanelModeSelect>(new object[] { RoomModel.RoomInfo.rule, RoomModel.RoomInfo.max_player.ToString(), null }
            , true, this, LayerType.POP, 0.75f);
    }

    private void UpdateMode()
    {
        if (IsSupport(RoomFunc.ChangeMode))
        {
            // Hosts get the mode button; with DisableMode, others see a read-only name instead.
            ExtendFuncHelper.TrySetActive(m_btnModeGo, IsHost);
            if (IsSupport(RoomFunc.DisableMode))
                ExtendFuncHelper.TrySetActive(m_modeDisable.gameObject, !IsHost);

            if (RoomModel.ChannelType == ChannelTypeEnum.survival)
            {
                // Survival labels append the name of the room's level, indexed by RoomInfo.level.
                m_txtModeBtnName.text = ConfigManager.GetConfig<ConfigGameRule>().GetLine(RoomModel.RoomInfo.rule).Mode_Name + "(" + PanelSurvivalRoom.m_levelNames[RoomModel.RoomInfo.level] + ")";
            }
            else
                m_txtModeBtnName.text = ConfigManager.GetConfig<ConfigGameRule>().GetLine(RoomModel.RoomInfo.rule).Mode_Name;
            m_modeName = ConfigManager.GetConfig<ConfigGameRule>().GetLine(RoomModel.RoomInfo.rule).Mode_Name;
            // Rebuilds the map list for the show-all button from m_roomRule.rule, which UpdateData
            // has just copied from the server.
            curModeMapList();
        }

        if (IsSupport(RoomFunc.DisableMode))
        {
            if (RoomModel.ChannelType == ChannelTypeEnum.survival)
            {
                m_modeDisableText.text = ConfigManager.GetConfig<ConfigGameRule>().GetLine(RoomModel.RoomInfo.rule).Mode_Name + "(" + PanelSurvivalRoom.m_levelNames[RoomModel.RoomInfo.level] + ")";
            }
            else
                m_modeDisableText.text = ConfigManager.GetConfig<ConfigGameRule>().GetLine(RoomModel.RoomInfo.rule).Mode_Name;

            m_modeName = ConfigManager.GetConfig<ConfigGameRule>().GetLine(RoomModel.RoomInfo.rule).Mode_Name;
        }

    }


    // 开始按钮
    protected GameObject m_goStartBtn;
    private Text m_startORprepare;

    private void InitStart()
    {
        // Runs for every room type, so the start button and its label must exist in every prefab.
        m_goStartBtn = m_tran.Find("optionframe/btnStart").gameObject;
        m_startORprepare = m_tran.Find("optionframe/btnStart/Text").GetComponent<Text>();
        UGUIClickHandler.Get(m_goStartBtn).onPointerClick += OnStartClick;
    }

    protected bool CheckAndUpdateMap()
    {
        // Returns true whenever starting must wait. A download in progress just blocks. An
        // outdated map asks for confirmation with the download size and also returns true before
        // the user answers; confirming starts the download, marks the map as downloading and
        // refreshes the view.
        if (MapDownloading)
        {
            return true;
        }
        else if (MapNeedUpdate)
        {
            int size = GetMapSize(RoomModel.RoomInfo.map);
            string strLog = "Для обновления карты требуется" + size + "Кб, возможно, потребуется расходовать трафик. Продолжить загрузку?";
            UIManager.ShowTipPanel(strLog, () =>
            {
                string[] dependAssets = GetMapDependAssets(RoomModel.RoomInfo.map);
                ResourceManager.DownloadAsset(dependAssets, OnProgressCallBack, RoomModel.RoomInfo.map.ToString());
                MapDownloading = true;
                UpdateView();
            }, null, true, true, "Да");
            return true;
        }
        else
        {
            return false;
        }
    }

    protected virtual void OnStartClick(GameObject target, PointerEventData eventdata)
    {
        // Map checks come first, so a player with an outdated map cannot start, join or ready up
        // until the download finishes.
        if (!RoomModel.IsInRoom)
            return;

        if (CheckAndUpdateMap())
        {
            return;
        }

        if (IsSupport(RoomFunc.RankMatching))
        {
            // Only the host can start ranked matching, and it opens the matching tips panel.
            if (IsHost)
            {
                NetLayer.Send(new tos_room_start_match());
                UIManager.PopPanel<PanelMatchingTips>(null, true, null, LayerType.POP, 0.75f);
            }
        }
        else if (IsSupport(RoomFunc.WorldBoss))
        {// 是世界BOSS逻辑
            if (IsHost)
            {
                // World boss rooms refuse to start once the event is over. world_boss starts a
                // game directly and boss4newer starts matching; other rules send nothing.
                if (PanelWorldBoss.m_isOver)
                {
                    UIManager.ShowTipPanel("Событие завершено");
                    return;
                }


                if(RoomModel.RoomInfo.rule == "world_boss")
                    NetLayer.Send(new tos_room_start_game());
                else if (RoomModel.RoomInfo.rule == "boss4newer")
                    NetLayer.Send(new tos_room_start_match());
            }
        }
        else
        {
            // A host starts an idle room; anyone joins a room that is already fighting; other
            // players toggle ready.
            if (IsHost && !RoomModel.RoomInfo.fight)
            {
                NetLayer.Send(new tos_room_start_game());
            }
            else if (RoomModel.RoomInfo.fight)
            {
                NetLayer.Send(new tos_room_join_game());
            }
            else
            {

                NetLayer.Send(new tos_room_ready() { ready = !IsReady });
                // Records the same value that was sent. IsReady does not change until the server's
                // room info arrives, so both lines see the old state.
                UserChooseReady = !IsReady;
            }
        }
    }

    static void OnProgressCallBack(string key, DownloadAssetsInfo info)
    {
        bool downloadOver = false;
        // A download counts as finished when progress is approximately 1. The per-map flag is
        // updated even when no room is open, so a later room sees the right state.
        if (Mathf.Approximately(info.Progress, 1f))
        {
            downloadOver = true;
            m_mapDownloadingDic[Int32.Parse(key)] = false;
        }
        else
        {
            m_mapDownloadingDic[Int32.Parse(key)] = true;
        }

        // The UI is updated only when a room panel is initialised, the player is in a room, and
        // the progress belongs to that room's map.
        if (m_currentRoom == null || !m_currentRoom.IsInited() || !RoomModel.IsInRoom)
            return;

        if (RoomModel.RoomInfo.map.ToString() != key)
            return;

        if (downloadOver)
        {
            // Clearing the cached map id forces UpdateMap to recheck the CRC, so MapNeedUpdate
            // turns false after a successful download.
            m_currentRoom.m_lastCheckMapId = 0;
            m_currentRoom.UpdateView();
        }
        else
        {
            if (m_currentRoom.m_imgDownloadPg)
                m_currentRoom.m_imgDownloadPg.fillAmount = info.Progress;

            m_currentRoom.m_txtMapName.text = "Загрузка" + (int)(info.Progress * 100) + "%";
        }
    }

    private void UpdateStart()
    {
        // Ranked rooms leave the button label alone.
        if (IsSupport(RoomFunc.RankMatching))
        {
            return;
        }

        // Labels are chosen by priority: downloading or outdated map, then joining a running
        // fight, then start for the host, then ready or cancel for others.
        if (MapDownloading)
        {
            m_startORprepare.text = "Загрузка";
        }
        else if (MapNeedUpdate)
        {
            m_startORprepare.text = "Загрузка";
        }
        else if (RoomModel.RoomInfo != null && RoomModel.RoomInfo.fight)
        {
            m_startORprepare.text = "Вход";
        }
        else if (IsHost)
        {
            m_startORprepare.text = "Начать";
        }
        else
        {
            m_startORprepare.text = IsReady ? "Отмена" : "Готово";
        }
    }

    // 邀请好友
    private GameObject m_btnInviteFriendGo;

    private void InitInviteFriend()
    {
        if (!IsSupport(RoomFunc.InviteFriend))
            return;

        m_btnInviteFriendGo = m_tran.Find("optionframe/btnInviteFriend").gameObject;
        UGUIClickHandler.Get(m_btnInviteFriendGo).onPointerClick += OnClickInviteFriend;
    }

    private void UpdateInvite()
    {
        if (!IsSupport(RoomFunc.InviteFriend))
            return;

        // Spectators cannot invite friends.
        m_btnInviteFriendGo.GetComponent<Button>().interactable = !IsViewing;
    }

    protected virtual void OnClickInviteFriend(GameObject target, PointerEventData eventdata)//邀请好友
    {
        if (IsViewing)
            return;

        // Stage and stage-survival rooms send their stage id and type name with the invite list
        // request; other channels send 0 and an empty type.
        int stage = 0;
        string type = "";
        if (RoomModel.ChannelType == ChannelTypeEnum.stage)
        {
            stage = PanelPassRoom.m_iStageId;
            type = ChannelTypeEnum.stage.ToString();
        }
        else if (RoomModel.ChannelType == ChannelTypeEnum.stage_survival)
        {
            stage = PanelZombieRoom.stageId;
            type = ChannelTypeEnum.stage_survival.ToString();
        }

        NetLayer.Send(new tos_player_room_invitelist() { is_friend = true, stage = stage, stage_type = type });
    }

    private Button m_btnChangeCamp;
    private Image m_imgvs;
    /// <summary>
    /// Realtime when the auto-start countdown began; -1 or 0 means no countdown is running.
    /// </summary>
    private float m_startTime;
    private int m_resttime;                     // 本房间距离开始过了一段时间后，剩余多少时间开始游戏的倒计时
    private DataGrid m_campGrid1;
    private DataGrid m_campGrid2;

    //交换阵营
    private void InitCampChange()
    {
        // Ranked rooms and rooms without ChangeCamp get no camp controls.
        if (IsSupport(RoomFunc.RankMatching))
            return;

        if (!IsSupport(RoomFunc.ChangeCamp))
            return;

        if (IsSupport(RoomFunc.ChangeVsIcon))
            m_imgvs = m_tran.Find("pageframe/imgvs").GetComponent<Image>();
        m_btnChangeCamp = m_tran.Find("pageframe/btnChangeCamp").GetComponent<Button>();
        UGUIClickHandler.Get(m_btnChangeCamp.gameObject).onPointerClick += OnChangeCampClick;
        // Clicking a team header requests that side, except in zombie, solo and king_solo rooms.
        UGUIClickHandler.Get(m_tran.Find("pageframe/head/team1Bg")).onPointerClick +=
        (GameObject p, PointerEventData d) =>
        {
            string rule = RoomModel.RoomInfo.rule;
            if (rule != "zombie" && rule != "solo" && rule != "king_solo")
                NetLayer.Send(new tos_room_side() { side = 1 });
        };
        UGUIClickHandler.Get(m_tran.Find("pageframe/head/team2Bg")).onPointerClick +=
        (GameObject p, PointerEventData d) =>
        {
            string rule = RoomModel.RoomInfo.rule;
            if (rule != "zombie" && rule != "solo" && rule != "king_solo")
                NetLayer.Send(new tos_room_side() { side = 2 });
        };
    }

    private void OnChangeCampClick(GameObject target, PointerEventData eventData)
    {
        // 如果自己不在
        if (m_self == null) { return; }

        string rule = RoomModel.RoomInfo.rule;
        // Asks for the opposite side: a right-side player (camp 1) requests side 1 and a left-side
        // player (camp 0) requests side 2.
        if (rule != "zombie" && rule != "solo" && rule != "king_solo")
            NetLayer.Send(new tos_room_side() { side = m_self.m_camp == 1 ? 1 : 2 });
    }

    //变更阵营控件的状态
    private void UpdateCampChange()
    {
        if (!IsSupport(RoomFunc.ChangeCamp))
            return;

        if (IsSupport(RoomFunc.RankMatching))
            return;

        // canChange is true for the solo and zombie rules; in those rooms the change button is
        // hidden and the VS image is shown.
        string rule = RoomModel.RoomInfo.rule;
        bool canChange = rule == "solo" || rule == "king_solo" || rule == "zombie" || rule == "zombie_hero" || rule == "zombie_ultimate";
        ExtendFuncHelper.TrySetActive(m_btnChangeCamp.gameObject, !canChange);
        if (IsSupport(RoomFunc.ChangeVsIcon))
            ExtendFuncHelper.TrySetActive(m_imgvs.gameObject, canChange);
    }

    //初始化自动开始时间
    private void InitAutoStart()
    {
        // Starts with no countdown running.
        m_resttime = -1;
        m_startTime = -1;
    }

    //自动开始
    private void Update_AutoStart()
    {
        // Runs only while a countdown is active. Opening the mode selector cancels it, and a
        // running fight pauses it.
        if (!IsSupport(RoomFunc.AutoStart) || m_startTime <= 0)
            return;
        if (UIManager.IsOpen<PanelModeSelect>()) { m_startTime = -1; return; }
        if (RoomModel.RoomInfo.fight) return;
        if (m_self != null && m_self.IsHost)
        {
            // Only the host's copy counts down. After 10 seconds it stops; before that m_resttime
            // is 10 minus the elapsed seconds rounded to nearest, for example 3.6 seconds elapsed
            // gives 6.
            if (Time.realtimeSinceStartup - m_startTime >= 10 && m_startTime > 0)
            {
                m_startTime = -1;
                return;
            }
            else if (m_startTime > 0 && 10 - System.Convert.ToInt32(Time.realtimeSinceStartup - m_startTime) != m_resttime)
            {
                m_resttime = 10 - System.Convert.ToInt32(Time.realtimeSinceStartup - m_startTime);
            }
        }
    }

    //更新自动开始按钮状态
    private void UpdateAutoStart()
    {
        if (!IsSupport(RoomFunc.AutoStart))
            return;

        toc_room_info roomInfo = RoomModel.RoomInfo;
        // Every refresh where the room is fighting or everyone but the leader is ready restarts
        // the 10-second countdown.
        if (roomInfo.fight || CheckCanStart())
        {
            m_startTime = Time.realtimeSinceStartup;
            m_resttime = 10;
        }
    }

    private bool CheckCanStart()
    {
        if (!RoomModel.IsInRoom)
            return false;

        toc_room_info roomInfo = RoomModel.RoomInfo;
        int[] cnts = new int[2];
        cnts[0] = 0;
        cnts[1] = 0;

        foreach (p_player_info rm in roomInfo.players)
        {
            // Counts players by position parity; the counts are used only to reject an empty
            // player list.
            cnts[rm.pos % 2]++;
            // Any unready player other than the leader blocks the start, so the leader's own flag
            // never matters.
            if ((rm).ready == false && (rm).id != roomInfo.leader)
                return false;
        }
        if (cnts[0] == 0 && cnts[1] == 0)
            return false;
        return true;
    }

    protected virtual void UpdateView()
    {
        // UpdateMap runs before UpdateStart so the label sees the fresh MapNeedUpdate value.
        // UpdateRoommate runs before UpdateAutoStart so m_self is set for the countdown.
        UpdateMap();
        UpdateAutoAim();
        UpdatePassword();
        UpdateInvite();
        UpdateMode();
        UpdateStart();
        UpdateViewing();
        UpdateCampChange();
        UpdateRoommate();
        UpdateAutoStart();
    }
    // 从model更新数据结构
    private void UpdateData()
    {
        if (!RoomModel.IsInRoom)
            return;

        long selfId = PlayerSystem.roleId;
        toc_room_info info = RoomModel.RoomInfo;

        // 模式等基本信息
        m_roomRule.map = info.map;
        m_roomRule.max_player = info.max_player;
        m_roomRule.rule = info.rule;
        m_roomRule.level = info.level;

        // Both self references are cleared and looked up again, so each becomes null when the
        // local role id is no longer in its list.
        m_selfView = null;
        for (int i = 0; i < info.spectators.Length; ++i)
        {
            if (selfId == info.spectators[i].id)
            {
                m_selfView = info.spectators[i];
                break;
            }
        }
        m_selfPlay = null;
        for (int i = 0; i < info.players.Length; ++i)
        {
            if (selfId == info.players[i].id)
            {
                m_selfPlay = info.players[i];
                break;
            }
        }
    }

    protected void Toc_room_info(toc_room_info proto)
    {
        UpdateData();
        UpdateView();
        // UpdateRoommate destroyed the old items, so recent chat bubbles are shown again on the
        // new ones.
        CheckShowChat();
    }

    protected void Toc_room_leave_room(toc_room_leave_room data)
    {
        UISystem.isNormalBack = true;

        PanelHall panelHall = UIManager.GetPanel<PanelHall>();
        if (panelHall != null)
        {
            panelHall.SetNormalBack();
        }
        // Kicks and idle timeouts show a message and call OnBack on the current room if it is
        // open; OnBack has an empty body in this class. Other leave types close the operation menu
        // and show the hall battle panel.
        if (RoomModel.RoomLeaveType == RoomLeaveType.Kicked)
        {
            TipsManager.Instance.showTips("Вы исключены из лобби");
            if (m_currentRoom.IsOpen())                
                OnBack();     
        }
        else if (RoomModel.RoomLeaveType == RoomLeaveType.TimeOut)
        {
            UIManager.ShowTipPanel("Вы были перемещены в лобби за бездействие");
            if (m_currentRoom.IsOpen())
                OnBack();   
        }
        else
        {

            SetPopListPanelCallBack(false, OnClickBeyoundPopList);
            UIManager.HideDropList();

            UIManager.ShowPanel<PanelHallBattle>();
        }          
    }

    private static void Toc_room_match_time(toc_room_match_time data)
    {
        // A match time of 0 means matching stopped. The tips panel is hidden, and the user is told
        // who cancelled when the name is someone else's; any other value shows the matching tips.
        if (data.match_time == 0)
        {
            UIManager.HidePanel<PanelMatchingTips>();
            if (data.name != PlayerSystem.roleData.name)
            {
                TipsManager.Instance.showTips(PlayerSystem.GetRoleNameFull(data.name, data.id) + "Подбор отменен");

            }
        }
        else
        {
            UIManager.PopPanel<PanelMatchingTips>(null, true, null, LayerType.POP, 0.75f);

        }
    }

    static private void Toc_room_notice_leave(toc_room_notice_leave data)
    {
        // While the guide is unfinished or running, the notice is acknowledged at once without
        // asking. The minimized room is restored and the hall's back state reset before the reply.
        if (!GuideManager.IsGuideFinish() || GuideManager.IsGuiding())
        {
            // 最小化房间
            if (UISystem.isMinimizeRoom)
            {
                ShowMinimizeRoom();
            }
            // 返回大厅
            PanelHall panel = UIManager.GetPanel<PanelHall>();
            if (panel != null)
            {
                panel.SetNormalBack();
            }
            // 本地询问后相应服务器
            NetLayer.Send(new tos_room_notice_leave());


            return;
        }
        string content = "Вы будете исключены из лобби за бездействие";
        string btnText1 = UISystem.isMinimizeRoom ? "В лобби" : "В лобби";

        // Otherwise the user chooses: the first button restores the room and acknowledges the
        // notice, the second leaves the room.
        UIManager.ShowTipPanel(string.Format(content),
           () =>
           {
               // 最小化房间
               if (UISystem.isMinimizeRoom)
               {
                   ShowMinimizeRoom();
               }
               // 返回大厅
               PanelHall panel = UIManager.GetPanel<PanelHall>();
               if (panel != null)
               {
                   panel.SetNormalBack();
               }
               // 本地询问后相应服务器
               NetLayer.Send(new tos_room_notice_leave());

           }
            , () =>
            {
                PanelHall panel = UIManager.GetPanel<PanelHall>();
                if (panel != null)
                {
                    panel.SetNormalBack();
                }
                NetLayer.Send(new tos_room_leave());
            }, false, true, btnText1, "Покинуть");

    }

    static private void Toc_room_match_punished(toc_room_match_punished data)
    {//符合条件的不止一人
        //当数组的长度大于1的时候要求说明有两个或两个以上的玩家被惩罚
        int listLength = data.list.Length;
        if (listLength == 0)
            return;
        //找惩罚结束时间最长的人去显示
        toc_room_match_punished.punish_info info = data.list[0];
        // Keeps the entry with the latest release time; for example release times 100, 300 and 200
        // select the entry with 300.
        int minute = info.release_time;
        if (listLength > 1)
        {
            for (int i = 1; i < data.list.Length; i++)
            {
                if (data.list[i].release_time > minute)
                {
                    minute = data.list[i].release_time;
                    info = data.list[i];
                }
            }
        }
        roomPunish punish = new roomPunish();
        punish.name = info.name;
        punish.player_id = info.player_id;
        punish.release_time = info.release_time;
        // 0说明不在被惩罚的状态
        if (punish.release_time != 0 && TimeUtil.GetRemainTimeType((uint)punish.release_time) != -1)
        {
            UIManager.HidePanel<PanelMatchingTips>();
            UIManager.PopPanel<PanelTeamRankPunish>(new object[] { punish }, true, null, LayerType.POP, 0.75f);
        }
    }

    public void CheckShowChat()
    {
        for (int i = 0; i < chatList.Count; ++i)
        {
            // Records older than 3 seconds of game time, and records whose sender is no longer a
            // room player, are removed; decrementing i keeps the loop on the element that shifted
            // into the freed index. The rest are shown again on their sender's item.
            if (Time.time - chatList[i].startTime <= 3)
            {
                if (GetMate(chatList[i].id) != null)
                {
                    GetMate(chatList[i].id).ShowChat(chatList[i]);
                }
                else
                {
                    chatList.RemoveAt(i);
                    --i;
                }
            }
            else
            {
                chatList.RemoveAt(i);
                --i;
            }
        }
    }
    private void AddInChatList(chatRecord cr)
    {
        for (int i = 0; i < chatList.Count; ++i)
        {
            // A new line from the same sender replaces the old record and moves to the end, so
            // each sender has at most one record.
            if (chatList[i].id == cr.id)
            {
                chatList.RemoveAt(i);
                chatList.Add(cr);
                return;
            }
        }
        chatList.Add(cr);
    }
}
