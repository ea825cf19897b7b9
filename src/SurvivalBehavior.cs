/*
 * Runs the client side of a survival battle. Awake registers dispatcher listeners and network
 * handlers. Until the scene and PanelBattle are ready, the latest battle state, round and survival
 * data are only cached in fields; Init then pops the survival and score panels and replays what
 * was cached. Each round is mapped through stage and round config to a win type, a task tip and
 * scene effects, springs and colliders that are switched on or off as the battle state changes.
 * Server survival-state messages fill `data`, which backs the properties shown on the score panel.
 * Ammo refills show a timed progress bar while the shop request is sent.
 */
using UnityEngine;
using System.Collections.Generic;

class SurvivalBehavior : MonoBehaviour
{
    /// <summary>
    /// Assigned in the constructor, so it refers to the most recently constructed behavior.
    /// </summary>
    public static SurvivalBehavior singleton;

    protected GameObject m_sceneGO = null;
	/// <summary>
	/// When this is -1, the constructor leaves m_buyBulletTime at 0, and ControlProcess then runs
	/// its callback at once without showing a progress bar.
	/// </summary>
	protected int m_fillBulletShopId = 0;
	protected int m_startBuffShopId = 0;
	/// <summary>
	/// Refill duration handed to the progress bar, read from the refill shop line's Param.
	/// </summary>
	protected int m_buyBulletTime = 0;
	/// <summary>
	/// Blocks a second StartBuy while a refill is running; cleared by the progress-bar timeout
	/// callback or by StopBuy.
	/// </summary>
	protected bool isBuying = false;

	/// <summary>
	/// Null until the first OnUpdateBattleState call, and that null check is how
	/// OnUpdateBattleState recognises the first state.
	/// </summary>
	protected SBattleState m_bs;
	protected int m_gameRound;
	/// <summary>
	/// Holds two kinds of value. Before the panels, stage config and state exist, UpdateRound and
	/// PlaySelfNoticePanel cache the raw round number here. Afterwards, UpdateRound replaces it
	/// with the round config id taken from the stage's RoundList, or -1 when the round is past the
	/// list.
	/// </summary>
	protected int m_configRound;	//当前客户端置的round
	/// <summary>
	/// Decides which counter the monster property returns.
	/// </summary>
	public string m_winType;
	/// <summary>
	/// Parsed as an integer kill target in CaculateRemainZombie.
	/// </summary>
	protected string m_winParam;
	protected string m_taskTip;
	protected ConfigSurvivalStageLine m_stageConfig;
	/// <summary>
	/// Latest survival state from the server, null until the first message. The data-backed
	/// properties return 0 while it is null.
	/// </summary>
	protected toc_fight_survival_state data;

    protected PanelBattleSurvival m_panelSurvival;
    protected PanelBattleSurvivalScore m_panelScore;
    
    public bool m_isTransport = false;
    /// <summary>
    /// Set when PlaySelfNoticePanel runs before data arrives; Toc_fight_survival_state clears it
    /// and calls ReNotice.
    /// </summary>
    protected bool m_reNotice = false;
    /// <summary>
    /// Caches the playStory flag while UpdateRound cannot act yet; it is cleared once the story
    /// callback runs.
    /// </summary>
    protected bool m_rePlayStory = false;//剧情播放的状态

    /// <summary>
    /// Shown for the remaining transmit time, and destroyed by TransmitDone or OnDestroy.
    /// </summary>
    private UIEffect m_transmitEffect = null;
    /// <summary>
    /// Built on the first refill show. Its OnTimeOut keeps the callback passed on that first show.
    /// </summary>
    private ProgressBarProp prop;
    private ProgressBarProp transmitProp;
    /// <summary>
    /// Pending 0.1 s ControlProcess timer. A new call removes it first, so only the latest show or
    /// hide request reaches the UI.
    /// </summary>
    private int m_timerId = 0;
    
    public SurvivalBehavior()
    {
		singleton = this;
		// Refill shop is type 1 and start buff shop is type 3 for the current game rule.
		m_fillBulletShopId = ConfigManager.GetConfig<ConfigGameShop>().GetGameShopId(WorldManager.singleton.gameRule, 1);
		if (m_fillBulletShopId != -1) {
			m_buyBulletTime = ConfigManager.GetConfig<ConfigGameShop>().GetLine(m_fillBulletShopId).Param;
		}
		m_startBuffShopId = ConfigManager.GetConfig<ConfigGameShop>().GetGameShopId(WorldManager.singleton.gameRule, 3);
    }

