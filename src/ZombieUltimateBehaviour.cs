/*
 * Extends the zombie-hero flow with a matrix-zombie choice for zombie-camp players and a
 * zombie-to-human antidote flow. The toc_fight_whether2human handler shows the antidote button
 * with a countdown bar, the START_ZOMBIE2HUMAN event sends the start request, and the start reply
 * shows a short confirmation bar. Round start and round over clear these along with the base
 * state. Hero time is reread from an ultimate-specific config key, and a game-start tip plays in
 * Prepare or, if the panel was not ready then, in RePlayNotice.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;


 /// <summary>
 /// Event name that reaches StartZombie2human through GameDispatcher.
 /// </summary>
 public class ZombieUltimateEvent
{
    public const string START_ZOMBIE2HUMAN = "start_zombie2human";
}

class ZombieUltimateBehaviour : ZombieHeroBehaviour
{
    /// <summary>
    /// Hides the base singleton of the same name; both point at this instance after construction,
    /// since the base constructor runs first.
    /// </summary>
    public static ZombieUltimateBehaviour singleton;

    static readonly Vector2 ProgressBarPos = new Vector2(0f, -115f);
    static readonly Vector2 ProgressBarTextPos = new Vector2(0f, -115f);
    
    /// <summary>
    /// The first template takes the seconds left as {0} through string.Format.
    /// </summary>
    const string Zombie2HumanFormatStr = "Примените антидот в течение {0}s, чтобы стать человеком";
    const string PC_Zombie2HumanFormatStr = "В течение {0}s нажмите Е для излечения антидотом";
    const string Zombie2HumanValidateStr = "Антидот испортится через 2 сек.";

    const string Zombie2HumanTipStr = "Убейте противника, чтобы получить антидот";

    static readonly Vector2 Zombie2HumanBtnPos = new Vector2(260f, -115f);
    /// <summary>
    /// Length in seconds of the confirmation bar after the cure starts.
    /// </summary>
    const float Zombie2HumanValidateTime = 2f;

    /// <summary>
    /// Matrix zombie role id from misc config; zombie-camp main players with any other role get the
    /// antidote tip on revive.
    /// </summary>
    int m_matrixZombieId;
    /// <summary>
    /// Ensures the battle tip panel is set up only once per instance; later revives only update its
    /// text and visibility.
    /// </summary>
    bool m_showTipBtn = false;

    protected bool m_bIsShowBecomeMatrixTip = false;
    protected bool m_bIsPlayGameStartTip = false;

    protected bool m_bIsShowMatrixSwitchWeapon = false;

    /// <summary>
    /// Progress bar settings built on first show and reused, with only the timeout callback
    /// replaced on each call.
    /// </summary>
    ProgressBarProp prop;

    public ZombieUltimateBehaviour()
    {
        singleton = this;
    }

    public bool isShowBecomeMatrixTip
    {
        get { return m_bIsShowBecomeMatrixTip; }
    }

    public bool isShowMatrixSwitchWeapon
    {
        get { return m_bIsShowMatrixSwitchWeapon; }
    }

    protected override void Awake()
    {
        base.Awake();

        // Runs after base.Awake, so these values replace the hero time the base class read.
        m_heroTime = ConfigMisc.GetInt("ultimate_hero_time");
        m_matrixZombieId = ConfigMisc.GetInt("matrix_zombie_id");

        GameDispatcher.AddEventListener(ZombieUltimateEvent.START_ZOMBIE2HUMAN,StartZombie2human);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        GameDispatcher.RemoveEventListener(ZombieUltimateEvent.START_ZOMBIE2HUMAN,StartZombie2human);
    }

    protected override void OnUpdateBattleState(SBattleState data)
    {
        if (null == data)
        {
            return;
        }

        switch (data.state)
        {
            case (int)BattleState.Prepare:
                {
                    // The start tip plays only when the battle panel is ready; otherwise the flag
                    // stays false so RePlayNotice can play it.
                    if (m_bIsPanelBattleInited)
                    {
                        UIManager.GetPanel<PanelBattle>().PlayNoticePanel2("Battle",
                            "zombie_ultimate_game_start_tip",
                            5.0f,
                            false,
                            new Vector2(0f, 60f));

                        AudioManager.PlayFightUISound("finalMoment");

                        m_bIsPlayGameStartTip = true;
                    }
                }
                break;

            case (int)BattleState.Playing:
                {
                    if (m_iNoticeTimerId != -1)
                    {
                        TimerManager.RemoveTimeOut(m_iNoticeTimerId);
                    }
                    m_iNoticeTimerId = -1;

                    // Besides the base round-start reset, this also hides the antidote button, the
                    // progress bar and the battle tip left from the previous round.
                    HideZombiePanelInfo();
                    CloseZombie2Human();
                    ShowProgress(false);

                    m_bIsZombieHeroStage = false;

                    PlayNotice();

                    if (UIManager.IsOpen<PanelBattle>())
                    {
                        UIManager.GetPanel<PanelBattle>().ShowBattleTip(false);
                    }
                }
                break;

            case (int)BattleState.RoundOver:
                {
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

    protected override void OnPlayerRevive(string name, BasePlayer player)
    {

        // For the main player, reviving as hero clears the hero tip, and reviving as matrix clears
        // the matrix tip and shows the weapon switch button.
        if (MainPlayer.singleton != null
        && player.PlayerId == MainPlayer.singleton.PlayerId)
        {
            if (player.serverData.actor_type == (int)EActorType.ZOMBIE_HERO)
            {
                ShowBecomeHeroTip(false);
            }

            else if (player.serverData.actor_type == (int)EActorType.ZOMBIE_MATRIX)
            {
                ShowBecomeMatrixTip(false);

                if (m_panelZombie != null)
                {
                    m_panelZombie.ShowMatrixSwitchWeaponBtn(true);
                }
            }
        }


        if (player.serverData.actor_type == (int)EActorType.ZOMBIE_HERO
                || player.serverData.actor_type == (int)EActorType.ZOMBIE_MATRIX)
        {
            // The first hero or matrix revival in a round starts the stage, plays the final-time
            // tip and returns, so that revival skips the antidote tip below.
            if (!m_bIsZombieHeroStage)
            {
                m_bIsZombieHeroStage = true;
                UIManager.GetPanel<PanelBattle>().StopNoticePanel();
                UIManager.GetPanel<PanelBattle>().PlayNoticePanel("Battle", "zombie_ultimate_final_time_tip", 5f, Vector2.zero);
                ShowZombieHeroInfo(true);
                AudioManager.PlayFightUISound("finalMoment");
                return;
            }
        }


        // A main player reviving as a zombie with any role but the matrix one sees the antidote
        // tip; any other revival hides it.
        if (player is MainPlayer && UIManager.IsOpen<PanelBattle>())
        {
            if (player.Camp == (int)ECamp.ZOMBIE && player.RoleId != m_matrixZombieId)
            {
                if (!m_showTipBtn)
                {
                    UIManager.GetPanel<PanelBattle>().ShowBattleTipPanel(true,false, Zombie2HumanTipStr,260);
                    m_showTipBtn = true;
                }
                UIManager.GetPanel<PanelBattle>().ShowBattleTipMsg(Zombie2HumanTipStr);
                UIManager.GetPanel<PanelBattle>().ShowBattleTip(true);
            }
            else
            {
                UIManager.GetPanel<PanelBattle>().ShowBattleTip(false);
            }
        }
    }

    protected override void OnPlayerDie(BasePlayer killer, BasePlayer dier, toc_fight_actor_die proto)
    {
        base.OnPlayerDie(killer, dier, proto);

        // The base override already hides the hero tip; this adds the matrix tip and the weapon
        // switch button.
        if ((object)dier == (object)MainPlayer.singleton)
        {
            ShowBecomeMatrixTip(false);

            if (m_panelZombie != null)
            {
                m_panelZombie.ShowMatrixSwitchWeaponBtn(false);
            }
        }
    }

    protected override void PlayNotice()
    {
        base.PlayNotice();
    }

    private void StartZombie2human()
    {
        Logger.Log("ZombieUltimateBehaviour:StartZombie2human");
        // The antidote button is hidden before the start request is sent, so it is gone while the
        // request is pending.
        CloseZombie2Human();
        NetLayer.Send(new tos_fight_start_zombie2human());
    }

    private void Toc_fight_whether2human(toc_fight_whether2human proto)
    {
        Logger.Log("ZombieUltimateBehaviour:Toc_fight_whether2human-->" + proto.time_limit);
        // Shows the antidote button and a bar lasting time_limit seconds whose timeout hides the
        // button; PC and web add the key text for INPUT_KEY_E_DOWN. With time_limit 5, {0} becomes
        // 5.
        if (UIManager.IsOpen<PanelBattle>())
        {
            UIManager.GetPanel<PanelBattle>().ShowZombie2HumanBtn(true, Zombie2HumanBtnPos);

            if (Driver.m_platform == EnumPlatform.pc || Driver.m_platform == EnumPlatform.web)
            {
                string message = "В течение {0}s нажмите" + GlobalBattleParams.singleton.GetPcKeyTextByKey("INPUT_KEY_E_DOWN") + "Использ. антидот для восстанов.";

                ShowProgress(true, proto.time_limit, string.Format(message, proto.time_limit), CloseZombie2Human);

            }
            else
            {
                ShowProgress(true, proto.time_limit, string.Format(Zombie2HumanFormatStr, proto.time_limit), CloseZombie2Human);
            }
        }
    }

    private void Toc_fight_start_zombie2human(toc_fight_start_zombie2human proto)
    {
        Logger.Log("ZombieUltimateBehaviour:Toc_fight_start_zombie2human-->" + proto.from);
        // Plays the two-second confirmation bar; passing no callback also clears the timeout
        // stored in prop.
        ShowProgress(true, Zombie2HumanValidateTime, Zombie2HumanValidateStr);
    }

    protected override void Toc_fight_hero_time(toc_fight_hero_time data)
    {
        if (null == MainPlayer.singleton)
        {
            return;
        }

        // Non-zombie players get the base become-hero handling. A living plain zombie is switched
        // to matrix at once when ChangeMatrix is nonzero, otherwise it is shown the choice tip.
        if (MainPlayer.singleton.Camp != (int)ECamp.ZOMBIE)
        {
            base.Toc_fight_hero_time(data);
            return;
        }

        if (null != MainPlayer.singleton
       && MainPlayer.singleton.isAlive
       && MainPlayer.singleton.Camp == (int)ECamp.ZOMBIE
       && MainPlayer.singleton.serverData.actor_type == (int)EActorType.ZOMBIE)
        {
            if (GlobalBattleParams.singleton.GetBattleParam("ChangeMatrix") != 0f)
            {
                NetLayer.Send(new tos_fight_update_actor_type() { actor_type = (int)EActorType.ZOMBIE_MATRIX });
            }
            else
            {
                ShowBecomeMatrixTip(true);
            }
        }
    }

    private void CloseZombie2Human()
    {
        if (UIManager.IsOpen<PanelBattle>())
        {
            UIManager.GetPanel<PanelBattle>().ShowZombie2HumanBtn(false, Vector2.zero);
        }
    }

    void ShowProgress(bool isShow, float duration = 1.0f, string msg = "", Action onTimeOut = null)
    {
        // Nothing happens, not even a stop, while the battle panel is closed; play and stop use
        // the same ZombieUltimate key, so they address the same bar.
        if (!UIManager.IsOpen<PanelBattle>())
            return;

        if (!isShow)
        {
            UIManager.GetPanel<PanelBattle>().StopProgressBar("ZombieUltimate");
            return;
        }

        // Layout and text style are fixed at first creation; the message and duration come from
        // each play call's arguments.
        if (prop == null)
        {
            prop = new ProgressBarProp
            {
                bgPos = ProgressBarPos,
                progressPos = ProgressBarPos,
                txtPos = ProgressBarTextPos,
                OnTimeOut = onTimeOut,
                textProp = new TextProp
                {
                    fontSize = 22,
                    rect = new RectTransformProp { size = new Vector2(200, 40) }
                }

            };
        }
        else
        {
            prop.OnTimeOut = onTimeOut;
        }



        UIManager.GetPanel<PanelBattle>().PlayProgressBar("Battle", "battle_pb_bg", "Battle", "battle_pb_value", msg, duration, prop, "ZombieUltimate");

    }

    protected void ShowBecomeMatrixTip(bool isShow)
    {
        // Shows only to a living main player in the zombie camp whose actor type is plain zombie;
        // hiding is unconditional.
        if (isShow)
        {
            if (null != MainPlayer.singleton
                && MainPlayer.singleton.isAlive
                && MainPlayer.singleton.Camp == (int)ECamp.ZOMBIE
                && MainPlayer.singleton.serverData.actor_type == (int)EActorType.ZOMBIE)
            {
                m_bIsShowBecomeMatrixTip = true;

                if (m_panelZombie != null)
                {
                    m_panelZombie.ShowBecomeMatrixTip(true);
                    m_panelZombie.ShowBecomeMatrixBtn(true);
                }
            }
        }
        else
        {
            m_bIsShowBecomeMatrixTip = false;

            if (m_panelZombie != null)
            {
                m_panelZombie.ShowBecomeMatrixTip(false);
                m_panelZombie.ShowBecomeMatrixBtn(false);
            }
        }
    }

    /// <summary>
    /// Extends the base hide with the matrix tip and the weapon switch button.
    /// </summary>
    protected override void HideZombiePanelInfo()
    {
        base.HideZombiePanelInfo();
        ShowBecomeMatrixTip(false);

        if (m_panelZombie != null)
        {
            m_panelZombie.ShowMatrixSwitchWeaponBtn(false);
        }
    }

    protected override void RePlayNotice()
    {
        base.RePlayNotice();

        // Plays the game-start tip if Prepare skipped it, and sets the flag so it plays once.
        if (!m_bIsPlayGameStartTip)
        {
            UIManager.GetPanel<PanelBattle>().PlayNoticePanel2("Battle",
               "zombie_ultimate_game_start_tip",
               5.0f,
               false,
               new Vector2(0f, 60f));

            AudioManager.PlayFightUISound("finalMoment");

            m_bIsPlayGameStartTip = true;
        }

    }

}
