/*
 * Drives one reusable bullet object from launch to explosion. Awake sets up a kinematic,
 * continuous rigidbody and a PreventPenetrate component once. Fire calls InitFire to reset state,
 * enable components and place the bullet; non-penetrable bullets are then launched by AddForce.
 * CheckFire raycasts ahead and may switch to a timed linear flight. After that, the Update state
 * machine and the collision and trigger callbacks set m_explorePoint and call Explode. Explode
 * runs the DoDamage hook, effects, sound and shake, and may deactivate the bullet. A penetrable
 * bullet moves by position each fixed step and can explode once per character recorded in
 * m_hitPlayers.
 */
using System.Collections.Generic;
using UnityEngine;

public class MonoBulletBase : MonoBehaviour
{
    /// <summary>
    /// Update compares these status strings by value. STATUS_LINERAFLIGHT means the impact point
    /// and time were already computed by a raycast in CheckFire.
    /// </summary>
    protected const string STATUS_FLY = "status_fly";
    protected const string STATUS_GROUNDED = "status_grounded";
    protected const string STATUS_NONE = "status_none";
    protected const string STATUS_LINERAFLIGHT = "status_lineraflight";

    /// <summary>
    /// ExplodeType values select the layer mask in GetExploreInfo, CheckExplode and
    /// CheckPenetrableExplode. In the two collision checks, EXPLODE_TYPE_ALL has no case of its
    /// own.
    /// </summary>
    protected const int EXPLODE_TYPE_ALL = 0;              // 影响所有单位
    protected const int EXPLODE_TYPE_BUILDING = 1;         // 只影响障碍物
    protected const int EXPLODE_TYPE_ROLE = 2;             // 只影响角色
    protected const int EXPLODE_TYPE_ENEMY = 3;            // 只影响敌人角色
    protected const int EXPLODE_TYPE_FRIEND = 4;           // 只影响友军
    protected const int EXPLODE_TYPE_NOTFRIEND = 5;        // 只影响敌人角色和障碍

    protected GameObject m_go;
    protected Transform m_trans;
    protected Rigidbody m_rd;
    protected Collider m_collider;
    protected Renderer m_render;
    protected PreventPenetrate m_pp;

    protected float m_speed = 0.0f;                     // 当前子弹速度
    protected string m_strStatus;                       // 当前子弹状态
    /// <summary>
    /// m_fTick goes back to zero in Reset and again on landing, so in the grounded state it counts
    /// time since landing.
    /// </summary>
    protected EptFloat m_fTick;                         // 当前子弹计时
    protected bool m_bStarted = false;                  // 子弹是否开始使用
    protected bool m_bCollided = false;                 // 子弹是否已经碰撞物品（当前是否处于撞击后滑动活在压扁翻滚状态）
    protected Collider m_lastHitCollider = null;        // 子弹撞上的最后一个物体
    protected bool m_isMainPlayer = false;              // 子弹是否来自主控角色

    protected BasePlayer m_player;
    protected BulletBase m_bullet;
    protected Effect m_tailEffect;
    protected ConfigItemBulletLine m_cb;                // 子弹基础数据
    protected ConfigShakeLine m_cs;                     // 震动数据

    protected Vector3 m_startPos;                       // 子弹起始位置
    protected Vector3 m_fireDir;                        // 子弹方向
	
	/// <summary>
	/// Seconds from launch until the predicted impact, compared against m_fTick in Update.
	/// </summary>
	protected float m_fLineraflightExploreTime;         // 直线飞行子弹的爆炸倒数计时
	protected Vector3 m_explorePoint;                 // 直线飞行子弹的爆炸位置
    protected bool m_outDistance = false;               // 超出距离爆炸

    /// <summary>
    /// Instance IDs of the hierarchy roots a penetrable bullet has already exploded on. This stops
    /// one character from being hit twice by the same shot.
    /// </summary>
    protected HashSet<int> m_hitPlayers = new HashSet<int>();
    protected Vector3 m_playerFirePos;                  // 玩家开枪位置