	protected virtual void Awake()
    {
		// Every listener added here is removed in OnDestroy, which also removes the panel-created
		// listener that OnSceneLoaded may have added.
		GameDispatcher.AddEventListener("game_battle_scene_loaded", OnSceneLoaded);
        GameDispatcher.AddEventListener<SBattleState>("proxy_player_fight_state", OnUpdateBattleState);
        GameDispatcher.AddEventListener<BasePlayer, BasePlayer, int, int>("player_killed", OnPlayerDie);
        GameDispatcher.AddEventListener<DropItem>("dropsys_del_drop",OnDelDropItemInScene);
        GameDispatcher.AddEventListener<int, bool>("battle_round_update", UpdateRound);
		NetLayer.AddHandler(this);
    }

    protected virtual void OnDestroy()
    {
		GameDispatcher.RemoveEventListener("game_battle_scene_loaded", OnSceneLoaded);
        GameDispatcher.RemoveEventListener<SBattleState>("proxy_player_fight_state", OnUpdateBattleState);
        GameDispatcher.RemoveEventListener<BasePlayer, BasePlayer, int, int>("player_killed", OnPlayerDie);
		GameDispatcher.RemoveEventListener<DropItem>("dropsys_del_drop", OnDelDropItemInScene);
        GameDispatcher.RemoveEventListener<int, bool>("battle_round_update", UpdateRound);
		// Covers a scene that loaded while PanelBattle was never created.
		GameDispatcher.RemoveEventListener("ui_create_panel_battle",OnPanelBattleCreate);

        if (m_transmitEffect != null)
            m_transmitEffect.Destroy();
        NetLayer.RemoveHandler(this);
    }

    /// <summary>
    /// Init needs an initialised PanelBattle. If the panel is not ready, Init is deferred until the
    /// panel-created event.
    /// </summary>
    protected virtual void OnSceneLoaded()
    {
		m_sceneGO = SceneManager.singleton.curSceneGo;

		PanelBattle battle = UIManager.GetPanel<PanelBattle>();
		if(battle != null && battle.IsInited())
			Init();
		else
			GameDispatcher.AddEventListener("ui_create_panel_battle",OnPanelBattleCreate);     
    }

	protected virtual void OnPanelBattleCreate()
	{
		// Removed first so this handler runs Init only once for each registration.
		GameDispatcher.RemoveEventListener("ui_create_panel_battle",OnPanelBattleCreate);
		Init();
	}

	protected virtual void Init()
	{
		// Reads stage_level, which is 0 until survival data has arrived.
		m_stageConfig = ConfigManager.GetConfig<ConfigSurvivalStage>().GetConfig(WorldManager.singleton.gameRule, SceneManager.singleton.curMapId, stage_level);

        m_panelSurvival = UIManager.PopPanel<PanelBattleSurvival>(null, false, null, LayerType.POP, 0.75f);
        m_panelSurvival.BindBehavior(this);
        IsTransport = false;

        // Keeps a score panel popped earlier, such as the defend panel SurvivalDefendBehavior
        // creates before calling base.Init.
        if (null == m_panelScore)
        {
            m_panelScore = UIManager.PopPanel<PanelBattleSurvivalScore>(null, false, null, LayerType.POP, 0.75f);
        }
        m_panelScore.BindBehavior(this);
        // UpdateRound runs first so that m_configRound holds a config id before the state and
        // scene replay read it. OnUpdateBattleState sees m_bs as already set, so it skips its own
        // first-state steps, which is why they are called here.
        if (m_bs != null)
        {
            UpdateRound(m_bs.round, m_rePlayStory);
            OnUpdateBattleState(m_bs);
            InitSceneEffectAndSpring(m_bs.round);
        }
        else if (m_configRound != 0)
        {
            // With no state yet, UpdateRound again only caches the round and story flag, because
            // it also requires m_bs.
            UpdateRound(m_configRound, m_rePlayStory);
        }
        
        // Survival data may have arrived before the score panel existed.
        if (data != null)
            m_panelScore.UpdateInfo(data.revivecoin, data.supplypoint, data.total_box, data.remain_box, data.total_round,data.stage_level, this.monster);
    }

