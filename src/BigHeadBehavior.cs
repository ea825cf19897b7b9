/*
 * Tracks big-head battle state: per-player energy scores, the two camp totals and their ratio,
 * king and hero counts, and the final-stage flag, and mirrors them onto a PanelBattleBigHead
 * overlay. Awake registers network and dispatcher handlers, and OnDestroy removes the same
 * dispatcher events. The overlay exists only after Init runs. Init runs on scene load if
 * PanelBattle was ready at Start, or later when "ui_create_panel_battle" fires. Before that,
 * handlers still record scores and battle state so Init can show them. m_kPlayer is the player
 * whose view is shown: the main player normally, or the watched player in spectator mode.
 */
using System.Collections.Generic;
using UnityEngine;

public class BigHeadBehavior : MonoBehaviour
{
    /// <summary>
    /// Set in the constructor, so each new instance replaces the previous one here.
    /// </summary>
    public static BigHeadBehavior singleton;
    /// <summary>
    /// Created in Init; most handlers return early while it is still null.
    /// </summary>
    private PanelBattleBigHead panelBattleBigHead;

    private ConfigBigHeadLevel m_bigHeadLevelConfig;

    /// <summary>
    /// True once the bound player was announced as a king within the hero limit; cleared on
    /// Prepare, on becoming a hero, and on dying in the final stage.
    /// </summary>
    private bool m_can2Hero;

    /// <summary>
    /// Comes from the king message, together with m_needKingCount.
    /// </summary>
    private int m_maxHeroCount;
    private int m_needKingCount;
    /// <summary>
    /// Counts hero transitions in the bound player's camp, seeded in Init from server battle info.
    /// </summary>
    private int m_curHeroCount;

    private bool m_bIsFinalStage;

    public bool isFinalStage
    {
        get { return m_bIsFinalStage; }
    }

    private bool m_bIsPanelBattleInited;

    private int m_finalStartTime;
    public int finalStartTime
    {
        get { return m_finalStartTime; }
    }

    /// <summary>
    /// Running camp energy totals: camp 1 goes to m_campScore1 and any other camp value to
    /// m_campScore2. Each total is the sum of the latest scores stored in m_energyDic.
    /// </summary>
    private int m_campScore1;
    private int m_campScore2;

    /// <summary>
    /// Camp 1's share of the total energy, handed to the overlay when it is created.
    /// </summary>
    private float m_percent;
    /// <summary>
    /// Last score received per player id, so only the change is applied to a camp total.
    /// </summary>
    private Dictionary<int, int> m_energyDic = new Dictionary<int, int>();

    /// <summary>
    /// Latest battle state, kept so Init can replay it.
    /// </summary>
    protected SBattleState m_bs;

    private BasePlayer m_kPlayer;

    public BigHeadBehavior()
    {
        singleton = this;
    }

    protected void Awake()
    {
        // Loaded before the handlers registered on the next lines can use it.
        m_bigHeadLevelConfig = ConfigManager.GetConfig<ConfigBigHeadLevel>();
        NetLayer.AddHandler(this);
        InitEvent();
    }

