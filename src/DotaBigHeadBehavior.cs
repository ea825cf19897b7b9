/*
 * Drives the big-head mode battle HUD. Server energy scores switch other players' heads between
 * normal and enlarged size and fill the progress bar of the bound player. King and hero messages
 * decide when the become-hero tip and notices appear. Listeners are added in Awake and removed in
 * OnDestroy. The PanelBattleDotaBigHead panel is created by Init only after PanelBattle is ready,
 * either at scene load or on ui_create_panel_battle. m_kPlayer is the player whose view is shown:
 * the main player, or the watched partner when spectating, and it is rebound on camera switches
 * and revives.
 */
using UnityEngine;

public class DotaBigHeadBehavior : MonoBehaviour
{
    /// <summary>
    /// Assigned in the constructor, so it refers to the most recently constructed instance.
    /// </summary>
    public static DotaBigHeadBehavior singleton;

    private PanelBattleDotaBigHead panelBattleBigHead;

    /// <summary>
    /// Becomes true when the bound player's king_index fits within the hero limit. Cleared on
    /// Prepare, when the bound player becomes a hero, and on that player's death during the final
    /// stage.
    /// </summary>
    private bool m_can2Hero = false;
    /// <summary>
    /// Hero limit and required king count from toc_fight_actor2big_head_king; both stay 0 until
    /// that message arrives.
    /// </summary>
    private int m_maxHeroCount;
    private int m_needKingCount;
    /// <summary>
    /// Seeded from battle info in Init for non-spectators, reset to 0 on Prepare, and incremented
    /// for each hero promotion in the bound camp.
    /// </summary>
    private int m_curHeroCount;
    /// <summary>
    /// Set by toc_fight_final_time before any early return, so OnPanelBattleCreate can still replay
    /// the notice if that message arrived first.
    /// </summary>
    private bool m_bIsFinalStage = false;

    /// <summary>
    /// Gates Init at scene load, battle-state handling and the final-time notice.
    /// </summary>
    private bool m_bIsPanelBattleInited = false;

    private int m_finalStartTime;

    /// <summary>
    /// Latest battle state, cached even when it cannot be applied yet, so Init can replay it.
    /// </summary>
    protected SBattleState m_bs;
    /// <summary>
    /// Scores at or above DOTA_MAX_SCORE give heads the DOTA_MAX_SCALE size, and anything lower
    /// gives scale 1. For example, with a max score of 10, a score of 10 or 12 enlarges the head
    /// and 9 leaves it at 1.
    /// </summary>
    protected readonly int DOTA_MAX_SCORE;
    protected readonly int DOTA_MAX_SCALE;

    private BasePlayer m_kPlayer;

    public DotaBigHeadBehavior()
    {
        singleton = this;

        // Readonly fields can only be assigned here or in their initialisers, so the config values
        // are read in the constructor.
        DOTA_MAX_SCORE = ConfigMisc.GetInt("dota_max_score");
        DOTA_MAX_SCALE = ConfigMisc.GetInt("dota_max_scale");
    }

    protected void Awake()
    {
        // Paired with RemoveHandler in OnDestroy so the message handlers in this class stop once
        // the object is gone.
        NetLayer.AddHandler(this);
        InitEvent();
    }

    protected void Start()
    {
        m_bIsPanelBattleInited = false;

        // If PanelBattle is already open and initialised, Init waits for game_battle_scene_loaded.
        // Otherwise the panel-creation event triggers Init instead.
        if (UIManager.IsOpen<PanelBattle>())
        {
            PanelBattle panelBattle = UIManager.GetPanel<PanelBattle>();
            if(panelBattle.IsInited())
            {
                m_bIsPanelBattleInited = true;
            }
        }

        if (!m_bIsPanelBattleInited)
        {
            GameDispatcher.AddEventListener("ui_create_panel_battle", OnPanelBattleCreate);
        }
    }

    protected void OnSceneLoaded()
    {
        // If the battle panel is not ready yet, OnPanelBattleCreate runs Init later.
        if (m_bIsPanelBattleInited)
        {
            Init();
        }
    }

    protected void Init()
    {
        panelBattleBigHead = UIManager.PopPanel<PanelBattleDotaBigHead>(null, false, null, LayerType.POP, 0.75f);
        // The progress bar is divided into DOTA_MAX_SCORE - 1 stages.
        panelBattleBigHead.SetProgressStage(DOTA_MAX_SCORE - 1);

        // Replays the cached state through the same guards as a live update.
        if (m_bs != null) OnUpdateBattleState(m_bs);

        // Spectators follow the partner the camera is watching. Players bind themselves and seed
        // the hero count from their camp.
        if (WorldManager.singleton.isViewBattleModel)
        {
            SwitchPlayer(ChangeTeamView.watchedPlayerID);
        }
        else
        {
            BindPlayer(MainPlayer.singleton);

            this.m_curHeroCount = GetActorTypeCount(this.m_kPlayer.Camp, (int)EActorType.Hero);
            int king_count = GetActorTypeCount(this.m_kPlayer.Camp, (int)EActorType.KING);
        }

        // Pushes the bound player's stored energy to the bar straight away.
        OnPlayerJoin(this.m_kPlayer);
    }

