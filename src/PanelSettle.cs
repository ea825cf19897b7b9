/*
 * Shows the end-of-match settlement screen. Static network handlers store the match result and
 * reward in static fields and raise data_updated; the panel's Update then calls updateData, which
 * sorts the players, lays them out by camp and fills the result, experience and reward widgets.
 * OnShow opens a set of stacked canvases, and each click on the next button or the popup hit area
 * moves one step: reward popup, then player list, then weapon list, then hiding the panel. The
 * weapon step is skipped when the reward carries no weapon data. OnHide clears the static result
 * and reward, so a later OnShow hides at once unless a new result has been stored first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PanelSettle : BasePanel
{
    /// <summary>
    /// Argument arrays for PanelWeaponLevelup, queued by PushWeaponLevelup and opened one at a time
    /// by PopWeaponLevelup in arrival order.
    /// </summary>
    private static Queue<object[]> weapon_lvup_queue = new Queue<object[]>();
    /// <summary>
    /// Seconds the experience bar takes to slide from its old fill to its new fill; Update also
    /// waits 1.5 times this (0.75 s) before it opens the level-up panel.
    /// </summary>
    private const float EXP_FILL_TIME = 0.5f;

    /// <summary>
    /// Set to the real time when OnShow runs; float.MaxValue until the panel has been shown once.
    /// </summary>
    public static float m_panelStartTime = float.MaxValue;

    public static bool isMVPOrACE = false;

    /// <summary>
    /// Set only when OnShow finds no settle_data, to true unless the world is in view-battle mode,
    /// just before the panel hides itself.
    /// </summary>
    public static bool m_bMandatoryQuit = false;

    public static int win_camp;
    public static int avg_honor_1;
    public static int avg_honor_2;
    public static string scene_type;
    public static string scene_subtype;
    public static bool abnormal_finish;
    public static float game_time;
    /// <summary>
    /// Rows built by Toc_fight_game_result and reordered in place by updateData; cleared by OnHide,
    /// and OnShow hides the panel at once while it is null.
    /// </summary>
    public static SDSettlePlayer[] settle_data;
    public static int game_round;
    public static bool self_win_result = false;

    /// <summary>
    /// Last reward message; null until Toc_player_game_reward runs and again after OnHide. While it
    /// is null, updateData stops before the experience and reward widgets, and the next-button flow
    /// skips the weapon list.
    /// </summary>
    private static toc_player_game_reward reward_data;
    /// <summary>
    /// Stored only on iOS and Android. OnShow uses it to decide whether the share button appears,
    /// and OnDestroy clears it.
    /// </summary>
    internal static toc_fight_game_result game_result;
    /// <summary>
    /// Sets the length of _player_list and the minimum length of the player grid's data. It is also
    /// the threshold above which a room's max_player changes the team split in updateData.
    /// </summary>
    protected int MaxPlayerCount = 10;

    /// <summary>
    /// Raised by the static network handlers and by the double-reward reply; Update clears it and
    /// reruns updateData, so several messages in one frame cause one refresh.
    /// </summary>
    private static bool data_updated;
    /// <summary>
    /// -1 means nothing to announce. A positive value is shown once in a tip when the popup closes,
    /// then reset to -1.
    /// </summary>
    private static int masterGradePoint = -1;
    public static bool isShowSerttle = false;
    /// <summary>
    /// Real time before which clicks on the reward popup are ignored; 0 when no popup delay is
    /// active. Update also uses it to time the popup fade-in.
    /// </summary>
    private float _unlock_time = 0;

    /// <summary>
    /// Row of the local player, found by matching uid with PlayerSystem.roleId while updateData
    /// places rows; null when the local player is not in settle_data.
    /// </summary>
    protected SDSettlePlayer self_data;
    public static SDSettlePlayer self_share;
    /// <summary>
    /// One-based slot of the local player, set only in the fixed-slot survival-style layout.
    /// </summary>
    public static int self_rank;

    private Image _result_img;
    private Image _camp1_img;
    private Image _camp2_img;
    protected Image _exp_new;
    protected Image _exp_old;
    protected Text _lvl_txt;
    protected Text _exp_txt;
    protected Text _gold_txt;
    protected Text _honour_txt;
    protected GameObject _honourGo;
    private Text _rule_txt;
    protected Image _camp0_img;
    private Image _camp1_result_txt;
    private Image _camp2_result_txt;
    public Button _double_btn;
    private Button _share_btn;
    private UIEffect _double_effect;
    private UIEffect _gongxi_effect;

    //胜利的图片
    private GameObject m_title;
    //卧底的图片
    private GameObject m_titleSpy;

    private GameObject _weapon_canvas;
    private DataGrid _weapon_list;

    private Text m_txtFixAllCost;
    private Button m_btnFixAll;

    public static string gameRule;

    private GameObject _player_canvas;
    private Text _score_lbl;

    private Text m_addictionInfo;
    protected SettlePlayerItemRender[] _player_list;

    private GameObject _popup_canvas;
    private CanvasGroup _reward_group;
    private Transform[] _reward_list;
    private DataGrid m_playersettle;
    private DataGrid m_camps;
    GridLayoutGroup m_gout;

    /// <summary>
    /// float.MaxValue means the fill has not started: Update's elapsed time is then negative, so
    /// the bar stays at its old value.
    /// </summary>
    private float _exp_fill_start_time = float.MaxValue;
    /// <summary>
    /// Target fill from 0 to 1, the player's current exp divided by the next level's NeedExp, or 1
    /// when there is no next level.
    /// </summary>
    private float _exp_fill_new_value;
    protected Image _hero_card_exp;

    public PanelSettle()
    {
        // The constructor only registers the prefab and the atlases to preload; Init looks up the
        // widgets once the prefab exists.
        m_pixelPrefect = false;
        SetPanelPrefabPath("UI/Battle/PanelSettle");
        AddPreLoadRes("UI/Battle/PanelSettle", EResType.UI);
        AddPreLoadRes("UI/Battle/SettleWeaponItemRender", EResType.UI);
        AddPreLoadRes("Atlas/Battle", EResType.Atlas);
        AddPreLoadRes("Atlas/Settle", EResType.Atlas, 1);
        AddPreLoadRes("Atlas/Icon", EResType.Atlas);
        AddPreLoadRes("Atlas/HeroCard", EResType.Atlas);
        AddPreLoadRes("Atlas/PlayerInfo", EResType.Atlas);
        AddPreLoadRes("Atlas/Achievement", EResType.Atlas);
    }

    public override void Init()
    {
        // result_img is optional in the prefab, so it is looked up with a null check; the other
        // widgets below are found without a check.
        Transform trans = m_tran.Find("result_img");
        if (trans != null)
            _result_img = trans.GetComponent<Image>();

        _exp_new = m_tran.Find("exp_new").GetComponent<Image>();
        _exp_old = m_tran.Find("exp_old").GetComponent<Image>();
        _lvl_txt = m_tran.Find("lvl_txt").GetComponent<Text>();
        _exp_txt = m_tran.Find("exp_txt").GetComponent<Text>();

        _gold_txt = m_tran.Find("info_canvas/reward/gold/gold_txt").GetComponent<Text>();
        _honour_txt = m_tran.Find("info_canvas/reward/honour/honour_txt").GetComponent<Text>();
        _honourGo = m_tran.Find("info_canvas/reward/honour").gameObject;
        _double_btn = m_tran.Find("double_btn").GetComponent<Button>();
        _share_btn = m_tran.Find("player_canvas/share_btn").GetComponent<Button>();
        m_title = m_tran.Find("player_canvas/title").gameObject;
        Transform temTrasn = m_tran.Find("player_canvas/titleSpy");
        if (temTrasn != null)
            m_titleSpy = temTrasn.gameObject;
        // On mobile the share button starts hidden; OnShow may turn it back on when sharing is
        // enabled by the server and a game result was stored.
        if (Driver.m_platform == EnumPlatform.ios || Driver.m_platform == EnumPlatform.android)
        {
            ExtendFuncHelper.TrySetActive(_share_btn.gameObject, false);
        }

        _rule_txt = m_tran.Find("rule_txt").GetComponent<Text>();
        // The room rule picks the mode name and which title image is shown: the spy rule shows the
        // spy title and hides the normal one, and every other known rule does the reverse. An
        // unknown rule leaves both titles as the prefab set them.
        ConfigGameRuleLine gameRuleLine = ConfigManager.GetConfig<ConfigGameRule>().GetLine(RoomModel.LastRoomInfo.rule);
        if (gameRuleLine != null)
        {
            _rule_txt.text = gameRuleLine.Mode_Name;

            if (gameRuleLine.GameType == "spy")
            {
                if (m_title != null)
                    ExtendFuncHelper.TrySetActive(m_title, false);

                if (m_titleSpy != null)
                    ExtendFuncHelper.TrySetActive(m_titleSpy, true);
            }
            else
            {
                if (m_title != null)
                    ExtendFuncHelper.TrySetActive(m_title, true);

                if (m_titleSpy != null)
                    ExtendFuncHelper.TrySetActive(m_titleSpy, false);
            }
        }

        _weapon_canvas = m_tran.Find("weapon_canvas").gameObject;
        // Rows of this grid are int arrays of {item id, weapon exp, depot uid}, built in
        // onSubViewHandler.
        _weapon_list = _weapon_canvas.transform.Find("weapon_list/content").gameObject.AddComponent<DataGrid>();
        _weapon_list.SetItemRender(ResourceManager.LoadUIRef("UI/Battle/SettleWeaponItemRender"), typeof(SettleWeaponItemRender));
        _weapon_list.autoSelectFirst = false;

        if ((trans = m_tran.Find("weapon_canvas/Image/txtCost")) != null)
        {
            m_txtFixAllCost = trans.GetComponent<Text>();
        }

        if ((trans = m_tran.Find("weapon_canvas/Image/btnFixAll")) != null)
        {
            m_btnFixAll = trans.GetComponent<Button>();
        }

        // Copies the honor add and subtract limits from ConfigMisc into static fields of
        // SettlePlayerItemRender, which the row renders read.
        SettlePlayerItemRender.MaxAdd = ConfigManager.GetConfig<ConfigMisc>().GetLine("win_game_honor2add_min").ValueInt;
        SettlePlayerItemRender.MaxSub = ConfigManager.GetConfig<ConfigMisc>().GetLine("lost_game_honor2del_max").ValueInt;

        // Rules with these prefixes use the fixed ten-slot scroll lists, and every other rule uses
        // the looping DataGrid layout. updateData chooses its own branch by RoomModel.ChannelType,
        // not by this rule test.
        if (RoomModel.LastRoomInfo.rule.StartsWith("eradicate")
            || RoomModel.LastRoomInfo.rule.StartsWith("challenge")
            || RoomModel.LastRoomInfo.rule.StartsWith("survival")
            || RoomModel.LastRoomInfo.rule.StartsWith("defend")
            || RoomModel.LastRoomInfo.rule.StartsWith("sur_snipe")
            || RoomModel.LastRoomInfo.rule.StartsWith("world_boss")
            || RoomModel.LastRoomInfo.rule.StartsWith("boss4newer"))
        {
            // World boss and newbie boss rules show their own scroll and title in place of the
            // survival ones; both branches below use the same player_canvas.
            bool isWorldBossMode = RoomModel.LastRoomInfo.rule.StartsWith("world_boss") || RoomModel.LastRoomInfo.rule.StartsWith("boss4newer");

            ExtendFuncHelper.TrySetActive(m_tran.Find("player_canvas/SurvivalScroll").gameObject, !isWorldBossMode);
            ExtendFuncHelper.TrySetActive(m_tran.Find("player_canvas/title").gameObject, !isWorldBossMode);

            ExtendFuncHelper.TrySetActive(m_tran.Find("player_canvas/WorldBossScroll").gameObject, isWorldBossMode);
            ExtendFuncHelper.TrySetActive(m_tran.Find("player_canvas/titleWorldBoss").gameObject, isWorldBossMode);

            if (isWorldBossMode)
            {
                _player_canvas = m_tran.Find("player_canvas").gameObject;
                ExtendFuncHelper.TrySetActive(m_tran.Find("player_canvas2").gameObject, false);
            }
            else
            {

                _player_canvas = m_tran.Find("player_canvas").gameObject;
                ExtendFuncHelper.TrySetActive(m_tran.Find("player_canvas2").gameObject, false);
            }
            // Each slot is found by name, player_item_0 up to player_item_(MaxPlayerCount-1), in
            // the chosen scroll. A click on a slot goes to ClickLookFor, which opens that player's
            // profile.
            _player_list = new SettlePlayerItemRender[MaxPlayerCount];
            for (int i = 0; i < _player_list.Length; i++)
            {
                if (isWorldBossMode)
                {
                    _player_list[i] = _player_canvas.transform.Find("WorldBossScroll/content/player_item_" + i).gameObject.AddComponent<SettlePlayerItemRender>();
                }
                else {
                    _player_list[i] = _player_canvas.transform.Find("SurvivalScroll/content/player_item_" + i).gameObject.AddComponent<SettlePlayerItemRender>();
                }

                UGUIClickHandler.Get(_player_list[i].gameObject).onPointerClick += ClickLookFor;
            }
        }
        else
        {

            _player_canvas = m_tran.Find("player_canvas").gameObject;
            // The camp icon grid is a separate DataGrid. Update keeps its vertical scroll equal to
            // the player grid's, so the camp icons move with the rows they mark.
            m_camps = _player_canvas.transform.Find("campico/content").gameObject.AddComponent<DataGrid>();
            m_gout = _player_canvas.transform.Find("campico/content").GetComponent<GridLayoutGroup>();
            _camp1_result_txt = _player_canvas.transform.Find("campico/content/camp_ico_1/camp1_result_txt").GetComponent<Image>();
            _camp2_result_txt = _player_canvas.transform.Find("campico/content/camp_ico_2/camp2_result_txt").GetComponent<Image>();
            // Player rows reuse pooled items (useLoopItems). Selecting a row calls LookOverPlayer
            // with the row's SDSettlePlayer, and no row is selected on fill.
            m_playersettle = m_tran.Find("player_canvas/playerData/content").gameObject.AddComponent<DataGrid>();
            m_playersettle.useLoopItems = true;
            m_playersettle.SetItemRender(m_tran.Find("player_canvas/playerData/content/ItemPlayerSettle").gameObject, typeof(SettlePlayerItemRender));
            m_playersettle.onItemSelected = LookOverPlayer;
            m_playersettle.autoSelectFirst = false;
        }

        // Optional widgets: camp_ico_0 and title/score_lbl may be missing from some layouts, and
        // updateData checks both fields for null.
        trans = _player_canvas.transform.Find("camp_ico_0");
        if (trans != null)
        {
            _camp0_img = trans.GetComponent<Image>();
        }

        trans = _player_canvas.transform.Find("title/score_lbl");
        if (trans != null)
        {
            _score_lbl = trans.GetComponent<Text>();
        }

        _popup_canvas = m_tran.Find("popup_canvas").gameObject;
        _reward_group = _popup_canvas.transform.Find("items").GetComponent<CanvasGroup>();
        // Seven reward slots named reward_item_0 to reward_item_6; updateData shows one per reward
        // item, so items past the seventh get no slot.
        _reward_list = new Transform[7];
        // The popup canvas gets a SortingOrderRenderer; OnShow calls
        // SortingOrderRenderer.RebuildAll before playing the popup effect.
        _popup_canvas.AddComponent<SortingOrderRenderer>();
        for (int i = 0; i < _reward_list.Length; i++)
        {
            _reward_list[i] = _popup_canvas.transform.Find("items/reward_item_" + i);
        }

        trans = m_tran.Find("info_canvas/addictionInfo");
        if (trans != null)
        {
            m_addictionInfo = trans.GetComponent<Text>();
        }
    }

    public override void InitEvent()
    {
        // The next button and the popup's full-screen hit area share one handler, which advances
        // the panel by one stage per click.
        UGUIClickHandler.Get(_double_btn.gameObject).onPointerClick += onDoubleBtnClick;
        if (Driver.m_platform == EnumPlatform.ios || Driver.m_platform == EnumPlatform.android)
        {
            UGUIClickHandler.Get(_share_btn.gameObject).onPointerClick += onSubShareView;
        }

        UGUIClickHandler.Get(m_tran.Find("next_btn")).onPointerClick += onSubViewHandler;
        UGUIClickHandler.Get(_popup_canvas.transform.Find("HitArea")).onPointerClick += onSubViewHandler;
        if (m_btnFixAll != null)
            UGUIClickHandler.Get(m_btnFixAll.gameObject).onPointerClick += OnbtnFixClick;
    }
    // 查看玩家
    public void LookOverPlayer(object render)
    {
        SDSettlePlayer tmp = render as SDSettlePlayer;
        if (tmp == null) return;
        // Rows with a uid of 0 or less, and the local player's own row, open nothing; other
        // players are requested through PlayerFriendData.ViewPlayer.
        if (tmp.uid > 0 && tmp.uid != PlayerSystem.roleId)
        {
            PlayerFriendData.ViewPlayer(tmp.uid);
        }
    }

    /// <summary>
    /// Reply to the player view request: opens the profile panel with the data and the current
    /// content panel, only if one is not already open.
    /// </summary>
    private void Toc_player_view_player(toc_player_view_player data)
    {
        if (!UIManager.IsOpen<PanelMainPlayerInfo>())
            UIManager.PopPanel<PanelMainPlayerInfo>(new object[] { data,UIManager.CurContentPanel }, true, this);

    }

    public void ClickLookFor(GameObject target, UnityEngine.EventSystems.PointerEventData eventData)
    {
        // Handler for the fixed slots of the survival-style layout; it reads the row from the
        // slot's render and applies the same uid rules as LookOverPlayer.
        SettlePlayerItemRender render = target.GetComponent<SettlePlayerItemRender>();
        if (render == null) return;
        if (render._data == null) return;
        if (render._data.uid > 0 && render._data.uid != PlayerSystem.roleId)
        {
            PlayerFriendData.ViewPlayer(render._data.uid);
        }
    }

    private void OnbtnFixClick(GameObject target, UnityEngine.EventSystems.PointerEventData eventData)
    {
        // Only weapons below 200 durability add cost and uids. Example: durability 150 and a
        // repair price of 3 add (200-150)*3 = 150 coins. The uids are sent only after the player
        // confirms the tip panel.
        int AllCost = 0;
        List<int> uidList = new List<int>();
        int[][] data = _weapon_list.Data as int[][];
        for (int i = 0; i < data.Length; i++)
        {
            // Rows with uid 0 come from weapons that gained exp but lost no durability, and they
            // have no depot item to repair.
            if (data[i][2] != 0)
            {
                p_item itemData = ItemDataManager.GetDepotItemByUid(data[i][2]);
                var weapon = itemData != null ? ItemDataManager.GetItemWeapon(itemData.item_id) : null;
                if (itemData != null && weapon != null)
                {
                    if (itemData.durability < 200)
                    {
                        // The repair price comes from config as a language-dependent string and is
                        // parsed as an integer.
                        int repairPrice = int.Parse(Util.GetCfgStrByLang(weapon.RepairPrice));
                        AllCost += (200 - itemData.durability) * repairPrice;
                        uidList.Add(itemData.uid);
                    }
                }
            }
        }
        // No weapon below 200 durability: shows a tip and sends nothing.
        if (uidList.Count == 0)
        {
            TipsManager.Instance.showTips("Правка не требуется", Vector4.zero, Vector2.zero, 3);
            return;
        }
        UIManager.ShowTipPanel(string.Format("Потратить  {0}{1}, чтобы починить все оружие?\n<color=#00EAFF>(Ремонт восстановит стойкость)</color>", AllCost, "Монет"), () => {
            NetLayer.Send(new tos_player_repair_weapons() { weapon_uids = uidList.ToArray() });
        });
    }

    void onDoubleBtnClick(GameObject target,UnityEngine.EventSystems.PointerEventData eventData)
    {
        // Enough diamonds for double_cost sends the double-reward request, whose reply is
        // Toc_player_double_game_reward; otherwise only a tip is shown.
        if (PlayerSystem.roleData.diamond >= Singleton<PlayerBattleModel>.Instance.double_cost)
        {
            Singleton<PlayerBattleModel>.Instance.TosDoubleGameReward();
        }
        else
        {
            TipsManager.Instance.showTips("Мало алмазов", Vector4.zero, Vector2.zero, 3);
        }
    }
    void onSubViewHandler(GameObject target, UnityEngine.EventSystems.PointerEventData eventData)
    {
        // The stage is read from which canvas is active, checked in order: popup, then player
        // list, then weapon list.
        if (_popup_canvas.activeSelf)
        {
            // Clicks in the first two seconds after the popup appears are ignored, matching the
            // delay set in OnShow.
            if (Time.realtimeSinceStartup < _unlock_time)
                return;

            ExtendFuncHelper.TrySetActive(_popup_canvas, false);
            ExtendFuncHelper.TrySetActive(_player_canvas, true);
            ExtendFuncHelper.TrySetActive(_weapon_canvas, false);
            // Moving to the player list starts the experience bar animation in Update from this
            // moment.
            _exp_fill_start_time = Time.realtimeSinceStartup;
            // The squad contribution tip shows outside stage scenes when the player is in a squad:
            // one text up to level 15, the other above it.
            if (scene_type != "stage" && scene_subtype != "stage" && CorpsDataManager.IsJoinCorps())
            {
                if (PlayerSystem.roleData.level <= 15)
                    TipsManager.Instance.showTips("Получено: взнос отряда х3", Vector4.zero, Vector2.zero, 3);
                else
                    TipsManager.Instance.showTips("Получено: взнос отряда х1", Vector4.zero, Vector2.zero, 3);
            }
            // Announces mentor points received by Toc_master_grade_get_point once, then resets the
            // value to -1.
            if (masterGradePoint > 0)
            {
                TipsManager.Instance.showTips("Получено: очки ментора х" + masterGradePoint, Vector4.zero, Vector2.zero, 3);
                masterGradePoint = -1;
            }
        }
        else if (_player_canvas.activeSelf)
        {
           
            // Builds the weapon rows only when both weapon arrays of the reward are present;
            // otherwise this click closes the panel.
            if (reward_data != null && reward_data.weapon_exp_reward != null && reward_data.weapon_durability_reduce != null)
            {
                List<int[]> listItem = new List<int[]>();
                // dicExp maps item id to exp gained. setNoTakeDurability starts with every item id
                // that gained exp and loses each id that also lost durability, so what remains
                // gained exp without wear.
                Dictionary<int, int> dicExp = new Dictionary<int, int>();
                HashSet<int> setNoTakeDurability = new HashSet<int>();
                for (int i = 0; i < reward_data.weapon_exp_reward.Length; i++)
                {
                    dicExp[reward_data.weapon_exp_reward[i][0]] = reward_data.weapon_exp_reward[i][1];
                    setNoTakeDurability.Add(reward_data.weapon_exp_reward[i][0]);
                }
                for (int i = 0; i < reward_data.weapon_durability_reduce.Length; i++)
                {
                    // Each worn weapon is given by depot uid and is looked up to get its item id.
                    // Example: exp rewards {101,50} and {102,20} with worn uid 9 of item 101 give
                    // rows {101,50,9} and {102,20,0}.
                    int itemID = ItemDataManager.GetDepotItemByUid(reward_data.weapon_durability_reduce[i]).item_id;
                    int exp = 0;
                    if (dicExp.ContainsKey(itemID))
                    {
                        exp = dicExp[itemID];
                    }
                    setNoTakeDurability.Remove(itemID);
                    //item id,exp,item uid
                    listItem.Add(new int[] { itemID, exp, reward_data.weapon_durability_reduce[i] });
                }
                // Weapons with exp but no wear get uid 0, which the cost loops skip.
                foreach (int itemID in setNoTakeDurability)
                {
                    //item id,exp,item uid
                    listItem.Add(new int[] { itemID, dicExp[itemID],0 });
                }
                // No weapon rows: the panel closes here as on the last stage.
                if (listItem.Count == 0)
                {
                    HidePanel();
                    // On these platforms, a local MVP or ace, flagged in Toc_fight_game_result,
                    // calls SdkManager.getStarComment when SdkManager.isGoComment allows it. The
                    // flag is then cleared so this runs once per match.
                    if (Driver.m_platform == EnumPlatform.ios|| SdkManager.isAndroidRu || SdkManager.isAndroidEn || SdkManager.isAndroidHk)
                    {
                        if (isMVPOrACE)
                        {
                            SdkManager.appNSLog("isMVPOrACE1:" + isMVPOrACE);
                            if (SdkManager.isGoComment())
                            {
                                SdkManager.m_logFrom = 0;
                                SdkManager.getStarComment();
                            }
                            isMVPOrACE = false;
                        }
                    }
                }
                else
                {
                    ExtendFuncHelper.TrySetActive(_popup_canvas, false);
                    ExtendFuncHelper.TrySetActive(_player_canvas, false);
                    ExtendFuncHelper.TrySetActive(_weapon_canvas, true);
                    // UpdateWeaponCanvas runs before the rows are assigned; it is an empty virtual
                    // method here. UpdateAllFixCost needs _weapon_list.Data to be set first.
                    UpdateWeaponCanvas();
                    _weapon_list.Data = listItem.ToArray();
                    UpdateAllFixCost();
                }
            }
            else
            {
                HidePanel();
                if (Driver.m_platform == EnumPlatform.ios || SdkManager.isAndroidRu || SdkManager.isAndroidEn || SdkManager.isAndroidHk)
                {
                    if (isMVPOrACE)
                    {
                        SdkManager.appNSLog("isMVPOrACE2:" + isMVPOrACE);
                        if (SdkManager.isGoComment())
                        {
                            SdkManager.m_logFrom = 0;
                            SdkManager.getStarComment();
                        }
                        isMVPOrACE = false;
                    }

                }

            }
        }
        else if (_weapon_canvas.activeSelf)
        {
            HidePanel();
            if (Driver.m_platform == EnumPlatform.ios || SdkManager.isAndroidRu || SdkManager.isAndroidEn || SdkManager.isAndroidHk)
            {
                if (isMVPOrACE)
                {
                    SdkManager.appNSLog("isMVPOrACE3:" + isMVPOrACE);
                    if (SdkManager.isGoComment())
                    {
                        SdkManager.m_logFrom = 0;
                        SdkManager.getStarComment();
                    }
                    isMVPOrACE = false;
                }

            }
        }
    }
    void onSubShareView(GameObject target, UnityEngine.EventSystems.PointerEventData eventData)
    {
        // Opens the share panel with the scene type saved from the last game result.
        BasePanel mpl = UIManager.PopPanel<PanelWeixinShare>(new object[] { gameRule }, false, null);
    }
    void UpdateAllFixCost()
    {
        // Sums (200 - durability) * repair price for every listed weapon that has a depot uid and
        // weapon config, with no durability filter. Example: durabilities 180 and 200 at price 2
        // give 40 + 0 = 40.
        int AllCost = 0;
        int[][] data = _weapon_list.Data as int[][];
        for (int i = 0; i < data.Length; i++)
        {
            if (data[i][2] != 0)
            {
                p_item itemData = ItemDataManager.GetDepotItemByUid(data[i][2]);
                var weapon = itemData != null ? ItemDataManager.GetItemWeapon(itemData.item_id) : null;
                if (itemData != null && weapon != null)
                {
                    int repairPrice = int.Parse(Util.GetCfgStrByLang(weapon.RepairPrice));
                    AllCost += (200 - itemData.durability) * repairPrice;
                }
            }
        }
        m_txtFixAllCost.text = AllCost.ToString();
    }

    public override void OnShow()
    {
        isShowSerttle = true;
        m_panelStartTime = Time.realtimeSinceStartup;
        // The share button is handled only while the server enables sharing. On mobile or HK
        // builds it is shown only when a game result was stored, and on other platforms it is
        // hidden.
        if (GlobalConfig.serverValue.weixinShare_open)
        {
            if (Driver.m_platform == EnumPlatform.ios || Driver.m_platform == EnumPlatform.android || SdkManager.isHk)
            {
                if (game_result != null)
                {
                    _share_btn.enabled = true;
                    ExtendFuncHelper.TrySetActive(_share_btn.gameObject, true);
                }
            }
            else
            {
                _share_btn.enabled = false;
                ExtendFuncHelper.TrySetActive(_share_btn.gameObject, false);
            }
        }

        // Without result rows there is nothing to show, so the panel hides at once.
        if (settle_data == null)
        {
            m_bMandatoryQuit = !WorldManager.singleton.isViewBattleModel;
            HidePanel();
            return;
        }

        UIManager.PopRootPanel<PanelBackground>();
        var panelBg = UIManager.GetPanel<PanelBackground>();
        if (panelBg != null) panelBg.setupBG(null);
        // An empty result array is replaced by one row for the local player in camp 1, with the
        // flop reward items, so layout and self lookup still have a row.
        if (settle_data == null || settle_data.Length == 0)
        {
            settle_data = new SDSettlePlayer[] { new SDSettlePlayer()
            {
                uid = PlayerSystem.roleId,
                name = PlayerSystem.roleData.name,
                level = PlayerSystem.roleData.level,
                camp = 1,
                icon = PlayerSystem.roleData.icon,
                itemList = PanelFlopReward.items
            } };
        }

        // The reward popup opens first only when the reward lists items; otherwise the player list
        // is the first visible stage.
        ExtendFuncHelper.TrySetActive(_popup_canvas, reward_data != null && reward_data.item_reward != null && reward_data.item_reward.Length > 0);
        ExtendFuncHelper.TrySetActive(_player_canvas, true);
        ExtendFuncHelper.TrySetActive(_weapon_canvas, false);
        updateData();

        // Reset here so that a popup path which does not set a delay leaves clicks unblocked and
        // the fade-in off.
        _unlock_time = 0;
        if (BattleRoomTips.isGoldLike && GlobalConfig.serverValue.weixinShare_open)
        {
            UIManager.PopPanel<PanelGodLikeShare>(null);
            BattleRoomTips.isGoldLike = false;
        }

        if (_popup_canvas.activeSelf)
        {
            // Survival and world boss scenes skip the popup even when items exist.
            if (scene_type == "survival" || scene_type == "worldboss")
            {
                ExtendFuncHelper.TrySetActive(_popup_canvas, false);
            }
            else
            {
                SortingOrderRenderer.RebuildAll();
                // Clicks stay blocked for 2 s. Update starts raising the popup alpha 1 s before
                // that at 2 per second, so the items are fully shown about 1.5 s after the panel
                // opens.
                _unlock_time = Time.realtimeSinceStartup + 2.0f;
                if (_gongxi_effect == null)
                    _gongxi_effect = UIEffect.ShowEffect(_popup_canvas.transform, "UI_gongxinihuode", new Vector2(30f, 80f));
                AudioManager.PlayUISound("battleReward");
                _reward_group.alpha = 0f;
            }
        }
        else
        {
            // Without a popup the player list is shown at once, so the experience animation starts
            // now.
            _exp_fill_start_time = Time.realtimeSinceStartup;
        }

        if (_double_effect == null)
            _double_effect = UIEffect.ShowEffect(_double_btn.transform, "UI_jianglifanbei_1", false);
        // Resets the double button to its normal look and enables it, which undoes the gray,
        // disabled state left by an earlier double reward.
        Util.SetNormalShader(_double_btn);
        _double_btn.enabled = true;

        // With anti-addiction limits active, a note about the reduced income is shown: one text
        // for half income and another for any other state that is not normal.
        if (m_addictionInfo != null && AntiAddictionManager.Instance.rewardState != RewardState.Normal)
        {
            ExtendFuncHelper.TrySetActive(m_addictionInfo.gameObject, true);
            if (AntiAddictionManager.Instance.rewardState == RewardState.Half) m_addictionInfo.text = "Доход уменьшен в 2 раза";
            else m_addictionInfo.text = "Базовый доход боя равен 0";
        }
        else if (m_addictionInfo != null)
        {
            ExtendFuncHelper.TrySetActive(m_addictionInfo.gameObject, false);
        }

        AudioManager.PlayUISound("levelUp");

        // Only after a loss, and only while the player pref flag is not 1, does the panel ask for
        // a time-limited gift.
        if (self_data != null && self_data.camp != win_camp)
        {
            if (PlayerPrefs.GetInt("settle_opne_limitGift_panel") == 1)
                return;
            checkLimitGift();
        }
    }

    private void checkLimitGift()
    {
        // Seconds since PanelHallBattle.m_finishTime. The request is sent only when this is zero
        // or positive, so a finish time later than now sends nothing.
        int stamp = TimeUtil.GetNowTimeStamp() - PanelHallBattle.m_finishTime;
        Logger.Log("timeStamp  = " + stamp);
        if (stamp >= 0)
        {
            NetLayer.Send(new tos_player_timelimit_gift());
        }
    }

    protected virtual void updateData()
    {
        // The layout rules below compare this exact rule string; a null room leaves it null and
        // every rule comparison false.
        string game_rule = RoomModel.LastRoomInfo != null ? RoomModel.LastRoomInfo.rule : null;


        {
            if (scene_type == "worldboss")
            {
                // World boss rows: by camp ascending, then score descending, then kills
                // descending.
                System.Array.Sort(settle_data,
                    (a, b) =>
                    {
                        int v = a.camp - b.camp;
                        if (v == 0) v = b.score - a.score;
                        if (v == 0) v = b.kill - a.kill;
                        return v;
                    });
            }
            else
            {
                // Other modes: by team (start_camp under the spy rule, current camp otherwise),
                // then kills descending, then score descending. This puts the first team's rows at
                // the front and the other team's at the back.
                System.Array.Sort(settle_data,
                    (a, b) =>
                    {
                        //按队伍排序
                        int v = 0;
                        if (game_rule == "spy")
                        {
                          v = a.start_camp - b.start_camp;
                        }
                        else
                            v = a.camp - b.camp;
                        //按队伍排序
                        if (v == 0) v = b.kill - a.kill;
                        //击杀排序
                        if (v == 0) v = b.score - a.score;
                        //得分排序
                        return v;
                    });
            }
        }

        int count = 0;
        self_data = null;
        self_share = null;

        // The team of the first sorted row becomes camp1 and that of the last row camp2. Under the
        // spy rule camp2 is read from the battle info by actor id.
        int camp1 = game_rule == "spy" ? settle_data[0].start_camp : settle_data[0].camp;
        int camp2 = game_rule == "spy" ? Singleton<PlayerBattleModel>.Instance.battle_info.GetPlayer(settle_data[settle_data.Length - 1].playerId).start_camp : settle_data[settle_data.Length - 1].camp;
        // Slots per team: half of max_player when the room holds more than MaxPlayerCount, else 5.
        // Example: max_player 16 gives 8, so slots 0 to 7 take camp1 and slots 8 and up take the
        // rest.
        int max = RoomModel.LastRoomInfo != null && RoomModel.LastRoomInfo.max_player > MaxPlayerCount
            ? RoomModel.LastRoomInfo.max_player / 2 : 5;
        //是否是生存模式
        if (RoomModel.ChannelType == ChannelTypeEnum.survival || RoomModel.ChannelType == ChannelTypeEnum.defend
            || RoomModel.ChannelType == ChannelTypeEnum.worldboss
            || RoomModel.ChannelType == ChannelTypeEnum.stage_survival||
            RoomModel.ChannelType == ChannelTypeEnum.boss4newer)
        {
            // A slot takes the next row when that row is in camp1 or the slot index has reached
            // max; otherwise the slot is left empty. Example: max 5 with three camp1 players fills
            // slots 0 to 2, leaves 3 and 4 empty, and puts the other team from slot 5.
            for (int i = 0; i < _player_list.Length; i++)
            {
                var item = _player_list[i];

                if (count < settle_data.Length)
                {
                    if (camp1 == settle_data[count].camp || i >= max)
                    {
                        item.SetData(settle_data[count]);
                        if (settle_data[count].uid == PlayerSystem.roleId)
                        {
                            self_data = settle_data[count];
                            self_share = self_data;
                            // self_rank counts slots, including any empty slots above the player.
                            self_rank = i + 1;
                        }
                        count++;
                        continue;
                    }
                }
                item.SetData(null);
            }
        }
        else
        {
            SDSettlePlayer[] list = null;
            //根据房间人数最大值限制数据总长度
            if (RoomModel.LastRoomInfo != null && RoomModel.LastRoomInfo.max_player > MaxPlayerCount)
            {
                // Large rooms get one grid entry per possible player. The camp icon cell grows 24
                // units per player, and the default of 240 equals 24 times 10.
                list = new SDSettlePlayer[RoomModel.LastRoomInfo.max_player];

                m_gout.cellSize = new Vector2(m_gout.cellSize.x, 24 * RoomModel.LastRoomInfo.max_player);

            }
            else
            {
                list = new SDSettlePlayer[MaxPlayerCount];
                m_gout.cellSize = new Vector2(m_gout.cellSize.x, 240);
            }

            // Solo and hide or zombie rules have no team split: rows fill the grid in sorted order
            // and empty entries are null.
            if (game_rule == "hide" || game_rule == "zombie" || game_rule == "zombie_hero" || game_rule == "zombie_ultimate" || game_rule =="king_solo" || game_rule == "solo")
            {
                for (int i = 0; i < list.Length; i++)
                {
                    var temp = list[i];

                    if (count < settle_data.Length)
                    {
                        list[i] = settle_data[count];
                        if (settle_data[count].uid == PlayerSystem.roleId)
                        {
                            self_data = settle_data[count];
                            self_share = self_data;
                        }
                        count++;
                    }
                    else
                    {
                        list[i] = null;
                    }


                }
                m_playersettle.Data = list;


            }
            else
            {
                // Team rules use the same camp1 and max split as the survival branch. Under the
                // spy rule the team comes from start_camp in the battle info when that player is
                // found there.
                for (int i = 0; i < list.Length; i++)
                {
                    var temp = list[i];

                    int pcamp = -1;
                    if (count < settle_data.Length)
                    {
                        pcamp = settle_data[count].camp;
                        var tmp = Singleton<PlayerBattleModel>.Instance.battle_info.GetPlayer(settle_data[count].playerId);
                        if (tmp != null && game_rule == "spy")
                        {
                            pcamp = tmp.start_camp;
                        }
                    }

                    if (count < settle_data.Length)
                    {
                        if (camp1 == pcamp || i >= max)
                        {
                            list[i] = settle_data[count];
                            if (settle_data[count].uid == PlayerSystem.roleId)
                            {
                                self_data = settle_data[count];
                                self_share = self_data;
                            }
                            count++;
                            continue;
                        }
                    }
                    list[i] = null;

                }
                m_playersettle.Data = list;
            }
        }

        // The player wins when in the winning camp, or when win_camp is 0 (a draw) and the rule's
        // IsDeuceWin is 1. A missing self row counts as a loss.
        bool result = self_data != null && (self_data.camp == win_camp
                                            || (win_camp == 0 && WorldManager.singleton.gameRuleLine.IsDeuceWin == 1));
        // Team-less survival and boss rules show the single camp icon and keep the computed
        // result.
        if (game_rule == "eradicate"
            || game_rule == "eradicate2"
            || game_rule == "challenge"
            || game_rule == "challenge2"
            || game_rule == "survival"
            || game_rule == "defend"
             || game_rule == "defend0"
            || game_rule == "defend2"
            || game_rule == "sur_snipe"
            || game_rule == "world_boss"
            || game_rule == "boss4newer")
        {
            if (_camp0_img != null)
                ExtendFuncHelper.TrySetActive(_camp0_img.gameObject, true);
        }
        else if(game_rule == "hide" || game_rule == "zombie" || game_rule == "zombie_hero" || game_rule == "zombie_ultimate" ||
             game_rule== "king_solo" || game_rule == "solo" || game_rule == "dagger_solo" || game_rule == "snipe_solo")
        {
            if (_camp0_img != null)
                ExtendFuncHelper.TrySetActive(_camp0_img.gameObject, true);
            ExtendFuncHelper.TrySetActive(m_gout.gameObject, false);
            result = true;
        }
        else
        {
            if (_camp0_img != null)
                ExtendFuncHelper.TrySetActive(_camp0_img.gameObject, false);

            ExtendFuncHelper.TrySetActive(m_gout.gameObject, true);
            // Each team's icon shows victory when it won, or when a draw counts as a win for both;
            // otherwise it shows lose.
            if (win_camp == camp1 || (win_camp == 0 && WorldManager.singleton.gameRuleLine.IsDeuceWin == 1))
            {
                ExtendFuncHelper.SetSprite(_camp1_result_txt, ResourceManager.LoadSprite("Settle", "victory"));
            }

            else
            {
                ExtendFuncHelper.SetSprite(_camp1_result_txt, ResourceManager.LoadSprite("Settle", "lose"));
            }

            if (win_camp == camp2 || (win_camp == 0 && WorldManager.singleton.gameRuleLine.IsDeuceWin == 1))
            {
                ExtendFuncHelper.SetSprite(_camp2_result_txt, ResourceManager.LoadSprite("Settle", "victory"));
            }
                
            else
            {
                ExtendFuncHelper.SetSprite(_camp2_result_txt, ResourceManager.LoadSprite("Settle", "lose"));
            }
                
        }

        // Exposed statically so other code can read the shown outcome after the panel updates.
        self_win_result = result;
        if (_result_img != null)
        {
            ExtendFuncHelper.SetSprite(_result_img, ResourceManager.LoadSprite("Settle", (result ? "win_ico" : "lose_ico")));
            _result_img.SetNativeSize();
        }

        if (_score_lbl != null)
        {
            if (scene_type == "match")
            {
                _score_lbl.text = "Общ.рейт.";
            }
            else if (scene_type == "survival" || scene_type == "worldboss")
            {
                _score_lbl.text = "Спасен";
            }
            else
            {
                _score_lbl.text = "Балл";
            }
        }
        // The hide game tag overrides the score label set above.
        if (WorldManager.singleton.CheckGameTags("hide") && _score_lbl != null)
        {
            _score_lbl.text = "Лайк";
        }


        // Without a reward message only the player list and result are shown; the experience, coin
        // and item widgets keep their earlier values.
        if (reward_data == null)
            return;

        ConfigRoleLevelLine nextLv = self_data != null ? ConfigManager.GetConfig<ConfigRoleLevel>().GetLine(PlayerSystem.roleData.level + 1) : null;
        // Example: exp 300 after a reward of 100 with NeedExp 1000 gives a start fill of 0.2 and a
        // target fill of 0.3. When exp is not more than the reward (as after a level-up), the bar
        // starts at 0.
        _exp_fill_new_value = nextLv != null ? (float)PlayerSystem.roleData.exp / nextLv.NeedExp : 1;
        if (PlayerSystem.roleData.exp <= reward_data.exp)
        {
            _exp_old.fillAmount = 0;
        }
        else
        {
            _exp_old.fillAmount = nextLv != null ? (float)(PlayerSystem.roleData.exp - reward_data.exp) / nextLv.NeedExp : 1;
        }
        // Both bars start equal; Update then moves only the new bar toward the target.
        _exp_new.fillAmount = _exp_old.fillAmount;

        _lvl_txt.text = string.Format("{0} ур", PlayerSystem.roleData.level);
        _exp_txt.text = "+" + reward_data.exp;
        _gold_txt.text = reward_data.coin.ToString();
        _honour_txt.text = reward_data.medal.ToString();
        // A double cost of zero is shown as a free label, not as the number 0.
        _double_btn.transform.Find("Text").GetComponent<Text>().text = (Singleton<PlayerBattleModel>.Instance.double_cost == 0 ? "Беспл." : Singleton<PlayerBattleModel>.Instance.double_cost.ToString());

        for (int i = 0; i < _reward_list.Length; i++)
        {
            var obj = _reward_list[i];

            // Reward slot i shows item i with its icon, name, count and a background sprite picked
            // by rarity; slots past the item count are hidden.
            if (i < reward_data.item_reward.Length)
            {
                ExtendFuncHelper.TrySetActive(obj.gameObject, true);
                var img = obj.Find("Image").GetComponent<Image>();
                var name = obj.Find("Name").GetComponent<Text>();
                var num = obj.Find("Num").GetComponent<Text>();
                var cfg = ItemDataManager.GetItem(reward_data.item_reward[i].ID);
                ExtendFuncHelper.SetSprite(img, ResourceManager.LoadIcon(cfg.Icon), cfg.SubType);
                img.SetNativeSize();
                name.text = cfg.DispName;
                num.text = "x" + reward_data.item_reward[i].cnt;
                int rare = cfg.RareType;
                ExtendFuncHelper.SetSprite(obj.GetComponent<Image>(), ResourceManager.LoadSprite("Common", "itembg_" + ColorUtil.GetRareColorName(rare)));
            }
            else
            {
                ExtendFuncHelper.TrySetActive(obj.gameObject, false);
            }
        }


    }

    public override void OnHide()
    {
        // Clearing these makes a later OnShow hide at once unless Toc_fight_game_result has run
        // again.
        settle_data = null;
        reward_data = null;

        if (_double_effect != null)
        {
            _double_effect.Destroy();
            _double_effect = null;
        }
        if (_gongxi_effect != null)
        {
            _gongxi_effect.Destroy();
            _gongxi_effect = null;
        }
        // Notifies listeners that the settlement screen closed.
        GameDispatcher.Dispatch("ui_settle_end");
        isShowSerttle = false;
    }

    public override void OnBack()
    {

    }

    public override void OnDestroy()
    {
        isShowSerttle = false;
        // Dropping the stored result keeps the share button hidden when the panel is built again
        // before a new result arrives.
        game_result = null;
    }

    public override void Update()
    {
        // Overseas builds hide the honor reward on every frame.
        if (SdkManager.IsOverSea)
        {
            ExtendFuncHelper.TrySetActive(_honourGo, false);
        }
        if (m_camps != null)
        {
            m_camps.verticalPos = m_playersettle.verticalPos;
        }

        // Fades the reward items in from 1 s before _unlock_time at 2 alpha per second; with
        // _unlock_time at 0 the alpha is left as it is.
        if (_reward_group.alpha < 1f)
        {
            if (_unlock_time > 0f && Time.realtimeSinceStartup >= _unlock_time - 1f)
                _reward_group.alpha += 2f * Time.deltaTime;
        }
        // Linear fill over 0.5 s. Example: 0.25 s after the start, with fills 0.2 to 0.3, the bar
        // is at 0.2 + 0.1 * 0.5 = 0.25.
        if (Time.realtimeSinceStartup - _exp_fill_start_time >= EXP_FILL_TIME)
        {
            _exp_new.fillAmount = _exp_fill_new_value;
        }
        else if (Time.realtimeSinceStartup - _exp_fill_start_time <= 0)
        {
            _exp_new.fillAmount = _exp_old.fillAmount;
        }
        else
        {
            float rat = (Time.realtimeSinceStartup - _exp_fill_start_time) / EXP_FILL_TIME;
            _exp_new.fillAmount = _exp_old.fillAmount + (_exp_fill_new_value - _exp_old.fillAmount) * rat;
        }

        // 0.75 s after the fill starts, a pending level-up value opens the level-up panel from
        // that old level to the current one; the value is zeroed first so the panel opens once.
        if (Time.realtimeSinceStartup - _exp_fill_start_time >= EXP_FILL_TIME * 1.5f)
        {
            if (PlayerSystem.delay_levelup_effect_value > 0)
            {
                int old_lvl = PlayerSystem.delay_levelup_effect_value;
                PlayerSystem.delay_levelup_effect_value = 0;
                UIManager.PopPanel<PanelRoleLevelup>(new object[] { old_lvl, PlayerSystem.roleData.level });
            }
        }
        // Handlers set data_updated from outside the frame loop, so the refresh happens here once
        // per frame at most.
        if (!data_updated)
            return;

        data_updated = false;
        updateData();
    }

    internal void Toc_player_repair_weapons(toc_player_repair_weapons data)
    {
        // Assigns the grid's own data back to it so the grid is given the rows again after the
        // repair, then recomputes the total cost.
        _weapon_list.Data = _weapon_list.Data;
        UpdateAllFixCost();
        TipsManager.Instance.showTips("Починено", Vector4.zero, Vector2.zero, 3);
        AudioManager.PlayUISound("levelUp");
    }
    /// <summary>
    /// Turns the server's match result into settle_data rows and the average honor per side, then
    /// raises data_updated. It is static, so it can run before the panel is shown.
    /// </summary>
    private static void Toc_fight_game_result(toc_fight_game_result proto)
    {
        isShowSerttle = true;
        if (Driver.m_platform == EnumPlatform.ios || (Driver.m_platform == EnumPlatform.android))
        {
            game_result = proto;

        }

        for (int i = 0; i < proto.titles.Length; i++)
        {
            Logger.Error(proto.titles[i].player_id + "  " + proto.titles[i].title);

        }
        // gameRule and scene_type both hold the scene type; gameRule is later passed to the share
        // panel.
        gameRule = proto.scene_type;
        toc_fight_game_result _proto = proto;
        avg_honor_1 = avg_honor_2 = 0;
        win_camp = _proto.win_camp;
        scene_type = _proto.scene_type;
        scene_subtype = _proto.scene_subtype;
        abnormal_finish = _proto.abnormal_finish;
        game_round = _proto.game_round;
        game_time = _proto.game_time;
        p_result_player[] result_list = _proto.players;
        // Rows are sorted by kills descending; the king_solo split below depends on this order.
        System.Array.Sort<p_result_player>(result_list, (a, b) => b.kill - a.kill);
        int mvp_id = _proto.mvp;
        int gold_ace_id = _proto.gold_ace;
        int silver_ace_id = _proto.silver_ace;
        int acount = 0, bcount = 0;
        ConfigChannelLine cf = ConfigManager.GetConfig<ConfigChannel>().GetLine(RoomModel.ChannelId);
        List<SDSettlePlayer> cache = new List<SDSettlePlayer>();
        for (int i = 0; i < result_list.Length; i++)
        {
            // In open survival-type modes, non-player actors (player_id 0 or less) outside camp 1
            // get no row.
            if (WorldManager.singleton.isSurvivalTypeModeOpen && result_list[i].player_id <= 0 && result_list[i].camp != 1)
                continue;

            int id = result_list[i].actor_id;

            SDSettlePlayer data = new SDSettlePlayer()
            {
                playerId = result_list[i].actor_id,
                uid = result_list[i].player_id,
                name = result_list[i].name,
                camp = result_list[i].camp,
                level = result_list[i].level,
                honor = result_list[i].honor,
                kill = result_list[i].kill,
                death = result_list[i].death,
                score = result_list[i].score,
                icon = result_list[i].icon,
                rank_score = result_list[i].honor2add,
                mvp = id == mvp_id,
                gold_ace = id == gold_ace_id,
                silver_ace = id == silver_ace_id,
                game_time = result_list[i].game_time,
                rescue_times = result_list[i].rescue_times,
                revive_times = result_list[i].revive_times,
                avg_type = result_list[i].camp == 2 ? 2 : 1,
                is_win = result_list[i].camp == win_camp,
                mType = (MemberManager.MEMBER_TYPE)result_list[i].vip_level,
                itemList = result_list[i].item_list,
                titles = new List<p_title_result>(),
                heroType = result_list[i].hero_type,
                playerTitleId = result_list[i].chenghao,
                area = result_list[i].area,
                spy_cnt = result_list[i].spy_cnt,
                spy_win = result_list[i].spy_win,
                vipLevel = result_list[i].vip_level,
                start_camp = Singleton<PlayerBattleModel>.Instance.battle_info.GetPlayer(result_list[i].actor_id).start_camp,
            };

            // Sets isMVPOrACE when the local player, at level 5 or above in a pvp scene on these
            // platforms, is the MVP or a gold or silver ace.
            if (Driver.m_platform == EnumPlatform.ios || SdkManager.isAndroidEn || SdkManager.isAndroidRu || SdkManager.isAndroidHk)
            {
                if (result_list[i].player_id == PlayerSystem.roleId && proto.scene_type.Equals("pvp") && PlayerSystem.roleData.level >= 5)
                {
                    if (mvp_id == id || gold_ace_id == id || silver_ace_id == id)
                    {
                        isMVPOrACE = true;
                    }
                }
            }

            // Under the hide tag the row's score becomes the player's praise count.
            if (WorldManager.singleton.CheckGameTags("hide"))
            {
                data.score = result_list[i].praised_cnt;
            }
            else if (WorldManager.singleton.CheckGameTags("king_solo"))
            {
                // Under king_solo the top half by kills wins and counts as side 1. Example: 5 rows
                // give a half of 2, so rows 0 and 1 win and rows 2 to 4 are side 2.
                int halfCount = Mathf.FloorToInt(result_list.Length / 2);
                data.avg_type = (i >= halfCount ? 2 : 1);
                data.is_win = i < halfCount;
            }

            // Honor is summed per side here and divided by the side's row count below.
            if (data.avg_type == 2)
            {
                avg_honor_2 += data.honor;
                bcount++;
            }
            else
            {
                avg_honor_1 += data.honor;
                acount++;
            }


            cache.Add(data);
        }


        if (acount > 0)
        {
            // Rounded up: honors 10 and 11 give 21 / 2 = 10.5, stored as 11. A side with no rows
            // keeps 0.
            avg_honor_1 = (int)Mathf.Ceil(avg_honor_1 / (float)acount);
        }
        if (bcount > 0)
        {
            avg_honor_2 = (int)Mathf.Ceil(avg_honor_2 / (float)bcount);
        }


        // Each title is given to the first row whose actor id equals the title's player_id; titles
        // with no match are dropped.
        for (int i = 0; i < proto.titles.Length; i++)
        {
            for (int j = 0; j < cache.Count; j++)
            {
                if (cache[j].playerId == proto.titles[i].player_id)
                {
                    cache[j].titles.Add(new p_title_result()
                    {
                        player_id = proto.titles[i].player_id,
                        title = proto.titles[i].title
                    });
                    break;
                }
            }
        }
        settle_data = cache.ToArray();
        data_updated = true;
        // Called after the rows are stored; NetLayer.PortoCount2File runs once per match result.
        NetLayer.PortoCount2File();
    }
    private static void Toc_player_game_reward(toc_player_game_reward proto)
    {
        // Stores the reward and flags a refresh; updateData reads it on the next panel Update.
        reward_data = proto;
        data_updated = true;
    }
    void Toc_player_double_game_reward(toc_player_double_game_reward data)
    {
        // The double count is saved even when no reward is held; the added amounts need a reward
        // to add to.
        PlayerSystem.roleData.double_reward_times = data.times;

        if (reward_data == null)
            return;

        // Adds the extra amounts to the stored reward. The refresh recomputes both bar fills from
        // the summed exp, and the fill start is reset so the bar animates again.
        reward_data.exp += data.exp;
        reward_data.coin += data.coin;
        reward_data.medal += data.medal;
        data_updated = true;
        _exp_fill_start_time = Time.realtimeSinceStartup;
        // The button is grayed and disabled after use; OnShow turns it back on for the next match.
        _double_btn.enabled = false;
        Util.SetGrayShader(_double_btn);
        if (_double_effect != null)
            _double_effect.Destroy();
        _double_effect = UIEffect.ShowEffect(_double_btn.transform, "UI_jianglifanbei_2", 2.0f, false, true);
        AudioManager.PlayUISound("doubleReward");
    }

    private static void Toc_master_grade_get_point(toc_master_grade_get_point proto)
    {
        masterGradePoint = proto.point;
    }

    /// <summary>
    /// Queues the arguments; nothing is shown until PopWeaponLevelup is called.
    /// </summary>
    public static void PushWeaponLevelup(object[] args)
    {
        weapon_lvup_queue.Enqueue(args);
    }
    /// <summary>
    /// Opens the next queued level-up only when none is open, so repeated calls show the queue one
    /// panel at a time; returns whether a panel was opened.
    /// </summary>
    public static bool PopWeaponLevelup()
    {
        if (weapon_lvup_queue.Count > 0 && !UIManager.IsOpen<PanelWeaponLevelup>())
        {
            UIManager.PopPanel<PanelWeaponLevelup>(weapon_lvup_queue.Dequeue());
            return true;
        }
        return false;
    }
    /// <summary>
    /// Called just before the weapon rows are assigned; subclasses can adjust the weapon canvas
    /// here.
    /// </summary>
    public virtual void UpdateWeaponCanvas()
    {
    }
}
