/*
 * Drives the client side of a two-camp base battle mode. It listens for game and network events,
 * builds buy points on the map, opens the mode's battle and score panels, and keeps them updated.
 * Setup needs both the loaded scene and an initialised PanelBattle: OnSceneLoaded either calls
 * Init at once or waits for OnPanelBattleCreate. Battle states or rounds that arrive before Init
 * are cached in m_bs and m_configRound and replayed from Init. The local player's server state is
 * cached in data, which most properties read, and shop replies are turned into tips according to
 * the shop line's Type.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Each instance overwrites the static singleton in its constructor, so the static reference points
/// to the most recently constructed one.
/// </summary>
class DotaBehavior : MonoBehaviour
{
    public static DotaBehavior singleton;
    protected GameObject m_sceneGO;
    //商店Id相关
    protected int m_fillBulletShopId;               //弹药补充Id
    /// <summary>
    /// The *Start ids are the first shop id of their type. Toc_fight_dota_state subtracts them from
    /// a looked-up shop id to get a 1-based buff level.
    /// </summary>
    protected int m_pveBuffShopIdStart;             //pve增益Id
    protected int m_pvpBuffShopIdStart;             //pvp增益Id
    protected int m_bossBuffShopIdStart;            //boos buffId
    protected int m_bossReviveBuffShopIdStart;      //复活BOSSBuffId
    protected int m_cureBuffShopIdStart;            //基地治疗补给

    /// <summary>
    /// Refreshed by every camp info message through GetCampInfo. It is null while the camp list is
    /// empty or there is no MainPlayer.
    /// </summary>
    protected p_dota_camp_info m_myCampInfo;
    /// <summary>
    /// Read once in the constructor from ConfigMisc. ControlProcess uses it as the length of the
    /// refill progress bar.
    /// </summary>
    protected readonly int BUY_BULLET_NEED_TIME_SEC;
    /// <summary>
    /// Blocks a second StartBuy while one is running. It is cleared by the progress bar's timeout
    /// callback or by StopBuy.
    /// </summary>
    protected bool isBuying = false;

    //游戏数据
    protected SBattleState m_bs;
    protected int m_gameRound = 0;
    /// <summary>
    /// Holds a round that UpdateRound received before panelScore and m_bs both existed. It is also
    /// passed to panelScore.UpdateRound and used as the notice duration by ReNotice.
    /// </summary>
    protected int m_configRound = 0;

    /// <summary>
    /// UpdateRound sets this to "killall", and monster reads it to choose which counter to report.
    /// Before the first full UpdateRound it is null.
    /// </summary>
    protected string m_winType;
    /// <summary>
    /// CaculateRemainZombie treats any value of zero or less as unset and returns -1.
    /// </summary>
    protected int m_winParam;

    /// <summary>
    /// The latest toc_fight_dota_state for the current (or main) player. While it is null, the
    /// coin, supply and buff getters return 0 and PlaySelfNoticePanel defers itself.
    /// </summary>
    protected toc_fight_dota_state data;
    /// <summary>
    /// Replaced as a whole by each camp info message. GetCampInfo searches it.
    /// </summary>
    private p_dota_camp_info[] m_dotaCampList;

    /// <summary>
    /// Keyed by actor_id and filled only for players in curPlayer's camp. Entries are never
    /// removed, and their top buff level only ever rises.
    /// </summary>
    protected Dictionary<int, DotaState> m_allDotaState = new Dictionary<int, DotaState>();

    protected PanelBattleDota panelSurvival;
    protected PanelBattleDotaScore panelScore;

    /// <summary>
    /// Set when PlaySelfNoticePanel runs before data exists. Toc_fight_dota_state clears it and
    /// calls ReNotice once the player's own data arrives.
    /// </summary>
    protected bool m_reNotice = false;

    /// <summary>
    /// Built on the first show and reused afterwards, so the OnTimeOut callback captured at that
    /// first show is the one that stays attached.
    /// </summary>
    private ProgressBarProp prop;
    /// <summary>
    /// Holds the pending delayed show or hide. ControlProcess removes it before scheduling a new
    /// one, so only the latest request runs.
    /// </summary>
    private int m_timerId;

    /// <summary>
    /// Position and scale for the tip that shows a change in supply points.
    /// </summary>
    private Vector4 pos = new Vector4(-100f, 250f, -100f, 270f);
    private Vector2 scale = new Vector2(0f, 0.7f);

    /// <summary>
    /// Requires WorldManager.singleton.gameRule to be set before construction, because every shop
    /// id is looked up under that rule.
    /// </summary>
    public DotaBehavior()
    {
        singleton = this;
        BUY_BULLET_NEED_TIME_SEC = ConfigMisc.GetInt("survival_buy_bullet_wait_time");

        // The second argument is the shop type. The Srv getters and Toc_fight_dota_state use the
        // same numbers: 6 for pve, 3 for pvp, 4 for boss revive and 5 for cure.
        m_fillBulletShopId = ConfigManager.GetConfig<ConfigGameShop>().GetGameShopId(WorldManager.singleton.gameRule, 1);
        m_pveBuffShopIdStart = ConfigManager.GetConfig<ConfigGameShop>().GetGameShopId(WorldManager.singleton.gameRule, 6);
        m_pvpBuffShopIdStart = ConfigManager.GetConfig<ConfigGameShop>().GetGameShopId(WorldManager.singleton.gameRule, 3);
        m_bossBuffShopIdStart = ConfigManager.GetConfig<ConfigGameShop>().GetGameShopId(WorldManager.singleton.gameRule, 5);
        m_bossReviveBuffShopIdStart = ConfigManager.GetConfig<ConfigGameShop>().GetGameShopId(WorldManager.singleton.gameRule, 4);
        m_cureBuffShopIdStart = ConfigManager.GetConfig<ConfigGameShop>().GetGameShopId(WorldManager.singleton.gameRule, 5);

        Logger.Log(string.Format("DotaBehavior: m_attackBuffShopIdStart:{0}", m_pveBuffShopIdStart));
        Logger.Log(string.Format("DotaBehavior: m_bloodBuffShopIdStart:{0}", m_pvpBuffShopIdStart));
        Logger.Log(string.Format("DotaBehavior: m_bossBuffShopIdStart:{0}", m_bossBuffShopIdStart));
        Logger.Log(string.Format("DotaBehavior: m_bossReviveBuffShopIdStart:{0}", m_bossReviveBuffShopIdStart));
        Logger.Log(string.Format("DotaBehavior: m_cureBuffShopIdStart:{0}", m_cureBuffShopIdStart));
    }

    /// <summary>
    /// Each listener added here has a matching removal in OnDestroy.
    /// </summary>
    protected void Awake()
    {
        GameDispatcher.AddEventListener("game_battle_scene_loaded", OnSceneLoaded);
        GameDispatcher.AddEventListener<SBattleState>("proxy_player_fight_state", OnUpdateBattleState);
        GameDispatcher.AddEventListener<BasePlayer, BasePlayer, int, int>("player_killed", OnPlayerDie);
        GameDispatcher.AddEventListener<DropItem>("dropsys_del_drop", OnDelDropItemInScene);
        GameDispatcher.AddEventListener<int, bool>("battle_round_update", UpdateRound);
        GameDispatcher.AddEventListener("battle_model_camp_update", UpdateCamp);
        //================== network =====================
        NetLayer.AddHandler(this);
    }

    protected void OnDestroy()
    {
        GameDispatcher.RemoveEventListener("game_battle_scene_loaded", OnSceneLoaded);
        GameDispatcher.RemoveEventListener<SBattleState>("proxy_player_fight_state", OnUpdateBattleState);
        GameDispatcher.RemoveEventListener<BasePlayer, BasePlayer, int, int>("player_killed", OnPlayerDie);
        GameDispatcher.RemoveEventListener<DropItem>("dropsys_del_drop", OnDelDropItemInScene);
        GameDispatcher.RemoveEventListener<int, bool>("battle_round_update", UpdateRound);
        GameDispatcher.RemoveEventListener("battle_model_camp_update", UpdateCamp);
        // This listener is only added by OnSceneLoaded when the panel was not ready, so it is
        // removed here in case that panel never appeared.
        GameDispatcher.RemoveEventListener("ui_create_panel_battle", OnPanelBattleCreate);
        //================== network =====================
        NetLayer.RemoveHandler(this);
    }

    /// <summary>
    /// Caches the scene root first, because GenerateMapBuyPoints, called from Init, looks up the
    /// buy point containers under it.
    /// </summary>
    protected void OnSceneLoaded()
    {
        m_sceneGO = SceneManager.singleton.curSceneGo;
        PanelBattle curpanel = UIManager.GetPanel<PanelBattle>();
        if (curpanel != null && curpanel.IsInited())
        {
            Init();
        }
        else
        {
            // Waits for the battle panel, because Init opens panels and binds to them.
            GameDispatcher.AddEventListener("ui_create_panel_battle", OnPanelBattleCreate);
        }
    }

    protected void OnPanelBattleCreate()
    {
        // Unsubscribes before calling Init, so each subscription leads to exactly one Init.
        GameDispatcher.RemoveEventListener("ui_create_panel_battle", OnPanelBattleCreate);
        Init();
    }

    // ------------------------------------------------------------
    // 更新阵营
    // ------------------------------------------------------------
    protected void UpdateCamp()
    {
        // Recomputes msgtips_status from the live battle info on every camp change. It does
        // nothing until Init has created panelScore.
        if (panelScore != null)
        {
            panelScore.UpdateMsgTipInfo(msgtips_status);
        }
    }

    /// <summary>
    /// Panels are created before the cached state is replayed, because OnUpdateBattleState and
    /// UpdateRound only reach the score panel once panelScore is set.
    /// </summary>
    protected virtual void Init()
    {
        //BuffPoint
        GenerateMapBuyPoints("Config/BuyPoint/BuffPoint", "Survival", "buff1", "Buff");

        //BulletPoint
        GenerateMapBuyPoints("Config/BuyPoint/BulletPoint", "Battle", "logo_ammo_box","Bullet");

        //BuffPoint
        GenerateMapBuyPoints("Config/BuyPoint/BuffPoint1", "Survival", "buff1", "Buff");

        //BulletPoint
        GenerateMapBuyPoints("Config/BuyPoint/BulletPoint1", "Battle", "logo_ammo_box", "Bullet");

        //创建界面
        panelSurvival = UIManager.PopPanel<PanelBattleDota>();
        // panelSurvival is popped again on every Init call, while panelScore is created only the
        // first time.
        panelSurvival.BindBehavior(this);
        if (panelScore == null)
        {
            panelScore = UIManager.PopPanel<PanelBattleDotaScore>();   //分数
        }
        
        //获取左右基地玩家
        BasePlayer rightbp = GetBasePlayer(1);
        // Camp 1's base is bound on the right and camp 2's on the left. A base that is missing
        // here is retried by OnUpdateBattleState.
        if (rightbp != null)
        {
            panelScore.BindBasePlayerRight(rightbp);
        }
        BasePlayer leftbp = GetBasePlayer(2);
        if (leftbp != null)
        {
            panelScore.BindBasePlayerLeft(leftbp);
        }
        
        panelScore.BindBehavior(this);

        // A cached battle state takes priority, and its round comes from m_bs.round. For example,
        // if a round update of 3 arrives with no state yet, UpdateRound stores m_configRound = 3
        // and this branch replays UpdateRound(3).
        if (m_bs != null)
        {
            OnUpdateBattleState(m_bs);
			UpdateRound(m_bs.round);
        }
        else if (m_configRound != 0)
        {
            UpdateRound(m_configRound);
        }
        // Runs after the bases are bound, whether or not either base was found.
        panelScore.InitBaseHpBarRight();
        panelScore.InitBaseHpBarLeft();
    }

    /// <summary>
    /// Returns the first player in allPlayer that is in the given camp and has the base subtype, or
    /// null if there is none. Players without configData are skipped.
    /// </summary>
    private BasePlayer GetBasePlayer(int camp)
    {
        foreach (var player in WorldManager.singleton.allPlayer.Values)
        {
            if (player != null && player.Camp == camp && player.configData != null && player.configData.SubType == GameConst.ROLE_SUBTYPE_BASE)
            {
                return player;
            }
        }
        return null;
    }

    /// <summary>
    /// For each child of the container at path under m_sceneGO, this adds a through-wall icon, a
    /// trigger sphere, a PointTriggerEvent tagged with type, and an effect prefab. A missing
    /// container adds nothing. m_sceneGO must already be set.
    /// </summary>
    protected void GenerateMapBuyPoints(string path, string atlas, string sprite,string type)
    {
        Transform tpBp = m_sceneGO.transform.FindChild(path);
        if (tpBp != null)
        {
            for (int i = 0; i < tpBp.childCount; i++)
            {
                GameObject goChildBp = tpBp.GetChild(i).gameObject;

                if (goChildBp != null)
                {
                    // A MapIconVisibleRange of zero or less means no limit (float.MaxValue). A
                    // positive value, such as 30, is passed through as the icon's distance.
                    ThroughTheWallProp prop = new ThroughTheWallProp
                    {
                        imgProp = new RectTransformProp()
                        {
                            scale = new Vector3(1.6f, 1.6f, 1)
                        },
                        distance = WorldManager.singleton.gameRuleLine.MapIconVisibleRange <= 0 
                            ? float.MaxValue : WorldManager.singleton.gameRuleLine.MapIconVisibleRange
                    };
                    UIThroughTheWall.createUI().play(atlas, sprite, goChildBp.transform, new Vector3(0, 1.2f, 0), prop);
                }

                //add wall collider
                if (goChildBp != null)
                {
                    // AddMissingComponent reuses an existing collider. The radius-1 trigger has
                    // isTrigger set, so it reports overlaps without blocking movement.
                    SphereCollider sc = goChildBp.AddMissingComponent<SphereCollider>();
                    sc.radius = 1;

                    sc.isTrigger = true;

                    var pointEvt = goChildBp.AddMissingComponent<PointTriggerEvent>();
                    // Tags the point with the fourth argument, which Init passes as "Buff" or
                    // "Bullet".
                    pointEvt.type = type;

                    goChildBp.TrySetActive(true);

                    string resName = "Effect/baopodian_1";

                    // The prefab loads asynchronously, so the callback checks that both the loaded
                    // object and the point still exist before placing the effect.
                    ResourceManager.LoadBattlePrefab(resName, (GameObject go, uint crc) => 
                    {
                        if (go == null || goChildBp == null)
                        {
                            return;
                        }


                        go.transform.SetLocation(goChildBp.transform, 0, 0.05f);
                    }, EResType.Battle);
                }
            }
        }
    }

    /// <summary>
    /// When the main player dies, any running refill is cancelled with a cancel message. Otherwise,
    /// the death of a player outside curPlayer's camp refreshes the score panel with the cached
    /// coins and the current monster count.
    /// </summary>
    protected void OnPlayerDie(BasePlayer killer, BasePlayer who, int iLastHitPart, int weapon)
    {
        if (who == MainPlayer.singleton)
        {
            StopBuy();
            return;
        }
        if (WorldManager.singleton.curPlayer != null && WorldManager.singleton.curPlayer.Camp != who.Camp && panelScore != null && data != null)
        {
            panelScore.UpdateInfo(data.revivecoin, data.supplypoint, 1, 1, 1, 1, monster);
        }
    }

    public void OnClickReviveBtn(int playerId)
    {
        // If the player has a revive coin, the server is asked to spend it on playerId. Otherwise
        // the buy panel opens for mall product 5007.
        if (this.revivecoin > 0)
        {
            NetLayer.Send(new tos_fight_survival_use_revivecoin { actor = playerId });
        }
        else
        {
            var mallCFG = ConfigManager.GetConfig<ConfigMall>();
            int productID = 5007;
            ConfigMallLine mallLine = mallCFG.GetMallLine(productID, 0);
            UIManager.PopPanel<PanelBuy>(new object[] { mallLine });
        }
    }

    public void StartBuy(Transform parent, int playerId)
    {
        // Calls made while a refill is running are ignored, so a player re-entering the point does
        // not restart the bar or resend the request.
        if (isBuying)
        {
            return;
        }
        isBuying = true;

        // The bar's timeout callback only clears isBuying. A successful type 1 reply does nothing,
        // so the bar simply runs to its end.
        ControlProcess(parent, true, "Пополнение...", () =>
        {
            isBuying = false;
        });
        // The request goes out immediately, in parallel with the delayed progress bar.
        NetLayer.Send(new tos_fight_game_shop { shop_id = m_fillBulletShopId });
    }

    /// <summary>
    /// Does nothing unless a refill is running. Passing send = false hides the bar and resets the
    /// flag without telling the server.
    /// </summary>
    public void StopBuy(bool send = true)
    {
        if (isBuying)
        {
            ControlProcess(null, false);
            if (send)
            {
                NetLayer.Send(new tos_fight_cancel_shop());
            }
            isBuying = false;
        }
    }

    /// <summary>
    /// Shows or hides the PanelBattle progress bar keyed "Survival" after a 0.1 s delay. Because
    /// the previous timer is cancelled, a show followed by a hide within 0.1 s leaves only the
    /// hide. If PanelBattle is not open when the timer fires, nothing happens.
    /// </summary>
    protected void ControlProcess(Transform parent, bool isShow, string msg = "", System.Action callBack = null)
    {
        TimerManager.RemoveTimeOut(m_timerId);
        m_timerId = TimerManager.SetTimeOut(0.1f, () =>
        {
            if (UIManager.IsOpen<PanelBattle>())
            {
                if (isShow)
                {
                    if (prop == null)
                    {
                        Vector2 progressPos = new Vector2(0, -115);
                        prop = new ProgressBarProp
                        {
                            bgPos = progressPos,
                            progressPos = progressPos,
                            txtPos = progressPos,
                            textProp = new TextProp
                            {
                                fontSize = 22,
                                rect = new RectTransformProp
                                {
                                    size = new Vector2(200, 40)
                                }
                            },
                            OnTimeOut = callBack
                        };
                    }
                    // The bar's length is BUY_BULLET_NEED_TIME_SEC.
                    UIManager.GetPanel<PanelBattle>().PlayProgressBar("Battle", "battle_pb_bg", "Battle", "battle_pb_value", msg, BUY_BULLET_NEED_TIME_SEC, prop, "Survival");
                }
                else
                {
                    UIManager.GetPanel<PanelBattle>().StopProgressBar("Survival");
                }
            }
        });
    }

    protected void OnDelDropItemInScene(DropItem dropItem)
    {
        // Applies only to drop id 19050 and only while PanelBattle is open. It shows a 3-second
        // tip and stops the progress bar keyed "DropItem1023".
        if (dropItem.dropID == 19050 && UIManager.IsOpen<PanelBattle>())
        {
            TipsManager.Instance.showTips("Взят ящик с вирусом", default(Vector4), default(Vector2), 3);
            UIManager.GetPanel<PanelBattle>().StopProgressBar("DropItem1023");
        }
    }

    // ------------------------------------------------------------
    // 更新战斗状态
    // ------------------------------------------------------------
    protected virtual void OnUpdateBattleState(SBattleState data)
    {
        // The state is cached before the Playing check, so Init can later replay even a
        // non-Playing state.
        m_bs = data;

        if (m_bs == null || m_bs.state != (int)BattleState.Playing)
        {
            return;
        }

        //战斗开始，结束所有剧情
        if (StoryManager.singleton != null)
        {
            // Any story still running is ended once the battle is Playing.
            StoryManager.singleton.EndStoryForce();
        }

        //获取左右基地玩家
        BasePlayer rightbp = null;
        BasePlayer leftbp = null;
        // Bases are only looked up once panelScore exists. Before then both stay null, which
        // triggers the retry below.
        if (panelScore != null)
        {
            rightbp = GetBasePlayer(1);
            if (rightbp != null && panelScore != null)
            {
                panelScore.BindBasePlayerRight(rightbp);
            }
            
            leftbp = GetBasePlayer(2);
            if (leftbp != null && panelScore != null)
            {
                panelScore.BindBasePlayerLeft(leftbp);
            }
        }
        // Retries every 2 seconds with the latest m_bs until both bases are found. Each retry also
        // ends stories again and replays the self notice.
        if (rightbp == null || leftbp == null)
        {
            Logger.Log("获取基地玩家失败，2秒后重新获取!!");
            float time = 2f;
            TimerManager.SetTimeOut(time, () =>
            {
                OnUpdateBattleState(m_bs);
            });
            
        }

        // Runs on every Playing update, including each retry.
        PlaySelfNoticePanel(6);
    }

    protected virtual void UpdateRound(int round, bool playStory = false)
    {
        // Until both the panel and a battle state exist, the round is only remembered, and Init
        // replays it later. The playStory flag is not read.
        if (panelScore == null || m_bs == null)
        {
            m_configRound = round;
            return;
        }

        m_winType = "killall";

        if (WorldManager.singleton.gameRuleLine != null)
        {
            // Passes the new round, the stored m_configRound, the win type and the rule's play
            // time. Nothing is shown if gameRuleLine is null.
            panelScore.UpdateRound(round, m_configRound, m_winType, WorldManager.singleton.gameRuleLine.Time_play);
        }
        
    }

    protected void PlayNoticePanel()
    {
        if (UIManager.IsOpen<PanelBattle>())
        {
            // The countdown notice appears only when the round time, floored at 0, is below 10.
            // For example, 7 seconds left passes 10 - 7 = 3 to PlayNoticePanel.
            float remainTime = Mathf.Max(Singleton<PlayerBattleModel>.Instance.battle_info.round_time, 0);
            if (remainTime < 10)
            {
                NoticePanelProp _prop = new NoticePanelProp()
                {
                    bgAltas = ""
                };
                _prop.symbolIconList.Add(new SpriteProp()
                {
                    atlas = "Battle",
                    sprite = "num_o_second",
                    pos = new Vector2(230, -75),
                });
                _prop.numIconList.Add(new ImgNumProp()
                {
                    preName = "num_o",
                    atlas = "Battle",
                    align = 2,
                    gap = -7,
                    pos = new Vector2(230 - 20, -75 + 5)
                });
                UIManager.GetPanel<PanelBattle>().PlayNoticePanel("Survival", "next_round_tip", 10f - remainTime, new Vector2(0f, -70f), _prop);
            }
        }
    }

    protected virtual void PlaySelfNoticePanel(int duration = 6)
    {
        // Without the player's own data the notice is deferred, and m_reNotice makes
        // Toc_fight_dota_state show it later through ReNotice.
        if (data == null)
        {
            m_reNotice = true;
            return;
        }
        string tipTxt = "dota_game_tips";
        if (UIManager.IsOpen<PanelBattle>())
        {
            // On PC and web the tip panel is shifted left and drawn at half scale. Other platforms
            // use the default size, centred horizontally.
            if (Driver.m_platform == EnumPlatform.pc || Driver.m_platform == EnumPlatform.web)
            {
                UIManager.GetPanel<PanelBattle>().PlayNoticePanel2("Survival", tipTxt, duration, false, new Vector2(-600f, 50f), null, new Vector3(0.5f, 0.5f, 0.5f));
            }
            else
            {
                UIManager.GetPanel<PanelBattle>().PlayNoticePanel2("Survival", tipTxt, duration, false, new Vector2(0f, 50f));
            }
        }
    }

    /// <summary>
    /// Counts living actors whose actor_type is 200, split by whether they share MainPlayer's camp.
    /// It returns -1 if data is missing. Otherwise it returns 1 if both sides have some, 2 if only
    /// the player's side does, 3 if neither does and 4 if only the other side does. For example, 0
    /// on the player's side and 2 on the other side gives 4.
    /// </summary>
    protected int CaculateMsgTipsStatus()
    {
        if (MainPlayer.singleton == null)
            return -1;

        SBattleInfo info = Singleton<PlayerBattleModel>.Instance.battle_info;
        if (info == null)
            return -1;

        if (info.m_allPlayers == null)
            return -1;

        int myCampCreatureNum = 0;
        int otherCampCreatureNum = 0;
        foreach (var o in info.m_allPlayers.Values)
        {
            if (o.actor_type == 200 && o.alive)
            {
                if (o.camp == MainPlayer.singleton.Camp)
                {
                    myCampCreatureNum++;
                }
                else
                {
                    otherCampCreatureNum++;
                }
            }
        }

        if (myCampCreatureNum > 0 && otherCampCreatureNum > 0)
            return 1;

        if (myCampCreatureNum > 0 && otherCampCreatureNum == 0)
            return 2;

        if (myCampCreatureNum == 0 && otherCampCreatureNum == 0)
            return 3;

        return 4;
    }

    /// <summary>
    /// Subtracts the round_kill of the first camp-1 entry from m_winParam. If there is no camp-1
    /// entry, 0 kills are assumed. For example, 50 - 12 gives 38. The result can be negative once
    /// kills exceed m_winParam.
    /// </summary>
    protected int CaculateRemainZombie()
    {
        SBattleInfo info = Singleton<PlayerBattleModel>.Instance.battle_info;
        if (info == null)
            return -1;
        if (m_winParam <= 0)
            return -1;

        int campCount = info.camps.Count;
        int round_killCount = 0;
        for (int i = 0; i < campCount; i++)
        {
            if (info.camps[i].camp == 1)
            {
                round_killCount = info.camps[i].round_kill;
                break;
            }
        }

        return m_winParam - round_killCount;
    }
    /// <summary>
    /// Counts every living player outside camp 1, whatever its actor_type. It returns -1 if the
    /// battle info or its player map is missing.
    /// </summary>
    protected int CaculateMapZombie()
    {
        SBattleInfo info = Singleton<PlayerBattleModel>.Instance.battle_info;
        if (info == null)
            return -1;

        if (info.m_allPlayers == null)
            return -1;

        int mapZombie = 0;
        foreach (var o in info.m_allPlayers.Values)
        {
            if (o.camp != 1)
            {
                if (o.alive)
                {
                    mapZombie++;
                }
            }
        }

        return mapZombie;
    }
    /// <summary>
    /// Works like CaculateMapZombie, but counts only living actors outside camp 1 whose actor_type
    /// is 200.
    /// </summary>
    protected int CaculateRemainBoss()
    {
        SBattleInfo info = Singleton<PlayerBattleModel>.Instance.battle_info;
        if (info == null)
            return -1;

        if (info.m_allPlayers == null)
            return -1;

        int remainBoss = 0;
        foreach (var o in info.m_allPlayers.Values)
        {
            if (o.camp != 1)
            {
                if (o.actor_type == 200 && o.alive)
                {
                    remainBoss++;
                }
            }
        }

        return remainBoss;
    }

    protected virtual void ReNotice()
    {
        // Uses the stored m_configRound as the notice duration instead of the default of 6.
        PlaySelfNoticePanel(m_configRound);
    }

    // ------------------------------------------------------------
    // 关卡整体
    // ------------------------------------------------------------
    public virtual int total_round
    {
        get
        {
            // Returns 1 once data exists and 0 before. stage_level, total_box and remain_box
            // follow the same pattern.
            if (data == null)
                return 0;

            return 1;
        }
    }
    public virtual int stage_level
    {
        get
        {
            if (data == null)
                return 0;

            return 1;
        }
    }

    public virtual int revivecoin
    {
        get
        {
            // OnClickReviveBtn relies on this 0 fallback, so before any server state arrives the
            // click always opens the buy panel.
            if (data == null)
            {
                return 0;
            }
            return data.revivecoin;
        }
    }

    public virtual int supplypoint
    {
        get
        {
            if (data == null)
            {
                return 0;
            }
            return data.supplypoint;
        }
    }

    /// <summary>
    /// These return the type start ids read from config in the constructor and do not depend on
    /// data.
    /// </summary>
    public virtual int pveBuffShopIdStart
    {
        get
        {
            return m_pveBuffShopIdStart;
        }
    }

    public virtual int pvpBuffShopIdStart
    {
        get
        {
            return m_pvpBuffShopIdStart;
        }
    }
    
    public virtual int bossReviveBuffShopIdStart
    {
        get
        {
            return m_bossReviveBuffShopIdStart;
        }
    }
    public virtual int cureBuffShopIdStart
    {
        get
        {
            return m_cureBuffShopIdStart;
        }
    }

    /// <summary>
    /// The pve id comes from the attack_buff field, and the pvp id below comes from survival_buff.
    /// </summary>
    public virtual int pveId
    {
        get
        {
            if (data == null)
            {
                return 0;
            }
            return data.attack_buff;
        }
    }

    /// <summary>
    /// Converts the server's current buff id into its shop id under type 6.
    /// </summary>
    public virtual int pveBuffShopIdSrv
    {
        get
        {
            return GetBuffShopId(6, pveId);
        }
    }

    public virtual int pvpId
    {
        get
        {
            if (data == null)
            {
                return 0;
            }
            return data.survival_buff;
        }
    }

    public virtual int pvpBuffShopIdSrv
    {
        get
        {
            return GetBuffShopId(3, pvpId);
        }
    }

    public virtual int cureBuffId
    {
        get
        {
            if (data == null)
            {
                return 0;
            }
            return data.cure_buff;
        }
    }
    public virtual int cureBuffShopIdSrv
    {
        get
        {
            return GetBuffShopId(5, cureBuffId);
        }
    }
    /// <summary>
    /// 复活
    /// </summary>
    public virtual int bossReviveId
    {
        get
        {
            // Once data exists this returns the configured revive start id rather than a field
            // from the server.
            if (data == null)
            {
                return 0;
            }
            return m_bossReviveBuffShopIdStart;
        }
    }
    public virtual int bossReviveBuffShopIdSrv
    {
        get
        {
            return GetBuffShopId(4, bossReviveId);
        }
    }
    /// <summary>
    /// Finds, under the current game rule, the shop id of the given type whose parameter matches
    /// buffId.
    /// </summary>
    public int GetBuffShopId(int buffType,int buffId)
    {
        return ConfigManager.GetConfig<ConfigGameShop>().GetGameShopIdByParam(WorldManager.singleton.gameRule, buffType, buffId);
    }
    public virtual int total_box
    {
        get
        {
            if (data == null)
                return 0;

            return 1;
        }
    }
    public virtual int remain_box
    {
        get
        {
            if (data == null)
                return 0;

            return 1;
        }
    }
    public virtual int msgtips_status
    {
        get
        {
            return CaculateMsgTipsStatus();
        }
    }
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
    /// <summary>
    /// "pickkill" uses map_zombie and "killboss" uses remain_boss. Any other value, including the
    /// "killall" set by UpdateRound and null, falls through to remain_zombie.
    /// </summary>
    public virtual int monster
    {
        get
        {
            if (m_winType == "pickkill")
            {
                return map_zombie;
            }
            if (m_winType == "killboss")
            {
                return remain_boss;
            }
            return remain_zombie;
        }
    }
    public virtual List<DotaState> allDotaState
    {
        get
        {
            // Builds a new list from the dictionary's values on every call.
            return DataHelper.ToList<DotaState>(m_allDotaState.Values);
        }
    }

    /// <summary>
    /// Adds up the DamageRate of the buffs behind shop entries 0 through index, inclusive, for the
    /// given type, then scales the total by 100 and casts it to int. index must be below the list's
    /// length.
    /// </summary>
    public int GetAllBuffEffect(int index, int type)
    {
        Logger.Log(string.Format("GetAllBuffEffect, index:{0}, type:{1}", index, type));
        float damageRate = 0;
        var buffCFG = ConfigManager.GetConfig<ConfigBuff>();
        var configLine = ConfigManager.GetConfig<ConfigGameShop>().GetGameShopList(WorldManager.singleton.gameRule,type,0);
        for (int i = 0; i <= index; i++)
        {
            // For example, rates of 0.05, 0.05 and 0.1 with index 2 add up to 0.2, which returns
            // about 20.
            damageRate += buffCFG.GetLine(configLine[i].Param).DamageRate;
        }

        return (int)(damageRate*100);

    }
    // ------------------------------------------------------------
    // tos_fight_game_shop返回
    // ------------------------------------------------------------
    protected void Toc_fight_game_shop(toc_fight_game_shop proto)
    {
        int shopId = proto.shop_id;
        // The reply is handled according to the shop line's Type. Type 1 is the ammo refill: a
        // result of 0 leaves the bar running, while -1, -3 or any other failure shows a tip and
        // calls StopBuy, which sends a cancel. Types 3 to 6 say nothing on failure.
        var line = ConfigManager.GetConfig<ConfigGameShop>().GetLine(shopId);
        switch (line.Type)
        {
            case 1:
                if (proto.ret == 0)
                {
                }
                else if (proto.ret == -1)
                {
                    TipsManager.Instance.showTips("Мало очков снабжения");
                    StopBuy();
                }
                else if (proto.ret == -3)
                {
                    TipsManager.Instance.showTips("Боезапас полон");
                    StopBuy();
                }
                else
                {
                    TipsManager.Instance.showTips("Поражение");
                    StopBuy();
                }
                break;
            case 2:
                if (proto.ret == 0)
                {
                    TipsManager.Instance.showTips("Успешная покупка");
                }
                else
                {
                    if (proto.ret == -1)
                        TipsManager.Instance.showTips("Мало очков снабжения");
                    else if (proto.ret == -4)
                        TipsManager.Instance.showTips("Много операций");
                    else
                        TipsManager.Instance.showTips("Ошибка покупки");
                }
                break;
            case 4:
                if (proto.ret == 0)
                {
                    TipsManager.Instance.showTips("Лорд был успешно воскрешен");
                }
                break;
            case 5:
            // Types 3, 5 and 6 refresh the buff purchase panel if it is open before showing the
            // success tip.
            case 6:
                if (proto.ret == 0)
                {
                    if (UIManager.IsOpen<PanelBuyDotaPlayerBuff>())
                        UIManager.GetPanel<PanelBuyDotaPlayerBuff>().Refresh();
                    TipsManager.Instance.showTips("Успешное повышение");
                }
                break;
            case 3:
                if (proto.ret == 0)
                {
                    if (UIManager.IsOpen<PanelBuyDotaPlayerBuff>())
                        UIManager.GetPanel<PanelBuyDotaPlayerBuff>().Refresh();
                    TipsManager.Instance.showTips("Успешное повышение");
                }
                break;
            default:
                break;
        }
    }

    // ------------------------------------------------------------
    // toc_fight_dota_state
    // ------------------------------------------------------------
    protected void Toc_fight_dota_state(toc_fight_dota_state data)
    {
        // curPlayer falls back to MainPlayer when WorldManager has no current player. Only that
        // player's message updates the cached data.
        BasePlayer bp = WorldManager.singleton.GetPlayerById(data.actor_id);

        Logger.Log(string.Format("toc_fight_dota_state, bp={0} pve:{1},pvo:{2},cure:{3}", bp == null ? data.actor_id.ToString() : bp.ColorName, data.attack_buff, data.survival_buff, data.cure_buff));
        BasePlayer curPlayer = WorldManager.singleton.curPlayer != null ? WorldManager.singleton.curPlayer : MainPlayer.singleton;
        if (bp == curPlayer)    //只计算自己
        {
            // The difference is taken before data is overwritten. For example, 100 to 130 shows
            // +30, and 100 to 90 shows -10. On the first message the old value reads as 0, so the
            // whole amount appears as a gain.
            int supplyOffset = data.supplypoint - this.supplypoint;
            //缓存数据
            this.data = data;
            if (panelScore != null)
            {
                if (supplyOffset != 0)
                    TipsManager.Instance.showTips("Очки снабжения" + (supplyOffset > 0 ? "+" : "") + supplyOffset, pos, scale);

                panelScore.UpdateInfo(data.revivecoin, data.supplypoint, 1, 1, 1, 1, monster);
            }

            // Shows a notice that was deferred because data was missing when PlaySelfNoticePanel
            // ran.
            if (m_reNotice)
            {
                m_reNotice = false;
                ReNotice();                
            }
        }

        // Handling of the player's own data above runs first, so an unknown actor is only logged
        // and skipped here.
        if (bp == null)
        {
            Logger.Log("Toc_fight_dota_state  actor_id=" + data.actor_id + " is null");
            return;
        }

        // Only players in curPlayer's camp are tracked in m_allDotaState.
        if (curPlayer == null || curPlayer.Camp != bp.Camp)
        {
            return;
        }

        DotaState state;
        // New entries are created once per actor, with AddRank called only at creation.
        if (!m_allDotaState.TryGetValue(data.actor_id, out state))
        {
            state = new DotaState();
            state.player = bp;
            state.AddRank();
            m_allDotaState.Add(data.actor_id, state);
        }

        // The level is the shop id's offset from its type's start, plus 1. For example, a start of
        // 301 and a lookup of 303 give level 3.
        int buffPVP = (this.GetBuffShopId(3, data.survival_buff) - m_pvpBuffShopIdStart) + 1;    //战力增益
        int buffPVE = (this.GetBuffShopId(6,data.attack_buff) - m_pveBuffShopIdStart) + 1 ;    //攻击增益
        int buffCurer = (this.GetBuffShopId(5, data.cure_buff) - m_cureBuffShopIdStart) + 1;    //基地增益

        // Each check needs a positive level strictly greater than the current top. Ties therefore
        // keep the earlier type, in the order PVP, PVE, CURE, and the stored level never drops.
        if (buffPVP > 0 && buffPVP > state.topBuffLevel)
        {
            state.topBuffLevel = buffPVP;
            state.topBuffType = DotaBuffType.DotaBuff_PVP;
        }
        if (buffPVE > 0 && buffPVE > state.topBuffLevel)
        {
            state.topBuffLevel = buffPVE;
            state.topBuffType = DotaBuffType.DotaBuff_PVE;
        }
        if (buffCurer > 0 && buffCurer > state.topBuffLevel)
        {
            state.topBuffLevel = buffCurer;
            state.topBuffType = DotaBuffType.DotaBuff_CURE;
        }
    }

    // ------------------------------------------------------------
    // toc_fight_dota_camp_info=== 各个阵营数据信息 ===
    // ------------------------------------------------------------
    protected void Toc_fight_dota_camp_info(toc_fight_dota_camp_info data)
    {
        // The list is stored before GetCampInfo runs, because that method reads it.
        this.m_dotaCampList = data.infos;

        m_myCampInfo = GetCampInfo();

        for (int i = 0, max = m_dotaCampList.Length; i < max; i++)
        {
            p_dota_camp_info campInfo = m_dotaCampList[i];
            if (campInfo != null)
            {
                Logger.Log(string.Format("camp {0} boss buff level: {1}, revive time: {2}, revive date: {3}", campInfo.camp, campInfo.boss_buff_level, campInfo.boss_revive_time, campInfo.boss_revive_date));
                if (panelScore != null)
                {
                    // Sends each camp's boss revive date to the score panel once the panel exists.
                    // Null entries are skipped.
                    panelScore.UpdateBossTime(campInfo.camp, campInfo.boss_revive_date);
                }

            }
        }
    }

    public p_dota_camp_info GetCampInfo(bool isMy = true)
    {
        // Returns null for a missing or empty list or when there is no MainPlayer. Otherwise it
        // returns the first entry in MainPlayer's camp, or, with isMy set to false, the first
        // entry in any other camp.
        if (m_dotaCampList == null || m_dotaCampList.Length == 0 || MainPlayer.singleton == null)
            return null;

        for (int i = 0; i < m_dotaCampList.Length; i++)
        {
            if (isMy)
            {
                if (m_dotaCampList[i].camp == MainPlayer.singleton.Camp)
                {
                    return m_dotaCampList[i];
                }
            }
            else
            {
                if (m_dotaCampList[i].camp != MainPlayer.singleton.Camp)
                {
                    return m_dotaCampList[i];
                }
            }
        }

        return null;
    }
}