    protected void OnDestroy()
    {
        // Mirrors InitEvent and Start, with the same event names and handler signatures, so each
        // listener is matched.
        GameDispatcher.RemoveEventListener("ui_create_panel_battle", OnPanelBattleCreate);

        GameDispatcher.RemoveEventListener<toc_fight_energy>("player_energy_update", UpdateScore);

        GameDispatcher.RemoveEventListener<SBattleState>("proxy_player_fight_state", OnUpdateBattleState);
        GameDispatcher.RemoveEventListener<BasePlayer>("player_join", OnPlayerJoin);
        GameDispatcher.RemoveEventListener("game_battle_scene_loaded", OnSceneLoaded);
        GameDispatcher.RemoveEventListener<BasePlayer>("player_actor_type_update", PlayerActorTypeUpdate);
        GameDispatcher.RemoveEventListener<BasePlayer, BasePlayer, int, int>("player_killed", OnPlayerDie);
        GameDispatcher.RemoveEventListener<int>("game_switch_camera_to_partner", SwitchPlayer);
        GameDispatcher.RemoveEventListener<string, BasePlayer>("player_revive", OnPlayerRevive);

        NetLayer.RemoveHandler(this);
    }

    private void InitEvent()
    {
        GameDispatcher.AddEventListener<string, BasePlayer>("player_revive", OnPlayerRevive);
        GameDispatcher.AddEventListener("game_battle_scene_loaded", OnSceneLoaded);

        GameDispatcher.AddEventListener<SBattleState>("proxy_player_fight_state", OnUpdateBattleState);

        GameDispatcher.AddEventListener<toc_fight_energy>("player_energy_update", UpdateScore);
        GameDispatcher.AddEventListener<BasePlayer>("player_join", OnPlayerJoin);
        GameDispatcher.AddEventListener<BasePlayer>("player_actor_type_update", PlayerActorTypeUpdate);

        GameDispatcher.AddEventListener<BasePlayer, BasePlayer, int, int>("player_killed", OnPlayerDie);

        GameDispatcher.AddEventListener<int>("game_switch_camera_to_partner", SwitchPlayer);
    }

    protected void BindPlayer(BasePlayer player)
    {
        m_kPlayer = player;
    }

    protected void OnPanelBattleCreate()
    {
        // One-shot: unsubscribing first stops a second panel creation from running Init again.
        GameDispatcher.RemoveEventListener("ui_create_panel_battle", OnPanelBattleCreate);

        Init();

        // If the final stage began before the panel existed, Toc_fight_final_time skipped the
        // notice, so it is played here.
        if(this.m_bIsFinalStage)
        {
            UIManager.GetPanel<PanelBattle>().PlayNoticePanel2("BigHead", "last_time_befall", 3.0f, false, new Vector2(0, 120));
            GameDispatcher.Dispatch("proxy_player_big_head_final_time_updated");
        }

        m_bIsPanelBattleInited = true;
    }

    /// <summary>
    /// Only OtherPlayer heads are scaled, and lastBigHeadScale keeps the value applied. The
    /// progress bar shows only the bound player's score, and only once the panel exists.
    /// </summary>
    private void UpdateScore(BasePlayer player, int score)
    {
        if (player == null)
        {
            return;
        }

        if(player is OtherPlayer)
        {
            float headscale = (score >= DOTA_MAX_SCORE) ? DOTA_MAX_SCALE : 1;
            player.lastBigHeadScale = (float)headscale;
            player.SetHeadScale((float)headscale);
        }

        if (player == m_kPlayer && panelBattleBigHead != null)
        {
            panelBattleBigHead.SetBigHeadFillAmount(score);
        }
    }

    private void UpdateScore(toc_fight_energy proto)
    {
        // Each entry pairs an actor id with its score. Ids with no player in the world are
        // skipped.
        p_king_score[] data = proto.list;
        for (int i = 0; i < data.Length; i++)
        {
            BasePlayer player = WorldManager.singleton.GetPlayerById(data[i].actor_id);
            if (player != null)
            {
                UpdateScore(player, data[i].score);
            }
        }
    }

