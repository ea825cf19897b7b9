/*
 * Represents one pooled pickup in the battle scene. It loads or reuses a prefab, places it on the
 * ground, and adds a trigger sphere whose DropItemEvent reports the main player entering or
 * leaving; it can also attach an effect and an on-screen logo. Init starts a life cycle that
 * Release ends by parking the object under the scene's reclaim root, so a later Init can reuse it,
 * while Destory also destroys it. Update, called each frame by DropItemManager, counts down the
 * config ValidTime and rechecks the logo every three seconds, and IsDeactive reports when the time
 * is used up.
 */
using UnityEngine;

public class DropItem
{
    #region define
    private GameObject m_go;
    private Transform m_transform;
    private Transform m_transLogo;
    private SphereCollider m_collider;
    private Effect m_kEffect;
    private ConfigDropItemLine m_dropItemLine;

    private int m_uId;
    private int m_dropID;
    private Vector3 m_worldPos;
    private string m_modelPath;
    /// <summary>
    /// Seconds left before the item expires. Init starts it at ValidTime, Update lowers it, and
    /// IsDeactive is true once it is zero or below.
    /// </summary>
    private float m_fActiveTime = 0;

    /// <summary>
    /// Time.time of the last logo visibility check. Init resets it to 0, so the next check is due
    /// as soon as Time.time is at least 3.
    /// </summary>
    private float m_lastTime = 0;

    /// <summary>
    /// Set once the prefab load finishes; the next Update shows the logo and clears the flag again.
    /// </summary>
    private bool m_update = false;                                      //update one frame
    /// <summary>
    /// Set only when a load actually starts and never cleared in this class, so each instance loads
    /// its prefab at most once. A load skipped before that point can still be retried through
    /// ReloadRes.
    /// </summary>
    private bool m_startLoad = false;
    /// <summary>
    /// True between Release and the next Init. The load callback, effect retries and event handlers
    /// check it so a returned item does no more work.
    /// </summary>
    private bool m_released = false;

    public bool isMoving = false;
    public bool isInited = false;

    /// <summary>
    /// Created lazily by playUIThroughTheWall and kept across pool reuse; only Destory destroys it.
    /// </summary>
    private UIThroughTheWall uiThroughTheWall;
    #endregion

    /// <summary>
    /// 重置掉落物，会清除上次数据
    /// </summary>
    /// <param name="uID">服务器传过来的UID</param>
    /// <param name="dropID">掉落物ID</param>
    /// <param name="pos">出生点</param>
    /// <param name="modePath"> 模型 Model Path </param>
    public void Init(int uID, int dropID, Vector3 pos, string modePath, ConfigDropItemLine dropConfigLine)
    {
        m_uId = uID;
        m_dropID = dropID;
        m_worldPos = pos;
        m_modelPath = modePath;
        m_dropItemLine = dropConfigLine;
        // ValidTime restarts the lifetime countdown. A value of zero or less makes IsDeactive true
        // at once, so DropItemManager's next Update pools the item again.
        m_fActiveTime = dropConfigLine.ValidTime;
        m_released = false;
        m_lastTime = 0f;
        isMoving = false;
        // A new instance loads its prefab asynchronously and finishes setup in the load callback.
        // A pooled instance already has its GameObject, so the components disabled by Release are
        // turned back on and setup runs right away.
        if (m_go == null) {
            LoadRes();
        } else {
            if (m_go.GetComponent<DropItemEvent> () != null) {
                m_go.GetComponent<DropItemEvent> ().enabled = true;
            }
            if (m_collider != null) {
                m_collider.enabled = true;
            }
            InitPos ();
            AddEffect ();
            OnInit ();
        }
    }

    /// <summary>
    /// Runs Release first so the effect, logo and listeners are cleaned up, then destroys the
    /// GameObject and the logo UI and drops both references.
    /// </summary>
    public void Destory()
    {
        Release();
        UnityEngine.Object.Destroy(m_go);
        UnityEngine.Object.Destroy(uiThroughTheWall);
        this.uiThroughTheWall = null;
        m_go = null;
    }

