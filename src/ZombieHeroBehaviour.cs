/*
 * Drives the zombie-hero round flow on the client: on round start it clears old state and
 * schedules the countdown and hero-coming notices, and once any player becomes a zombie hero it
 * enters the hero stage and shows the zombie info panel. Awake reads round and hero times from
 * config and subscribes to game events. The zombie panel is popped only after the battle scene and
 * battle panel are ready, so every panel call checks it for null. A one-second tick refreshes the
 * panel during the hero stage, and OnDestroy removes the listeners, the pending notice timer and
 * the info display.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

class ZombieHeroBehaviour : ZombieBehaviour
{
    /// <summary>
    /// Set by the constructor, so the most recently constructed instance is the one referenced.
    /// </summary>
    public static ZombieHeroBehaviour singleton;

    protected GameObject m_goZombieHeroInfo;

    protected PanelBattleZombie m_panelZombie;

    /// <summary>
    /// True once any player is a zombie hero in the current round; reset when a round starts
    /// playing, and it gates the one-second panel refresh.
    /// </summary>
    protected bool m_bIsZombieHeroStage = false;

    protected bool m_bIsShowInfoPanel = false;
    protected bool m_bIsShowBecomeHeroTip = false;

    protected float m_roundTime;
    protected int m_heroTime;

    /// <summary>
    /// Seconds accumulated since the last panel refresh.
    /// </summary>
    private float m_tick;

    /// <summary>
    /// Id of the pending hero-coming timeout, or -1 when none is scheduled; cancelled on round
    /// start, round over and destroy.
    /// </summary>
    protected int m_iNoticeTimerId = -1;

    public ZombieHeroBehaviour()
    {
        singleton = this;
    }

    protected override void Awake()
    {
        base.Awake();

        NetLayer.AddHandler(this);

        GameDispatcher.AddEventListener<string, BasePlayer>("player_revive", OnPlayerRevive);
        GameDispatcher.AddEventListener<bool>("ui_show_zombiehero_info", ShowZombieHeroInfo);
        GameDispatcher.AddEventListener("game_battle_scene_loaded", OnSceneLoaded);

        // Round length comes from the game-rule row for the world's current rule; hero time is a
        // misc config value that a subclass may overwrite after this runs.
        ConfigGameRuleLine gameRule = ConfigManager.GetConfig<ConfigGameRule>().GetLine(WorldManager.singleton.gameRule);
        m_roundTime = gameRule.Time_play;

        m_heroTime = ConfigMisc.GetInt("zombie_hero_time");
    }

    protected void OnSceneLoaded()
    {
        // If the battle panel is already initialised the zombie panel is created now; otherwise
        // creation waits for the battle panel's creation event.
        PanelBattle panelBattle = UIManager.GetPanel<PanelBattle>();
        if (panelBattle != null && panelBattle.IsInited())
        {
            Init();
        }
        else
        {
            GameDispatcher.AddEventListener("ui_create_panel_battle", OnPanelBattleCreate);
        }
    }

    protected void OnPanelBattleCreate()
    {
        // Unsubscribes first so the zombie panel is popped only once even if the event fires
        // again.
        GameDispatcher.RemoveEventListener("ui_create_panel_battle", OnPanelBattleCreate);

        Init();
    }

    protected void Init()
    {
        // Until this runs m_panelZombie is null, so the show and refresh methods only record their
        // flags.
        m_panelZombie = UIManager.PopPanel<PanelBattleZombie>(null, false, null, LayerType.POP);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        GameDispatcher.RemoveEventListener<string, BasePlayer>("player_revive", OnPlayerRevive);
        GameDispatcher.RemoveEventListener<bool>("ui_show_zombiehero_info", ShowZombieHeroInfo);
        GameDispatcher.RemoveEventListener("ui_create_panel_battle", OnPanelBattleCreate);
        GameDispatcher.RemoveEventListener("game_battle_scene_loaded", OnSceneLoaded);

        ShowZombieHeroInfo(false);

        if (m_iNoticeTimerId != -1)
        {
            TimerManager.RemoveTimeOut(m_iNoticeTimerId);
        }

        Destroy(m_goZombieHeroInfo);
    }

    protected override void Update()
    {
        base.Update();

        m_tick += Time.deltaTime;
        // Resets to zero instead of subtracting, so any time past 1.0 is dropped and the refresh
        // runs roughly once a second.
        if (m_tick >= 1.0f)
        {
            m_tick = 0.0f;
            OnBattleInfoUpdate();
        }
    }

    protected override void OnUpdateBattleState(SBattleState data)
    {
        if (null == data)
        {
            return;
        }

        switch (data.state)
        {
            case (int)BattleState.Playing:
                {
                    // Cancels a notice still pending from the previous round before PlayNotice
                    // schedules a new one.
                    if (m_iNoticeTimerId != -1)
                    {
                        TimerManager.RemoveTimeOut(m_iNoticeTimerId);
                    }
                    m_iNoticeTimerId = -1;

                    HideZombiePanelInfo();

                    m_bIsZombieHeroStage = false;

                    PlayNotice();
                }
                break;

            case (int)BattleState.RoundOver:
                {
                    // The delayed hide keeps the info visible for two seconds after the round
                    // ends; this timer's id is not kept, so it is not cancelled here.
                    TimerManager.SetTimeOut(2.0f, () =>
                    {
                        HideZombiePanelInfo();
                    });

                    if (m_iNoticeTimerId != -1)
                    {
                        TimerManager.RemoveTimeOut(m_iNoticeTimerId);
                    }
                    m_iNoticeTimerId = -1;
                }
                break;
        }
    }

    protected override void PlayNotice()
    {
        // m_bReNotice, a base-class flag, records that the notice was skipped because the battle
        // panel was not ready.
        if (!m_bIsPanelBattleInited)
        {
            m_bReNotice = true;
            return;
        }

        m_bReNotice = false;

        if (Singleton<PlayerBattleModel>.Instance.battle_state.state == (int)BattleState.Playing)
        {
            // Seconds since the base class's round begin time, clamped at zero. With m_bornTime 20
            // and m_heroTime 60: at 10 the countdown shows 10 s and a timer fires 44 s later, 6 s
            // before hero time; at 30 only the timer is set, 24 s out; at 57 the hero notice plays
            // at once for 4 s; past 60 nothing is shown.
            float passedTime = Mathf.Max(Singleton<PlayerBattleModel>.Instance.battle_info.round_time - m_beginTime, 0f);

            m_bIsZombieHeroStage = IsZombieHeroStage();
            ShowZombieHeroInfo(m_bIsZombieHeroStage);

            if (passedTime < m_bornTime)
            {
                NoticePanelProp symbolProp = new NoticePanelProp();
                symbolProp.bgAltas = "";
                symbolProp.symbolIconList.Add(new SpriteProp() { atlas = "Battle", sprite = "num_o_second", pos = new Vector2(230f, -5f) });
                symbolProp.numIconList.Add(new ImgNumProp() { preName = "num_o", atlas = "Battle", align = (int)EnumImgNumAlign.LEFT, gap = -7, pos = new Vector2(210f, 0f) });

                UIManager.GetPanel<PanelBattle>().PlayNoticePanel(
                    "Battle",
                    "zombie_cd_tips",
                    m_bornTime - passedTime,
                    new Vector2(0f, 0f),
                    symbolProp);

                m_iNoticeTimerId = TimerManager.SetTimeOut(m_heroTime - passedTime - 6f, () =>
                    {
                        UIManager.GetPanel<PanelBattle>().PlayNoticePanel(
                    "Battle",
                    "zombie_hero_is_coming",
                    5.0f,
                    new Vector2(0f, 130));
                AudioManager.PlayFightUISound("finalMoment");
                    }, true);
            }
            else if(passedTime<m_heroTime-6)
            {
                m_iNoticeTimerId = TimerManager.SetTimeOut(m_heroTime - passedTime-6, () =>
                    {
                        UIManager.GetPanel<PanelBattle>().PlayNoticePanel(
                    "Battle",
                    "zombie_hero_is_coming",
                    5.0f,
                    new Vector2(0f, 130));
                AudioManager.PlayFightUISound("finalMoment");
                    }, true);
            }
            else if (passedTime <= m_heroTime)
            {
                UIManager.GetPanel<PanelBattle>().PlayNoticePanel(
                    "Battle",
                    "zombie_hero_is_coming",
                    m_heroTime - passedTime + 1.0f,
                    new Vector2(0f, 130));
                AudioManager.PlayFightUISound("finalMoment");
            }
        }
    }

    protected virtual void OnPlayerRevive(string name, BasePlayer player)
    {
        // Only revivals as zombie hero matter here; the main player's become-hero tip is no longer
        // needed once it is a hero.
        if (player.serverData.actor_type == (int)EActorType.ZOMBIE_HERO)
        {
            if (MainPlayer.singleton != null && player.PlayerId == MainPlayer.singleton.PlayerId)
            {
                ShowBecomeHeroTip(false);
            }

            // Only the first hero revival in a round enters the stage, since the flag stays set
            // until the next Playing state.
            if (!m_bIsZombieHeroStage)
            {
                m_bIsZombieHeroStage = true;
                UIManager.GetPanel<PanelBattle>().StopNoticePanel();
                ShowZombieHeroInfo(true);
            }
        }
    }

    protected override void OnPlayerDie(BasePlayer killer, BasePlayer dier, toc_fight_actor_die proto)
    {
        base.OnPlayerDie(killer, dier, proto);

        // Casting to object forces a reference comparison, so any overloaded equality on the
        // player types is bypassed.
        if ((object)dier == (object)MainPlayer.singleton)
        {
            ShowBecomeHeroTip(false);
        }
    }

    protected void OnBattleInfoUpdate()
    {
        if (Singleton<PlayerBattleModel>.Instance.battle_info != null)
        {
            if (m_bIsZombieHeroStage)
            {
                if (m_panelZombie != null)
                {
                    m_panelZombie.RefreshData();
                }
            }
        }
    }

    protected void ShowZombieHeroInfo(bool isShow)
    {
        // The flag is kept even when the panel does not exist yet, so the isShowInfoPanel property
        // reports the intended state.
        m_bIsShowInfoPanel = isShow;

        if (m_panelZombie != null)
        {
            m_panelZombie.ShowZombieHeroInfo(isShow);
        }
    }

    protected void ShowBecomeHeroTip(bool isShow)
    {
        if (isShow)
        {
            // The tip is shown only to a living main player who is neither in the zombie camp nor
            // already a hero; hiding has no such condition.
            if (null != MainPlayer.singleton
                && MainPlayer.singleton.isAlive
                && MainPlayer.singleton.Camp != (int)ECamp.ZOMBIE
                && MainPlayer.singleton.serverData.actor_type != (int)EActorType.ZOMBIE_HERO)
            {
                m_bIsShowBecomeHeroTip = true;

                if (m_panelZombie != null)
                {
                    m_panelZombie.ShowBecomeHeroTip(true);
                    m_panelZombie.ShowBecomeHeroBtn(true);
                }
            }
        }
        else
        {
            m_bIsShowBecomeHeroTip = false;

            if (m_panelZombie != null)
            {
                m_panelZombie.ShowBecomeHeroTip(false);
                m_panelZombie.ShowBecomeHeroBtn(false);
            }
        }
    }

    protected virtual void HideZombiePanelInfo()
    {
        ShowZombieHeroInfo(false);
        ShowBecomeHeroTip(false);
    }

    protected bool IsZombieHeroStage()
    {
        // Any zombie-hero player makes this true; an empty player set gives false.
        foreach (BasePlayer player in WorldManager.singleton.allPlayer.Values)
        {
            if (player.serverData.actor_type == (int)EActorType.ZOMBIE_HERO)
            {
                return true;
            }
        }

        return false;
    }

    protected virtual void Toc_fight_hero_time(toc_fight_hero_time data)
    {
        // Applies only to a living, non-zombie, non-hero main player: with the BecomeHero battle
        // param nonzero the actor type change is sent at once, otherwise the tip and button let
        // the player choose.
        if (null != MainPlayer.singleton
            && MainPlayer.singleton.isAlive
            && MainPlayer.singleton.Camp != (int)ECamp.ZOMBIE
            && MainPlayer.singleton.serverData.actor_type != (int)EActorType.ZOMBIE_HERO)
        {
            if (GlobalBattleParams.singleton.GetBattleParam("BecomeHero") != 0f)
            {
                NetLayer.Send(new tos_fight_update_actor_type() { actor_type = (int)EActorType.ZOMBIE_HERO });
            }
            else
            {
                ShowBecomeHeroTip(true);
            }
        }
    }

    /// <summary>
    /// Read-only views of the flags above, kept in step with the panel calls.
    /// </summary>
    public bool isZombieHeroStage
    {
        get { return m_bIsZombieHeroStage; }
    }

    public bool isShowInfoPanel
    {
        get { return m_bIsShowInfoPanel; }
    }

    public bool isShowBecomeHeroTip
    {
        get { return m_bIsShowBecomeHeroTip; }
    }
}