    /// <summary>
    /// 生成地图中的买东西的点
    /// </summary>
    /// <param name="path">地图路径</param>
    /// <param name="atlas">图标atlas</param>
    /// <param name="sprite">图标名称</param>
    /// <param name="type">枪 / 状态 / 子弹</param>
    protected void GenerateMapBuyPoints(string path, string atlas, string sprite, string type)
    {
        // Each child of the scene object at path becomes a buy point: a through-wall icon 1.2
        // units above it, a trigger sphere of radius 1 with a PointTriggerEvent of the given type,
        // and a loaded effect prefab. Nothing happens when the path is not found. m_sceneGO must
        // already be set by OnSceneLoaded.
        Transform gameMapLayerTf = m_sceneGO.transform.FindChild(path);
        if (gameMapLayerTf != null)
        {
            for (int i = 0; i < gameMapLayerTf.childCount; i++)
            {
                GameObject goChildBp = gameMapLayerTf.GetChild(i).gameObject;  
                if (goChildBp != null)
                {
                    UIThroughTheWall.createUI().play(atlas, sprite, goChildBp.transform, new Vector3(0, 1.2f, 0),
                        new ThroughTheWallProp()
                        {
                            imgProp = new RectTransformProp()
                            {
                                scale = new Vector3(1.6f, 1.6f, 1f)
                            },
                            distance = WorldManager.singleton.gameRuleLine.MapIconVisibleRange > 0 ? WorldManager.singleton.gameRuleLine.MapIconVisibleRange : float.MaxValue
                        }
                        );
                }
                if (goChildBp != null)
                {
                    SphereCollider col = ExtendFuncHelper.AddMissingComponent<SphereCollider>(goChildBp);
                    col.radius = 1;
                    col.isTrigger = true;

                    PointTriggerEvent evt = ExtendFuncHelper.AddMissingComponent<PointTriggerEvent>(goChildBp);
                    evt.type = type;

                    ExtendFuncHelper.TrySetActive(goChildBp, true);

                    string resUrl = "Effect/baopodian_1";
                    // The load completes asynchronously, so the callback checks that both the
                    // prefab and the point still exist.
                    ResourceManager.LoadBattlePrefab(resUrl, (GameObject go, uint crc) =>
                    {
                        if (go == null || goChildBp == null)
                        {
                            return;
                        }
                        ExtendFuncHelper.SetLocation(go.transform, goChildBp.transform, 0, 0.05f);

                   }, EResType.Battle, false, false);
                }
            }
        }
    }

    /// <summary>
    /// When the local player dies, a running refill is cancelled, and StopBuy sends the cancel
    /// request. When a player in a camp other than the current player's dies, the score panel is
    /// refreshed so the monster count follows.
    /// </summary>
    protected virtual void OnPlayerDie(BasePlayer killer, BasePlayer who, int iLastHitPart, int weapon)
    {
        if(who == MainPlayer.singleton)
        {
			StopBuy();
		}
		else
		{
			if (WorldManager.singleton.curPlayer != null && WorldManager.singleton.curPlayer.Camp != who.Camp)
			{
				if(m_panelScore != null && data != null)
                    m_panelScore.UpdateInfo(data.revivecoin, data.supplypoint, data.total_box, data.remain_box, data.total_round,data.stage_level, this.monster);
			}
		}
    }

    public void OnClickReviveBtn(int playerId)
    {
        if (this.revivecoin > 0)
        {
            NetLayer.Send(new tos_fight_survival_use_revivecoin() { actor = playerId });
        }
        else
        {
            ConfigMallLine malLine =  ConfigManager.GetConfig<ConfigMall>().GetMallLine(5007);
            UIManager.PopPanel<PanelBuy>(new object[] { malLine }, false, null, LayerType.POP, 0.75f);
        }
    }

    public virtual void OnClickCuteBtn()
    {
    }

    /// <summary>
    /// 取得复活治疗 
    /// </summary>
    public int GetReviveCoinCure(long pid)
    {
        long robotId = pid * -1;            //计算机器人的ID
        int cureValue = -1;
        if (robotId < 0)
        {
            return -1;
        }
        else
        {
            ConfigRobotLine robotConfig = ConfigManager.GetConfig<ConfigRobot>().GetLine((int)robotId);
            if (robotConfig != null )
            {
                cureValue = robotConfig.ReviveCoinCure;
                if (cureValue != 0)
                {
                    return cureValue;
                }
            }
            return -1;
        }
    }