    /// <summary>
    /// Returns the item to an idle state without destroying it. The effect goes back to
    /// EffectManager, the logo is hidden and the object is parked under the reclaim root. Its
    /// DropItemEvent is disabled, and that component's OnDisable reports a leave if the player was
    /// inside.
    /// </summary>
    public void Release()
    {
        m_released = true;
        m_update = false;

        isInited = false;
        RemoveEffect();
        playUIThroughTheWall(false);
        Reclaim();
        if (m_go != null && m_go.GetComponent<DropItemEvent>() != null)
            m_go.GetComponent<DropItemEvent>().enabled = false;

        GameDispatcher.RemoveEventListener("mainplayer_init_done", MainPlayerInit);
        GameDispatcher.RemoveEventListener<int>("game_switch_camera_to_partner", SwitchCamera);
    }

    /// <summary>
    /// 重新载入资源
    /// </summary>
    public void ReloadRes()
    {
        LoadRes();
    }

    #region private function
    private void LoadRes()
    {
        //不先载入场景时就调用加载模型会报错
        if (m_startLoad || !SceneManager.singleton.battleSceneLoaded || m_released)
            return;
        // Set only after the guard passes. A load skipped because the battle scene was not loaded
        // leaves the flag false, so the reload on game_battle_scene_loaded can try again.
        m_startLoad = true;

        // The callback first adds the DropItemEvent that forwards trigger events and a trigger
        // SphereCollider sized by the config Radius. Both exist even if the item was released
        // during the load.
        ResourceManager.LoadBattlePrefab(m_modelPath, (GameObject go, uint crc) =>
        {
            m_go = go;
            m_transform = go.transform;

            DropItemEvent dropItemEvent = m_go.AddComponent<DropItemEvent>();
            dropItemEvent.SetDropItem(this);
            dropItemEvent.enabled = true;

            SphereCollider sphereCollider = m_go.AddComponent<SphereCollider>();
            sphereCollider.isTrigger = true;
            sphereCollider.radius = m_dropItemLine.Radius;
            sphereCollider.enabled = true;
            m_collider = sphereCollider;

            // If Release ran while the prefab was loading, the new collider is disabled and
            // Release runs again to park the object. m_go is kept, so a later Init reuses it
            // instead of loading again.
            if (m_released)
            {
                m_collider.enabled = false;
                Release();
                return;
            }

            InitPos();
            AddEffect();
            OnInit();
            m_update = true;
        }, EResType.Battle, false, false);
    }


    private void InitPos()
    {
        // With no parent, localPosition equals world position, so adding Height raises the item
        // above the ground point. For example, a ground point at y 2 with Height 0.5 gives y 2.5.
        m_transform.parent = null;
        m_transform.position = SceneManager.GetGroundPoint(m_worldPos);
        m_transform.localPosition = m_transform.localPosition + new Vector3(0, m_dropItemLine.Height, 0);
        // Rotation is applied only when the config gives at least three angles, read as x, y and
        // z; otherwise the prefab keeps its rotation.
        if (m_dropItemLine.EulerAngles.Length >= 3)
            m_transform.eulerAngles = new Vector3() { x = (float)(m_dropItemLine.EulerAngles[0]), y = (float)(m_dropItemLine.EulerAngles[1]), z = (float)(m_dropItemLine.EulerAngles[2]) };

    }

    private void OnInit()
    {
        isInited = true;
        GameDispatcher.Dispatch<int>("dropsys_add_drop", uID);
    }

