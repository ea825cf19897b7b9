/*
 * Runs the room panel for level-pass stages on top of PanelRoomBase, keeping the small-map switch
 * buttons hidden. The start button starts the game as host, or joins or toggles ready otherwise.
 * UpdateView tears down and rebuilds one roommate entry per player in a two-column grid and adds
 * an AI invite slot when positions are free.
 */
using UnityEngine;
using UnityEngine.UI;

internal class PanelPassRoom : PanelRoomBase
{
    #region 模块变量

    public static int m_iStageId;

    #endregion

	public PanelPassRoom()
    {
        // Enables chat, mode lock, friend invite, auto aim and small map features in the base room
        // panel.
        SetRoomFunc(new RoomFunc[] { RoomFunc.Chat, 
                                     RoomFunc.DisableMode, 
                                     RoomFunc.InviteFriend , 
                                     RoomFunc.AutoAim, 
                                     RoomFunc.SmallMap });

        this.SetPanelPrefabPath("UI/Room/PanelPassRoom");

        AddPreLoadRes("UI/Room/PanelPassRoom", EResType.UI);
        AddPreLoadRes("UI/Room/ItemRoommate", EResType.UI);
        AddPreLoadRes("UI/Room/ItemInviteAI", EResType.UI);
        AddPreLoadRes("Atlas/SmallMap", EResType.Atlas);
        AddPreLoadRes("Atlas/Room", EResType.Atlas);
        //图片资源
        AddPreLoadRes("Atlas/Icon", EResType.Atlas);
        AddPreLoadRes("Atlas/PlayerInfo", EResType.Atlas);
    }

    #region 隐藏小地图

    UIEffect _headEffect;

    public override void Init()
    {
        base.Init();

        m_goPopListAnchor = m_tran.Find("poplistanchor").gameObject;
        m_goPopListPanel = m_tran.Find("poplistpanel").gameObject;

        //隐藏小地图切换相关操作
        m_tran.Find("optionframe/btnLeftMap").gameObject.TrySetActive(false);
        m_tran.Find("optionframe/btnRightMap").gameObject.TrySetActive(false);
        m_tran.Find("optionframe/btnShowAllMap/Image").gameObject.TrySetActive(false);
    }

    #endregion

    public override void InitEvent()
    {
        base.InitEvent();
        //不需要去小地图
    }

    protected override void OnStartClick(GameObject target,
                                         UnityEngine.EventSystems.PointerEventData eventdata)
    {
        if (!RoomModel.IsInRoom)
            return;

        // If CheckAndUpdateMap returns true, the click does nothing further.
        if (CheckAndUpdateMap())
        {
            return;
        }

        int num = 0;
        //判断玩家是否是房主，执行不同的操作
        if (IsHost)
        {
            // The host can start only when every non-leader player is ready. num counts players
            // with a positive id, including the leader.
            foreach (var p in RoomModel.RoomInfo.players)
            {
                if (!p.ready && p.id != RoomModel.RoomInfo.leader)
                {
                    UIManager.ShowTipPanel("Ожидайте остальных игроков");
                    return;
                }

                if (p.id > 0)
                {
                    num++;
                }
            }

            ConfigStageLine line = ConfigManager.GetConfig<ConfigStage>().GetLine(RoomModel.RoomInfo.stage);

            // When the host is the only player on a stage marked hard, a confirmation asks first,
            // and the start request is sent only from its accept callback.
            if (num == 1 && line != null && line.IsHard)
            {
                UIManager.ShowTipPanel("Это очень сложный ур, лучше играть с друзьями!",
                    () => { NetLayer.Send(new tos_room_start_game()); }, null,
                    false, true, "Я смогу", "Зов");
            }
            else
            {
                NetLayer.Send(new tos_room_start_game());  //发起开始游戏协议
            }
        }
        else
        {

            if (RoomModel.RoomInfo.fight)
            {
                //发起服务器协议，通知服务器，进入游戏
                NetLayer.Send(new tos_room_join_game());
            }
            else
            {
                //发起服务器协议，通知服务器，准备
                NetLayer.Send(new tos_room_ready { ready = !IsReady });
                // Records the ready state that was just requested, before the server replies.
                UserChooseReady = !IsReady;
            }
        }
    }

    public override void OnShow()
    {
        base.OnShow();
    }

    public override void OnHide()
    {
        base.OnHide();
    }

    public override void OnBack()
    {
        base.OnBack();

        UIManager.ShowPanel<PanelLvlPass>();
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
    }

    // 每帧更新
    public override void Update()
    {
        base.Update();
    }

