/*
 * Drives a networked player in a Unity battle: server messages are stored in PlayerServerData and
 * turned into a role config, a model, a life state, buffs and weapons, while the per-frame Update
 * plays step, fly and heartbeat sounds, counts down invulnerability and estimates armor and HP
 * regeneration on the client. Loading a model goes through SetGO, which finds bones, the renderer
 * and the animator and attaches a rigidbody and a camera slot. Release and CacheGO take the model
 * down again, either destroying it or parking it under the scene's reclaim root for reuse. Life
 * states (lock 0, alive 1, dead 2, dying 3, per the isLock, isAlive, isDead and isDying
 * properties) arrive through SetState, which dispatches to Lock, Revive or the death and dying
 * handling. Event listeners are added in Init and ReActive and removed in Release, so those calls
 * must stay paired.
 */
using System.Collections.Generic;
using UnityEngine;

public class BasePlayer : EventDispatcher
{
    private const string HEART_SOUND = "heartBeat";
    private const float SOUND_MAX_DISTANCE = 30;
    public const int BODY_PART_ID_HEAD = 1;
    public const int BODY_PART_ID_BODY = 2;
    public const int BODY_PART_ID_LIMBS = 3;
    public const int BODY_PART_ID_SHIELD = 4;
    public const int BODY_PART_ID_BREAK = 5;
    /// <summary>
    /// Delegates the name-to-ID mapping to BasePlayerBodyPart; the BODY_PART_ID constants above
    /// give the values it is compared with elsewhere, such as the default hitPart of Die.
    /// </summary>
    public static int GetBodyPartID(string name) { return BasePlayerBodyPart.FromName(name); }
    public bool isFPWatchPlayer { get { return this is FPWatchPlayer; } }

    // attributes -----------------------------------------------------------------------------------------------
    protected GameObject m_kGo;
    protected Transform m_kTrans;
    private Rigidbody m_rb;

    protected Transform m_transRightHandSlot;
    protected Transform m_transLeftHandSlot;

    protected Transform m_transHips;

    /// <summary>
    /// 主摄像头父节点
    /// </summary>
    protected Transform m_transSceneCameraSlot;

    protected Behaviour[] m_arrBehaviour;
    protected ModelComponentCache m_mcc;

    protected LocalPlayerData m_localPlayerData;
    protected PlayerServerData m_kServerData;
    protected float m_clientMoveSpeed;

    protected PlayerStatus m_kStatus;
    protected PlayerAniBaseController m_kPlayerAniController;
    protected WeaponManager m_kWeaponMgr;
    protected SoundPlayer m_kVoiceSoundPlayer;
    protected SoundPlayer m_kStepSoundPlayer;
    protected SoundPlayer m_kHeartSoundPlayer;
    protected int m_iOldState = 0;
    protected string m_strModel;
    /// <summary>
    /// 没有insert npc时的modelname
    /// </summary>
    protected string m_strModelPre;
    /// <summary>
    /// 没有insert npc时的modeltype
    /// </summary>
    protected int m_iModelTypePre;
    /// <summary>
    /// 是否已经加载过阵营/角色模型
    /// </summary>
    protected bool m_loadModel;
    protected int m_iModelSex;
    protected int m_iItemRole;
    protected int m_iModelType;

    /// <summary>
    /// 重生后无敌时间（单位，秒）
    /// </summary>
    protected float m_fGodTime = 0;

    /// <summary>
    /// 可见度管理器
    /// </summary>
    protected VisibilityManager m_kVM;
    protected UnityEngine.Vector3 m_vecSceneCamSlotDir;

    protected ConfigItemRoleLine m_configData;
    protected bool m_isSwitchFPV;
    protected WeaponHitEffectManager m_hitEffectMgr;
    protected PlayerEffectManager m_playerEffectMgr;
    protected SkillManager m_skillMgr;
    private bool m_bReleased = false;
    protected bool m_bReleaseGO = false;
    protected float m_height = 1.5f;
    private float m_flyTime = 0f;
    private float m_moveTime = 0f;
    private float m_heartTime = 0f;
    private int m_moveSoundType = 0;
    private int m_flySoundType;
    private string[] m_stepSounds;

    /// <summary>
    /// Created lazily by the ghostJumpRecord getter, so it stays null until first read.
    /// </summary>
    protected GhostJumpRecord m_ghostJumpRecord;

    protected Renderer m_renderer;
    public int m_bloodEffectNum = 0;
    protected bool m_bIsIgnoreTransparent = false;
    protected bool m_bIsBeingRescued = false;
    protected bool m_bCanPlayHeartBeat = false;
    protected bool m_bIsCancelHitBack = false;

    protected BuffManager m_kBM;
    public float powerOnStartTime;
    public float powerOnEndTime;
    public bool IsFlying = false;

    //速度改变比频率改变效果好。
    public float walkDeltaTime = 0.3f;

    //记录角色是否激活状态。
    protected bool m_bIsActive;
    protected bool m_bIsSuicide;
    protected bool m_bIsHPAlert;
    protected bool m_bIsGodMode = false;

    /// <summary>
    /// Snapshot for the client-side armor regeneration estimate: key is the game time in
    /// milliseconds when the snapshot was taken and value is the armor at that moment. It starts at
    /// int.MinValue so the first regeneration frame takes a snapshot.
    /// </summary>
    private KeyValue<int, int> _armor_recovery_data;
    /// <summary>
    /// Same snapshot scheme as the armor data, but for HP, keyed against the later of the last
    /// damage time and the last action time.
    /// </summary>
    private KeyValue<int, int> _life_recovery_data;

    /// <summary>
    /// Shared by every player instance and keyed by PlayerId, so a death time outlives the player
    /// object until ClearDieStamp is called.
    /// </summary>
    private static Dictionary<int, float> m_dicPlayerDieStamp = new Dictionary<int, float>();

    /// <summary>
    /// 设置死亡时间点
    /// </summary>
    private static void SetDieStamp(int id , float stamp) 
    {
        // Adds or overwrites, so setting the stamp twice for the same id keeps only the latest
        // value.
        if (!m_dicPlayerDieStamp.ContainsKey(id))
        {
            m_dicPlayerDieStamp.Add(id, stamp);
        }
        else
        {
            m_dicPlayerDieStamp[id] = stamp;
        }
    }
    
    /// <summary>
    /// 获取玩家死亡时间
    /// </summary>
    private static float GetDieStamp(int id)
    {
        // An id with no recorded death reads as 0 instead of throwing.
        if (!m_dicPlayerDieStamp.ContainsKey(id))
        {
            return 0;
        }
        return m_dicPlayerDieStamp[id];
    }

    //清空死亡时间戳
    public static void ClearDieStamp()
    {
        m_dicPlayerDieStamp.Clear();
    }

    public bool update_ESG_View = true;

    // proxy ----------------------------------------------------------------------------------------------------
    public BasePlayer()
    {
        // Server data is created before Init, so Init and any override of it can already read
        // serverData.
        m_kServerData = new PlayerServerData(this);

        Init();
    }

    protected virtual void Init()
    {
        _armor_recovery_data = new KeyValue<int, int>();
        _life_recovery_data = new KeyValue<int, int>();
        // With the key at int.MinValue, any real last_damage_time compares greater or equal, which
        // forces a fresh snapshot on the first regeneration frame.
        _armor_recovery_data.key = int.MinValue;
        _life_recovery_data.key = int.MinValue;

        m_kStatus = new PlayerStatus(this);
        // A new player starts in the standing status; Crouch and Fly clear it later.
        m_kStatus.stand = true;
        m_kPlayerAniController = new PlayerAniBaseController();
        m_localPlayerData = new LocalPlayerData(this);
        m_kWeaponMgr = new WeaponManager(this);
        m_kVM = new VisibilityManager();
        m_kBM = new BuffManager(this);
        m_kVoiceSoundPlayer = new SoundPlayer();
        m_kStepSoundPlayer = new SoundPlayer();
        m_kHeartSoundPlayer = new SoundPlayer();
        m_hitEffectMgr = new WeaponHitEffectManager(this);
        m_playerEffectMgr = new PlayerEffectManager(this);
        m_skillMgr = new SkillManager(this);

        // Range with int arguments excludes the upper bound, so both picks fall in 1 to 4. The
        // loop re-rolls the second pick until it differs; for example 3 and then 1 gives the step
        // names step3 and step1. SetItemRoleLine may replace the pair with the role's configured
        // WalkSound list.
        int random1 = UnityEngine.Random.Range(1, 5);
        int random2 = random1;
        while (random2 == random1)
        {
            random2 = UnityEngine.Random.Range(1, 5);
        }
        m_stepSounds = new string[] { "step" + random1, "step" + random2 };

        walkDeltaTime = 0.3f;

        // These two listeners are removed in Release and re-added in ReActive, so the add and
        // remove calls must stay in matching pairs.
        GameDispatcher.AddEventListener("game_battle_scene_loaded", LoadRes);
        GameDispatcher.AddEventListener<SBattleState>("proxy_player_fight_state", OnUpdateBattleState);
    }

    public virtual void ReActive()
    {
        // Listeners are re-added only after a Release, because Release is the only place that
        // removes them; re-adding them on a live player would register the same handler twice.
        if (m_bReleased)
        {
            GameDispatcher.AddEventListener("game_battle_scene_loaded", LoadRes);
            GameDispatcher.AddEventListener<SBattleState>("proxy_player_fight_state", OnUpdateBattleState);
        }
        m_bReleased = false;
    }

