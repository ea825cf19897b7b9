/*
 * Runs the client-side body of another player in battle, built on ServerPlayer. LoadRes finds the
 * model under the model name plus "OP" in the player cache, or loads the prefab; its callback
 * calls SetGO, which builds the colliders, bone references, audio sources and head slot that the
 * overhead UI later attaches to. Server messages such as OnData_ActorState, Atk, Behit, Die and
 * Revive feed the animation, weapon, effect and camera calls. Overhead markers are chosen in two
 * steps: setupLogoGO picks a _logo_type while _data_updated is set, and playLogoUiDirectionTip
 * draws it. Several handlers set _data_updated and update_ESG_View so that the next Update redraws
 * the markers.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

// -------------------------------------------- OtherPlayer---------------------------------------------
public class OtherPlayer : ServerPlayer
{
    /// <summary>
    /// Read once in the constructor from the current game rule line and passed as the countdown to
    /// the rescue tip each time doDying shows it.
    /// </summary>
    readonly int RESCUE_WAIT_TIME_SEC;
    /// <summary>
    /// Capsule body collider, created in SetGO only for model types 0 and 2; for other types it
    /// stays null, so Crouch, Stand, EnableCC and SetActive leave it alone.
    /// </summary>
    private CapsuleCollider m_cc;
    /// <summary>
    /// Box colliders on bones whose names start with "Bip_", rebuilt on every SetGO; weapon or
    /// other box colliders are turned into triggers but are not kept here.
    /// </summary>
    protected BoxCollider[] m_arrBodyPartCollider;
    private Collider m_autoTargetCollider;
    private Transform m_transHeadSlot;
    private Transform m_transBipHead;
    private Transform m_transSpine;
    private Transform m_transChest;
    private UIThroughTheWall ESGViewTip;
    private UIThroughTheWall logoUiDirectionTip;
    private UIThroughTheWall c4UiDirectionTip;
    private UIThroughTheWall uiFlashingShowPos;
    private UIHpBar m_hpBar;
    /// <summary>
    /// Marker type chosen by setupLogoGO; an empty string means no marker, and the Show*Logo
    /// filters act only when this value matches their own type.
    /// </summary>
    private string _logo_type;
    /// <summary>
    /// Time.time of the last periodic logo refresh; setting it to 0 makes the 3-second check in
    /// Update pass on the next frame once game time is past 3 seconds.
    /// </summary>
    private float _last_time;
    private ColorFade m_colorFade;
    private long Now;
    private GameObject goDyingEffect;
    private GameObject goDyingGameObject;
    private UIRescueTip uiDirectionTip;
    private UIThroughTheWall rescuingTip;
    private SphereCollider spCollider;
    private PointTriggerEvent pointTriggerScript;
    /// <summary>
    /// True when the scene camera was found parented under this player's camera slot during
    /// LoadRes, or was detached by Lock; Revive then calls AttachSceneCamera to put it back.
    /// </summary>
    private bool m_isReAttachedCamera;
    private WidgetManager m_kWidgetManager;
    /// <summary>
    /// Head scale last passed to SetHeadScale; it lifts the HP bar offset, and a value of zero
    /// makes RecoverView skip reapplying it.
    /// </summary>
    private EptFloat m_headScale;
    private LodManager m_kLodManger;
    private Shader m_orginShader;
    /// <summary>
    /// Last banding state and style applied; ShowBanding returns early when a call repeats both, so
    /// the same shader is not loaded twice.
    /// </summary>
    private bool m_bIsShowBanding;
    private int m_showBandStyle;
    /// <summary>
    /// Objects found under the hips bone by the names in configData.RoleFlyEffectSlot, switched on
    /// and off together by ShowAllEffect.
    /// </summary>
    private GameObject[] FlyEffect;
    private GameObject m_spyHeadModle;
    /// <summary>
    /// Set before the spy head model is requested, so later calls do not start a second load while
    /// the first is still pending.
    /// </summary>
    private bool m_isLoadSpyHead;
    /// <summary>
    /// Maps each bone collider name to its original center and size, rebuilt in SetGO;
    /// Dictionary.Add throws if two bone colliders share a name, so names under a model must be
    /// unique.
    /// </summary>
    protected Dictionary<string, List<Vector3>> m_dicColliderInfo = new Dictionary<string, List<Vector3>>();
    /// <summary>
    /// Dirty flag for the overhead marker: while true, Update calls setupLogoGO, which clears it
    /// only once a marker has been shown or found to be unneeded.
    /// </summary>
    private bool _data_updated = true;

    /// <summary>
    /// Reads WorldManager.singleton.gameRuleLine, so the world and its rule line must exist before
    /// an OtherPlayer is constructed.
    /// </summary>
    public OtherPlayer()
    {
        Now = DateTime.Now.Ticks;
        RESCUE_WAIT_TIME_SEC = WorldManager.singleton.gameRuleLine.RescueWaitTime;
    }

    /// <summary>
    /// The managers are created here, but m_kLodManger.Init runs only in SetGO, after a model
    /// exists.
    /// </summary>
    protected override void Init()
    {
        base.Init();
        m_kWidgetManager = new WidgetManager(this);
        m_kLodManger = new LodManager(this);
    }

    /// <summary>
    /// LOD is reset to level 0 before base.Release runs. With releaseGO set, the controller, colour
    /// fader, LOD manager, widget manager and saved shader are all dropped; otherwise only a DMM
    /// model's controller is released and the rest stay for reuse.
    /// </summary>
    public override void Release(bool releaseGO)
    {
        if (m_kLodManger != null)
        {
            m_kLodManger.SetLodLevel(0);
        }
        base.Release(releaseGO);
        if (m_hpBar != null)
        {
            m_hpBar.Stop();
        }
        if (m_kWidgetManager != null)
        {
            m_kWidgetManager.DetachAllWidget();
        }
        // Restores the original shader, so a model that goes back to the cache carries no banding
        // shader.
        ShowBanding(false);
        if (releaseGO)
        {
            if (m_kPlayerController != null)
            {
                m_kPlayerController.Release();
            }
            m_kPlayerController = null;
            if (m_colorFade != null)
            {
                m_colorFade.Release();
            }
            m_colorFade = null;
            m_hpBar = null;
            if (m_kLodManger != null)
            {
                m_kLodManger.Release();
            }
            m_kLodManger = null;
            if (m_kWidgetManager != null)
            {
                m_kWidgetManager.Release();
            }
            m_kWidgetManager = null;
            m_orginShader = null;
        }
        else if (isDmmModel && m_kPlayerController != null)
        {
            // Without releaseGO, a non-DMM model keeps its controller, and ReActive later wakes it
            // again.
            m_kPlayerController.Release();
        }
    }

    public override void ReActive()
    {
        base.ReActive();
        if (m_kPlayerController != null)
            m_kPlayerController.ReActive();
    }

    /// <summary>
    /// The colour fader is released before base destroys the model it sits on; afterwards any boss
    /// HP bar for this player is removed from both score panels.
    /// </summary>
    protected override void DestroyPlayerOldModel()
    {
        if (m_colorFade != null)
        {
            m_colorFade.Release();
        }

        base.DestroyPlayerOldModel();
		//删除对应的bossHP条
		PanelBattleSurvivalScore.TryDeleteBossHPBar(this);
		PanelBattleDotaScore.TryDeleteBossHPBar(this);
    }

    // 加载对象模型
    public override void LoadRes()
    {
        // Models are loaded only after the battle scene is ready; until then the call does
        // nothing.
        if (!SceneManager.singleton.battleSceneLoaded)
            return;
        // Covers no model name at all, or the same model already loaded. Neither case loads
        // anything, but if the server's widget value differs from what the widget manager holds,
        // the widgets are rebuilt.
        if (m_strModel == null || (m_strModelPre == m_strModel && m_loadModel))
        {
            if (null != m_kWidgetManager && null != serverData && serverData.widgetVaule != m_kWidgetManager.widgetVaule)
            {
                DetachWidget();
                AttachWidget();
            }
            return;
        }

        // 生化头
        if (serverData.actor_type == 1 || serverData.actor_type == 4)
        {
            AudioManager.PlayFightUISound("bioMotherShow", false, 1f, "");
        }

        // On the first load the previous model name is set to the current one, so the comparison
        // below sees no change and no old model is destroyed.
        if (!m_loadModel)
        {
            m_strModelPre = m_strModel;
            m_iModelTypePre = m_iModelType;
            m_loadModel = true;
        }

        if (!m_isReAttachedCamera)
        {
            // Remembers when the scene camera hangs under this player's camera slot, which is true
            // when the slot has exactly one child.
            m_isReAttachedCamera = m_transSceneCameraSlot != null && m_transSceneCameraSlot.childCount == 1;
        }

        // Clears the saved camera direction; AttachSceneCamera restores a direction only when this
        // is non-zero.
        m_vecSceneCamSlotDir = Vector3.zero;
        if (m_strModelPre != m_strModel)
        {
            if (gameObject != null)
            {
                // The old model's hash is unregistered before it is destroyed, so GameObject
                // lookups no longer resolve to this player.
                WorldManager.singleton.UnRegisterPlayerGOHash(m_kGo.GetHashCode());
                DestroyPlayerOldModel();
            }
        }

        // 加载人物模型
        string szPath = GetRolePrefablPath(m_iModelType, m_strModel);
        // Handles the loaded model. The model is sent back to the cache instead of used when the
        // player was released during the load, or when the loaded name no longer matches
        // m_strModel because the model changed during an asynchronous load.
        Action<GameObject, uint> _loadModel = (go, crc) =>
        {
            if (go == null)
            {
                Logger.Error("Player model load failed, path: " + m_strModel);
                return;
            }

            if (released)
            {
                WorldManager.singleton.UnRegisterPlayerGOHash(go.GetHashCode());
                CacheGO(go);
                return;
            }

            // Strips the clone suffix from the instance name so it can be compared with the plain
            // model name.
            String m_strModelTemp = GameObjectHelper.GetNameWithoutClone(go.name);
            if (m_strModelTemp != m_strModel)
            {
                WorldManager.singleton.UnRegisterPlayerGOHash(go.GetHashCode());
                CacheGO(go);
                return;
            }

            // SetGO runs first because it builds the colliders, controller and bone references
            // that the later posture, widget and state calls rely on.
            SetGO(go);
            SetPosNow(serverData.pos);

            // Widgets are detached and attached again so their renderers are registered with the
            // newly set model.
            DetachWidget();
            AttachWidget();

            // 设置初始状态            
            SetState(serverData.state, false);

            // A living player gets a posture, god mode if time is left on it, its current weapon
            // and its buffs; a dead one is laid down, and any other state is hidden.
            if (serverData.alive)
            {
                if (status.crouch)
                {
                    Crouch();
                }
                else
                {
                    Stand(false, true);
                }

                if (m_fGodTime > 0.0f)
                {
                    GodMode(true); // 设置无敌
                }

                // 武器
                SwitchWeapon(serverData.propWeapon(EActorProp.cur_weapon_id), false, true, true);


                // Buffs come from actorState when present, and from roleData's buff list
                // otherwise.
                if (isAlive)
                {
                    if (serverData.actorState != null)
                    {
                        SetBuff(serverData.actorState.buff_list);
                    }
                    else if (serverData.actorState == null && serverData.roleData.buff_list != null)
                    {
                        SetBuff(serverData.roleData.buff_list);
                    }
                }

                // On a model change, the two bio general actor types get buff 800025 for 1000 ms,
                // timed in battle milliseconds. For example, with realtimeSinceStartup 125.5 and
                // StartTime 20.0, start_time is 105500 and end_time is 106500.
                if (serverData.actor_type == (int)EActorType.BioGeneralKing || serverData.actor_type == (int)EActorType.BioGeneral)
                {
                    if (m_strModelPre != m_strModel)
                    {
                        p_actor_buff_toc proto = new p_actor_buff_toc();
                        proto.buff_id = 800025;
                        proto.start_time = (int)((Time.realtimeSinceStartup - WorldManager.singleton.StartTime) * 1000);
                        proto.end_time = proto.start_time + 1000;
                        m_kBM.AddBuff(proto);
                    }
                }
            }
            else if (serverData.state == (int)EPlayerState.PS_Die)
            {
                // The player is made active first so the body stays visible while Die plays with
                // no killer and weapon -1.
                SetActive(true);
                Die(null, -1, (int)EShotBodyPart.EPBP_BODY, Vector3.zero, Vector3.zero, Vector3.zero);
            }
            else
            {
                // Players in neither the alive nor the die state are hidden.
                SetActive(false);
            }

            // The hash is registered only after setup, so lookups by GameObject find a fully
            // set-up player; player_join is then dispatched to listeners.
            WorldManager.singleton.RegisterPlayerGOHash(go.GetHashCode(), this);
            BasePlayer p = this;
            GameDispatcher.Dispatch<BasePlayer>("player_join", p);

            //加载完成判定是否是关注对象
            if (FPWatchPlayer.singleton.relatePlayer == this)
            {
                // If the first-person watcher already targets this player, watching starts now
                // that a model exists.
                FPWatchPlayer.singleton.StartWatch(this);
            }
        };

        // A cache hit runs the callback at once, on this call; a miss goes through the battle
        // prefab loader, which later calls the same callback.
        GameObject goCache = GetCacheGO(m_strModel);
        if (goCache != null)
        {
            _loadModel(goCache, 4399);
        }
        else
        {
            ResourceManager.LoadBattlePrefab(szPath, _loadModel, EResType.Battle);
        }
    }

    /// <summary>
    /// Toggles every fly effect object. It is called alongside the widget manager's
    /// ShowAllFlyEffect, so attached widgets and body effects match.
    /// </summary>
    public void ShowAllEffect(bool show)
    {
        if (FlyEffect != null && FlyEffect.Length > 0)
        {
            for (int i = 0; i < configData.RoleFlyEffectSlot.Length; ++i)
            {
                FlyEffect[i].SetActive(show);
            }
        }
    }

    /// <summary>
    /// Sets up a fresh model: colliders, shader backup, head slot, controller, auto-target space,
    /// bone references, body part colliders, audio sources, LOD, banding and fly effects, in that
    /// order.
    /// </summary>
    protected override void SetGO(GameObject go)
    {
        base.SetGO(go);

        // The shader is saved here so ShowBanding can put it back without loading a default one.
        m_orginShader = renderer != null ? renderer.sharedMaterial.shader : null;

        // 修正CharacterControler
        CharacterController cc = go.GetComponent<CharacterController>();
        // The prefab's CharacterController is removed; model types 0 and 2 get a capsule collider
        // below, and other types are left with no body collider.
        ResourceManager.Destroy(cc);

        // The capsule takes its height from the standing height and its center from
        // GetPlayerCenter plus a fixed vertical offset; Crouch and Stand later resize it the same
        // way.
        if (m_iModelType == 0 || m_iModelType == 2)
        {
            height = GetPlayerHeightStand();
            m_cc = m_mcc.AddMissingComponent<CapsuleCollider>("CapsuleCollider", go);
            m_cc.enabled = true;
            m_cc.isTrigger = false;
            m_cc.radius = GetPlayerRadius();
            m_cc.height = height;
            m_cc.center = GetPlayerCenter() + new Vector3(0, GameSetting.PLAYER_CHARACTERCONTROLLER_CENTER_OFFSET, 0);
        }

        // 变色器
        m_colorFade = go.AddMissingComponent<ColorFade>();
        // The colour fader is used by GodMode and HPAlert to fade in red or green.
        m_colorFade.enabled = true;

        // 设置HeadSlot
        m_transHeadSlot = GameObjectHelper.CreateChildIfNotExisted(m_kTrans, "Slot_Head").transform;
        //保存大头原始的整体放大系数：1
        m_playerEffectMgr.lastBigHeadScale = m_transHeadSlot.localScale.x;
        // The head slot's current x scale is stored as the big head baseline, and big head is set
        // to that value, so a reused model starts at its original head size.
        m_playerEffectMgr.bigHeadScale = m_playerEffectMgr.lastBigHeadScale;
        m_playerEffectMgr.SetBigHead(m_playerEffectMgr.lastBigHeadScale);
        // 初始化角色控制器
        m_kPlayerController = m_mcc.AddMissingComponent<OtherPlayerController>("OtherPlayerController", go);
        // The controller is enabled and bound before UpdateHeadSlotPos and the rest of setup run.
        m_kPlayerController.enabled = true;
        m_kPlayerController.BindPlayer(this);

        // 更改槽位置
        UpdateHeadSlotPos();

        // AutoTargetSpace
        AddAutoTargetObject(go);

        // 设置场景摄像机槽位置
        m_transSceneCameraSlot = GameObjectHelper.CreateChildIfNotExisted(m_kTrans, "Slot_SceneCamera").transform;
        // The camera slot's local transform is reset, so the camera follows from the slot's base
        // position on every model.
        ExtendFuncHelper.ResetLocal(m_transSceneCameraSlot);

        // Bone references are cleared so that a bone missing from this model does not keep a
        // reference from the previous one.
        m_transChest = null;
        m_transSpine = null;
        m_transBipHead = null;
        m_transHips = null;

        // 状态数据初始化
        _last_time = 0;
        // Forces the marker and spectator tips to be rebuilt on the next Update for this model.
        _data_updated = true;
        update_ESG_View = true;

        List<BoxCollider> listBoxCollider = new List<BoxCollider>();
        // m_mcc caches lookups per model. When Bip_Head is already cached, bones, box colliders
        // and behaviours come from the cache; otherwise the hierarchy is walked once and the
        // results are cached for the next use of the same model.
        if (m_mcc.HasInited("Bip_Head"))
        {

            m_transChest = m_mcc.FindComponent<Transform>("Bip_Chest", go);
            m_transSpine = m_mcc.FindComponent<Transform>("Bip_Spine", go);
            m_transBipHead = m_mcc.FindComponent<Transform>("Bip_Head", go);
            m_transHips = m_mcc.FindComponent<Transform>("Bip_Hips", go);
            listBoxCollider = m_mcc.modelBoxColider;
            m_arrBehaviour = m_mcc.modelBehaviours;
        }
        else
        {
            // The walk collects every BoxCollider and picks out the four named bones; any bone
            // that is not found stays null.
            GameObjectHelper.VisitChildByTraverse(m_kTrans, (child) =>
            {
                BoxCollider bc = child.GetComponent<BoxCollider>();
                if (bc != null)
                {
                    listBoxCollider.Add(bc);
                }

                switch (child.name)
                {
                    case "Bip_Chest":
                        m_transChest = child.transform;
                        break;
                    case "Bip_Spine":
                        m_transSpine = child.transform;
                        break;
                    case "Bip_Head":
                        m_transBipHead = child.transform;
                        break;
                    case "Bip_Hips":
                        m_transHips = child.transform;
                        break;
                    default:
                        break;
                }
            });

            m_mcc.CacheComponent("Bip_Chest", m_transChest);
            m_mcc.CacheComponent("Bip_Spine", m_transSpine);
            m_mcc.CacheComponent("Bip_Head", m_transBipHead);
            m_mcc.CacheComponent("Bip_Hips", m_transHips);
            m_mcc.CacheBoxCollider(listBoxCollider);

            m_arrBehaviour = m_kGo.GetComponentsInChildren<Behaviour>();
            m_mcc.modelBehaviours = m_arrBehaviour;
        }


        //demo关闭部位碰撞体
        List<BoxCollider> listBone = new List<BoxCollider>();
        // Every box collider becomes a trigger, but only those whose names start with "Bip_" are
        // kept as body part colliders.
        if (listBoxCollider != null)
        {
            for (int m_i = 0; m_i < listBoxCollider.Count; m_i++)
            {
                if (null != listBoxCollider[m_i])
                {
                    listBoxCollider[m_i].isTrigger = true;

                    if (listBoxCollider[m_i].name.StartsWith("Bip_"))
                    {
                        listBone.Add(listBoxCollider[m_i]);
                    }
                }
            }
        }
        //只收集骨骼碰撞盒，先不收集武器了
        m_dicColliderInfo.Clear();
        m_arrBodyPartCollider = listBone.ToArray();
        for (int j = 0; j < m_arrBodyPartCollider.Length; j++)
        {

            // When there are more bone colliders than OptimizeRoleColliderNum, each is disabled at
            // setup. For example, with a limit of 5 and 12 colliders, all 12 start disabled until
            // EnableBodyPartCollider turns them on.
            if (m_arrBodyPartCollider.Length > GlobalConfig.gameSetting.OptimizeRoleColliderNum)
            {
                m_arrBodyPartCollider[j].enabled = false;
            }

            // The original center and size are recorded for each bone collider, and colliderInfo
            // exposes them.
            List<Vector3> l_list = new List<Vector3>();
            l_list.Add(m_arrBodyPartCollider[j].center);
            l_list.Add(m_arrBodyPartCollider[j].size);
            m_dicColliderInfo.Add(m_arrBodyPartCollider[j].name, l_list);

        }
        //build Voice source
        int sourceNum = 3;
        // The audio sources are used by index: 0 for steps, 1 for heartbeat, 2 for voice. If the
        // cached list holds fewer than three, three new sources are added and replace the list.
        if (m_mcc.audiosources.Count < sourceNum)
        {
            List<AudioSource> returnList = new List<AudioSource>();
            for (int i = 0; i < sourceNum; ++i)
            {
                returnList.Add(go.AddComponent<AudioSource>());
            }
            m_mcc.audiosources = returnList;
        }
        m_kStepSoundPlayer.SetAudioSource(m_mcc.audiosources[0]);
        m_kHeartSoundPlayer.SetAudioSource(m_mcc.audiosources[1]);
        m_kVoiceSoundPlayer.SetAudioSource(m_mcc.audiosources[2]);

        // Turns god mode off; GodMode fades the colour back only if it was on.
        GodMode(false);
        m_kLodManger.Init();

        // Banding is cleared first and the rule's banding type is then handed to the effect
        // manager.
        ShowBanding(false);
        m_playerEffectMgr.SetBanding(WorldManager.singleton.gameRuleLine.BandingType);

        // Each fly effect is found by path under the hips bone, so a model with fly effect slots
        // must have a hips bone and every named child.
        if (configData.RoleFlyEffectSlot.Length > 0)
        {
            FlyEffect = new GameObject[configData.RoleFlyEffectSlot.Length];
            for (int i = 0; i < configData.RoleFlyEffectSlot.Length; ++i)
            {
                FlyEffect[i] = m_transHips.Find(configData.RoleFlyEffectSlot[i]).gameObject;
            }
        }
    }

    /// <summary>
    /// Creates or reuses an "autoTarget" child on the auto-target layer with a trigger capsule.
    /// Nothing is done when there is no main player, and AutoAimSpace is added only for roles whose
    /// sub type is not the object type.
    /// </summary>
    void AddAutoTargetObject(GameObject go)
    {
        if (MainPlayer.singleton == null)
            return;

        Transform transAutoTargetSlot = m_kTrans.FindChild("autoTarget");
        if (transAutoTargetSlot == null)
        {
            transAutoTargetSlot = new GameObject("autoTarget").transform;
            transAutoTargetSlot.parent = go.transform;
            transAutoTargetSlot.localPosition = Vector3.zero;
            transAutoTargetSlot.gameObject.layer = GameSetting.LAYER_VALUE_AUTOTARGET;
        }

        m_autoTargetCollider = transAutoTargetSlot.gameObject.AddMissingComponent<CapsuleCollider>();
        m_autoTargetCollider.isTrigger = true;
        if (this.configData.SubType != GameConst.ROLE_SUBTYPE_OBJECT)
        {
            AutoAimSpace autoAimSpace = transAutoTargetSlot.gameObject.AddMissingComponent<AutoAimSpace>();
            autoAimSpace.Init(this);
        }
    }

    // 更新头槽位置
    void UpdateHeadSlotPos()
    {
        // Without a capsule collider the head slot is not moved.
        if (m_cc == null)
        {
            return;
        }

        Vector3 vecPos = Vector3.zero;
        // The slot sits above the current height; for example, a height of 1.8 and an offset of
        // 0.2 put it at local y 2.0.
        vecPos.y = height + GameSetting.PLAYER_HEAD_SLOT_OFFSET;
        m_transHeadSlot.localPosition = vecPos;
    }

    /// <summary>
    /// Only works once a model exists. It enables the scene camera, makes the camera controller
    /// follow this player and hides the crosshair.
    /// </summary>
    public override void AttachSceneCamera()
    {
        if (gameObject == null)
            return;

        SceneCamera.singleton.enableCamera = true;
        m_isReAttachedCamera = false;


        if (SceneCameraController.singleton != null)
        {
            SceneCameraController.singleton.FollowPlayer(this, FollowHeight, FollowDistance, true, true);

            if (isDmmModel)
            {
                // A saved camera direction is reapplied only for DMM models whose model type has
                // not changed; LoadRes clears the saved direction on every load.
                if (m_iModelType == m_iModelTypePre && m_vecSceneCamSlotDir != Vector3.zero)
                {
                    SceneCameraController.singleton.SetDir(m_vecSceneCamSlotDir);
                }
            }
        }

        // The crosshair is hidden while the camera follows another player.
        GameDispatcher.Dispatch<bool>("ui_setcrosshairvisible", false);
    }

    /// <summary>
    /// Places the camera for a followed player's death. It looks along the horizontal direction
    /// from the player to the killer, or along the player's facing when there is no killer, and
    /// pulls back along the opposite direction.
    /// </summary>
    void FollowedPartnerDead(BasePlayer killer)
    {
        Vector3 cameraPos = position;
        cameraPos.y += GameSetting.WATCH_DEAD_CAMERA_HEIGHT;

        Vector3 cameraForward = transform.forward;
        float cameraPanDistance = GameSetting.WATCH_DEAD_CAMERA_DISTANCE;
        if (killer != null)
        {
            cameraForward = (killer.position - position);
            cameraForward.y = 0;
            cameraForward.Normalize();
        }

        RaycastHit hitinfo;
        // A raycast backward against buildings, DMM players and air walls shortens the pull-back.
        // For example, with a distance limit of 3 and a wall hit at 1.5, the camera pulls back
        // 1.4; a negative result becomes 0.
        if (UnityEngine.Physics.Raycast(cameraPos, -cameraForward, out hitinfo, GameSetting.WATCH_DEAD_CAMERA_DISTANCE, GameSetting.LAYER_MASK_BUILDING | GameSetting.LAYER_MASK_DMM_PLAYER | GameSetting.LAYER_MASK_AIR_WALL))
        {
            cameraPanDistance = hitinfo.distance - 0.1f;
            cameraPanDistance = cameraPanDistance < 0 ? 0 : cameraPanDistance;
        }

        Vector3 clakunce = position - cameraPanDistance * cameraForward;
        // An inactive player has no live transform position, so the server position is used
        // instead.
        if (!m_bIsActive)
            clakunce = serverPos - cameraPanDistance * cameraForward;

        // The height added earlier only set the ray's origin; the camera position gets the same
        // height added here.
        clakunce.y = clakunce.y + GameSetting.WATCH_DEAD_CAMERA_HEIGHT;

        SceneCamera.singleton.SetParent(null, false);
        SceneCamera.singleton.position = clakunce;
        SceneCamera.singleton.forward = cameraForward;
        //后移与旋转
        SceneCamera.singleton.Rotate(GameSetting.WATCH_DEAD_CAMERA_ROTATION_X, 0, 0, Space.Self);
    }

    /// <summary>
    /// DMM and story model types get their own layer. Other players get a layer from camp and actor
    /// type, applied to children except the auto-target child, while the root stays on the
    /// other-player layer; m_mcc.goLayer skips the work when the layer is unchanged.
    /// </summary>
    public override void UpdateGameObjectLayer()
    {
        if (gameObject != null)
        {
            if (m_iModelType == GameConst.ROLE_TYPE_DMM)
            {
                gameObject.ApplyChildrenLayer(GameSetting.LAYER_VALUE_DMM_PLAYER, new int[] { GameSetting.LAYER_VALUE_AUTOTARGET });
                gameObject.layer = GameSetting.LAYER_VALUE_DMM_PLAYER;
                return;
            }
            else if (m_iModelType == GameConst.ROLE_TYPE_STORY)
            {
                gameObject.ApplyChildrenLayer(GameSetting.LAYER_VALUE_STORY_PLAYER, new int[] { GameSetting.LAYER_VALUE_AUTOTARGET });
                gameObject.layer = GameSetting.LAYER_VALUE_STORY_PLAYER;
                return;
            }

            int nLayer = WorldManager.singleton.GetOtherPlayerLayer(serverData.camp, serverData.actor_type);

            if (nLayer != m_mcc.goLayer)
            {
                gameObject.ApplyChildrenLayer(nLayer, new int[] { GameSetting.LAYER_VALUE_AUTOTARGET });
                gameObject.layer = GameSetting.LAYER_VALUE_OTHER_PLAYER;

                if (goDyingGameObject != null)
                {
                    // The dying helper object is put back on the default layer after the
                    // children's layers change.
                    goDyingGameObject.layer = GameSetting.LAYER_VALUE_DEFAULT;
                }
                m_mcc.goLayer = nLayer;
            }
        }
    }

    /// <summary>
    /// 更新
    /// </summary>
    public override void Update()
    {
        // Runs every frame. The spy head is repositioned when dead, then the rest runs only for an
        // active, living player: the C4 marker, a pending marker rebuild, spectator tips, logo
        // refreshes, LOD and skill alerts.
        base.Update();
        // 开启间谍模式
        if (WorldManager.singleton.isSpyModeOpen && m_spyHeadModle != null && !alive)
        {
            // In spy mode a dead player's spy head is moved to a fixed local height of 0.5.
            Vector3 pos = new Vector3(0.08f, 0.5f, 0.1f);
            m_spyHeadModle.transform.localPosition = pos;
        }

        if (!m_bIsActive || !alive)
            return;

        TipC4BombOnHead();

        // 更新LogoGO
        if (_data_updated)
        {
            setupLogoGO();
        }
        // Spectator tips are drawn only when battle info allows spectators and the view-battle
        // mode is on; playESGViewDirectionTip clears the flag after drawing.
        if (update_ESG_View && Singleton<PlayerBattleModel>.Instance.battle_info != null && Singleton<PlayerBattleModel>.Instance.battle_info.spectator_switch && WorldManager.singleton.isViewBattleModel)
        {
            playESGViewDirectionTip(true);
        }

        if (Camera.main != null
            && serverData != null && MainPlayer.singleton != null)
        {
            // While the main player's scout skill state is non-zero, 1 shows this player's marker
            // whatever its type and 2 hides it and then recomputes; both reset the timer. At state
            // 0 the marker is recomputed every 3 seconds.
            if (MainPlayer.singleton.ScoutSkillState != 0)
            {
                if (MainPlayer.singleton.ScoutSkillState == 1)
                {
                    // 技能开启
                    ShowLogoBySkill(true);
                }
                if (MainPlayer.singleton.ScoutSkillState == 2)
                {
                    // 技能关闭
                    ShowLogoBySkill(false);
                    UpdateLogo();
                }
                _last_time = Time.time;
            }
            else
            {
                //间隔一段时间刷新
                if (Time.time - _last_time >= 3f)
                {
                    _last_time = Time.time;
                    UpdateLogo();
                }
            }
        }

        // m_kLodManger is created in Init, so it exists throughout Update.
        m_kLodManger.Update();
        if (m_skillMgr != null)
            m_skillMgr.UpdateCheckAlert();
    }
    //更新logo显示状态
    public void UpdateLogo()
    {
        // Checks cases in order, and the first match returns: a dead main player hides both
        // markers, then zombie modes, the "hide" tag, team hero mode and spy mode, and last a
        // shared non-zero camp.
        if (MainPlayer.singleton != null && MainPlayer.singleton.serverData != null && !MainPlayer.singleton.alive)
        {
            //主角死了，所有显示都关闭
            ShowZombieLogo(false);
            ShowTeamerLogo(false);
            return;
        }
        // 生化对抗
        if (WorldManager.singleton.isZombieTypeModeOpen)
        {
            // 主角是人类，判断其他玩家是不是生化
            if (MainPlayer.singleton != null && MainPlayer.singleton.Camp == (int)ECamp.HUMAN)
            {
                // A human main player of either BioCommon king type sees the team marker on this
                // player.
                if (MainPlayer.singleton.serverData.actor_type == (int)EActorType.BioCommonManKing || MainPlayer.singleton.serverData.actor_type == (int)EActorType.BioCommonKing)
                {
                    ShowZombieLogo(false);
                    ShowTeamerLogo(true);
                    return;
                }
            }
            // 主角是生化，判断其他玩家是不是生化
            if (serverData.camp == (int)ECamp.HUMAN)
            {
                // When this player is a human of either BioCommon king type, the zombie marker is
                // shown instead of the team marker.
                if (serverData.actor_type == (int)EActorType.BioCommonManKing || serverData.actor_type == (int)EActorType.BioCommonKing)
                {
                    ShowZombieLogo(true);
                    ShowTeamerLogo(false);
                    return;
                }
            }
            // 判断是不是队友
            if (MainPlayer.singleton != null && MainPlayer.singleton.Camp == serverData.camp)
            {
                ShowZombieLogo(false);
                ShowTeamerLogo(true);
                return;
            }

            ShowZombieLogo(false);
            ShowTeamerLogo(false);
            return;
        }
        // In games tagged "hide", only a teammate sharing the main player's camp gets the team
        // marker, and camp 4 is excluded.
        if (WorldManager.singleton.CheckGameTags("hide"))
        {
            // 判断是不是队友
            if (MainPlayer.singleton != null && MainPlayer.singleton.serverData != null && MainPlayer.singleton.Camp == serverData.camp && MainPlayer.singleton.Camp != 4)
            {
                ShowTeamerLogo(true);
                return;
            }
            ShowTeamerLogo(false);
            return;
        }
        //英雄对抗模式
        if (WorldManager.singleton.isTeamHeroModeOpen)
        {
            ShowTeamHeroLogo(true);
            return;
        }
        if (WorldManager.singleton.isSpyModeOpen)
        {
            ShowSpyLogo(true);
            return;
        }
        // Camp 0 never counts as a team here, so two camp-0 players show no team marker.
        if (serverData.camp != 0 && MainPlayer.singleton != null && MainPlayer.singleton.serverData != null &&
            MainPlayer.singleton.Camp == serverData.camp)
        {
            // 判断是不是队友
            ShowTeamerLogo(true);
            return;
        }

    }

    //显示生化标志
    void ShowZombieLogo(bool isShow)
    {
        // Acts only when the current marker type is the zombie type, so calls for other types do
        // nothing.
        if (_logo_type == "LogoZombie")
        {
            playLogoUiDirectionTip(isShow);
        }
    }

    //显示队友图标
    void ShowTeamerLogo(bool isShow)
    {
        // Acts only when the current marker type is the team type.
        if (_logo_type == "LogoTeam")
        {
            playLogoUiDirectionTip(isShow);
        }
    }
    //显示间谍标志
    void ShowSpyLogo(bool isShow)
    {
        // Acts only when the current marker type is the spy type.
        if (_logo_type == "LogoSpy")
        {
            playLogoUiDirectionTip(isShow);
        }
    }

    //显示师徒队友标志
    void ShowTeamHeroLogo(bool isShow)
    {
        // Acts only when the current marker type is the team hero type.
        if (_logo_type == "LogoTeamHero")
        {
            playLogoUiDirectionTip(isShow);
        }
    }
    //显示技能活动的物体标志
    void ShowLogoBySkill(bool isShow)
    {
        // Unlike the typed filters, the scout skill shows or hides the marker whatever type is
        // current.
        playLogoUiDirectionTip(isShow);
    }

    //generate logo display type according to battle  type
    public void setupLogoGO()
    {
        // Sets _logo_type from the mode flags and the player's camp and actor type, then shows the
        // marker; nothing is done without server data, a main player or a transform.
        if (serverData == null || MainPlayer.singleton == null || transform == null)
        {
            return;
        }

        // Cleared first, so a case that matches nothing leaves no marker.
        _logo_type = "";
        if (WorldManager.singleton.isZombieTypeModeOpen)
        {
            if (serverData.camp == (int)ECamp.HUMAN)
            {
                if (serverData.actor_type == (int)EActorType.BioCommonManKing || serverData.actor_type == (int)EActorType.BioCommonKing)
                {
                    _logo_type = "LogoZombie";
                    // If the model or head bone is not ready yet, _data_updated stays true, so
                    // Update tries again on the next frame.
                    if (gameObject == null || m_transBipHead == null)
                    {
                        return;
                    }
                    playLogoUiDirectionTip(true);
                    _last_time = 0;
                    _data_updated = false;
                    return;
                }
            }
            // In zombie modes any player with a non-zero camp gets the team type, which is drawn
            // by the common code at the end.
            if (serverData.camp != 0)
                _logo_type = "LogoTeam";
        }
        else if (WorldManager.singleton.isBigHeadModeOpen || WorldManager.singleton.isDotaModeOpen)
        {
            // Big head and Dota modes mark only the king and hero actor types; others get no
            // marker.
            if (serverData.actor_type == (int)EActorType.ThroneKing)
            {
                _logo_type = "LogoBigHeadKing";
            }
            else if (serverData.actor_type == (int)EActorType.Hero)
            {
                _logo_type = "LogoBigHeadHero";
            }
        }
        //英雄对抗模式
        else if (WorldManager.singleton.isTeamHeroModeOpen)
        {
            if (serverData.actor_type == (int)EActorType.TeamHeroKing)
            {
                _logo_type = "LogoTeamHero";
            }
            else
            {
                // A non-king player gets the team hero marker only when it shares a non-zero camp
                // with the main player.
                if (serverData.camp != 0 && serverData.camp == MainPlayer.singleton.Camp)
                    _logo_type = "LogoTeamHero";
            }
        }
        //生存夺宝模式
        else if (WorldManager.singleton.isTreasure && RobTreasureBehavior.singleton != null &&
            RobTreasureBehavior.singleton.HasTreasure(PlayerId) && isAlive)
        {
            // In treasure mode, a living player holding treasure gets the treasure marker.
            _logo_type = "LogoTreasure";
        }
        else
        {
            // The default case gives a team marker to a shared non-zero camp, or a spy marker to
            // an enemy Agent in spy mode.
            if (serverData.camp != 0 && serverData.camp == MainPlayer.singleton.Camp)
            {
                _logo_type = "LogoTeam";
            }
            else if(WorldManager.singleton.isSpyModeOpen && serverData.actor_type == (int)EActorType.Agent)
            {
                // 间谍模式
                _logo_type = "LogoSpy";
            }
        }

        // With no marker type, the marker is hidden and the flag cleared, so Update stops calling
        // this until new data arrives.
        if (string.IsNullOrEmpty(_logo_type))
        {
            playLogoUiDirectionTip(false);
            _data_updated = false;
            return;
        }

        // Without a model or head bone the flag stays set, so the next Update retries.
        if (gameObject == null || m_transBipHead == null)
            return;

        playLogoUiDirectionTip(true);
        _last_time = 0;
        _data_updated = false;
    }

    /// <summary>
    /// ShowHp is compared with the watched player, or the main player when no player is watched.
    /// For example, with ShowHp 2 and both players in the same camp, no bar is shown and any
    /// existing bar is stopped.
    /// </summary>
    void ShowHpBar(bool isShow)
    {
        if (isShow)
        {
            //是否显示血条 0-不显示 1-仅队友 2-仅敌方 3-双方
            BasePlayer p = (WorldManager.singleton.curPlayer == null) ? MainPlayer.singleton : WorldManager.singleton.curPlayer;
            if (WorldManager.singleton.gameRuleLine.ShowHp == 3 ||
                (WorldManager.singleton.gameRuleLine.ShowHp == 2
                && p != null && Camp != p.Camp) ||
                (WorldManager.singleton.gameRuleLine.ShowHp == 1
                && p != null && Camp == p.Camp && serverData != null && serverData.actor_type == (int)EActorType.HUMAN))
            {
                // The bar is created once and reused; later calls only play or stop it.
                if (m_hpBar == null)
                {
                    m_hpBar = UIHpBar.Create();
                    m_hpBar.BindPlayer(this);
                }

                // Played at the head slot, lifted by 0.13 times the head scale; SetHeadScale uses
                // 0.18 when it changes the scale while the bar is playing.
                m_hpBar.Play(headSlot, new Vector3(0, 0.13f * m_headScale, 0));
                return;
            }
        }

        if (m_hpBar != null)
            m_hpBar.Stop();

    }

    /// <summary>
    /// The red fade runs only when god mode actually changes, before base records the new value.
    /// </summary>
    protected override void GodMode(bool value)
    {
        // 恢复
        if (value != m_bIsGodMode)
        {
            FadeColor(value, Color.red);
        }

        base.GodMode(value);
    }

    public void FadeColor(bool value, Color color)
    {
        if (m_colorFade == null)
            return;

        m_colorFade.Run(value, color);
    }

    /// <summary>
    /// Works only for a skinned mesh renderer, and skips the write when the quality already
    /// matches.
    /// </summary>
    public void SetBoneWeight(SkinQuality weight)
    {
        if (m_renderer != null && m_renderer is SkinnedMeshRenderer)
        {
            SkinnedMeshRenderer tempSkunnedRender = m_renderer as SkinnedMeshRenderer;
            if (tempSkunnedRender.quality != weight)
                tempSkunnedRender.quality = weight;
        }
    }

    public override Transform headSlot
    {
        get
        {
            return m_transHeadSlot;
        }
    }

    // 打开关闭碰撞盒
    public void EnableCC(bool ok)
    {
        // The sense is inverted: enabling turns the trigger off, so the capsule blocks; disabling
        // makes it a trigger that passes through.
        if (m_cc != null)
        {
            m_cc.isTrigger = !ok;
        }
    }

    internal override void UseSkill(toc_fight_use_skill proto)
    {
        if (m_skillMgr != null)
            m_skillMgr.OPUseSkill(proto.skill_id, proto.pos, proto.target_ids, proto.skill_param, proto.tauntedPlayerId);
    }

    /// <summary>
    /// Sets the trigger flag on every bone collider whatever their count; the force argument is not
    /// read here.
    /// </summary>
    public void EnableBodyPartTrigger(bool value, bool force)
    {
        if (m_arrBodyPartCollider == null)
            return;
        for (int i = 0; i < m_arrBodyPartCollider.Length; ++i)
        {
            if (m_arrBodyPartCollider[i] != null)
            {
                m_arrBodyPartCollider[i].isTrigger = value;
            }
            else
            {
                Logger.Warning("EnableBodyPartCollider collider null err, player:" + PlayerName + "  i:" + i + "  set value:" + value);
            }
        }
    }

    /// <summary>
    /// Without force it acts only when the bone collider count is above OptimizeRoleColliderNum,
    /// the case in which SetGO disabled them all. A null entry is logged and skipped.
    /// </summary>
    public override void EnableBodyPartCollider(bool value, bool force)
    {
        if (m_arrBodyPartCollider == null)
            return;

        if (!force && m_arrBodyPartCollider.Length <= GlobalConfig.gameSetting.OptimizeRoleColliderNum)
            return;

        for (int i = 0; i < m_arrBodyPartCollider.Length; ++i)
        {
            if (m_arrBodyPartCollider[i] != null)
            {
                m_arrBodyPartCollider[i].enabled = value;
            }
            else
            {
                Logger.Warning("EnableBodyPartCollider collider null err, player:" + PlayerName + "  i:" + i + "  set value:" + value);
            }
        }
    }

    public bool isEnemy
    {
        get
        {
            // A player counts as an enemy when there is no main player, the camps differ, or its
            // camp is 0.
            if (MainPlayer.singleton == null ||
                MainPlayer.singleton.Camp != Camp ||
                Camp == 0)
            {
                return true;
            }

            return false;
        }
    }

    public Transform transSpine
    {
        get
        {
            return m_transSpine;
        }
    }
    public Transform transChest
    {
        get
        {
            return m_transChest;
        }
    }

    public Transform transBipHead
    {
        get
        {
            return m_transBipHead;
        }
    }

    /// <summary>
    /// Moves the player to pos and turns it about y to face targetPos on the horizontal plane.
    /// </summary>
    public void LockKillPos(Vector3 pos, Vector3 targetPos, float time)
    {
        if (m_kTrans == null)
            return;
        m_kTrans.position = pos;

        Vector3 dir = targetPos - pos;
        dir.y = 0.0f;
        m_kTrans.localEulerAngles = new Vector3(0.0f, ExtendFuncHelper.Angle2(Vector3.forward, dir), 0.0f);
    }

    public void ReleaseLockPos()
    {

    }

    public Dictionary<string, List<Vector3>> colliderInfo
    {
        get { return m_dicColliderInfo; }
    }

    /// <summary>
    /// Sets the trigger flag directly, the opposite of EnableCC: passing true makes the capsule a
    /// trigger.
    /// </summary>
    public void TurnColliderTrigger(bool on)
    {
        if (m_cc != null)
        {
            m_cc.isTrigger = on;
        }
    }

    internal override void OnData_ActorProp(toc_fight_actorprop proto)
    {
        base.OnData_ActorProp(proto);
        // After base applies the properties, the weapon awaken properties are updated and, once a
        // model exists, the current weapon is attached again with sameSwitch set, so a changed
        // weapon is reattached even when its ID is the same.
        localPlayerData.UpdateLocalWeaponAwakenProps(proto.awaken_props);
        if (gameObject != null)
        {
            string weaponID = m_kServerData.propWeapon(EActorProp.cur_weapon_id);
            if (!String.IsNullOrEmpty(weaponID))
                SwitchWeapon(weaponID, false, false, true);
        }
    }

    internal override void OnData_ActorData(p_fight_role proto)
    {
        base.OnData_ActorData(proto);
    }

    internal override void OnData_ActorState(p_actor_state_toc state)
    {
        // The change check runs before base applies the new state, so a new camp or state forces
        // markers and spectator tips to refresh.
        if (serverData == null || serverData.camp != state.camp || serverData.state != state.state)
        {
            _last_time = 0;
            _data_updated = true;
            update_ESG_View = true;
        }

        base.OnData_ActorState(state);

        // The same 1000 ms buff as in LoadRes is added when a bio general type becomes alive on a
        // changed model.
        if (state.actor_type == (int)EActorType.BioGeneralKing || state.actor_type == (int)EActorType.BioGeneral)
        {
            if (state.state == (int)EPlayerState.PS_Live)
            {
                if (m_strModelPre != m_strModel)
                {
                    p_actor_buff_toc proto = new p_actor_buff_toc();
                    proto.buff_id = 800025;
                    proto.start_time = (int)((Time.realtimeSinceStartup - WorldManager.singleton.StartTime) * 1000);
                    proto.end_time = proto.start_time + 1000;
                    m_kBM.AddBuff(proto);
                }
            }
        }

        // The layer depends on camp and actor type, which this state update may have changed.
        UpdateGameObjectLayer();
    }

    public override void SetActorType(int actorType)
    {
        base.SetActorType(actorType);

        _data_updated = true;
        update_ESG_View = true;
    }

    public override bool SwitchWeapon(string strWeaponID, bool bSendMsg, bool sameSwitch = false, bool delaySendMsg = true)
    {
        // Switching to the weapon already held is treated as done unless sameSwitch asks for a
        // forced reattach.
        if (!sameSwitch && curWeapon != null && curWeapon.weaponId == strWeaponID)
            return true;

        // The base always receives true for delaySendMsg, whatever the caller passed.
        if (!base.SwitchWeapon(strWeaponID, bSendMsg, sameSwitch, true))
            return false;

        // 切换武器的时候需要
        if (isGirl)
        {
            m_kPlayerAniController.SetTrigger("brestSwitch");
        }

        return true;
    }

    public override void WeaponAttachComplete()
    {
        base.WeaponAttachComplete();

        // Runs after base; a player released while the weapon was attaching gets no layer or
        // animation changes.
        if (released)
            return;

        if (curWeapon != null)
        {
            // The weapon is put on the other-player layer so it renders with the body.
            curWeapon.SetLayer(GameSetting.LAYER_VALUE_OTHER_PLAYER);
        }

        if (!isSwitchFPV)
            m_kPlayerAniController.Play(curWeapon.weaponConfigLine.OPSwitchAni);
    }

    public override void OnReloadAmmoComplete()
    {
        base.OnReloadAmmoComplete();
    }

    internal override void ReloadAmmo2(toc_fight_reload arg)
    {
        // A released player ignores reloads; the reload is handed to the current weapon when there
        // is one.
        if (released)
            return;

        if (curWeapon != null)
        {
            curWeapon.ReloadAmmo2(arg);
            // 换弹
            if (isGirl)
            {
                m_kPlayerAniController.SetTrigger("brestReload");
            }
        }
    }

    /// <summary>
    /// The fire message goes to the current weapon; with no weapon it is ignored.
    /// </summary>
    internal override void Fire2(toc_fight_fire arg)
    {
        if (curWeapon != null)
        {
            curWeapon.Fire2(arg);
            // 开火
            if (isGirl)
            {
                m_kPlayerAniController.SetTrigger("brestFire");
            }
        }
    }

    internal override void Atk(toc_fight_atk proto)
    {
        // Gun fire effects play first, whichever weapon then handles the attack.
        if (curWeapon is WeaponGun)
        {
            var w = curWeapon as WeaponGun;
            w.PlayOpWeaponFire();
        }

        // Sub-weapon attack types go to the sub-weapon and all others to the current weapon;
        // player_atk is dispatched only when a weapon took the attack.
        if (WeaponAtkTypeUtil.IsSubWeaponType(proto.atkType))
        {
            if (subWeapon != null)
            {
                subWeapon.Atk(proto);
                // 开火
                if (isGirl)
                {
                    m_kPlayerAniController.SetTrigger("brestFire");
                }
                GameDispatcher.Dispatch<BasePlayer>("player_atk", this);
            }
        }
        else if (curWeapon != null)
        {
            curWeapon.Atk(proto);
            // 开火
            if (isGirl)
            {
                m_kPlayerAniController.SetTrigger("brestFire");
            }
            GameDispatcher.Dispatch<BasePlayer>("player_atk", this);
        }
    }

    /// <summary>
    /// Draws a flashing red point with the player's name, created on first use. The interval is
    /// configured in milliseconds and converted to seconds: 1500 becomes 1.5.
    /// </summary>
    public void ShowPosFlashingUI(bool isPlay)
    {
        if (uiFlashingShowPos == null)
        {
            if (isPlay)
                uiFlashingShowPos = UIThroughTheWall.createUI();
        }
        if (isPlay)
        {
            float interval = (float)ConfigMisc.GetInt("arena_flashing_interval") / 1000;
            int distance = ConfigMisc.GetInt("arena_visible_range");
            ThroughTheWallProp param = new ThroughTheWallProp();
            param.interval = interval;
            param.distance = distance;
            param.msg = this.PlayerName;
            param.textPos = new Vector2(0, 40);
            TextProp tprop = new TextProp();
            tprop.fontSize = 20;
            tprop.rect = new RectTransformProp();
            tprop.rect.scale = new Vector3(1, 1, 1);
            param.textProp = tprop;
            uiFlashingShowPos.play("Battle", "red_point", this.transform, new Vector3(0, 1.7f, 0), param);
        }
        else
        {
            if (uiFlashingShowPos != null)
            {
                uiFlashingShowPos.stop();
            }
        }
    }
    /// <summary>
    /// True only while the flashing tip exists and is playing.
    /// </summary>
    public bool isShowPosFlashingUI
    {
        get
        {
            return this.uiFlashingShowPos != null && this.uiFlashingShowPos.isPlaying;
        }
    }

    /// <summary>
    /// Shows the downed state only to players in the same camp as the watched player: it hides the
    /// zombie marker and HP bar, shows the rescue countdown, adds a rescue trigger and loads the
    /// help effect.
    /// </summary>
    public void doDying()
    {
        BasePlayer curPlayer = WorldManager.singleton.curPlayer;
        if (curPlayer == null || curPlayer.Camp != Camp)
            return;

        // 死亡状态下，右方不能看到自己的血条和徽章
        ShowZombieLogo(false);
        ShowHpBar(false);

        if (null == goDyingGameObject)
        {
            if (null == m_kTrans)
            {
                return;
            }

            // An existing "goDyingGameObject" child, such as one on a reused model, is taken over
            // instead of a second one being made.
            Transform _trans = m_kTrans.Find("goDyingGameObject");
            if (null == _trans)
            {
                goDyingGameObject = new GameObject("goDyingGameObject");
                goDyingGameObject.transform.SetParent(m_kTrans, false);
                goDyingGameObject.layer = GameSetting.LAYER_VALUE_DEFAULT;
            }
            else
            {
                goDyingGameObject = _trans.gameObject;
            }
        }
        else
        {
            ExtendFuncHelper.TrySetActive(goDyingGameObject, true);
        }

        // An existing rescue tip is re-enabled and its countdown restarted; otherwise the sprite
        // is loaded and the tip is built in the callback, provided the model and helper object
        // still exist.
        if (null != uiDirectionTip)
        {
            uiDirectionTip.enabled = true;
            uiDirectionTip.ForceHide(false);
            uiDirectionTip.ShowDownTimer(RESCUE_WAIT_TIME_SEC);
        }
        else
        {
            string _atlasLabel = "Battle";
            string _spriteName = "plus";
            ResourceManager.LoadSprite(_atlasLabel, _spriteName, (sp) =>
            {
                if (null == gameObject || null == goDyingGameObject) return;
                uiDirectionTip = goDyingGameObject.AddMissingComponent<UIRescueTip>();
                uiDirectionTip.SetTipSprite(sp, true);
                uiDirectionTip.AroundScreen(true);
                uiDirectionTip.SetPosAndScale(new Vector3(0f, 100f, 0f), new Vector3(0.5f, 0.5f, 1.0f), Vector3.zero);
                uiDirectionTip.SetPosAndScale2(new Vector3(-8f, 200f, 0f), new Vector3(18f, 200f, 0f), new Vector3(2f, 2f, 1f));
                uiDirectionTip.ShowDownTimer(RESCUE_WAIT_TIME_SEC);
            });
        }

        // If the help effect already exists, the trigger and effect are already set up, so it is
        // only reactivated.
        if (null != goDyingEffect)
        {
            ExtendFuncHelper.TrySetActive(goDyingEffect, true);
            return;
        }

        // A one-unit trigger sphere with a PointTriggerEvent of type "Rescue", carrying this
        // player's ID, marks where rescuers can act.
        spCollider = goDyingGameObject.AddMissingComponent<SphereCollider>();
        spCollider.center = new Vector3(0f, 0.5f, 0f);
        spCollider.radius = 1.0f;
        spCollider.isTrigger = true;
        pointTriggerScript = goDyingGameObject.AddMissingComponent<PointTriggerEvent>();
        pointTriggerScript.type = "Rescue";
        pointTriggerScript.id = this.PlayerId;

        // The help effect loads asynchronously and is parented to the helper object when it
        // arrives, unless the model has gone.
        string szPath = "Effect/help";
        ResourceManager.LoadBattlePrefab(szPath, (GameObject go, uint crc) =>
        {
            if (go == null || gameObject == null) return;

            goDyingEffect = go as GameObject;
            go.transform.SetParent(goDyingGameObject.transform, false);
        });
    }

    /// <summary>
    /// When hiding, the tip is stopped only if it exists. When showing, it is created on demand and
    /// played above the dying helper object, or not at all if that object does not exist.
    /// </summary>
    void playRescuingTip(bool isShow)
    {
        if (isShow == false)
        {
            if (rescuingTip != null)
            {
                rescuingTip.stop();
                return;
            }
        }
        else
        {
            if (rescuingTip == null)
            {
                rescuingTip = UIThroughTheWall.createUI();
            }

            ThroughTheWallProp param = new ThroughTheWallProp();
            param.isTweenPos = true;

            if (goDyingGameObject == null)
                return;

            rescuingTip.play("Battle", "rescuing", goDyingGameObject.transform, new Vector3(0,1.2f,0),param);
        }
    }

    /// <summary>
    /// Removes every part of the downed display: flashing tip, rescue tip, rescuing tip, help
    /// effect and helper object.
    /// </summary>
    void HideRescue()
    {
        ShowPosFlashingUI(false);
        if (uiDirectionTip != null)
        {
            uiDirectionTip.enabled = false;
        }
        playRescuingTip(false);
        if (goDyingEffect != null)
        {
            ExtendFuncHelper.TrySetActive(goDyingEffect, false);
        }

        if (goDyingGameObject != null)
        {
            ExtendFuncHelper.TrySetActive(goDyingGameObject, false);
        }
    }

    public override void SetActive(bool value)
    {
        // The capsule and auto-target collider follow the active state, so an inactive player
        // cannot be hit or auto-targeted.
        base.SetActive(value);
        if (m_cc != null)
            m_cc.enabled = value;

        if (m_autoTargetCollider != null)
            m_autoTargetCollider.enabled = value;

        // Bone collider sets within OptimizeRoleColliderNum are re-enabled on activation with
        // force; larger sets stay as they are.
        if(value && m_arrBodyPartCollider.Length <= GlobalConfig.gameSetting.OptimizeRoleColliderNum)
            EnableBodyPartCollider(true, true);

        if (m_kPlayerAniController != null)
            m_kPlayerAniController.SetSpeed(1.0f);

        if (!value)
        {
            // Deactivation also hides the rescue display and drops LOD to level 0.
            HideRescue();
            if (m_kLodManger != null)
            {
                m_kLodManger.SetLodLevel(0);
            }
        }
    }

    internal override void Behit(p_hit_info_toc hitInfo, BasePlayer kAttacker = null, Vector3 hitPos = default(Vector3), int skillId = 0, object arg = null)
    {

        // The damage is taken before base applies the new life. For example, life 100 and
        // hitInfo.life 70 give 30.
        int hitLife = m_kServerData.life - hitInfo.life;

        base.Behit(hitInfo, kAttacker, hitPos);

        if (!serverData.alive)
            return;

        // Hit animation and blood play only for a living player who actually lost life.
        if (hitLife > 0)
        {
            // 受击动作-----------------
            m_kPlayerAniController.SetTrigger("behit");

            // 局内士兵受击粒子----------------------
            if (m_kTrans != null && isRendererVisible && !this.isMaxBloodEffect)
            {
                // Blood needs a visible renderer under the blood effect cap, and is not played
                // here when the attacker is the main player.
                if (kAttacker == null || MainPlayer.singleton == null ||
                    kAttacker.PlayerId != MainPlayer.singleton.PlayerId)
                {
                    // The hit point is kept in local space and turned into world space inside the
                    // callback, so it follows any movement before the effect arrives.
                    Vector3 _hitPos = new Vector3(0, height * 0.5f, 0);
                    var effectName = EffectManager.GetPlayerHitEffect(hitInfo.bodyPart);
                    // The counter rises now and falls in the effect's completion callback, so it
                    // tracks blood effects still alive. If the effect never completes, the count
                    // stays raised. A missing hit effect plays nothing and is not counted.
                    if (string.IsNullOrEmpty(effectName))
                        return;
                    this.m_bloodEffectNum++;
                    EffectManager.singleton.GetEffect<EffectTimeout>(effectName, (kEffect) =>
                    {
                        // 死亡后取不到
                        if (m_kTrans == null)
                            return;
                        Vector3 _pos = m_kTrans.localToWorldMatrix.MultiplyPoint(_hitPos);
                        kEffect.Attach(_pos, Vector3.zero);
                        kEffect.SetTimeOut(-1f);
                        kEffect.Play();
                        kEffect.SetCompleteCallBack(null, (param) =>
                        {
                            this.m_bloodEffectNum--;
                        });
                    });
                }
            }
        }
    }

    public override void Die(BasePlayer killer, int weapon, int hitPart = (int)EShotBodyPart.EPBP_BODY, Vector3 bulletDir = default(Vector3), Vector3 diePos = default(Vector3), Vector3 killerPos = default(Vector3))
    {
        base.Die(killer, weapon, hitPart, bulletDir, diePos, killerPos);

        ConfigItemRoleLine configDatarole = ConfigManager.GetConfig<ConfigItemRole>().GetLine(RoleId);
        // For a BOSS role, the HP bars are removed from both score panels, and the background
        // music is stopped when either panel has no bosses left.
        if (configDatarole != null && configDatarole.SubType == "BOSS")
        {
            PanelBattleSurvivalScore.TryDeleteBossHPBar(this);
            if (PanelBattleSurvivalScore.listBoss.Count == 0)
                AudioManager.PlayBgMusic(null);
			
			PanelBattleDotaScore.TryDeleteBossHPBar(this);
            if (PanelBattleDotaScore.listBossRight.Count == 0)
                AudioManager.PlayBgMusic(null);
        }

        // player_detach is dispatched, and the flashing and spectator tips are hidden.
        GameDispatcher.Dispatch<BasePlayer>("player_detach", this);

        ShowPosFlashingUI(false);
        playESGViewDirectionTip(false);

        if (gameObject != null)
        {
            if (m_posTweener != null)
            {
                m_posTweener.enabled = false;
            }

            // If the scene camera is attached to this player, its controller stops and the camera
            // moves to the death view.
            if (m_transSceneCameraSlot != null && m_transSceneCameraSlot.childCount == 1)
            {
                if (SceneCameraController.singleton != null)
                    SceneCameraController.singleton.StopControl();

                FollowedPartnerDead(killer);
            }

            // The center is taken before FallOnTheGround, so the death effect plays at the
            // pre-fall position.
            Vector3 effectPos = centerPos;

            FallOnTheGround();

            if (m_cc != null)
                m_cc.enabled = false;

            if (m_configData.SubType == GameConst.ITEMS_SUBTYPE_OBJECT)
            {
                AudioManager.PlayFightUISound("hideFound", false, 1, "");
            }

            // 死亡后会有死亡特效优先死亡预设死亡特效，没有的情况再执行死亡动作
            if (!string.IsNullOrEmpty(m_configData.DieEffect))
            {
                // A configured death effect replaces the death animation; without one, a death
                // animation is chosen from the killer's position, the weapon's die type, posture
                // and whether the hit was to the head.
                EffectManager.singleton.GetEffect<EffectTimeout>(m_configData.DieEffect,
                    effect =>
                    {
                        effect.Attach(effectPos, Vector3.zero);
                        effect.SetTimeOut(-1f);
                        effect.Play();
                    });
            }
            else
            {
                ConfigItemWeaponLine weaponConfig = ConfigManager.GetConfig<ConfigItemWeapon>().GetLine(weapon);
                // An unknown weapon uses die animation type 1.
                int nDieAniType = (weaponConfig == null) ? 1 : weaponConfig.DieAniType;
                Vector3 kPos = killer == null ? Vector3.zero : killer.position;
                m_kPlayerAniController.EnableUpBodyLayer(false);
                string aniName = GetOpModelIsSimpleDeadAni() ?
                    AniConst.GetSimpleDeadAni(m_kTrans.forward, m_kTrans.position, kPos, status.stand) :
                    AniConst.GetPlayerDeadAni(m_kTrans.forward, m_kTrans.position, kPos, nDieAniType, status.stand, hitPart == (int)EShotBodyPart.EPBP_HEAD);
                m_kPlayerAniController.SetSpeed(0.75f);
                m_kPlayerAniController.Play(aniName);
            }

            // Snaps the body to the nearest diagonal against the bullet. The bullet's angle
            // relative to facing, plus 45, is reduced to its 90-degree band's offset. For example,
            // facing at 0 and a bullet at 100 degrees give 145, which falls in [90,180) and yields
            // 10, so the body turns by -10 degrees.
            float myDamageAngle = Mathf.Atan2(m_kTrans.forward.z, m_kTrans.forward.x);
            float bulletAngle = Mathf.Atan2(bulletDir.z, bulletDir.x);
            float angle = (bulletAngle - myDamageAngle) * 180 / (float)Math.PI + 45;
            angle = (angle + 360) % 360;
            float rotateAngle = 0;
            if (angle >= 0 && angle < 90)
            {
                rotateAngle = angle - 45; //45 - 45 = 0;
            }
            else if (angle >= 90 && angle < 180)
            {
                rotateAngle = angle - 135; // 135 - 135 = 0;
            }
            else if (angle >= 180 && angle < 270)
            {
                rotateAngle = angle - 225; //225 - 225 = 0;
            }
            else if (angle >= 270 && angle < 360)
            {
                rotateAngle = angle - 315; //315 - 315 = 0;
            }
            transform.localRotation = Quaternion.Euler(m_kTrans.rotation.eulerAngles + new Vector3(0f, -rotateAngle, 0f));
        }

        // State is cleared after all death handling, whether or not a model existed.
        ClearState();
    }

    protected override void Lock()
    {
        // When the scene camera is attached to this player, it is detached before locking and the
        // flag is set so Revive attaches it again.
        if (m_transSceneCameraSlot != null && m_transSceneCameraSlot.childCount == 1)
        {
            if (SceneCameraController.singleton != null)
                SceneCameraController.singleton.StopControl();

            if (m_transSceneCameraSlot.childCount > 0)
            {
                Transform camTrans = m_transSceneCameraSlot.GetChild(0);
                camTrans.SetParent(null);
            }

            m_isReAttachedCamera = true;
            Logger.Warning("OtherPlayer Lock, SceneCamera");
        }

        base.Lock();
    }

    protected override void Revive(bool dataRevive)
    {
        // The revive effect plays only for a revive from server data, and only when the role
        // config names one.
        if (!string.IsNullOrEmpty(m_configData.ReviveEffect))
        {
            if (dataRevive) // 如果是数据复活 才播放复活特效
            {
                EffectManager.singleton.GetEffect<EffectTimeout>(m_configData.ReviveEffect, effect =>
                {
                    effect.Attach(centerPos, Vector3.zero);
                    effect.SetTimeOut(-1f);
                    effect.Play();
                });
            }
        }

        // The rescue display, fly effects and body effects are cleared before base revives the
        // player.
        HideRescue();

        ConfigItemRoleLine configDatarole = ConfigManager.GetConfig<ConfigItemRole>().GetLine(RoleId);

        m_kWidgetManager.ShowAllFlyEffect(false);
        ShowAllEffect(false);
        // A BOSS role gets its HP bar back: in the Dota panel in Dota mode, otherwise in the
        // survival panel.
        if (configDatarole != null && configDatarole.SubType == "BOSS")
        {
			if(null != WorldManager.singleton && WorldManager.singleton.isDotaModeOpen)
			{
				PanelBattleDotaScore.TryAddBossHPBar(this);
			}
			else
			{
				PanelBattleSurvivalScore.TryAddBossHPBar(this);
			}
        }
        GameDispatcher.Dispatch<BasePlayer>("player_attach", this);

        base.Revive(dataRevive);
        // The body is restored only when a model exists and the view has not switched to first
        // person: markers, HP bar, capsule, upper-body layer, animation speed, posture and weapon.
        if (gameObject != null && !isSwitchFPV)
        {
            ShowZombieLogo(true);
            ShowHpBar(true);

            if (m_cc != null)
                m_cc.enabled = true;
            m_kPlayerAniController.EnableUpBodyLayer(true);
            m_kPlayerAniController.SetSpeed(1.0f);
            if (status.crouch)
            {
                Crouch();
            }
            else
            {
                Stand(false, false);
            }

            SwitchWeapon(serverData.propWeapon(EActorProp.cur_weapon_id), false, true, true);

            // Puts the scene camera back if Lock or LoadRes recorded that it had been attached.
            if (m_isReAttachedCamera)
            {
                AttachSceneCamera();
            }
        }
    }

    public override void Crouch()
    {
        // Ignored when dead; otherwise it sets the crouch animation and the crouched height.
        if (!alive)
            return;

        base.Crouch();

        m_kPlayerAniController.SetBool("crouch", true);
        m_kPlayerAniController.Play("crouch");
        height = GetPlayerHeightCrouch();


        if (m_cc != null)
        {
            m_cc.height = height;

            // The capsule center scales by crouch height over standing height. For example, 1.2
            // over 1.8 gives 0.667, which lowers the center by a third.
            float scale = GetPlayerHeightCrouch() / GetPlayerHeightStand();
            m_cc.center = (GetPlayerCenter() + new Vector3(0, GameSetting.PLAYER_CHARACTERCONTROLLER_CENTER_OFFSET, 0)) * scale;
        }

        UpdateHeadSlotPos();

    }

    public override void Fly()
    {
        if (!alive)
            return;

        base.Fly();
        // Fly effects on widgets and the body follow the base fly status.
        m_kWidgetManager.ShowAllFlyEffect(m_kStatus.fly);
        ShowAllEffect(m_kStatus.fly);
        m_kPlayerAniController.SetBool("fly", true);
        m_kPlayerAniController.Play("fly");
    }

    public override void Stand(bool bSend2Server = false, bool bNeedGrounded = true)
    {
        // Ignored when dead. The capsule goes back to standing height and center, the fly effects
        // follow the fly status, and the head slot moves.
        if (!alive)
            return;

        base.Stand(bSend2Server, bNeedGrounded);
        m_kWidgetManager.ShowAllFlyEffect(m_kStatus.fly);
        ShowAllEffect(m_kStatus.fly);
        m_kPlayerAniController.SetBool("crouch", false);
        m_kPlayerAniController.Play("stand");

        height = GetPlayerHeightStand();
        if (m_cc != null)
        {
            m_cc.height = GetPlayerHeightStand();
            m_cc.center = GetPlayerCenter() + new Vector3(0, GameSetting.PLAYER_CHARACTERCONTROLLER_CENTER_OFFSET, 0);
        }

        UpdateHeadSlotPos();
    }

    public override void PowerOn()
    {
        if (!alive)
            return;
    }

    /// <summary>
    /// 生化炸弹判定显示逻辑
    /// </summary>
    public void TipC4BombOnHead()
    {
        // A bomb carrier marker shows only in explode mode, only on the current bomb holder, and
        // only to a main player in the BIO camp; every other case hides it.
        if (MainPlayer.singleton == null || headSlot == null)
            return;

        if (!WorldManager.singleton.isExplodeModeOpen)
            return;

        if (Singleton<PlayerBattleModel>.Instance.bombHolder == this.PlayerId)
        {
            if (MainPlayer.singleton.Camp == (int)ECamp.BIO)
            {
                if (gameObject == null || m_transBipHead == null)
                {
                    return;
                }
                playC4UiDirectionTip(true);
                return;
            }
        }

        playC4UiDirectionTip(false);
    }
	
	/// <summary>
	/// C4Boom的按钮特效
	/// </summary>
    private void playC4UiDirectionTip(bool isShow)
    {
        // Hiding only stops an existing tip. Showing creates it on demand and plays it 0.3 above
        // the head bone.
        if (isShow == false)
        {
            if (c4UiDirectionTip != null)
            {
                c4UiDirectionTip.stop();
                return;
            }
        }
        else
        {
            if (c4UiDirectionTip == null)
            {
                c4UiDirectionTip = UIThroughTheWall.createUI();
            }

            c4UiDirectionTip.play("Battle", "logo_bomb", m_transBipHead, new Vector3(0, 0.3f, 0));
        }
    }



    /// <summary>
    /// 显示队友或敌方标志
    /// </summary>
    private void playLogoUiDirectionTip(bool isShow)
    {
        // Hiding stops any existing marker. Showing needs a model and head bone, stops any marker
        // already playing, then picks the sprite and anchor for _logo_type; team, spy and
        // unmatched types go through ShowRelationshipDrectionTip.
        if (isShow == false)
        {
            if (logoUiDirectionTip != null)
            {
                logoUiDirectionTip.stop();
                return;
            }
        }
        else
        {
            if (gameObject == null || m_transBipHead == null)
            {
                return;
            }

            // 清理上一个已经存在的头像
            if (logoUiDirectionTip == null)
            {
                logoUiDirectionTip = UIThroughTheWall.createUI();
            }
            else
            {
                logoUiDirectionTip.stop();
            }

            if (_logo_type == "LogoZombie")
            {
                logoUiDirectionTip.play("Battle", "logo_matrix", m_transBipHead, new Vector3(0, 0.3f, 0));
            }
            //以下是新加的个性化logo代码
            else if (_logo_type == "LogoBigHeadKing")
            {
                logoUiDirectionTip.play("Battle", "big_head_king_icon", headSlot, new Vector3(0, 1, 0));
            }
            else if (_logo_type == "LogoBigHeadHero")
            {
                logoUiDirectionTip.play("Battle", "big_head_hero_icon", headSlot, new Vector3(0, 1, 0));
            }
            else if (_logo_type == "LogoTeamHero")
            {
                // A hero with no info or level 0 falls back to the relationship marker; otherwise
                // the icon colour follows the camp, and stars show the hero level.
                TeamHeroInfo info = TeamHeroBehaviour.singleton.GetTeamHeroInfo(PlayerId);
                int teamHeroLevel = info == null ? 0 : info.heroLevel;
                if (teamHeroLevel > 0)
                {
                    if (Camp == (int)ECamp.WEST)
                    {
                        logoUiDirectionTip.play("Battle", "head_icon_hero_orange", headSlot, new Vector3(0, 0.3f, 0),
                            new ThroughTheWallProp() { starLevel = info.heroLevel, starPos = new Vector2(0, -22) });
                    }
                    else
                    {
                        logoUiDirectionTip.play("Battle", "head_icon_hero_blue", headSlot, new Vector3(0, 0.3f, 0),
                            new ThroughTheWallProp() { starLevel = info.heroLevel, starPos = new Vector2(0, -22) });
                    }
                }
                else
                {
                    ShowRelationshipDrectionTip();
                }
            }
            else if (_logo_type == "LogoTreasure")
            {
                logoUiDirectionTip.play("Battle", "logo_treasure", headSlot, new Vector3(0, 0.6f, 0));
            }
            else
            {
                ShowRelationshipDrectionTip();
            }
        }
    }

    /// <summary>
    /// Builds the camp marker. Teammates get the team logo with a family short name, a master or
    /// student label, or a friend label; enemies get the enemy logo unless spy mode is on, and two
    /// Agents see the spy logo.
    /// </summary>
    void ShowRelationshipDrectionTip()
    {
        bool isTeam = Camp == MainPlayer.singleton.Camp;
        string LBlogoStr = "";
        string msg = "";
        if (isTeam)
        {
            LBlogoStr = "logo_team";
            if (FamilyDataManager.Instance.IsFamilyMember(serverData.pid))
                msg = FamilyDataManager.Instance.GetShortName(serverData.pid);
            else
            {
                int isMasterOrStudent = PlayerFriendData.singleton.CheckIsMasterOrStudent(serverData.pid);
                if (isMasterOrStudent == 1)
                    msg = "Ментор";
                else if (isMasterOrStudent == 2)
                    msg = "Ученик";
                else if (PlayerFriendData.singleton.isFriend(serverData.pid))
                    msg = "Друг";
            }
        }
        else
        {
            if (!WorldManager.singleton.isSpyModeOpen)
            {
                LBlogoStr = "logo_enemy";
            }
            if (serverData.actor_type == (int)EActorType.Agent && serverData.actor_type == MainPlayer.singleton.serverData.actor_type)
            {
                // 双方都是间谍模式
                LBlogoStr = "logo_spy";
            }

            
        }

        // Any spy head is hidden first and shown again below only for an enemy in the
        // FORMEN_POISON camp.
        if (m_spyHeadModle != null)
        {
            ExtendFuncHelper.TrySetActive(m_spyHeadModle, false);
        }

        // 间谍模式 敌方是间谍模式
        if (Camp == (int)ECamp.FORMEN_POISON)
        {
            if (isTeam)
            {
                // 对于自己是间谍浮标
                LBlogoStr = "logo_spy";
            }
            else
            {
                // A config standing height of 0 falls back to the default standing height plus
                // 0.2.
                float height = configData.HeightStand == 0 ? GameSetting.PLAYER_COLLIDER_HEIGHT_STAND + 0.2f : configData.HeightStand;
                m_spyHeadModle = gameObject.transform.Find("spyHead") == null ? null : gameObject.transform.Find("spyHead").gameObject;
                // The head model is loaded only once; afterwards the existing child named
                // "spyHead" is reactivated and repositioned.
                if (m_spyHeadModle == null && !m_isLoadSpyHead)
                {
                    m_isLoadSpyHead = true;
                    string spyModle = "SceneItem/spy_logo";
                    ResourceManager.LoadModel(spyModle, (go) =>
                    {
                        m_spyHeadModle = go;
                        m_spyHeadModle.name = "spyHead";

                        go.layer = GameSetting.LAYER_VALUE_OTHER_PLAYER;
                        go.transform.parent = gameObject.transform;
                        go.transform.localScale = Vector3.one;
                        go.transform.localPosition = new Vector3(0.08f, height, 0.1f);
                    });
                }
                else if (m_spyHeadModle != null)
                {
                    ExtendFuncHelper.TrySetActive(m_spyHeadModle, true);
                    m_spyHeadModle.transform.localPosition = new Vector3(0.08f, height, 0.1f);
                }

                LBlogoStr = "";
            }
        }

        // With no logo name nothing is drawn; playLogoUiDirectionTip has already stopped the
        // previous marker.
        if (!string.IsNullOrEmpty(LBlogoStr))
        {
            ThroughTheWallProp param = new ThroughTheWallProp();
            param.msg = msg;
            param.textPos = new Vector2(0, 0);
            TextProp tprop = new TextProp();
            tprop.fontSize = 20;
            tprop.rect = new RectTransformProp();
            tprop.rect.scale = new Vector3(1, 1, 1);
            param.textProp = tprop;
            Vector3 headHeight = new Vector3(0, 0.3f, 0);
            // 间谍logo显示高点
            if (LBlogoStr == "logo_spy")
            {
                // The spy logo sits at 0.6 above the head bone instead of 0.3.
                headHeight = new Vector3(0, 0.6f, 0);
            }
            logoUiDirectionTip.play("Battle", LBlogoStr, m_transBipHead, headHeight, param);
        }
    }

    /// <summary>
    /// Draws the spectator tip with the player's name below it. The tip is rebuilt on each call,
    /// and update_ESG_View is cleared so Update does not draw it again until something sets the
    /// flag.
    /// </summary>
    private void playESGViewDirectionTip(bool isShow)
    {
        if (isShow == false)
        {
            if (ESGViewTip != null)
            {
                ESGViewTip.stop();
            }
            update_ESG_View = false;
            return;
        }
        if (gameObject == null || m_transBipHead == null)
        {
            return;
        }

        // 清理上一个已经存在的头像
        if (ESGViewTip == null)
        {
            ESGViewTip = UIThroughTheWall.createUI();
        }
        else
        {
            ESGViewTip.stop();
        }

        bool isTeam = false;
        string ESGlogoStr = "";
        string msg = this.PlayerName;
        ThroughTheWallProp param = new ThroughTheWallProp();
        param.msg = msg;
        param.textPos = new Vector2(0, -35);
        TextProp tprop = new TextProp();
        tprop.fontSize = 20;
        tprop.rect = new RectTransformProp();
        tprop.rect.scale = new Vector3(1, 1, 1);
        param.textProp = tprop;
        // With a single camp, side is decided by whether this player is the watched one, and every
        // other player's existing spectator tip is re-spritten to match; with several camps, the
        // WEST camp decides.
        if (Singleton<PlayerBattleModel>.Instance.battle_info.camps.Count == 1)
        {
            isTeam = this.PlayerId != (WorldManager.singleton.curPlayer == null ? -2 : WorldManager.singleton.curPlayer.PlayerId);
            foreach (KeyValuePair<int, BasePlayer> item in WorldManager.singleton.allPlayer)
            {
                OtherPlayer otherPlayer = item.Value as OtherPlayer;
                if (otherPlayer != null && otherPlayer.ESGViewTip != null)
                {
                    if (otherPlayer.PlayerId == (WorldManager.singleton.curPlayer == null ? -2 : WorldManager.singleton.curPlayer.PlayerId))
                        otherPlayer.ESGViewTip.ChangeSprite("logo_team");
                    else
                        otherPlayer.ESGViewTip.ChangeSprite("logo_enemy");

                }
            }

        }
        else
        {
            isTeam = (this.Camp == (int)ECamp.WEST);
        }
        if (isTeam)
        {
            ESGlogoStr = "logo_enemy";
        }
        else
        {
            ESGlogoStr = "logo_team";
        }
        ESGViewTip.play("Battle", ESGlogoStr, m_transBipHead, new Vector3(0, 0.4f, 0), param);
        update_ESG_View = false;
    }


    /// <summary>
    /// 显示玩家死亡求救动画
    /// </summary>
    /// <param name="isShow"></param>
    public void ShowDyingDrectionTip(bool isShow, int sec = 0)
    {
        // Shows or hides the downed countdown; the rescuing tip takes the opposite state, so it
        // appears while the downed tip is hidden.
        if (uiDirectionTip != null)
        {
            uiDirectionTip.ForceHide(!isShow);
            uiDirectionTip.ShowSprites(isShow);
            uiDirectionTip.ShowDownTimer(sec);
        }
        playRescuingTip(!isShow);
    }

    public override float GetPlayerRadius()
    {
        // A non-zero radius in the config replaces the base radius.
        if (m_configData != null && m_configData.OPRadius != 0.0f)
            return m_configData.OPRadius;

        return base.GetPlayerRadius();
    }

    public override Vector3 GetPlayerCenter()
    {
        // A non-zero center in the config replaces the base center.
        if (m_configData != null && m_configData.OPCenter != Vector3.zero)
            return m_configData.OPCenter;

        return base.GetPlayerCenter();
    }

    /// <summary>
    /// Movement is projected onto the player's forward and right axes on the horizontal plane, with
    /// a dead zone of 0.1. For example, forward (0,0,1) and a move of (0,0.3) give forward 1 and
    /// right 0; movement while flying plays no move animation.
    /// </summary>
    protected override void PlayMoveOrStandAni(Vector3 targetPos, Vector3 prePos)
    {
        Vector2 prePos2 = new Vector2(prePos.x, prePos.z);
        Vector2 pos2 = new Vector2(targetPos.x, targetPos.z);
        Vector2 moveVector2 = (pos2 - prePos2);

        Vector3 forward = m_kTrans.forward;
        Vector3 right = m_kTrans.right;

        int forwardVal = 0;
        float tempForwardBack = forward.x * moveVector2.x + forward.z * moveVector2.y;

        if (tempForwardBack > 0.1f)
        {
            forwardVal = 1;
        }
        else if (tempForwardBack < -0.1f)
        {
            forwardVal = -1;
        }

        int rightVal = 0;
        float tempLeftRight = right.x * moveVector2.x + right.z * moveVector2.y;

        if (tempLeftRight > 0.1f)
        {
            rightVal = 1;
        }
        else if (tempLeftRight < -0.1f)
        {
            rightVal = -1;
        }

        m_kPlayerAniController.SetFloat("dirForwardBack", forwardVal);
        m_kPlayerAniController.SetFloat("dirLeftRight", rightVal);

        bool _move = false;
        if (forwardVal != 0 || rightVal != 0)
        {
            _move = true;
        }

        if (_move && !m_kStatus.fly)
        {
            PlayMoveAni(true);
        }
        else
        {
            PlayMoveAni(false);
        }
    }

    protected override void PlayMoveAni(bool isMove)
    {
        // While jumping the move flag is left as it is, so the jump animation is not interrupted.
        if (status.jump) return;  //跳跃也看作了move状态，防止被中断
        m_kPlayerAniController.SetBool("move", isMove);

        if (isGirl)
        {
            m_kPlayerAniController.SetBool("brestWalk", isMove);
        }
    }

    public override void JumpTopPoint()
    {
        // After base updates the jump, fly effects follow the fly status.
        base.JumpTopPoint();
        m_kWidgetManager.ShowAllFlyEffect(m_kStatus.fly);
        ShowAllEffect(m_kStatus.fly);
    }

    protected override void CacheGO(GameObject go)
    {
        // Widgets are removed and banding cleared before caching. The model is stored under its
        // name plus "OP" unless m_bReleaseGO is set.
        if (go == null)
            return;

        if (m_kPlayerAniController != null)
        {
            m_kPlayerAniController.EnableUpBodyLayer(true);
        }

        DetachWidget();
        ShowBanding(false);
        base.CacheGO(go);
        if (m_bReleaseGO)
            return;
        PlayerManager.CacheGO(go.name + "OP", go);
    }

    protected override GameObject GetCacheGO(string name)
    {
        // The same "OP" suffix as CacheGO, so other players' models are kept apart from those
        // cached under other keys.
        return PlayerManager.GetGO(name + "OP");
    }

    public static void ReleaseCacheGO()
    {
    }

    public override void SetModelName()
    {
        // Without config the model name is empty, and LoadRes then looks up an empty name.
        m_strModel = m_configData == null ? "" : m_configData.OPModel;
    }

    internal override void UseWeaponAwakenSkill(toc_fight_weapon_awaken_skill proto)
    {
        if (skillMgr != null)
            m_skillMgr.OPUseWeaponAwakenSkill(proto.awaken_id, proto.skill_id, proto.pos, proto.target_ids);
    }

    internal override void DoAIAction(toc_fight_ai_action proto)
    {
        if (m_skillMgr != null)
            m_skillMgr.DoAIAction(proto.action, proto.pos);
    }

    internal override void DoAISkill(toc_fight_ai_skill proto)
    {
        if (m_skillMgr != null)
            m_skillMgr.DoAISkill(proto.skill, proto.targets);
    }

    /// <summary>
    /// Plays the rush animation and tweens forward by distance over time. The action queue is
    /// cleared so queued moves do not fight the tween.
    /// </summary>
    internal override void Rush(float distance, float time)
    {
        if (m_kPlayerAniController != null)
        {
            m_kPlayerAniController.Play("fire4");
        }

        m_posTweener.enabled = true;
        m_actQueue.Clear();

        var targetPos = this.transform.position + this.transform.forward * distance;
        m_posTweener.TweenPos(time, targetPos);
        // The tween time is saved in m_lastTweenTime.
        m_lastTweenTime = time;
    }

    public override void RushDone()
    {
        if (m_kPlayerAniController != null)
        {
            m_kPlayerAniController.SetTrigger("rush_done");
        }
    }



    /// <summary>
    /// Only switches the fly effects on; jump height is not used here.
    /// </summary>
    internal override void BigJump(float jumpHeight)
    {
        if (m_kWidgetManager != null)
        {
            m_kWidgetManager.ShowAllFlyEffect(true);
        }

        ShowAllEffect(true);
    }

    /// <summary>
    /// Tweens to the target and clears queued actions; without a tweener nothing happens.
    /// </summary>
    internal override void ClientMove(Vector3 targetPos, float time)
    {
        if (null != m_posTweener)
        {
            m_posTweener.enabled = true;
            m_actQueue.Clear();
            m_posTweener.TweenPos(time, targetPos);
            m_lastTweenTime = time;
        }
    }

    /// <summary>
    /// Only a positive time reaches the tweener's stop.
    /// </summary>
    internal override void ClientStop(float time)
    {
        if (null != m_posTweener && time > 0)
        {
            m_posTweener.enabled = true;
            m_posTweener.ClientStop(time);
        }
    }

    // 挂载模型
    public void AttachWidget()
    {
        // Attaches every widget listed by the server. Each loaded widget's renderers are added to
        // m_kVM so visibility changes reach them, and fly effects are reset to off.
        if (m_kWidgetManager != null && serverData != null)
        {
            m_kWidgetManager.AttachWidget(serverData.listWidget, (widget) =>
            {
                if (widget == null || widget.gameObject == null)
                    return;

                ExtendFuncHelper.CallBackBool<GameObject> CB = (child) =>
                {
                    Renderer rend = child.GetComponent<Renderer>();
                    if (rend != null)
                    {
                        m_kVM.AddRenderer(rend);
                    }

                    return true;
                };

                ExtendFuncHelper.VisitChild(widget.transform, CB);
                m_kVM.RefreshVisable();
                m_kWidgetManager.ShowAllFlyEffect(false);
                ShowAllEffect(false);
            });
        }
    }

    public void DetachWidget()
    {
        if (m_kWidgetManager != null)
            m_kWidgetManager.DetachAllWidget();
    }
    //卸载单个对象的挂载物、
    public void AttachWidget(int id)
    {
        // Replaces one widget: the old one with that ID is detached first, so repeated calls do
        // not stack copies.
        if (m_kWidgetManager != null && serverData != null)
        {
            m_kWidgetManager.DetachWidget(id);
            m_kWidgetManager.AttachWidget(id, (widget) =>
            {
                if (widget == null || widget.gameObject == null)
                    return;

                ExtendFuncHelper.CallBackBool<GameObject> CB = (child) =>
                {
                    Renderer rend = child.GetComponent<Renderer>();
                    if (rend != null)
                    {
                        m_kVM.AddRenderer(rend);
                    }

                    return true;
                };

                ExtendFuncHelper.VisitChild(widget.transform, CB);
                m_kVM.RefreshVisable();
                m_kWidgetManager.ShowAllFlyEffect(false);
                ShowAllEffect(false);
            });
        }
    }

    /// <summary>
    /// The scale goes to the controller and, while the HP bar is playing, lifts its offset to 0.18
    /// times the scale.
    /// </summary>
    public override void SetHeadScale(float scale)
    {
        m_headScale = scale;

        if (m_kPlayerController != null)
        {
            m_kPlayerController.SetHeadScale(scale);
        }

        if (m_hpBar != null && m_hpBar.isPlaying)
        {
            m_hpBar.offsetPos = new Vector3(0, 0.18f * m_headScale, 0);
        }
    }

    public override void SetScale(float scale)
    {
        // 这里只有OtherPlayer控制缩放
        if (gameObject != null)
        {
            // Uniform scale on the whole transform; nothing happens before a model exists.
            this.transform.localScale = new Vector3(scale, scale, scale);
        }
    }

    public override void RecoverView(BasePlayer fpBasePlayer)
    {
        base.RecoverView(fpBasePlayer);
        // A non-zero head scale is applied again after base restores the view.
        if (m_headScale != 0)
        {
            SetHeadScale(m_headScale);
        }
    }


    public override void HPAlert(bool isAlert)
    {
        // 恢复
        if (m_bIsHPAlert != isAlert)
        {
            // The green fade runs only when the alert state actually changes.
            FadeColor(isAlert, Color.green);
        }

        base.HPAlert(isAlert);
    }

    public void ShowBanding(bool isShow)
    {
        this.ShowBanding(isShow, 0);
    }

    /// <summary>
    /// Swaps the model's shader between a banding shader and the original. Repeating the current
    /// state and style does nothing, and nothing happens without a renderer.
    /// </summary>
    public override void ShowBanding(bool isShow, int type)
    {
        if (renderer == null)
            return;

        if (m_bIsShowBanding == isShow && type == m_showBandStyle)
            return;

        m_bIsShowBanding = isShow;

        m_showBandStyle = type;

        // Style 1 loads the skill banding shader even when isShow is false; other styles load the
        // normal banding shader only when shown.
        if (isShow || m_showBandStyle == 1) // 给对象添加shader
        {
            string shaderPath = "";
            if (m_showBandStyle == 1)
            {
                shaderPath = "FPS/Texture_Color_Banding_Skill";
            }
            else
            {
                shaderPath = "FPS/Texture_Color_Banding";
            }
            ResourceManager.LoadShader(shaderPath, (newShader) =>
            {
                if (newShader == null)
                {
                    Logger.Error("FPS/Texture_Color_Banding load null");
                    return;
                }

                ExtendFuncHelper.ReplaceShader(renderer.gameObject, "", null, newShader, renderer.useLightProbes, true);
            });
        }
        else // 恢复为原来的shader
        {
            // The saved original shader is put back directly; the default textured shader is
            // loaded only when none was saved.
            if (m_orginShader != null)
            {
                ExtendFuncHelper.ReplaceShader(renderer.gameObject, "", null, m_orginShader, renderer.useLightProbes, true);
                return;
            }

            ResourceManager.LoadShader("FPS/Texture_Color", (newShader) =>
            {
                if (newShader == null)
                {
                    Logger.Error("FPS/Texture_Color load null");
                    return;
                }

                ExtendFuncHelper.ReplaceShader(renderer.gameObject, "", null, newShader, renderer.useLightProbes, true);
            });
        }
    }

    protected override void OnUpdateBattleState(SBattleState data)
    {
        if (data == null)
            return;
        // m_iOldState is reset on every battle state update. Entering the prepare phase also
        // removes all buffs and forces markers and spectator tips to be rebuilt.
        m_iOldState = -1;
        if (data.state == (int)BattleState.Prepare)
        {
            // 结算移除所有buff
            buffManager.RemoveAllBuff();
            _data_updated = true;
            update_ESG_View = true;
        }
    }
}