    protected void OnUpdateBattleState(SBattleState data)
    {
        m_bs = data;
        // The state is stored before the guards, so a later Init can still apply it.
        if (m_bs == null || panelBattleBigHead == null || m_bIsPanelBattleInited == false) return;

        BattleState state = (BattleState)m_bs.state;

        switch (state)
        {
            // Prepare starts a round afresh: it clears eligibility, the final flag and the hero
            // count, hides both tips and the effect, and shows the bar. Other states are ignored.
            case BattleState.Prepare:
                this.m_can2Hero = false;
                this.m_bIsFinalStage = false;
                this.m_curHeroCount = 0;

                panelBattleBigHead.ShowBecomeHeroTip(false);
                panelBattleBigHead.ShowHeroTip(false);

                panelBattleBigHead.ShowProgressEffect(false);
                panelBattleBigHead.ShowProgress(true);

                break;
        }
    }

    //更新数据
    protected void OnPlayerJoin(BasePlayer player)
    {
        // Reads the player's stored fight_energy from battle info. It returns silently if the
        // info, the player map or the player entry is missing.
        if (player == null) return;

        SBattleInfo battle_info = Singleton<PlayerBattleModel>.Instance.battle_info;
        if (battle_info == null)
        {
            return;
        }

        if (battle_info.m_allPlayers == null)
        {
            return;
        }

        if (!battle_info.m_allPlayers.ContainsKey(player.PlayerId))
        {
            return;
        }

        UpdateScore(player, battle_info.m_allPlayers[player.PlayerId].fight_energy);
    }

    private void Toc_fight_final_time(toc_fight_final_time proto)
    {
        m_bIsFinalStage = true;

        // The become-hero tip is only adjusted when the main player is bound. A dead player has it
        // hidden, and a living king who was already eligible has it shown.
        if(m_kPlayer == MainPlayer.singleton)
        {
            if(m_kPlayer.isAlive == false)
            {
                panelBattleBigHead.ShowBecomeHeroTip(false);
            }
            else
            {
                if(m_can2Hero && m_kPlayer.serverData.actor_type == (int)EActorType.KING)
                {
                    panelBattleBigHead.ShowBecomeHeroTip(true);
                }
            }
        }

        m_finalStartTime = proto.final_time;

        // The notice, the proxy event and the sound wait for PanelBattle. OnPanelBattleCreate
        // replays the notice and the event afterwards.
        if (m_bIsPanelBattleInited == false) return;

        UIManager.GetPanel<PanelBattle>().PlayNoticePanel2("BigHead", "last_time_befall", 3.0f, false, new Vector2(0, 140));
        GameDispatcher.Dispatch("proxy_player_big_head_final_time_updated");
        AudioManager.PlayFightUISound("finalMoment");
    }

    private void Toc_fight_actor2big_head_king(toc_fight_actor2big_head_king proto)
    {
        // Limits are recorded before the panel check, so they hold even when the message arrives
        // early.
        m_maxHeroCount = proto.max_heros;
        m_needKingCount = proto.hero_need_king;

        if(panelBattleBigHead == null) return;

        BasePlayer player = WorldManager.singleton.GetPlayerById(proto.actor);
        // Only living players in the bound player's camp affect the tips.
        if (player == null || player.isAlive == false || player.Camp != m_kPlayer.Camp) return;

        int king_count = GetActorTypeCount(player.Camp, (int)EActorType.KING);

        // The promotion counts for the bound player only if king_index is at most max_heros. For
        // example, with max_heros 2, indexes 1 and 2 qualify and 3 does not.
        if (player == m_kPlayer && proto.king_index <= m_maxHeroCount)
        {
            panelBattleBigHead.ShowProgressEffect(m_kPlayer == MainPlayer.singleton);

            m_can2Hero = true;

            // With hero_need_king 3, a camp holding 2 kings gets the become-king notice, while 3
            // kings, or the final stage, show the tip to the main player.
            if (m_kPlayer == MainPlayer.singleton && (king_count >= m_needKingCount || m_bIsFinalStage))
            {
                panelBattleBigHead.ShowBecomeHeroTip(true);
            }
            else if (king_count < m_needKingCount)
            {
                UIManager.GetPanel<PanelBattle>().PlayNoticePanel("BigHead", "become_big_head_king", 3.0f, new Vector2(0, 120));
            }
        }
        else
        {
            // Another player's promotion can bring the camp's kings up to the required count. An
            // already eligible main player then gets the tip.
            if (m_bIsFinalStage || king_count >= m_needKingCount)
            {
                if (m_can2Hero && m_kPlayer == MainPlayer.singleton)
                {
                    panelBattleBigHead.ShowBecomeHeroTip(true);
                }
            }
        }
    }