    public virtual void Release(bool releaseGO = true)
    {
        // The scene camera is detached before the model is destroyed or cached, so it is not torn
        // down together with the player's hierarchy.
        TryToDetachSceneCamera();

        m_bReleased = true;
        m_bReleaseGO = releaseGO;

        if (m_kGo != null)
        {
            // The hash is unregistered before the object is destroyed or cached, while m_kGo still
            // holds the object whose hash was registered.
            WorldManager.singleton.UnRegisterPlayerGOHash(m_kGo.GetHashCode());
            if (releaseGO)
            {
                GameObject.Destroy(m_kGo); // don't cache it
            }
            else
            {
                // The model is parked for reuse instead of destroyed. CacheGO sees m_bReleaseGO,
                // set just above, and destroys the model instead when releaseGO is true.
                CacheGO(m_kGo);
            }
            m_kGo = null;
        }

        // When keeping the object for reuse, the managers are only stopped and stay allocated so
        // ReActive can bring the player back. When fully releasing, each manager is released and
        // its field is set to null.
        if (!releaseGO)
        {
            if (m_kBM != null)
            {
                m_kBM.RemoveAllBuff();

            }
            if (m_kWeaponMgr != null)
            {
                m_kWeaponMgr.Stop();
            }
            if (m_kVM != null)
            {
                m_kVM.Stop();
            }
            if (m_skillMgr != null)
            {
                m_skillMgr.Stop();
            }
        }
        else
        {
            if (m_skillMgr != null)
            {
                m_skillMgr.Release();
            }
            m_skillMgr = null;

            if (m_kBM != null)
            {
                m_kBM.RemoveAllBuff();
            }
            m_kBM = null;
            
            if (m_kWeaponMgr != null)
            {
                m_kWeaponMgr.Release();
            }
            m_kWeaponMgr = null;
            
            if (m_playerEffectMgr != null)
            {
                m_playerEffectMgr.Release();
            }
            m_playerEffectMgr = null;
            
            if (m_kVoiceSoundPlayer != null)
            {
                m_kVoiceSoundPlayer.Release();
            }
            m_kVoiceSoundPlayer = null;
            
            if (m_kStepSoundPlayer != null)
            {
                m_kStepSoundPlayer.Release();
            }
            m_kStepSoundPlayer = null;
            
            if (m_kHeartSoundPlayer != null)
            {
                m_kHeartSoundPlayer.Release();
            }
            m_kHeartSoundPlayer = null;
            
            if (m_kStatus != null)
            {
                m_kStatus.Release();
            }
            m_kStatus = null;
            
            if (m_kVM != null)
            {
                m_kVM.Release();
            }
            m_kVM = null;
            m_hitEffectMgr.Release();

            if (m_kPlayerAniController != null)
            {
                m_kPlayerAniController.Release();
            }
            m_kPlayerAniController = null;

            // Server data is dropped here, so after a full release, properties that read
            // serverData fall back to their defaults, such as PlayerId -1, Camp -1 and alive
            // false.
            m_localPlayerData = null;
            m_kServerData = null;

            _armor_recovery_data = null;
            _life_recovery_data = null;
        }

        // A slot with exactly one child is this file's sign that the scene camera is attached, the
        // same test as attachedSceneCamera.
        if (m_transSceneCameraSlot != null && m_transSceneCameraSlot.childCount == 1 && SceneCameraController.singleton != null)
        {
            SceneCameraController.singleton.StopControl();
        }

        GameDispatcher.RemoveEventListener("game_battle_scene_loaded", LoadRes);
        GameDispatcher.RemoveEventListener<SBattleState>("proxy_player_fight_state", OnUpdateBattleState);

        // attributes
        m_strModel = null;

        // Clearing the loaded flag and the model name makes the next data update treat the model
        // as not yet loaded.
        m_loadModel = false;
    }

    protected virtual void DestroyPlayerOldModel()
    {
        // Tears down what belongs to the current model (camera, weapon models, buffs and renderer
        // registrations) before the GameObject goes to CacheGO, so a new model can be set up from
        // scratch.
        TryToDetachSceneCamera();
        m_kWeaponMgr.ReleaseWeapon();

        m_kBM.RemoveAllBuff();

        m_kVM.RemoveAllRenderer();

        CacheGO(m_kGo);
    }

    public virtual void Update()
    {
        // Nothing in the per-frame update runs for an inactive or dead player, so the sound
        // timers, god time and regeneration estimates stay frozen in those states.
        if (!m_bIsActive || !alive)
        {
            return;
        }

        UpdateStepSound();
        UpdateFlySound();

        if (canPlayHeartBeat)
        {
            UpdateHeartSound();
        }

        // m_fGodTime is in seconds, since the GodTime setter divides the server's milliseconds by
        // 1000. When it runs out, status and god mode are switched off in the same frame.
        if (m_fGodTime > 0)
        {
            m_fGodTime -= Time.deltaTime;
            if (m_fGodTime <= 0)
            {
                m_kStatus.god = false;

                GodMode(false);
            }
        }

        // 计算回血护甲
        if (serverData != null && WorldManager.singleton != null)
        {
            // Game time in whole milliseconds since the world's start time, the same clock used
            // for last_damage_time and last_act_time, so the differences below are in
            // milliseconds.
            int now = (int)((Time.realtimeSinceStartup - WorldManager.singleton.StartTime) * 1000);

            // 纯客户端计算恢复，仅可用作估算用，后续以服务端信息刷新值
            // 恢复护甲
            int lasting_damage_time = now - serverData.last_damage_time;

            //无任何战斗行为,并且护甲值小于最大护甲值 

            if (serverData.last_armor < serverData.maxArmor(18) && lasting_damage_time >
                serverData.armorRecoverWait(18) && serverData.armorRecoverSpeed(18) > 0)
            {
                // A new snapshot is taken only when damage is newer than the last snapshot. Later
                // frames then add regeneration to the saved base instead of to the value already
                // raised, so growth does not compound.
                if (serverData.last_damage_time >= _armor_recovery_data.key)
                {
                    _armor_recovery_data.key = now;
                    _armor_recovery_data.value = serverData.last_armor;
                }
                // Worked example: damage at 10000 ms, now 15000 ms, wait 3000 ms and speed 20 give
                // add_time 2000 and a gain of 2000 * 20 / 1000 = 40 on the snapshot value. Integer
                // division truncates, so small time deltas add nothing.
                int add_time = Mathf.Max(lasting_damage_time - serverData.armorRecoverWait(18), 0);
                int new_armor = _armor_recovery_data.value + add_time * serverData.armorRecoverSpeed(18) / 1000;
                //回复护甲
                serverData.last_armor = Mathf.Min(Mathf.Max(new_armor, 0), serverData.maxArmor(18));
            }

            // 恢复生命值
            // 无任何战斗行为（不受到伤害，不做任何行为）
            int lastingActTime = now - Mathf.Max(serverData.last_damage_time, serverData.last_act_time);

            // HP regeneration waits for quiet on both fronts: damage and actions such as Jump,
            // Fly, Crouch, Stand and PowerOn each stamp last_act_time, which restarts the wait.
            if (serverData.life < serverData.maxhp(18) && lastingActTime > serverData.hPRecoverWait(18) && serverData.hPRecoverSpeed(18) > 0)
            {
                if (Mathf.Max(serverData.last_damage_time, serverData.last_act_time) >= _life_recovery_data.key)
                {
                    _life_recovery_data.key = now;
                    _life_recovery_data.value = serverData.life;
                }
                int addTime = Mathf.Max(lastingActTime - serverData.hPRecoverWait(18), 0);
                int newLife = _life_recovery_data.value + addTime * serverData.hPRecoverSpeed(18) / 1000;
                //回复生命
                serverData.life = Mathf.Min(Mathf.Max(newLife, 0), serverData.maxhp(18));

                // Clears the low-HP alert once regenerated life rises above the role's alert
                // threshold; a threshold of 0 means the role has no alert.
                if (configData != null && configData.HPAlert != 0 && serverData.life > configData.HPAlert)
                {
                    HPAlert(false);
                }
            }
        }

        // Visibility and weapon updates run after the regeneration estimate; the weapon manager
        // must still exist here, because only a full Release sets it to null.
        m_kVM.Update();

        if (m_kWeaponMgr.curWeapon != null)
        {
            m_kWeaponMgr.curWeapon.Update();
        }
        if (m_kWeaponMgr.subWeapon != null)
        {
            m_kWeaponMgr.subWeapon.Update();
        }

        m_hitEffectMgr.Update();
        m_playerEffectMgr.Update();
    }

    //处理刚体的速度为0
    public Vector3 ResetRigidBodyVelocity()
    {
        if (m_rb == null)
        {
            return Vector3.zero;
        }

        // Velocity is cleared first and then read back, so a present rigidbody returns zero after
        // this call just as a missing one does.
        m_rb.velocity = UnityEngine.Vector3.zero;
        m_rb.angularVelocity = UnityEngine.Vector3.zero;

        return m_rb.velocity;
    }

    /// <summary>
    /// Hooked to the battle-scene-loaded event and called from OnData_Actor. Here it does nothing,
    /// so model loading is left to derived players.
    /// </summary>
    public virtual void LoadRes()
    {
    }

    protected virtual void ReplaceShader(string newShaderName)
    {
        // The shader arrives in an asynchronous callback, by which time the player may already
        // have been released; the gameObject null check guards that case.
        ResourceManager.LoadShader(newShaderName, delegate(Shader sd)
        {
            if (gameObject == null)
            {
                return;
            }
            m_kTrans.VisitChildByTraverse(delegate(GameObject child)
            {
                Renderer r = child.renderer;
                if (r == null || r.sharedMaterial == null) return;

                // Only materials not already on the requested shader are switched. The change goes
                // to sharedMaterial, so it affects every renderer that shares that material.
                if (r.sharedMaterial.shader.name != newShaderName)
                {
                    r.sharedMaterial.shader = sd;
                }
                r.useLightProbes = true;

            }, true);
        }, false);
    }

