/*
 * Drives the client side of planting and defusing a bomb in battle. It marks the map's bomb points
 * and sends start and stop requests with a progress bar. It also shows the planted bomb model and
 * a countdown with alarm beeps, and reacts to server messages and dispatcher events. Scene loading
 * sets m_sceneGO, which most handlers need before they act; battle state that arrives earlier is
 * kept in m_bs and replayed once the scene is ready. m_iBehavior and the two progress flags record
 * which action the local player is running, so a forced cancel can send the matching stop message.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Battle related
/// </summary>
public class BurstBehavior : MonoBehaviour
{
    /// <summary>
    /// Set true when the countdown is shown, and false when it finishes or is reset;
    /// OnPanelBattleCreate checks it so the countdown is not started twice.
    /// </summary>
    public bool StartBombCD = false;

    //Singleton
    public static BurstBehavior singleton;

    private ConfigMapList m_configMapList = null;
    private GameObject m_sceneGO;

    /// <summary>
    /// PlaceBomb and UnPlaceBomb toggle these, so a second call for the same action stops it;
    /// timeouts and a forced cancel clear them.
    /// </summary>
    private bool isShowPlaceBombProgressBar = false;
    private bool isShowUnPlaceBombProgressBar = false;

    float m_fPlaceBombTime = 0;
    float m_fDelBombTime = 0;

    private float m_fBombBurstTime = 0;
    /// <summary>
    /// Server set time, divided by 1000 when the countdown is computed; -1 means no bomb is set,
    /// and OnPanelBattleCreate checks that before resuming the countdown.
    /// </summary>
    private float m_fBombSetTime = -1;

    private GameObject m_goC4Bomb;
    private bool m_bIsPanelBattleInited = false;
    //c4 effect
    private Effect c4_effect;

    private ImageDownWatch m_downWatcher;
    private Image m_downWatcherBG;
    UISlideText m_kPlaceBombTxtTip = null;
    /// <summary>
    /// Id of the point holding the bomb, taken from battle info in OnSetBombPos; 0 means none, and
    /// Toc_fight_bomb_burst then does nothing.
    /// </summary>
    private int m_iPlacedPoint = 0;
    public float[] bomb_drop_point;

    /// <summary>
    /// It also selects which stop message ForceCanelBombProcess sends.
    /// </summary>
    private int m_iBehavior = 0;//0 idle, 1 set bomb, 2 defuse bomb

    /// <summary>
    /// Stage n plays entry n-1, and its repeat count comes from Bomb_Sound[n], so that config row
    /// needs at least six values.
    /// </summary>
    private static string[] ALARM_SOUND_PATH = {"c4_beep1", "c4_beep2", "c4_beep3", "c4_beep4", "c4_beep5"};
    private int m_configBombAlarmCount ;
    private int m_curBombAlarmCount;
    private int m_curBombSoundIndex;

    private int useEffect = 0;
    private bool m_item = false;
    /// <summary>
    /// Each entry holds a point tip's world x in x, its world z in y, and the point id parsed from
    /// the object's name in z.
    /// </summary>
    private List<Vector3> m_bombPointPosList = new List<Vector3>();
    private float m_to = 0;
    private float m_totalTime = 0;
    ProgressBarProp prop;
    /// <summary>
    /// Last battle state received, kept so OnSceneLoaded can replay a state that arrived before the
    /// scene was ready.
    /// </summary>
    SBattleState m_bs = null;

    public int bomb_placed_point
    {
        get { return m_iPlacedPoint; }
    }

    /// <summary>
    /// Registers the singleton and subscribes to dispatcher events and network messages; OnDestroy
    /// removes each of these subscriptions and also stops the alarm.
    /// </summary>
    protected virtual void Awake()
    {
        singleton = this;
        m_configMapList = ConfigManager.GetConfig<ConfigMapList>();
        GameDispatcher.AddEventListener("game_exit_battle_scene", OnBattleSceneDestory);
        GameDispatcher.AddEventListener("game_bomb_point", OnSetBombPos);
        GameDispatcher.AddEventListener<SBattleState>("proxy_player_fight_state", OnUpdateBattleState);
        GameDispatcher.AddEventListener("mainplayer_be_controlled", OnPlayerDoAnyThing);
        GameDispatcher.AddEventListener<BasePlayer, BasePlayer, int, int>("player_killed", OnPlayerDie);
        GameDispatcher.AddEventListener("game_battle_scene_loaded", OnSceneLoaded);
        NetLayer.AddHandler(this);
    }

    /// <summary>
    /// If the battle panel is not yet open and initialised, waits for its creation event, which
    /// OnPanelBattleCreate handles once.
    /// </summary>
    void Start(){
        m_bIsPanelBattleInited = false;
        if (UIManager.IsOpen<PanelBattle>())
        {
            PanelBattle panel = UIManager.GetPanel<PanelBattle>();
            if (panel.IsInited())
            {
                m_bIsPanelBattleInited = true;
            }
        }
        if (!m_bIsPanelBattleInited)
        {
            GameDispatcher.AddEventListener("ui_create_panel_battle", OnPanelBattleCreate);
        }
    }

    protected virtual void OnDestroy()
    {
        GameDispatcher.RemoveEventListener("ui_create_panel_battle", OnPanelBattleCreate);
        GameDispatcher.RemoveEventListener("game_exit_battle_scene", OnBattleSceneDestory);
        GameDispatcher.RemoveEventListener("game_bomb_point", OnSetBombPos);
        GameDispatcher.RemoveEventListener<SBattleState>("proxy_player_fight_state", OnUpdateBattleState);
        GameDispatcher.RemoveEventListener("mainplayer_be_controlled", OnPlayerDoAnyThing);
        GameDispatcher.RemoveEventListener<BasePlayer, BasePlayer, int, int>("player_killed", OnPlayerDie);
        GameDispatcher.RemoveEventListener("game_battle_scene_loaded", OnSceneLoaded);
        NetLayer.RemoveHandler(this);
        CancelInvoke("PlayerBombAlarmSound");

        singleton = null;
    }

    /// <summary>
    /// The scene is stored first because the calls after it return early or fail without it. The
    /// bomb model is restored, points are built and hidden, then the cached state is replayed so
    /// states 1 and 2 show the points again.
    /// </summary>
    protected virtual void OnSceneLoaded()
    {
        m_sceneGO = SceneManager.singleton.curSceneGo;
        OnSetBombPos();
        GenerateMapBurstPoints();
        OnUpdateBattleState(m_bs);
    }

    public List<Vector3> BombPointList { get { return m_bombPointPosList; } }

    /// <summary>
    /// Runs over each child of Config/BombPoint: it registers the tip position and shows a marker,
    /// labelled "a" for child "1" and "b" for any other. When the map has a config row, it also
    /// adds a trigger sphere tagged "Burst", hides the point and attaches an effect.
    /// </summary>
    private void GenerateMapBurstPoints()
    {
        GameObject scene = m_sceneGO;
        Transform goScene = scene.transform.FindChild("Config/BombPoint");
        if (goScene != null)
        {
            for (int i = 0; i < goScene.childCount; i++)
            {
                GameObject goChildBp = goScene.GetChild(i).gameObject;
                Transform goBombPointTip = goChildBp.transform.FindChild("BombPointTip");

                ConfigMapListLine configMapListLine = m_configMapList.GetLine(SceneManager.singleton.curMapId.ToString());
                // The map's BurstDistance, or 1 when the row is missing or the value is 0; it sets
                // both the marker's target radius and the radius of a newly added collider.
                float radius = configMapListLine != null && configMapListLine.BurstDistance != 0.0f ? configMapListLine.BurstDistance : 1.0f;

                if (goBombPointTip != null)
                {
                    // int.Parse requires each point object's name to be an integer and throws
                    // otherwise.
                    m_bombPointPosList.Add(new Vector3(goBombPointTip.position.x, goBombPointTip.position.z, int.Parse(goChildBp.name)));
                    // A MapIconVisibleRange of 0 or less makes the marker visible at any distance.
                    ThroughTheWallProp prop = new ThroughTheWallProp()
                    {
                        imgProp = new RectTransformProp()
                        {
                            scale = new Vector3(2, 2, 1)
                        },
                        isShowDistance = true, 
                        distancePos = new Vector2(0, 60),
                        targetRadius = radius,
                        distance = WorldManager.singleton.gameRuleLine.MapIconVisibleRange <= 0 ? float.MaxValue : WorldManager.singleton.gameRuleLine.MapIconVisibleRange,
                    };
                    UIThroughTheWall.createUI().play("Battle", goChildBp.name == "1" ? "a" : "b", goBombPointTip, Vector3.zero, prop);
                }

                if (configMapListLine != null)
                {
                    SphereCollider sphereCollider = goChildBp.GetComponent<SphereCollider>();
                    // An existing collider keeps its own radius; only one added here gets the
                    // configured radius, but either kind is made a trigger.
                    if (sphereCollider == null)
                    {
                        sphereCollider = goChildBp.AddComponent<SphereCollider>();
                        sphereCollider.radius = radius;
                    }
                    sphereCollider.isTrigger = true;

                    PointTriggerEvent pEvent = goChildBp.AddMissingComponent<PointTriggerEvent>();
                    pEvent.type = "Burst";

                    // Points start hidden; ShowBurstPointInMap activates them when the state
                    // reports a placed or defusing bomb.
                    goChildBp.TrySetActive(false);
                    
                    var effectPath = "Effect/baopodian_1";
                    // The effect loads asynchronously; the callback skips parenting if the point
                    // was destroyed meanwhile.
                    ResourceManager.LoadBattlePrefab(effectPath, (GameObject go, uint crc) =>
                    {
                        if (go == null || goChildBp == null)
                        {
                            return;
                        }
                        go.transform.SetParent(goChildBp.transform, false);
                    }, EResType.Battle, false);
                }
            }
        }
    }

    private void OnBattleSceneDestory()
    {

    }

    /// <summary>
    /// The first call starts the bar, switches to the bomb and asks the server to start; the next
    /// call reverts the weapon and sends stop. The position sent lies one unit ahead of the player,
    /// since forward is a unit vector.
    /// </summary>
    public void PlaceBomb(Transform parent, int iBurstPoint)
    {
        isShowPlaceBombProgressBar = !isShowPlaceBombProgressBar;

        if (isShowPlaceBombProgressBar)
        {
            ShowProgress(true, m_fPlaceBombTime, PlaceBombTimeOver);
        }
        else
        {
            ShowProgress(false);
        }

        if (isShowPlaceBombProgressBar)
        {
            Vector3 fpos = MainPlayer.singleton.position;
            Vector3 forward = MainPlayer.singleton.transform.forward;
            Vector3 tempPos = fpos + forward;

            NetLayer.Send(new tos_fight_start_set_bomb() { point = iBurstPoint, x = tempPos.x, y = tempPos.y, z = tempPos.z });

            MainPlayer.singleton.SwitchBomb();

            m_iBehavior = 1;
            Logger.Log("Send tos_fight_start_set_bomb");
        }
        else
        {
            MainPlayer.singleton.SwitchPreWeapon();
            NetLayer.Send(new tos_fight_stop_set_bomb());

            m_iBehavior = 0;
            isShowPlaceBombProgressBar = false;
            Logger.Log("Send tos_fight_stop_set_bomb");
        }
    }

    /// <summary>
    /// Same toggle for defusing; unlike planting it sends no position and leaves the weapon
    /// unchanged.
    /// </summary>
    public void UnPlaceBomb(Transform parent, int iBurstPoint)
    {
        isShowUnPlaceBombProgressBar = !isShowUnPlaceBombProgressBar;

        if (isShowUnPlaceBombProgressBar)
        {
            ShowProgress(true, m_fDelBombTime, UnplaceBombTimeOver);
        }
        else
        {
            ShowProgress(false);
        }

        if (isShowUnPlaceBombProgressBar)
        {
            m_iBehavior = 2;
            NetLayer.Send(new tos_fight_start_defuse_bomb());
        }
        else
        {
            m_iBehavior = 0;
            NetLayer.Send(new tos_fight_stop_defuse_bomb());
            isShowUnPlaceBombProgressBar = false;
        }
    }

    /// <summary>
    /// Aborts whichever action is running: the weapon is switched back only for the bomb holder,
    /// the bar is hidden, and the stop message matching m_iBehavior is sent. With behavior 0 it
    /// only clears the flags and sends nothing.
    /// </summary>
    private void ForceCanelBombProcess()
    {
        isShowPlaceBombProgressBar = false;
        isShowUnPlaceBombProgressBar = false;

        if (m_iBehavior != 0)
        {
            if (MainPlayer.singleton != null && MainPlayer.singleton.isBombHolder)
            {
                MainPlayer.singleton.SwitchPreWeapon();
            }
            //hide bar
            ShowProgress(false);
        }

        if (m_iBehavior == 1)
        {
            NetLayer.Send(new tos_fight_stop_set_bomb());
        }
        else if(m_iBehavior == 2)
        {
            NetLayer.Send(new tos_fight_stop_defuse_bomb());
        }

        m_iBehavior = 0;
    }

    /// <summary>
    /// Plays or stops the bar named "Burst" on the battle panel; with the panel closed it does
    /// nothing, so no timeout callback can fire.
    /// </summary>
    private void ShowProgress(bool isShow, float duration = 1, Action onTimeOut = null)
    {
        if (UIManager.IsOpen<PanelBattle>())
        {
            if (!isShow)
            {
                UIManager.GetPanel<PanelBattle>().StopProgressBar("Burst");
                return;
            }
            
            string toolBar = "";
            // The progress props are built once and then reused, so the duration and the timeout
            // callback are the only per-call changes. The tool offset is useEffect/m_totalTime times 278 px, so for
            // example 2/4 gives 139 px.
            if (prop == null)
            {
                Vector2 toolPos = Vector2.zero;
                RectTransformProp toolProp = null;
                // Tool position and sprite are fixed when prop is first built, so later changes to
                // useEffect do not move the tool. useEffect is an int, but dividing it by the
                // float m_totalTime gives a fractional share.
                if (useEffect > 0)
                {
                    float per = useEffect/m_totalTime;
                    float distance = 278 * per;
                    toolPos = new Vector2(distance, 0);
                    toolProp = new RectTransformProp()
                    {
                        min = UIHelper.ZERO_X_HALF_Y_VEC,
                        max = UIHelper.ZERO_X_HALF_Y_VEC,
                        scale = new Vector3(0.5f, 0.5f, 0.5f),
                        rotation = new Vector3(0, 0, 270.0f)
                    };
                    toolBar = "gongjuqian";
                }

                // m_to is used as the target only when it is positive, otherwise 100.
                prop = new ProgressBarProp()
                {
                    toolProp = toolProp,
                    to = m_to > 0 ? m_to : 100,
                    toolPos = toolPos,
                    OnTimeOut = onTimeOut,
                };
            }
            else if(m_item)
            {
                // On reuse the tool sprite name is passed only when m_item is set; otherwise an
                // empty name is sent.
                toolBar = "gongjuqian";
            }

            // Reassigned on every call because the cached prop still holds the previous action's
            // callback.
            prop.OnTimeOut = onTimeOut;
            UIManager.GetPanel<PanelBattle>().PlayProgressBar("Battle", "burstrocessbk",
                "Battle", "burstprocessfore", "",
                duration,
                prop, "Burst", toolBar);
        }

    }

    public virtual void Update()
    {
        if (m_downWatcher != null)
        {
            if (m_downWatcher.IsFinish)
            {
                StartBombCD = false;
                m_downWatcher.gameObject.TrySetActive(false);
            }
            else
            {
                // Pulses the countdown background between white and red, with red used as a
                // direction flag: at 1, green and blue fall by one per second, and at 2 they rise.
                // Starting from white, green drops below 0 after about a second and red becomes 2.
                // Green then climbs above 1 and red returns to 1, so a cycle takes about two
                // seconds.
                if (m_downWatcherBG != null)
                {
                    Color color = m_downWatcherBG.color;
                    color.g += (color.r == 1 ? -1 : 1) * Time.deltaTime;
                    color.b = color.g;
                    if (color.g < 0)
                    {
                        color.r = 2;
                    }
                    else if (color.g > 1)
                    {
                        color.r = 1;
                    }
                    m_downWatcherBG.color = color;
                }
            }
        }
    }

    /// <summary>
    /// Called by the bar when planting completes; it returns to idle and hides the place button
    /// without sending a stop message.
    /// </summary>
    private void PlaceBombTimeOver()
    {
        isShowPlaceBombProgressBar = false;
        m_iBehavior = 0;
        if (UIManager.IsOpen<PanelBattle>())
        {
            UIManager.GetPanel<PanelBattle>().ShowPlaceBombBtn(false);
        }
    }

    /// <summary>
    /// Defuse timeout: returns to idle without sending a stop message.
    /// </summary>
    private void UnplaceBombTimeOver()
    {
        isShowUnPlaceBombProgressBar = false;
        m_iBehavior = 0;
    }

    /// <summary>
    /// Restores the planted bomb from battle info, where bomb_point needs at least four values: [0]
    /// is the point id, used only when positive, and [1] to [3] are the world position. It returns
    /// before a scene is set and does nothing while a bomb model exists.
    /// </summary>
    private void OnSetBombPos()
    {
        if (m_sceneGO == null)
        {
            return;
        }

        if (m_goC4Bomb == null)
        {
            float[] burstPointInfo = Singleton<PlayerBattleModel>.Instance.battle_info.bomb_point;

            if (burstPointInfo != null && burstPointInfo.Length >= 4)
            {
                int burstPoint = (int)burstPointInfo[0];
                if (burstPoint > 0)
                {
                    // Recorded before the model loads, so bomb_placed_point and the burst handler
                    // know the point during loading.
                    m_iPlacedPoint = burstPoint;
                    Transform goScene = m_sceneGO.transform.FindChild("Config/BombPoint");
                    Transform goBurstPoint = goScene.FindChild(burstPoint.ToString());

                    if (goBurstPoint != null)
                    {
                        var effectPath = "Weapons/c4";
                        // The callback returns without placing the model if the scene was cleared
                        // meanwhile; the C4 effect attaches at the model's origin once the effect
                        // is ready.
                        ResourceManager.LoadBattlePrefab(effectPath, (GameObject go, uint crc) =>
                        {
                            if (m_sceneGO == null)
                            {
                                return;
                            }
                            m_goC4Bomb = go;

                            m_goC4Bomb.transform.position = new Vector3(burstPointInfo[1], burstPointInfo[2], burstPointInfo[3]);
                            m_goC4Bomb.transform.SetParent(m_sceneGO.transform, true);
                            Vector3 effectPos = new Vector3(0, 0, 0);

                            EffectManager.singleton.GetEffect<Effect>("C4_effect", (Effect effect) =>
                            {
                                c4_effect = effect;
                                effect.Attach(effectPos, Vector3.zero, Space.Self, m_goC4Bomb.transform, 0.01f, 0);
                                effect.Play();
                            });
                        }, EResType.Battle, false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Always stores the state, but acts only once the scene is loaded. States 1 and 2 reveal the
    /// points; 3 clears the countdown, removes the bomb and stops the alarm; 4 does the same but
    /// leaves the bomb model.
    /// </summary>
    protected virtual void OnUpdateBattleState(SBattleState data)
    {
        m_bs = data;
        if(m_sceneGO == null || m_bs == null)
        {
            return;
        }

        switch (m_bs.state)
        {
            case 0://free
                break;

            case 1://placed
                ShowBurstPointInMap();
                break;

            case 2://defusing
                ShowBurstPointInMap();
                break;

            case 3: //bombing
                ResetDownTimeTips();
                BombDestory();
                CancelInvoke("PlayerBombAlarmSound");
                break;

            case 4:
                ResetDownTimeTips();
                CancelInvoke("PlayerBombAlarmSound");
                break;
        }
    }

    /// <summary>
    /// 显示炸弹点
    /// </summary>
    private void ShowBurstPointInMap()
    {

        GameObject scene = m_sceneGO;

        // Points are revealed only in games carrying one of these tags.
        if (WorldManager.singleton.CheckGameTags(new string[] { "explode", "ghost", "explode_revive", "spy" }))
        {
            Transform goScene = scene.transform.FindChild("Config/BombPoint");
            if (goScene != null)
            {
                for (int i = 0; i < goScene.childCount; i++)
                {
                    GameObject goChildBp = goScene.GetChild(i).gameObject;
                    goChildBp.TrySetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// m_fBombSetTime goes back to -1 so a later panel creation does not restart the countdown.
    /// </summary>
    private void ResetDownTimeTips()
    {
		StartBombCD = false;
        m_fBombSetTime = -1;
        if (m_downWatcher != null)
        {
            m_downWatcher.gameObject.TrySetActive(false);
        }
		
    }

    /// <summary>
    /// True only after the model's asynchronous load has finished, not as soon as the point is
    /// known.
    /// </summary>
    public bool IsC4BombPlaced()
    {
        return m_goC4Bomb != null;
    }

    /// <summary>
    /// 爆炸消息
    /// </summary>
    /// <param name="data"></param>
    internal virtual void Toc_fight_bomb_burst(toc_fight_bomb_burst data)
    {
        // Needs a known point and a loaded scene. The bomb is removed right away, while the
        // explosion effect and sound come once the effect has loaded and attached to that point's
        // transform.
        if(m_iPlacedPoint == 0){return;}
        GameObject scene = m_sceneGO;
        if(scene == null){return;}
        Transform goScene = scene.transform.FindChild("Config/BombPoint");
        Transform burstPoint = goScene.FindChild(m_iPlacedPoint.ToString());

        EffectManager.singleton.GetEffect<EffectTimeout>("baozha_da", (kEffect) =>
        {
            kEffect.Attach(burstPoint);
            kEffect.Play();

            AudioManager.PlayFightUISound("c4_explode1");
        });

        BombDestory();
    }

    /// <summary>
    /// 拆除炸弹消息
    /// </summary>
    /// <param name="data"></param>
    internal virtual void Toc_fight_defuse_bomb(toc_fight_defuse_bomb data)
    {
        // Removes the model and effect but leaves m_iPlacedPoint unchanged.
        BombDestory();

        AudioManager.PlayFightUIVoice("bombdef");

        PushSlideText("Бомба обезврежена!");
    }

    private void OnPlayerDoAnyThing()
    {
        ForceCanelBombProcess();
    }

    /// <summary>
    /// Each part is skipped when already absent, so a second call does nothing more.
    /// </summary>
    private void BombDestory()
    {
        //清空炸弹位置
        bomb_drop_point = null;
        if (m_goC4Bomb != null)
        {
            GameObject.Destroy(m_goC4Bomb);
            m_goC4Bomb = null;
        }

        if (c4_effect != null)
        {
            EffectManager.singleton.Reclaim(c4_effect);
            c4_effect = null;
        }
    }

    /// <summary>
    /// Shows the plant on the bomb holder's model for spectators and non-holders; the local holder
    /// already switched in PlaceBomb and is skipped.
    /// </summary>
    internal virtual void Toc_fight_start_set_bomb(toc_fight_start_set_bomb data)
    {
        if (WorldManager.singleton.isViewBattleModel || !MainPlayer.singleton.isBombHolder)
        {
            BasePlayer startBombPlayer = WorldManager.singleton.GetPlayerById(Singleton<PlayerBattleModel>.Instance.bombHolder);
            if (startBombPlayer != null)
            {
                startBombPlayer.SwitchBomb();
            }
        }
    }

    /// <summary>
    /// Mirror of the start handler: the bomb holder's model returns to its previous weapon.
    /// </summary>
    internal virtual void Toc_fight_stop_set_bomb(toc_fight_stop_set_bomb data)
    {
        if (WorldManager.singleton.isViewBattleModel || !MainPlayer.singleton.isBombHolder)
        {
            BasePlayer stoptBombPlayer = WorldManager.singleton.GetPlayerById(Singleton<PlayerBattleModel>.Instance.bombHolder);
            if (stoptBombPlayer != null)
            {
                stoptBombPlayer.SwitchPreWeapon();
            }
        }
    }

    /// <summary>
    /// Bomb_Sound[0] of the current rule row is used as the repeat interval in seconds between
    /// beeps; the entries after it are per-stage beep counts.
    /// </summary>
    private float GetBombSoundPlayTime()
    {
        ConfigGameRule configGameRule = ConfigManager.GetConfig<ConfigGameRule>();
        ConfigGameRuleLine configGameRuleLine = configGameRule.GetLine(WorldManager.singleton.gameRule);
        return configGameRuleLine.Bomb_Sound[0];
    }
    private int GetBombSoundPlayerCount(int index)
    {
        ConfigGameRule configGameRule = ConfigManager.GetConfig<ConfigGameRule>();
        ConfigGameRuleLine configGameRuleLine = configGameRule.GetLine(WorldManager.singleton.gameRule);
        return (int)configGameRuleLine.Bomb_Sound[index];
    }

    /// <summary>
    /// Stores the server's set time and starts the countdown; world witness actors also get a tip.
    /// </summary>
    internal virtual void Toc_fight_set_bomb(toc_fight_set_bomb data)
    {
        m_fBombSetTime = data.set_time;
        SetBombTime();

        //唯一见证者提示
        if (MainPlayer.singleton.serverData.actor_type == (int)EActorType.WORLD_WITNESS)
        {
            TipsManager.Instance.showTips("Бомба уже установлена, перед взрывом как можно скорее уничтожить всех врагов", Vector4.zero, Vector2.zero, 3);
        }
    }

    /// <summary>
    /// Starts the countdown and alarm from the first stage. The first call loads the watcher UI
    /// asynchronously; the load returns without building it if the panel is not initialised,
    /// leaving m_fBombSetTime for OnPanelBattleCreate to retry. Later calls reuse the watcher and
    /// reset its background to white.
    /// </summary>
    private void SetBombTime()
    {
        m_curBombSoundIndex = 1;
        m_configBombAlarmCount = GetBombSoundPlayerCount(m_curBombSoundIndex);
        m_curBombAlarmCount = 0;
        if (m_downWatcher == null)
        {
            string path = "UI/Common/DownWatch";
            ResourceManager.LoadUI(path, delegate (GameObject go)
            {
                if (this.gameObject == null || m_downWatcher != null || m_bIsPanelBattleInited == false)
                {
                    return;
                }
                RectTransform rectTransform = go.AddMissingComponent<RectTransform>();
                rectTransform.name = "BurstDownTimer";
                UIManager.GetPanel<PanelBattle>().AddChild(rectTransform, false);
                rectTransform.anchorMin = new Vector2(0.5f, 1.0f);
                rectTransform.anchorMax = new Vector2(0.5f, 1.0f);
                rectTransform.anchoredPosition = new Vector2(0.0f, -66.0f);
                //底图：
                m_downWatcherBG = new GameObject("bg").AddComponent<Image>();
                m_downWatcherBG.transform.SetParent(rectTransform);
                m_downWatcherBG.transform.localScale = Vector3.one;
                m_downWatcherBG.transform.localPosition = new Vector3(0, -50, 0);
                m_downWatcherBG.SetSprite(ResourceManager.LoadSprite("Battle", "c4bomb"));
                m_downWatcherBG.SetNativeSize();
                StartBombCD = true;

                m_downWatcher = rectTransform.AddMissingComponent<ImageDownWatch>();
                m_downWatcher.setNumStyle("Battle", "time", 0);
                m_downWatcher.gameObject.TrySetActive(true);
                // Remaining time is burst time minus seconds since the bomb was set. For example,
                // at realtime 60 s with StartTime 20 s and set_time 30000, 10 s have passed, so a
                // 40 s burst time leaves 30 s.
                m_downWatcher.SetTime = m_fBombBurstTime - (Time.realtimeSinceStartup - WorldManager.singleton.StartTime - m_fBombSetTime / 1000);
                if (!m_downWatcher.IsFinish)
                {
                    // A zero delay plays the first beep at once, and a finished countdown starts
                    // no alarm.
                    InvokeRepeating("PlayerBombAlarmSound", 0.0f, GetBombSoundPlayTime());
                    AudioManager.PlayFightUIVoice("bombpl");
                    // Point 1 is named "A" in the message, any other point "B".
                    PushSlideText("Внимание! Бомба установлена" + (m_iPlacedPoint == 1 ? "A" : "B") + "Нажми!");
                }
            }, false);
        }
        else
        {
            StartBombCD = true;
            m_downWatcher.gameObject.TrySetActive(true);
            m_downWatcher.SetTime = m_fBombBurstTime - (Time.realtimeSinceStartup - WorldManager.singleton.StartTime - m_fBombSetTime / 1000);
            m_downWatcherBG.color = Color.white;
            if (!m_downWatcher.IsFinish)
            {
                InvokeRepeating("PlayerBombAlarmSound", 0.0f, GetBombSoundPlayTime());
                AudioManager.PlayFightUIVoice("bombpl");
                PushSlideText("Внимание! Бомба установлена" + (m_iPlacedPoint == 1 ? "A" : "B") + "Нажми!");
            }
        }
    }

    /// <summary>
    /// Each tick plays the current stage's clip; after its configured count the stage advances, and
    /// past the fifth stage the repeat is cancelled. For example, counts 3 and 2 play beep1 three
    /// times, then beep2 twice. A count of 0 still plays once, because the check follows the play.
    /// </summary>
    private void PlayerBombAlarmSound()
    {
        m_curBombAlarmCount++;
        //audio
        AudioManager.PlayFightUISound(ALARM_SOUND_PATH[m_curBombSoundIndex - 1]);
        if (m_curBombAlarmCount >= m_configBombAlarmCount)
        {
            m_curBombSoundIndex++;
            if (m_curBombSoundIndex <= ALARM_SOUND_PATH.Length)
            {
                m_configBombAlarmCount = GetBombSoundPlayerCount(m_curBombSoundIndex);
                m_curBombAlarmCount = 0;

            }
            else
            {
                CancelInvoke("PlayerBombAlarmSound");
            }
        }
    }

    /// <summary>
    /// 玩家死亡 
    /// </summary>
    private void OnPlayerDie(BasePlayer killer, BasePlayer who, int iLastHitPart, int weapon)
    {
        // Only the local player's death cancels an action in progress.
        if (who == MainPlayer.singleton)
        {
            ForceCanelBombProcess();
        }
    }

    /// <summary>
    /// One-shot: unsubscribes itself, marks the panel ready and resumes a countdown whose set time
    /// is known but not yet shown.
    /// </summary>
    protected virtual void OnPanelBattleCreate()
    {
        GameDispatcher.RemoveEventListener("ui_create_panel_battle", OnPanelBattleCreate);
        m_bIsPanelBattleInited = true;
        //诸如重连的设置炸弹计时情况
        if (m_fBombSetTime != -1 && !StartBombCD)
        {
            SetBombTime();
        }
    }

    /// <summary>
    /// Does nothing before a scene is loaded; the slide text component is added to the scene object
    /// on first use and bound to the battle panel.
    /// </summary>
    private void PushSlideText(string info)
    {
        if (m_sceneGO == null)
        {
            return;
        }

        if (m_kPlaceBombTxtTip == null)
        {
            m_kPlaceBombTxtTip = m_sceneGO.AddMissingComponent<UISlideText>();
            m_kPlaceBombTxtTip.Init(UIManager.GetPanel<PanelBattle>().getRectTransform);
        }

        m_kPlaceBombTxtTip.PushSlideText(info, UISlideText.SLIDE_DIRC.TOP, 0, 0, new Color(255 / 255f, 156 / 255f, 0), 16);
    }
}