    protected override void UpdateView()
    {
        base.UpdateView();

        //隐藏小地图切换相关操作
        m_tran.Find("optionframe/btnLeftMap").gameObject.TrySetActive(false);
        m_tran.Find("optionframe/btnRightMap").gameObject.TrySetActive(false);
        m_tran.Find("optionframe/btnShowAllMap/Image").gameObject.TrySetActive(false);

        // Object.Destroy takes effect at the end of the frame, so the old entries still exist
        // while the new ones are created.
        foreach (Transform child in m_roomParent)
        {
            UnityEngine.Object.Destroy(child.gameObject);
        }

        if (!RoomModel.IsInRoom)
            return;

        toc_room_info info = RoomModel.RoomInfo;
        UnityEngine.UI.ToggleGroup group = m_goPopListAnchor.GetComponent<UnityEngine.UI.ToggleGroup>();

        long playerId = PlayerSystem.roleId;

        // The highest position among players with a positive id; it places the invite slot below.
        int maxpos = 0;
        m_mates = new System.Collections.Generic.List<ItemRoommate>();
        foreach (var p in info.players)
        {
            if (p.id > 0 && maxpos < p.pos)
                maxpos = p.pos;

            ItemRoommate item = ResourceManager.LoadUI("UI/Room/ItemRoommate").AddComponent<ItemRoommate>();
            GameObject itemGo = item.gameObject;
            // Two columns 307 units apart and rows 66 units apart, counted from position 1. For
            // example, position 3 goes to (0, -66) and position 4 goes to (307, -66).
            ExtendFuncHelper.SetUILocation(ExtendFuncHelper.GetRectTransform(itemGo), m_roomParent, ((p.pos - 1) % 2) * 307, ((p.pos - 1) / 2) * -66);
            itemGo.GetComponent<Toggle>().group = group;

            item.m_camp = 0;
            item.m_iHead = p.icon;
            item.m_imgHead.SetSprite(ResourceManager.LoadRoleIcon(p.icon, item.m_camp));
            item.m_imgHead.SetNativeSize();
            item.SetCampColor(item.m_camp + 1);
            item.m_txtName.text = PlayerSystem.GetRoleNameFull(p.name, p.id);
            item.m_iLvl = p.level;
            item.m_txtLv.text = (string.Format("{0} ур", p.level));
            MemberManager.MEMBER_TYPE lvlType = (MemberManager.MEMBER_TYPE)p.vip_level;
            item.m_imgArmy.SetSprite(ResourceManager.LoadArmyIcon(p.level));

            item.setVipInfo(lvlType);

            if (p.id == info.leader)
            {
                item.IsHost = true;
            }

            if (p.id == playerId)
            {
                m_self = item;
                // The local player's own entry cannot be toggled, and its click handler is never
                // registered.
                item.gameObject.GetComponent<Toggle>().enabled = false;
            }

            item.SetState(p.ready, false);

            item.m_iPlayerId = p.id;    //设置该玩家物体记录的玩家数据

            if (IsPlayer && item.m_iPlayerId > 0 && item.m_iPlayerId != playerId)
            {
                UGUIClickHandler.Get(item.gameObject).onPointerClick += OnClickOperation;
            }

            if (item.m_iPlayerId == playerId)
            {
                item.m_txtName.color = new Color32(134, 253, 131, 255);
            }
            item.title_cnt[0].text = p.gold_ace.ToString();
            item.title_cnt[1].text = p.mvp.ToString();
            // Reads p.titles[j] for each title slot that has a matching title.
            if (p.titles.Length>0)
            {
                // The loop stops at whichever is shorter, the entry's title slots or the player's
                // titles.
                for (int j = 0; j < item.m_title.Length && j < p.titles.Length; j++)
                {
                    item.m_title[j].SetSprite(ResourceManager.LoadSprite("PlayerInfo",ConfigTitle.GetIcon(p.titles[j].title, p.titles[j].type)));
                    item.m_title[j].SetNativeSize();
                    item.m_title[j].transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                    item.title_cnt[j].text = p.titles[j].cnt.ToString();
                }
            }
            item.m_imgHeadVip.gameObject.TrySetActive(false);
            if (p.hero_type != 0)
            {
                item.m_imgHeadVip.gameObject.TrySetActive(true);
                if (p.hero_type == 1)
                {
                    item.m_imgHeadVip.SetSprite(ResourceManager.LoadSprite("HeroCard", "head_normal"));
                }
                else if (p.hero_type == 2)
                {
                    item.m_imgHeadVip.SetSprite(ResourceManager.LoadSprite("HeroCard", "head_super"));
                }
                else if (p.hero_type == 3)
                {
                    item.m_imgHeadVip.SetSprite(ResourceManager.LoadSprite("HeroCard", "head_legend"));
                    // Only one head effect is ever created per panel instance, on the first player
                    // with hero_type 3.
                    if (_headEffect == null)
                        _headEffect = UIEffect.ShowEffect(item.m_imgHeadVip.transform, "UI_wanjiatouxiangkuang");
                }
            }
            m_mates.Add(item);
        }
        // The invite slot is added while maxpos is below 9. For example, maxpos 3 places it at (0,
        // -132).
        if (maxpos < 9)
        {

            ItemInviteAI invite = ResourceManager.LoadUI("UI/Room/ItemInviteAI").AddComponent<ItemInviteAI>();
            ExtendFuncHelper.SetUILocation(ExtendFuncHelper.GetRectTransform(invite.gameObject), m_roomParent, ((maxpos - 1) % 2) * 307, ((maxpos + 1) / 2) * -66);
            invite.SetCamp(maxpos);

            invite.SetNormalArmy();
            UGUIClickHandler.Get(invite.gameObject).onPointerClick += OnClickInviteFriend;
        }
    }
}