    /// <summary>
    /// True only when camp appears in the config Camps list; an empty list lets no camp pick the
    /// item up.
    /// </summary>
    public bool canPickup(int camp)
    {
        bool canpick = false;
        for(int i = 0; i < m_dropItemLine.Camps.Length ; i++)
            if(m_dropItemLine.Camps[i] == camp)
            {
                canpick = true;
                break;
            }
        return canpick;
    }
    private void AddEffect()
    {
        // Without a current player the effect cannot be filtered by camp yet, so a listener is
        // added to retry. In view-battle mode the retry waits for a camera switch; otherwise it
        // waits for the main player to attach to the scene camera, but only if the main player or
        // its GameObject is missing.
        if (WorldManager.singleton.curPlayer == null)
        {
            if (WorldManager.singleton.isViewBattleModel)
            {
                GameDispatcher.AddEventListener<int>("game_switch_camera_to_partner", SwitchCamera);
            }
            else
            {
                if (null == MainPlayer.singleton || null == MainPlayer.singleton.gameObject)
                    GameDispatcher.AddEventListener("mainplayer_attach_scene_camera", MainPlayerInit);
            }
            return;
        }

        // When EffectShowCamp is set, the player's camp number must appear in it as text. For
        // example, "1,2" allows camps 1 and 2 and skips the effect for camp 3.
        if (!string.IsNullOrEmpty(this.m_dropItemLine.EffectShowCamp))
        {
            if (this.m_dropItemLine.EffectShowCamp.IndexOf(WorldManager.singleton.curPlayer.Camp.ToString()) == -1)
                return;
        }

        // The effect is chosen by position: the index of this item's model path in the config
        // ModePath list selects the Effect entry with the same index.
        int i = -1;
        for (int index = 0; index < dropItemConfigLine.ModePath.Length; index++)
        {
            if (m_modelPath == dropItemConfigLine.ModePath[index])
            {
                i = index;
                break;
            }
        }

        if (dropItemConfigLine.Effect.Length >= (i + 1))
        {
            string m_effectName = dropItemConfigLine.Effect[i];
            if (!ExtendFuncHelper.IsNullOrEmpty(m_effectName))
                EffectManager.singleton.GetEffect<Effect>(m_effectName, delegate (Effect kEffect)
                {
                    // Effects arrive asynchronously; if the GameObject is gone by then, the effect
                    // is not attached.
                    if (m_go == null)
                    {
                        EffectManager.singleton.Reclaim(m_kEffect);
                        m_kEffect = null;
                        return;
                    }
                    m_kEffect = kEffect;
                    kEffect.Attach(m_transform);
                    kEffect.Play();
                });
        }
    }

    private void MainPlayerInit()
    {
        if (m_released)
            return;
        // Removes itself before retrying so the handler runs once; AddEffect may subscribe again
        // if the player is still missing.
        GameDispatcher.RemoveEventListener("mainplayer_attach_scene_camera", MainPlayerInit);
        AddEffect();
    }

    private void SwitchCamera(int id)
    {
        if (m_released)
            return;
        // Same one-shot retry as MainPlayerInit, triggered by a camera switch to a partner.
        GameDispatcher.RemoveEventListener<int>("game_switch_camera_to_partner", SwitchCamera);
        AddEffect();
    }

    private void RemoveEffect()
    {
        if (m_kEffect != null)
        {
            EffectManager.singleton.Reclaim(m_kEffect);
            m_kEffect = null;
        }
    }

    private void Reclaim()
    {
        // Moves the object under the scene's reclaim root at local origin, out of play until the
        // pool reuses it; nothing happens before the prefab has loaded.
        if (m_go != null && SceneManager.singleton != null)
        {
            m_transform.SetParent(SceneManager.singleton.reclaimRoot);
            m_transform.transform.localPosition = Vector3.zero;
        }
    }
    #endregion

    #region public function
    public int uID { get { return m_uId; } }

    public int dropID { get { return m_dropID; } }

    public ConfigDropItemLine dropItemConfigLine { get { return m_dropItemLine; } }

    public GameObject gameObject { get { return m_go; } }

    /// <summary>
    /// Write-only: toggles just the trigger collider, which stops or restarts pickup trigger events
    /// without touching the object, effect or logo.
    /// </summary>
    public bool enabled
    {
        set
        {
            if (m_collider != null)
                m_collider.enabled = value;
        }
    }

    public Vector3 scene_pos { get { return m_worldPos; } }

    public bool released { get { return m_released; } }
    #endregion

