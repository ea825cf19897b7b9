/*
 * Runs the client side of the hide mode. The server's toc_fight_hide_state message sets the static
 * m_eHideState, and DealHideState looks that state up in a dictionary built in Awake and runs its
 * handler. Each handler locks or frees the main player's controls by camp and plays a countdown
 * notice on PanelBattle. When the battle scene is not loaded or PanelBattle is not inited yet,
 * DealHideState sets m_bReNotice, and ReDealHideState replays the current state once the scene
 * loads or the panel is created. Update drives auto-fire for the non-cat side during the sweep
 * state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HideBehavior : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null outside this component's lifetime.
    /// </summary>
    public static HideBehavior singleton;

    private string effect_str = "UI_beijishafang";
    public static TDSKillInfo tauntSkill = null;
    /// <summary>
    /// Id of the delayed notice scheduled by the Seek and ReSeek handlers; -1 means none.
    /// RemoveNotice cancels it when the state changes or the battle scene is left.
    /// </summary>
    private int m_iNoticeTimerId = -1;
    private ConfigGameRuleLine m_ConfigGameRule;
    private ConfigMapListLine m_ConfigMap;
    private int m_voiceTimerId = -1;
    /// <summary>
    /// 1 when PanelGetHideItem shows a disguise list, 2 when it shows a buff list; passed to the
    /// panel with the items.
    /// </summary>
    private int m_itemType = 1;
    /// <summary>
    /// True while the current state still needs its notice shown; ReDealHideState replays the state
    /// only while this is set.
    /// </summary>
    private bool m_bReNotice = false;
    /// <summary>
    /// False until PanelBattle exists and is inited; handlers apply control locks regardless but
    /// skip their notices while it is false.
    /// </summary>
    private bool m_bIsPanelBattleInited = false;
    /// <summary>
    /// Set together with m_selectDisguiseData when a disguise choice arrives before the panel is
    /// ready.
    /// </summary>
    private bool m_bRePopSelectPanel = false;
    /// <summary>
    /// Static, so other code can read the phase; it is written only by Toc_fight_hide_state and
    /// read by Update, OnWrongAtk and PlayerStartFind.
    /// </summary>
    public static HideStateEnum m_eHideState;
    private Dictionary<HideStateEnum, Action> m_dicHideStateFunction;
    /// <summary>
    /// Disguise choice held back until OnCreateBattlePanel can pop the selection panel.
    /// </summary>
    toc_fight_select_disguise m_selectDisguiseData = null;
    /// <summary>
    /// Read by Update: when it is false, the fire input is stopped once after the AutoFire battle
    /// parameter drops.
    /// </summary>
    public static bool AutoFire = true;
    /// <summary>
    /// Round number from the proxy_player_fight_state event; the Init handler shows its notice only
    /// in round 1.
    /// </summary>
    private int m_RoundNum;
    /// <summary>
    /// Auto-fire button taken from PanelBattle in OnCreateBattlePanel; Update shows it only during
    /// the sweep for the non-cat side.
    /// </summary>
    private GameObject m_autoFireGo = null;

    /// <summary>
    /// Makes Update send the fire-stop input once rather than every frame; it is reset to 0
    /// whenever auto-fire is active.
    /// </summary>
    private int m_count = 0;
    void Awake()
    {
        singleton = this;

        // Paired with NetLayer.RemoveHandler in OnDestroy.
        NetLayer.AddHandler(this);

        m_ConfigGameRule = ConfigManager.GetConfig<ConfigGameRule>().GetLine("hide");

        // DealHideState indexes this dictionary directly, so every state the server can send needs
        // an entry here. A missing key throws KeyNotFoundException.
        m_dicHideStateFunction = new Dictionary<HideStateEnum, Action>();
        m_dicHideStateFunction.Add(HideStateEnum.HideStateInit, DealHideStateInit);
        m_dicHideStateFunction.Add(HideStateEnum.HideStateDisguise, DealHideStateDisguise);
        m_dicHideStateFunction.Add(HideStateEnum.HideStateSeek, DealHideStateSeek);
        m_dicHideStateFunction.Add(HideStateEnum.HideStateReDisguise, DealHideStateReDisguise);
        m_dicHideStateFunction.Add(HideStateEnum.HideStateReSeek, DealHideStateReSeek);
        m_dicHideStateFunction.Add(HideStateEnum.HideStateSweep, DealHideStateSweep);
        GameDispatcher.AddEventListener<SBattleState>("proxy_player_fight_state", OnUpdateBattleState);
        

        GameDispatcher.AddEventListener(GameEvent.MAINPLAYER_INIT_DONE, DealHideState);
        GameDispatcher.AddEventListener(GameEvent.MAINPLAYER_WRONG_ATK, OnWrongAtk);

        GameDispatcher.AddEventListener(GameEvent.GAME_EXIT_BATTLE_SCENE, RemoveNotice);
        GameDispatcher.AddEventListener<bool>("hide_forbid_cat", ForbidCat);
        
        GameDispatcher.AddEventListener(GameEvent.GAME_BATTLE_SCENE_LOADED, ReDealHideState);
        GameDispatcher.AddEventListener<bool>(GameEvent.MAINPLAYER_SETFREEZE, OnMainPlayerSetFreeze);
        GameDispatcher.AddEventListener(GameEvent.MAINPLAYER_GAME_START_DIE, OnPlayerStartDie);
        tauntSkill = ConfigManager.GetConfig<ConfigSkill>().GetLine(630001);

    }

    /// <summary>
    /// When the main player is in camp 4 (the code's cat side) and starts dying, shows the effect
    /// above the room tip for 2 seconds, 150 units lower.
    /// </summary>
    void OnPlayerStartDie()
    {
        if (MainPlayer.singleton != null && MainPlayer.singleton.Camp == 4)
        {
            PanelBattle panel = UIManager.GetPanel<PanelBattle>();
            if (panel != null)
            {
                UIEffect.ShowEffect(panel.TranRoomTip, effect_str, 2f, new Vector2(0, -150f));
            }
        }
    }

    /// <summary>
    /// Also removes the UI_CREATE_PANEL_BATTLE listener, which Start adds only when the panel was
    /// not ready.
    /// </summary>
    void OnDestroy()
    {
        singleton = null;

        // Cancels pending notice timers so their closures cannot run after this object is gone.
        RemoveNotice();
        m_dicHideStateFunction.Clear();
        m_dicHideStateFunction = null;

        NetLayer.RemoveHandler(this);

        GameDispatcher.RemoveEventListener<SBattleState>("proxy_player_fight_state", OnUpdateBattleState);
        GameDispatcher.RemoveEventListener(GameEvent.MAINPLAYER_INIT_DONE, DealHideState);
        GameDispatcher.RemoveEventListener(GameEvent.MAINPLAYER_WRONG_ATK, OnWrongAtk);
        GameDispatcher.RemoveEventListener(GameEvent.GAME_EXIT_BATTLE_SCENE, RemoveNotice);
        GameDispatcher.RemoveEventListener(GameEvent.GAME_BATTLE_SCENE_LOADED, ReDealHideState);
        GameDispatcher.RemoveEventListener<bool>("hide_forbid_cat", ForbidCat);
        GameDispatcher.RemoveEventListener<bool>(GameEvent.MAINPLAYER_SETFREEZE, OnMainPlayerSetFreeze);
        GameDispatcher.RemoveEventListener(GameEvent.MAINPLAYER_GAME_START_DIE, OnPlayerStartDie);
        GameDispatcher.RemoveEventListener(GameEvent.UI_CREATE_PANEL_BATTLE, OnCreateBattlePanel);
    }

    void OnUpdateBattleState(SBattleState arg)
    {
        m_RoundNum = arg.round;
    }

    // Use this for initialization
    void Start()
    {
        // Checks whether PanelBattle is already open and inited at the time Start runs.
        m_bIsPanelBattleInited = false;
        if (UIManager.IsOpen<PanelBattle>())
        {
            PanelBattle panel = UIManager.GetPanel<PanelBattle>();
            if (panel.IsInited())
            {
                m_bIsPanelBattleInited = true;
            }
        }

        // If the panel is not ready, waits for UI_CREATE_PANEL_BATTLE. OnCreateBattlePanel then
        // marks the panel inited and replays the state.
        if (!m_bIsPanelBattleInited)
        {
            m_bReNotice = true;
            GameDispatcher.AddEventListener(GameEvent.UI_CREATE_PANEL_BATTLE, OnCreateBattlePanel);
            return;
        }

        // A state handled between Awake and Start skipped its notices; it is replayed now.
        ReDealHideState();

        ConfigMapList cfgMapList = ConfigManager.GetConfig<ConfigMapList>();
        cfgMapList.GetLine(SceneManager.singleton.curMapId.ToString());
    }

    /// <summary>
    /// Central dispatcher, reached from MAINPLAYER_INIT_DONE, from each state message and from
    /// ReDealHideState.
    /// </summary>
    void DealHideState()
    {
        // Cancels any timed notice from the previous state before the new handler may schedule
        // another one.
        RemoveNotice();
        m_bReNotice = false;

        // Before the battle scene has loaded, nothing runs. GAME_BATTLE_SCENE_LOADED later calls
        // ReDealHideState, which sees m_bReNotice and retries.
        if (!SceneManager.singleton.battleSceneLoaded)
        {
            m_bReNotice = true;
            return;
        }

        // The map line is cached once; every handler reads the Hide_time phase boundaries from it.
        if (m_ConfigMap == null)
        {
            ConfigMapList cfgMapList = ConfigManager.GetConfig<ConfigMapList>();
            m_ConfigMap = cfgMapList.GetLine(SceneManager.singleton.curMapId.ToString());
        }

        // The handler still runs so that control locks take effect, but it skips its notice, so
        // the replay flag stays set.
        if (!m_bIsPanelBattleInited) m_bReNotice = true;
        m_dicHideStateFunction[m_eHideState]();
    }

    /// <summary>
    /// Locks the main player, stops any notice, closes the item panel, hides the taunt panel and,
    /// in round 1 only, shows the init countdown.
    /// </summary>
    void DealHideStateInit()
    {
        PanelBattle panelBattle = UIManager.GetPanel<PanelBattle>();

        if (MainPlayer.singleton != null)
        {
            ForbidCat(true);
        }

        if (m_bIsPanelBattleInited)
        {
            UIManager.GetPanel<PanelBattle>().StopNoticePanel();
        }

        if (UIManager.IsOpen<PanelGetHideItem>())
        {
            UIManager.GetPanel<PanelGetHideItem>().HidePanel();
        }

        panelBattle.OnShowPanelTaunt(false);

        // Round time is clamped to at least 0. For example, with Time_init 30 (the default when
        // the rule line is missing) and round_time 12, the countdown shows 18.
        float round_time = Mathf.Max(Singleton<PlayerBattleModel>.Instance.battle_info.round_time, 0);
        
        float time = 30f;
        if (m_ConfigGameRule != null)
        {
            time = m_ConfigGameRule.Time_init;
        }
        float play_time = time - round_time;
        play_time = play_time > time ? time : play_time;

        if (m_RoundNum == 1)
        {
            NoticePanelProp prop = new NoticePanelProp();
            prop.symbolIconList.Add(new SpriteProp { atlas = "Battle", sprite = "hide_s", pos = new Vector2(109 + 91F, 118F) });
            prop.numIconList.Add(new ImgNumProp { preName = "hide", atlas = "Battle", align = 2, gap = -7, pos = new Vector2(109 + 77F, 122F) });

            UIManager.GetPanel<PanelBattle>().PlayNoticePanel(GameConst.Battle, "hide_init_camp", play_time, new Vector2(0, 120F), prop);
        }
    }

    /// <summary>
    /// Camp 4 is locked unless isDmmModel is set. The other camp is fully locked and also loses the
    /// scene camera. Each side gets its own notice text and icon positions.
    /// </summary>
    void DealHideStateDisguise()
    {
        if (MainPlayer.singleton != null)
        {
            bool isCat = MainPlayer.singleton.Camp == 4;

            string title = "";
            NoticePanelProp prop = new NoticePanelProp();
            if (isCat)
            {
                ForbidCat(!MainPlayer.singleton.isDmmModel);

                prop.symbolIconList.Add(new SpriteProp { atlas = "Battle", sprite = "hide_s", pos = new Vector2(181 + 91F, 132F) });
                prop.numIconList.Add(new ImgNumProp { preName = "hide", atlas = "Battle", align = 2, gap = -7, pos = new Vector2(181 + 77F, 135F) });

                title = "cathide";
            } else {
                // ForbidHuman clears ForbidSceneCam, so the flag must be set to true after that
                // call.
                ForbidHuman(true);
                MainPlayer.singleton.ForbidSceneCam = true;

                prop.symbolIconList.Add(new SpriteProp { atlas = "Battle", sprite = "hide_s", pos = new Vector2(145F, 115F) });
                prop.numIconList.Add(new ImgNumProp { preName = "hide", atlas = "Battle", align = 2, gap = -7, pos = new Vector2(130F, 120F) });

                title = "hide_enter_game";
            }

            // Control locks above apply even without the panel; only the notice is skipped.
            if (!m_bIsPanelBattleInited) return;
            UIManager.GetPanel<PanelBattle>().OnShowPanelTaunt(false);

            float round_time = Mathf.Max(Singleton<PlayerBattleModel>.Instance.battle_info.round_time, 0);
            // Hide_time[1] is compared with round time as the end of the disguise phase. For
            // example, 20 minus round_time 5 gives a 15-second countdown.
            int disguise_time = m_ConfigMap.Hide_time[1];
            float play_time = disguise_time - round_time;
            play_time = play_time > m_ConfigMap.Hide_time[1] ? m_ConfigMap.Hide_time[1] : play_time;

            UIManager.GetPanel<PanelBattle>().PlayNoticePanel(GameConst.Battle, title, play_time, new Vector2(0, 120F), prop);
        }
    }

    /// <summary>
    /// Frees the non-cat side and shows a 4-second notice. The cat side sees the taunt panel only
    /// when WorldManager's current player is not in camp 4.
    /// </summary>
    void DealHideStateSeek()
    {
        if (MainPlayer.singleton != null)
        {
            if (MainPlayer.singleton.Camp != 4)
            {
                ForbidHuman(false);
                UIManager.GetPanel<PanelBattle>().PlayNoticePanel(GameConst.Battle, "findcat", 4, new Vector2(0, 120F));
            }
            else if (WorldManager.singleton.curPlayer != null && WorldManager.singleton.curPlayer.Camp != 4)
            {
                UIManager.GetPanel<PanelBattle>().OnShowPanelTaunt(true);
            }
        }

        if (!m_bIsPanelBattleInited) return;

        // With no main player, the cat text and icon layout are used.
        bool isCat = MainPlayer.singleton == null || MainPlayer.singleton.Camp == 4;

        float round_time = Mathf.Max(Singleton<PlayerBattleModel>.Instance.battle_info.round_time, 0);
        // The seek phase ends at Hide_time[1] + Hide_time[2].
        int reDisguiseTime = m_ConfigMap.Hide_time[1] + m_ConfigMap.Hide_time[2];
        float play_time = reDisguiseTime - round_time;


        string title = "";

        SpriteProp spriteProp = new SpriteProp { atlas = "Battle", sprite = "hide_s", pos = new Vector2(229F, 128F) };
        ImgNumProp imgNumProp = new ImgNumProp { preName = "hide", atlas = "Battle", align = 2, gap = -7, pos = new Vector2(214F, 133F)};

        if (isCat)
        {
            title = "hide_redisguise";
            spriteProp.pos = new Vector2(229f - 24f, 115f);
            imgNumProp.pos = new Vector2(190f, 120f);
        } else {
            title = "hide_redisguise_human";
        }

        NoticePanelProp prop = new NoticePanelProp();
        prop.symbolIconList.Add(spriteProp);
        prop.numIconList.Add(imgNumProp);

        // Example: with Hide_time 20 and 60 and round_time 30, play_time is 50. The timer fires
        // after 45 seconds and recomputes round_time, so the notice matches the real time left,
        // about 5 seconds. With 5 or fewer seconds left, the notice shows at once.
        if (play_time - 5f > 0)
        {
            // The id is kept so that RemoveNotice can cancel the timer when the state changes
            // first.
            m_iNoticeTimerId = TimerManager.SetTimeOut(play_time - 5f, delegate()
            {
                round_time = Mathf.Max(Singleton<PlayerBattleModel>.Instance.battle_info.round_time, 0);
                play_time = reDisguiseTime - round_time;
                UIManager.GetPanel<PanelBattle>().PlayNoticePanel(GameConst.Battle, title, play_time, new Vector2(0, 120F), prop);
            }, false);
        }
        else
        {
            UIManager.GetPanel<PanelBattle>().PlayNoticePanel(GameConst.Battle, title, play_time, new Vector2(0, 120F), prop);
        }
    }

    /// <summary>
    /// A living cat is unfrozen, free view is stopped with the watch UI reset, the scene camera is
    /// reattached and hide view is turned off. A dead cat gets hide view. The other side loses the
    /// taunt panel and is locked again.
    /// </summary>
    void DealHideStateReDisguise()
    {
        if (MainPlayer.singleton != null)
        {
            bool isCatNow = MainPlayer.singleton.Camp == 4;

            if (isCatNow)
            {
                if (MainPlayer.singleton.alive)
                {
                    MainPlayer.singleton.SetFreeze(false, false);
                    if (FreeViewPlayer.singleton != null && FreeViewPlayer.singleton.isRuning)
                    {
                        FreeViewPlayer.singleton.Stop();
                        GameDispatcher.Dispatch(GameEvent.UI_RESET_WATCH_TYPE);
                    }
                    MainPlayer.singleton.AttachSceneCamera();
                    MainPlayer.singleton.IsHideView = false;
                } else {
                    MainPlayer.singleton.IsHideView = true;
                }
            } else {
                UIManager.GetPanel<PanelBattle>().OnShowPanelTaunt(false);
                ForbidHuman(true);
                // This is set after ForbidHuman, which clears it.
                MainPlayer.singleton.ForbidSceneCam = true;
            }
        }

        if (!m_bIsPanelBattleInited) return;

        float round_time = Mathf.Max(Singleton<PlayerBattleModel>.Instance.battle_info.round_time, 0);
        // The re-disguise phase ends at the sum of Hide_time[1..3], and the countdown is capped at
        // Hide_time[4]. Example: 20+60+15 = 95; round_time 50 leaves 45, which drops to
        // Hide_time[4] if that is smaller.
        int endTime = m_ConfigMap.Hide_time[1] + m_ConfigMap.Hide_time[2] + m_ConfigMap.Hide_time[3];
        float play_time = endTime - round_time;
        play_time = play_time > m_ConfigMap.Hide_time[4] ? m_ConfigMap.Hide_time[4] : play_time;


        bool isCat = MainPlayer.singleton == null || MainPlayer.singleton.Camp == 4;

        // Uses the sprite overload of PlayNoticePanel. The non-cat image gets an explicit 553×45
        // background, while the cat keeps Vector2.zero.
        Sprite sprite = null;
        Vector2 size = Vector2.zero;
        float posX = 0;
        if (isCat)
        {
            sprite = ResourceManager.LoadSprite(GameConst.Battle, "hide_human_awake");
            posX = 187F;
        } else
        {
            sprite = ResourceManager.LoadSprite(GameConst.Battle, "hide_human_awake1");
            posX = 187F;
            size = new Vector2(553, 45);
        }

        NoticePanelProp prop = new NoticePanelProp();
        prop.symbolIconList.Add(new SpriteProp { atlas = "Battle", sprite = "hide_s", pos = new Vector2(posX + 15F, 115) });
        prop.numIconList.Add(new ImgNumProp { preName = "hide", atlas = "Battle", align = 2, gap = -7, pos = new Vector2(posX, 120) });
        prop.bgSize = size;

        UIManager.GetPanel<PanelBattle>().PlayNoticePanel(sprite, play_time, true, new Vector2(0, 120F), prop);

        // The countdown voice plays only when more than 10 seconds remain.
        if (play_time > 10)
        {
            AudioManager.PlayFightUISound("voiceBeginCountdown", false, 1f, "");
        }
    }

    /// <summary>
    /// Frees the non-cat side and uses its own text layout. Otherwise, including with no main
    /// player, the taunt panel opens unless the current player is missing or in isDmmModel.
    /// </summary>
    void DealHideStateReSeek()
    {
        string title = "";
        SpriteProp spriteProp = new SpriteProp { atlas = "Battle", sprite = "hide_s", pos = new Vector2(52+110, 115) };
        ImgNumProp imgNumProp = new ImgNumProp { preName = "hide", atlas = "Battle", align = 2, gap = -7, pos = new Vector2(37+110, 120) };

        if (MainPlayer.singleton != null && MainPlayer.singleton.Camp != 4)
        {
            title = "hide_sweep_is_coming_human";
            spriteProp.pos = new Vector2(162f, 131f);
            imgNumProp.pos = new Vector2(147f, 135f);
            ForbidHuman(false);
        }
        else
        {
            title = "hide_sweep_is_coming";
            if (WorldManager.singleton.curPlayer != null && !WorldManager.singleton.curPlayer.isDmmModel)
            {
                UIManager.GetPanel<PanelBattle>().OnShowPanelTaunt(true);
            }
        }
        // Title, icon positions and controls are settled before this check; only the notice needs
        // the panel.
        if (!m_bIsPanelBattleInited) return;

        float round_time = Mathf.Max(Singleton<PlayerBattleModel>.Instance.battle_info.round_time, 0);
        // The sweep begins at the sum of Hide_time[1..4]; this countdown runs to that point.
        int sweepTime = m_ConfigMap.Hide_time[1] + m_ConfigMap.Hide_time[2] + m_ConfigMap.Hide_time[3] + m_ConfigMap.Hide_time[4];
        float play_time = sweepTime - round_time;


        NoticePanelProp prop = new NoticePanelProp();
        prop.symbolIconList.Add(spriteProp);
        prop.numIconList.Add(imgNumProp);

        // Same 5-second scheme as the seek phase: the delayed notice recomputes the remaining time
        // when it fires and passes an extra true flag.
        if (play_time > 5)
        {
            m_iNoticeTimerId = TimerManager.SetTimeOut(play_time - 5, delegate()
            {
                round_time = Mathf.Max(Singleton<PlayerBattleModel>.Instance.battle_info.round_time, 0);
                UIManager.GetPanel<PanelBattle>().PlayNoticePanel(GameConst.Battle, title, sweepTime - round_time, new Vector2(0, 120F), prop, true);
            }, false);
        } else {
            UIManager.GetPanel<PanelBattle>().PlayNoticePanel(GameConst.Battle, title, play_time, new Vector2(0, 120F), prop);
        }
    }

    /// <summary>
    /// Counts down to the rule's Time_play, measured against the same clamped round time.
    /// </summary>
    void DealHideStateSweep()
    {
        if (!m_bIsPanelBattleInited) return;
        float round_time = Mathf.Max(Singleton<PlayerBattleModel>.Instance.battle_info.round_time, 0);
        UIManager.GetPanel<PanelBattle>().PlayNoticePanel(GameConst.Battle, "hide_sweep_has_comed", m_ConfigGameRule.Time_play - round_time, new Vector2(0, 120F));
    }

    /// <summary>
    /// Runs every frame. Auto-fire applies only to a non-cat main player during the sweep; in every
    /// other case the button is hidden.
    /// </summary>
    void Update()
    {
        bool isCat = MainPlayer.singleton != null && MainPlayer.singleton.Camp == 4;

        if (isCat == false && m_eHideState == HideStateEnum.HideStateSweep)
        {
            // While the AutoFire battle parameter is above 0.1, a fire-start input is sent every
            // frame. After it drops, with the static AutoFire false, one fire-stop is sent and
            // m_count blocks repeats.
            if (GlobalBattleParams.singleton.GetBattleParam("AutoFire") > 0.1f)
            {
                GameDispatcher.Dispatch<bool>(GameEvent.INPUT_FIRE_START, true);
                m_count = 0;
            }
            else if (AutoFire == false && m_count == 0)
            {
                m_count++;
                GameDispatcher.Dispatch<bool>(GameEvent.INPUT_FIRE_START, false);
            }

            if (m_autoFireGo != null)
                ExtendFuncHelper.TrySetActive(m_autoFireGo, true);
        }
        else {
            if (m_autoFireGo != null)
                ExtendFuncHelper.TrySetActive(m_autoFireGo, false);
        }
    }

    /// <summary>
    /// Replays only a state that still needs its notice, and only while battle_state.state equals
    /// 2. It is called from Start, from scene load and from OnCreateBattlePanel.
    /// </summary>
    void ReDealHideState()
    {
        if (m_bReNotice && Singleton<PlayerBattleModel>.Instance.battle_state.state == 2)
        {
            DealHideState();
        }
    }

    /// <summary>
    /// Also the GAME_EXIT_BATTLE_SCENE listener; it cancels whichever timers are recorded.
    /// </summary>
    void RemoveNotice()
    {
        if (m_iNoticeTimerId != -1) TimerManager.RemoveTimeOut(m_iNoticeTimerId);
        if (m_voiceTimerId != -1) TimerManager.RemoveTimeOut(m_voiceTimerId);
    }

    /// <summary>
    /// Reports a wrong attack to the server in every phase except the sweep.
    /// </summary>
    void OnWrongAtk()
    {
        if (m_eHideState != HideStateEnum.HideStateSweep)
        {
            NetLayer.Send(new tos_fight_atk_wrong());
        }
    }

    /// <summary>
    /// One-shot listener that unsubscribes itself, marks the panel ready, replays the state, grabs
    /// and hides the auto-fire button, then pops any held-back disguise choice.
    /// </summary>
    void OnCreateBattlePanel()
    {
        m_bIsPanelBattleInited = true;
        GameDispatcher.RemoveEventListener(GameEvent.UI_CREATE_PANEL_BATTLE, OnCreateBattlePanel);

        ReDealHideState();

        PanelBattle panel = UIManager.GetPanel<PanelBattle>();

        if (panel != null)
        {
            m_autoFireGo = panel.m_autoFire;
            if (m_autoFireGo != null)
                ExtendFuncHelper.TrySetActive(m_autoFireGo, false);
        }


        // The stored choice is used only if the game is still in the disguise phase; it is cleared
        // after use.
        if (m_bRePopSelectPanel && m_eHideState == HideStateEnum.HideStateDisguise && m_selectDisguiseData != null)
        {
            m_bRePopSelectPanel = false;
            Toc_fight_select_disguise(m_selectDisguiseData);
            m_selectDisguiseData = null;
        }
    }

    /// <summary>
    /// Scene camera drag is enabled while frozen. PanelHideMsg is opened or updated with message 1
    /// when frozen and 2 when unfrozen, and the cat's aim icon switches between locked and
    /// unlocked.
    /// </summary>
    void OnMainPlayerSetFreeze(bool isFreeze)
    {
        SceneCameraController.singleton.SetEnableDrag(isFreeze);
        if (isFreeze)
        {
            if (!UIManager.IsOpen<PanelHideMsg>())
            {
                UIManager.PopPanel<PanelHideMsg>(new object[] { 1, 2 }, false, null);
            }
            else
            {
                UIManager.GetPanel<PanelHideMsg>().updateview(1, 2);
            }

            if (MainPlayer.singleton.Camp == 4)
            {
                UIManager.GetPanel<PanelBattle>().SetAimShootImg("Aim1", "hideLock");
            }
        }
        else
        {
            if (!UIManager.IsOpen<PanelHideMsg>())
            {
                UIManager.PopPanel<PanelHideMsg>(new object[] { 2, 2 }, false, null);
            }
            else
            {
                UIManager.GetPanel<PanelHideMsg>().updateview(2, 2);
            }

            if (MainPlayer.singleton.Camp == 4)
            {
                UIManager.GetPanel<PanelBattle>().SetAimShootImg("Aim1", "hideUnlock");
            }
        }
    }

    /// <summary>
    /// Clears both camera forbids, then sets the move, fire, jump and look locks together. When
    /// locking, it also stops the current weapon firing.
    /// </summary>
    void ForbidHuman(bool isForbid)
    {
        MainPlayer.singleton.ForbidMainCam = false;
        MainPlayer.singleton.ForbidSceneCam = false;
        MainPlayer.singleton.ForbidMove = isForbid;
        MainPlayer.singleton.ForbidFire = isForbid;
        MainPlayer.singleton.ForbidJump = isForbid;
        MainPlayer.singleton.ForbidLookAround = isForbid;

        if (MainPlayer.singleton.curWeapon != null)
        {
            if (isForbid)
            {
                MainPlayer.singleton.curWeapon.StopFire();
            }
        }
    }

    /// <summary>
    /// Same locks as ForbidHuman but without stopping the weapon; it is also the hide_forbid_cat
    /// event listener.
    /// </summary>
    void ForbidCat(bool isForbid)
    {
        MainPlayer.singleton.ForbidMainCam = false;
        MainPlayer.singleton.ForbidSceneCam = false;
        MainPlayer.singleton.ForbidMove = isForbid;
        MainPlayer.singleton.ForbidFire = isForbid;
        MainPlayer.singleton.ForbidJump = isForbid;
        MainPlayer.singleton.ForbidLookAround = isForbid;
    }
    /// <summary>
    /// The raw state number is cast to HideStateEnum unchecked, so it must be a key in the handler
    /// dictionary.
    /// </summary>
    void Toc_fight_hide_state(toc_fight_hide_state data)
    {
        m_eHideState = (HideStateEnum)data.state;

        DealHideState();
    }

    /// <summary>
    /// Copies the disguise list into an object[] for PopPanel. When the panel is ready, it pops the
    /// selection panel and locks the player; a cat also gets a countdown to Hide_time[1], or 30
    /// seconds if the map line is missing. Otherwise the data is kept for OnCreateBattlePanel.
    /// </summary>
    void Toc_fight_select_disguise(toc_fight_select_disguise data)
    {
        PanelBattle panelBattle = UIManager.GetPanel<PanelBattle>();
        object[] args = new object[data.disguise_list.Length];
        for (int i = 0; i < data.disguise_list.Length; i++)
        {
            args[i] = data.disguise_list[i];
        }

        m_itemType = 1;

        if (m_bIsPanelBattleInited)
        {
            UIManager.PopPanel<PanelGetHideItem>(new object[] { args, m_itemType }, true, null);
            if (MainPlayer.singleton.Camp == 4)
            {
                //相应配置添加
                ConfigMapListLine cfgMapListLine = null;
                int time = 0;
                if ((cfgMapListLine = ConfigManager.GetConfig<ConfigMapList>().GetLine(SceneManager.singleton.curMapId.ToString())) != null)
                {
                    time = cfgMapListLine.Hide_time[1];
                }
                else
                {
                    time = 30;
                }
                // The clamped round time is truncated to int: time 30 and round_time 12.7 give 18.
                int play_time = time - (int)Math.Max(Singleton<PlayerBattleModel>.Instance.battle_info.round_time, 0);
                NoticePanelProp prop = new NoticePanelProp();
                prop.symbolIconList.Add(new SpriteProp { atlas = "Battle", sprite = "hide_s", pos = new Vector2(171 + 91F, 115F) });
                prop.numIconList.Add(new ImgNumProp { preName = "hide", atlas = "Battle", align = 2, gap = -7, pos = new Vector2(163 + 91F, 121F) });

                UIManager.GetPanel<PanelBattle>().PlayNoticePanel(GameConst.Battle, "hide_cat", play_time, new Vector2(0, 120F), prop);
            }
            if (panelBattle != null)
            {
                panelBattle.OnShowPanelTaunt(false);
            }
            ForbidCat(true);
        }
        else
        {
            m_selectDisguiseData = data;
            m_bRePopSelectPanel = true;

            if (panelBattle != null)
            {
                panelBattle.OnShowPanelTaunt(false);
            }
        }
    }

    /// <summary>
    /// Pops the buff list at once, with item type 2, without waiting for PanelBattle to be inited.
    /// </summary>
    void Toc_fight_select_buff(toc_fight_select_buff data)
    {
        m_itemType = 2;
        PanelBattle panelBattle = UIManager.GetPanel<PanelBattle>();
        object[] args = new object[data.buff_list.Length];
        for (int i = 0; i < data.buff_list.Length; i++)
        {
            args[i] = data.buff_list[i];
        }
        UIManager.PopPanel<PanelGetHideItem>(new object[] { args, m_itemType }, true, null);
    }

    /// <summary>
    /// True only in the seek, re-seek and sweep phases.
    /// </summary>
    public bool PlayerStartFind()
    {
        bool isStart = false;
        if (m_eHideState == HideStateEnum.HideStateSeek ||
            m_eHideState == HideStateEnum.HideStateReSeek ||
            m_eHideState == HideStateEnum.HideStateSweep)
        {
            isStart = true;
        }
        return isStart;
    }
}