	#region buy weapon
	public void StartBuy(Transform parent, int playerId)
	{
        // Ignores taps while a refill is already running.
        if (isBuying)
            return;

		isBuying = true;
		// The request is sent right after the bar is scheduled. With m_buyBulletTime at 0 or less,
		// the callback runs synchronously, so isBuying is already false again before the send.
		ControlProcess(parent, true, "Пополнение...", delegate() {
			isBuying = false;
		});
		NetLayer.Send(new tos_fight_game_shop() {shop_id = m_fillBulletShopId});
	}

	/// <summary>
	/// Does nothing when no refill is running. By default it also tells the server to cancel the
	/// shop action.
	/// </summary>
	public void StopBuy(bool send = true)
	{
		if (isBuying)
		{
			ControlProcess(null, false);
			if (send)
				NetLayer.Send(new tos_fight_cancel_shop());
			isBuying = false;
		}
	}

	/// <summary>
	/// When the refill time is not positive, the callback runs at once. Otherwise the show or hide
	/// is deferred by 0.1 s and applied only if PanelBattle is open at that moment. Hiding passes
	/// no callback.
	/// </summary>
	protected void ControlProcess(Transform parent, bool isShow, string msg = "", System.Action callBack = null)
	{
		if (m_buyBulletTime <= 0)
		{
			if (callBack != null)
				callBack();
			return;
		}

        TimerManager.RemoveTimeOut(this.m_timerId);
        this.m_timerId = TimerManager.SetTimeOut(0.1f, () =>
        {
            if (UIManager.IsOpen<PanelBattle>())
            {
                if (!isShow)
                {
                    UIManager.GetPanel<PanelBattle>().StopProgressBar("Survival");
                }
                else
                {
                    // prop is built once and reused by later refills. PlayTransmit keeps its own
                    // prop.
                    if (prop == null)
                    {
                        Vector2 pos = new Vector2(0, -115);
                        prop = new ProgressBarProp()
                        {
                            bgPos = pos,
                            progressPos = pos,
                            txtPos = pos,
                            textProp = new TextProp()
                            {
                                fontSize = 22,
                                rect = new RectTransformProp()
                                {
                                    size = new Vector2(200, 40)
                                }
                            },
                            OnTimeOut = callBack,
                        };
                    }
                    // The "Survival" key is the one StopProgressBar uses to hide this bar.
                    UIManager.GetPanel<PanelBattle>().PlayProgressBar(
                        "Battle", "battle_pb_bg",
                        "Battle", "battle_pb_value", msg, m_buyBulletTime, prop, "Survival");
                }
            }
        });
	}
	#endregion

    #region 当蓝包被拾起后 要删除 进度条
    protected void OnDelDropItemInScene(DropItem dropItem)
    {
        // Only drop id 19050 stops the bar keyed "DropItem1023", and only while PanelBattle is
        // open.
        if (dropItem.dropID == 19050)//当蓝包被拾起后 要删除 进度条
        {
            if (UIManager.IsOpen<PanelBattle>())
            {
                TipsManager.Instance.showTips("Взят ящик с вирусом");
                UIManager.GetPanel<PanelBattle>().StopProgressBar("DropItem1023");
            }
        }
    }
#endregion

    protected virtual void OnUpdateBattleState(SBattleState data)
    {
        if (data == null)
        {
            return;
        }
        // Read before m_bs is overwritten, so it is true only for the very first state received.
        bool first = m_bs == null;
        m_bs = data;
        // Before Init, the state is only cached, and Init replays it.
        if (m_panelScore == null || m_stageConfig == null)
        {
            return;
        }
        // The first state after Init maps the round to a config id before the state-2 and state-3
        // branches read m_configRound.
        if (first)
        {
            UpdateRound(data.round, m_rePlayStory);
            this.InitSceneEffectAndSpring(data.round);
        }
        // State 2 ends any running story and opens this round's start effects, springs and
        // colliders. State 3 closes the end-of-round set. Both branches look up m_configRound as a
        // round config id.
        if (m_bs.state == 2)
        {
            if (StoryManager.singleton != null)
            {
                StoryManager.singleton.EndStoryForce();
            }
            ConfigSurvivalRoundLine configLine = ConfigManager.GetConfig<ConfigSurvivalRound>().GetLine(m_configRound);
            if (configLine == null)
            {
                return;
            }
            if (SceneManager.singleton != null)
            {
                SceneManager.singleton.ShowSceneEffect(configLine.RoundStartOpenEffect, true);
                SceneManager.singleton.ShowSceneSpring(configLine.RoundStartOpenSpring, true);
                SceneManager.singleton.ShowSceneCollider(configLine.RoundStartOpenCollider, true);
            }
            // TransmitPlayer serves as the transmit duration that PlayTransmit compares with the
            // elapsed round time.
            if (configLine.TransmitPlayer > 0)
            {
                this.PlayTransmit(configLine.TransmitPlayer, configLine.TransmitEffect);
            }
        }
        else if (m_bs.state == 3)
        {
            if (SceneManager.singleton != null)
            {
                ConfigSurvivalRoundLine configLine = ConfigManager.GetConfig<ConfigSurvivalRound>().GetLine(m_configRound);
                if (configLine == null)
                {
                    return;
                }
                SceneManager.singleton.ShowSceneEffect(configLine.RoundEndCloseEffect, false);
                SceneManager.singleton.ShowSceneSpring(configLine.RoundEndCloseSpring, false);
                SceneManager.singleton.ShowSceneCollider(configLine.RoundEndCloseCollider, false);
            }
        }
    }

