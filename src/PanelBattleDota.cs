/*
 * Keeps an in-battle list of up to ten player rows for this mode and refreshes it about once a
 * second from the bound DotaBehavior's state list. Init stores each row's widgets in parallel
 * lists, so one row index selects the same row in itemList, idList and every other list. OnUpdate
 * sorts the states, fills rows from the top with valid players and records their ids in idList.
 * Revive clicks, keypad presses and rescue or reborn-coin notices then use idList to find a player
 * or a row. On PC and web the list is paged five rows at a time by keys; on other platforms a
 * scroll bar appears when more than five states are listed.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using UnityEngine.EventSystems;

class PanelBattleDota : BasePanel
{
    /// <summary>
    /// On platforms other than PC and web, scrolling turns on only above this many listed states;
    /// six states enable the scroll bar and five leave it off.
    /// </summary>
    private const int MIN_SHOW_SLIDER_PLAYER_COUNT = 5;
    private const int MAX_PLAYER_COUNT = 10;
    /// <summary>
    /// Rows per page on PC and web; both the keypad mapping and the revive-button labels depend on
    /// this being five.
    /// </summary>
    private const int PAGE_ITEMNUM = 5;
    private int frame = 0;
    RectTransform m_survivalItemList;
    GameObject m_goVBScrollBar;
    private ScrollRect m_scrollContent;
    /// <summary>
    /// Row pitch, read once in Init; OnUpdate multiplies it by the listed count to size the list.
    /// </summary>
    private float m_spacing;
    private float m_tick;

    private DotaBehavior m_behavior;
    private Sprite m_pveSprite;
    private Sprite m_pvpSprite;
    private Sprite m_cureSprite;
    private Sprite m_noneSprite;

    GameObject m_pcTips;

    public PanelBattleDota()
    {
        m_pixelPrefect = false;
        SetPanelPrefabPath("UI/Battle/PanelBattleDota");

        AddPreLoadRes("UI/Battle/PanelBattleDota", EResType.UI);
        AddPreLoadRes("Atlas/Survival", EResType.Atlas);
    }

    /// <summary>
    /// Player id shown in each row, parallel to itemList; it starts at 0 per row and OnUpdate
    /// overwrites the slot of each row it fills.
    /// </summary>
    List<int> idList = new List<int>(MAX_PLAYER_COUNT);

    List<GameObject> itemList = new List<GameObject>(MAX_PLAYER_COUNT);
    List<GameObject> btnList = new List<GameObject>(MAX_PLAYER_COUNT);
    List<Text> nameTextList = new List<Text>(MAX_PLAYER_COUNT);
    List<Text> skillLevelTextList = new List<Text>(MAX_PLAYER_COUNT);
    List<Image> skillIconList = new List<Image>(MAX_PLAYER_COUNT);
    List<Text> helperNameTextList = new List<Text>(MAX_PLAYER_COUNT);
    List<Image> processList = new List<Image>(MAX_PLAYER_COUNT);
    List<GameObject> helpGoList = new List<GameObject>(MAX_PLAYER_COUNT);
    List<GameObject> rescueIconGoList = new List<GameObject>(MAX_PLAYER_COUNT);
    List<GameObject> rebornCoinIconGoList = new List<GameObject>(MAX_PLAYER_COUNT);

    private int m_curPage = 1;//当前页面
    public override void Init()
    {
        m_survivalItemList = m_tran.Find("ScrollContent/DotaItemList").GetComponent<RectTransform>();
        m_spacing = m_survivalItemList.GetComponent<VerticalLayoutGroup>().spacing;
        m_goVBScrollBar = m_tran.Find("ScrollContent/VBScrollBar").gameObject;
        m_scrollContent = m_tran.Find("ScrollContent").GetComponent<ScrollRect>();

        m_pcTips = m_tran.Find("PCTips").gameObject;
        m_pcTips.TrySetActive(false);

        for (int i = 0; i < MAX_PLAYER_COUNT; i++)
        {
            // Rows are looked up by the names DotaItem0 to DotaItem9, so the prefab must hold all
            // ten; a missing one leaves itemT null and the next Find throws.
            Transform itemT = m_tran.Find("ScrollContent/DotaItemList/DotaItem" + i);

            Text name = itemT.Find("NameText").GetComponent<Text>();
            Text skillLevel = itemT.Find("SkillLevelText").GetComponent<Text>();
            Text helper = itemT.Find("HelperText").GetComponent<Text>();
            Image process = itemT.Find("HpProcess/up").GetComponent<Image>();
            Image skillIcon = itemT.Find("SkillIcon").GetComponent<Image>();
            GameObject helpGo = itemT.Find("HelpIcon").gameObject;
            GameObject rescueGo = itemT.Find("RescueIcon").gameObject;
            GameObject rebornCoinGo = itemT.Find("RebornCoinIcon").gameObject;

            // Every row starts hidden; OnUpdate activates only the rows it fills.
            itemT.gameObject.TrySetActive(false);
            addTweenPos(helpGo);
            helpGoList.Add(helpGo);
            rescueIconGoList.Add(rescueGo);
            rebornCoinIconGoList.Add(rebornCoinGo);

            btnList.Add(itemT.Find("ReviveBtn").gameObject);
            itemList.Add(itemT.gameObject);
            nameTextList.Add(name);
            skillLevelTextList.Add(skillLevel);
            helperNameTextList.Add(helper);
            processList.Add(process);
            // Placeholder so idList has one slot per row and OnUpdate can assign by index.
            idList.Add(0);
            skillIconList.Add(skillIcon);
            // Blanks the rescue and reborn-coin icons and the helper name so every row starts
            // empty.
            UnShowRescueInfo(i);

            // PC and web revive by number key instead of the coin button, so the coin widgets are
            // hidden and each label names its key within the page.
            if (Driver.m_platform == EnumPlatform.pc || Driver.m_platform == EnumPlatform.web)
            {
                itemT.Find("ReviveBtn/CoinIcon").gameObject.TrySetActive(false);
                itemT.Find("ReviveBtn/CoinText").gameObject.TrySetActive(false);
                // 调整复活文字
                if ((i + 1) % PAGE_ITEMNUM == 0){
                    itemT.Find("ReviveBtn/ReviveText").GetComponent<Text>().text = "Воскрешение Num" + PAGE_ITEMNUM;
                }else{
                    itemT.Find("ReviveBtn/ReviveText").GetComponent<Text>().text = "Воскрешение Num" + (i + 1) % PAGE_ITEMNUM;
                }
            }
        }
        // Paging replaces scrolling here, so the ScrollRect and its bar are switched off and the
        // key tips are shown.
        if (Driver.m_platform == EnumPlatform.pc || Driver.m_platform == EnumPlatform.web)
        {
            m_pcTips.TrySetActive(true);
            m_scrollContent.enabled = false;
            m_goVBScrollBar.TrySetActive(false);
        }

        m_pveSprite = ResourceManager.LoadSprite("Survival", "enemy_ai_damage_icon");
        m_pvpSprite = ResourceManager.LoadSprite("Survival", "enemy_player_damage_icon");
        m_cureSprite = ResourceManager.LoadSprite("Survival", "friend_player_cure_icon");
        m_noneSprite = ResourceManager.LoadSprite("Survival", "wenhao");
    }

    void scrollAtIndex(int index, int allNum)
    {
        float sapce = m_survivalItemList.gameObject.GetComponent<VerticalLayoutGroup>().spacing;
        float height = m_scrollContent.gameObject.GetComponent<RectTransform>().sizeDelta.y;
        float value = index * sapce / Mathf.Max(height, allNum * sapce - height);
        value = Mathf.Clamp01(value);
        m_scrollContent.verticalNormalizedPosition = 1 - value;
    }

    public override void InitEvent()
    {
        for (int i = 0; i < MAX_PLAYER_COUNT; i++)
        {
            // All revive buttons share one handler, which finds the row from the clicked button's
            // parent.
            UGUIClickHandler.Get(btnList[i]).onPointerClick += OnReviveBtnClick;
        }

        GameDispatcher.AddEventListener<toc_fight_actor_rescued>("game_battle_rescue_someone", OnRescuePlayer);

        if (Driver.m_platform == EnumPlatform.pc || Driver.m_platform == EnumPlatform.web)
        {
            AddEventListener<int>("INPUT_KEY_PAD_NUM_DOWN", (int num) =>
            {
                // Only keys 1 to 5 map to a row on the current page.
                if(num == 0 || num > 5){
                    return;
                }
                // Converts the key to a 1-based row number; key 3 on page 2 gives 3 + 5 = 8, which
                // clicks btnList[7].
                int index = num + (m_curPage - 1) * 5;
                if(index <= btnList.Count){
                    OnReviveBtnClick(btnList[index-1], null);
                }
            });

            // Advances one page and wraps back to the first after the last; with seven players
            // there are ceil(7 / 5) = 2 pages.
            AddEventListener("INPUT_KEY_PLUS_DOWN", () =>
            {
                int num = getPlayerNum();
                if (num > 5)
                {
                    int maxPageNum = (int)Mathf.Ceil(((float)num) / 5);
                    if (m_curPage < maxPageNum)
                    {
                        m_curPage++;
                    }
                    else
                    {
                        m_curPage = 1;
                    }

                    Vector3 pos = m_survivalItemList.anchoredPosition;
                    // Each page moves the list up by 180 units, so page 2 sits at y = 180 and page
                    // 1 at 0.
                    m_survivalItemList.anchoredPosition = new Vector3(pos.x, (m_curPage - 1) * 180, pos.z);
                }
            });
        }
    }



    /// <summary>
    /// Counts the players in the model's rank list for the current player's camp that exist in the
    /// world and have server data and a positive Pid, the same test OnUpdate applies to rows;
    /// returns 0 when there is no current player or no list.
    /// </summary>
    private int getPlayerNum()
    {
        BasePlayer curPlayer = WorldManager.singleton.curPlayer;

        if (curPlayer == null)
        {
            return 0;
        }

        int hisKilledPlayerId = curPlayer.Camp;
        var num = 0;

        var fromList = Singleton<PlayerBattleModel>.Instance.GetKillNumRankDataList(hisKilledPlayerId);
        if (fromList == null)
        {
            return 0;
        }

        for (int i = 0; i < fromList.Count; ++i)
        {
            BasePlayer corpse = WorldManager.singleton.GetPlayerById(fromList[i].id);
            if (corpse != null && corpse.serverData != null && corpse.Pid > 0)
            {
                num++;
            }
        }

        return num;
    }

    /// <summary>
    /// Supplies the state list and the revive action; until it is set, OnUpdate and revive clicks
    /// return at once.
    /// </summary>
    public void BindBehavior(DotaBehavior behavior)
    {
        m_behavior = behavior;
    }

    void addTweenPos(GameObject go)
    {
        if(go == null){
            return;
        }

        // Moves toward (-110, -26, 0) with a duration of 1, then swings back and forth linearly.
        TweenPosition tweenPos = TweenPosition.Begin(go, 1, new Vector3(-110, -26, 0));
        tweenPos.style = UITweener.Style.PingPong;
        tweenPos.method = UITweener.Method.Linear;
        tweenPos.enabled = true;
    }

    void OnReviveBtnClick(GameObject target, PointerEventData eventData)
    {
        if (m_behavior == null)
        {
            return;
        }

        // Revive buttons sit directly under their row object, so the parent's position in itemList
        // gives the row and idList gives the player; a target outside the rows is ignored.
        GameObject itemGo = target.transform.parent.gameObject;
        int index = itemList.IndexOf(itemGo);
        if (index == -1)
        {
            return;
        }

        if (index >= idList.Count)
        {
            return;
        }

        int playerId = idList[index];

        m_behavior.OnClickReviveBtn(playerId);
    }

    public override void OnShow()
    {
        OnUpdate();
    }

    public override void OnHide()
    {

    }

    public override void OnBack()
    {

    }

    /// <summary>
    /// Detaches the button handlers and the rescue listener that InitEvent added.
    /// </summary>
    public override void OnDestroy()
    {
        for (int i = 0; i < MAX_PLAYER_COUNT; i++)
        {
            UGUIClickHandler.Get(btnList[i]).RemoveAllHandler();
        }

        GameDispatcher.RemoveEventListener<toc_fight_actor_rescued>("game_battle_rescue_someone", OnRescuePlayer);
    }

    /// <summary>
    /// Puts the rescuer's name in orange and the rescue icon on the rescued player's row, then
    /// clears the row when the timeout of 3 ends; nothing is shown unless both players exist and
    /// both ids are listed.
    /// </summary>
    void OnRescuePlayer(toc_fight_actor_rescued data)
    {
        BasePlayer rescuer = WorldManager.singleton.GetPlayerById(data.rescuer);
        BasePlayer actor = WorldManager.singleton.GetPlayerById(data.actor);

        if (rescuer == null || actor == null)
        {
            return;
        }

        if (!idList.Contains(data.rescuer) || !idList.Contains(data.actor))
        {
            return;
        }

        // The timeout closure captures this row index, so the row cleared later is the one chosen
        // now.
        int index = idList.IndexOf(data.actor);
        helperNameTextList[index].text = string.Format("<color='{0}'>{1}</color>", "#ff8a00", rescuer.PlayerName);
        rescueIconGoList[index].TrySetActive(true);
        rebornCoinIconGoList[index].TrySetActive(false);
        TimerManager.SetTimeOut(3, () =>
        {
            UnShowRescueInfo(index);
        });
    }

    /// <summary>
    /// Shows the same notice as a rescue but with the reborn-coin icon, for a coin one player used
    /// on another.
    /// </summary>
    public void OnUseRebornCoinRebornPlayer(toc_fight_survival_use_revivecoin data)
    {
        BasePlayer use = WorldManager.singleton.GetPlayerById(data.from);
        BasePlayer actor = WorldManager.singleton.GetPlayerById(data.actor);

        if (use == null || actor == null)
        {
            return;
        }

        if (use == actor)
        {
            // 自己购买的恢复复活币不提示
            return;
        }

        if (!idList.Contains(data.from) || !idList.Contains(data.actor))
        {
            return;
        }

        int index = idList.IndexOf(data.actor);
        helperNameTextList[index].text = string.Format("<color='{0}'>{1}</color>", "#ff8a00", use.PlayerName);
        rescueIconGoList[index].TrySetActive(false);
        rebornCoinIconGoList[index].TrySetActive(true);
        TimerManager.SetTimeOut(3, () =>
        {
            UnShowRescueInfo(index);
        });
    }

    void UnShowRescueInfo(int index)
    {
        rescueIconGoList[index].TrySetActive(false);
        rebornCoinIconGoList[index].TrySetActive(false);
        helperNameTextList[index].text = "";
    }

    /// <summary>
    /// Used when there is nothing to list; it also turns scrolling off, and OnUpdate turns it back
    /// on when enough states return.
    /// </summary>
    void HideAllItem()
    {
        for (int i = 0; i < MAX_PLAYER_COUNT; i++)
        {
            itemList[i].TrySetActive(false);
        }

        m_scrollContent.enabled = false;
        m_goVBScrollBar.TrySetActive(false);
    }

    public override void Update()
    {
        // Refreshes about once a second; the tick resets to zero, so any time past one second is
        // dropped.
        m_tick += Time.deltaTime;
        if (m_tick >= 1)
        {
            m_tick = 0;
            OnUpdate();
        }
    }

    public void OnUpdate()
    {
        // Does nothing until the panel is initialised and open and a behavior is bound.
        if (!IsInited() || !IsOpen() || m_behavior == null)
        {
            return;
        }

        BasePlayer curPlayer = WorldManager.singleton.curPlayer;
        if (curPlayer == null)
        {
            HideAllItem();
            return;
        }

        int playerCamp = curPlayer.Camp;

        List<DotaState> allDotaState = m_behavior.allDotaState;
        if (allDotaState == null)
        {
            HideAllItem();
            return;
        }
        
        if(allDotaState.Count == 0){
            HideAllItem();
            return;
        }

        // Sorts the shared list in place, highest topBuffLevel first and ties by lower rank;
        // levels 5, 3 (rank 2), 3 (rank 1) end up ordered 5, then the rank-1 three, then the
        // rank-2 three.
        allDotaState.Sort((DotaState a, DotaState b) => {
            if(b.topBuffLevel != a.topBuffLevel){
                return b.topBuffLevel - a.topBuffLevel;
            }else{
                return a.rank - b.rank;
            }
        });


        BasePlayer player;
        int count = allDotaState.Count;
        int showCount = 0;
        // Only the first ten sorted states are considered, one per row.
        count = count > MAX_PLAYER_COUNT ? MAX_PLAYER_COUNT : count;
        for (int i = 0; i < count; i++)
        {
            player = allDotaState[i].player;
            // States without a valid player are skipped and the next valid one takes the next row,
            // so rows stay packed from the top and showCount - 1 is the row being filled.
            if (player != null && player.serverData != null && player.Pid > 0)
            {
                showCount++;

                // 颜色收活
                string key;
                // Name and level share one color: green for the local player and white for others
                // while alive, dark green or gray once dead.
                if (player.isAlive)
                {
                    if (player is MainPlayer)
                    {
                        key = ColorUtil.ColorToHex(ColorUtil.ColorEnum.Green, true);
                    }
                    else
                    {
                        key = "#ffffff";
                    }
                }
                else
                {
                    if (player is MainPlayer)
                    {
                        key = ColorUtil.ColorToHex(ColorUtil.ColorEnum.DrakGreen, true);
                    }
                    else
                    {
                        key = ColorUtil.ColorToHex(ColorUtil.ColorEnum.Gray, true);
                    }
                }

                string color = string.Format("<color='{0}'>{1}</color>", key, player.PlayerName);

                string skillLevel = allDotaState[i].topBuffLevel + "ур";
                skillLevel = string.Format("<color='{0}'>{1}</color>", key, skillLevel);
                itemList[showCount - 1].TrySetActive(true);

                idList[showCount - 1] = player.PlayerId;
                nameTextList[showCount - 1].text = color;
                skillLevelTextList[showCount - 1].text = skillLevel;
                // Health fraction for the bar; a MaxHp of 0 shows an empty bar instead of dividing
                // by zero.
                processList[showCount - 1].fillAmount = player.MaxHp > 0 ? (float)player.CurHp / (float)player.MaxHp : 0;

                switch (allDotaState[i].topBuffType)
                {
                    case DotaBuffType.DotaBuff_PVE:
                        ExtendFuncHelper.SetSprite(skillIconList[showCount - 1], m_pveSprite);
                        break;
                    case DotaBuffType.DotaBuff_PVP:
                        ExtendFuncHelper.SetSprite(skillIconList[showCount - 1], m_pvpSprite);
                        break;
                    case DotaBuffType.DotaBuff_CURE:
                        ExtendFuncHelper.SetSprite(skillIconList[showCount - 1], m_cureSprite);
                        break;
                    default:
                        ExtendFuncHelper.SetSprite(skillIconList[showCount - 1], m_noneSprite);
                        break;
                }
            }
        }

        // Hides rows left over from a longer list on an earlier refresh.
        for (int i = showCount; i < MAX_PLAYER_COUNT; i++)
        {
            itemList[i].TrySetActive(false);
        }

        // List height is the spacing times the considered count; 7 states at a spacing of 40 give
        // 280.
        m_survivalItemList.sizeDelta = new Vector2(m_survivalItemList.sizeDelta.x, m_spacing * count);

        if (Driver.m_platform == EnumPlatform.pc || Driver.m_platform == EnumPlatform.web)
        {
            // Key tips appear only when there is more than one page; with five or fewer players
            // the view snaps back to page 1.
            int num = getPlayerNum();
            if (num > 5)
            {
                m_pcTips.TrySetActive(true);

            }
            else
            {
                m_pcTips.TrySetActive(false);
                if (m_curPage != 1)
                {
                    m_curPage = 1;
                    Vector3 pos = m_survivalItemList.anchoredPosition;
                    m_survivalItemList.anchoredPosition = new Vector3(pos.x, 0, pos.z);
                }
            }
        }
        else
        {
            if (count > MIN_SHOW_SLIDER_PLAYER_COUNT)
            {
                // Scrolling is switched only when its state changes, so the bar isn't reactivated
                // on every refresh.
                if (m_scrollContent.enabled == false)
                {
                    m_scrollContent.enabled = true;
                    m_goVBScrollBar.TrySetActive(true);
                }
            }
            else
            {
                if (m_scrollContent.enabled == true)
                {
                    m_scrollContent.enabled = false;
                    m_goVBScrollBar.TrySetActive(false);
                }
            }
        }
    }
}
