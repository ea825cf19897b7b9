/*
 * Turns battle events into on-screen feedback for the local player. Start picks the PvE or regular
 * achievement table by fight type, adds a centered frame object, subscribes to achievement,
 * revive, battle-state and ui_ganranshibai events, and applies the current battle state once.
 * Battle-state changes are relayed as round and game events. Achievements drive multi-kill
 * messages, kill notices, and achievement sounds and effects, which are spaced two seconds apart
 * through m_delayTime, decayed each frame by Update. A revive of the main player shows a GodTime
 * progress bar.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public partial class BattleRoomTips : MonoBehaviour
{
    /// <summary>
    /// Vertical offset shared by all achievement effects, so they appear at the same spot below
    /// center.
    /// </summary>
    const float FightAchieveEffectY = -175f;
    ConfigGameRule m_configGameRule;
    ConfigFightAchieve m_configFightAchieve;
    ConfigPvEFightAchieve m_configPvEFightAchieve;
    Sprite[] m_numberArr;

    /// <summary>
    /// Seconds to wait before the next achievement sound or effect starts; each one that plays adds
    /// 2, and Update counts it back toward 0.
    /// </summary>
    float m_delayTime = 0;
    /// <summary>
    /// Static, and only ever set to true in this class, when the local player earns a TenKill
    /// achievement.
    /// </summary>
    public static bool isGoldLike = false;

    void Start()
    {
        m_configGameRule = ConfigManager.GetConfig<ConfigGameRule>();
        // Fight types containing "stage" use the PvE achievement table; all others use the regular
        // one.
        if (WorldManager.singleton.fightType.Contains("stage"))
        {
            m_configPvEFightAchieve = ConfigManager.GetConfig<ConfigPvEFightAchieve>();
        }
        else
        {
            m_configFightAchieve = ConfigManager.GetConfig<ConfigFightAchieve>();
        }
        InitNetMsg();
        // The frame is anchored at the parent's center, 120 up, sized 700x140 at unit scale.
        GameObject slideTextFrame = new GameObject("slideTextFrame");
        slideTextFrame.transform.SetParent(gameObject.transform);
        RectTransform slideTextRect = slideTextFrame.AddMissingComponent<RectTransform>();
        Vector2 min_max = new Vector2(0.5f, 0.5f);
        slideTextRect.anchorMin = slideTextRect.anchorMax = min_max;
        slideTextRect.anchoredPosition = new Vector2(0, 120);
        slideTextRect.sizeDelta = new Vector2(700, 140);
		slideTextRect.localScale = new Vector3(1,1,1);

        InitEvent();
        //只有战况表中的显示信息与基础信息同步
        this.OnUpdateBattleState(Singleton<PlayerBattleModel>.Instance.battle_state);
    }

    void InitNetMsg()
    {
    }

    void InitEvent()
    {
        // Each listener here has a matching removal in OnDestroy; adding one without the other
        // leaves the handler registered after this object is destroyed.
        GameDispatcher.AddEventListener<toc_fight_achieve>("proxy_player_fight_achieve", OnPlayerAchieveDone);
        GameDispatcher.AddEventListener<string, BasePlayer>("player_revive", OnPlayerRevive);
        GameDispatcher.AddEventListener<SBattleState>("proxy_player_fight_state", OnUpdateBattleState);
        GameDispatcher.AddEventListener("ui_ganranshibai", OnGanRanShiBai);
    }

    void OnDestroy()
    {
        GameDispatcher.RemoveEventListener<toc_fight_achieve>("proxy_player_fight_achieve", OnPlayerAchieveDone);
        GameDispatcher.RemoveEventListener<SBattleState>("proxy_player_fight_state", OnUpdateBattleState);
        GameDispatcher.RemoveEventListener<string, BasePlayer>("player_revive", OnPlayerRevive);
        GameDispatcher.RemoveEventListener("ui_ganranshibai", OnGanRanShiBai);
    }

    void OnUpdateBattleState(SBattleState data)
    {
        if (WorldManager.singleton.isFightInTurnModeOpen) { return; }//回合制去除这个逻辑
        if (data == null) { return; }
        // Prepare only raises m_bRealGameStart. Playing clears it, then dispatches
        // game_battle_round_start before the round message. RoundOver and GameOver only dispatch
        // their events.
        switch (data.state)
        {
            case (int)BattleState.Prepare:
                m_bRealGameStart = true;
                break;
            case (int)BattleState.Playing:
                if (m_bRealGameStart)
                {
                    m_bRealGameStart = false;
                }
                BattleStart();
                BeginRound(data.round);
                break;
            case (int)BattleState.RoundOver:
                RoundOver(data.last_win);
                break;
            case (int)BattleState.GameOver:
                BattleOver(data.final_win);
                break;
        }
    }

    void BeginRound(int iRound)
    {
        // Only games tagged killall announce the round number, in cyan at size 18.
        if (WorldManager.singleton.CheckGameTags(new string[] { "killall" }))
        {
            WorldManager.ShowTextMsgInPanel(string.Format(@"Раунд {0} начинается!", iRound), Color.cyan, 18);
        }
    }

    void BattleStart()
    {
        GameDispatcher.Dispatch("game_battle_round_start"); 
    }

    void RoundOver(int winCamp)
    {
        GameDispatcher.Dispatch("game_battle_round_over"); 
    }

    void BattleOver(int winCamp)
    {
        GameDispatcher.Dispatch("game_battle_over"); 
    }


    void OnPlayerAchieveDone(toc_fight_achieve data)
    {
        // Nothing is shown while spectating in free view with the spectator switch on, or in
        // survival mode.
        if (WorldManager.singleton.isViewBattleModel && Singleton<PlayerBattleModel>.Instance.battle_info.spectator_switch
            && FreeViewPlayer.singleton != null && FreeViewPlayer.singleton.isRuning)
        {
            return;
        }

        if (WorldManager.singleton.isSurvivalTypeModeOpen)
        {
            return;
        }

        // Collects the local player's achievements for the sound and effect choice below; other
        // players' achievements only feed the world notice.
        List<ConfigFightAchieveLine> myAchieves = new List<ConfigFightAchieveLine>();
        int iPlayerPid = data.from;
        BasePlayer objPlayer = WorldManager.singleton.GetPlayerById(iPlayerPid);
        // The local player is curPlayer, falling back to MainPlayer.singleton when curPlayer is
        // null.
        BasePlayer mainPlayer = WorldManager.singleton.curPlayer;
        if (mainPlayer == null)
        {
            mainPlayer = MainPlayer.singleton;
        }
        if(objPlayer != null)
        {
            for (int i = 0; i < data.achieve_list.Length; i++)
            {
                string rAchieve = data.achieve_list[i];
                // Achievement ids with no config line resolve to null and are skipped.
                ConfigFightAchieveLine achieveCfgLine = getConfigFightAchieveLine(rAchieve);
                if (achieveCfgLine != null)
                {
                    int killCount = achieveCfgLine.KillNum;
                    if (objPlayer == mainPlayer)
                    {
                        myAchieves.Add(achieveCfgLine);
                        if (achieveCfgLine.Type == "TenKill")
                        {
                            isGoldLike = true;
                        }
                    }

                    if (objPlayer == mainPlayer)
                    {
                        // Shows the multi-kill message with the configured kill count.
                        UIManager.GetPanel<PanelBattle>().ShowMuchKillMsg(killCount);
                    }
                    // From 5 kills up, a world notice names the killer, provided the quality
                    // setting allows it. 5 to 9 kills add the streak tip and the count as a number
                    // icon; 10 or more add a different icon instead.
                    if (killCount > 4 && QualityManager.enableUIWorldAchievement)
                    {
                        NoticePanelProp textProp = new NoticePanelProp();
                        textProp.bgAltas = "BattleNew";
                        textProp.bgName = "black_bg";
                        textProp.bgSize = new Vector2(382, 60);
                        textProp.imgPos = new Vector2(-142, 224);
                        textProp.msg = objPlayer.ColorName;
                        textProp.txtPos = new Vector2(-31, 219);
                        textProp.textProp = new TextProp() { fontSize = 18 };
                        textProp.symbolIconList.Add(new SpriteProp()
                        {
                            atlas = "BattleNew",
                            sprite = "killBlood",
                            pos = new Vector2(52, 219)
                        });
                        if (killCount > 4 && killCount < 10)
                        {
                            textProp.symbolIconList.Add(new SpriteProp()
                            {
                                atlas = "BattleNew",
                                sprite = "continue_kill_tip",
                                pos = new Vector2(85, 217)
                            });
                            // The value is the kill count, at least 5, so the notice panel shows
                            // it as a fixed number rather than a countdown.
                            textProp.numIconList.Add(new ImgNumProp()
                            {
                                preName = "kill",
                                atlas = "Battle",
                                align = 0,
                                gap = -7,
                                pos = new Vector2(52, 218),
                                value = killCount
                            });
                        }
                        else if (killCount > 9)
                        {
                            textProp.symbolIconList.Add(new SpriteProp()
                            {
                                atlas = "BattleNew",
                                sprite = "oh_god_icon",
                                pos = new Vector2(77, 217)
                            });
                        }
                        // Handed to the battle panel's PlayNoticePanelQueue with a 2 second
                        // duration.
                        UIManager.GetPanel<PanelBattle>().PlayNoticePanelQueue("BattleNew", "big_kill_icon", 2, false,
                            new Vector2(-56, 222),
                        textProp, new Vector2(19, -81));
                    }
                }
            }
        }
        //1.先得到该播放的成就音效的信息
        ConfigFightAchieveLine configShow = GetAchieveConfig(myAchieves, false);
        // The achievement voice and the killIcon sound start together, after the current
        // m_delayTime.
        if (configShow != null && !string.IsNullOrEmpty(configShow.Sound))
        {
            TimerManager.SetTimeOut(m_delayTime, () =>
            {
                AudioManager.PlayFightUIVoice(configShow.Sound, false, 1f, "");
            });
            TimerManager.SetTimeOut(m_delayTime, () =>
            {
                AudioManager.PlayFightUISound("killIcon", false, 1f, "");
            });
        }
        //2.再得到该播放的成就效果的信息
        ConfigFightAchieveLine configShowEffect = GetAchieveConfig(myAchieves, true);
        // Reached only with a non-empty myAchieves, which requires objPlayer to have been found,
        // so objPlayer is set below.
        if (configShowEffect != null && !string.IsNullOrEmpty(configShowEffect.Effect))
        {
            string effect_str = configShowEffect.Effect;
            // For camp 3, achievement types matching any of these names, such as one containing
            // Kill or HeadShot, show UI_ganran instead of their own effect.
            if (MainPlayer.singleton != null && MainPlayer.singleton.Camp == 3)//是复仇模式
            {
                if (configShowEffect.Type == "FirstBlood" || configShowEffect.Type == "LifeForLife" ||
                    configShowEffect.Type.IndexOf("Kill") != -1 ||
                    configShowEffect.Type.IndexOf("GodLike") != -1 ||
                    configShowEffect.Type.IndexOf("HeadShot") != -1 ||
                    configShowEffect.Type.IndexOf("venge") != -1
                    )
                {
                    effect_str = "UI_ganran";
                }
            }
            string fightAchieveEffect = "";
            // If the weapon has its own FightAchieveEffect, that effect is shown first.
            if (objPlayer.curWeapon != null && objPlayer.curWeapon.weaponConfigLine != null &&
                !string.IsNullOrEmpty(objPlayer.curWeapon.weaponConfigLine.FightAchieveEffect))
            {
                fightAchieveEffect = objPlayer.curWeapon.weaponConfigLine.FightAchieveEffect;
            }
            TimerManager.SetTimeOut(m_delayTime, delegate ()
            {
                // 播放特效
                if (!string.IsNullOrEmpty(fightAchieveEffect))
                {
                    UIEffect.ShowEffect(this.transform, fightAchieveEffect, 2f, new Vector2(0f, FightAchieveEffectY));
                    // With a delay strictly between 0 and 2 seconds, the achievement effect starts
                    // that much later and is shortened so it ends with the weapon effect: a delay
                    // of 0.5 gives a 1.5 second effect starting at 0.5. Any other delay shows both
                    // effects together.
                    if (GameSetting.FightAchieveEffectDelay > 0f && GameSetting.FightAchieveEffectDelay < 2f)
                    {
                        TimerManager.SetTimeOut(GameSetting.FightAchieveEffectDelay, () =>
                        {
                            UIEffect.ShowEffect(this.transform, effect_str, 2f - GameSetting.FightAchieveEffectDelay,
                                new Vector2(0f, FightAchieveEffectY));
                        });
                    }
                    else
                    {
                        UIEffect.ShowEffect(this.transform, effect_str, 2f, new Vector2(0f, FightAchieveEffectY));
                    }
                }
                else
                {
                    UIEffect.ShowEffect(this.transform, effect_str, 2f, new Vector2(0f, FightAchieveEffectY));
                }
            });
        }
        //3.特效与音效播放后的处理
        if ((configShow != null && !string.IsNullOrEmpty(configShow.Sound)) ||
            (configShowEffect != null && !string.IsNullOrEmpty(configShowEffect.Effect)))
        {
            m_delayTime += 2f;
        }
    }

    /// <summary>
    /// Returns the entry with the highest sound or effect priority. Only priorities above 0 count,
    /// and ties keep the earliest entry: priorities 2, 5, 5 pick the second; all zeros, or an empty
    /// list, give null.
    /// </summary>
    ConfigFightAchieveLine GetAchieveConfig(List<ConfigFightAchieveLine> myAchieves, bool effect)
    {
        int maxPriority = 0;
        ConfigFightAchieveLine needOBJ = null;
        for (int i = 0; i < myAchieves.Count; i++)
        {
            ConfigFightAchieveLine obj = myAchieves[i];
            if (obj != null)
            {
                if (effect  ? obj.EffectPriority > maxPriority : obj.SoundPriority > maxPriority) 
                {
                    maxPriority = effect ? obj.EffectPriority : obj.SoundPriority;
                    needOBJ = obj;
                }
            }
        }
        return needOBJ;
    }

    void OnPlayerRevive(string eventName, BasePlayer who)
    {
        // A progress bar for the GodTime duration appears only when the main player revives with
        // GodTime above 0 while PanelBattle is open.
        if (who == MainPlayer.singleton)
        {
            ConfigGameRuleLine ruleLine = m_configGameRule.GetLine(WorldManager.singleton.gameRule);
            if (who.GodTime > 0 && UIManager.IsOpen<PanelBattle>())
            {
                // The bar settings are built once, 100 below center with size-18 text in a 200x30
                // rect, and reused for later revives.
                if (m_prop == null)
                {
                    Vector2 vec = new Vector2(0f, -100f);
                    m_prop = new ProgressBarProp()
                    {
                        bgPos = vec,
                        progressPos = vec,
                        txtPos = vec,
                        textProp = new TextProp()
                        {
                            fontSize = 18,
                            rect = new RectTransformProp()
                            {
                                size = new Vector2(200, 30)
                            }
                        }
                    };
                }
                UIManager.GetPanel<PanelBattle>().PlayProgressBar("Battle", "battle_pb_bg", "Battle", "battle_pb_value", "Режим бога", who.GodTime, m_prop, "GodTime", "");
            }
        }
    }

    void OnGanRanShiBai()
    {
        // Shows the UI_GanRanShiBai effect for 2 seconds, 180 below center.
        UIEffect.ShowEffect(this.transform, "UI_GanRanShiBai", 2, new Vector2(0f, -180f));
    }
    void Update()
    {
        // Counts the achievement delay down, clamped at 0.
        if (m_delayTime > 0)
        {
            m_delayTime -= Time.deltaTime;
            if (m_delayTime < 0)
                m_delayTime = 0;

        }
    }

    //include spectator 进战局就表示开始战况
    bool m_bRealGameStart = false;

    /// <summary>
    /// Created lazily by OnPlayerRevive.
    /// </summary>
    ProgressBarProp m_prop;
}  