    /// <summary>
    /// 初始化上一轮的Effect 和  Spring  感觉这段代码有点突兀
    /// </summary>
    protected void InitSceneEffectAndSpring(int round)
    {
        if (SceneManager.singleton != null || m_configRound > 0)
        {
            ConfigSurvivalRoundLine configLine = null;
            for (int tempRound = 1; tempRound < round; tempRound++)
            {
                configLine = ConfigManager.GetConfig<ConfigSurvivalRound>().GetLine(m_configRound - tempRound);
                if (configLine == null)
                {
                    continue;
                }
                SceneManager.singleton.ShowSceneEffect(configLine.RoundStartOpenEffect, true);
                SceneManager.singleton.ShowSceneEffect(configLine.RoundEndCloseEffect, false);
                SceneManager.singleton.ShowSceneSpring(configLine.RoundStartOpenSpring, true);
                SceneManager.singleton.ShowSceneSpring(configLine.RoundEndCloseSpring, false);
                SceneManager.singleton.ShowSceneCollider(configLine.RoundStartOpenCollider, true);
                SceneManager.singleton.ShowSceneCollider(configLine.RoundEndCloseCollider, false);
            }
        }
    }
    /// <summary>
    /// 当服务器端发来Round消息更新时 更新PanelBattleSurvivalScore面板数据
    /// </summary>
    protected virtual void UpdateRound(int round, bool playStory = false)
    {
        // Until the score panel, stage config and battle state all exist, only the raw round and
        // story flag are cached.
        if (m_panelScore == null || m_stageConfig == null || m_bs == null)
        {
            m_configRound = round;
            m_rePlayStory = playStory;
            return;
        }
        // Rounds are 1-based indexes into RoundList. With RoundList {101, 102, 105}, round 3 maps
        // to 105 and round 4 maps to -1, which stops here.
        m_configRound = m_stageConfig.RoundList.Length >= round ? m_stageConfig.RoundList[round - 1] : -1;
        if (m_configRound == -1)
        {
            return;
        }
        ConfigSurvivalRoundLine winParamLine = ConfigManager.GetConfig<ConfigSurvivalRound>().GetLine(m_configRound);
        //非准备阶段才提前播放剧情
        if (playStory && winParamLine.StoryID != 0 && m_bs.state != 2)
        {
            System.Action callback = () =>
            {
                if (StoryManager.singleton != null)
                {
                    StoryManager.singleton.PlayStory(winParamLine.StoryID);
                }
                this.m_rePlayStory = false;
            };
            // A StoryDelay of 0 or less plays the story at once; otherwise a timer plays it after
            // that many seconds.
            if (winParamLine.StoryDelay <= 0)
            {
                callback();
            }
            else
            {
                TimerManager.SetTimeOut(winParamLine.StoryDelay, callback);
            }
        }
        
        m_winParam = winParamLine.WinParam;
        m_winType = winParamLine.WinType;
        m_taskTip = winParamLine.TaskTipsText;
        m_panelScore.UpdateRound(round, m_configRound, m_winType, winParamLine.PlayTime, m_taskTip);
    }
    /// <summary>
    /// 倒计时弹窗
    /// </summary>
    protected virtual void PlayNoticePanel(int duration = 0)
    {
        if (UIManager.IsOpen<PanelBattle>())
        {
            // A negative round_time is clamped to 0.
            float forward = Mathf.Max(Singleton<PlayerBattleModel>.Instance.battle_info.round_time, 0);
            if (forward < 10.0f)
            {
                // The countdown appears only during the first 10 s of round time. For example,
                // with the default duration 0 and round_time 3, realTime is 10 - 3 = 7. With
                // duration 15, it is 15 - 3 = 12.
                float realTime = duration - forward > 0 ? duration - forward : 10.0f - forward;

                NoticePanelProp prop = new NoticePanelProp()
                {
                    bgAltas = "",
                };
                prop.symbolIconList.Add(new SpriteProp()
                {
                    atlas = "Battle",
                    sprite = "num_o_second",
                    pos = new Vector2(230, -75)
                });
                prop.numIconList.Add(new ImgNumProp()
                {
                    preName = "num_o",
                    atlas = "Battle",
                    align = 2, gap = -7,
                    pos = new Vector2(210, -70)
                });
                UIManager.GetPanel<PanelBattle>().PlayNoticePanel("Survival", "next_round_tip", realTime, new Vector2(0, -70), prop, true);
            }
        }
    }
    /// <summary>
    /// 播放传送
    /// </summary>
    protected virtual void PlayTransmit(float transmitTime, string effect)
    {
        float forward = Mathf.Max(Singleton<PlayerBattleModel>.Instance.battle_info.round_time, 0);
        Logger.Log("PlayTransmit run_time="+forward+"  transmitTime="+transmitTime);
        // Only the remaining part of the transmit is shown. For example, transmitTime 8 with
        // round_time 5 gives a 3 s effect and a 3 s bar keyed "Transmit".
        if (forward < transmitTime)
        {
            float realTime = transmitTime - forward;
            if (UIManager.IsOpen<PanelBattle>())
            {
                if (!string.IsNullOrEmpty(effect))
                {
                    m_transmitEffect = UIEffect.ShowEffect(UIManager.GetPanel<PanelBattle>().transform, effect, realTime);
                }

                // Built once; its timeout always calls TransmitDone.
                if (transmitProp == null)
                {
                    Vector2 pos = new Vector2(0, -100);
                    transmitProp = new ProgressBarProp()
                    {
                        bgPos = pos,
                        progressPos = pos,
                        txtPos = pos,
                        OnTimeOut = this.TransmitDone,
                        
                        textProp=new TextProp()
                        {
                            fontSize = 18,
                            rect = new RectTransformProp()
                            {
                                size = new Vector2(200, 30)
                            }
                        },
                    };
                }
                UIManager.GetPanel<PanelBattle>().PlayProgressBar(
                    "Battle", "battle_pb_bg",
                    "Battle", "battle_pb_value", "Портал…", realTime, transmitProp, "Transmit");
            }
        }
    }