    void Awake()
    {
        // The null check makes the setup run once per object, even when the bullet is fired many
        // times.
        if (m_go == null)
        {
            m_go = gameObject;
            m_trans = transform;
            m_render = m_go.GetComponentInChildren<Renderer>();
            m_collider = m_go.GetComponentInChildren<Collider>();
            if (m_collider == null)
            {
                Logger.Error(m_go.name + " Collider is null!!");
            }
            // The body starts kinematic with gravity off. ActiveComponent turns physics on at
            // launch, and FixedUpdate applies the configured gravity as a force.
            m_rd = m_go.AddMissingComponent<Rigidbody>();
            m_pp = m_go.AddMissingComponent<PreventPenetrate>();
            m_rd.mass = 1.0f;
            m_rd.drag = 0;
            m_rd.angularDrag = 0.4f;
            m_rd.collisionDetectionMode = CollisionDetectionMode.Continuous;
            m_rd.useGravity = false;
            m_rd.isKinematic = true;

            m_go.ApplyLayer(GameSetting.LAYER_VALUE_BULLET);
			string strShaderName ="FPS/Texture";
            // The shader loads asynchronously. If it loads, it replaces the shaders in the
            // particle list.
            global::ResourceManager.LoadShader(strShaderName, (newShader) =>
            {
                if (newShader == null)
                {
                    return;
                }
                m_go.ReplaceShader("", GameConst.SHADER_LIST_PARTICLE, newShader);
            });
        }
    }

    public void Init(BulletBase bullet)
    {
        m_bullet = bullet;
    }

    /// <summary>
    /// InitFire calls this first, so leftover status, timers and the last collider from an earlier
    /// shot are cleared. m_explorePoint and m_outDistance are reset at the end of InitFire.
    /// </summary>
    protected virtual void Reset()
    {
        m_fTick = 0.0f;
        m_bStarted = false;
        m_bCollided = false;
        m_lastHitCollider = null;
        m_isMainPlayer = false;
        m_strStatus = STATUS_NONE;
    }

    /// <summary>
    /// This reads m_cb, so m_cb must be assigned before the call; InitFire does that. Penetrable
    /// bullets stay kinematic with PreventPenetrate off, because FixedUpdate moves them by
    /// position. Setting enabled also switches Update and FixedUpdate on or off.
    /// </summary>
    protected virtual void ActiveComponent(bool value)
    {
        if (m_collider != null)
        {
            m_collider.enabled = value;
        }
        if (m_cb.Penetrable)
        {
            m_rd.isKinematic = true;
            m_pp.enabled = false;
        }
        else
        {
            if (m_rd != null)
            {
                m_rd.isKinematic = !value;
            }
            // 这里必须在子弹发射时设置速度后再开启防穿墙（脚步和子弹都会关联这个）
            m_pp.enabled = value;
        }
        enabled = value;
    }

    /// <summary>
    /// Order matters: InitFire sets m_cb and the components before the speed is read and force is
    /// applied. The impact prediction runs last.
    /// </summary>
    public virtual void Fire(Vector3 startPos, Vector3 startRot, Vector3 fireDir, ConfigItemBulletLine cb, BasePlayer player, object param = null)
    {
        InitFire(startPos, startRot, fireDir, cb, player);
        m_speed = m_cb.Speed;
        if (!m_cb.Penetrable)
        {
            AddForce(m_speed, startPos, fireDir);
        }
        else
        {
            // Each penetrable shot starts with an empty set of hit characters.
            m_hitPlayers.Clear();
        }
        if (m_isMainPlayer)
        {
            Ray ray = AutoAim.CurAimRay;
            startPos = ray.origin;
            fireDir = AutoAim.CurAimRay.direction;
        }
        CheckFire(startPos, fireDir, m_speed);
    }

