/*
 * Runs the custom room screen, where free seats can be filled with bots. UpdateView rebuilds the
 * seat list under pageframe/list: occupied seats become ItemRoommate cards, and each free seat
 * below max_player becomes an ItemRobotSelect. Clicking a selector records its seat and opens
 * PanelRobotSelect. The choice comes back through the ui_robot_select event, and OnSelectRobot
 * then sends a tos_room_robot request for the recorded seat. Cards with a non-positive id send a
 * kick request when clicked, and the quick-add button sends a single quick-robot request.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 自定义房间界面
/// </summary>
class PanelUserDefRoom : PanelRoomBase {
    /// <summary>
    /// Seat number of the last clicked selector. OnSelectRobot sends it, so a selector click has to
    /// come before the robot choice.
    /// </summary>
    private int m_selectedRobotPos;
    public PanelUserDefRoom() {
        SetRoomFunc(RoomFunc.ChangeMode,
            RoomFunc.SmallMap,
            RoomFunc.AutoAim
            );

        SetPanelPrefabPath("UI/Room/PanelUserDefRoom");
        AddPreLoadRes("UI/Room/PanelUserDefRoom", EResType.UI);
        AddPreLoadRes("UI/Room/ItemRoommate", EResType.UI);
        AddPreLoadRes("UI/Room/ItemRobotSelect", EResType.UI);
        AddPreLoadRes("UI/Room/ItemInviteAI", EResType.UI);
        AddPreLoadRes("Atlas/SmallMap", EResType.Atlas);
        AddPreLoadRes("Atlas/Room", EResType.Atlas);
        AddPreLoadRes("Atlas/Icon", EResType.Atlas);
        AddPreLoadRes("Atlas/PlayerInfo", EResType.Atlas);
    }

    public override void Init() {
        base.Init();

        // The chat input and the common-speak button are turned off, and the button is grayed.
        InputField chat = m_tran.Find("pageframe/chatInput").GetComponent<InputField>();
        chat.enabled = false;

        GameObject word = m_tran.Find("pageframe/btnCommonSpeak").gameObject;
        word.GetComponent<Button>().enabled = false;
        Util.SetGrayShader(word.GetComponent<Image>());
    }

    public override void InitEvent() {
        base.InitEvent();
        UGUIClickHandler.Get(m_tran.Find("optionframe/quick_add")).onPointerClick += OnQuickAdd;

        this.AddEventListener<string, string>("ui_robot_select", this.OnSelectRobot);
    }

    public override void OnShow() {
        base.OnShow();
    }

    public override void OnHide() {
        base.OnHide();
    }

    public override void OnBack() {
        base.OnBack();
        UIManager.ShowPanel<PanelPVE>();
    }

    public override void OnDestroy() {
        base.OnDestroy();
    }

    public override void Update() {
        base.Update();
    }


    private void CreateRoomMate(p_player_info player) {
        ItemRoommate rm = ResourceManager.LoadUI("UI/Room/ItemRoommate").AddComponent<ItemRoommate>();
        // Seats are numbered from 1 and laid out in two columns: column (pos-1)%2 at x 0 or 313,
        // and row (pos-1)/2 at 69 units per row. For example, pos 4 sits at x 313, y -69 and is
        // named Item12.
        rm.gameObject.GetRectTransform().SetUILocation(m_roomParent, (player.pos - 1) % 2 * 313, (player.pos - 1) / 2 * -69);
        rm.name = "Item" + (player.pos - 1) % 2 + (player.pos) / 2;
        rm.m_camp = (player.pos - 1) % 2;
        rm.m_txtName.text = PlayerSystem.GetRoleNameFull(player.name, player.id);

        MemberManager.MEMBER_TYPE vt = (MemberManager.MEMBER_TYPE)player.vip_level;
        Vector2 pos = rm.m_goPlayerName.GetComponent<RectTransform>().anchoredPosition;
        rm.setVipInfo(vt, 0, 0);

        rm.m_txtLv.text = string.Format("{0} ур", player.level);
        rm.m_imgArmy.SetSprite(ResourceManager.LoadArmyIcon(player.level));
        // Every card takes its head icon from the local player's own icon, with the column as the
        // variant.
        rm.m_imgHead.SetSprite(ResourceManager.LoadRoleIcon(PlayerSystem.roleData.icon, (player.pos - 1) % 2));
        rm.m_imgHead.SetNativeSize();
        // Slot 0's count is written twice, so gold_ace is the value that stays.
        rm.title_cnt[0].text = player.mvp.ToString(); ;
        rm.title_cnt[0].text = player.gold_ace.ToString();
        // The camp colour is the column plus one: 1 for the left column and 2 for the right.
        rm.SetCampColor((player.pos - 1) % 2 + 1);
        rm.SetState(true, false);
        rm.m_iPlayerId = player.id;
        // Positive ids get the green name; all other ids get the click that sends the kick
        // request.
        if (player.id > 0) {
            rm.m_txtName.color = new Color32(134, 253, 131, 255);
        }
        else {
            UGUIClickHandler.Get(rm.gameObject).onPointerClick += this.OnClickRoomMate;
        }

        // Reads one title per title slot that has a matching title.
        if (player.titles.Length > 0) {
            for (int i = 0; i < rm.m_title.Length && i < player.titles.Length; i++) {
                rm.m_title[i].SetSprite(ResourceManager.LoadSprite("PlayerInfo", ConfigTitle.GetIcon(player.titles[i].title, player.titles[i].type)));
                rm.m_title[i].SetNativeSize();
                rm.m_title[i].transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                rm.title_cnt[i].text = player.titles[i].cnt.ToString();
            }

        }

        // Only the local player's card gets a hero-card frame, using the higher of the best owned
        // card type and the VIP card.
        if (player.id == PlayerSystem.roleId) {
            EnumHeroCardType t = HeroCardDataManager.getHeroMaxCardType();
            int vipHeroCard = VipDataManager.Instance.GetHeadBgHeroCard(PlayerSystem.roleData.vip_level);
            t = (vipHeroCard > (int)t) ? (EnumHeroCardType)vipHeroCard : t;
            rm.SetHeroCardHead((int)t);
        }
    }

    private GameObject CreateRobetSelect(int camp, int playerIndex, int pos) {
        ItemRobotSelect rm = ResourceManager.LoadUI("UI/Room/ItemRobotSelect").AddComponent<ItemRobotSelect>();
        // camp is 1 or 2 and playerIndex is the row. The name built from Item, camp-1 and the row
        // is what OnClickRobetSelect later cuts down.
        rm.gameObject.GetRectTransform().SetUILocation(m_roomParent, (camp - 1) * 313, playerIndex * -69);
        rm.name = "Item" + (camp - 1) + playerIndex;
        rm.m_camp = camp;
        rm.pos = pos;
        rm.SetCampColor(camp);
        return rm.gameObject;
    }

    private void OnQuickAdd(GameObject target, PointerEventData eventdata) {
        NetLayer.Send(new tos_room_quick_robot());
    }

    /// <summary>
    /// 开除玩家
    /// </summary>
    private void OnClickRoomMate(GameObject target, PointerEventData eventdata) {
        ItemRoommate item = target.GetComponent<ItemRoommate>();

       NetLayer.Send(new tos_room_kick_robot { id=item.m_iPlayerId});
    }

    /// <summary>
    /// 选择机器人
    /// </summary>
    private void OnClickRobetSelect(GameObject target, PointerEventData eventdata) {
        ItemRobotSelect item = target.GetComponent<ItemRobotSelect>();
        m_selectedRobotPos = item.pos;
        // Substring(4) drops the Item prefix, so Item12 becomes 12, and that is the only popup
        // argument.
        string[] param = new string[] { target.name.Substring(4) };
        UIManager.PopPanel<PanelRobotSelect>(param, true, null, LayerType.POP,0.75f);
    }


    //邀请机器人
    private void OnSelectRobot(string name, string pos) {
        // Unknown names fall back to AI_TYPE_NEW. The seat sent is m_selectedRobotPos, stored by
        // the last selector click.
        int id = (int)AI_TYPE.AI_TYPE_NEW;
        if (name == "new") {
            id = (int)AI_TYPE.AI_TYPE_NEW;
        }
        else if (name == "normal") {
            id = (int)AI_TYPE.AI_TYPE_NORMAL;
        }
        else if (name == "old") {
            id = (int)AI_TYPE.AI_TYPE_OLD;
        }
        else if (name == "bt") {
            id = (int)AI_TYPE.AI_TYPE_BT;
        }
        NetLayer.Send(new tos_room_robot { index = id, pos = m_selectedRobotPos });
    }

    protected override void UpdateView() {
        base.UpdateView();

        Transform roomParent = m_tran.Find("pageframe/list");
        foreach (Transform child in roomParent) {
            UnityEngine.Object.Destroy(child.gameObject);
        }

        toc_room_info info = RoomModel.RoomInfo;

        string playerCount = info.max_player.ToString();

        // One flag per seat, for up to ten seats; a player at pos marks flag pos-1.
        bool[] pos_state = new bool[10];//10位置
        for (int i = 0; i < info.players.Length; i++) {
            CreateRoomMate(info.players[i]);
            pos_state[info.players[i].pos - 1] = true;
        }

        // Seat i maps to camp i%2+1, row i/2 and pos i+1. For example, with max_player 6 and
        // players at pos 1 and 2, seats 3 to 6 get selectors, and seat index 5 lands in camp 2,
        // row 2.
        for (int i = 0; i < int.Parse(playerCount); i++) {
            if (pos_state[i] == false) {//可以添加机器人
                GameObject go = CreateRobetSelect(i % 2 + 1, i / 2, i + 1);
                UGUIClickHandler.Get(go).onPointerClick += this.OnClickRobetSelect;
            }
        }
    }
}
