/*
 * Runs ghost mode for the scene as a singleton MonoBehaviour. It turns input and combat events
 * into GhostJumpRecord operations for the current player. Every frame it sets each living player's
 * transparency from camp, distance, movement and the record's visibility. While the current player
 * is a living ghost, it also tracks the nearest enemy distance and uses it to show one of three UI
 * effects. Per-player fade timers live in timerDic. The effect instances and the last chosen
 * effect type persist between frames, so an effect is created only when the chosen type changes.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class GhostModeBehavior : MonoBehaviour
{
    public static GhostModeBehavior singleton;
    /// <summary>
    /// The record is resolved through WorldManager.curPlayer on each access and is null when there
    /// is no current player, so every caller checks for null.
    /// </summary>
    GhostJumpRecord m_ghostJumpRecord
    {
        get
        {
            if (WorldManager.singleton.curPlayer == null)
            {
                return null;
            }
            return WorldManager.singleton.curPlayer.ghostJumpRecord;
        }
    }

    /// <summary>
    /// Maps PlayerId to a pending fade-out timer id, with 0 meaning none. CancelTimer writes 0 back
    /// so that SetAlphaSetMat can schedule again.
    /// </summary>
    public Dictionary<int, int> timerDic = new Dictionary<int, int>();

    public int m_count = 0;
    /// <summary>
    /// Read from config when the component is constructed. It is the base radius within which enemy
    /// ghosts stay visible.
    /// </summary>
    public int GHOST_MODE_DISTANCE = ConfigMisc.GetInt("ghost_invisible_disctance");
    /// <summary>
    /// The last and current types start at 0 and 1, so the first createEffect call always sees a
    /// change.
    /// </summary>
    public int m_lastEffectType = 0;
    public int m_curEffectType = 1;
    public Vector3 m_effectPos = new Vector3(0, -190, 0);
    /// <summary>
    /// Reset to 20 every frame and lowered to the nearest enemy distance. disHadPlayer also treats
    /// 20 as the safe threshold, so finding no enemy leaves the Safety effect.
    /// </summary>
    protected float m_minDis;

    UIEffect effect1;
    UIEffect effect2;
    UIEffect effect3;

    /// <summary>
    /// A previous singleton's OnDestroy is called first so that its listeners are removed before
    /// this one registers the same events. InitConfigData runs before the first stand, so the
    /// record's timers use the configured values.
    /// </summary>
    protected virtual void Start()
    {
        if (singleton != null)
        {
            singleton.OnDestroy();
        }
        singleton = this;
        GameDispatcher.AddEventListener<bool>("weapon_c4_switch", OnC4Switch);
        GameDispatcher.AddEventListener<BasePlayer>("player_atk", OnPlayerAtk);
        GameDispatcher.AddEventListener<BasePlayer>("player_kill_curplayer", OnPlayerKillCurPlayer);
        GameDispatcher.AddEventListener<BasePlayer, bool>("mainplayer_input_fire", OnMainPlayerInputFire);
        GameDispatcher.AddEventListener<BasePlayer>("mainplayer_trytofire", OnMainplayerTryToFire);
        GameDispatcher.AddEventListener<BasePlayer, BasePlayer, toc_fight_actor_die>("player_killed_ex", OnPlayerDie);
        GameDispatcher.AddEventListener("game_battle_round_start", RoundStart);
        GameDispatcher.AddEventListener<string, BasePlayer>("player_revive", OnPlayerRevive);
        GameDispatcher.AddEventListener<bool>("input_move", Move);
        GameDispatcher.AddEventListener("input_jump", Jump);
        GameDispatcher.AddEventListener("input_stand", Stand);

        GhostJumpRecord.InitConfigData();

        if (m_ghostJumpRecord != null)
        {
            m_ghostJumpRecord.GhostJump("stand");
        }

    }

    private void Stand()
    {
        if (m_ghostJumpRecord != null)
        {
            m_ghostJumpRecord.GhostJump("stand");
        }
    }
    private void Jump()
    {
        if (m_ghostJumpRecord != null)
        {
            m_ghostJumpRecord.GhostJump("jump");
        }
    }
    /// <summary>
    /// isMoving is set before GhostJump so the return-timer callback and Update see the current key
    /// state. Releasing the key sends stand.
    /// </summary>
    private void Move(bool keyDown)
    {
        if (m_ghostJumpRecord == null)
        {
            return;
        }

        m_ghostJumpRecord.isMoving = keyDown;

        if (keyDown)
        {
            m_ghostJumpRecord.GhostJump("move");
        }
        else
        {
            m_ghostJumpRecord.GhostJump("stand");
        }
    }
    /// <summary>
    /// Acts only in games tagged ghost. ToArray copies the players before the loop, and every
    /// record is reset. The current player's fade timer is then cancelled, and a ghost current
    /// player fades to 0.4.
    /// </summary>
    protected virtual void RoundStart()
    {
        if (!WorldManager.singleton.CheckGameTags("ghost"))
        {
            return;
        }

        foreach(var player in WorldManager.singleton.allPlayer.Values.ToArray())
        {
            player.ghostJumpRecord.ResetStatus();
        }

        BasePlayer player1 = WorldManager.singleton.curPlayer;
        if (player1 == null)
        {
            return;
        }

        CancelTimer(player1.PlayerId);

        if (IsGhost(player1))
        {
            float time = player1.configData.HideDisappearTimePercent * GameSetting.PLAYER_SET_ALPHA_TIME;
            player1.SetVisableDegree(0.4f, time);
        }
    }

    /// <summary>
    /// Removes the listeners added in Start. timerDic is then set to null, which is why CancelTimer
    /// checks it for null.
    /// </summary>
    protected void OnDestroy()
    {
        GameDispatcher.RemoveEventListener<bool>("weapon_c4_switch", OnC4Switch);
        GameDispatcher.RemoveEventListener<BasePlayer>("player_atk", OnPlayerAtk);
        GameDispatcher.RemoveEventListener<BasePlayer, bool>("mainplayer_input_fire", OnMainPlayerInputFire);
        GameDispatcher.RemoveEventListener<BasePlayer>("mainplayer_trytofire", OnMainplayerTryToFire);
        GameDispatcher.RemoveEventListener<BasePlayer>("player_kill_curplayer", OnPlayerKillCurPlayer);
        GameDispatcher.RemoveEventListener<BasePlayer, BasePlayer, toc_fight_actor_die>("player_killed_ex", OnPlayerDie);
        GameDispatcher.RemoveEventListener<string, BasePlayer>("player_revive", OnPlayerRevive);
        GameDispatcher.RemoveEventListener("game_battle_round_start", RoundStart);
        GameDispatcher.RemoveEventListener<bool>("input_move", Move);
        GameDispatcher.RemoveEventListener("input_jump", Jump);
        GameDispatcher.RemoveEventListener("input_stand", Stand);

        timerDic.Clear();
        timerDic = null;
    }

    /// <summary>
    /// Repeating move every frame while the key is held keeps the record's 2 s invisibility timer
    /// restarting.
    /// </summary>
    protected virtual void Update()
    {
        if (m_ghostJumpRecord != null && m_ghostJumpRecord.isMoving)
        {
            m_ghostJumpRecord.GhostJump("move");
        }

        BasePlayer player0 = WorldManager.singleton.curPlayer;
        if(player0 == null)
        {
            resetEffect();
            return;
        }
        // A dead ghost counts as not a ghost here, so no distance is tracked and no effect is
        // chosen.
        bool isghost = IsGhost(player0) && player0.alive;

        m_minDis = 20;
        Dictionary<int, BasePlayer> listAllPlayer = WorldManager.singleton.allPlayer;

        BasePlayer player2;
        foreach (KeyValuePair<int, BasePlayer> kvp in listAllPlayer)
        {
            player2 = kvp.Value;

            if (player2 == null || !player2.alive || player2.isIgnoreTransparent)
            {
                continue;
            }

            // Ghosts seen from their own or the watched view get alpha 0.4. Teammates are held at
            // 0.2 without a heartbeat. Enemy ghosts depend on distance from the current player.
            if (IsGhost(player2))
            {
                float time = player2.configData.HideDisappearTimePercent * GameSetting.PLAYER_SET_ALPHA_TIME;
                float alpha = 0.2f;

                if (player2 is MainPlayer || player2 is FPWatchPlayer)
                {
                    alpha = 0.4f;
                    player2.canPlayHeartBeat = true;
                    SetAlphaSetMat(player2, alpha, time);
                }
                else
                {
                    if (player0.Camp == player2.Camp)
                    {
                        player2.canPlayHeartBeat = false;
                        player2.SetVisableDegree(alpha, time);
                    }
                    else
                    {
                        // The visible radius is GHOST_MODE_DISTANCE times (1 + HideDisPercent).
                        // For example, 10 with 0.5 gives 15, and an enemy ghost 16 away is hidden
                        // completely.
                        float hidedis = player0.configData.HideDisPercent;
                        float hideper = hidedis == 0 ? 0 : hidedis;
                        float distance = Vector3.Distance(player0.position, player2.position);
                        float distanceVisable = GHOST_MODE_DISTANCE * 1f;
                        distanceVisable = distanceVisable + distanceVisable * hideper;
                        if (distance > distanceVisable)
                        {
                            player2.canPlayHeartBeat = false;
                            player2.SetVisableDegree(0, time);
                        }
                        else
                        {
                            player2.canPlayHeartBeat = true;
                            SetAlphaSetMat(player2, alpha, time);
                        }
                        if (isghost)
                        {
                            if (distance < m_minDis)
                            {
                                m_minDis = distance;
                            }
                        }
                    }
                }
            }
            else
            {
                // Non-ghosts are faded back to full visibility. When the viewer is a living ghost,
                // enemy distances lower m_minDis. Otherwise the effects are hidden.
                if (player2.visableDegree != 1)
                {
                    player2.SetVisableDegree(1, player2.configData.HideDisappearTimePercent * GameSetting.PLAYER_SET_ALPHA_TIME);
                }
                if (player0 != null && isghost)
                {
                    if (player2.Camp != player0.Camp)
                    {
                        float distance = Vector3.Distance(player0.position, player2.position);
                        if (distance < m_minDis)
                        {
                            m_minDis = distance;
                        }
                    }
                }
                else
                {
                    resetEffect();
                }
            }
        }

        // The effect is chosen once, after every player has been checked.
        if (isghost)
        {
            disHadPlayer(m_minDis, player0.isVisible);
        }
    }

    /// <summary>
    /// The order matters. A record hidden by the ghost jump forces 0 and stops here. Otherwise a
    /// partly visible player is moved to alpha. Moving or jumping keeps that alpha only while the
    /// current player's own record is visible, and cancels any fade.
    /// </summary>
    public void SetAlphaSetMat(BasePlayer player, float alpha, float time)
    {
        if (!player.ghostJumpRecord.isVisible)
        {
            player.SetVisableDegree(0, time);
            return;
        }

        if (player.visableDegree > 0 && player.visableDegree != alpha)
        {
            player.SetVisableDegree(alpha, time);
        }
        if (player.status.move || player.status.jump)
        {
            if (m_ghostJumpRecord != null && m_ghostJumpRecord.isVisible)
            {
                CancelTimer(player.PlayerId);
                player.SetVisableDegree(alpha, time);
            }
            else
            {
                player.SetVisableDegree(0, time);
            }
        }
        else if (!player.status.move)
        {
            if (!timerDic.ContainsKey(player.PlayerId))
            {
                timerDic.Add(player.PlayerId, 0);
            }
            int iTimer = timerDic[player.PlayerId];
            if (iTimer <= 0)
            {
                float delay = 1;
                iTimer = TimerManager.SetTimeOut(delay, () =>
                {
                    player.SetVisableDegree(0, time);
                });
                timerDic[player.PlayerId] = iTimer;
            }
        }
    }

    /// <summary>
    /// At 20 or more, Safety is chosen. Below 20, Danger is chosen if the current player is visible
    /// and Warn if not. For example, 12 while hidden gives Warn. The chosen effect plays only if it
    /// is hidden, so repeated frames do not restart it, and the other two are hidden.
    /// </summary>
    public void disHadPlayer(float dis, bool visableDegree)
    {
        if (dis >= 20)
        {
            m_curEffectType = (int)EffectType.Safety;
            createEffect(effect1, "UI_tanceqi_lv");
            if (effect1 != null && effect1.m_hide)
            {
                effect1.Play(false);
            }
            if (effect2 != null)
            {
                effect2.Hide();
            }
            if (effect3 != null)
            {
                effect3.Hide();
            }
        }
        else if (visableDegree)
        {
            m_curEffectType = (int)EffectType.Danger;
            createEffect(effect3, "UI_tanceqi_hong");
            if (effect3 != null && effect3.m_hide)
            {
                effect3.Play(false);
            }
            if (effect1 != null)
            {
                effect1.Hide();
            }
            if (effect2 != null)
            {
                effect2.Hide();
            }
        }
        else
        {
            m_curEffectType = (int)EffectType.Warn;
            createEffect(effect2, "UI_tanceqi_huang");
            if (effect2 != null && effect2.m_hide)
            {
                effect2.Play(false);
            }
            if (effect1 != null)
            {
                effect1.Hide();
            }
            if (effect3 != null)
            {
                effect3.Hide();
            }
        }
    }

    enum EffectType
    {
        Safety = 1,
        Warn = 2,
        Danger = 3
    }

    /// <summary>
    /// Acts only when the type has changed since the last call. The effect argument is a copy of
    /// the field's current value. m_lastEffectType is updated before the panel check, so a change
    /// that happens while no PanelBattle exists creates nothing until the type changes again.
    /// </summary>
    private void createEffect(UIEffect effect, string effectName)
    {
        if (m_curEffectType != m_lastEffectType)
        {
            m_lastEffectType = m_curEffectType;

            PanelBattle panelBattle = UIManager.GetPanel<PanelBattle>();
            if (panelBattle != null && effect == null)
            {
                if (effectName == "UI_tanceqi_lv")
                {
                    effect1 = effect1 == null ? UIEffect.ShowEffect(panelBattle.transform, effectName, m_effectPos) : effect1;
                    return;
                }
                else if (effectName == "UI_tanceqi_huang")
                {
                    effect2 = effect2 == null ? UIEffect.ShowEffect(panelBattle.transform, effectName, m_effectPos) : effect2;
                    return;
                }
                else if (effectName == "UI_tanceqi_hong")
                {
                    effect3 = effect3 == null ? UIEffect.ShowEffect(panelBattle.transform, effectName, m_effectPos) : effect3;
                }
            }
        }

    }
    /// <summary>
    /// Only effects that are currently shown are hidden.
    /// </summary>
    public void resetEffect()
    {
        if (effect1 != null && !effect1.m_hide)
        {
            effect1.Hide();
        }
        if (effect2 != null && !effect2.m_hide)
        {
            effect2.Hide();
        }
        if (effect3 != null && !effect3.m_hide)
        {
            effect3.Hide();
        }
    }

    /// <summary>
    /// Writes 0 back so that SetAlphaSetMat can schedule a new fade for this player.
    /// </summary>
    private void CancelTimer(int PlayerId)
    {
        if (timerDic != null && timerDic.ContainsKey(PlayerId))
        {
            int iTimer = timerDic[PlayerId];
            TimerManager.RemoveTimeOut(iTimer);
            timerDic[PlayerId] = 0;
        }
    }

    /// <summary>
    /// A jumping ghost is left alone. Otherwise its pending fade is cancelled and it is revealed at
    /// 0.2.
    /// </summary>
    private void OnPlayerAtk(BasePlayer player)
    {
        if (player == null)
        {
            return;
        }
        
        if (!IsGhost(player) || !player.alive || player.ghostJumpRecord.isJumping)
        {
            return;
        }
        
        CancelTimer(player.PlayerId);

        float time = player.configData.HideDisappearTimePercent * GameSetting.PLAYER_SET_ALPHA_TIME;
        player.SetVisableDegree(0.2f, time);
    }

    private void OnPlayerKillCurPlayer(BasePlayer player)
    {
        if (player == null)
        {
            return;
        }

        if (!IsGhost(player) || !player.alive || player.ghostJumpRecord.isJumping)
        {
            return;
        }
        CancelTimer(player.PlayerId);

        // isIgnoreTransparent makes Update skip this player for 3 s, so the 0.2 reveal is not
        // overridden. The callback checks for null because the player may be gone by then.
        player.isIgnoreTransparent = true;
        float time = player.configData.HideDisappearTimePercent * GameSetting.PLAYER_SET_ALPHA_TIME;
        player.SetVisableDegree(0.2f, time);

        float delay = 3;
        TimerManager.SetTimeOut(delay, () =>
        {
            if (player != null)
            {
                player.isIgnoreTransparent = false;
            }
        });
    }
    private void OnMainPlayerInputFire(BasePlayer player, bool isDown)
    {
        if (player == null)
        {
            return;
        }

        if (!IsGhost(player) || !player.alive)
        {
            return;
        }

        // While fire is held, Update leaves this ghost's transparency untouched.
        player.isIgnoreTransparent = isDown;
    }
    private void OnMainplayerTryToFire(BasePlayer player)
    {
        if (player == null)
        {
            return;
        }

        if (!IsGhost(player) || !player.alive)
        {
            return;
        }

        // Reveals the shooter at 0.4. The fire operation goes to the current player's record: in
        // GhostJump it sends visible=true, and in Invisible it returns to Visible.
        CancelTimer(player.PlayerId);
        float time = player.configData.HideDisappearTimePercent * GameSetting.PLAYER_SET_ALPHA_TIME;
        player.SetVisableDegree(0.4f, time);

        if (m_ghostJumpRecord != null)
        {
            m_ghostJumpRecord.GhostJump("fire");
        }
    }

    private void OnPlayerDie(BasePlayer shooter, BasePlayer dier, toc_fight_actor_die proto)
    {
        if (dier == null)
        {
            return;
        }

        // Death restores full visibility. For the main player it also hides the effects and resets
        // the record, which cancels its timers.
        CancelTimer(dier.PlayerId);

        float time = dier.configData.HideDisappearTimePercent * GameSetting.PLAYER_SET_ALPHA_TIME;
        dier.SetVisableDegree(1f, time);
        if (dier is MainPlayer)
        {
            resetEffect();
        }

        if (dier is MainPlayer)
        {
            dier.ghostJumpRecord.ResetStatus();
        }
    }

    private void OnPlayerRevive(string eventName, BasePlayer who)
    {
        // The configData check guards the fade-time calculation that follows.
        if (who == null || who.configData == null)
        {
            return;
        }
        who.SetVisableDegree(1f, who.configData.HideDisappearTimePercent * GameSetting.PLAYER_SET_ALPHA_TIME);
    }
    /// <summary>
    /// Camp 2 marks a ghost here. The method is virtual, so a subclass can choose differently.
    /// </summary>
    public virtual bool IsGhost(BasePlayer player)
    {
        if (player == null)
        {
            return false;
        }
        return player.Camp == 2;
    }

    private void OnC4Switch(bool isBegin)
    {
        // The bomb holder is looked up by id. While the switch is in progress, Update skips the
        // holder. Its alpha matches Update's choice unless it is jumping. The fire operation goes
        // to the current player's record, not to the holder's.
        int id = Singleton<PlayerBattleModel>.Instance.bombHolder;
        BasePlayer player = WorldManager.singleton.GetPlayerById(id);

        if (player != null && IsGhost(player) && player.alive)
        {
            CancelTimer(player.PlayerId);
            player.isIgnoreTransparent = isBegin;
            float alpha = 0.2f;
            if (player is MainPlayer || player is FPWatchPlayer)
            {
                alpha = 0.4f;
            }

            if (player.visableDegree != alpha && !player.ghostJumpRecord.isJumping)
            {
                float time = player.configData.HideDisappearTimePercent * GameSetting.PLAYER_SET_ALPHA_TIME;
                player.SetVisableDegree(alpha, time);
            }

            if (m_ghostJumpRecord != null)
            {
                m_ghostJumpRecord.GhostJump("fire");
            }
        }
    }

    /// <summary>
    /// Writes a received visible flag into the sending player's record, where SetAlphaSetMat reads
    /// it.
    /// </summary>
    private static void Toc_fight_ghost_jump(toc_fight_ghost_jump data)
    {
        BasePlayer player = WorldManager.singleton.GetPlayerById(data.from);
        player.ghostJumpRecord.isVisible = data.visible;
    }
}