    /// <summary>
    /// The bullet is unparented so it moves in world space independently of the weapon it was
    /// spawned from.
    /// </summary>
    protected virtual void InitFire(Vector3 startPos, Vector3 startRot, Vector3 fireDir, ConfigItemBulletLine cb, BasePlayer player)
    {
        Reset();
        m_cb = cb;
        ActiveComponent(true);
        m_player = player;
        m_isMainPlayer = (player is MainPlayer);
        if (player != null)
        {
            m_playerFirePos = player.position;
        }
        m_bStarted = true;
        m_strStatus = STATUS_FLY;

        m_trans.SetParent(null);
        m_startPos = startPos;
        m_trans.position = startPos;

        fireDir = fireDir.normalized;
        m_fireDir = fireDir;

        // A zero startRot means the orientation is derived from fireDir.
        if (startRot != Vector3.zero)
        {
            // 使用指定的方向
            m_trans.eulerAngles = startRot;
        }
        else
        {
            // Non-arrow bullets face the horizontal part of the direction and then roll -90
            // degrees. For example, fireDir (0.6, 0.8, 0) faces (1, 0, 0).
            if (m_cb.SubType != "ARROW")
            {
                m_trans.eulerAngles = Vector3.zero;
                m_trans.forward = Vector3.Normalize(new Vector3(fireDir.x, 0, fireDir.z));
                m_trans.eulerAngles = new Vector3(m_trans.eulerAngles.x, m_trans.eulerAngles.y, -90.0f);
            }
            else
            {
                m_trans.forward = fireDir;
            }
        }

		m_explorePoint = Vector3.zero;
        m_outDistance = false;
    }

    /// <summary>
    /// Zeroing the velocity first stops motion left over from earlier use from adding to the
    /// launch. VelocityChange sets the speed directly, whatever the mass.
    /// </summary>
    protected virtual void AddForce(float speed, Vector3 startPos, Vector3 fireDir)
    {
        m_rd.velocity = Vector3.zero;
        m_rd.AddForce(fireDir.normalized * speed, ForceMode.VelocityChange);

        // PreventPenetrate receives the launch speed and the configured decay before Run starts
        // it.
        m_pp = GameObjectHelper.GetComponent<PreventPenetrate>(gameObject);
        m_pp.Speed = speed;
        m_pp.SpeedDecay = m_cb.SpeedDecay;
        m_pp.Run();

        PlayTailEffect();
    }