    protected virtual void SetGO(GameObject go)
    {
        ExtendFuncHelper.CallBackBool<GameObject> callBackChild = null;
        // The component cache lives on the GameObject itself, so when a cached model is reused,
        // the lookups below are served from it instead of a full hierarchy walk.
        m_mcc = go.AddMissingComponent<ModelComponentCache>();
        m_kGo = go;
        m_kTrans = go.transform;

        // Runs before the model-type branches, so derived players can set the layer while m_kTrans
        // already points at the new object.
        UpdateGameObjectLayer();

        // Model types 0 and 2 (2 is what isStoryPlayer checks) are skinned characters with hand
        // bones and an animator. Type 1, tested by isDmmModel, takes the simpler
        // renderer-and-shader path below.
        if (m_iModelType == 0 ||
            m_iModelType == 2)
        {
            m_renderer = null;

            Transform transBipRightHandCenter = null;

            Transform transBipLeftHandCenter = null;

            Animator kAnimator = null;

            Animation kAnimation = null;

            // The cache records its marker key only after the traversal below has stored its
            // results, so a cached object is not searched again.
            if (m_mcc.HasInited("Renderer"))
            {
                m_renderer = m_mcc.FindComponent<Renderer>("Renderer", go);
                transBipRightHandCenter = m_mcc.FindComponent<Transform>("transBipRightHandCenter", go);
                transBipLeftHandCenter = m_mcc.FindComponent<Transform>("transBipLeftHandCenter", go);
                kAnimator = m_mcc.FindComponent<Animator>("Animator", go);
                kAnimation = m_mcc.FindComponent<Animation>("Animation", go);
            }
            else
            {
                // A single pass over the hierarchy picks up the first match of each: both
                // hand-center bones by exact name, the first SkinnedMeshRenderer, and the first
                // child carrying either an Animator or an Animation.
                System.Action<GameObject> visitChild = delegate(GameObject child)
                {
                    if (transBipRightHandCenter == null && child.name == "Bip_RightHandCenter")
                    {
                        transBipRightHandCenter = child.transform;
                    }
                    if (transBipLeftHandCenter == null && child.name == "Bip_LeftHandCenter")
                    {
                        transBipLeftHandCenter = child.transform;
                    }
                    if (m_renderer == null)
                    {
                        m_renderer = child.GetComponent<SkinnedMeshRenderer>();
                    }
                    if (kAnimator == null && kAnimation == null)
                    {
                        kAnimator = child.GetComponent<Animator>();
                        kAnimation = child.GetComponent<Animation>();
                    }
                };
                m_kTrans.VisitChild(visitChild, true);
                m_mcc.CacheComponent("transBipRightHandCenter", transBipRightHandCenter);
                m_mcc.CacheComponent("transBipLeftHandCenter", transBipLeftHandCenter);
                m_mcc.CacheComponent("Renderer", m_renderer);
                m_mcc.CacheComponent("Animator", kAnimator);
                m_mcc.CacheComponent("Animation", kAnimation);
            }

            // The old animation controller is released before a new one is chosen. If neither an
            // Animator nor an Animation was found, the released controller stays in the field.
            if (m_kPlayerAniController != null)
            {
                m_kPlayerAniController.Release();
            }

            // An Animator takes precedence over a legacy Animation component. Root motion is
            // turned off, so the animator does not move the transform on its own.
            if (kAnimator != null)
            {
                m_kPlayerAniController = new PlayerAnimatorController(this);
                kAnimator.applyRootMotion = false;
                kAnimator.cullingMode = AnimatorCullingMode.BasedOnRenderers;
                m_kPlayerAniController.SetAnimator(kAnimator);
            }
            else if (kAnimation != null)
            {
                m_kPlayerAniController = new PlayerAnimationController(this);
                m_kPlayerAniController.SetAnimation(kAnimation);
            }

            m_kVM.SetPlayer(this);
            m_kVM.RemoveAllRenderer();
            m_kVM.AddRenderer(m_renderer);
            // The current visibility is re-applied to the new renderer. The fade time is the
            // global alpha time scaled by the role's percentage, so configData must already be set
            // before SetGO is called.
            SetVisableDegree(m_kVM.visableDegree, GameSetting.PLAYER_SET_ALPHA_TIME * configData.HideDisappearTimePercent);

            if (transBipRightHandCenter != null)
            {
                // Hand slots are child objects created under the hand-center bones once and reused
                // afterwards. ResetLocal sets them back to the bone's own origin.
                m_transRightHandSlot = transBipRightHandCenter.CreateChildIfNotExisted("Slot_RightHand").transform;
                m_transRightHandSlot.ResetLocal();
            }
            if (transBipLeftHandCenter != null)
            {
                m_transLeftHandSlot = transBipLeftHandCenter.CreateChildIfNotExisted("Slot_LeftHand").transform;
                m_transLeftHandSlot.ResetLocal();
            }
        }
        else if (m_iModelType == 1)
        {
            // Uses the renderer on the root if there is one; otherwise the callback stores each
            // child's renderer and returns true while none has been found.
            m_renderer = m_kTrans.GetComponent<Renderer>();
            if (m_renderer == null)
            {
                if (callBackChild == null)
                {
                    callBackChild = delegate(GameObject child)
                    {
                        m_renderer = child.GetComponent<Renderer>();
                        return m_renderer == null;
                    };
                }
                m_kTrans.VisitChild(callBackChild, false);
            }

            ReplaceShader("FPS/LightProbe_Texture");
        }

        // The rigidbody is kinematic and ignores gravity, so physics never moves the player;
        // ResetRigidBodyVelocity only clears leftover velocity.
        m_rb = m_mcc.AddMissingComponent<Rigidbody>("Rigidbody", go);
        m_rb.isKinematic = true;
        m_rb.useGravity = false;

        // The camera slot is created once per model and looked up by name afterwards;
        // TryToDetachSceneCamera and SetState check it for exactly one child.
        m_transSceneCameraSlot = go.transform.CreateChildIfNotExisted("Slot_SceneCamera").transform;

        // The effect manager's scale baseline comes from the new model's own x scale, and the FOV
        // from the role config, which must not be null here.
        m_playerEffectMgr.lastScale = m_kTrans.localScale.x;
        m_playerEffectMgr.SetScale(m_playerEffectMgr.lastScale, false);
        m_playerEffectMgr.SetFov(m_configData.RealFov, false);
    }

    public virtual void AttachSceneCamera() { }

    public virtual void TryToDetachSceneCamera()
    {
        if (m_transSceneCameraSlot != null && m_transSceneCameraSlot.childCount == 1)
        {
            // The direction from the head to the camera slot is recorded before unparenting, while
            // the slot still sits at the player's current pose.
            m_vecSceneCamSlotDir = Vector3.Normalize(m_transSceneCameraSlot.position - headPos);
            SceneCamera.singleton.SetParent(null);
        }
    }

    /// <summary>
    /// 重置动画器的动画变量值为0
    /// </summary>
    public void ResetAnimatorTriggerValue(string strTriggerName)
    {
        // Although the parameter is named as a trigger, the animator value is set through
        // SetInteger, so it is meant for integer parameters.
        m_kPlayerAniController.SetInteger(strTriggerName, 0);
    }

    // methods --------------------------------------------------------------------------------------------------

    /// <summary>
    /// 根据动态比例调整游戏物体层次
    /// </summary>
    public virtual void UpdateGameObjectLayer()
    {
    }

    public virtual void SetActive(bool value)
    {
        // The active flag is stored before the null check, so Update honours it even while no
        // model is loaded.
        m_bIsActive = value;
        if (m_kGo == null)
        {
            return;
        }

        // m_arrBehaviour is not filled anywhere in this class, so a derived player must set it
        // before SetActive is called with a model loaded.
        for (int i = 0; i < m_arrBehaviour.Length; ++i)
        {
            if (m_arrBehaviour[i] != null)
            {
                m_arrBehaviour[i].enabled = value;
            }
        }
        if (!value)
        {
            //把刚体碰撞组件禁用
            EnableBodyPartCollider(false, true);
        }

        // Deactivated players are moved under the reclaim root at its origin; reactivating only
        // unparents them, so the caller must set the position again, as Revive does through
        // SetPosNow.
        if (!value)
        {
            m_kTrans.SetParent(SceneManager.singleton.reclaimRoot, false);
            m_kTrans.localPosition = Vector3.zero;
        }
        else
            m_kTrans.SetParent(null);
    }

    public virtual void WeaponAttachComplete()
    {
        if (released)
        {
            return;
        }
        if (curWeapon != null)
        {
            // When no role config is present, the fade time falls back to the full global alpha
            // time through a factor of 1.
            float time = GameSetting.PLAYER_SET_ALPHA_TIME * (configData != null ? configData.HideDisappearTimePercent : 1f);
            curWeapon.SetVisableDegree(visableDegree, time);
        }
    }

    public string CurWeaponDisName
    {
        get
        {
            ConfigItemWeaponLine line = null;
            // propWeapon holds the weapon item ID as a decimal string; an empty value, or an ID
            // with no weapon entry, gives an empty display name.
            if (!string.IsNullOrEmpty(serverData.propWeapon(18)))
            {
                line = ItemDataManager.GetItemWeapon(int.Parse(serverData.propWeapon(18)));
            }
            if (line == null)
            {
                return "";
            }

            return line.DispName;
        }
    }

    public virtual string GetNextWeaponID(bool force = false, bool isRight = true)
    {
        // Weapon cycling over the server's weapon list: an empty list yields an empty ID.
        if (m_kServerData.weaponList.Count <= 0)
        {
            return "";
        }

        // IndexOf returns -1 when the current weapon is not in the list, and -1 modulo the count
        // stays -1, so cycling right then starts at index 0.
        int index = m_kServerData.weaponList.IndexOf(m_kServerData.curWeapon) % m_kServerData.weaponList.Count;

        int indexBak = index;

        // Unless forced, the previous weapon is tried first, which turns a plain switch into
        // switching back to the last weapon.
        string nextWeaponId = force || weaponMgr.preWeapon == null ? "" : weaponMgr.preWeapon;

        // C# modulo keeps the sign, so stepping left from index 0 in a three-weapon list gives -1
        // % 3 = -1, which the correction turns into 2.
        int addIndex = isRight ? index + 1 : index - 1;
        int nextIndex = addIndex % m_kServerData.weaponList.Count;
        if (nextIndex < 0)
        {
            nextIndex += m_kServerData.weaponList.Count;
        }

        if (string.IsNullOrEmpty(nextWeaponId))
        {
            index = nextIndex;

            // 全部了
            nextWeaponId = m_kServerData.weaponList[index].ToString();
        }

        // Candidates are skipped when they are skill weapons, paws, grenades with an empty clip,
        // or IDs whose item config is missing or is a grenade. The search then moves on through
        // the private overload.
        WeaponBase weapon = weaponMgr.TryGetWeapon(nextWeaponId);
        if (weapon != null)
        {
            if (weapon.isSkillWeapon)
            {
                return GetNextWeaponID(indexBak, nextIndex, force, isRight);
            }

            if (weapon is WeaponGrenade && !weapon.hasAmmoCurClip)
            {
                return GetNextWeaponID(indexBak, nextIndex, force, isRight);
            }
            else if (weapon is WeaponPaw)
            {
                return GetNextWeaponID(indexBak, nextIndex, force, isRight);
            }
        }
        else
        {
            ConfigItemLine itemLine = ItemDataManager.GetItem(int.Parse(nextWeaponId));
            if ((itemLine == null) || (itemLine.SubType == GameConst.WEAPON_SUBTYPE_GRENADE))
            {
                return GetNextWeaponID(indexBak, nextIndex, force, isRight);
            }
        }

        return nextWeaponId;
    }

    private string GetNextWeaponID(int initIndex, int index, bool force, bool isRight)
    {
        // 全部され様子
        if (initIndex == index)
        {
            Logger.Log("GetNextWeaponID bad loop");
            int idInt = m_kServerData.weaponList[index];
            return idInt.ToString();
        }

        // 次のインデックスを作る
        int addIndex = isRight ? index + 1 : index - 1;
        int nextIndex = addIndex % m_kServerData.weaponList.Count;
        if (nextIndex < 0)
        {
            nextIndex += m_kServerData.weaponList.Count;
        }

        // 装備を取る
        string nextWeaponId = m_kServerData.weaponList[index].ToString();

        WeaponBase weapon = weaponMgr.TryGetWeapon(nextWeaponId);
        if (weapon != null)
        {
            if (weapon.isSkillWeapon)
            {
                return GetNextWeaponID(initIndex, nextIndex, force, isRight);
            }

            // Unlike the public overload, this check skips any loaded weapon whose current clip is
            // empty, not just grenades.
            if (!weapon.hasAmmoCurClip)
            {
                return GetNextWeaponID(initIndex, nextIndex, force, isRight);
            }
        }
        else if (weapon == null)
        {
            ConfigItemLine itemLine = ItemDataManager.GetItem(int.Parse(nextWeaponId));
            if (itemLine == null || itemLine.SubType == GameConst.WEAPON_SUBTYPE_GRENADE)
            {
                return GetNextWeaponID(initIndex, nextIndex, force, isRight);
            }
        }

        return nextWeaponId;
    }

