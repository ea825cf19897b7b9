/*
 * Fills two columns, Left and Right, of up to five player slots each from the arena start data.
 * Init caches each side's slot widgets, and OnShow passes FightInTurnBehavior.singleton.beginData
 * to OnUpdate. OnUpdate fills each side from its roster: players found in the world take slots in
 * order, earlier roster entries are grayed, the current one is lit, and any leftover slots are
 * hidden.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


//擂台赛开打界面（比赛方介绍玩家进入对打界面）
class PanelBattleFightInTurnBegin : BasePanel
{
    const int NUM = 5;
    PlayerListInfo leftPlayerListInfo = new PlayerListInfo();
    PlayerListInfo rightPlayerListInfo = new PlayerListInfo();

    private class PlayerListInfo
    {
        /// <summary>
        /// NUM is only the initial capacity; the lists start empty, and InitPlayerListInfo adds
        /// exactly NUM entries, aligned by slot index.
        /// </summary>
        public List<int> idList = new List<int>(NUM);
        public List<GameObject> itemList = new List<GameObject>(NUM);
        public List<GameObject> lightList = new List<GameObject>(NUM);
        public List<Text> nameTextList = new List<Text>(NUM);
        public List<Image> headList = new List<Image>(NUM);
    }
    public PanelBattleFightInTurnBegin()
    {
        m_pixelPrefect = false;
        SetPanelPrefabPath("UI/Battle/PanelBattleFightInTurnBegin");
        AddPreLoadRes("UI/Battle/PanelBattleFightInTurnBegin", EResType.UI);
        AddPreLoadRes("Atlas/FightInTurn", EResType.Atlas);
    }

    public override void Init()
    {
        EnableMouseEvent = false;
        InitPlayerListInfo(m_tran.Find("Left"), leftPlayerListInfo);
        InitPlayerListInfo(m_tran.Find("Right"), rightPlayerListInfo);
    }

    private void InitPlayerListInfo(Transform transform, PlayerListInfo info)
    {
        if (transform == null || info == null)
        {
            return;
        }
        for (int i = 0; i < NUM; ++i)
        {
            // Each child path must exist or the next call throws; every slot starts hidden with id
            // 0.
            Transform node = transform.Find("PlayerList/Player" + i + "/Info");;
            Text nameText = node.Find("NameText").GetComponent<Text>();
            Image headIcon = node.Find("Head/Icon").GetComponent<Image>();
            GameObject lightIcon = node.Find("LightIcon").gameObject;
            ExtendFuncHelper.TrySetActive(node.gameObject, false);
            info.headList.Add(headIcon);
            info.lightList.Add(lightIcon);
            info.itemList.Add(node.gameObject);
            info.nameTextList.Add(nameText);
            info.idList.Add(0);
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

    private void HideAllItem()
    {
        for (int i = 0; i < NUM; ++i)
        {      
        }
    }

    public override void Update()
    {
    }

    public void OnUpdate(toc_fight_arena_begin_info data)
    {
        if (!IsInited() || data == null)
        {
            return;
        }

        // The indices are treated as 1-based. An a_index of 3 gives selectedIndex 2, so roster
        // entries 0 and 1 are grayed and entry 2 is lit.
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
        // i walks the roster and j the next free slot. Entries whose actor is not in the world are
        // skipped, so the slots stay packed. At most NUM entries may resolve, because the slot
        // lists hold only NUM items.
        for (int i = 0; i < sum; ++i)
        {
            int actorId = list[i].actor_id;
            BasePlayer player = WorldManager.singleton.GetPlayerById(actorId);
            if (player != null && player.serverData != null)
            {
                ExtendFuncHelper.TrySetActive(info.itemList[j], true);
                info.idList[j] = actorId;
                // Gray and light use the roster position i, not the slot j, so a skipped entry
                // does not shift who counts as already done.
                Util.SetGoGrayShader(info.itemList[j], i < selectedIndex);
                ExtendFuncHelper.TrySetActive(info.lightList[j], i == selectedIndex);
                info.nameTextList[j].text = player.PlayerName;
                ExtendFuncHelper.SetSprite(info.headList[j], ResourceManager.LoadRoleIcon(player.serverData.icon, player.Camp), "");
                // Fixes the icon at 38 by 38 after the sprite is set.
                info.headList[j].rectTransform.sizeDelta = new Vector2(38, 38);
                ++j;
            }
        }
        for (int i = j; i < NUM; ++i)
        {
            ExtendFuncHelper.TrySetActive(info.itemList[i], false);
        }
    }
}