    private void PlayerActorTypeUpdate(BasePlayer player)
    {
        if (panelBattleBigHead == null) return;

        // Counts hero promotions in the bound camp. When the bound player itself becomes a hero,
        // its eligibility, tips, effect and bar are cleared.
        if (player.Camp == m_kPlayer.Camp && player.serverData.actor_type == (int)EActorType.Hero)
        {
            if (player == m_kPlayer)
            {
                m_can2Hero = false;

                panelBattleBigHead.ShowBecomeHeroTip(false);

                panelBattleBigHead.ShowProgressEffect(false);
                panelBattleBigHead.ShowProgress(false);
                // The hero tip is shown only to a living main player, not to a spectated partner.
                if(m_kPlayer is MainPlayer && m_kPlayer.isAlive)
                    panelBattleBigHead.ShowHeroTip(true);
            }

            m_curHeroCount++;
            // Equality makes the all-heroes notice fire once. With max 2, it fires on the second
            // promotion, and a third promotion passes silently.
            if(m_curHeroCount == m_maxHeroCount)
            {
                UIManager.GetPanel<PanelBattle>().PlayNoticePanel("BigHead", "big_head_hero_all_befall");
            }
        }
    }

    private void OnPlayerDie(BasePlayer killer, BasePlayer dier, int iLastHitPart, int weapon)
    {
        if (panelBattleBigHead == null) return;

        // Deaths before the final stage keep m_can2Hero. Only the bound player dying in the final
        // stage cancels it.
        if (dier != m_kPlayer || !isFinalStage) return;

        m_can2Hero = false;
        panelBattleBigHead.ShowBecomeHeroTip(false);
        panelBattleBigHead.ShowProgressEffect(false);

        panelBattleBigHead.ShowHeroTip(false);
    }

    private void OnPlayerRevive(string eventName, BasePlayer who)
    {
        // A reviving main player is rebound and refreshed. If it is still an eligible king in the
        // final stage, its tip comes back.
        if (who == MainPlayer.singleton)
        {
            BindPlayer(who);
            OnPlayerJoin(who);

            if (this.isFinalStage && this.m_can2Hero && this.m_kPlayer.serverData.actor_type == (int)EActorType.KING)
            {
                this.panelBattleBigHead.ShowBecomeHeroTip(true);
            }
        }
        else
        {
            // When spectating, a revive of the watched player refreshes the bar the same way.
            if(WorldManager.singleton.isViewBattleModel && who == m_kPlayer)
            {
                BindPlayer(who);
                OnPlayerJoin(who);
            }
        }

        // Every revived player's score is reapplied, so other players' head scale follows their
        // stored energy again.
        SBattlePlayer playInfo = Singleton<PlayerBattleModel>.Instance.battle_info.GetPlayer(who.PlayerId);
        if (playInfo != null)
        {
            UpdateScore(who, playInfo.fight_energy);
        }
    }

    /// <summary>
    /// Runs when the spectator camera changes partner. It rebinds to the new player, shows the bar
    /// only if that player is not a hero, and hides the tips that belong to the main player.
    /// </summary>
    private void SwitchPlayer(int partnerID)
    {
        BasePlayer player = WorldManager.singleton.GetPlayerById(partnerID);
        if(player != null)
        {
            BindPlayer(player);

            OnPlayerJoin(player);

            if (this.panelBattleBigHead == null) return;

            if(player.serverData.actor_type == (int)EActorType.Hero)
            {
                this.panelBattleBigHead.ShowProgress(false);
            }
            else
            {
                this.panelBattleBigHead.ShowProgress(true);
            }
            this.panelBattleBigHead.ShowBecomeHeroTip(false);
            this.panelBattleBigHead.ShowProgressEffect(false);
            this.panelBattleBigHead.ShowHeroTip(false);
        }
       
    }

    /// <summary>
    /// Counts the players in the given camp whose actor_type matches. It returns 0 when there is no
    /// battle info.
    /// </summary>
    private int GetActorTypeCount(int camp, int type)
    {
        int count = 0;

        SBattleInfo battle_info = Singleton<PlayerBattleModel>.Instance.battle_info;
        if (battle_info != null)
        {
            SBattleCamp campInfo = battle_info.GetCamp(camp);
            foreach (SBattlePlayer player in campInfo.players)
            {
                if (player.actor_type != type) continue;

                count++;
            }
        }

        return count;
    }

    public bool isFinalStage
    {
        get
        {
            return this.m_bIsFinalStage;
        }
    }

    /// <summary>
    /// Holds the server's final_time, and stays 0 until toc_fight_final_time arrives.
    /// </summary>
    public int finalStartTime
    {
        get
        {
            return this.m_finalStartTime;
        }
    }
}