    protected virtual void TransmitDone()
    {
        if (m_transmitEffect != null)
        {
            m_transmitEffect.Destroy();
        }
    }

    protected virtual void PlaySelfNoticePanel(int round=0, int duration = 6)
    {
        // stage_level comes from data, so without data the round is cached and m_reNotice makes
        // Toc_fight_survival_state replay the notice through ReNotice.
        if (data == null)
        {
            m_configRound = round;
            m_reNotice = true;
            return;
        }
        // The round id is resolved from game rule, map, stage level and round, independently of
        // m_configRound.
        int id = ConfigManager.GetConfig<ConfigSurvivalStage>().GetRoundId(WorldManager.singleton.gameRule, SceneManager.singleton.curMapId, stage_level, round);
        ConfigSurvivalRoundLine line = ConfigManager.GetConfig<ConfigSurvivalRound>().GetLine(id);
        if (line == null)
        {
            return;
        }

        ConfigSurvivalStageLine sline = ConfigManager.GetConfig<ConfigSurvivalStage>().GetConfig(WorldManager.singleton.gameRule, SceneManager.singleton.curMapId, stage_level);

        string resType = line.TipsType;
        // Shown only when the round line names a TipsType and PlayerBattle is open, with the
        // stage's head icon and role name.
        if (UIManager.IsOpen<PanelBattle>() && !string.IsNullOrEmpty(resType))
        {
            UIManager.GetPanel<PanelBattle>().PlayNoticePanel2("Survival", resType, duration, false, new Vector2(0, 50), null, default(Vector3), sline.HeadIcon, sline.RoleName);
        }
    }

