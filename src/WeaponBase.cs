/*
 * Implements the shared part of a player's weapon: binding it to a player and its weapon and
 * bullet config lines, loading one model or two (the second only for a both-hand slot), attaching
 * the models to hand slots, setting up visibility and flow shaders, playing hit effects and
 * sounds, and keeping ammo counters and fire timing. LoadRes reads m_kWL and the bound player's
 * type, so BindPlayer and SetData have to run first. Its callbacks hand each loaded model to SetGO
 * or SetGO2, which both go through InitGO. SetActive may be called before a model exists; the
 * request is stored and replayed once the model arrives. Many firing, reload and zoom methods are
 * empty virtual hooks here, while TryToFire, ReduceAmmoNum and canFire hold the timing and ammo
 * rules. Release resets the fields and returns the instance and its models to WeaponManager's
 * caches for reuse.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class WeaponBase
{
    #region 枚举
    /// <summary>
    /// 技能状态
    /// </summary>
    public enum SkillState
    {
        /// <summary>
        /// StopFire and Release put the state back to None; SkillFire sets SkillFire and
        /// SkillBurstFire sets SkillBrustFire.
        /// </summary>
        None = 0,
        SkillFire = 1,         //技能准备开火
        SkillBrustFire = 2,    //技能开始爆发射击
    }
    #endregion

    #region 常量
    #region 武器是否能开火的常量
    /// <summary>
    /// 未知
    /// </summary>
    public const string WEAPON_TEST_UNKNOW = "weapon_test_unknow";

    /// <summary>
    /// 可以开火
    /// </summary>
    public const string WEAPON_TEST_SUCCESS = "weapon_test_succes";

    /// <summary>
    /// 弹匣没子弹了（必须补弹）
    /// </summary>
    public const string WEAPON_TEST_NO_AMMO = "weapon_test_no_ammo";

    /// <summary>
    /// 必须进行补弹操作（手枪）
    /// </summary>
    public const string WEAPON_TEST_NEED_RELOAD = "weapon_test_need_reload";

    /// <summary>
    /// 尝试开镜或关镜（狙击枪）
    /// </summary>
    public const string WEAPON_TEST_ZOOMINOUT = "weapon_test_zoominout";
    #endregion

    #region 枪支射击方式
    /// <summary>
    /// 未知
    /// </summary>
    public const int WEAPON_FIRE_TYPE_UNKNOW = 1;
    /// <summary>
    /// 手枪/狙击枪
    /// </summary>
    public const int WEAPON_FIRE_TYPE_ONESHOT = 2;
    /// <summary>
    /// 冲锋枪
    /// </summary>
    public const int WEAPON_FIRE_TYPE_STRAFE = 3;
    #endregion

    #region 开火模式
    /// <summary>
    /// 单发
    /// </summary>
    public const int FIRE_MODE_SINGLETIME = 1;
    /// <summary>
    /// 点射
    /// </summary>
    public const int FIRE_MODE_BURST = 2;
    /// <summary>
    /// 连射
    /// </summary>
    public const int FIRE_MODE_RAPID = 3;
    /// <summary>
    /// 点射一次消耗的子弹个数
    /// </summary>
    public const int FIRE_COST_AMMO_NUM_BURST = 3;
    #endregion

    #region 射击效果
    /// <summary>
    /// 建筑物射击命中效果的随机角度范围
    /// </summary>
    public const float FIRE_BUILDING_HIT_EFFECT_RANDOM_RANGE = 0.1f;
    /// <summary>
    /// 瞄准射线的长度
    /// </summary>
    public const float AIM_POINT_LENGTH = 3;
    #endregion

    #region 武器槽类型
    /// <summary>
    /// 右手武器
    /// </summary>
    public const int WEAPON_SLOTTYPE_RIGHTHAND = 0;
    /// <summary>
    /// 左手武器
    /// </summary>
    public const int WEAPON_SLOTTYPE_LEFTHAND = 1;
    /// <summary>
    /// 双持武器
    /// </summary>
    public const int WEAPON_SLOTTYPE_BOTHHAND = 2;
    /// <summary>
    /// 无槽位，直接绑定到玩家父节点上
    /// </summary>
    public const int WEAPON_SLOTTYPE_NOSLOT = 3;
    #endregion

    #region 射击相关
    /// <summary>
    /// 手枪双枪连续单发的最低间隔时间(动作可调整)
    /// </summary>
    public const float FIRE_ONE_SHOT_INVERTAL_TIME = 0.15f;

    /// <summary>
    /// 开火动作默认时长
    /// </summary>
    public const float FIRE_ANI_DEFAULT_LENGTH = 0.2f;

    /// <summary>
    /// 点按开火，停火射击的中断时间
    /// </summary>
    public const float FIRE_SHOT_BREAK_TIME = 2f;
    #endregion
    #endregion

    #region 枪支射击
    /// <summary>
    /// 最大命中个体数量（加载动态库时需要使用），目前加特林8，使用10
    /// </summary>
    protected const int GUN_MAX_HIT_NUM = 10;

    /// <summary>
    /// 霰弹枪最大命中数
    /// </summary>
    protected const int SHOTGUN_MAX_HIT_NUM = 3;

    /// <summary>
    /// 子弹未命中玩家播放声音的距离
    /// </summary>
    private const float MISS_SOUND_DISTANCE = 5;
    #endregion

    #region Protected 类成员

    /// <summary>
    /// Set by BindPlayer and cleared by Release; isFPV, isMainPlayer and most methods read it, so a
    /// weapon has to be bound before it loads or fires.
    /// </summary>
    protected BasePlayer m_kPlayer;

    protected WeaponManager m_weaponMgr;

    /// <summary>
    /// 武器数据
    /// </summary>
    protected LocalWeaponData m_kLWD;

    /// <summary>
    /// 武器配置
    /// </summary>
    protected ConfigItemWeaponLine m_kWL;

    /// <summary>
    /// 子弹配置
    /// </summary>
    protected ConfigItemBulletLine m_kBL;

    /// <summary>
    /// Primary model, exposed as gameObject; SetGO fills it through InitGO's out parameter, and a
    /// null value is how many methods tell that no model is loaded yet.
    /// </summary>
    protected GameObject m_kGO;

    /// <summary>
    /// Second model, only loaded when the config slot type is both-hand; SetGO2 fills it and
    /// SetActive, SetLayer and Release handle it next to the first.
    /// </summary>
    protected GameObject m_kGO2;

    /// <summary>
    /// SetActive moves these transforms between the reclaim root and the player's hand slots.
    /// </summary>
    protected Transform m_kTrans;

    protected Transform m_kTrans2;

    /// <summary>
    /// ModelComponentCache on each model; InitGO stores the renderers, behaviours, effect1 node and
    /// default scale on it, so a cached model that is reused skips the child walk.
    /// </summary>
    protected ModelComponentCache m_mcc1;

    protected ModelComponentCache m_mcc2;

    /// <summary>
    /// Created once in the constructor and kept through reuse; SetGO gives it the model's
    /// AudioSource and a hearing radius each time a model is attached.
    /// </summary>
    protected SoundPlayer m_kSP;

    /// <summary>
    /// 武器模型名
    /// </summary>
    protected string m_model;

    /// <summary>
    /// Set to null by the isSubWeapon setter unless the weapon is a shotgun; UpdateConfigReference
    /// refreshes it with the new config line.
    /// </summary>
    protected WeaponSpread m_kSpread;

    /// <summary>
    /// Pending parent for a model that hasn't arrived yet; SetGO applies it to the loaded model
    /// once and then clears it.
    /// </summary>
    protected Transform m_transParentSetted;

    /// <summary>
    /// Pending SetActive request made while no model exists: 1 for show, -1 for hide, 0 for none.
    /// InitGO replays it as SetActive(m_iActiveSetted &gt; 0), so both 0 and -1 end up hidden.
    /// </summary>
    protected int m_iActiveSetted;

    /// <summary>
    /// 瞄准射线
    /// </summary>
    protected Ray m_aimRay;

    /// <summary>
    /// 开火类型
    /// </summary>
    protected EptInt m_fireType;

    /// <summary>
    /// Set when LoadRes starts a load so that later calls don't start another; only Release clears
    /// it.
    /// </summary>
    protected bool m_loadResFlg;

    /// <summary>
    /// Checked by the load callbacks: a model that arrives after Release is destroyed instead of
    /// being attached.
    /// </summary>
    protected bool m_released;

    /// <summary>
    /// 是否是副武器
    /// </summary>
    protected bool m_isSubWeapon;

    /// <summary>
    /// When true, Release leaves the models out of WeaponManager's cache.
    /// </summary>
    protected bool m_noCacheGo;

    /// <summary>
    /// The primary model's effect1 child, taken from its ModelComponentCache; SetVisableDegree
    /// shows it only at full visibility.
    /// </summary>
    private GameObject m_goEffect1;

    private GameObject m_goEffectLeft1;

    /// <summary>
    /// Backing store for lastFireTime, measured in Time.timeSinceLevelLoad seconds; 0 after
    /// WeaponSwitched and Release.
    /// </summary>
    protected VtfFloatCls m_lastFireTime = new VtfFloatCls();

    /// <summary>
    /// 开火键按下时间
    /// </summary>
    protected EptFloat m_fFireKeyPressTime;

    /// <summary>
    /// Returned by isFirePressed, which canFire reads on the related weapon; Reset, StopFire and
    /// Release set it back to false.
    /// </summary>
    protected bool cdr;

    /// <summary>
    /// 共享开火间隔
    /// </summary>
    protected EptFloat m_shareFireCd;

    /// <summary>
    /// 是否在开枪前
    /// </summary>
    protected bool m_bIsFireBefore;

    /// <summary>
    /// 技能状态决定了开火的节奏和动作
    /// </summary>
    protected SkillState m_skillState;

    /// <summary>
    /// 开火技能计时器ID
    /// </summary>
    protected int m_iFireSkillTimerId;

    /// <summary>
    /// Stored by SkillFire and cleared by Release.
    /// </summary>
    protected System.Action m_fireCallBack;

    protected bool m_bUseawakenFireLineColor;

    /// <summary>
    /// Release puts this back to white along with clearing the awaken flag and effect name.
    /// </summary>
    protected Color m_awakenFireLineColor = Color.white;

    protected string m_awakenFireEffect;

    /// <summary>
    /// Created in the constructor; InitGO and SetFlowEffect register renderers with it, and Update,
    /// Reset and SetVisableDegree drive its fading.
    /// </summary>
    private VisibilityManager m_kVM;

    /// <summary>
    /// After InitGO this is the very list held on the model's ModelComponentCache, so Release's
    /// Clear also empties that cache and a reused model is walked again in InitGO.
    /// </summary>
    protected List<Renderer> m_lstRenderer;

    protected List<Renderer> m_lstRenderer2;

    /// <summary>
    /// Computed in BindPlayer; Update uses it to re-enable the walk waggle animation layer.
    /// </summary>
    protected bool m_bIsWalkWaggle;

    /// <summary>
    /// -1 means no awaken skill; Release restores -1.
    /// </summary>
    protected int m_kActiveSkillAwakenId = -1;

    protected bool m_activeSkillIsRevive;

    /// <summary>
    /// 判断是否需要开启武器行走抖动效果的计数
    /// </summary>
    protected float m_flastTime;

    /// <summary>
    /// 是否是空模型，武器槽占位用
    /// </summary>
    protected bool m_bIsEmptyModel;

    /// <summary>
    /// 武器模型挂点特效缓存
    /// </summary>
    protected Dictionary<string, Transform> m_fireModelMountEffect;

    /// <summary>
    /// 武器槽挂点特效缓存
    /// </summary>
    protected Dictionary<string, Transform> m_fireWeaponMountEffect;

    /// <summary>
    /// 武器上的组件
    /// </summary>
    protected Behaviour[] m_arrBehaviour;

    /// <summary>
    /// Behaviours of the second model; SetActive enables or disables them together with the first
    /// model's set.
    /// </summary>
    protected Behaviour[] m_arrBehaviour2;

    /// <summary>
    /// b_root骨骼点
    /// </summary>
    protected Transform m_transBipRoot;

    /// <summary>
    /// Cached by AttachToPlayer on its first call, together with transBipRoot and transSlot, so
    /// later attaches skip the b_root search.
    /// </summary>
    protected Transform m_transBipRoot2;

    /// <summary>
    /// Hand slot chosen on the first attach; stays null for a both-hand slot type.
    /// </summary>
    protected Transform m_transSlot;

    /// <summary>
    /// 默认scale
    /// </summary>
    protected Vector3 m_defaultScale = Vector3.one;

    /// <summary>
    /// Scale applied to the second model when attached in third-person view.
    /// </summary>
    protected Vector3 m_defaultScale2 = Vector3.one;

    /// <summary>
    /// 关联武器（双持时，另一只手的武器）
    /// </summary>
    protected WeaponBase m_relateWeapon;

    protected bool m_isHeal;
    #endregion

    #region Public 类成员

    /// <summary>
    /// 是否允许点按开火，默认不允许
    /// </summary>
    public bool UsingBurstFire { get; set; }

    /// <summary>
    /// A target can be attacked only when it exists, isn't released, is alive and doesn't have god
    /// status; any one of these failing gives false.
    /// </summary>
    public static bool CanAttack(BasePlayer target)
    {
        if (target == null || target.released || !target.alive || target.status.god)
        {
            return false;
        }
        return true;
    }
    #endregion

    /// <summary>
    /// Helpers and collections are created once here; Release clears them instead of dropping them,
    /// so a cached instance reuses them.
    /// </summary>
    public WeaponBase()
    {
        m_kSP = new SoundPlayer();
        m_kVM = new VisibilityManager();
        m_lstRenderer = new List<Renderer>();
        m_lstRenderer2 = new List<Renderer>();
        m_fireModelMountEffect = new Dictionary<string, Transform>();
        m_fireWeaponMountEffect = new Dictionary<string, Transform>();
    }

    #region 协议处理
    /// <summary>
    /// The base body only returns early when no model is loaded or the owner is dead, and does
    /// nothing in the other case either.
    /// </summary>
    internal virtual void Fire2(toc_fight_fire arg)
    {
        if (gameObject == null || !this.ower.alive)
        {
            return;
        }
    }

    internal virtual void Atk(toc_fight_atk arg)
    {
    }

    /// <summary>
    /// Like Fire2, this body checks only for a model and a living owner and has no further effect.
    /// </summary>
    internal virtual void ReloadAmmo2(toc_fight_reload arg)
    {
        if (gameObject == null || !m_kPlayer.serverData.alive)
        {
            return;
        }
    }
    #endregion

    #region 公共方法
    /// <summary>
    /// 重置武器状态
    /// </summary>
    public virtual void Reset()
    {
        // Clears the fire-key and pre-fire flags and re-applies the current visibility degree
        // through the visibility manager.
        cdr = false;
        m_bIsFireBefore = false;
        m_kVM.SetVisable(m_kVM.visableDegree, 1f, false, false);
    }

    /// <summary>
    /// 释放武器
    /// </summary>
    public virtual void Release()
    {
        // Set before anything else so that load callbacks still in flight see it and destroy their
        // models instead of attaching them.
        released = true;

        // The primary model goes back to WeaponManager's cache under its GameObject name unless
        // noCacheGo is set.
        if (gameObject != null && !m_noCacheGo)
        {
            WeaponManager.CacheWeaponGO(gameObject.name, gameObject);
        }

        // The second model is only cached for a both-hand slot type, the only case in which
        // LoadRes loads one.
        if (isBothHandSlot && gameObject2 != null && !m_noCacheGo)
        {
            WeaponManager.CacheWeaponGO(gameObject2.name, gameObject2);
        }

        m_kPlayer = null;
        m_weaponMgr = null;
        m_kLWD = null;
        m_kWL = null;
        m_kBL = null;
        m_kGO = null;
        m_kGO2 = null;
        m_kTrans = null;
        m_kTrans2 = null;
        m_mcc1 = null;
        m_mcc2 = null;

        m_kSP.Release();

        m_transParentSetted = null;
        m_iActiveSetted = 0;

        m_loadResFlg = false;
        isSubWeapon = false;
        m_goEffect1 = null;
        m_goEffectLeft1 = null;
        m_kVM.Release();
        m_lastFireTime.val = 0;
        m_fFireKeyPressTime = 0;
        cdr = false;
        m_shareFireCd.val = 0;
        m_bIsFireBefore = false;
        m_iFireSkillTimerId = 0;
        m_fireCallBack = null;
        m_bUseawakenFireLineColor = false;
        m_awakenFireLineColor = Color.white;
        m_awakenFireEffect = null;

        // These lists are the ones stored on the models' ModelComponentCache, so clearing them
        // forces InitGO to collect renderers again when the model is reused.
        m_lstRenderer.Clear();
        m_lstRenderer2.Clear();
        m_bIsWalkWaggle = false;
        m_kActiveSkillAwakenId = -1;
        m_activeSkillIsRevive = false;
        m_flastTime = 0f;
        m_bIsEmptyModel = false;
        m_fireModelMountEffect.Clear();
        m_fireWeaponMountEffect.Clear();
        m_arrBehaviour = null;
        m_arrBehaviour2 = null;
        m_transBipRoot = null;
        m_transBipRoot2 = null;
        m_transSlot = null;
        m_defaultScale = Vector3.one;
        m_defaultScale2 = Vector3.one;
        m_noCacheGo = false;
        m_skillState = SkillState.None;

        // The instance itself goes to WeaponManager's cache last, once every field is back to its
        // default; a field added to this class needs resetting above, or a reused weapon keeps its
        // old value.
        WeaponManager.CacheWeaponObj(this);
    }

    /// <summary>
    /// 每帧刷新
    /// </summary>
    public virtual void Update()
    {
        m_kVM.Update();

        // Runs the animation check at most once per second; m_flastTime records when it last ran.
        if (Time.time - m_flastTime >= 1f)
        {
            m_flastTime = Time.time;
            // Re-enables the walk waggle layer only for a living owner with waggle support, and
            // only while layer 1 plays the config's idle animation.
            if (m_kPlayer != null && m_kPlayer.isAlive && m_bIsWalkWaggle && m_kPlayer.playerAniController.IsCurrentAni(this.m_kWL.OPIdleAni, 1))
            {
                m_kPlayer.playerAniController.EnableWalkWaggleLayer(true);
            }
        }
    }

    /// <summary>
    /// 强制结束开枪
    /// </summary>
    public virtual void StopFire()
    {
        // Clears the fire flags and skill state, stops the player's firing, then cancels any
        // pending fire skill timer.
        cdr = false;

        m_bIsFireBefore = false;
        m_skillState = SkillState.None;
        m_kPlayer.StopFire();

        // -1 marks that no fire skill timer is pending, so the timer is removed at most once.
        if (m_iFireSkillTimerId != -1)
        {
            TimerManager.RemoveTimeOut(m_iFireSkillTimerId);
            m_iFireSkillTimerId = -1;
        }
    }

    /// <summary>
    /// 设置瞄准射线
    /// </summary>
    /// <param name="ray"></param>
    public void Aim(Ray ray)
    {
        m_aimRay = ray;
    }

    /// <summary>
    /// 绑定玩家
    /// </summary>
    /// <param name="kPlayer"></param>
    public void BindPlayer(BasePlayer kPlayer)
    {
        // Must run before LoadRes, because isFPV, which picks the first- or third-person model,
        // depends on the player type.
        m_kPlayer = kPlayer;
        m_weaponMgr = kPlayer.weaponMgr;
        // Walk waggle is used only for OtherPlayer owners that aren't girls and whose animator has
        // a layer 2 named WalkWaggle; every other case gives false.
        m_bIsWalkWaggle = (m_kPlayer is OtherPlayer) &&
                          !(m_kPlayer.isGirl) &&
                          (m_kPlayer.playerAniController.animator != null) &&
                          (m_kPlayer.playerAniController.animator.GetLayerName(2) == "WalkWaggle");
    }

    /// <summary>
    /// 设置武器配置
    /// </summary>
    /// <param name="kWL"></param>
    public virtual void SetData(ConfigItemWeaponLine kWL)
    {
        m_kWL = kWL;
        // The bullet line comes from the extra-prop lookup for this weapon ID and its configured
        // AmmoID, not from AmmoID alone.
        int ammoId = ConfigManager.GetConfig<ConfigGameEquipExtraProp>().GetExtraPropAmmoId(kWL.ID, kWL.AmmoID);
        m_kBL = ConfigManager.GetConfig<ConfigItemBullet>().GetLine(ammoId);
    }

    /// <summary>
    /// 设置武器数据
    /// </summary>
    /// <param name="kLWD"></param>
    public void UpdateLocalWeaponData(LocalWeaponData kLWD)
    {
        m_kLWD = kLWD;
    }

    /// <summary>
    /// 加载武器资源
    /// </summary>
    /// <param name="funLoaded">加载完毕回调</param>
    /// <param name="emptyGOName">空武器的GO名称</param>
    public virtual void LoadRes(System.Action<WeaponBase, bool> funLoaded = null, string emptyGOName = null)
    {
        // A load starts only when none has started and no model exists; the flag stays set until
        // Release, so this branch runs once per use of the instance.
        if (!m_loadResFlg && gameObject == null)
        {
            m_loadResFlg = true;

            // Callback for the second model: destroys it if the weapon was released meanwhile,
            // otherwise attaches it, then reports success as whether the second model arrived.
            System.Action<GameObject> callback2 = (GameObject go2) =>
            {
                if (m_released)
                {
                    if (go2 != null)
                    {
                        UnityEngine.Object.Destroy(go2);
                    }
                    return;
                }
                
                if (go2 == null)
                {
                    Logger.Error("Weapon LoadRes, go2 is null, WeaponID: " + m_kWL.ID);
                }
                else
                {
                    SetGO2(go2);
                }

                if (funLoaded != null)
                    funLoaded(this, go2 != null);
            };

            // Callback for the primary model; for a both-hand slot it chains the load of the
            // second model and leaves the final callback to callback2, otherwise it reports at
            // once.
            System.Action<GameObject> callback1 = (GameObject go) =>
            {
                if (m_released)
                {
                    if (go != null)
                    {
                        UnityEngine.Object.Destroy(go);
                    }
                    return;
                }

                if (go == null)
                {
                    Logger.Error("Weapon LoadRes, go is null, WeaponID: " + m_kWL.ID);
                }
                else
                {
                    SetGO(go);
                }

                if (isBothHandSlot)
                {
                    // The second model comes from MPModel2 in first-person view and OPModel2
                    // otherwise, mirroring the primary choice below.
                    string work = isFPV ? m_kWL.MPModel2 : m_kWL.OPModel2;
                    LoadRes(work, callback2, false);
                }
                else if (funLoaded != null)
                    funLoaded(this, go != null);
            };

            // Without an empty-object name the model comes from config, and m_model keeps its name
            // for isCrystal.
            if (string.IsNullOrEmpty(emptyGOName))
            {
                string work = isFPV ? m_kWL.MPModel : m_kWL.OPModel;
                m_model = work;
                LoadRes(work, callback1);
            }
            else
            {
                // With an empty-object name, emptyGO lets the helper create a bare GameObject
                // under that name when the cache has none.
                LoadRes(emptyGOName, callback1, true);
            }
        }
        else if (gameObject != null && funLoaded != null)
        {
            funLoaded(this, true);
        }
    }

    /// <summary>
    /// Looks for a cached model first and calls funLoaded synchronously when one is found or a bare
    /// object is made; only a prefab load calls back later, and that call may pass null.
    /// </summary>
    protected void LoadRes(string modelName, System.Action<GameObject> funLoaded, bool emptyGO = false)
    {
        string work;
        
        // An empty name is looked up in the cache under EmptyWeapon, so a bare placeholder can be
        // reused like a real model.
        if (string.IsNullOrEmpty(modelName))
        {
            work = "EmptyWeapon";
        }
        else
        {
            work = modelName;
        }
        GameObject go = WeaponManager.GetWeaponGO(work);
        if (go == null)
        {
            // emptyGO is checked before the empty-name case, so a named placeholder takes
            // priority.
            if (emptyGO)
            {
                go = new GameObject(modelName);
                funLoaded(go);
            }
            else if (string.IsNullOrEmpty(modelName))
            {
                // Marks the weapon as a slot placeholder with no visible model.
                m_bIsEmptyModel = true;
                go = new GameObject("EmptyWeapon");
                funLoaded(go);
            }
            else
            {
                string strPath = PathHelper.GetWeaponPrefabPath(modelName);
                ResourceManager.LoadBattlePrefab(strPath, (GameObject loadedGO, uint crc) =>
                {
                    if (loadedGO == null)
                    {
                        // A failed load is logged but still passed on as null, and the callers'
                        // callbacks log and report failure.
                        Logger.Error("LoadRes strPath:[" + strPath + "] err");
                    }
                    funLoaded(loadedGO);
                });
            }

        }
        else
        {
            funLoaded(go);
        }
    }

    /// <summary>
    /// 设置武器GameObject
    /// </summary>
    /// <param name="go"></param>
    public virtual void SetGO(GameObject go)
    {
        // Clears renderers left from any previous model before InitGO registers the new ones.
        m_kVM.RemoveAllRenderer();
        m_kVM.SetPlayer(this.m_kPlayer);

        // The out arguments alias these fields, so m_kGO and m_kTrans are already set when InitGO
        // calls SetActive part way through.
        InitGO(go, out m_kGO, out m_kTrans, out m_defaultScale, out m_mcc1, out m_lstRenderer, out m_arrBehaviour, out m_goEffect1);
        {
            AudioSource audioSource = m_mcc1.AddMissingComponent<AudioSource>("AudioSource", go);
            // panLevel 0 plays the weapon's sounds without 3D positioning for the first-person
            // view; 1 makes them fully positional for other players.
            if(isFPV)
            {
                audioSource.panLevel = 0;
            }
            else
            {
                audioSource.panLevel = 1;
            }

            m_kSP.SetAudioSource(audioSource);
            float spRadius = 10f;
            // The first FireSound entry is read as the hearing radius; 10 holds only when the
            // array is empty, since a failed TryParse writes 0 into spRadius.
            if(m_kWL.FireSound.Length > 0)
            {
                float.TryParse(m_kWL.FireSound[0], out spRadius);
            }
            m_kSP.radius = spRadius;
        }

        // Applies a parent set while the model was still loading, then clears it so it is used
        // only once.
        if(m_transParentSetted != null)
        {
            go.transform.parent = m_transParentSetted;
            m_transParentSetted = null;
        }

        // Refreshes the battle panel's bow crosshair for the newly attached model.
        UIManager.GetPanel<PanelBattle>().CheckBowCross();
    }

    /// <summary>
    /// 设置武器GameObject2
    /// </summary>
    /// <param name="go"></param>
    public virtual void SetGO2(GameObject go)
    {
        // Fills the second-model fields through the same path as SetGO, without the sound setup or
        // pending parent.
        InitGO(go, out m_kGO2, out m_kTrans2, out m_defaultScale2, out m_mcc2, out m_lstRenderer2, out m_arrBehaviour2, out m_goEffectLeft1);
    }

    /// <summary>
    /// 初始化武器GameObject
    /// 解析出所需要的数据
    /// </summary>
    /// <param name="go"></param>
    private void InitGO(GameObject go, out GameObject refGO, out Transform refTrans, out Vector3 refDefaultScale, out ModelComponentCache refmcc, out List<Renderer> refRenderers, out Behaviour[] refBehaviours, out GameObject refEffect)
    {
        // Prepares a model for being held: makes any Rigidbody kinematic, turns off any Collider,
        // replays a pending SetActive, gathers renderers and behaviours once per model, registers
        // renderers for visibility, and applies a flow texture when the config names one.
        refGO = go;
        refTrans = go.transform;

        refmcc = go.AddMissingComponent<ModelComponentCache>();

        var kRb = refmcc.FindComponent<Rigidbody>("Rigidbody", go, false);
        if (kRb != null)
            kRb.isKinematic = true;

        var kCollider = refmcc.FindComponent<Collider>("Collider", go, false);
        if (kCollider != null)
            kCollider.enabled = false;

        // Sub weapons skip the replay; for others gameObject is already non-null through the out
        // alias, so SetActive acts at once and resets the pending state.
        if (!isSubWeapon)
        {
            SetActive(m_iActiveSetted > 0);
        }

        // Only an empty cache triggers the child walk; a reused model keeps its earlier results
        // unless Release cleared the renderer list.
        if (refmcc.renderers == null || refmcc.renderers.Count == 0)
        {
            List<Renderer> lr = new List<Renderer>();
            List<Behaviour> behaviours = new List<Behaviour>();
            GameObject goEffect1 = null;
            refTrans.VisitChild((GameObject child) =>
            {
                // 找到 effect1节点
                if (child.name == "effect1")
                {
                    goEffect1 = child;
                }
                // 关闭 effect2节点
                else if (child.name == "effect2")
                {
                    child.SetActive(false);
                }

                
                // Behaviours are gathered before the effect check, so components on effect nodes
                // are still toggled by SetActive.
                Behaviour behaviour = child.GetComponent<Behaviour>();
                if (behaviour != null)
                {
                    behaviours.Add(behaviour);
                }
                
                // effect 节点不做 搜集 或 渲染设置
                if (child.name.StartsWith("effect"))
                {
                    return false;
                }

                // 设置渲染
                Renderer r = child.GetComponent<Renderer>();
                if(r != null)
                {
                    lr.Add(r);
                    // Light probes are used for first-person models only.
                    r.useLightProbes = isFPV;
                }
                return true;
            }, true);

            refmcc.effect1 = goEffect1;
            refmcc.modelBehaviours = behaviours.ToArray();
            refmcc.renderers = lr;
            refmcc.defaultScale = refTrans.localScale;
        }

        // Results are read back from the cache whether or not the walk just ran.
        refEffect = refmcc.effect1;
        refBehaviours = refmcc.modelBehaviours;
        refRenderers = refmcc.renderers;
        refDefaultScale = refmcc.defaultScale;
        m_kVM.AddRenderer(refRenderers);

        // Every renderer of the model gets the same flow texture and config color.
        if (!string.IsNullOrEmpty(m_kWL.FlowTex))
        {
            foreach (Renderer r in refRenderers)
            {
                SetFlowEffect(r, m_kWL.FlowTex, m_kWL.FlowTexColor.toColor());
            }
        }

        // Re-applies the current visibility so a new model matches the player's present fade
        // state.
        m_kVM.RefreshVisable();
    }

    /// <summary>
    /// Adds a flowing texture to one renderer. When the current shader isn't the flow variant it
    /// loads that shader and the texture asynchronously, builds a new material keeping the main
    /// texture and spec brightness, and registers the renderer with the visibility manager again;
    /// otherwise it only rebinds the texture and color.
    /// </summary>
    private void SetFlowEffect(Renderer renderer, string flowTex, Color flowColor, float flowSpeed = 5)
    {
        if (renderer != null && !string.IsNullOrEmpty(flowTex))
        {
            // Renderer.material gives this renderer its own material instance, so the changes
            // below don't reach other renderers sharing the asset.
            string curShaderName = renderer.material.shader.name;
            string flowUVShader = GetFlowUVShader(curShaderName);
            if (curShaderName != flowUVShader)
            {
                ResourceManager.LoadShader(flowUVShader, (Shader shader) =>
                {
                    // 绑定Flow Texture
                    ResourceManager.LoadTexture(flowTex, (tex) =>
                    {
                        Material m = new Material(shader);
                        m.mainTexture = renderer.material.mainTexture;
                        m.SetTexture("_FlowTex", tex);
                        // The config color is on a 0–255 scale: dividing by 255 turns (255, 128,
                        // 0, 255) into about (1, 0.5, 0, 1), alpha included.
                        m.SetColor("_FlowColor", flowColor / 255f);
                        m.SetFloat("_FlowSpeed", flowSpeed);
                        m.SetFloat("_SpecBrightness", renderer.material.GetFloat("_SpecBrightness"));
                        renderer.material = m;
                        this.m_kVM.AddRenderer(renderer);
                    }, EResType.Battle);
                }, false);
            }
            else
            {
                Texture curTex = renderer.material.GetTexture("_FlowTex");
                // The texture is only reloaded when none is bound or its name differs; otherwise
                // just the color is updated.
                if (curTex == null || curTex.name != flowTex)
                {
                    // 绑定Flow Texture
                    ResourceManager.LoadTexture(flowTex, (tex) =>
                    {
                        renderer.material.SetTexture("_FlowTex", tex);
                        renderer.material.SetColor("_FlowColor", flowColor / 255f);
                    }, EResType.Battle);
                }
                else
                {
                    renderer.material.SetColor("_FlowColor", flowColor / 255f);
                }
            }
        }
    }

    /// <summary>
    /// Returns the transparent flow variant when the current shader's name contains Transparent and
    /// the opaque one otherwise; SetFlowEffect compares the result with the current name to decide
    /// whether to swap.
    /// </summary>
    private string GetFlowUVShader(string curShaderName)
    {
        if (curShaderName.Contains("Transparent"))
        {
            return " FPS/LightProbe_Spec_Flow_Transparent";
        }

        return "FPS/LightProbe_Spec_Flow";
    }

    /// <summary>
    /// 设置武器显示状态
    /// </summary>
    /// <param name="bValue"></param>
    public virtual void SetActive(bool bValue)
    {
        // With a model: toggles the behaviours of both models, then either parks the transforms
        // under the reclaim root or attaches them to the player. Without one, the request is
        // stored in m_iActiveSetted for InitGO to replay.
        if (gameObject != null)
        {
            if (m_arrBehaviour != null)
            {
                for (int i = 0; i < m_arrBehaviour.Length; i++)
                {
                    if (m_arrBehaviour[i] != null)
                    {
                        m_arrBehaviour[i].enabled = bValue;
                    }
                }
            }

            if (m_arrBehaviour2 != null)
            {
                for (int i = 0; i < m_arrBehaviour2.Length; i++)
                {
                    if (m_arrBehaviour2[i] != null)
                    {
                        m_arrBehaviour2[i].enabled = bValue;
                    }
                }
            }

            if (!bValue)
            {
                // Hiding moves the models under the scene's reclaim root at its origin rather than
                // deactivating them.
                m_kTrans.SetParent(SceneManager.singleton.reclaimRoot, false);
                m_kTrans.localPosition = Vector3.zero;

                if (m_kTrans2 != null)
                {
                    m_kTrans2.SetParent(SceneManager.singleton.reclaimRoot, false);
                    m_kTrans2.localPosition = Vector3.zero;
                }
            }
            else
            {
                // Showing attaches through AttachToPlayer, passing this weapon so the b_root and
                // slot found the first time are reused.
                AttachToPlayer(isFPV, m_kPlayer, m_kWL,
                    m_kTrans, m_kTrans2 != null ? m_kTrans2 : null, defaultScale, m_defaultScale2, this);
            }

            m_iActiveSetted = 0;
        }
        else
        {
            // 1 for shown and -1 for hidden, so InitGO can tell a pending hide from a pending
            // show.
            m_iActiveSetted = (bValue ? 1 : -1);
        }
    }

    /// <summary>
    /// 检查武器是否能开火并返回原因
    /// </summary>
    /// <returns></returns>
    public virtual string TestWeapon()
    {
        // The base check always answers unknown, so TryToFire never updates lastFireTime unless an
        // override returns success.
        return WEAPON_TEST_UNKNOW;
    }

    /// <summary>
    /// 让武器绑定到玩家上
    /// </summary>
    /// <param name="isFpv">是都第一人称</param>
    /// <param name="player">玩家对象</param>
    /// <param name="wl">武器配置</param>
    /// <param name="transWeapon">武器对象</param>
    /// <param name="transWeapon2">副武器对象</param>
    /// <param name="rightScale">主武器scale</param>
    /// <param name="leftScale">副武器scale</param>
    public static void AttachToPlayer(bool isFpv, BasePlayer player, ConfigItemWeaponLine wl, Transform tranWeapon, Transform tranWeapon2 = null, Vector3 rightScale = new Vector3(), Vector3 leftScale = new Vector3(), WeaponBase weapon = null)
    {
        // Parents one or two weapon transforms to the player's hand slots with the config's hand
        // position and rotation. When a weapon is given, its b_root nodes and slot are looked up
        // on the first call and stored on it, and later calls reuse them.
        if (tranWeapon == null)
        {
            return;
        }

        Transform slot = null;
        Transform transChild = null;
        Transform transChild2 = null;

        if (weapon == null || weapon.transBipRoot == null)
        {
            transChild = tranWeapon.FindChildByTraverse("b_root");

            // A both-hand or unknown slot type leaves slot null, so a lone model is then parented
            // straight to the player's transform.
            switch (wl.SlotType)
            {
                case WEAPON_SLOTTYPE_RIGHTHAND:
                    slot = player.rightHandSlot;
                    break;
                case WEAPON_SLOTTYPE_LEFTHAND:
                    slot = player.leftHandSlot;
                    break;
                case WEAPON_SLOTTYPE_BOTHHAND:
                default:
                    break;
            }

            if (tranWeapon2 != null)
            {
                transChild2 = tranWeapon2.FindChildByTraverse("b_root");
            }

            if (weapon != null)
            {
                weapon.transBipRoot = transChild;
                weapon.transBipRoot2 = transChild2;
                weapon.transSlot = slot;
            }
        }
        else
        {
            slot = weapon.transSlot;
            transChild = weapon.transBipRoot;
            transChild2 = weapon.transBipRoot2;
        }

        //设置主武器
        if (tranWeapon2 == null)
        {
            // One model: uses the slot chosen above and config row 0.
            SlotHand(isFpv, player, wl, tranWeapon, transChild, slot, rightScale, WEAPON_SLOTTYPE_RIGHTHAND);
        }
        //设置双持武器（左右手）
        else
        {
            // Two models: right and left hand slots are used directly, with config rows 0 and 1
            // and separate scales.
            SlotHand(isFpv, player, wl, tranWeapon, transChild, player.rightHandSlot, rightScale, WEAPON_SLOTTYPE_RIGHTHAND);
            SlotHand(isFpv, player, wl, tranWeapon2, transChild2, player.leftHandSlot, leftScale, WEAPON_SLOTTYPE_LEFTHAND);
        }
    }

    /// <summary>
    /// 设置手持槽位位置类型
    /// </summary>
    /// <param name="isFpv"></param>
    /// <param name="player"></param>
    /// <param name="wl"></param>
    /// <param name="tranWeapon"></param>
    /// <param name="transRoot"></param>
    /// <param name="transSlot"></param>
    /// <param name="scale"></param>
    /// <param name="index"></param>
    private static void SlotHand(bool isFpv, BasePlayer player, ConfigItemWeaponLine wl, Transform tranWeapon, Transform transRoot, Transform transSlot, Vector3 scale, int index)
    {
        // A model already parented to this slot returns early, so its position, rotation and scale
        // aren't applied again.
        if (transSlot != null && tranWeapon.parent == transSlot)
        {
            return;
        }

        Vector3 vPos = Vector3.zero;
        Vector3 vRot = Vector3.zero;
        // index selects the row of the position and rotation arrays: 0 for the right hand, 1 for
        // the left. First person uses MP arrays and third person the girl or boy OP arrays; with
        // no config row the model sits at the parent's origin.
        if (isFpv)
        {
            if (wl.MPPos != null && wl.MPPos.Length > 0)
            {
                vPos = wl.MPPos[index];       // fps版的手持参数
                vRot = wl.MPRot[index];
            }
        }
        else
        {
            if (player.isGirl)
            {
                if (wl.OPGirlPos != null && wl.OPGirlPos.Length > 0)
                {
                    vPos = wl.OPGirlPos[index];   // tps版的手持参数
                    vRot = wl.OPGirlRot[index];
                }

            }
            else if (wl.OPBoyPos != null && wl.OPBoyRot.Length > 0)
            {
                vPos = wl.OPBoyPos[index];    // tps版的手持参数
                vRot = wl.OPBoyRot[index];
            }
        }

        if (transSlot == null)
        {
            tranWeapon.parent = player.transform;
        }
        else
        {
            tranWeapon.parent = transSlot;    // 武器挂点
        }

        // Resets the b_root node's local transform so it doesn't offset the model inside its slot.
        if (transRoot != null)
        {
            transRoot.ResetLocal();
        }

        // Scale is set only in third-person view; first-person models keep the scale they have.
        if (!isFpv)
        {
            tranWeapon.localScale = scale;
        }

        tranWeapon.localPosition = vPos;
        tranWeapon.localEulerAngles = vRot;
    }

    /// <summary>
    /// 更新武器配置信息
    /// </summary>
    public virtual void UpdateConfigReference()
    {
        // Reloads the weapon line by the current ID, then recomputes the bullet line through the
        // same extra-prop lookup SetData uses and updates the spread.
        ConfigItemWeaponLine wl = ConfigManager.GetConfig<ConfigItemWeapon>().GetLine(m_kWL.ID);
        m_kWL = wl;

        int ammoId = ConfigManager.GetConfig<ConfigGameEquipExtraProp>().GetExtraPropAmmoId(wl.ID, wl.AmmoID);
        m_kBL = ConfigManager.GetConfig<ConfigItemBullet>().GetLine(ammoId);

        if (this.m_kSpread != null)
            this.m_kSpread.UpdateConfig(wl);
    }

    /// <summary>
    /// Plays the impact effect and sound for a shot hitting scenery. It does nothing when impact
    /// marks are off, or when the shooter is another player and quality settings turn theirs off.
    /// The material config picks effect and sound, a weapon-specific effect overrides that, the
    /// sound plays on every Nth call, and a near miss may give the main player a whiz sound.
    /// </summary>
    protected void PlayHitBuildingEffect(Vector3 hitPos, Vector3 hitNormal, int matType, string matEffectType, float rotZ = 0, Vector3 rayDir = default(Vector3), Vector3 rayOriginPos = default(Vector3), bool isOP = false)
    {
        if (!GameSetting.enableDanheng)
        {
            return;
        }

        if (m_kPlayer is OtherPlayer && QualityManager.enableOPDanHeng == false)
        {
            return;
        }

        ConfigMaterialLine ml = ConfigManager.GetConfig<ConfigMaterial>().GetLine(matType);
        if (ml == null)
        {
            return;
        }

        string soundName = "";
        float soundRadius = 40f;
        string[] strSounds = null;
        string effectName = "";
        float effectTime = -1;

        // Hit sound entries are split on ';' into a radius and a clip name, so "30;clip" gives
        // radius 30 and clip "clip"; explosions set no sound here.
        switch (matEffectType)
        {
            case "mat_effect_gun":
                effectName = isOP ? ml.HitEffectOP : ml.HitEffect;
                effectTime = ml.HitEffectTime;
                strSounds = ml.HitSound.Split(';');
                soundName = strSounds[1];
                soundRadius = float.Parse(strSounds[0]);
                break;
            case "mat_effect_knife":
                effectName = ml.KnifeEffect;
                effectTime = ml.KnifeEffectTime;
                strSounds = ml.KnifeHitSound.Split(';');
                soundName = strSounds[1];
                soundRadius = float.Parse(strSounds[0]);
                break;
            case "mat_effect_exp":
                effectName = ml.ExpEffect;
                effectTime = ml.ExpEffectTime;
                break;
        }

        // A non-empty weapon impact effect overrides the material's effect and its timeout.
        if (!string.IsNullOrEmpty(m_kWL.DanhenEffect))
        {
            effectName = m_kWL.DanhenEffect;
            effectTime = m_kWL.DanhenEffectTime;
        }

        if (GameSetting.enableSound)
        {
            // Counts impacts to throttle sounds: with BulletEffectFrequency 3, sounds play on the
            // 3rd, 6th and 9th call; with 1 or less, every call.
            m_hitSoundCount++;
            if (m_hitSoundCount >= m_kWL.BulletEffectFrequency)
            {
                m_hitSoundCount = 0;
                if (!string.IsNullOrEmpty(soundName))
                {
                    AudioManager.PlayHitSound(hitPos, soundName, soundRadius, 1f, "hit");
                }

                // The whiz check runs only for shots from someone other than the main player.
                if(MainPlayer.singleton != null && MainPlayer.singleton != this.m_kPlayer)
                {
                    Vector3 playerPos = MainPlayer.singleton.position;
                    // When rayDir has unit length, the magnitude of this cross product is the main
                    // player's perpendicular distance from the shot's line; under 5 counts as
                    // close.
                    Vector3 DistanceToRay = Vector3.Cross(-rayDir, playerPos - hitPos);
                    float magique = DistanceToRay.magnitude;
                    if(magique < MISS_SOUND_DISTANCE)
                    {
                        Vector3 v2 = Vector3.Project(rayOriginPos - playerPos, rayDir);
                        float mag1 = v2.magnitude;

                        Vector3 v1 = Vector3.Project(hitPos - playerPos, rayDir);
                        float mag2 = v1.magnitude;
                        float shootDis = (hitPos - rayOriginPos).magnitude;

                        // Plays the whiz only when, measured along rayDir, the main player is
                        // within the shot's length plus 5 from its origin and within its length
                        // from the hit point. Random.Range(1, 5) on ints picks a clip suffix from
                        // 1 to 4.
                        if (mag1 < shootDis + MISS_SOUND_DISTANCE && mag2 < shootDis)
                        {
                            //播放听弹音
                            AudioManager.PlayHitSound(playerPos, "oml_" + UnityEngine.Random.Range(1, 5), 10f, UnityEngine.Random.Range(0.6f, 1f), "miss");
                        }
                    }
                }
                
            }
        }

        if(string.IsNullOrEmpty(effectName))
        {
            return;
        }

        // The effect is placed at the hit point along the normal, pushed by the configured Z
        // offset and rotated by rotZ, and times out after effectTime.
        EffectManager.singleton.GetEffect<EffectTimeout>(effectName , (EffectTimeout kEffect) =>
        {
            float offset = GameSetting.EffectPosZOffset;

            kEffect.Attach(hitPos, hitNormal, Space.World, SceneManager.singleton.effectRoot, offset, rotZ);

            kEffect.SetTimeOut(effectTime);
            kEffect.Play();
        });
    }

    #region 击中玩家特效
    /// <summary>
    /// Plays the blood effect and the hit sound for a shot hitting a player; nothing happens for a
    /// missing or invisible target or one already at its blood effect limit.
    /// </summary>
    protected void PlayHitPlayerEffect(BasePlayer player,Vector3 hitPos, Vector3 hitNormal, int iBodyPartID,string matEffectType)
    {
        string effectName;
        if (player == null || player.isMaxBloodEffect || !player.isRendererVisible)
            return;

        // The count goes up only once an effect is about to play, so its completion callback
        // lowers it again.
        ConfigMaterialLine ml = EffectManager.GetPlayerHitEffectCfg(iBodyPartID);
        if (ml == null)
        {
            return;
        }

        // Knife hits use the knife effect, all other types use the gun hit effect.
        effectName = matEffectType == "mat_effect_knife" ? ml.KnifeEffect : ml.HitEffect;
        if (!string.IsNullOrEmpty(effectName))
        {
            player.m_bloodEffectNum++;
            EffectManager.singleton.GetEffect<EffectTimeAndScale>(effectName, (EffectTimeAndScale kEffect) =>
            {
                kEffect.Attach(hitPos, hitNormal, Space.World, null, 0.01f);
                // Range 0 or 1 leaves the effect at its default scale; other values scale it by
                // the main player's head distance through getHitScale.
                if (MainPlayer.singleton != null && 0 != ml.HitEffectRange && 1 != ml.HitEffectRange)
                    kEffect.transform.localScale = getHitScale(Vector3.Distance(MainPlayer.singleton.headPos, kEffect.transform.position), ml.HitEffectMin, ml.HitEffectMax, ml.HitEffectRange);
                kEffect.SetTimeOut(-1);                           // 特效时间
                kEffect.Play();

                // The player is passed as the callback target so the count can be lowered on
                // whichever player the effect belonged to.
                kEffect.SetCompleteCallBack(player, (target) =>    // 特效结束回调
                {
                    BasePlayer targetPlayer = target as BasePlayer;
                    if (targetPlayer != null)
                    {
                        targetPlayer.m_bloodEffectNum--;
                    }
                });
            });
        }

        // The hit sound also plays when the body part has no effect name.
        PlayerHitSound(hitPos, iBodyPartID, matEffectType, 1f);
    }

    /// <summary>
    /// Maps a body part ID to a material ID, reads the matching hit sound from material config as
    /// "radius;clip", and plays it at the hit point; any type other than gun or knife gives no
    /// sound.
    /// </summary>
    public void PlayerHitSound(Vector3 hitPos, int iBodyPartID, string matEffectType, float volume = 1.0f)
    {
        int matTypeID = 8;      // 达姆弹材质id为8，大姆子弹配置表在\data_txt\材质.txt
        switch (iBodyPartID)    // EBodyPart  身体部位枚举
        {
            case 1:			// 头部命中
                matTypeID = 7;
                break;
            case 2:			// 胸部命中
                matTypeID = 8;
                break;
            case 3:			// 腹部命中
                matTypeID = 9;
                break;
            case 5:			// 其他部位命中
                matTypeID = 11;
                break;
            default:		// 其他部位命中
                matTypeID = 8;
                break;
        }

        ConfigMaterialLine ml = ConfigManager.GetConfig<ConfigMaterial>().GetLine(matTypeID);
        if (ml != null)
        {
            string soundName = "";
            float soundRedius = 40f;
            string[] strSounds = null;
            switch (matEffectType)
            {
                case "mat_effect_gun":
                    strSounds =  ml.HitSound.Split(';');
                    soundName = strSounds[1];

                    soundRedius = float.Parse(strSounds[0]);
                    break;
                case "mat_effect_knife":
                    strSounds = ml.KnifeHitSound.Split(';');
                    soundName = strSounds[1];

                    soundRedius = float.Parse(strSounds[0]);
                    break;
            }

            if (!string.IsNullOrEmpty(soundName))
            {
                AudioManager.PlayHitSound(hitPos, soundName, soundRedius, volume, null); 
            }
        }
    }
    #endregion

    /// <summary>
    /// Ends the related weapon's animation first, then this weapon's, so both hands of a dual wield
    /// stop together.
    /// </summary>
    public virtual void StopWeaponAni()
    {
        if (relateWeapon != null)
        {
            relateWeapon.JumpAni2End();
        }

        JumpAni2End();
    }

    /// <summary>
    /// 跳转到动作结束（处理中断造成的动作持续问题）
    /// </summary>
    public virtual void JumpAni2End()
    {
    }

    /// <summary>
    /// 播放射击枪栓或弹匣声
    /// </summary>
    protected void PlayFireEmptySound()
    {
        // The empty sound config needs exactly three entries: index 1 is the delay and index 2 the
        // clip; any other count plays nothing, and a delay that doesn't parse becomes 0.
        if (m_kWL.FireEmptySound.Length == 3)
        {
            float fEmptyDelay = 0;
            float.TryParse(m_kWL.FireEmptySound[1], out fEmptyDelay);
            string emptyClip = m_kWL.FireEmptySound[2];

            TimerManager.SetTimeOut(fEmptyDelay, () =>
            {
                m_kSP.PlayOneShot(emptyClip, AudioManager.FightSoundVolume);
            });
        }
    }

    /// <summary>
    /// The null check runs when the timer fires, not when it is set.
    /// </summary>
    protected void DelayPlayOneShot(float delay, string clipName)
    {
        TimerManager.SetTimeOut(delay, () =>
        {
            if (m_kSP != null)
                m_kSP.PlayOneShot(clipName, AudioManager.FightSoundVolume);
        });
    }

    /// <summary>
    /// Only the main player reports reload completion to the server.
    /// </summary>
    protected void SendReloadMsg(bool onlyAddOne)
    {
        if (!isMainPlayer)
        {
            return;
        }

        // The message carries the current weapon version, which is then bumped, so successive
        // messages carry 4, 5, 6 and so on.
        NetLayer.Send(new tos_fight_reload_done { weaponVer = this.m_kPlayer.serverData.weaponVer, onlyOne = onlyAddOne });
        this.m_kPlayer.serverData.weaponVer += 1;

        return;
    }

    /// <summary>
    /// 人物血影重建后会导致脚本的绑定丢失，因此需要重新绑定。
    /// </summary>
    public void ApplyMainPlayerLayer()
    {
        // Each model is re-layered only if its root isn't already on the main player layer.
        if (gameObject != null && gameObject.layer != GameSetting.LAYER_VALUE_MAIN_PLAYER)
        {
            ExtendFuncHelper.ApplyLayer(gameObject, GameSetting.LAYER_VALUE_MAIN_PLAYER);
        }

        if (gameObject2 != null && gameObject2.layer != GameSetting.LAYER_VALUE_MAIN_PLAYER)
        {
            ExtendFuncHelper.ApplyLayer(gameObject2, GameSetting.LAYER_VALUE_MAIN_PLAYER);
        }
    }

    /// <summary>
    /// First-person models always use light probes; others only when the shared material's shader
    /// name contains LightProbe.
    /// </summary>
    protected bool NeedLightProbe(Renderer r)
    {
        if (isFPV || r != null && r.sharedMaterial != null && r.sharedMaterial.shader.name.Contains("LightProbe"))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 初始准星 
    /// </summary>
    public void InitCrossHair()
    {
        // Places four crosshair parts at the same radius around the center; the fifth entry of
        // PanelBattle.m_crossHairs is left in place.
        if (m_kWL == null || !ower.alive)
        {
            return;
        }

        if (isBow)
        {
            UIManager.GetPanel<PanelBattle>().CheckBowCross();
        }

        RectTransform[] crossHairs = PanelBattle.m_crossHairs;

        float vertical_fov = SceneCamera.singleton.fieldOfView;
        // Pixel radius of a 1° angle at the current vertical field of view: with a 1080 pixel
        // height and a 60° FOV, 540 × tan(1°) / tan(30°) ≈ 32.7.
        float radius = UIManager.m_resolution.y * 0.5f * Mathf.Tan(2 * Mathf.PI / 360) / Mathf.Tan(vertical_fov / 2 * Mathf.PI / 180);  // 目标框的半径始终不变

        if (crossHairs != null && crossHairs.Length == 5)
        {
            crossHairs[0].anchoredPosition = new Vector2(radius, 0);
            crossHairs[1].anchoredPosition = new Vector2(0, radius);
            crossHairs[2].anchoredPosition = new Vector2(-radius, 0);
            crossHairs[3].anchoredPosition = new Vector2(0, -radius);
        }
    }

    /// <summary>
    /// Maps distance to a scale that is 1 below hitMin, hitRange above hitMax, and linear in
    /// between; any zero argument gives 1. With min 5, max 15, range 2 and distance 10: (10 − 5) ×
    /// (1 / 10) + 1 = 1.5, so the scale is (1.5, 1.5, 1).
    /// </summary>
    private Vector3 getHitScale(float mainDis, float hitMin = 0, float hitMax = 0, float hitRange = 0)
    {
        if (0 == hitMin || 0 == hitMax || 0 == hitRange)
            return Vector3.one;

        float hitScale = 1f;
        if (mainDis < hitMin)
            hitScale = 1f;
        else if (mainDis > hitMax)
            hitScale = hitRange;
        else
            hitScale = (mainDis - hitMin) * ((hitRange - 1f) / (hitMax - hitMin)) + 1f;

        return new Vector3(hitScale, hitScale, 1f);
    }
    #endregion

    #region 狙击枪部分
    /// <summary>
    /// 科技射击
    /// </summary>
    /// <param name="callBack">callback</param>
    public virtual void SkillFire(System.Action callBack = null)
    {
        // Stores the callback, switches to the SkillFire state with one-shot fire type, and goes
        // straight into TryToFire.
        this.m_fireCallBack = callBack;
        this.m_bIsFireBefore = false;
        m_skillState = SkillState.SkillFire;
        m_fireType = WEAPON_FIRE_TYPE_ONESHOT;
        TryToFire();
    }

    /// <summary>
    /// 技能连续开火
    /// </summary>
    /// <param name="burstNum">开火个数</param>
    /// <param name="callBack">开火回调</param>
    public virtual void SkillBurstFire(int burstNum, System.Action callBack = null)
    {
        // Clears the pre-fire flag and enters the burst skill state.
        this.m_bIsFireBefore = false;
        m_skillState = SkillState.SkillBrustFire;
    }
    #endregion

    #region 射击流程中的子步骤
    /// <summary>
    /// 调用武器尝试开火的接口
    /// </summary>
    protected virtual void TryToFire()
    {
        // A last fire time below 0, or more than 0.1 seconds after the current level time, is
        // reported with both values as error code 6.
        if (lastFireTime < 0 || lastFireTime > Time.timeSinceLevelLoad + FIRE_BUILDING_HIT_EFFECT_RANDOM_RANGE)
        {
            AntiCheatManager.ReportError(6, string.Format("{0} {1}", lastFireTime, Time.timeSinceLevelLoad));
        }

        if (GameSetting.fireRateMsg)
        {
            Logger.Log("FR = " + this.fireRate + "  serverData.FireRate = " + this.m_kPlayer.serverData.FireRate(this.atkType) + " it = " + (Time.timeSinceLevelLoad - lastFireTime) + " Time = " + Time.timeSinceLevelLoad + " lt = " + lastFireTime);
        }

        // lastFireTime moves forward only when TestWeapon returns success.
        if (this.TestWeapon() == WEAPON_TEST_SUCCESS)
        {
            lastFireTime = Time.timeSinceLevelLoad;
        }

        // Dispatched on every attempt, whatever TestWeapon answered.
        GameDispatcher.Dispatch("mainplayer_trytofire", this.m_kPlayer);//产生武器开火角度扩散
    }

    /// <summary>
    /// 调用武器真正开火时的接口
    /// </summary>
    protected virtual void DoFireReally()
    {
    }

    /// <summary>
    /// 增加或消耗弹药，区分人物子弹和副武器子弹
    /// </summary>
    protected void ReduceAmmoNum()
    {
        // Does nothing without a main player. Counts of -1 mean unlimited and are left alone;
        // other counts drop by one and never go below 0.
        if (MainPlayer.singleton == null)
            return;

        if (isSubWeapon)
        {
            // Sub weapons spend from their own pool; the main weapon spends from the clip.
            if ((int)m_kLWD.subAmmoNum != -1)
            {
                m_kLWD.subAmmoNum -= 1;
                m_kLWD.subAmmoNum = (int)m_kLWD.subAmmoNum < 0 ? 0 : (int)m_kLWD.subAmmoNum;
            }
        }
        else
        {
            if ((int)m_kLWD.curClipAmmoNum != -1)
            {
                m_kLWD.curClipAmmoNum -= 1;
                m_kLWD.curClipAmmoNum = (int)m_kLWD.curClipAmmoNum < 0 ? 0 : (int)m_kLWD.curClipAmmoNum;

                // With advanced ammo on, each clip round also costs one advanced round.
                if (MainPlayer.singleton.useAdvAmmo)
                {
                    m_kLWD.advAmmoNum -= 1;
                    m_kLWD.advAmmoNum = (int)m_kLWD.advAmmoNum < 0 ? 0 : (int)m_kLWD.advAmmoNum;
                }
            }
        }
    }

    /// <summary>
    /// 触发武器装载子弹到弹匣内
    /// </summary>
    public virtual void ReloadAmmo()
    {
    }
    public virtual void ReloadAmmoComplete()
    {
    }

    /// <summary>
    /// 停止装弹
    /// </summary>
    public virtual void StopReload()
    {
    }

    /// <summary>
    /// 开火键按下
    /// </summary>
    public virtual void OnFireKeyDown()
    {
    }

    /// <summary>
    /// 开火键弹起
    /// </summary>
    public virtual void OnFireKeyUp()
    {
    }

    /// <summary>
    /// 开火下帧刷新
    /// </summary>
    protected virtual void OnFireUpdate()
    {
    }

    /// <summary>
    /// 开关镜
    /// </summary>
    public virtual void ZoomInImmediate()
    {
    }

    ///  <summary>
    ///  正在开镜
    ///  </summary>
    public virtual void OnZoomIn()
    {
    }

    /// <summary>
    /// 正在关镜 
    /// </summary>
    public virtual void OnZoomOut()
    {
    
    }

    public virtual void OnCancleFire()
    {
    }

    /// <summary>
    /// 开始进镜
    /// </summary>
    protected virtual void ZoomIn()
    {
    }

    /// <summary>
    /// 关镜
    /// </summary>
    protected virtual void ZoomOut()
    {
    }

    public virtual void ZoomOutImmediate()
    {
    }

    /// <summary>
    /// 完成了进镜
    /// </summary>
    protected virtual void ZoomInComplete()
    {
    }

    /// <summary>
    /// 关镜完成
    /// </summary>
    protected virtual void ZoomOutComplete()
    {
    }
    #endregion

    #region 角色穿墙用到的方法
    public virtual void SetVisableDegree(float visableDegree, float time)
    {
        // Effect nodes are shown only at a visibility degree of exactly 1, so any fade hides them.
        m_kVM.SetVisable(visableDegree, time, true, false);
        if (this.m_goEffect1 != null)
            m_goEffect1.TrySetActive(visableDegree == 1f);
        if (this.m_goEffectLeft1 != null)
            m_goEffectLeft1.TrySetActive(visableDegree == 1f);
    }
    #endregion

    #region 动作

    /// <summary>
    /// Hides every cached fire mount effect, stops weapon animations, and refreshes the bow
    /// crosshair; a released weapon is skipped.
    /// </summary>
    public virtual void WeaponSwitchOff()
    {
        if (m_released)
            return;

        foreach (Transform mouth in m_fireModelMountEffect.Values)
        {
            if (mouth != null && mouth.gameObject != null)
                mouth.gameObject.TrySetActive(false);
        }

        StopWeaponAni();

        UIManager.GetPanel<PanelBattle>().CheckBowCross();
    }

    public virtual void WeaponSwitched()
    {
        if (m_released)
            return;

        // Zeroing the last fire time lets the first shot after a switch pass the timing check at
        // once.
        lastFireTime = 0f;
        SetAwakenInfo();

        UIManager.GetPanel<PanelBattle>().CheckBowCross();
    }

    /// <summary>
    /// 武器动作_
    /// </summary>
    /// <param name="motion"></param>
    public virtual void WeaponMotion(int motion)
    {
        // The zoom flag in the weapon data is always updated, but the zoom methods run only when a
        // first-person spectator is watching this player.
        switch ((WeaponMotionType)motion)
        {
            case WeaponMotionType.Weapon_ZoomIn:

                m_kLWD.isZoomIn = true;

                if (isFPWatchPlayer)
                {
                    ZoomIn();
                }
                break;
            case WeaponMotionType.Weapon_ZoomOut:

                m_kLWD.isZoomIn = false;

                if (isFPWatchPlayer)
                {
                    ZoomOut();
                }
                break; 
            case WeaponMotionType.Weapon_ZoomOutImmediate:

                m_kLWD.isZoomIn = false;
                if (isFPWatchPlayer)
                {
                    ZoomOutImmediate();
                }
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// 播放第一人称的开火动画
    /// </summary>
    public virtual void PlayMPFireMountEffect()
    {
    }

    /// <summary>
    /// Plays the third-person fire effect on a mount under the player's transform. The name is
    /// chosen by index, falling back to entry 0 when the index is out of range.
    /// </summary>
    public virtual void PlayOPFireMountEffect(int index)
    {
        if (m_kWL.OPFireMountEffect != null && m_kWL.OPFireMountEffect.Length != 0)
        {
            string name = "";
            if (m_kWL.OPFireMountEffect.Length > index)
            {
                name = m_kWL.OPFireMountEffect[index];
            }
            else if (m_kWL.OPFireMountEffect.Length > 0)
            {
                name = m_kWL.OPFireMountEffect[0];
            }

            Transform trans = null;
            // Lookups are cached per name, including failed ones, so a missing mount is searched
            // for only once until Release clears the cache.
            if(!m_fireModelMountEffect.TryGetValue(name, out trans))
            {
                trans = m_kPlayer.transform.FindChild(name);
                m_fireModelMountEffect.Add(name, trans);
            }
            
            if (trans != null)
            {
                EffectManager.PlayEffect(trans);
            }
        }
    }
    #endregion

    /// <summary>
    /// Applies the layer to the children and to the root of each loaded model.
    /// </summary>
    public void SetLayer(int layer)
    {
        if (m_kGO != null)
        {
            m_kGO.ApplyChildrenLayer(layer);
            m_kGO.layer = layer;
        }

        if (m_kGO2 != null)
        {
            m_kGO2.ApplyChildrenLayer(layer);
            m_kGO2.layer = layer;
        }
    }

    public virtual void UpdateAmmoInfo()
    {
        if (released)
            return;

        if (isSubWeapon)
        {
            GameDispatcher.Dispatch<int>("mainplayer_ammoinfo_sub_uiupdate", subAmmoNum);
        }
        else
        {
            // Game rules with AmmoInfoType 0 show the ammo left outside the clip; other values
            // show the weapon's maximum.
            int maxBulletCount = WorldManager.singleton.gameRuleLine.AmmoInfoType == 0 ? ammoNumLeft : m_kLWD.maxAmmoNum.val;

            GameDispatcher.Dispatch<int, int, int>("mainplayer_ammoinfo_update", ammoNumInClip, maxBulletCount, advNum);

        }
    }

    #region 属性
    public bool released
    {
        get { return m_released; }
        set { m_released = value; }
    }

    /// <summary>
    /// 判断武器是否还有子弹
    /// </summary>
    public virtual bool hasExtAmmo
    {
        // -1 means unlimited, so it counts as having ammo.
        get { return ((int)m_kLWD.extraAmmoNum > 0 || (int)m_kLWD.extraAmmoNum == -1); }
    }

    /// <summary>
    /// 判断当前弹夹中是否还有子弹
    /// </summary>
    public virtual bool hasAmmoCurClip
    {
        get
        {
            if (!isSubWeapon)
            {
                // Sub weapons read their own pool; in both cases -1 counts as unlimited.
                return ((int)m_kLWD.curClipAmmoNum == -1 || (int)m_kLWD.curClipAmmoNum > 0);
            }
            else
            {
                return ((int)m_kLWD.subAmmoNum == -1 || (int)m_kLWD.subAmmoNum > 0);
            }
        }
    }

    /// <summary>
    /// mod说的子弹数无限的武器，没能力换弹夹了
    /// </summary>
    public virtual bool isAmmoCurClipNolimit
    {
        get
        {
            return (int)m_kLWD.curClipAmmoNum == -1;
        }
    }

    public virtual bool IsCurClipFull()
    {
        return false;
    }

    /// <summary>
    /// 武器配置
    /// </summary>
    public ConfigItemWeaponLine weaponConfigLine
    {
        get { return m_kWL; }
    }

    /// <summary>
    /// 武器GameObject
    /// </summary>
    public GameObject gameObject
    {
        get { return m_kGO; }
    }

    /// <summary>
    /// 武器GameObject
    /// </summary>
    public GameObject gameObject2
    {
        get { return m_kGO2; }
    }

    /// <summary>
    /// 武器拥有者
    /// </summary>
    public BasePlayer ower
    {
        get { return m_kPlayer; }
    }

    public WeaponSpread weaponSpread
    {
        get { return m_kSpread; }
    }

    /// <summary>
    /// 当前弹夹剩余子弹数
    /// </summary>
    public int ammoNumInClip
    {
        get { return m_kLWD.curClipAmmoNum; }
        set { m_kLWD.curClipAmmoNum = value; }
    }

    public int subAmmoNum
    {
        get { return m_kLWD.subAmmoNum; }
        set { m_kLWD.subAmmoNum = value; }
    }

    public int advNum
    {
        get { return m_kLWD.advAmmoNum; }
        set { m_kLWD.advAmmoNum = value; }
    }

    public int minAmmoAdv
    {
        get
        {
            // The smaller of the clip count and the advanced ammo count; with 12 and 5 it gives 5.
            if (ammoNumInClip > advNum)
                return advNum;
            return ammoNumInClip;
        }
    }

    public int protoBulletCnt
    {
        get
        {
            // Assumes a main player exists; with advanced ammo on, the clip count is capped by the
            // advanced count.
            int ret = ammoNumInClip;
            if (MainPlayer.singleton.useAdvAmmo)
                ret = minAmmoAdv;

            return ret;
        }
    }
    /// <summary>
    /// 判断武器是否还有子弹
    /// </summary>
    public bool hasAmmo
    {
        get
        {
            //Laod数据时将.xml中的-1视作无限
            return (ammoNumLeft > 0 || ammoNumLeft == -1);
        }
    }

    /// <summary>
    /// 弹匣剩余子弹数
    /// </summary>
    public int ammoNumLeft
    {
        get { return m_kLWD.extraAmmoNum; }
    }

    /// <summary>
    /// 当前开火类型
    /// </summary>
    public EptInt curFireType
    {
        get { return m_fireType; }
    }

    /// <summary>
    /// 武器ID唯一标识，可当做一个GameObject
    /// </summary>
    public string weaponId
    {
        get { return m_kLWD.id; }
    }

    /// <summary>
    /// 获取开火类型，返回值对应Config/ConfigAtkType
    /// </summary>
    public virtual int atkType
    {
        // A sub weapon takes the subtype of its related weapon, so relateWeapon must be set; the
        // advanced ammo flag applies only to the main player's main weapon.
        get { return WeaponAtkTypeUtil.GetWeaponAtkType(isSubWeapon ? this.relateWeapon.weaponConfigLine.SubType : m_kWL.SubType, (!isSubWeapon && this.m_kPlayer is MainPlayer && MainPlayer.singleton.useAdvAmmo), isSubWeapon); }
    }

    /// <summary>
    /// 开火间隔，详细算法见ServerPlayerData.FireRate，会首先尝试从服务器端的配置中进行读取
    /// </summary>
    public float FireRate
    {
        get { return this.fireRate; }
    }
    
    // 参考ServerPlayerData.FireRate
    protected virtual float fireRate
    {
        get
        {
            // Without a player the rate is 0; otherwise 60 divided by the server rate, so 600
            // gives 0.1.
            if(m_kPlayer == null)
            {
                return 0;
            }
            //Config/ConfigAverage
            float rate = 60 / m_kPlayer.serverData.FireRate(atkType);
            return rate;
        }
    }
    
    protected bool isCrystal
    {
        get { return m_model.Contains("crystal"); }
    }

    /// <summary>
    /// 是否是副武器
    /// </summary>
    public bool isSubWeapon
    {
        get { return m_isSubWeapon; }
        set
        {
            m_isSubWeapon = value;

            // Marking a weapon as a sub weapon drops its spread unless it is a shotgun; setting
            // false keeps the current spread.
            if (value && !this.isShotGun)
                m_kSpread = null;
        }
    }

    /// <summary>
    /// 判断是否技能武器
    /// </summary>
    public bool isSkillWeapon
    {
        get { return weaponConfigLine.SubType == GameConst.WEAPON_SUBTYPE_SKILLWEAPON; }
    }

    public bool noCacheGo
    {
        get
        {
            return m_noCacheGo;
        }
        set
        {
            m_noCacheGo = value;
        }
    }

    /// <summary>
    /// 不同种类武器扣除子弹数量
    /// </summary>
    protected virtual int bulletCount
    {
        get
        {
            // Main player's main weapon with advanced ammo counts advanced rounds; other main
            // weapons count the clip, and sub weapons their own pool.
            if (!isSubWeapon && m_kPlayer is MainPlayer && MainPlayer.singleton.useAdvAmmo)
            {
                return advNum;
            }
            else if (!isSubWeapon)
            {
                return ammoNumInClip;
            }
            return subAmmoNum;
        }
    }

    protected virtual int relyBulletCount
    {
        get
        {
            // Gives the clip count only when bulletCount is counting advanced rounds, and 0
            // otherwise.
            if (!isSubWeapon && m_kPlayer is MainPlayer && MainPlayer.singleton.useAdvAmmo)
            {
                return ammoNumInClip;
            }
            return 0;
        }
    }

    /// <summary>
    /// 开火键是否按下
    /// </summary>
    public bool isFirePressed
    {
        get { return cdr; }
    }

    /// <summary>
    /// 判断武器是否能开火
    /// </summary>
    public bool canFire
    {
        // Released, unbound and skill weapons can't fire. A weapon without a related weapon can
        // fire unless it is a sub weapon, and one with a related weapon needs that weapon's fire
        // key up and its last shot at least the shared cooldown ago.
        get
        {
            if (m_released || m_kPlayer == null)
                return false;

            if (isSkillWeapon)
                return false;

            // Latest time the related weapon may have fired: with a 0.5 cooldown at time 10 this
            // is 9.5, so a last shot at 9.4 allows firing and one at 9.7 doesn't.
            float interval = Time.timeSinceLevelLoad - m_shareFireCd;
            if (isSubWeapon)
            {
                if (relateWeapon != null && !relateWeapon.isFirePressed && relateWeapon.lastFireTime <= interval)
                {
                    return true;
                }
            }
            else
            {
                if (relateWeapon == null)
                {
                    return true;
                }
                else if (!relateWeapon.isFirePressed && relateWeapon.lastFireTime <= interval)
                {
                    return true;
                }
            }

            return false;
        }
    }

    /// <summary>
    /// 共享开火间隔
    /// </summary>
    public float shareFireCd
    {
        set { m_shareFireCd = value; }
    }

    /// <summary>
    /// 上次开火时间戳
    /// </summary>
    public float lastFireTime
    {
        get { return m_lastFireTime.val; }
        protected set { m_lastFireTime.val = value; }
    }


    /// <summary>
    /// 是否是第一人称视角
    /// </summary>
    public bool isFPV
    {
        // First-person view applies to the main player and to a first-person spectator.
        get { return isMainPlayer || isFPWatchPlayer; }
    }

    /// <summary>
    /// 是否是主角
    /// </summary>
    public bool isMainPlayer
    {
        get { return m_kPlayer is MainPlayer; }
    }

    /// <summary>
    /// 是否是观战第一人
    /// </summary>
    public bool isFPWatchPlayer
    {
        get { return m_kPlayer is FPWatchPlayer; }
    }

    /// <summary>
    /// 第一人称枪械
    /// </summary>
    public virtual bool isBothHandSlot
    {
        get { return m_kWL.SlotType == WEAPON_SLOTTYPE_BOTHHAND; }
    }

    /// <summary>
    /// 剑术外观改造
    /// </summary>
    public int[] awakenProps
    {
        get { return m_kLWD.awaken_props; }
    }

    /// <summary>
    /// 剑术外观改造的技能动作
    /// </summary>
    public int activeSkillAwakenId
    {
        get { return m_kActiveSkillAwakenId; }
    }

    /// <summary>
    /// 剑术外观改造的技能是否为复活技能
    /// </summary>
    public bool activeSkillIsRevive
    {
        get { return m_activeSkillIsRevive; }
    }

    public LocalWeaponData localWeaponData
    {
        get
        {
            return m_kLWD;
        }
    }

    /// <summary>
    /// 进镜/出镜中
    /// </summary>
    public virtual bool isZoomOrOut
    {
        get
        {
            return false;
        }
    }

    public Transform transBipRoot
    {
        get { return m_transBipRoot; }
        set { m_transBipRoot = value; }
    }

    public Transform transBipRoot2
    {
        get { return m_transBipRoot2; }
        set { m_transBipRoot2 = value; }
    }

    public Transform transSlot
    {
        get { return m_transSlot; }
        set { m_transSlot = value; }
    }

    public Vector3 defaultScale
    {
        get { return m_defaultScale; }
    }

    public Vector3 defaultScale2
    {
        get { return m_defaultScale2; }
    }

    /// <summary>
    /// 武器装弹技能剩余时间
    /// </summary>
    public virtual float ReloadTime
    {
        get { return m_kLWD.reloadTime; }
    }

    public WeaponBase relateWeapon
    {
        get { return m_relateWeapon; }
        set { m_relateWeapon = value; }
    }

    /// <summary>
    /// 是否为恢复武器
    /// </summary>
    public bool IsHeal
    {
        get
        {
            if (weaponConfigLine == null)
                return false;
            return weaponConfigLine.TeamHealRate > 0;
        }
    }

    /// <summary>
    /// 是否会自动瞄准敌人
    /// </summary>
    public bool canAutoAim
    {
        get
        {
            if (weaponConfigLine == null || weaponConfigLine.AutoAimType == 0)
                return false;
            // Type 2 always auto-aims; type 1 only while a zombie-type mode is open; 0 and other
            // values never do.
            return weaponConfigLine.AutoAimType == 2 || (weaponConfigLine.AutoAimType == 1 && WorldManager.singleton.isZombieTypeModeOpen);
        }
    }

    public bool isBow
    {
        get
        {
            return weaponConfigLine != null && weaponConfigLine.Class == 14;
        }
    }

    public bool isShotGun
    {
        get
        {
            return weaponConfigLine != null && weaponConfigLine.Class == 4;
        }
    }

    public bool isPaw
    {
        get
        {
            return weaponConfigLine != null && weaponConfigLine.Class == 10;
        }
    }

    #endregion

    /// <summary>
    /// Impact counter for PlayHitBuildingEffect's sound throttling; set back to 0 each time a sound
    /// turn comes up.
    /// </summary>
    private int m_hitSoundCount;
}