    public void SetItemRoleLine()
    {
        // Role settings come from the role line of the current itemRoleID. Each override applies
        // only when the config holds a non-empty or positive value; otherwise the random step pair
        // and the 0.3 s walk interval from Init stay.
        m_configData = GlobalConfig.configRole.GetLine(serverData.itemRoleID);
        if (m_configData != null)
        {
            if (m_configData.WalkSound != null && m_configData.WalkSound.Length > 0)
            {
                m_stepSounds = m_configData.WalkSound;
            }

            if (m_configData.WalkDeltaTime > 0)
            {
                walkDeltaTime = m_configData.WalkDeltaTime;
            }

            if (m_configData.FlySound != null && m_configData.FlySound.Length > 0)
            {
                FlySound = m_configData.FlySound;
            }

            if (m_configData.FlyDeltaTime > 0)
            {
                FlyDeltaTime = m_configData.FlyDeltaTime;
            }
        }

    }

    public float GetPlayerHeightStand()
    {
        // A zero in the config counts as unset and falls back to the global collider height; the
        // crouch height below works the same way.
        float height = m_configData == null || m_configData.HeightStand == 0 ? GameSetting.PLAYER_COLLIDER_HEIGHT_STAND : m_configData.HeightStand;
        return height;
    }

    public float GetPlayerHeightCrouch()
    {
        float height = m_configData == null || m_configData.HeightCrouch == 0 ? GameSetting.PLAYER_COLLIDER_HEIGHT_CROUCH : m_configData.HeightCrouch;
        return height;
    }

    //第三人称相机高度
    public float FollowHeight
    {
        get
        {
            // A zero FollowHeight in the config also falls back to the default of 1.7 units, the
            // same as a missing config.
            if (m_configData != null)
            {
                if (m_configData.FollowHeight != 0f)
                {
                    return m_configData.FollowHeight;
                }
                else
                {
                    return 1.7f;
                }
            }
            return 1.7f;
        }
    }
    //第三人称相机宽度
    public float FollowDistance
    {
        get
        {
            if (m_configData != null)
            {
                if (m_configData.FollowDistance != 0f)
                {
                    return m_configData.FollowDistance;
                }
                else
                {
                    return 2.0f;
                }
            }
            return 2.0f;
        }
    }

    public virtual float GetPlayerRadius()
    {
        return GameSetting.MPColliderRadius;
    }

    public virtual Vector3 GetPlayerCenter()
    {
        // The center sits at half of m_height, which is 1.5 by default, giving 0.75 units above
        // the feet.
        return new Vector3(0, m_height * 0.5f, 0);
    }

    protected virtual void SetModelSex()
    {
        // Sex 1 is the default when no role config is loaded; isGirl tests for 2.
        m_iModelSex = configData != null ? configData.ModelSex : 1;
    }

    public virtual void SetModelName()
    {
        m_strModel = "";
    }

    protected void SetModelType()
    {
        // An actor_type of -1 forces the story model type 2 before the role config is looked at;
        // otherwise RoleCamp 4 selects type 1 and anything else type 0.
        if (serverData.actor_type == -1)
        {
            m_iModelType = 2;
            return;
        }

        if (m_configData != null)
        {
            m_iModelType = m_configData.RoleCamp == 4 ? 1 : 0;
        }
        else
        {
            m_iModelType = 0;
        }
    }

    public bool GetOpModelIsSimpleDeadAni()
    {
        if (m_configData == null)
        {
            return false;
        }
        else
        {
            // The prefix test runs on a lower-cased name, so the case of the configured OPModel
            // does not matter; any other prefix means the simple death animation.
            string strOpModel = m_configData.OPModel.ToLower();
            if (strOpModel.StartsWith("yazhou") || strOpModel.StartsWith("oumei"))
            {
                return false;
            }
            return true;
        }
    }

    public virtual void EnableBodyPartCollider(bool value, bool force)
    {
    }

    protected virtual void CacheGO(GameObject go)
    {
        // With m_bReleaseGO set by Release, the object is destroyed instead of being kept for
        // reuse.
        if (m_bReleaseGO)
        {
            ResourceManager.Destroy(go);
            return;
        }

        // Every script on the model and its children is disabled before it is parked, so parked
        // models run no per-frame logic.
        MonoBehaviour[] scripts = go.GetComponentsInChildren<MonoBehaviour>();
        foreach (MonoBehaviour script in scripts)
        {
            script.enabled = false;
        }

        // Player references are cleared only when the cached object is the current model; the
        // animator reference is also cleared so the controller does not hold on to a parked
        // object.
        if (m_kGo == go)
        {
            SetActive(false);
            m_kGo = null;
            m_kTrans = null;
            m_renderer = null;
            m_transSceneCameraSlot = null;
            if (m_kPlayerAniController != null)
            {
                m_kPlayerAniController.SetAnimator(null);
            }
        }
        // The parked object moves under the reclaim root at its origin, the same place
        // SetActive(false) uses.
        go.transform.SetParent(SceneManager.singleton.reclaimRoot);
        go.transform.localPosition = Vector3.zero;

    }

    protected virtual GameObject GetCacheGO(string name)
    {
        return null;
    }
    
    /// <summary>
    /// 一局游戏结束
    /// </summary>
    public virtual void GameRoundEnd()
    {
    }

    public static string GetRolePrefablPath(int modeType, string prefabName)
    {
        // An empty prefab name yields an empty path; model type 1 resolves through the separate
        // DMM prefab path, any other type through the role prefab path.
        if (ExtendFuncHelper.IsNullOrEmpty(prefabName))
        {
            return "";
        }

        string relativePath = modeType == 1 ? PathHelper.GetDmmPrefabPath(prefabName) : PathHelper.GetRolePrefabPath(prefabName);

        return relativePath;
    }

    public bool IsEnemy(BasePlayer comingPlayer)
    {
        // In Dota mode, roles of the base subtype are never counted as enemies.
        if (WorldManager.singleton != null && WorldManager.singleton.isDotaModeOpen && comingPlayer.configData != null && comingPlayer.configData.SubType == GameConst.ROLE_SUBTYPE_BASE)
        {
            return false;
        }

        // Camp 0 on either side counts as hostile. For example camps 1 and 1 are allies, 1 and 2
        // are enemies, and 1 and 0 are enemies.
        return serverData.camp != comingPlayer.Camp || comingPlayer.Camp == 0 || serverData.camp == 0;
    }

    public bool IsAutoAimTarget(BasePlayer comingPlayer)
    {
        // A negative auto-aim distance disables auto-aim, zero allows any distance, and a positive
        // value is a maximum range in world units.
        if (curWeapon == null || curWeapon.weaponConfigLine == null || curWeapon.weaponConfigLine.AutoAimDistance < 0f)
        {
            return false;
        }

        if (curWeapon.weaponConfigLine.AutoAimDistance == 0f)
        {
            return true;
        }

        float distance = Vector3.Distance(position, comingPlayer.position);
        return distance <= curWeapon.weaponConfigLine.AutoAimDistance;
    }

    /// <summary>
    /// 更新生命值低时的心跳声
    /// </summary>
    protected void UpdateHeartSound()
    {
        if (m_kGo == null)
        {
            return;
        }

        // Moving on the ground resets the timer to -0.6, so after the player stops, the first beat
        // comes 1.8 s later instead of the usual 1.2 s.
        if (justMoveNotJump)
        {
            m_heartTime = -0.6f;
            m_kHeartSoundPlayer.Stop();
            return;
        }

        // Beats play only while the player is invisible and standing still, one every 1.2 s at 0.7
        // volume.
        if (!isVisible && !status.move)
        {
            m_heartTime += Time.deltaTime;
            if (m_heartTime > 1.2f)
            {
                m_heartTime = 0;
                m_kHeartSoundPlayer.PlayOneShot(HEART_SOUND, 0.7f);
            }
        }
    }
    /// <summary>
    /// Fly sound names and interval, filled from the role config in SetItemRoleLine.
    /// </summary>
    public string[] FlySound;
    public float FlyDeltaTime;

    /// <summary>
    /// 播放飞行声音
    /// </summary>
    protected void UpdateFlySound()
    {
        if (m_kGo == null || m_configData == null)
        {
            return;
        }

        // Playback runs only while flying, with a non-zero configured interval and a non-empty
        // configured sound list.
        if (!status.fly)
        {
            return;
        }
        if (m_configData.FlyDeltaTime == 0 || configData.FlySound == null)
        {
            return;
        }
        if (m_configData.FlySound.Length == 0)
        {
            return;
        }
        m_flyTime += Time.deltaTime;
        if (m_flyTime > FlyDeltaTime)
        {
            m_flyTime = 0;

            // The index advances before playing, so with two sounds the order is 1, 0, 1, 0 and so
            // on.
            m_flySoundType = (m_flySoundType + 1) % FlySound.Length;
            if (FlySound != null && m_flySoundType < FlySound.Length)
            {
                Vector3 pos = Vector3.zero;
                // Distance is measured from the listener: the watched player in spectator mode,
                // otherwise the local player, and the sound is dropped if either is missing.
                if (WorldManager.singleton.isViewBattleModel)
                {
                    BasePlayer player = WorldManager.singleton.GetPlayerById(ChangeTeamView.watchedPlayerID);
                    if (player == null)
                    {
                        return;
                    }

                    if (!player.status.fly)
                    {
                        return;
                    }
                    pos = player.position;
                }
                else if (MainPlayer.singleton != null)
                {
                    pos = MainPlayer.singleton.position;
                }
                else
                {
                    return;
                }
                if (MainPlayer.singleton != null && !MainPlayer.singleton.status.fly)
                {
                    return;
                }
                // Compares squared distance against 30 * 30 = 900 to avoid a square root, so only
                // sources within 30 units play.
                if ((pos - position).sqrMagnitude <= 30 * 30)
                {
                    m_kStepSoundPlayer.PlayOneShot(FlySound[m_flySoundType], 1f);
                }
            }

        }
    }

