/*
 * Live arena view with two side columns of up to five roster slots, each with a health bar and
 * dead marker, plus a top panel for each side's current fighter. OnShow fills the columns from
 * FightInTurnBehavior.singleton.beginData through OnUpdate, which packs found players into slots
 * and records each slot's roster position. Update then runs every frame. It refreshes the slot
 * health bars against the singleton's leftIndex and rightIndex, and the top panels from
 * leftFighterId and rightFighterId.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


class PanelBattleFightInTurnView : BasePanel
{
    const int NUM = 5;
    PlayerListInfo leftPlayerListInfo = new PlayerListInfo();
    PlayerListInfo rightPlayerListInfo = new PlayerListInfo();
    FighterInfo leftFighterInfo = new FighterInfo();
    FighterInfo rightFighterInfo = new FighterInfo();

    private class PlayerListInfo
    {
        public List<int> idList = new List<int>(NUM);
        /// <summary>
        /// Roster position of the player in each slot; it differs from the slot index once
        /// UpdatePlayerInfo skips players not found in the world.
        /// </summary>
        public List<int> rosterIndexList = new List<int>(NUM);
        public List<GameObject> itemList = new List<GameObject>(NUM);
        public List<GameObject> XList = new List<GameObject>(NUM);
        public List<GameObject> lightList = new List<GameObject>(NUM);
        public List<Text> nameTextList = new List<Text>(NUM);
        public List<Image> processList = new List<Image>(NUM);
    }
    /// <summary>
    /// Widgets of one top panel, looked up by InitFighterInfo under Top/PlayerLeft or
    /// Top/PlayerRight.
    /// </summary>
    public class FighterInfo
    {
        public Text name;
        public Image head;
        public Text weapon;
        public Text hp;
        public Image hpPercent;
    }

    public PanelBattleFightInTurnView()
    {
        m_pixelPrefect = false;
        SetPanelPrefabPath("UI/Battle/PanelBattleFightInTurnView");
        AddPreLoadRes("UI/Battle/PanelBattleFightInTurnView", EResType.UI);
        AddPreLoadRes("Atlas/FightInTurn", EResType.Atlas);
    }

    public override void Init()
    {
        InitPlayerListInfo(m_tran.Find("Left"), leftPlayerListInfo);
        InitPlayerListInfo(m_tran.Find("Right"), rightPlayerListInfo);

        InitFighterInfo(m_tran.Find("Top/PlayerLeft"), leftFighterInfo);
        InitFighterInfo(m_tran.Find("Top/PlayerRight"), rightFighterInfo);
    }

    private void InitFighterInfo(Transform transform, FighterInfo info)
    {
        if (transform == null || info == null)
        {
            return;
        }
        info.name = transform.Find("Name").GetComponent<Text>();
        info.weapon = transform.Find("Weapon").GetComponent<Text>();
        info.hp = transform.Find("HpProcess/num").GetComponent<Text>();
        info.head = transform.Find("Head/Icon").GetComponent<Image>();
        info.hpPercent = transform.Find("HpProcess/up").GetComponent<Image>();
    }

    private void InitPlayerListInfo(Transform transform, PlayerListInfo info)
    {
        if (transform == null || info == null)
        {
            return;
        }
        for (int i = 0; i < NUM; ++i)
        {
            Transform node = transform.Find("PlayerList/Player" + i);;
            Text nameText = node.Find("NameText").GetComponent<Text>();
            Image processImage = node.Find("HpProcess/up").GetComponent<Image>();
            GameObject lightIcon = node.Find("LightIcon").gameObject;
            GameObject deadIcon = node.Find("DeadIcon").gameObject;
            ExtendFuncHelper.TrySetActive(node.gameObject, false);
            info.XList.Add(deadIcon);
            info.lightList.Add(lightIcon);
            info.itemList.Add(node.gameObject);
            info.nameTextList.Add(nameText);
            info.processList.Add(processImage);
            info.idList.Add(0);
            // Until the first OnUpdate, each slot's roster position equals its slot index and its
            // id is 0.
            info.rosterIndexList.Add(i);
        }
    }

    public override void InitEvent()
    {
    }

    public override void OnShow()
    {
        OnUpdate(FightInTurnBehavior.singleton.beginData);
    }

    public override void OnHide()
    {
    }

    public override void OnBack()
    { }

    public override void OnDestroy()
    {
    }

    public override void Update()
    {
        if (FightInTurnBehavior.singleton == null)
        {
            return;
        }
        UpdatePlayerHp(leftPlayerListInfo, FightInTurnBehavior.singleton.leftIndex);
        UpdatePlayerHp(rightPlayerListInfo, FightInTurnBehavior.singleton.rightIndex);
        UpdateFighterInfo(leftFighterInfo, FightInTurnBehavior.singleton.leftFighterId);
        UpdateFighterInfo(rightFighterInfo, FightInTurnBehavior.singleton.rightFighterId);
    }

    private void UpdatePlayerHp(PlayerListInfo info, int selectedIndex)
    {
        if (info == null)
        {
            return;
        }
        // A negative index leaves every bar unchanged.
        if (selectedIndex < 0)
        {
            return;
        }
        int sum = info.idList.Count;
        // Walks all NUM slots, hidden ones included; a slot's bar changes only when its stored id
        // resolves to a player with serverData.
        for (int i = 0; i < sum; ++i)
        {
            int actorId = info.idList[i];
            BasePlayer player = WorldManager.singleton.GetPlayerById(actorId);
            if (player != null && player.serverData != null)
            {
                int rosterIndex = info.rosterIndexList[i];
                // Players before the current one get an empty bar, later ones a full bar, and the
                // current one CurHp / MaxHp: 60 of 120 gives 0.5, and a MaxHp of 0 gives 0 instead
                // of dividing by zero. With roster [A, B, C] and B missing, slot 1 holds C at
                // roster position 2, so an index of 2 shows C's live ratio.
                info.processList[i].fillAmount = (rosterIndex < selectedIndex ? 0.0f : (rosterIndex > selectedIndex ? 1.0f : (player.MaxHp > 0 ? ((float)player.CurHp / player.MaxHp) : 0.0f)));
            }
        }
    }

    public void OnUpdate(toc_fight_arena_begin_info data)
    {
        if (!IsInited() || data == null)
        {
            return;
        }

        // The indices arrive 1-based and are shifted to 0-based here; Update passes the
        // singleton's indices on unchanged.
        UpdatePlayerInfo(leftPlayerListInfo, data.a_info, data.a_index - 1);
        UpdatePlayerInfo(rightPlayerListInfo, data.b_info, data.b_index - 1);
    }

    private void UpdatePlayerInfo(PlayerListInfo info, p_arena_player_info[] list, int selectedIndex)
    {
        if (info == null || list == null)
        {
            return;
        }
        int sum = list.Length;
        int j = 0;
        // i is the roster position and j the next free slot; unresolved actors are skipped, and at
        // most NUM entries may resolve.
        for (int i = 0; i < sum; ++i)
        {
            int actorId = list[i].actor_id;
            BasePlayer player = WorldManager.singleton.GetPlayerById(actorId);
            if(player != null && player.serverData != null)
            {
                ExtendFuncHelper.TrySetActive(info.itemList[j], true);
                info.idList[j] = actorId;
                info.rosterIndexList[j] = i;
                // The dead marker and gray shader mark roster entries before the selected index,
                // and the light marks the selected one.
                ExtendFuncHelper.TrySetActive(info.XList[j], i < selectedIndex);
                Util.SetGoGrayShader(info.itemList[j], i < selectedIndex);
                ExtendFuncHelper.TrySetActive(info.lightList[j], i == selectedIndex);
                info.nameTextList[j].text = player.PlayerName;
                info.processList[j].fillAmount = (i < selectedIndex ? 0.0f : (i > selectedIndex ? 1.0f : (player.MaxHp > 0 ? ((float)player.CurHp / player.MaxHp) : 0.0f)));
                ++j;
            }
        }
        for (int i = j; i < NUM; ++i)
        {
            ExtendFuncHelper.TrySetActive(info.itemList[i], false);
        }
    }
    private void UpdateFighterInfo(FighterInfo info, int playerId)
    {
        if (info == null)
        {
            return;
        }
        // A missing player leaves the panel showing its last values.
        BasePlayer player = WorldManager.singleton.GetPlayerById(playerId);
        if (player == null || player.serverData == null)
        {
            return;
        }
        info.name.text = player.PlayerName;
        info.weapon.text = player.CurWeaponDisName;
        info.hp.text = player.CurHp.ToString();
        info.hpPercent.fillAmount = player.MaxHp > 0 ? ((float)player.CurHp / player.MaxHp) : 0.0f;
        // The head sprite is loaded and set on every frame that Update calls this, then fixed at
        // 38 by 38.
        ExtendFuncHelper.SetSprite(info.head, ResourceManager.LoadRoleIcon(player.serverData.icon, player.Camp),"");
        info.head.rectTransform.sizeDelta = new Vector2(38, 38);

    }
}
