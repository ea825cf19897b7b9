/*
 * Drives the survival-mode room screen on top of PanelRoomBase. The constructor enables the room
 * features, Init finds the level-limit widgets, and UpdateView rebuilds the seat list from
 * RoomModel.RoomInfo on each call. Occupied seats become ItemRoommate cards placed by each
 * player's pos. Free seats up to five become placeholders that send a friend invite-list request
 * when clicked. Only the host can open the level-limit popup, which receives the best level
 * reached for the room's rule, and m_levelNames turns level numbers into display names for both
 * the limit label and the leader tip.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 生存模式
/// </summary>
class PanelSurvivalRoom : PanelRoomBase
{
    private UnityEngine.UI.Text m_limit;
    private UnityEngine.UI.Text m_ltxt;
    private GameObject m_limitBtn;
    /// <summary>
    /// Index 0 is blank and 1 to 5 are difficulty names, so level_limit or a level value indexes it
    /// directly.
    /// </summary>
    public static string[] m_levelNames = { "", "Легко", "Обычный", "Сложно", "Кошмар", "Ад" };//房間難度

    public PanelSurvivalRoom()
    {
        SetRoomFunc(RoomFunc.FightState,
            RoomFunc.AutoKick,
            RoomFunc.Viewing,
            RoomFunc.Chat,
            RoomFunc.Password,
            RoomFunc.ChangeMode,
            RoomFunc.DisableMode,
            RoomFunc.InviteFriend,
            RoomFunc.SmallMap,
            RoomFunc.AutoAim
            );

        SetPanelPrefabPath("UI/Room/PanelSurvivalRoom");
        AddPreLoadRes("UI/Room/PanelSurvivalRoom", EResType.UI);
        AddPreLoadRes("UI/Room/ItemRoommate", EResType.UI);
        AddPreLoadRes("UI/Room/ItemCommonspeak", EResType.UI);
        AddPreLoadRes("UI/Room/ItemRoomspace", EResType.UI);
        AddPreLoadRes("Atlas/SmallMap", EResType.Atlas);
        AddPreLoadRes("Atlas/Room", EResType.Atlas);
        AddPreLoadRes("Atlas/HeroCard", EResType.Atlas);
        AddPreLoadRes("Atlas/PlayerInfo", EResType.Atlas);
    }

    public override void Init()
    {
        base.Init();
        m_goPopListAnchor = m_tran.Find("poplistanchor").gameObject;
        m_goPopListPanel = m_tran.Find("poplistpanel").gameObject;
        // m_limit holds the limit value text, while m_ltxt is the parent label whose colour shows
        // whether the local player is host.
        m_limit = m_tran.Find("optionframe/limittext/Image/Text").GetComponent<UnityEngine.UI.Text>();
        m_ltxt = m_tran.Find("optionframe/limittext").GetComponent<UnityEngine.UI.Text>();
        m_limitBtn = m_tran.Find("optionframe/limittext/Image").gameObject;
    }

    public override void InitEvent()
    {
        base.InitEvent();
        //btnLimit
        UGUIClickHandler.Get(m_limitBtn).onPointerClick += delegate (GameObject target, UnityEngine.EventSystems.PointerEventData eventData)
        {
            ShowPanelLimit();
        };
    }

    private void ShowPanelLimit()
    {
        // Non-hosts can click, but nothing opens for them.
        if (IsHost)//只有房主才可以操作
        {
            // Stays 0 when no survival type matches the room's rule, and the popup then receives
            // 0.
            int top_level = 0;
            foreach (p_survival_type_data data in PlayerSystem.survival_data.types_data)
            {
                if (data.type == RoomModel.RoomInfo.rule)
                {
                    top_level = data.top_level;
                    break;
                }
            }
            UIManager.PopPanel<PanelLimitSelect>(new object[] { top_level }, true, null, LayerType.POP, 0.75f);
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
        // Leaving the room returns to the survival room list.
        UIManager.ShowPanel<PanelSurvivalRoomList>();
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
    }

    public override void Update()
    {
        base.Update();
    }

    protected override void UpdateView()
    {
        base.UpdateView();
        // The seats are made under the panel, whose items wake only on show (OnShow draws them).
        if (!RoomModel.IsInRoom || !IsOpen())
            return;


        long id = PlayerSystem.roleId;
        toc_room_info info = RoomModel.RoomInfo;

        ToggleGroup popGroup = m_goPopListAnchor.GetComponent<ToggleGroup>();

        // A limit of 0 or 1 shows the unrestricted text. For example, level_limit 3 shows the
        // prefix followed by m_levelNames[3].
        if (RoomModel.RoomInfo.level_limit <= 1)
        {
            m_limit.text = "не огранично" ;
        }
        else
        {
            m_limit.text = "Огранично:" +  m_levelNames[RoomModel.RoomInfo.level_limit] ;
        }
        // Every existing child of m_roomParent is removed before rebuilding, so repeated updates
        // do not stack cards.
        List<GameObject> objs = new List<GameObject>();
        foreach (Transform child in m_roomParent)
        {
            objs.Add(child.gameObject);
        }
        for (int i = 0; i < objs.Count; i++)
        {
            UnityEngine.Object.Destroy(objs[i]);
        }
        // m_mates is rebuilt to hold only the cards created in this pass.
        m_mates = new List<ItemRoommate>();

        int index = 0;
        ItemRoommate rm;
        GameObject roommate = m_tran.Find("pageframe/itemSpace").gameObject;
        // Placeholders fill the seats after the player count, up to five. With 3 players, i runs 3
        // and 4, giving y offsets of -207 and -276.
        for (int i = info.players.Length; i < 5; i++)
        {
            ItemRoomspace spcae = UIHelper.Instantiate(roommate).AddComponent<ItemRoomspace>();
            spcae.gameObject.TrySetActive(true);
            spcae.gameObject.GetRectTransform().SetUILocation(m_roomParent, 0, i * -69);
            UGUIClickHandler.Get(spcae.gameObject).onPointerClick += delegate (GameObject target, UnityEngine.EventSystems.PointerEventData eventdata)
            {
                
                // Each placeholder click sends the same invite-list request for friends.
                NetLayer.Send(new tos_player_room_invitelist() { is_friend = true, stage = 0, stage_type = "" });
            };
        }
        GameObject roomspace = m_tran.Find("pageframe/item").gameObject;
        foreach (p_player_info room in info.players)
        {
            // index is reset to 0 for every player, so each card gets x 0, camp 0 and head-icon
            // variant 0. The vertical position comes from pos; for example, pos 2 gives y -69.
            index = 0;
            rm = UIHelper.Instantiate(roomspace).AddComponent<ItemRoommate>();
            rm.gameObject.TrySetActive(true);
            rm.gameObject.GetRectTransform().SetUILocation(m_roomParent, index * 307, (room.pos - 1) * -69);
            rm.m_camp = index ;
            rm.m_txtName.text = PlayerSystem.GetRoleNameFull(room.name, room.id);
            rm.m_iHead = room.icon;
            rm.m_imgHead.SetSprite(ResourceManager.LoadRoleIcon(room.icon, index));
            rm.m_imgHead.SetNativeSize();
            rm.m_iLvl = room.level;
            rm.m_txtLv.text = string.Format("{0} ур", room.level);
            rm.m_imgArmy.SetSprite(ResourceManager.LoadArmyIcon(room.level));
            if (room.id == info.leader)
            {
                rm.IsHost = true;
            }

            if (room.id == id)
            {
                m_self = rm;
                // The local player's own card has its Toggle disabled, and m_self keeps a
                // reference to it.
                rm.gameObject.GetComponent<Toggle>().enabled = false;
            }
            rm.SetState(room.ready, room.fight);
            //临时赋值，玩家点击时
            rm.m_iPlayerId = room.id;
            // The frame shown is the higher of the player's hero card type and the card granted by
            // VIP level. For example, hero_type 1 with a VIP card of 3 gives 3.
            EnumHeroCardType card = (EnumHeroCardType)room.hero_type;
            int vipHeroCard = VipDataManager.Instance.GetHeadBgHeroCard(room.vip_level);
            card = (vipHeroCard > (int)card) ? (EnumHeroCardType)vipHeroCard : card;
            rm.SetHeroCardHead((int)card);


            // Click actions are wired on every other player's card, wherever it sits in the list
            // relative to the local player's card, when the local player holds a seat.
            if (IsPlayer && rm.m_iPlayerId > 0 && rm.m_iPlayerId != id)
            {
                UGUIClickHandler.Get(rm.gameObject).onPointerClick += this.OnClickOperation;
                rm.gameObject.GetComponent<Toggle>().group = popGroup;
            }
            if (rm.m_iPlayerId == id)
            {
                rm.m_txtName.color = new Color32(134, 253, 131, 255);
            }
            

            index++;
            m_mates.Add(rm);

            // The counts start as mvp, gold_ace and silver_ace, and are overwritten below when at
            // least three titles are present.
            rm.title_cnt[1].text = room.gold_ace.ToString();
            rm.title_cnt[0].text = room.mvp.ToString();
            rm.m_silverace.text = room.silver_ace.ToString();

            Image ace = rm.transform.Find("ace").GetComponent<Image>();
            Image sac = rm.transform.Find("silverace").GetComponent<Image>();

            // With three or more titles, titles[2] goes to the first title slot, titles[1] to the
            // ace image and titles[0] to the silver ace image, each with its own count.
            if (room.titles != null && room.titles.Length >= 3)
            {
                rm.m_title[0].SetSprite(ResourceManager.LoadSprite("PlayerInfo", ConfigTitle.GetIcon(room.titles[2].title, room.titles[2].type)));
                rm.m_title[0].SetNativeSize();
                rm.title_cnt[0].text = room.titles[2].cnt.ToString();

                ace.SetSprite(ResourceManager.LoadSprite("PlayerInfo", ConfigTitle.GetIcon(room.titles[1].title, room.titles[1].type)));
                ace.SetNativeSize();
                rm.title_cnt[1].text = room.titles[1].cnt.ToString();
                
                sac.SetSprite(ResourceManager.LoadSprite("PlayerInfo", ConfigTitle.GetIcon(room.titles[0].title, room.titles[0].type)));
                sac.SetNativeSize();
                rm.m_silverace.text = room.titles[0].cnt.ToString();

            }
        }
        // The host sees the limit label in white and everyone else in gray at 160/255 per channel,
        // matching ShowPanelLimit, which acts only for the host.
        if(IsHost)
            m_ltxt.color = Color.white;
        else
            m_ltxt.color = new Color(160f / 255f, 160f / 255f, 160f / 255f);
    }
    void Toc_room_survival_leader(toc_room_survival_leader data)
    {
        // data.level indexes m_levelNames directly, so the tip shows the name for that difficulty
        // number.
        TipsManager.Instance.showTips("Вы стали хозяином Зала, сложность - " + m_levelNames[data.level]);
    }
}