    /// <summary>
    /// Only non-resilient bullets get a prediction. Example: a hit 50 away at speed 100 gives a
    /// flight time of 0.5. If FlyTime is at least 0.5, Update moves the bullet to the hit point at
    /// 0.5 s and explodes it. A longer flight time, or no hit within 1000, leaves STATUS_FLY, and
    /// FlyTime then ends the flight.
    /// </summary>
    protected virtual void CheckFire(Vector3 startPos, Vector3 fireDir, float speed)
    {
        if (m_cb.Resilient == 0)
        {
            Ray shootRay = new Ray(startPos, fireDir.normalized);
            RaycastHit hitInfo;
            if (GetExploreInfo(shootRay, 1000.0f, out hitInfo))
            {
                m_explorePoint = hitInfo.point;
                float flyTime = Vector3.Distance(shootRay.origin, m_explorePoint) / speed;
                if (m_cb.Gravity == 0)
                {
                    if (flyTime <= m_cb.FlyTime)
                    {
                        m_fLineraflightExploreTime = flyTime;
                        m_strStatus = STATUS_LINERAFLIGHT;
                        return;
                    }
                }
                else
                {
                    //根据重力计算抛物线数据
                    Vector3 dropOff = new Vector3(0, 0.5f * m_cb.Gravity * flyTime * flyTime, 0);
                    Vector3 endPoint = m_explorePoint - dropOff;
                    shootRay = new Ray(startPos, (endPoint - startPos).normalized);
                    if (GetExploreInfo(shootRay, 1000.0f, out hitInfo))
                    {
                        m_explorePoint = hitInfo.point;
                        flyTime = Vector3.Distance(shootRay.origin, m_explorePoint) / speed;
                        if (flyTime <= m_cb.FlyTime)
                        {
                            m_fLineraflightExploreTime = flyTime;
                            m_strStatus = STATUS_LINERAFLIGHT;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// An ExplodeType outside the listed cases leaves the mask at 0, so the raycast hits nothing
    /// and this returns false.
    /// </summary>
    protected bool GetExploreInfo(Ray shootRay, float distance, out RaycastHit hitInfo)
    {
        bool hited = false;
        hitInfo = new RaycastHit();
        int layerMask = 0;
        switch (m_cb.ExplodeType)
        {
            case EXPLODE_TYPE_ALL:
                layerMask = LayerUtil.GetHitableLayerMask();
                break;
            case EXPLODE_TYPE_BUILDING:
                layerMask = LayerUtil.GetBuildingLayerMask();
                break;
            case EXPLODE_TYPE_ROLE:
                layerMask = LayerUtil.GetPlayerLayerMask();
                break;
            case EXPLODE_TYPE_ENEMY:
                layerMask = GameSetting.LAYER_MASK_OTHER_PLAYER_ENEMY;
                break;
            case EXPLODE_TYPE_FRIEND:
                layerMask = GameSetting.LAYER_MASK_OTHER_PLAYER_FRIEND;
                break;
            case EXPLODE_TYPE_NOTFRIEND:
                layerMask = LayerUtil.GetBuildingLayerMask() | GameSetting.LAYER_MASK_OTHER_PLAYER_ENEMY;
                break;
        }
        // Body-part colliders are on only for this raycast, and are switched off afterwards
        // whatever their state before the call.
        WorldManager.singleton.EnableRoleBodyPartCollider(true);
        if (Physics.Raycast(shootRay, out hitInfo, distance, layerMask))
        {
            hited = true;
        }
        WorldManager.singleton.EnableRoleBodyPartCollider(false);

        return hited;
    }

    protected void PlayTailEffect()
    {
        if (string.IsNullOrEmpty(m_cb.TailEffect))
        {
            return;
        }
        // An existing tail effect is replayed after TailEffectShowTime. Otherwise one is loaded
        // asynchronously, then attached to the bullet and played after the same delay.
        if (m_tailEffect != null)
        {
            float delayTime = m_cb.TailEffectShowTime;
            TimerManager.SetTimeOut(delayTime, () =>
            {
                if (m_tailEffect != null)
                {
                    m_tailEffect.Play();
                }
            });
            return;
        }
        EffectManager.singleton.GetEffect<Effect>(m_cb.TailEffect, (kEffect) =>
        {
            TimerManager.SetTimeOut(m_cb.TailEffectShowTime, () =>
            {
                // m_tailEffect is assigned only when the delayed callback runs. Until then, the
                // field is still null.
                m_tailEffect = kEffect;
                if (kEffect != null)
                {
                    kEffect.Attach(m_trans);
                    kEffect.Play();
                }
            });
        });
    }

    protected virtual void Explode()
    {
        // Effects, sound and shake use the impact point as it stood when Explode began.
        Vector3 explorePoint = m_explorePoint;
        if (m_isMainPlayer && GameSetting.openExporePoint)
        {
            ScenePosTester.PutSphereOnScene(10, m_explorePoint, Color.yellow);
        }
        // DoDamage runs before PlayExplodeEffect, which clears m_lastHitCollider, so damage code
        // still sees the struck collider.
        DoDamage();

        PlayExplodeEffect(explorePoint);
        PlayExplodeSound(explorePoint);
        PlayShake(explorePoint);

        // Non-penetrable bullets always end here. Penetrable ones end only on timeout or when the
        // last collider is a building; otherwise they keep flying and can explode again.
        if (!m_cb.Penetrable || m_outDistance || (m_lastHitCollider != null && LayerUtil.IsBuildLayer(m_lastHitCollider.gameObject.layer)))
        {
            m_bullet.Explode();
            m_bStarted = false;
            ActiveComponent(false);
            EffectManager.singleton.Reclaim(m_tailEffect);
            m_tailEffect = null;
        }
    }

    protected void PlayExplodeEffect(Vector3 pos)
    {
        if (!string.IsNullOrEmpty(m_cb.ExplodeEffect))
        {
            EffectManager.singleton.GetEffect<EffectTimeout>(m_cb.ExplodeEffect, (effect) =>
            {
                effect.Attach(pos);
                effect.SetTimeOut(-1);
                effect.Play();
            });
        }
        // The surface-material effect plays only for bullets that landed. Clearing the collider
        // means it is used for one explosion.
        if (m_strStatus == STATUS_GROUNDED && m_lastHitCollider != null)
        {
            int materialType = 0;
            materialType = SceneManager.GetMaterialType(m_lastHitCollider.gameObject);
            ConfigMaterialLine cml = ConfigManager.GetConfig<ConfigMaterial>().GetLine(materialType);
            if (cml != null && !string.IsNullOrEmpty(cml.ExpEffect))
            {
                EffectManager.singleton.GetEffect<EffectTimeout>(cml.ExpEffect, (effect) =>
                {
                    effect.Attach(pos);
                    effect.SetTimeOut(cml.ExpEffectTime > 0 ? cml.ExpEffectTime : -1);
                    effect.Play();
                });
            }
            m_lastHitCollider = null;
        }
    }

    protected void PlayExplodeSound(Vector3 pos)
    {
        // Only a two-entry array plays a sound. The first entry is parsed as a float, and the
        // second names the sound passed to PlayHitSound.
        if (m_cb.Explodesound.Length == 2)
        {
            float dis = 10.0f;
            float.TryParse(m_cb.Explodesound[0], out dis);
            AudioManager.PlayHitSound(pos, m_cb.Explodesound[1]);
        }
    }

    protected void PlayShake(Vector3 pos)
    {
        if (m_cb.ShakeID != 0 && MainPlayer.singleton != null && MainPlayer.singleton.isAlive)
        {
            // The shake config line is looked up on first use and cached for later explosions.
            if (m_cs == null)
            {
                m_cs = ConfigManager.GetConfig<ConfigShake>().GetLine(m_cb.ShakeID);
            }
            float dis = Vector3.Distance(MainPlayer.singleton.position, pos);
            // The camera shakes only when the living main player is within IncidenceRadius of the
            // explosion.
            if (dis <= m_cs.IncidenceRadius && SceneCamera.singleton != null)
            {
                SceneCamera.singleton.StartShake(m_cs);
            }
        }
    }

    protected virtual void DoDamage() { }

    /// <summary>
    /// While PreventPenetrate is on and SafeDistance is positive, no collision explodes the bullet.
    /// Resilient bullets in free flight explode only on layers matching ExplodeType, so with
    /// EXPLODE_TYPE_ALL they rely on Update's timers. Non-resilient bullets, linear flight and
    /// contact with the firer's own object explode at once.
    /// </summary>
    protected bool CheckExplode(Collider collider)
    {
        bool bFlag = true;
        if (m_pp.enabled && m_cb.SafeDistance > 0.0f)
        {
            bFlag = false;
        }
        else if (m_cb.Resilient != 0 && m_strStatus != STATUS_LINERAFLIGHT && collider.gameObject != m_player.gameObject)
        {
            bFlag = false;
            switch (m_cb.ExplodeType)
            {
                case EXPLODE_TYPE_BUILDING:
                    bFlag = collider.gameObject.IsInLayerMask(LayerUtil.GetBuildingLayerMask());
                    break;
                case EXPLODE_TYPE_ROLE:
                    bFlag = collider.gameObject.IsInLayerMask(LayerUtil.GetPlayerLayerMask());
                    break;
                case EXPLODE_TYPE_ENEMY:
                    bFlag = collider.gameObject.IsInLayerMask(GameSetting.LAYER_MASK_OTHER_PLAYER_ENEMY);
                    break;
                case EXPLODE_TYPE_FRIEND:
                    bFlag = collider.gameObject.IsInLayerMask(GameSetting.LAYER_MASK_OTHER_PLAYER_FRIEND);
                    break;
                case EXPLODE_TYPE_NOTFRIEND:
                    bFlag = collider.gameObject.IsInLayerMask(LayerUtil.GetBuildingLayerMask() | GameSetting.LAYER_MASK_OTHER_PLAYER_ENEMY);
                    break;
            }
        }
        return bFlag;
    }

    /// <summary>
    /// Returns true for EXPLODE_TYPE_ALL and any unlisted type, so those penetrable bullets explode
    /// on every trigger.
    /// </summary>
    protected bool CheckPenetrableExplode(Collider collider)
    {
        bool ret = true;
        GameObject goTest = collider.gameObject;
        if (goTest.transform.childCount > 0)
        {
            goTest = goTest.transform.GetChild(0).gameObject; // 这里需要注意，炸弹定义类似的 敌我 判定都需要在第一层子物体上
        }
        switch (m_cb.ExplodeType)
        {
            case EXPLODE_TYPE_BUILDING:
                ret = goTest.IsInLayerMask(LayerUtil.GetBuildingLayerMask());
                break;
            case EXPLODE_TYPE_ROLE:
                ret = goTest.IsInLayerMask(LayerUtil.GetPlayerLayerMask());
                break;
            case EXPLODE_TYPE_ENEMY:
                ret = goTest.IsInLayerMask(GameSetting.LAYER_MASK_OTHER_PLAYER_ENEMY);
                break;
            case EXPLODE_TYPE_FRIEND:
                ret = goTest.IsInLayerMask(GameSetting.LAYER_MASK_OTHER_PLAYER_FRIEND);
                break;
            case EXPLODE_TYPE_NOTFRIEND:
                ret = goTest.IsInLayerMask(LayerUtil.GetBuildingLayerMask() | GameSetting.LAYER_MASK_OTHER_PLAYER_ENEMY);
                break;
        }
        return ret;
    }

    protected Vector3 position
    {
        get { return m_trans.position; }
    }

    protected bool isInSight
    {
        get
        {
            return m_render.isVisible;
        }
    }

    /// <summary>
    /// True when no building layer lies between the bullet and the main player's head. It is false
    /// when there is no main player.
    /// </summary>
    protected bool isPhysiclyVisible
    {
        get
        {
            if (MainPlayer.singleton == null)
            {
                return false;
            }
            RaycastHit hit;
            Vector3 bulletToMain = MainPlayer.singleton.headPos - this.position;
            return !Physics.Raycast(this.position, bulletToMain, out hit, bulletToMain.magnitude, GameSetting.LAYER_MASK_BUILDING);
        }
    }

    protected void OnCollisionEnter(Collision collision)
    {
        if (!m_bStarted)
        {
            return;
        }
        // m_bCollided is set before the explode check, so a bounce that does not explode still
        // moves Update into the grounded state.
        m_bCollided = true;
        m_lastHitCollider = collision.collider;
        if (CheckExplode(collision.collider))
        {
            // The impact point is re-found by a ray from the launch point through the current
            // position. If that ray hits nothing, the current position is used.
            Vector3 dir = (m_trans.position - m_startPos).normalized;
            Ray shootRay = new Ray(m_startPos, dir);
            RaycastHit hitInfo;
            if (GetExploreInfo(shootRay, 1000.0f, out hitInfo))
            {
                m_explorePoint = hitInfo.point;
            }
            else
            {
                m_explorePoint = m_trans.position;
            }
            Explode();
        }
    }

    protected void OnTriggerEnter(Collider collider)
    {
        if (!m_bStarted || !m_cb.Penetrable)
        {
            return;
        }
        m_lastHitCollider = collider;
        // A building trigger skips the filters and explodes. Explode then ends the bullet because
        // the last collider is on a building layer.
        if (!LayerUtil.IsBuildLayer(collider.gameObject.layer))
        {
            if (!CheckPenetrableExplode(collider))
            {
                return;
            }
            // Hits are deduplicated by the root's instance ID. Dead players are skipped, but roots
            // with no known player still count as hits.
            Transform tParent = collider.transform.root;
            int hashParent = tParent.GetInstanceID();
            if (m_hitPlayers.Contains(hashParent))
            {
                return;
            }
            int hashGo = tParent.gameObject.GetHashCode();
            BasePlayer player = WorldManager.singleton.GetPlayerWithGOHash(hashGo);
            if (player != null && !player.isAlive)
            {
                return;
            }
            m_hitPlayers.Add(hashParent);
        }
        m_explorePoint = m_trans.position;
        Explode();
    }

    protected virtual void FixedUpdate()
    {
        if (!m_bStarted)
        {
            return;
        }
        if (!m_cb.Penetrable)
        {
            // PreventPenetrate is turned off once the horizontal distance from the start exceeds
            // SafeDistance. The height difference is ignored.
            if (m_pp.enabled && m_cb.Resilient == 0 && Vector3.Distance(m_startPos, new Vector3(m_trans.position.x, m_startPos.y, m_trans.position.z)) > m_cb.SafeDistance)
            {
                m_pp.enabled = false;
            }

            if (m_cb.Gravity != 0)
            {
                // Gravity is added as a constant force because the rigidbody's own gravity is off.
                m_rd.AddForce(new Vector3(0, -m_cb.Gravity, 0), ForceMode.Force);
            }
        }
        else
        {
            // Inside FixedUpdate, Time.deltaTime gives the fixed step, so speed is in units per
            // second.
            m_trans.position += m_speed * Time.deltaTime * m_fireDir;
            if (m_cb.Gravity != 0)
            {
                m_rd.AddForce(new Vector3(0, -m_cb.Gravity, 0), ForceMode.Force);
            }
        }
    }

    void Update()
    {
        if (!m_bStarted)
        {
            return;
        }
        m_fTick += Time.deltaTime;
        if (m_strStatus == STATUS_FLY)
        {
            // Colliding before FlyTime switches to the grounded state and restarts the timer,
            // giving GroundTime seconds before the explosion.
            if (m_fTick < m_cb.FlyTime && m_bCollided)
            {
                m_fTick = 0f;
                m_strStatus = STATUS_GROUNDED;
            }
            else if (m_fTick >= m_cb.FlyTime)
            {
                m_explorePoint = m_trans.position;
                // A timeout sets m_outDistance, which makes Explode end even a penetrable bullet.
                m_outDistance = true;
                Explode();
            }
        }
        else if (m_strStatus == STATUS_GROUNDED)
        {
            if (m_fTick >= m_cb.GroundTime)
            {
                m_explorePoint = m_trans.position;
                Explode();
            }
        }
        else if (m_strStatus == STATUS_LINERAFLIGHT)
        {
            if (m_fTick >= m_fLineraflightExploreTime)
            {
                // The bullet moves onto the predicted point before exploding. Switching back to
                // STATUS_FLY without resetting m_fTick lets a bullet that is still active time out
                // at FlyTime.
                m_trans.position = m_explorePoint;
                Explode();
                m_strStatus = STATUS_FLY;
            }
        }
    }
}