    public void Update()
    {
        // Expired items do nothing. The countdown runs before the checks, so the frame that
        // reaches zero still updates the logo.
        if (m_fActiveTime <= 0)
            return;
        
        m_fActiveTime -= Time.deltaTime;

        if (m_update && m_dropItemLine != null)
        {
            this.m_update = false;
            playUIThroughTheWall(true);
        }
        // Logo visibility is rechecked at most once every 3 seconds of game time, and only after
        // the logo UI exists.
        if (this.uiThroughTheWall != null && Time.time - this.m_lastTime >= 3f)
        {
            this.m_lastTime = Time.time;
            // The logo hides when there is no main player or config, or when UIiconRange is
            // positive and the player is beyond it, compared squared (range 20 hides past a
            // squared distance of 400). It also hides for the listed DropId, DropType and camp or
            // actor_type combinations; otherwise it is shown.
            if (MainPlayer.singleton == null || m_dropItemLine == null || (m_dropItemLine.UIiconRange > 0 &&
                MainPlayer.singleton != null && (m_transform.position - MainPlayer.singleton.position).sqrMagnitude > Mathf.Pow((float)m_dropItemLine.UIiconRange, 2))
                || (m_dropItemLine.DropId == 1020 && MainPlayer.singleton != null && MainPlayer.singleton.serverData != null && MainPlayer.singleton.Camp == 3)
                || (m_dropItemLine.DropType == "zombie" && MainPlayer.singleton != null && MainPlayer.singleton.serverData != null && (MainPlayer.singleton.Camp == 3 || MainPlayer.singleton.serverData.actor_type == 100))
                || (m_dropItemLine.DropId == 1901 && MainPlayer.singleton != null && MainPlayer.singleton.serverData != null && MainPlayer.singleton.Camp == 1)
           )
            {
                this.playUIThroughTheWall(false);
            }
            else
            {
                this.playUIThroughTheWall(true);
            }
        }
    }

    void playUIThroughTheWall(bool isShow)
    {
        // Any hide reason stops an existing logo and returns: no config or LogoName, the current
        // player's camp missing from a non-empty LogoShowCamp, or isShow false.
        if (m_dropItemLine == null || string.IsNullOrEmpty(m_dropItemLine.LogoName) || (!string.IsNullOrEmpty(m_dropItemLine.LogoShowCamp) && WorldManager.singleton.curPlayer != null && m_dropItemLine.LogoShowCamp.IndexOf(WorldManager.singleton.curPlayer.Camp.ToString()) == -1 || !isShow))
        {
            if (this.uiThroughTheWall != null)
                this.uiThroughTheWall.stop();
            return;
        }
        if (isShow)
        {
            var iconName = m_dropItemLine.LogoName;
            // The logo UI is created once and reused; each call replays it with fresh properties.
            if (this.uiThroughTheWall == null)
            {
                this.uiThroughTheWall = UIThroughTheWall.createUI();
            }
            // Zero config values fall back to defaults: LogoScale becomes one, a
            // MapIconVisibleRange of zero or less means no distance limit, and LogoOffSet becomes
            // 1.2 above the object.
            var prop = new ThroughTheWallProp()
            {
                imgProp = new RectTransformProp()
                {
                    scale = m_dropItemLine.LogoScale != Vector3.zero ? m_dropItemLine.LogoScale : Vector3.one
                },
                starLevel = m_dropItemLine.LogoStarLevel,
                starPos = new Vector2(0, -22),
                distance = WorldManager.singleton.gameRuleLine.MapIconVisibleRange <= 0f ? float.MaxValue : WorldManager.singleton.gameRuleLine.MapIconVisibleRange
            };
            this.uiThroughTheWall.play("Battle", iconName, m_go.transform, m_dropItemLine.LogoOffSet != Vector3.zero ? m_dropItemLine.LogoOffSet : new Vector3(0f, 1.2f, 0f), prop);

        }
    }

    /// <summary>
    /// DropItemManager.Update uses this to return expired items to the pool.
    /// </summary>
    public bool IsDeactive()
    {
        if (m_fActiveTime <= 0)
            return true;
        return false;
    }
}