	/// <summary>
	/// Sums DamageRate over the first index + 1 type-3 shop lines and returns it as a whole
	/// percent. For example, index 1 with rates 0.25 and 0.5 gives 75, and index -1 gives 0.
	/// </summary>
	public int GetAllBuffEffect(int index)
	{
		float damageRate = 0;
		ConfigBuff buffConfig = ConfigManager.GetConfig<ConfigBuff>();
		List<ConfigGameShopLine> lines = ConfigManager.GetConfig<ConfigGameShop>().GetGameShopList(WorldManager.singleton.gameRule, 3, 0);
		for(int i = 0; i <= index; ++i)
		{
			damageRate += buffConfig.GetLine(lines[i].Param).DamageRate;
		}
		return (int)(damageRate * 100);
	}

    /// <summary>
    /// 计算剩余怪物
    /// </summary>
    /// <returns></returns>
    protected int CaculateRemainZombie()
    {
        // Remaining kills are the target in m_winParam minus camp 1's round_kill. For example,
        // "30" with 12 kills gives 18. The method returns -1 when the target does not parse, there
        // is no battle info, or the target is 0 or less. If no camp 1 is found, the full target is
        // returned.
        SBattleInfo battleInfo = Singleton<PlayerBattleModel>.Instance.battle_info;
        int realCount = 0;
        if (!int.TryParse(m_winParam, out realCount))
        {
            return -1;
        }
        if (battleInfo == null)
        {
            return -1;
        }
        if (realCount <= 0)
        {
            return -1;
        }
        int campCount = battleInfo.camps.Count;

        int roundKillCount = 0;
        for (int i = 0; i < campCount; ++i)
        {
            if (battleInfo.camps[i].camp == 1)
            {
                roundKillCount = battleInfo.camps[i].round_kill;
                break;
            }
        }
        return realCount - roundKillCount;
    }

    /// <summary>
    /// Counts alive players outside camp 1, or returns -1 when battle info or the player map is
    /// missing.
    /// </summary>
    protected int CaculateMapZombie()
    {
        SBattleInfo battleInfo = Singleton<PlayerBattleModel>.Instance.battle_info;
        if (battleInfo == null)
        {
            return -1;
        }

        if (battleInfo.m_allPlayers == null)
        {
            return -1;
        }
        int count = 0;
        foreach (SBattlePlayer player in battleInfo.m_allPlayers.Values)
        {
            if (player.camp != 1 && player.alive)
            {
                count++;
            }
        }
        return count;
    }
    /// <summary>
    /// Same count as CaculateMapZombie, limited to actor_type 200.
    /// </summary>
    protected int CaculateRemainBoss()
    {
        SBattleInfo battleInfo = Singleton<PlayerBattleModel>.Instance.battle_info;
        if (battleInfo == null)
        {
            return -1;
        }

        if (battleInfo.m_allPlayers == null)
        {
            return -1;
        }
        int count = 0;
        foreach (SBattlePlayer player in battleInfo.m_allPlayers.Values)
        {
            if (player.camp != 1 && player.actor_type == 200 && player.alive)
            {
                count++;
            }
        }
        return count;
    }

    protected virtual void ReNotice()
    {
        // m_configRound still holds the raw round that PlaySelfNoticePanel cached.
        this.PlaySelfNoticePanel(m_configRound);
    }

	#region 存放数据的变量
    /// <summary>
    /// Shop id whose param matches the current survival_buff. Toc_fight_game_shop subtracts
    /// startBuffShopId from it to get the buff index.
    /// </summary>
    public virtual int buffShopId { 
		get { 
		    return ConfigManager.GetConfig<ConfigGameShop>().GetGameShopIdByParam(WorldManager.singleton.gameRule, 3, buffId);
		}
	}

    public virtual int startBuffShopId
    {
        get
        {
            return m_startBuffShopId;
        }
    }

    public virtual int total_round
    {
        get
        {
            if (data == null)
            {
                return 0;
            }
            return data.total_round;
        }
    }
    public virtual int stage_level
    {
        get
        {
            if (data == null)
            {
                return 0;
            }
            return data.stage_level;
        }
    }

	public virtual int revivecoin
	{
		get { 
			if(data == null)
				return 0;
			return data.revivecoin;
		}
	}

	public virtual int supplypoint
	{
		get { 
			if(data == null)
				return 0;
			return data.supplypoint;
		}
	}

	public virtual int buffId
	{
		get { 
			if(data == null)
				return 0;
			return data.survival_buff;
		}
	}



	public virtual int total_box
	{
		get { 
			if(data == null)
				return 0;
			return data.total_box;
		}
	}

	public virtual int remain_box
	{
		get { 
			if(data == null)
				return 0;
			return data.remain_box;
		}
	}