    /// <summary>
    /// 播放行走声音
    /// </summary>
    protected void UpdateStepSound()
    {
        if (m_kGo == null || m_configData == null || m_configData.IsCancelPlayStepSound == 1)
        {
            return;
        }

        // Steps sound only while moving upright; crouching is silent and a frozen local player is
        // skipped.
        if (!status.move || status.crouch)
        {
            return;
        }
        if (this is MainPlayer && (this as MainPlayer).IsFrezee)
        {
            return;
        }

        if (status.jump)
        {
            // A jump stops the current step sound and sets the timer to minus one interval, so
            // with the default 0.3 s the first step after landing comes 0.6 s later.
            m_moveTime = -walkDeltaTime;
            m_kStepSoundPlayer.Stop();
            return;
        }

        m_moveTime += Time.deltaTime;
        if (m_moveTime > walkDeltaTime)
        {
            m_moveTime = 0;

            // Steps alternate through the list; with the two default names from Init the order
            // runs index 1, 0, 1, 0 from the first step.
            m_moveSoundType = (m_moveSoundType + 1) % m_stepSounds.Length;
            if (m_stepSounds != null && m_moveSoundType < m_stepSounds.Length)
            {
                Vector3 pos = Vector3.zero;
                // In spectator mode step sounds are dropped while the watched player flies, and
                // otherwise while the local player flies, so flying listeners hear fly sounds
                // instead.
                if (WorldManager.singleton.isViewBattleModel)
                {
                    BasePlayer player = WorldManager.singleton.GetPlayerById(ChangeTeamView.watchedPlayerID);
                    if (player == null)
                    {
                        return;
                    }
                    else
                    if (player.status.fly)
                    {
                        return;
                    }
                    pos = player.position;
                }
                else if (MainPlayer.singleton != null)
                {
                    pos = MainPlayer.singleton.position;
                }
                else
                {
                    return;
                }
                if (MainPlayer.singleton != null && MainPlayer.singleton.status.fly)
                {
                    return;
                }
                if ((pos - position).sqrMagnitude <= 30 * 30)
                {
                    m_kStepSoundPlayer.PlayOneShot(m_stepSounds[m_moveSoundType], 1f);
                }
            }
            
        }
    }

    /// <summary>
    /// 播放起跳音效
    /// </summary>
    protected void PlayJumpBeginSound()
    {
        // The jump sounds reuse the first two entries of the step list, the first for take-off and
        // the second for landing, and need at least two of them; model type 1 has none.
        if (m_stepSounds == null ||
            m_stepSounds.Length < 2 ||
            m_iModelType == 1)
        {
            return;
        }

        Vector3 pos = Vector3.zero;
        if (WorldManager.singleton.isViewBattleModel)
        {
            BasePlayer player = WorldManager.singleton.GetPlayerById(ChangeTeamView.watchedPlayerID);
            if (player == null)
            {
                return;
            }
            pos = player.position;
        }
        else if (MainPlayer.singleton != null)
        {
            pos = MainPlayer.singleton.position;
        }
        else
        {
            return;
        }
        if ((pos - position).sqrMagnitude <= 30 * 30)
        {
            m_kStepSoundPlayer.PlayOneShot(m_stepSounds[0], 1f);
        }
    }

    /// <summary>
    /// 播放落地音效
    /// </summary>
    protected void PlayJumpEndSound()
    {
        if (m_stepSounds == null ||
            m_stepSounds.Length < 2 ||
            m_iModelType == 1)
        {
            return;
        }

        Vector3 pos = Vector3.zero;
        if (WorldManager.singleton.isViewBattleModel)
        {
            BasePlayer player = WorldManager.singleton.GetPlayerById(ChangeTeamView.watchedPlayerID);
            if (player == null)
            {
                return;
            }
            pos = player.position;
        }
        else if (MainPlayer.singleton != null)
        {
            pos = MainPlayer.singleton.position;
        }
        else
        {
            return;
        }
        if ((pos - position).sqrMagnitude <= 30 * 30)
        {
            m_kStepSoundPlayer.PlayOneShot(m_stepSounds[1], 1f);
        }
    }

    // events & callbacks
    internal virtual void OnData_ActorProp(toc_fight_actorprop proto)
    {
        // Both data handlers store their slice of the role properties and then run the shared
        // OnData_Actor refresh.
        m_kServerData.actorprops = proto.props;

        OnData_Actor();
    }

    internal virtual void OnData_ActorData(p_fight_role proto)
    {
        m_kServerData.actorprop = proto.prop;

        OnData_Actor();
    }

    protected virtual void OnData_Actor()
    {
        // Data arriving after Release is ignored, since the managers it would touch may already be
        // gone.
        if (released)
        {
            return;
        }

        if (m_localPlayerData != null)
        {
            m_localPlayerData.UpdateLocalWeaponData_ActorProp();
        }

        SetItemRoleLine();
        if (m_configData != null)
        {
            // The previous model name and type are saved before being recomputed, so isDmmModelPre
            // and m_strModelPre describe the model before this update.
            m_strModelPre = m_strModel;
            m_iModelTypePre = m_iModelType;
            SetModelName();
            SetModelType();

            SetModelSex();
            LoadRes();
        }
    }

    internal virtual void OnData_ActorState(p_actor_state_toc state)
    {
        // Fields are copied into server data before SetState runs, so the state handlers already
        // see the new camp, life and position.
        serverData.actorState = state;

        serverData.camp = state.camp;
        serverData.immune = state.immune;
        serverData.actor_type = state.actor_type;
        serverData.life = state.life;
        serverData.SetServerPos(state.pos);
        serverData.fight_level = state.fight_level;

        // For an alive state the transform is placed at the server position at once, before Revive
        // runs.
        if (state.state == 1)
        {
            SetPosNow(state.pos);
        }

        SetState(state.state, true);

        SetBuff(state.buff_list);

        GameDispatcher.Dispatch<BasePlayer>("proxy_player_actor_state", this);
    }

    internal virtual void SetLife(int life)
    {
        // Life is written only once role data exists, so calls made before it arrives are dropped.
        if (serverData != null && serverData.roleData != null)
        {
            serverData.life = life;
        }
    }

    public virtual void StopFire()
    {
        if (!status.fire)
        {
            return;
        }
        status.fire = false;
    }

    public virtual void PlayFireAni()
    {
    }

    public virtual void ReloadAmmo()
    {
    }

    protected virtual void ReloadAmmoComplete()
    {
        status.reload = false;
        // The status flag is cleared before the weapon is told, and a current weapon must exist
        // for this call.
        m_kWeaponMgr.curWeapon.ReloadAmmoComplete();
    }

    public virtual void OnReload_Begin()
    {
    }

    public virtual void OnReload_NoAmmo()
    {
    }

    public virtual void OnReload_AmmoFull()
    {
    }

    public virtual void OnReloadAmmoComplete()
    {
        if (released)
        {
            return;
        }

        status.reload = false;
    }

    public virtual void SwitchPreWeapon()
    {
        SwitchWeapon(m_kWeaponMgr.preWeapon, true, false);
    }

    /// <summary>
    /// 炸弹模式下自动切换到炸弹
    /// </summary>
    public virtual void SwitchBomb()
    {
        // The explode game rule must exist, and only the player whose ID matches the battle
        // model's bomb holder switches, to the rule's special item.
        ConfigGameRuleLine config = ConfigManager.GetConfig<ConfigGameRule>().GetLine("explode");
        if (config != null)
        {
            //炸弹模式
            if (PlayerId == Singleton<PlayerBattleModel>.Instance.bombHolder)
            {
                string strWeaponID = config.Special_Item;
                SwitchWeapon(strWeaponID.ToString(), false, false);
            }
        }
    }

