/*
 * Shows a survival-mode scoreboard for the local player's camp on up to ten prefab rows, each with
 * a name, a kill count or score, an HP bar, a revive button and rescue or reborn-coin markers.
 * Init caches each row's widgets into parallel lists that share one row index. OnUpdate runs from
 * OnShow and then once a second from Update; it sorts the camp's rank data, fills rows, and
 * records each row's player id in idList. Revive clicks and rescue events use idList to map a row
 * back to a player, and clicks only reach a SurvivalBehavior once BindBehavior has supplied one.
 * On pc and web, scrolling is replaced by number keys for the five rows of a page and a plus key
 * that flips pages.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

class PanelBattleSurvival : BasePanel {
    const int MIN_SHOW_SLIDER_PLAYER_COUNT = 5;
    /// <summary>
    /// Row count: Init expects prefab children SurvivalItem0 through SurvivalItem9, and every list
    /// below is sized to it.
    /// </summary>
    const int MAX_PLAYER_COUNT = 10;
    const int PAGE_ITEMNUM = 5; // 每页显示的数量
    /// <summary>
    /// Player id shown on each row. Init seeds it with 0, and OnUpdate overwrites it only for rows
    /// it shows, so hidden rows keep the id they last held.
    /// </summary>
    List<int> idList = new List<int>(MAX_PLAYER_COUNT);

    /// <summary>
    /// Parallel per-row lists: every entry at index i belongs to SurvivalItem i.
    /// </summary>
    List<GameObject> itemList = new List<GameObject>(MAX_PLAYER_COUNT);
    List<GameObject> btnList = new List<GameObject>(MAX_PLAYER_COUNT);
    List<Text> nameTextList = new List<Text>(MAX_PLAYER_COUNT);
    List<Text> killNumTextList = new List<Text>(MAX_PLAYER_COUNT);
    List<Text> helperNameTextList = new List<Text>(MAX_PLAYER_COUNT);
    List<Image> processList = new List<Image>(MAX_PLAYER_COUNT);
    List<GameObject> helpGoList = new List<GameObject>(MAX_PLAYER_COUNT);
    List<GameObject> rescueIconGoList = new List<GameObject>(MAX_PLAYER_COUNT);
    List<GameObject> rebornCoinIconGoList = new List<GameObject>(MAX_PLAYER_COUNT);

    RectTransform m_survivalItemList = null;

    GameObject m_goVBScrollBar = null;
    ScrollRect m_scrollContent = null;

    /// <summary>
    /// Row pitch read from the layout group; OnUpdate uses it as the per-row height when sizing the
    /// list.
    /// </summary>
    float m_spacing = 0f;
    /// <summary>
    /// Accumulates frame time so Update can refresh once per second.
    /// </summary>
    float m_tick = 0f;

    SurvivalBehavior m_behavior = null;
    GameObject m_hideBtnGo = null;



    GameObject m_pcTips = null;//pc端提示玩家数量
    /// <summary>
    /// One-based page shown on pc and web; only the plus key changes it.
    /// </summary>
    private int m_curPage = 1; // 当前页数
    int frame = 0;
    ConfigChannelLine m_channel; // 关卡房间对应配置

    public PanelBattleSurvival()
    {
        m_pixelPrefect = false;
        SetPanelPrefabPath("UI/Battle/PanelBattleSurvival");

        AddPreLoadRes("UI/Battle/PanelBattleSurvival", EResType.UI);
        AddPreLoadRes("Atlas/Survival", EResType.Atlas);
    }

    public override void Init() {
        m_survivalItemList = m_tran.Find("ScrollContent/SurvivalItemList").GetComponent<RectTransform>();
        m_spacing = m_survivalItemList.GetComponent<VerticalLayoutGroup>().spacing;
        m_goVBScrollBar = m_tran.Find("ScrollContent/VBScrollBar").gameObject;
        m_scrollContent = m_tran.Find("ScrollContent").GetComponent<ScrollRect>();
        m_pcTips = m_tran.Find("PCTips").gameObject;
        m_pcTips.TrySetActive(false);

        for (int i = 0; i < MAX_PLAYER_COUNT; ++i) {
            Transform tShowItem = m_tran.Find("ScrollContent/SurvivalItemList/" + "SurvivalItem" + i);

            Text nameText = tShowItem.Find("NameText").GetComponent<Text>();
            Text killNumText = tShowItem.Find("KillNumText").GetComponent<Text>();
            Text helperNameText = tShowItem.Find("HelperText").GetComponent<Text>();
            Image processImg = tShowItem.Find("HpProcess/up").GetComponent<Image>();
            GameObject helpIcon = tShowItem.Find("HelpIcon").gameObject;
            GameObject rescueIcon = tShowItem.Find("RescueIcon").gameObject;
            GameObject rebornCoinIcon = tShowItem.Find("RebornCoinIcon").gameObject;

            // Rows start hidden and stay so until OnUpdate fills them.
            tShowItem.gameObject.TrySetActive(false);
            addTweenPos(helpIcon);

            helpGoList.Add(helpIcon);
            rescueIconGoList.Add(rescueIcon);
            rebornCoinIconGoList.Add(rebornCoinIcon);

            btnList.Add(tShowItem.Find("ReviveBtn").gameObject);
            itemList.Add(tShowItem.gameObject);
            nameTextList.Add(nameText);
            killNumTextList.Add(killNumText);
            helperNameTextList.Add(helperNameText);
            processList.Add(processImg);
            // Placeholder id so idList is indexable for every row before the first refresh.
            idList.Add(0);
            // Must come after the adds above, since it indexes the icon and helper-text lists at
            // i.
            UnShowRescueInfo(i);
            if (Driver.m_platform == EnumPlatform.pc || Driver.m_platform == EnumPlatform.web) {
                tShowItem.Find("ReviveBtn/CoinIcon").gameObject.TrySetActive(false);
                tShowItem.Find("ReviveBtn/CoinText").gameObject.TrySetActive(false);
                // Labels number rows 1 to 5 within each page: i=4 gives 5%5=0, so PAGE_ITEMNUM (5)
                // is used, and i=7 gives 8%5=3.
                if ((i + 1) % PAGE_ITEMNUM == 0) {
                    tShowItem.Find("ReviveBtn/ReviveText").GetComponent<Text>().text = "Воскрешение Num" + PAGE_ITEMNUM;
                }
                else {
                    tShowItem.Find("ReviveBtn/ReviveText").GetComponent<Text>().text = "Воскрешение Num" + ((i + 1) % PAGE_ITEMNUM);
                }
            }
        }

        // On pc and web the ScrollRect is switched off; paging moves the list's anchored position
        // instead.
        if (Driver.m_platform == EnumPlatform.pc || Driver.m_platform == EnumPlatform.web) {
            m_pcTips.TrySetActive(true);

            //隐藏滚动条
            m_scrollContent.enabled = false;
            m_goVBScrollBar.TrySetActive(false);
        }

        // Channel config for the current room; OnUpdate checks its Type to admit extra players.
        m_channel = ConfigManager.GetConfig<ConfigChannel>().GetLine(RoomModel.ChannelId);

        m_hideBtnGo = m_tran.Find("hideBtn").gameObject;
    }
 
    /// <summary>
    /// Converts a row index to a normalized scroll position, inverted because 1 is the top. With
    /// spacing 36, height 180, index 3 and allNum 10: 108 / max(180, 180) = 0.6, so the position is
    /// 0.4.
    /// </summary>
    void scrollAtIndex(int index, int allNum) {
        float m_spacing = m_survivalItemList.gameObject.GetComponent<VerticalLayoutGroup>().spacing;
        float height = m_scrollContent.gameObject.GetComponent<RectTransform>().sizeDelta.y;
        float newLocalY = ((index * m_spacing) / Mathf.Max(height, (allNum * m_spacing) - height));
        newLocalY = Mathf.Clamp01(newLocalY);

        m_scrollContent.verticalNormalizedPosition = 1 - newLocalY;
    }

    /// <summary>
    /// Every revive button shares one handler, which finds its row through the button's parent.
    /// </summary>
    public override void InitEvent() {
        UGUIClickHandler.Get(m_hideBtnGo).onPointerClick += OnHideBtnClick;
        for (int i = 0; i < MAX_PLAYER_COUNT; ++i) {
            UGUIClickHandler.Get(btnList[i]).onPointerClick += OnReviveBtnClick;
        }

        GameDispatcher.AddEventListener<toc_fight_actor_rescued>("game_battle_rescue_someone", OnRescuePlayer);

        if (Driver.m_platform == EnumPlatform.pc || Driver.m_platform == EnumPlatform.web) {
            string INPUT_KEY_PAD_NUM_DOWN = "INPUT_KEY_PAD_NUM_DOWN";
            // Keys 1 to 5 select a row on the current page: on page 2, key 3 gives index 3+5=8,
            // which clicks btnList[7]. The index is one-based, hence the -1.
            AddEventListener<int>(INPUT_KEY_PAD_NUM_DOWN, (num) => {
                if (num == 0 || num > PAGE_ITEMNUM) {
                    return;
                }
                int index = num + (m_curPage - 1) * PAGE_ITEMNUM;
                if (index <= btnList.Count) {
                    OnReviveBtnClick(btnList[index - 1], null);
                }
            });

            string INPUT_KEY_PLUS_DOWN = "INPUT_KEY_PLUS_DOWN";
            // Pages only when more than five counted players exist. With 7 players the page count
            // is ceil(7/5.0)=2, so page 2 wraps back to 1.
            AddEventListener(INPUT_KEY_PLUS_DOWN, () => {
                int num = getPlayerNum();
                if (num > PAGE_ITEMNUM) {
                    if (m_curPage < (int)Mathf.Ceil(num / (PAGE_ITEMNUM * 1.0f))) {
                        m_curPage++;
                    }
                    else {
                        m_curPage = 1;
                    }
                    Vector3 moveVec = m_survivalItemList.anchoredPosition;
                    // Shifts the list up by 180 for each page past the first: page 2 sets y to
                    // 180.
                    m_survivalItemList.anchoredPosition = new Vector3(moveVec.x, (m_curPage - 1) * 180, moveVec.z);
                }
            });
        }
    }

 
    /// <summary>
    /// Toggles the list's visibility. When hiding, the button moves to x=-24 and its scale is
    /// negated to flip it; when showing, it returns to x=-175 with normal scale.
    /// </summary>
    private void OnHideBtnClick(GameObject target, UnityEngine.EventSystems.PointerEventData eventData) {
      
        bool isActive = this.m_scrollContent.gameObject.activeSelf;
        m_scrollContent.gameObject.TrySetActive(!isActive);
        if (isActive) {
			ExtendFuncHelper.GetRectTransform(this.m_hideBtnGo).anchoredPosition = new Vector3(-24, -62f, 0f);

            ExtendFuncHelper.GetRectTransform(this.m_hideBtnGo).localScale = new Vector3(-1, -1, -1);
        }
        else {
            ExtendFuncHelper.GetRectTransform(this.m_hideBtnGo).anchoredPosition = new Vector3(-175f, -62f, 0f);
            ExtendFuncHelper.GetRectTransform(this.m_hideBtnGo).localScale = new Vector3(1, 1, 1);
		}
    }

    /// <summary>
    /// Counts ranked camp entries whose player exists with server data and a positive Pid. Unlike
    /// OnUpdate, it neither caps at ten nor admits the boss4newer camp-1 case.
    /// </summary>
    int getPlayerNum() {
        BasePlayer bPlayer = WorldManager.singleton.curPlayer;
        if (bPlayer == null) {
            return 0;
        }
        int campIndex = bPlayer.Camp;
        int count = 0;

        List<KillNumRankData> kList = Singleton<PlayerBattleModel>.Instance.GetKillNumRankDataList(campIndex);
        if (kList == null) {
            return 0;
        }
        for (int index = 0; index < kList.Count; ++index) {
            BasePlayer player = WorldManager.singleton.GetPlayerById(kList[index].id);
            if (player != null && player.serverData != null) {
                long pid = player.Pid;
                if (pid > 0) {
                    count++;
                }
            }
        }
        return count;
    }

    public void BindBehavior(SurvivalBehavior behavior) {
        m_behavior = behavior;
    }

    /// <summary>
    /// Starts a one-second linear ping-pong tween toward (-110, -26) so the help icon bobs
    /// continuously.
    /// </summary>
    void addTweenPos(GameObject go) {
        if(go == null) {
            return;
        }

        TweenPosition tween = TweenPosition.Begin(go, 1f, new Vector3(-110f, -26f, 0));
        tween.style = UITweener.Style.PingPong;
        tween.method = UITweener.Method.Linear;
        tween.enabled = true;
    }

    /// <summary>
    /// Maps the clicked button to its row through its parent, so a button must stay a direct child
    /// of its row object. It forwards that row's stored player id to the behavior.
    /// </summary>
    private void OnReviveBtnClick(GameObject target, UnityEngine.EventSystems.PointerEventData eventData) {
        if (m_behavior == null) {
            return;
        }

        GameObject targetParent = target.transform.parent.gameObject;
        int index = itemList.IndexOf(targetParent);
        if (index == -1 || index >= idList.Count) {
            return;
        }

        int playerId = idList[index];
        m_behavior.OnClickReviveBtn(playerId);
    }

    /// <summary>
    /// Refreshes immediately instead of waiting for the first one-second tick.
    /// </summary>
    public override void OnShow() {
        OnUpdate();
    }

    public override void OnHide() {

    }

    public override void OnBack() {

    }

    /// <summary>
    /// Detaches the revive handlers and the rescue listener that InitEvent attached.
    /// </summary>
    public override void OnDestroy() {
        for (int i = 0; i < MAX_PLAYER_COUNT; ++i) {
            UGUIClickHandler.Get(btnList[i]).RemoveAllHandler();
        }
        GameDispatcher.RemoveEventListener<toc_fight_actor_rescued>("game_battle_rescue_someone", OnRescuePlayer);
    }

    /// <summary>
    /// Acts only when both rescuer and rescued appear in rows. It shows the rescuer's name in
    /// orange with the rescue icon on the rescued player's row.
    /// </summary>
    void OnRescuePlayer(toc_fight_actor_rescued data) {
        BasePlayer rescuer = WorldManager.singleton.GetPlayerById(data.rescuer);
        BasePlayer player = WorldManager.singleton.GetPlayerById(data.actor);
        if (rescuer == null || player == null) {
            return;
        }
        if (!idList.Contains(data.rescuer) || !idList.Contains(data.actor)) {
            return;
        }

        int index = idList.IndexOf(data.actor);
        helperNameTextList[index].text = string.Format("<color='{0}'>{1}</color>", "#ff8a00", rescuer.PlayerName);
        rescueIconGoList[index].TrySetActive(true);
        rebornCoinIconGoList[index].TrySetActive(false);

        // The clear targets the row index captured now, not the player, so a reorder within three
        // seconds clears whichever player then holds that row.
        TimerManager.SetTimeOut(3f, () => {
            UnShowRescueInfo(index);
        });
    }

    /// <summary>
    /// Same display as a rescue, but with the reborn-coin icon. A player using a coin on themselves
    /// is ignored.
    /// </summary>
    public void OnUseRebornCoinRebornPlayer(toc_fight_survival_use_revivecoin data) {
        BasePlayer fromPlayer = WorldManager.singleton.GetPlayerById(data.from);
        BasePlayer player = WorldManager.singleton.GetPlayerById(data.actor);
        if (fromPlayer == null || player == null) {
            return;
        }

        if (fromPlayer == player) {
            return;
        }

        if (!idList.Contains(data.from) || !idList.Contains(data.actor)) {
            return;
        }

        int index = idList.IndexOf(data.actor);
        helperNameTextList[index].text = string.Format("<color='{0}'>{1}</color>", "#ff8a00", fromPlayer.PlayerName);
        rescueIconGoList[index].TrySetActive(false);
        rebornCoinIconGoList[index].TrySetActive(true);

        TimerManager.SetTimeOut(3f, () => {
            UnShowRescueInfo(index);
        });
    }

    /// <summary>
    /// Clears a row's rescue and reborn-coin markers and its helper name.
    /// </summary>
    void UnShowRescueInfo(int index) {
        rescueIconGoList[index].TrySetActive(false);
        rebornCoinIconGoList[index].TrySetActive(false);
        helperNameTextList[index].text = "";
    }

    /// <summary>
    /// Besides hiding rows, also turns off scrolling and the scroll bar.
    /// </summary>
    void HideAllItem() {
        for (int i = 0; i < MAX_PLAYER_COUNT; ++i) {
            itemList[i].TrySetActive(false);
        }
        m_scrollContent.enabled = false;
        m_goVBScrollBar.TrySetActive(false);
    }

    public override void Update() {
        m_tick += Time.deltaTime;
        // Resetting to zero drops any time past one second, so refreshes happen no more often than
        // once a second.
        if (m_tick >= 1f) {
            m_tick = 0f;
            OnUpdate();
        }
    }
  
    public void OnUpdate() {
        // Update can tick before Init or while closed, so this guard prevents touching
        // uninitialized widgets.
        if (!IsInited() || !IsOpen()) {
            return;
        }

        BasePlayer bPlayer = WorldManager.singleton.curPlayer;
        if (bPlayer == null) {
            HideAllItem();
            return;
        }

        int campIndex = bPlayer.Camp;

        List<KillNumRankData> kList = Singleton<PlayerBattleModel>.Instance.GetKillNumRankDataList(campIndex);
        if (kList == null || kList.Count == 0) {
            HideAllItem();
            return;
        }
        // Score ranking: higher score first, with ties going to the lower kill count.
        if (WorldManager.singleton.isWorldBossModeOpen || WorldManager.singleton.isChallengeModeOpen) {
            //世界boss挑战赛 按得分排名
            kList.Sort(delegate (KillNumRankData a, KillNumRankData b) {
                return b.score != a.score ? b.score - a.score : a.killNum - b.killNum;
            });
        }
        else {
            // Kill ranking: more kills first, with ties going to the lower id.
            kList.Sort(delegate (KillNumRankData a, KillNumRankData b) {
                return b.killNum != a.killNum ? b.killNum - a.killNum : a.id - b.id;
            });
        }

        BasePlayer p;
        int num = kList.Count;
        int index = 0;
        // The cap applies before filtering, so entries beyond the tenth are never considered even
        // if earlier ones are skipped below.
        num = num > MAX_PLAYER_COUNT ? MAX_PLAYER_COUNT : num;
        for (int i = 0; i < num; ++i) {
            p = WorldManager.singleton.GetPlayerById(kList[i].id);
            if (p != null && p.serverData != null) {
                // Admitted when the Pid is positive, or in a boss4newer channel for any player in
                // camp 1. Index counts only admitted entries, so shown rows stay contiguous from
                // the top.
                if (p.Pid > 0 || ( m_channel.Type == ChannelTypeEnum.boss4newer && p.Camp == 1 ) ) {
                    index++;

                    string colorStr = p is MainPlayer ? ColorUtil.ColorToHex(ColorUtil.ColorEnum.Green, true) : "#ffffff";
                    string nameStr = string.Format("<color='{0}'>{1}</color>", colorStr, kList[i].name);
                    // In challenge mode the score is integer-divided by 100: 1250 shows as 12.
                    int winScore = WorldManager.singleton.isChallengeModeOpen ? kList[i].score / 100 : kList[i].score;
                    string killNumStr = string.Format("<color='{0}'>{1}</color>", colorStr, "/" + ( ( WorldManager.singleton.isWorldBossModeOpen || WorldManager.singleton.isChallengeModeOpen ) ? winScore : kList[i].killNum));
                    itemList[index - 1].TrySetActive(true);
                    idList[index - 1] = kList[i].id;
                    nameTextList[index - 1].text = nameStr;
                    killNumTextList[index - 1].text = killNumStr;
                    processList[index - 1].fillAmount = kList[i].curHpPercent;
                    //isDead是全图的复活 dying是圈圈的复活
                    btnList[index - 1].TrySetActive(!WorldManager.singleton.isViewBattleModel && p.isDead && ! (p is MainPlayer));
                    helpGoList[index - 1].TrySetActive(p.isDying);
                    // A dying player shows the help icon, and any earlier rescue marker on that
                    // row is cleared.
                    if (p.isDying) {
                        UnShowRescueInfo(index - 1);
                    }
                }
            }
        }

        // Rows past the last filled one are hidden, which clears leftovers from a longer previous
        // list.
        for (int i = index; i < MAX_PLAYER_COUNT; ++i) {
            itemList[i].TrySetActive(false);
        }

        // Height uses the capped entry count, not the filled-row count, so filtered-out entries
        // still add height.
        m_survivalItemList.sizeDelta = new Vector2(m_survivalItemList.sizeDelta.x, m_spacing * num);
        if (Driver.m_platform == EnumPlatform.pc || Driver.m_platform == EnumPlatform.web) {
            // The pc tip follows getPlayerNum's count, which can differ from the number of rows
            // shown.
            int pNum = getPlayerNum();
            if (pNum > PAGE_ITEMNUM) {
                m_pcTips.TrySetActive(true);
            }
            else {
                m_pcTips.TrySetActive(false);
            }
        }
        else {
            // On touch platforms scrolling is enabled only above five entries, and it is toggled
            // only when the state changes.
            if (num > PAGE_ITEMNUM) {
                if (!m_scrollContent.enabled) {
                    m_scrollContent.enabled = true;
                    m_goVBScrollBar.TrySetActive(true);
                }
            }
            else {
                if (m_scrollContent.enabled) {
                    m_scrollContent.enabled = false;
                    m_goVBScrollBar.TrySetActive(false);
                }
            }
        }
    }
}