	/// <summary>
	/// The kill-based counters are recomputed on every read and can be -1.
	/// </summary>
	public virtual int remain_zombie
	{
		get
		{
			return CaculateRemainZombie();
		}
	}

    public virtual int map_zombie
    {
        get
        {
            return CaculateMapZombie();
        }
    }

    public virtual int remain_boss
    {
        get
        {
            return CaculateRemainBoss();
        }
    }

    //monster
    public virtual int monster
    {
        // "pickkill" reports alive non-camp-1 players, "killboss" reports alive bosses, and any
        // other win type reports the remaining kill target.
        get { return m_winType == "pickkill" ? map_zombie : (m_winType == "killboss" ? remain_boss : remain_zombie); }
    }

    public ConfigSurvivalStageLine stageConfig
    {
        get
        {
            return m_stageConfig;
        }
    }

    public bool IsTransport
    {
        get
        {
            return m_isTransport;
        }
        set
        {
            m_isTransport = value;
        }
    }
	#endregion

	#region net msg
	protected void Toc_fight_game_shop(toc_fight_game_shop proto)
	{
		int id = proto.shop_id;
		ConfigGameShopLine line = ConfigManager.GetConfig<ConfigGameShop>().GetLine(id);

        // Replies are handled by the Type of the shop line: 3 buff, 1 refill, 2 purchase.
        switch (line.Type)
        {
            case 3:

                if (proto.ret == 0)
                {
                    // For example, buffShopId 203 with startBuffShopId 201 gives index 2, which
                    // sums the first three buff lines.
                    int effect = GetAllBuffEffect(buffShopId - startBuffShopId);
                    if (UIManager.IsOpen<PanelBattle>())
                    {
                        string str = "+" + effect + "%";
                        UIManager.GetPanel<PanelBattle>().ShowBuffIcon(true, m_panelScore.transform, new Vector2(-250, 302), str);
                    }
                    if (UIManager.IsOpen<PanelBuyBuff>())
                    {
                        UIManager.GetPanel<PanelBuyBuff>().Refresh();
                    }
                    TipsManager.Instance.showTips("Успешное повышение");
                }
                break;
            case 1:
                if (proto.ret == 0)
                {

                    // On success the refill bar is left running until its timeout clears isBuying.
                    return;
                }
                else if (proto.ret == -1)
                {
                    TipsManager.Instance.showTips("Мало очков снабжения");
                }
                else if (proto.ret == -3)
                {
                    TipsManager.Instance.showTips("Боезапас полон");
                }
                else
                {
                    TipsManager.Instance.showTips("Поражение");
                }
                // On any refill failure, the bar is hidden and a cancel request is sent.
                StopBuy();
                break;
            case 2:
                if (proto.ret == 0)
                {
                    TipsManager.Instance.showTips("Успешная покупка");
                }
                else if (proto.ret == -1)
                {
                    TipsManager.Instance.showTips("Мало очков снабжения");
                }
                else if (proto.ret == -4)
                {
                    TipsManager.Instance.showTips("Много операций");
                }
                else
                {
                    TipsManager.Instance.showTips("Ошибка покупки");
                }
                break;
        }
	}
	#endregion

	protected virtual Vector4 pos
	{
		get
		{
			return new Vector4(-80, 250, -80, 270);
		}
	}

	protected virtual Vector2 scale
	{
		get
		{
			return new Vector2(0, 0.7f);
		}
	}

	protected void Toc_fight_survival_state(toc_fight_survival_state data)
    {
        // Stored even before Init, which later passes it to the score panel.
        this.data = data;

        if (this.m_panelScore != null)
        {
            this.m_panelScore.UpdateInfo(data.revivecoin, data.supplypoint, data.total_box, data.remain_box, data.total_round,data.stage_level, this.monster);
        }
        // Completes a PlaySelfNoticePanel call that was deferred until data arrived.
        if (m_reNotice)
        {
            m_reNotice = false;
            this.ReNotice();
        }
    }

    protected void Toc_fight_survival_use_revivecoin(toc_fight_survival_use_revivecoin proto)
    {
        if (m_panelSurvival != null)
        {
            // The survival panel handles the revive result first, then the result is broadcast to
            // other listeners.
            m_panelSurvival.OnUseRebornCoinRebornPlayer(proto);
        }
        GameDispatcher.Dispatch<toc_fight_survival_use_revivecoin>("player_use_revivecoin", proto);
    }
}