    public virtual bool SwitchWeapon(string strWeaponID, bool bSendMsg, bool sameSwitch = false, bool delaySendMsg = true)
    {
        if (string.IsNullOrEmpty(strWeaponID))
        {
            return false;
        }

        // int.Parse throws on a non-numeric ID. The switch fails with false for an empty ID, an ID
        // with no weapon config, or a refusal by the weapon manager.
        ConfigItemWeaponLine line = ConfigManager.GetConfig<ConfigItemWeapon>().GetLine(int.Parse(strWeaponID));
        if (line == null)
        {
            return false;
        }

        if (!m_kWeaponMgr.SwitchWeapon(strWeaponID))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// 自主移动 ※※※无需向服务器上报坐标※※※
    /// </summary>
    internal virtual void Act(PlayerActParam param)
    {
        if (param.pos == null || param.pos.Length < 3)
        {
            return;
        }

        // Builds the six-slot layout SetServerPos expects: index 0 to 2 hold the position and
        // index 4 the yaw, with slots 3 and 5 left at zero.
        float[] pos = new float[6];
        pos[0] = param.pos[0];
        pos[1] = param.pos[1];
        pos[2] = param.pos[2];
        pos[4] = param.angleY;

        serverData.SetServerPos(pos, true);
    }

    public virtual void SetPosNow(float[] pos)
    {
        if (pos == null)
        {
            return;
        }

        // The raw array is always stored in server data; the transform takes the position only
        // from 3 or more entries and the yaw only from exactly 6.
        serverData.SetServerPos(pos);

        if (pos.Length >= 3)
        {
            position = new Vector3(pos[0], pos[1], pos[2]);
        }

        if (pos.Length == 6)
        {
            eulerAngle = new Vector3(0, pos[4], 0);
        }
    }

    protected void SetPosNow(float[] pos, float angleY)
    {
        if (pos == null)
        {
            return;
        }

        // Converts a three-value position plus a separate yaw into the six-slot layout, so the yaw
        // lands in index 4, where the public overload reads it.
        float[] transform = new float[6];
        transform[0] = pos[0];
        transform[1] = pos[1];
        transform[2] = pos[2];
        transform[4] = angleY;
        SetPosNow(transform);
    }

    public virtual void ClearPosQueue()
    {
    }

    public virtual void Jump()
    {
        status.jump = true;
        // Every deliberate action stamps last_act_time in game milliseconds, which restarts the HP
        // regeneration wait in Update.
        m_kServerData.last_act_time = (int)((Time.realtimeSinceStartup - WorldManager.singleton.StartTime) * 1000);
    }

    public virtual void Fly()
    {
        status.fly = true;
        status.stand = false;
        m_kServerData.last_act_time = (int)((Time.realtimeSinceStartup - WorldManager.singleton.StartTime) * 1000);
    }

    public virtual void Jump2()
    {
        m_kServerData.last_act_time = (int)((Time.realtimeSinceStartup - WorldManager.singleton.StartTime) * 1000);

        PlayJumpBeginSound();
    }

    public virtual void JumpTopPoint()
    {
    }

    public virtual void JumpComplete()
    {
        status.jump = false;
        status.jump2 = false;

        PlayJumpEndSound();
    }

    internal virtual void Jump(toc_fight_jump data)
    {
    }

    public virtual void Crouch()
    {
        status.stand = false;
        status.crouch = true;
        m_kServerData.last_act_time = (int)((Time.realtimeSinceStartup - WorldManager.singleton.StartTime) * 1000);
    }

    public virtual void Stand(bool bSend2Server = false, bool bNeedGrounded = true)
    {
        status.stand = true;
        status.crouch = false;
        status.fly = false;
        m_kServerData.last_act_time = (int)((Time.realtimeSinceStartup - WorldManager.singleton.StartTime) * 1000);
    }

    public virtual void PowerOn()
    {
        status.poweron = true;
        status.fire = false;

        m_kServerData.last_act_time = (int)((Time.realtimeSinceStartup - WorldManager.singleton.StartTime) * 1000);
    }

    public virtual void RushDone()
    {
    }

    public virtual void FallOnTheGround()
    {
        if (this.gameObject == null)
        {
            return;
        }
        // The ground probe starts 0.3 units above the current position, so a player standing
        // slightly below the surface still finds the ground beneath.
        this.position = SceneManager.GetGroundPoint(this.position + new Vector3(0, 0.3f, 0));
    }

    internal virtual void Behit(p_hit_info_toc hitInfo, BasePlayer kAttacker = null, Vector3 hitPos = default(Vector3), int skillId = 0, object arg = null)
    {
        if (!serverData.alive)
        {
            return;
        }

        if (kAttacker != null && kAttacker is MainPlayer && WorldManager.singleton.isPve)
        {
            MainPlayer.singleton.SetLastAttack();
        }

        if (kAttacker != null && kAttacker is MainPlayer && GlobalConfig.showHitDebugInfo)
        {
            float distance = Vector3.Distance(position, kAttacker.position);
            string hitLog = string.Format("Пули попадают в [{0}] Part:{1} Life:{3}(-{4}) Armor:{5}(-{6}) Distance:{2}",
                PlayerId, hitInfo.bodyPart, distance, hitInfo.life, serverData.life - hitInfo.life,
                hitInfo.armor, serverData.last_armor - hitInfo.armor);
            Logger.Log(hitLog);
        }

        // Worked example: life 100 to 70 and armor 50 to 40 give damage 30 + 10 = 40, reported in
        // the damage event, while b keeps only the life loss of 30 for the PvP harm tally.
        int damage = m_kServerData.life - hitInfo.life;
        Logger.Log(" m_kServerData.life =  " + m_kServerData.life + "  hitInfo.life =  " + hitInfo.life);

        int b = m_kServerData.life - hitInfo.life;


        if (damage >= 0)
        {
            damage += m_kServerData.last_armor - hitInfo.armor;
        }

        // The new life and armor are applied when there is no attacker, when the attacker is on
        // the same camp, or when the hit does not raise life; that same write stamps the damage
        // time that delays regeneration.
        if (kAttacker == null || kAttacker.Camp == Camp || hitInfo.life <= serverData.life)
        {
            m_kServerData.life = hitInfo.life;
            m_kServerData.last_armor = hitInfo.armor;
            m_kServerData.last_damage_time = (int)((Time.realtimeSinceStartup - WorldManager.singleton.StartTime) * 1000);
        }

        //减速
        if (kAttacker != null)
        {
            // Slowing applies to attackers outside camps 1 and 2, or to anyone when the game rule
            // enables weapon slowing.
            if (kAttacker.Camp != 1 && kAttacker.Camp != 2 || WorldManager.singleton.gameRuleLine.UseWeaponDecelerate == 1)
            {
                float decelerate = 0;
                float decelerateTime = 0;
                if (arg != null)
                {
                    // When arg is given it is unboxed as an int effect id, and the slow comes from
                    // the attacker's delayed-damage data, reduced by this player's own slow
                    // resistance; otherwise the attacker's current slow values are used as they
                    // are.
                    int effectId = (int)arg;
                    DelayDamageData data = kAttacker.localPlayerData.GetDelayDamageData(effectId);
                    if (data != null)
                    {
                        if (data.decelerateTime > 0)
                        {
                            decelerate = data.decelerate - serverData.AntiDecelerate(18);
                            decelerateTime = data.decelerateTime;
                        }
                    }
                }
                else if (kAttacker.serverData != null && kAttacker.serverData.decelerateTime(18) > 0)
                {
                    decelerate = kAttacker.serverData.decelerate(18);
                    decelerateTime = kAttacker.serverData.decelerateTime(18);
                }

                if (decelerateTime > 0 && decelerate != 0)
                {
                    OnDecelerate(kAttacker, decelerate, decelerateTime);
                }
            }
        }

        // In PvP, hits by the local player build up a per-victim harm record in the local player's
        // list, reusing the open record for this actor if one exists.
        if (RoomModel.IsPvp() && kAttacker != null && kAttacker is MainPlayer)
        {
            HarmInfo info = needCreatInfo(hitInfo.actorId);
            if (info == null)
            {
                info = new HarmInfo();
                MainPlayer.singleton.m_BeAttckHarmList.Add(info);
            }
            info.beActorId = hitInfo.actorId;
            info.harm += b;
            info.beActorName = PlayerName;
            info.pid = m_kServerData.pid;
        }

        // The low-HP alert is re-evaluated after every hit against the role threshold, turning on
        // at or below it and off above it.
        if (configData != null && configData.HPAlert != 0)
        {
            if (serverData.life <= configData.HPAlert)
            {
                HPAlert(true);
            }
            else
            {
                HPAlert(false);
            }
        }

        DamageData damageData = new DamageData
        {
            victim = this,
            attacker = kAttacker,
            bodyPart = hitInfo.bodyPart,
            damage = damage,
            hitPos = hitPos,
            hitType = hitInfo.hurtType,
        };
        GameDispatcher.Dispatch<DamageData>("player_be_damage", damageData);
    }

    private HarmInfo needCreatInfo(int actorId)
    {
        // Returns the first entry for this actor that is not marked dead, so a new record starts
        // after the previous one is closed out.
        for (int i = 0; i < MainPlayer.singleton.m_BeAttckHarmList.Count; i++)
        {
            if (MainPlayer.singleton.m_BeAttckHarmList[i].beActorId == actorId && !MainPlayer.singleton.m_BeAttckHarmList[i].die)
            {
                return MainPlayer.singleton.m_BeAttckHarmList[i];
            }
        }
        return null;
    }

    protected virtual void OnDecelerate(BasePlayer kAttacker, float value, float time)
    {
        if (kAttacker.curWeapon != null)
        {
            m_hitEffectMgr.BeHit(kAttacker.curWeapon.weaponId);
        }
    }

    /// <summary>
    /// 攻击只中了友军（攻击生效）造成生命值变化！
    /// </summary>
    internal virtual void AtkWrong(toc_fight_atk_wrong proto)
    {
        serverData.life = proto.life;
        serverData.last_damage_time = (int)((Time.realtimeSinceStartup - WorldManager.singleton.StartTime) * 1000);

        DamageData damageData = new DamageData
        {
            victim = this,
            attacker = this,
            bodyPart = 0,
            damage = 0,
            hitPos = Vector3.zero,
            hitType = 0,
        };
        GameDispatcher.Dispatch<DamageData>("player_be_damage", damageData);
    }

    public virtual void Die(BasePlayer killer, int weapon, int hitPart = BODY_PART_ID_BODY, Vector3 bulletDir = default(Vector3), Vector3 diePos = default(Vector3), Vector3 killerPos = default(Vector3))
    {
        HPAlert(false);
        // A suicide is remembered so that SetState can hide an AI's body at once instead of
        // leaving a corpse.
        m_bIsSuicide = (killer == this);

        // Death effects are skipped when there is no listener: no watched player while spectating,
        // or no local player otherwise.
        if (WorldManager.singleton.isViewBattleModel)
        {
            BasePlayer player = WorldManager.singleton.GetPlayerById(ChangeTeamView.watchedPlayerID);
            if (player == null)
            {
                return;
            }
        }
        else if (MainPlayer.singleton != null)
        {
        }
        else
        {
            return;
        }

        if (WorldManager.singleton.curPlayer != null && this == WorldManager.singleton.curPlayer)
        {
            GameDispatcher.Dispatch<BasePlayer>("player_kill_curplayer", killer);
        }

        //播放死亡声音
        ConfigItemRoleLine itemRolelLine = m_configData;
        if (itemRolelLine == null)
        {
            Logger.Error("no itemrole line, id: " + serverData.itemRoleID, null);
            return;
        }

        if (SceneManager.singleton.battleSceneLoaded)
        {
            // Headshots use the head death sound list; other parts use the general list.
            // Random.Range with int arguments excludes the upper bound, so any index is valid.
            if (hitPart == BODY_PART_ID_HEAD)
            {
                if (itemRolelLine.DeadHeadSound.Length > 0)
                {
                    AudioManager.PlayHitSound(position,
                    itemRolelLine.DeadHeadSound[UnityEngine.Random.Range(
                        0, itemRolelLine.DeadHeadSound.Length)], itemRolelLine.DeadSoundRange);
                }
            }
            else if (itemRolelLine.DeadSound.Length > 0)
            {
                AudioManager.PlayHitSound(position,
                itemRolelLine.DeadSound[UnityEngine.Random.Range(0, itemRolelLine.DeadSound.Length)],
                    itemRolelLine.DeadSoundRange);
            }
        }

        m_kBM.RemoveAllBuff();

        weaponMgr.PlayerDieOrLock();

        m_hitEffectMgr.StopEffect();

        if (m_skillMgr != null)
        {
            m_skillMgr.RemoveAll();
        }
    }

    public virtual void SetState(int state, bool dataRevive)
    {
        // The previous state is kept for preState, and the transition branches below depend on the
        // pair of old and new state.
        m_iOldState = serverData.state;
        serverData.state = state;

        // When dying with the scene camera attached, camera switching and control are stopped and
        // the camera is unparented, so it is not hidden along with the body.
        if (state == 2 && m_transSceneCameraSlot != null && m_transSceneCameraSlot.childCount == 1)
        {
            //处理死亡之后切换视角至自己
            if (WorldManager.singleton.CameraSwitcher != null)
            {
                WorldManager.singleton.CameraSwitcher.StopSwitching();
            }

            if (SceneCameraController.singleton != null)
            {
                SceneCameraController.singleton.StopControl();
            }
            if (SceneCamera.singleton != null)
            {
                SceneCamera.singleton.SetParent(null);
            }
        }

        if (state == 0)
        {
            Lock();
        }
        else if (state == 1)
        {
            Revive(dataRevive);
        }
        else if (m_iOldState == 3 && state == 2)
        {
            if (this is MainPlayer || this is FPWatchPlayer)
            {
                if (RescueBehavior.singleton != null)
                    RescueBehavior.singleton.isRescueRevive = false;

                if (Singleton<DeadPlayer>.Instance != null)
                {
                    Singleton<DeadPlayer>.Instance.HideRescue();
                }
            }
            else if (this is OtherPlayer)
            {
                SetActive(false);
            }
        }
        else if (m_iOldState == 1 && state == 2)
        {
            //防止原地自杀时候出现尸体
            if (m_bIsSuicide && isAI)
            {
                if ((gameObject != null) && (serverData == null || serverData.alive == false))
                {
                    SetActive(false);
                }
            }
            else if (this is MainPlayer || this is FPWatchPlayer)
            {
                if ((m_configData != null) && string.IsNullOrEmpty(m_configData.DieEffect))
                {
                    TimerManager.SetTimeOut(deadDisappearTime, delegate()
                    {
                        if (Singleton<DeadPlayer>.Instance != null)
                        {
                            Singleton<DeadPlayer>.Instance.Hide();
                        }
                    });

                    if (WorldManager.singleton.isFightInTurnModeOpen)
                    {
                        SetActive(false);
                    }
                }
            }
            else if (this is OtherPlayer)
            {

                if ((m_configData != null) && string.IsNullOrEmpty(m_configData.DieEffect))
                {
                    TimerManager.SetTimeOut(deadDisappearTime,
                                    delegate()
                                    {
                                        if (gameObject != null)
                                        {
                                            //被击中等假死状态恢复
                                            if ((serverData == null) || serverData.alive == false)
                                            {
                                                SetActive(false);
                                            }
                                        }
                                    });
                }
                else if ((m_configData != null) && (string.IsNullOrEmpty(m_configData.DieEffect) == false))
                {
                    TimerManager.SetTimeOut(deadDisappearTime,
                                    delegate()
                                    {
                                        if (gameObject != null)
                                        {
                                            if ((serverData == null) || serverData.alive == false)
                                            {
                                                SetActive(false);
                                            }
                                        }
                                    });

                }
                else
                {
                    if (gameObject != null)
                    {
                        if ((serverData == null) || serverData.alive == false)
                        {
                            SetActive(false);
                        }
                    }
                }
            }
        }
        else if (state == 3)
        {
            if (this is MainPlayer || this is FPWatchPlayer)
            {
                if (Singleton<DeadPlayer>.Instance != null)
                {
                    Singleton<DeadPlayer>.Instance.doDying();
                }
            }
            else if (this is OtherPlayer)
            {
                (this as OtherPlayer).doDying();
            }
        }

        // The state event fires after all handling, so listeners see the new state and any
        // visibility change.
        GameDispatcher.Dispatch<BasePlayer>("player_set_state", this);
    }


    public virtual void SetActorType(int actorType)
    {
        if (serverData != null)
        {
            serverData.actor_type = actorType;
        }
    }

    protected virtual void ClearState()
    {
        status.ClearAllStatus();
    }

    protected virtual void Lock()
    {
        weaponMgr.PlayerDieOrLock();
        SetActive(false);
    }

    protected virtual void Revive(bool dataRevive)
    {
        ClearState();

        if (dataRevive)
        {
            // A revive driven by data refills armor to its maximum and moves the player to the
            // stored server position before the model is shown.
            serverData.last_armor = serverData.maxArmor(18);
            SetPosNow(serverData.pos);
        }

        if (gameObject != null)
        {
            SetActive(true);

            // While switching to first-person view the revive event is not dispatched.
            if (!isSwitchFPV)
            {
                GameDispatcher.Dispatch<string, BasePlayer>("player_revive", "player_revive", this);
            }
        }

        m_bloodEffectNum = 0;
    }

    protected virtual void GodMode(bool value)
    {
        m_bIsGodMode = value;
    }

    protected virtual void OnUpdateBattleState(SBattleState data)
    {
        if (data == null)
        {
            return;
        }

        // Setting the old state to -1 makes sure the next SetState matches none of the dying or
        // alive transitions.
        m_iOldState = -1;
        if (data.state == 1)
        {
            buffManager.RemoveAllBuff();
        }
    }

    public virtual void SetVisableDegree(float visableDegree, float time)
    {
        if (m_kVM != null)
        {
            m_kVM.SetVisable(visableDegree, time, true);
        }

        if (curWeapon != null)
        {
            curWeapon.SetVisableDegree(visableDegree, time);
        }
    }

    public virtual void RecoverView(BasePlayer fpBasePlayer)
    {
        // Registers this object again as the player for its ID, then clears the model name so the
        // OnData_Actor call below rebuilds the model from the stored data.
        WorldManager.singleton.SetPlayerById(PlayerId, this);

        m_strModel = "";

        OnData_Actor();

        m_kVM.SetVisable(fpBasePlayer.visableDegree, 1f, true);

        if (serverData.state == 2)
        {
            SetActive(false);
        }
        else
        {
            SetPosNow(serverData.pos);
            SetState(serverData.state, false);
            // A player who was dying is shown and then put through Die with no killer, so the
            // dying presentation is restored.
            if (serverData.state == 3)
            {
                SetActive(true);
                Die(null, -1, BODY_PART_ID_BODY);
            }
        }

        isSwitchFPV = false;
    }

    internal virtual void Fire2(toc_fight_fire arg)
    {
    }

    internal virtual void Atk(toc_fight_atk proto)
    {
    }

    internal virtual void ReloadAmmo2(toc_fight_reload arg)
    {
    }

    internal virtual void WeaponMotion(toc_fight_weapon_motion proto)
    {
        if (m_kWeaponMgr == null)
        {
            return;
        }

        // The motion is ignored if the weapon ID is not loaded.
        WeaponBase weapon = m_kWeaponMgr.TryGetWeapon(proto.weapon_id.ToString());
        if (weapon == null)
        {
            return;
        }

        weapon.WeaponMotion(proto.motion);
    }

    internal virtual void UseSkill(toc_fight_use_skill proto)
    {
    }

    internal virtual void UseWeaponAwakenSkill(toc_fight_weapon_awaken_skill proto)
    {
    }

    internal virtual void DoAIAction(toc_fight_ai_action proto)
    {
    }

    internal virtual void DoAISkill(toc_fight_ai_skill proto)
    {
    }

    internal virtual void Rush(float distance, float time)
    {
    }

    //机器人使用的移动方法，机器人被强制位移
    internal virtual void ClientMove(Vector3 targetPos, float time)
    {
    }

    /// <summary>
    /// 机器人只停止，并且不播放动作
    /// </summary>
    internal virtual void ClientStop(float time)
    {
    }

    internal virtual void SkillReadyStart()
    {
    }

    internal virtual void SkillReadyEnd()
    {
    }

    //大跳跳跃
    //<param name="jumpHeight">跳跃高度</param>
    internal virtual void BigJump(float jumpHeight)
    {
    }

    public virtual void SetBuff(p_actor_buff_toc[] buffList)
    {
        if (buffList != null)
        {
            m_kBM.AddBuff(buffList);
        }
    }

    public virtual void SetScale(float scale)
    {
    }

    public virtual void SetFov(float fov)
    {
    }

    public virtual void SetHeadScale(float scale)
    {
    }

    public virtual void HPAlert(bool isAlert)
    {
        m_bIsHPAlert = isAlert;
    }

    public virtual void ShowBanding(bool isShow,int type)
    { }

    // properties ----------------------------------------------------------------------------------------------
    public GameObject gameObject
    {
        get { return m_kGo; }
    }

    public Transform transform
    {
        get { return m_kTrans; }
    }

    public Transform sceneCameraSlot
    {
        get { return m_transSceneCameraSlot; }
    }

    public bool attachedSceneCamera
    {
        get
        {
            // Exactly one child under the slot means the scene camera is parented to this player.
            return sceneCameraSlot != null && sceneCameraSlot.transform.childCount == 1;
        }
    }

    //后面物理角色系统需要的读写接口
    public SoundPlayer voiceSoundPlayer
    {
        get { return m_kVoiceSoundPlayer; }
    }
    public SoundPlayer stepSoundPlayer
    {
        get { return m_kStepSoundPlayer; }
    }

    public PlayerAniBaseController playerAniController
    {
        get { return m_kPlayerAniController; }
    }

    public Transform rightHandSlot
    {
        get
        {
            return m_transRightHandSlot;
        }
    }

    public Transform leftHandSlot
    {
        get
        {
            return m_transLeftHandSlot;
        }
    }


    public virtual Transform headSlot
    {
        get
        {
            return null;
        }
    }

    public virtual Vector3 position
    {
        get
        {
            // Without a loaded model the position and rotation fall back to the last server
            // values, and setting them does nothing.
            if (m_kTrans == null)
            {
                return serverData.serverPos;
            }
            return m_kTrans.position;
        }
        set
        {
            if (m_kTrans != null)
            {
                m_kTrans.position = value;
            }
        }
    }

    public Vector3 serverPos
    {
        get { return serverData.serverPos; }
    }

    public Vector3 eulerAngle
    {
        get
        {
            if (m_kTrans == null)
            {
                return serverData.serverRot;
            }
            return m_kTrans.eulerAngles;
        }
        set
        {
            if (m_kTrans != null)
            {
                m_kTrans.eulerAngles = value;
            }
        }
    }

    public PlayerStatus status
    {
        get { return m_kStatus; }
    }

    public bool justMoveNotJump
    {
        get
        {
            // False when the status is missing, as after a full Release.
            return m_kStatus != null && m_kStatus.move == true && m_kStatus.jump == false;
        }
    }

    public PlayerServerData serverData
    {
        get { return m_kServerData; }
    }

    //是否手持主武器
    public bool isHoldMainWeapon
    {
        get { return m_kServerData != null && m_kServerData.curWeaponSubType == GameConst.WEAPON_SUBTYPE_WEAPON1; }
    }
    //是否带着主武器
    public bool hasMainWeapon
    {
        get { return (mainWeaponConfig != null); }
    }

    public ConfigItemWeaponLine mainWeaponConfig
    {
        get
        {
            if (m_kServerData == null || m_kServerData.weaponList == null)
            {
                return null;
            }

            //如果是主武器我只拿主武器
            List<int> weaponList = m_kServerData.weaponList;
            int count = weaponList.Count;
            for (int i = 0; i < count; ++i)
            {
                ConfigItemWeaponLine itemWeaponLine = ItemDataManager.GetItemWeapon(weaponList[i]);
                if (itemWeaponLine != null && itemWeaponLine.SubType == GameConst.WEAPON_SUBTYPE_WEAPON1)
                {
                    return itemWeaponLine;
                }
            }

            return null;
        }
    }

    public bool canDropWeapon
    {
        get
        {
            if (curWeapon == null || curWeapon.weaponConfigLine == null)
            {
                return false;
            }
            return curWeapon.weaponConfigLine.CanDrop == 1;
        }
    }

    public bool isHero
    {
        get
        {
            if (m_kServerData == null)
            {
                return false;
            }

            // The hero check compares against two actor type values and is false when there is no
            // server data.
            return m_kServerData.actor_type == 1002 ||
                m_kServerData.actor_type == 100;
        }
    }

    public LocalPlayerData localPlayerData
    {
        get { return m_localPlayerData; }
    }

    public WeaponManager weaponMgr
    {
        get { return m_kWeaponMgr; }
    }

    public virtual WeaponBase curWeapon
    {
        get { return m_kWeaponMgr.curWeapon; }
    }

    public virtual WeaponBase subWeapon
    {
        get { return m_kWeaponMgr.subWeapon; }
    }

    public virtual MainPlayerCameraShaker cameraShaker
    {
        get { return null; }
    }

    public string ColorName
    {
        get
        {
            string colorStr = null;
            // A free-for-all player (camp 0) who is the local player takes the colour at index 1;
            // a camp outside the table falls back to index 0.
            int campNum = (serverData.camp == 0 && serverData.id == WorldManager.singleton.myid)
                ? 1
                : serverData.camp;
            colorStr = WorldManager.CAMP_COLOR[(campNum < WorldManager.CAMP_COLOR.Length) ? campNum : 0];

            var _area = serverData.roleData.area;

            // The name is wrapped in a rich-text colour tag, with the area prefix ahead of the
            // player name.
            return string.Format("<color={0}>{1}</color>", colorStr, PlayerSystem.GetAreaFull(_area) + serverData.name);
        }
    }

    public string PlayerName
    {
        get
        {
            if (serverData != null)
                return serverData.name;
            // Each getter below returns a fallback value when server data is missing, for example
            // after a full Release.
            return "null";
        }
    }

    public int Camp
    {
        get
        {
            if (serverData != null)
                return serverData.camp;
            return -1;
        }
    }
    public int StartCamp
    {
        get
        {
            if (serverData != null)
                return serverData.StartCamp;
            return -1;
        }
    }
    public long Pid
    {
        get
        {
            if (serverData != null)
                return serverData.pid;
            return -1;
        }
    }

    public int PlayerId
    {
        get
        {
            if (serverData != null)
                return serverData.id;
            return -1;
        }
    }

    public int RoleId
    {
        get
        {
            if (serverData != null)
                return serverData.itemRoleID;
            return -1;
        }
    }

    public int MaxHp
    {
        get
        {
            if (serverData != null)
                return serverData.maxhp(18);
            return 0;
        }
    }

    public int CurHp
    {
        get
        {
            if (serverData != null)
                return serverData.life;
            return 0;
        }
    }

    public bool alive
    {
        get
        {
            return serverData != null && serverData.alive == true;
        }
    }

    public bool released
    {
        get
        {
            return m_bReleased;
        }
        set
        {
            m_bReleased = value;
        }
    }

    /// <summary>
    /// 复活后无敌时间（秒）
    /// </summary>
    public float GodTime
    {
        get
        {
            return m_fGodTime;
        }
        set
        {
            // The server sends milliseconds and Update counts down in seconds, so 3000 becomes 3
            // s. Any positive value turns god status on at once.
            m_fGodTime = value / 1000f;    //服务器下发的是ms；unity使用单位是s。
            if (value > 0)
            {
                m_kStatus.god = true;
                GodMode(true);
            }
            else
            {
                m_kStatus.god = false;
                GodMode(false);
            }
        }
    }

    public bool isBombHolder
    {
        get
        {
            return PlayerId == Singleton<PlayerBattleModel>.Instance.bombHolder;
        }
    }

    public int modelSex
    {
        get
        {
            return m_iModelSex;
        }
    }

    public bool isGirl
    {
        get
        {
            return modelSex == 2;
        }
    }

    public bool isMVP
    {
        get
        {
            return PlayerId == Singleton<PlayerBattleModel>.Instance.MVP;
        }
    }

    public bool isGoldACE
    {
        get
        {
            return PlayerId == Singleton<PlayerBattleModel>.Instance.GoldACE;
        }
    }

    public bool isSilverACE
    {
        get
        {
            return PlayerId == Singleton<PlayerBattleModel>.Instance.SilverACE;
        }
    }

    public float visableDegree
    {
        get { return m_kVM.visableDegree; }
    }

    public bool isVisible
    {
        // A visibility degree of exactly 0 counts as invisible; UpdateHeartSound uses this.
        get { return m_kVM.visableDegree > 0; }
    }

    //是否忽视第三人份视角下记记忆中敌人的透明度
    public bool isIgnoreTransparent
    {
        get { return m_bIsIgnoreTransparent; }
        set { m_bIsIgnoreTransparent = value; }
    }

    //是否又播放心跳的权利
    public bool canPlayHeartBeat
    {
        get { return m_bCanPlayHeartBeat; }
        set { m_bCanPlayHeartBeat = value; }
    }

    public bool isBeingRescued
    {
        get { return m_bIsBeingRescued; }
    }

    public bool isDead
    {
        get
        {
            if (serverData == null)
            {
                return false;
            }
            return serverData.state == 2;
        }
    }

    public bool isDying
    {
        get
        {
            if (serverData == null)
            {
                return false;
            }
            return serverData.state == 3;
        }
    }

    /// <summary>
    /// 获取、设置玩家的死亡时刻
    /// </summary>
    public float dieTimeStamp
    {
        get
        {
            // Reads the shared static table, so the value follows the player ID rather than this
            // object.
            return GetDieStamp(PlayerId);
        }
        set
        {
            SetDieStamp(PlayerId, value);
        }
    }

    public bool isAlive
    {
        get
        {
            if (serverData == null)
            {
                return false;
            }
            return serverData.state == 1;
        }
    }

    public bool isLock
    {
        get
        {
            if (serverData == null)
            {
                return false;
            }
            return serverData.state == 0;
        }
    }

    public int preState
    {
        get
        {
            return m_iOldState;
        }
    }

    public float height
    {
        get { return m_height; }
        set { m_height = value; }
    }

    public Vector3 headPos
    {
        get
        {
            return position + new Vector3(0, m_height, 0);
        }
    }

    public bool isCancelHitBack
    {
        get { return m_bIsCancelHitBack; }
        set { m_bIsCancelHitBack = value; }
    }

    public BuffManager buffManager
    {
        get { return m_kBM; }
    }

    public bool isRendererVisible
    {
        get
        {
            if (m_renderer == null)
            {
                return false;
            }
            return m_renderer.isVisible;
        }
    }

    public Renderer renderer
    {
        get
        {
            return m_renderer;
        }
    }

    public int modelType
    {
        get { return m_iModelType; }
    }

    public bool isDmmModel
    {
        get { return m_iModelType == 1; }
    }

    public bool isDmmModelPre
    {
        get { return m_iModelTypePre == 1; }
    }

    public bool isZombie
    {
        get
        {
            if (serverData == null)
            {
                return false;
            }
            return serverData.actor_type == 1 ||
                    serverData.actor_type == 2 ||
                    serverData.actor_type == 4;
        }
    }

    public bool isHuman
    {
        get
        {
            return serverData != null && serverData.actor_type == 0;
        }
    }

    public bool canFirstPersonWatch
    {
        get
        {
            if (m_configData == null)
            {
                return false;
            }
            return m_configData.CanFirstPersonWatch == 1;
        }
    }

    public bool isCancelDisplayWatchInfo
    {
        get
        {
            if (m_configData == null)
            {
                return false;
            }
            return m_configData.IsCancelDisplayWatchInfo == 1;
        }
    }

    public Vector3 centerPos
    {
        get
        {
            // Uses the hips bone when one is set, otherwise the point at half of height above the
            // feet.
            if (transHips != null)
            {
                return transHips.position;
            }
            return position + new Vector3(0, height * 0.5f, 0);
        }
    }

    public bool isMaxBloodEffect
    {
        get
        {
            return m_bloodEffectNum >= GlobalConfig.gameSetting.MaxBloodEffectNum;
        }
    }

    public ConfigItemRoleLine configData
    {
        get
        {
            return m_configData;
        }
    }

    public Transform transHips
    {
        get
        {
            return m_transHips;
        }
    }

    public float scale
    {
        get
        {
            return m_playerEffectMgr.scale;
        }
    }

    public float gameObjectScale
    {
        get
        {
            // The larger of the x and y local scales, with the transform assumed to exist.
            return System.Math.Max(transform.localScale.x, transform.localScale.y);
        }
    }

    public float lastScale
    {
        get
        {
            return m_playerEffectMgr.lastScale;
        }
    }

    public EptFloat lastBigHeadScale
    {
        get
        {
            return m_playerEffectMgr.lastBigHeadScale;
        }

        set
        {
            m_playerEffectMgr.lastBigHeadScale = value;
        }
    }

    public PlayerEffectManager playerEffectMgr
    {
        get
        {
            return m_playerEffectMgr;
        }
    }

    public bool isSwitchFPV
    {
        get
        {
            return m_isSwitchFPV;
        }
        set
        {
            m_isSwitchFPV = value;
        }
    }

    public string modelName
    {
        get
        {
            return m_strModel;
        }
    }

    public string reuseWeaponSkillType { get; set; }
    public string reuseWeaponSkillParam { get; set; }

    public GhostJumpRecord ghostJumpRecord
    {
        get
        {
            if (m_ghostJumpRecord == null)
            {
                m_ghostJumpRecord = new GhostJumpRecord();
            }
            return m_ghostJumpRecord;
        }
        set
        {
            m_ghostJumpRecord = value;
        }
    }

    public Vector3 beShotPos
    {
        get { return position; }
    }

    public SkillManager skillMgr
    {
        get
        {
            return m_skillMgr;
        }
    }

    public bool isAI
    {
        get
        {
            // A non-positive Pid marks an AI; with no server data Pid is -1, so such a player also
            // counts as AI.
            return Pid <= 0L;
        }
    }

    public virtual float clientMoveSpeed
    {
        get
        {
            return m_clientMoveSpeed;
        }
        set
        {
            m_clientMoveSpeed = value;
        }
    }

    public bool isStoryPlayer
    {
        get
        {
            return m_iModelType == 2;
        }
    }

    //获取玩家死亡消失时间
    public virtual float deadDisappearTime
    {
        get
        {
            // A positive configured time overrides the global default; zero or no config uses the
            // default.
            if (m_configData != null && m_configData.DeadDisappearTime > 0)
            {
                return m_configData.DeadDisappearTime;
            }

            return GameSetting.OTHER_PLAYER_DEAD_DISAPPEAR_TIME;
        }
    }
}