    protected void Start()
    {
        m_bIsPanelBattleInited = false;
        // If the battle panel is already open and initialised, the overlay waits for scene load;
        // otherwise it waits for the panel creation event.
        if (UIManager.IsOpen<PanelBattle>())
        {
            PanelBattle panelBattle = UIManager.GetPanel<PanelBattle>();
            if (panelBattle.IsInited())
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
        // When the panel was not ready at Start, OnPanelBattleCreate builds the overlay instead.
        if (m_bIsPanelBattleInited)
        {
            Init();
        }
    }

    protected void Init()
    {
        // Opens the overlay with the current ratio and camp totals, so scores collected earlier
        // appear at once.
        panelBattleBigHead = UIManager.PopPanel<PanelBattleBigHead>(new object[] { m_percent, m_campScore1, m_campScore2 }, false, null, LayerType.Root, 0.75f);
        // Stage count is the number of level rows minus one, e.g. 5 rows give 4.
        panelBattleBigHead.SetProgressStage(m_bigHeadLevelConfig.m_dataArr.Length - 1);
        if (m_bs != null)
        {
            // OnUpdateBattleState acts on this only if m_bIsPanelBattleInited is already set.
            OnUpdateBattleState(m_bs);
        }

        if (WorldManager.singleton.isViewBattleModel)
        {
            SwitchPlayer(ChangeTeamView.watchedPlayerID);
            panelBattleBigHead.ShowCountTips(false);
        }
        else
        {
            BindPlayer(MainPlayer.singleton);
            panelBattleBigHead.ShowCountTips(true);

            // Recounts heroes in the own camp so later increments start from the right base.
            m_curHeroCount = this.GetActorTypeCount(m_kPlayer.Camp, (int)EActorType.BEHEROED);
            int count = GetActorTypeCount(m_kPlayer.Camp, (int)EActorType.KING);
            // Shows the camp's king count against the hero limit.
            panelBattleBigHead.SetCountTips(count, m_maxHeroCount);
        }

        // Loads the bound player's stored energy into head scale and progress.
        OnPlayerJoin(m_kPlayer);
    }

    protected void OnDestroy()
    {
        GameDispatcher.RemoveEventListener("ui_create_panel_battle", OnPanelBattleCreate);
        GameDispatcher.RemoveEventListener<toc_fight_energy>("player_energy_update", this.UpdateScore);
        GameDispatcher.RemoveEventListener<SBattleState>("proxy_player_fight_state", this.OnUpdateBattleState);
        GameDispatcher.RemoveEventListener<BasePlayer>("player_join", OnPlayerJoin);
        GameDispatcher.RemoveEventListener("game_battle_scene_loaded", OnSceneLoaded);
        GameDispatcher.RemoveEventListener<BasePlayer>("player_actor_type_update", PlayerActorTypeUpdate);
        GameDispatcher.RemoveEventListener<BasePlayer, BasePlayer, int, int>("player_killed", OnPlayerDie);
        GameDispatcher.RemoveEventListener<int>("game_switch_camera_to_partner", SwitchPlayer);
        GameDispatcher.RemoveEventListener<string, BasePlayer>("player_revive", OnPlayerRevive);
        GameDispatcher.RemoveEventListener<BasePlayer>("player_leave", OnPlayerLeave);
        NetLayer.RemoveHandler(this);
    }

    private void InitEvent()
    {
        GameDispatcher.AddEventListener<string, BasePlayer>("player_revive", OnPlayerRevive);
        GameDispatcher.AddEventListener("game_battle_scene_loaded", OnSceneLoaded);
        GameDispatcher.AddEventListener<SBattleState>("proxy_player_fight_state", this.OnUpdateBattleState);
        GameDispatcher.AddEventListener<toc_fight_energy>("player_energy_update", this.UpdateScore);
        GameDispatcher.AddEventListener<BasePlayer>("player_join", OnPlayerJoin);
        GameDispatcher.AddEventListener<BasePlayer>("player_actor_type_update", PlayerActorTypeUpdate);
        GameDispatcher.AddEventListener<BasePlayer, BasePlayer, int, int>("player_killed", OnPlayerDie);
        GameDispatcher.AddEventListener<int>("game_switch_camera_to_partner", SwitchPlayer);
        GameDispatcher.AddEventListener<BasePlayer>("player_leave", OnPlayerLeave);
    }

    private void OnPlayerLeave(BasePlayer player)
    {
        // Subtracts the leaver's last score from its camp total and forgets it. The ratio is
        // recomputed even when the player was unknown.
        int lastScore = 0;
        if (player != null && m_energyDic.ContainsKey(player.PlayerId))
        {
            lastScore = m_energyDic[player.PlayerId];
            if (player.Camp == 1)
            {
                m_campScore1 -= lastScore;
            }
            else
            {
                m_campScore2 -= lastScore;
            }
            m_energyDic.Remove(player.PlayerId);
        }
        calcEnergy();
    }

    protected void BindPlayer(BasePlayer player)
    {
        m_kPlayer = player;
    }

    protected void OnPanelBattleCreate()
    {
        // One-shot handler. If the final stage has already begun, it plays the notice that
        // Toc_fight_final_time skipped.
        GameDispatcher.RemoveEventListener("ui_create_panel_battle", OnPanelBattleCreate);
        Init();
        if (m_bIsFinalStage)
        {
            UIManager.GetPanel<PanelBattle>().PlayNoticePanel2("BigHead", "last_time_befall", 3f,
                false, new Vector2(0, 120));
            GameDispatcher.Dispatch("proxy_player_big_head_final_time_updated");
        }

        // Set only after Init, so the replay inside Init does not act yet.
        m_bIsPanelBattleInited = true;
    }


    /// <summary>
    /// Other players get their head scale from the config row for their score. The bound player
    /// drives the progress bar.
    /// </summary>
    private void UpdateScore(BasePlayer player, int score)
    {
        if (player == null)
            return;

        if (player is OtherPlayer)
        {
            float headScale = m_bigHeadLevelConfig.GetBigHeadConfig(score).Head;
            player.lastBigHeadScale = headScale;
            player.SetHeadScale(headScale);

        }

        if (player == m_kPlayer && panelBattleBigHead != null)
        {
            ConfigBigHeadLevelLine CurrBigHeadLevelLine = m_bigHeadLevelConfig.GetBigHeadConfig(score);
            // At the top level there is no next row, so the bar is set to the level itself.
            if (m_bigHeadLevelConfig.GetLine(CurrBigHeadLevelLine.Level + 1 ) == null)
            {
                panelBattleBigHead.SetBigHeadProgress(CurrBigHeadLevelLine.Level);
                return;
            }
            ConfigBigHeadLevelLine NextBigHeadLevelLine = m_bigHeadLevelConfig.GetLine(CurrBigHeadLevelLine.Level + 1);
            // Fraction between the current and next thresholds. With Level 2 at Score 100, the
            // next row at 200 and score 150, f is 0.5 and progress is 1.5.
            float f = (score - CurrBigHeadLevelLine.Score) * 1.0f / (NextBigHeadLevelLine.Score - CurrBigHeadLevelLine.Score);
            panelBattleBigHead.SetBigHeadProgress(CurrBigHeadLevelLine.Level - 1 + f);
        }

    }

    private void calcEnergy()
    {
        // Camp 1's share of the total; 30 and 10 give 0.75. A zero total leaves 0 and resets the
        // bar instead of dividing.
        float percent = 0f;
        int total = m_campScore1 + m_campScore2;
        if (total > 0)
        {
            percent = m_campScore1 * 1.0f / total;
        }

        m_percent = percent;

        if (panelBattleBigHead != null)
        {
            panelBattleBigHead.SetScores(m_campScore1, m_campScore2);
            if (total > 0)
            {
                panelBattleBigHead.SetBigHeadEnergyProgress(percent);
            }
            else
            {
                panelBattleBigHead.ResetEnergyBar();
            }
        }
    }

    /// <summary>
    /// For each player found in the world, applies the new score and adds its change to that
    /// player's camp total. A stored 40 followed by 55 adds 15. Players not found are skipped, so
    /// their scores are not counted.
    /// </summary>
    private void UpdateScore(toc_fight_energy proto)
    {
        //list,玩家积分列表
        //actor_id,玩家ID
        //score,积分

        p_king_score[] plst = proto.list;
        int playerId = 0;
        int lastScore = 0;

        for (int i = 0; i < plst.Length; i++)
        {
            lastScore = 0;
            playerId = plst[i].actor_id;
            BasePlayer p = WorldManager.singleton.GetPlayerById(plst[i].actor_id);
            if (p != null)
            {
                this.UpdateScore(p, plst[i].score);
                if (m_energyDic.ContainsKey(playerId))
                {
                    lastScore = m_energyDic[playerId];
                }
                if (p.Camp == 1)
                {
                    m_campScore1 = m_campScore1 + (plst[i].score - lastScore);
                }
                else
                {
                    m_campScore2 = m_campScore2 + (plst[i].score - lastScore);
                }

                m_energyDic[playerId] = plst[i].score;
            }
        }
        // Recomputes once, after the whole list.
        calcEnergy();
    }

    protected void OnUpdateBattleState(SBattleState data)
    {
        // Stored before the readiness check, so Init can replay it later.
        m_bs = data;

        if (m_bs == null || panelBattleBigHead == null || !m_bIsPanelBattleInited)
            return;

        switch (m_bs.state)
        {
            // Prepare resets the hero flags and count and restores the progress UI.
            case (int)BattleState.Prepare:
                m_can2Hero = false;
                m_bIsFinalStage = false;

                m_curHeroCount = 0;

                panelBattleBigHead.ShowBecomeHeroTip(false);
                panelBattleBigHead.ShowHeroTip(false);
                panelBattleBigHead.ShowProgressEffect(false);
                panelBattleBigHead.ShowProgress(true);
                if (!WorldManager.singleton.isViewBattleModel)
                {
                    panelBattleBigHead.ShowCountTips(true);
                }
                break;
            case (int)BattleState.Playing:

                // Playing clears all energy tracking so the round starts from zero.
                m_campScore1 = 0;
                m_campScore2 = 0;
                m_energyDic.Clear();
                calcEnergy();

                break;
        }
    }

    /// <summary>
    /// Reads the player's stored fight_energy from battle info and returns silently at any missing
    /// level. Only head scale and progress change; camp totals do not.
    /// </summary>
    protected void OnPlayerJoin(BasePlayer player)
    {
        if (player == null)
            return;

        //玩家在多人本中进入战斗时，记录玩家的积分信息
        SBattleInfo battleInfo = PlayerBattleModel.Instance.battle_info;
        if (battleInfo  == null)
        {
            return;
        }

        if (battleInfo.m_allPlayers == null)
        {
            return;
        }

        if (!battleInfo.m_allPlayers.ContainsKey(player.PlayerId))
        {
            return;
        }

        this.UpdateScore(player, battleInfo.m_allPlayers[player.PlayerId].fight_energy);
    }

    private void Toc_fight_final_time(toc_fight_final_time proto)
    {
        // Set first so later king and revive handlers see the final stage even if the panel is not
        // ready.
        m_bIsFinalStage = true;
        // For the bound main player: a dead player loses the tip; a living eligible king gets it.
        if(MainPlayer.singleton != null && m_kPlayer == MainPlayer.singleton)
        {
            if(!m_kPlayer.isAlive)
            {
                panelBattleBigHead.ShowBecomeHeroTip(false);
            }
            else 
            {
                if (m_can2Hero && m_kPlayer.serverData.actor_type == (int)EActorType.KING)
                {
                    panelBattleBigHead.ShowBecomeHeroTip(true);
                }
            }
        }

        m_finalStartTime = proto.final_time;
        // Without the battle panel, the notice is left to OnPanelBattleCreate.
        if (!m_bIsPanelBattleInited)
            return;
        UIManager.GetPanel<PanelBattle>().PlayNoticePanel2("BigHead", "last_time_befall", 3f,
                false, new Vector2(0, 140));
        GameDispatcher.Dispatch("proxy_player_big_head_final_time_updated");
        AudioManager.PlayFightUISound("finalMoment");
    }

    private void Toc_fight_actor2big_head_king(toc_fight_actor2big_head_king proto)
    {
        // Stored before the overlay check so Init can use the hero limit.
        m_maxHeroCount = proto.max_heros;
        m_needKingCount = proto.hero_need_king;

        if (panelBattleBigHead == null)
            return;

        BasePlayer player = WorldManager.singleton.GetPlayerById(proto.actor);
        // Only living players in the bound player's camp.
        if (player != null && player.isAlive && player.Camp == m_kPlayer.Camp)
        {
            int currentBigHeadCtr = GetActorTypeCount(player.Camp, (int)EActorType.KING);

            // A king index within the limit qualifies. With a max of 3, index 3 qualifies and 4
            // does not.
            if (player == m_kPlayer && proto.king_index <= m_maxHeroCount)
            {
                //如果是自己，或者观战模式下被选中的玩家
                panelBattleBigHead.ShowProgressEffect(m_kPlayer == MainPlayer.singleton);

                m_can2Hero = true;
                if (m_kPlayer == MainPlayer.singleton)
                {
                    // The main player is offered the hero switch once the camp has enough kings or
                    // the final stage has begun; otherwise a notice is shown.
                    if (currentBigHeadCtr >= m_needKingCount || m_bIsFinalStage)
                    {
                        panelBattleBigHead.ShowBecomeHeroTip(true);
                    }
                    else
                    {
                        UIManager.GetPanel<PanelBattle>().PlayNoticePanel("BigHead", "become_big_head_king", 3f, new Vector2(0, 120));
                    }
                }
                else
                {
                    if (currentBigHeadCtr < m_needKingCount)
                    {
                        UIManager.GetPanel<PanelBattle>().PlayNoticePanel("BigHead", "become_big_head_king", 3f, new Vector2(0, 120));
                    }
                }
            }
            else
            {
                // Another king may complete the required count, so an eligible main player is
                // prompted now.
                if (m_bIsFinalStage || currentBigHeadCtr >= m_needKingCount)
                {

                    if (m_can2Hero && m_kPlayer == MainPlayer.singleton)
                    {
                        panelBattleBigHead.ShowBecomeHeroTip(true);
                    }
                }
            }
        }


        // Refreshed for every message once the overlay exists.
        panelBattleBigHead.SetCountTips(this.GetActorTypeCount(m_kPlayer.Camp, (int)EActorType.KING), m_maxHeroCount);
    }

    private void PlayerActorTypeUpdate(BasePlayer who)
    {
        if (panelBattleBigHead == null)
            return;

        // When a player in the bound camp becomes a hero, the count rises. If it is the bound
        // player, progress and tips are hidden.
        if (who.Camp == m_kPlayer.Camp && who.serverData.actor_type == (int)EActorType.BEHEROED)
        {
            if (who == m_kPlayer)
            {
                m_can2Hero = false;

                panelBattleBigHead.ShowBecomeHeroTip(false);
                panelBattleBigHead.ShowProgressEffect(false);

                panelBattleBigHead.ShowProgress(false);
                panelBattleBigHead.ShowCountTips(false);
                if (m_kPlayer is MainPlayer && m_kPlayer.isAlive)
                {
                    panelBattleBigHead.ShowHeroTip(true);
                }
            }

            ++m_curHeroCount;
            // The notice fires only when the count exactly reaches the limit.
            if (m_curHeroCount == m_maxHeroCount)
            {
                UIManager.GetPanel<PanelBattle>().PlayNoticePanel("BigHead", "big_head_hero_all_befall", 3f, new Vector2(0, 0));
            }
        }
    }

    private void OnPlayerDie(BasePlayer killer, BasePlayer dier, int iLastHitPart, int weapon)
    {
        if (panelBattleBigHead == null)
            return;

        // Only the bound player's death during the final stage cancels eligibility.
        if (dier != m_kPlayer || !isFinalStage)
            return;

        m_can2Hero = false;

        panelBattleBigHead.ShowBecomeHeroTip(false);
        panelBattleBigHead.ShowProgressEffect(false);
        panelBattleBigHead.ShowHeroTip(false);
    }

    private void OnPlayerRevive(string eventName, BasePlayer who)
    {
        // The main player is rebound on revive, and so is the watched player in spectator mode.
        // The tip returns only if the player is still an eligible king in the final stage.
        if (who == MainPlayer.singleton)
        {
            BindPlayer(who);
            OnPlayerJoin(who);

            if (isFinalStage && m_can2Hero && m_kPlayer.serverData.actor_type == (int)EActorType.KING)
            {
                panelBattleBigHead.ShowBecomeHeroTip(true);
            }
        }
        else if (WorldManager.singleton.isViewBattleModel && who == m_kPlayer)
        {
            BindPlayer(who);
            OnPlayerJoin(who);
        }

        //玩家复活重新进入巨头信息
        SBattlePlayer p = PlayerBattleModel.Instance.battle_info.GetPlayer(who.PlayerId);
        if (p != null)
        {
            this.UpdateScore(who, p.fight_energy);
        }
    }

    /// <summary>
    /// Spectator camera switch: binds the new player, loads its score, shows progress unless it is
    /// a hero, and hides the per-player tips.
    /// </summary>
    private void SwitchPlayer(int partnerID)
    {
        if (panelBattleBigHead == null)
            return;

        BasePlayer player = WorldManager.singleton.GetPlayerById(partnerID);
        if (player != null)
        {
            BindPlayer(player);
            OnPlayerJoin(player);

            if (player.serverData.actor_type == (int)EActorType.BEHEROED)
            {
                panelBattleBigHead.ShowProgress(false);
            }
            else
            {
                panelBattleBigHead.ShowProgress(true);
            }

            panelBattleBigHead.ShowBecomeHeroTip(false);
            panelBattleBigHead.ShowProgressEffect(false);
            panelBattleBigHead.ShowHeroTip(false);
        }
    }


    /// <summary>
    /// Counts players of the given actor type in the camp's server list; returns 0 when there is no
    /// battle info.
    /// </summary>
    private int GetActorTypeCount(int camp, int type)
    {
        int count = 0;
        SBattleInfo battleInfo = PlayerBattleModel.Instance.battle_info;

        if (battleInfo != null)
        {
            SBattleCamp campInfo = battleInfo.GetCamp(camp);
            foreach (SBattlePlayer p in campInfo.players)
            {
                if (p.actor_type == type)
                {
                    ++count;
                }
            }
        }

        return count;
    }
}
