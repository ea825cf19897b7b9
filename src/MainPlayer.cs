/*
 * Drives the locally controlled battle player. It loads and swaps the first-person model, builds
 * the weapon-view camera and colliders on it, and turns touch and keyboard input into pitch and
 * yaw. It moves the body through a CharacterController with distance checks and reports position,
 * jumps, crouches and weapon switches to the server. Restrictions such as no-move or no-fire are
 * keyed flag sets combined by OR, so several sources can hold one at once. Init builds helper
 * managers and calls ReActive, which adds event listeners that Release removes. LoadRes needs a
 * loaded battle scene, and its async callback calls SetGO to wire cameras, colliders and
 * controller before the model is activated.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Extends BasePlayer by overriding its load, state, movement, death and weapon hooks with
/// first-person camera handling and server messages.
/// </summary>
public class MainPlayer : BasePlayer
{
	/// <summary>
	/// 主角色功能入口
	/// </summary>
	public static MainPlayer singleton;

    /// <summary>
    /// Reads the current map's row from ConfigMapList on every access, so TouchLookRotate and
    /// KeyboardLookRotate clamp against whichever map is now loaded. Index 0 is the lower pitch
    /// bound and index 1 the upper. A map with no row gets a fresh {-90, 90} array on each read.
    /// </summary>
    public static float[] m_pitchRange
    {
        get {
            ConfigMapList config = ConfigManager.GetConfig <ConfigMapList> ();
            ConfigMapListLine __line;
            int mapId = SceneManager.singleton.curMapId;
            // Rows are keyed by the map id as text, so map 12 is looked up as "12".
            __line = config.GetLine (mapId.ToString ());
	        if (__line != null) {
	            return __line.PitchRange;
	        } else {
                return new float[] { -90, 90 };
            }
        }
    }

	#region 模型

	//角色控制器
	protected CharacterController m_kCharacterCtrler;
	//主角相机,作用：显示武器模型
    Transform m_transMainPlayerCamera;
    /// <summary>
    /// Null until InitMainPlayerCamera runs from SetGO for model types other than
    /// GameConst.ROLE_TYPE_DMM. DestroyPlayerOldModel and Release(true) set it back to null, so
    /// callers must check it.
    /// </summary>
    public Camera cameraMainPlayer { get { return m_cameraMainPlayer; } }
    private Camera m_cameraMainPlayer;
	//主角身上相机槽
    Transform m_transMainPlayerCameraSlot;
    //主角屏幕抖动节点，把镜头屏幕抖动和武器抖动的设置放一起。为了不互相影响
    Transform m_transMainPlayerCameraShakeTarget;

    /// <summary>
    /// Sway animation on the weapon-view camera object. AddMainPlayerCameraWalkAni loads the
    /// per-weapon walk and idle clips into it, and PlayCameraWalkAni and PlayCameraIdleAni
    /// cross-fade between them.
    /// </summary>
    Animation m_kMainPlayerCameraAnimation;

	/// <summary>
	/// Trigger capsule sized to match the CharacterController. SetActive makes physics ignore
	/// collisions between the two, and Die and Revive switch it off and on.
	/// </summary>
	CapsuleCollider m_cc;


	/// <summary>
	/// Component on the model that SetGO fetches or adds and binds to this player. Move speed, move
	/// direction, hit-back, rush and forced jumps are all delegated to it.
	/// </summary>
	protected MainPlayerController m_kMPC;

	/// <summary>
	/// Shaker component bound in SetGO to the shake target node. WeaponAttachComplete loads each
	/// weapon's recoil distance and recovery speed into it.
	/// </summary>
	MainPlayerCameraShaker m_kMPCS;

	/// <summary>
	/// Created in Init. OnDecelerate feeds slowdowns into it, Update ticks it, and its deceFactor
	/// multiplies the stand and crouch speeds.
	/// </summary>
	DecelerateManager m_deceMgr;
	#endregion
	#region 主角

    public bool canFly;
    public bool isGunDam;

	/// <summary>
	/// Becomes true on the first successful model load, which is when the join notice and the
	/// load-done message go out. Release clears it, so the next load after a release sends them
	/// again.
	/// </summary>
	private bool m_bFirstLoad = false;
	public bool firstLoad { get { return m_bFirstLoad; } }

    /// <summary>
    /// Heal effect created the first time a same-camp heal lands, then replayed on later heals.
    /// Release(true) destroys it.
    /// </summary>
    private UIEffect m_addLifeEffect;

    /// <summary>
    /// 低速移动
    /// </summary>
    bool m_bSlowMove = false;
    public bool SlowMove
    {
        set {
            m_bSlowMove = value;
        }
        get {
            return m_bSlowMove;
        }
    }

	/// <summary>
	/// Holds the OR of every key in the "ForbidMove" set, not just the last value written; see
	/// UpdateStatus.
	/// </summary>
	private bool m_bForbidMove = false;
	// 禁止移动,禁止相机转动,禁止开火,禁止使用技能
	public bool ForbidMove
	{
		get { return m_bForbidMove; }
		// The setter writes only the "base" key, so assigning false does not lift a ban that
		// another key still holds.
		set { SetForbidMove(value); } 
	}

    /// <summary>
    /// Every write also stores the value as an AntiCheatManager backup. Every read compares that
    /// backup with the field, reports SCOUT_SKILL_STATE_EXCEPTION on a mismatch, and still returns
    /// the field's value.
    /// </summary>
    public int ScoutSkillState
    {
        get {
            var temp = AntiCheatManager.GetBackupState((int)AntiCheatManager.AntiCheatBackUpType.SCOUT_SKILL_STATE);
            // A null backup skips the comparison entirely.
            if (temp != null && (int)temp != m_scoutSkillState) {
                AntiCheatManager.ReportError(AntiCheatManager.ECheatType.SCOUT_SKILL_STATE_EXCEPTION,
                        "set scout skill state backup:" + temp + " now:" + m_scoutSkillState, false, true);
            }
            return m_scoutSkillState;
        }
        set {
            m_scoutSkillState = value;
            AntiCheatManager.SetBackupState((int)AntiCheatManager.AntiCheatBackUpType.SCOUT_SKILL_STATE, value);
        }
    }

    /// <summary>
    /// Uses the same backup-and-compare scheme as ScoutSkillState, with its own backup slot and its
    /// own report type.
    /// </summary>
    public int InfraSightSkillState
    {
        get {
            var temp = AntiCheatManager.GetBackupState((int)AntiCheatManager.AntiCheatBackUpType.INFRASIGHT_SKILL_STATE);
            if (temp != null && (int)temp != m_infraSightSkillState)
            {
                AntiCheatManager.ReportError(AntiCheatManager.ECheatType.INFRASIGHT_SKILL_STATE_EXCEPTION,
                    "set Infrasight state backup:" + temp + " now:" + m_infraSightSkillState, false, true);
            }
            return m_infraSightSkillState;
        }
        set {
            m_infraSightSkillState = value;
            AntiCheatManager.SetBackupState((int)AntiCheatManager.AntiCheatBackUpType.INFRASIGHT_SKILL_STATE, value);
        }
    }

    public void SetForbidMove(bool value)
    {
        SetForbidMove("base", value);
    }

    /// <summary>
    /// Records this key's vote under "ForbidMove" and recomputes the combined flag. While the
    /// result is true it also clears the move status and both camera sway flags, so walk and idle
    /// sway count as stopped. For example, with "rush" = true and "base" = false the flag stays
    /// true until "rush" is set back to false.
    /// </summary>
    public void SetForbidMove(string key, bool value)
	{
        UpdateStatus(out m_bForbidMove, "ForbidMove", key, value);
        if (m_bForbidMove)
        {
            status.move = false;
            m_bCameraIdleAniPlaying = false;
		    m_bCameraMoveAniPlaying = false;
        }
    }

    /// <summary>
    /// Combines all keyed votes for one status name with a logical OR, so the result is true while
    /// any key is true. For example, base = false and skillReady = true give true, and after
    /// skillReady = false the result is false. The inner dictionary is created on the first use of
    /// a status name. Keys are overwritten and never removed, so a cleared key stays as a false
    /// entry. The set is never empty at the loop, because the caller's key is written first.
    /// </summary>
    void UpdateStatus(out bool finalStatus, string statusName, string key, bool value)
    {
        if (!m_statusDic.ContainsKey(statusName))
            m_statusDic.Add(statusName, new Dictionary<string, bool>());
        Dictionary<string, bool> statusDic = m_statusDic[statusName];
        statusDic[key] = value;
        finalStatus = false;
        foreach (var kv in statusDic)
        {
            finalStatus = finalStatus || kv.Value;
        }
    }

    /// <summary>
    /// Combined result of the "ForbidUseSkill" key set; it is written only through UpdateStatus.
    /// </summary>
    private bool m_bForbidUseSkill;
	// 是否禁止使用技能
	public bool ForbidUseSkill
	{
        get { return m_bForbidUseSkill; }
        set { SetForbidUseSkill(value); }
	}

    public void SetForbidUseSkill(bool value)
    {
        SetForbidUseSkill("base", value);
    }

    public void SetForbidUseSkill(string key, bool value)
    {
        UpdateStatus(out m_bForbidUseSkill, "ForbidUseSkill", key, value);
    }

    private bool m_bForbidFire = false;
	// 禁止开火
	public bool ForbidFire
	{
        get { return m_bForbidFire; }
        set { SetForbidFire(value); }
	}

    public void SetForbidFire(bool value)
    {
        SetForbidFire("base", value);
    }

    /// <summary>
    /// Updates the "ForbidFire" set. When the combined flag turns on, any firing already underway
    /// on the current weapon and the sub weapon is stopped at once.
    /// </summary>
    public void SetForbidFire(string key, bool value)
    {
        UpdateStatus(out m_bForbidFire, "ForbidFire", key, value);
        if (m_bForbidFire)
        {
            if (curWeapon != null)
                curWeapon.StopFire();
            if (subWeapon != null)
                subWeapon.StopFire();
        }
    }


    /// <summary>
    /// Unlike the keyed flags above, these three are plain fields: the last writer wins, and there
    /// is no per-key set.
    /// </summary>
    public bool ForbidLookAround = false;

    public bool ForbidJump = false;

    public bool ForbidGravity = false;

    /// <summary>
    /// Combined result of the "ForbidReload" key set.
    /// </summary>
    private bool m_bForbidReload = false;
	public bool ForbidReload
	{
        get { return m_bForbidReload; }
        set { SetForbidReload(value); }
	}

    /// <summary>
    /// Combined result of the "ForbidSwitch" key set.
    /// </summary>
    private bool m_bForbidSwitch = false;
	public bool ForbidSwitch
	{
        get { return m_bForbidSwitch; }
        set { SetForbidSwitch(value); }
	}

    public void SetForbidSwitch(bool value)
    {
        SetForbidSwitch("base", value);
    }

    public void SetForbidSwitch(string key, bool value)
    {
        UpdateStatus(out m_bForbidSwitch, "ForbidSwitch", key, value);
    }

    public void SetForbidReload(bool value)
    {
        SetForbidReload("base", value);
    }

    public void SetForbidReload(string key, bool value)
    {
        UpdateStatus(out m_bForbidReload, "ForbidReload", key, value);
    }

	private bool m_bForbidMainCam = false;
    /// <summary>
    /// Setting this re-evaluates the weapon-view camera, which is enabled only when it is not
    /// forbidden and the player is alive. The gameObject check skips this step before any model is
    /// loaded.
    /// </summary>
    public bool ForbidMainCam
    {
        get { return m_bForbidMainCam; }
        set {
            m_bForbidMainCam = value;
            if (gameObject != null) {
                EnableMainPlayerCamera(!m_bForbidMainCam && alive);
            }
        }
    }

	private bool m_bForbidSceneCam = false;
    /// <summary>
    /// Toggles the scene camera directly, and does so only when both a model and a SceneCamera
    /// instance exist. Revive reapplies the stored value.
    /// </summary>
    public bool ForbidSceneCam
    {
        get { return m_bForbidSceneCam; }
        set {
            m_bForbidSceneCam = value;
            if (gameObject != null && SceneCamera.singleton != null) {
                SceneCamera.singleton.enableCamera = !m_bForbidSceneCam;
            }
        }
    }

    /// <summary>
    /// 是否冻结(固定人设，固定相机上)
    /// </summary>
    public bool IsFrezee = false;

    /// <summary>
    /// 是否隐藏视野
    /// </summary>
    public bool IsHideView = false;
    /// <summary>
    /// 相机slot冻结位置
    /// </summary>
    private Vector3 m_vecSceneCamSlotFrezeePos = Vector3.zero;
    /// <summary>
    /// 相机slot冻结是否旋转（朝向）
    /// </summary>
    private Vector3 m_vceSceneCamSlotFrezeeRot = Vector3.zero;
	#region 不相干模块
	/// <summary>
	/// 被击记录(服务端才有)
	/// </summary>
	public List<HarmInfo> m_BeAttckHarmList = new List<HarmInfo>();

	/// <summary>
	/// FlipMainCamera compares against this value. The default of 1 matches an unflipped projection
	/// matrix, so a new camera only needs flipping when the setting is 2.
	/// </summary>
	int m_kWeaponHoldHand = 1; // 持枪手 1 右手  2 左手

	/// <summary>
	/// Written by canJump2 as 1 for true and -1 for false, and read back by comparing with 1.
	/// </summary>
	VtfIntCls m_canJump2 = new VtfIntCls();

    PassiveSkillManager m_kPSM;
    PassiveSkillTextManager m_kPSTM;
    KickOutManager m_kKOMgr;
    AutoBattleManager m_kABM;
	#endregion
	#endregion

	// 换枪
	protected int m_iSwitchTimer = - 1;
	/// <summary>
	/// Timer id that throttles switch messages to the server, or -1 when no send window is open;
	/// see SwitchWeapon.
	/// </summary>
	protected int m_iSwitchSendProtoTimer = - 1;

    /// <summary>
    /// 完整的状态字典
    /// </summary>
    Dictionary<string, Dictionary<string, bool>> m_statusDic = new Dictionary<string, Dictionary<string, bool>>();

    protected EptInt m_scoutSkillState = 0;
    protected EptInt m_infraSightSkillState = 0;
    /// <summary>
    /// Base field of view for the scene camera. OnData_ActorData sets it from role config and
    /// SetFov sets it directly; SetSceneFov multiplies it and ResetCameraFov restores it.
    /// </summary>
    float m_sceneFov;

	public MainPlayer()
		: base()
	{
		// Each construction overwrites the static field, so the most recently constructed
		// MainPlayer is the one that static callers reach.
		singleton = this;
	}
	
	/// <summary>
	/// Order matters here. base.Init runs first, then the helper managers are built, and ReActive
	/// runs last because it touches the controller and registers listeners. The kick-out manager
	/// gets the current game rule's two kick-out times.
	/// </summary>
	protected override void Init()
	{
		base.Init();

        // Whenever the server position changes, OnServerPosChanged copies it into ctrlPos, which
        // is the reference point for Move's distance check.
        serverData.SetPosChangedCallBack(OnServerPosChanged);

        m_kPSM = new PassiveSkillManager();
        m_kPSTM = new PassiveSkillTextManager();
        m_kKOMgr = new KickOutManager();
        m_kKOMgr.Init(WorldManager.singleton.gameRuleLine.KickOutTime, WorldManager.singleton.gameRuleLine.NoAttackKickOutTime);
        m_kABM = new AutoBattleManager(this);
        m_deceMgr = new DecelerateManager();
        m_moveSpeedData = new MoveSpeedData ();
		ReActive();
    }

	/// <summary>
	/// Sequence number stamped on each tos_fight_move and incremented after use. As a short it
	/// wraps from 32767 to -32768. ReActive resets it to 0.
	/// </summary>
	short m_sendTime = 0;

	/// <summary>
	/// value multiplies SceneFov; for example, a SceneFov of 60 with value 0.5 gives 30. Nothing
	/// happens when there is no scene camera.
	/// </summary>
	public void SetSceneFov(float value)
	{
		if (SceneCamera.singleton != null) {
			SceneCamera.singleton.fieldOfView = SceneFov * value;
		}
	}
	/// <summary>
	/// value multiplies MainFov, which is the fixed GameSetting.FOV_MAINPLAYER_CAMERA; for example,
	/// 0.8 of 60 is 48.
	/// </summary>
	public void SetMainPlayerFov(float value)
	{
		m_cameraMainPlayer.fieldOfView = MainFov * value;
	}
	/// <summary>
	/// Turning this camera on also turns off the first-person watch camera, so only one weapon view
	/// renders. Turning it off leaves the watch camera as it is.
	/// </summary>
	public void EnableMainPlayerCamera(bool value)
	{
        if (m_cameraMainPlayer != null)
            m_cameraMainPlayer.enabled = value;
        
		if (value && FPWatchPlayer.singleton != null)
		{
			FPWatchPlayer.singleton.EnableMainPlayerCamera(false);	
		}
	}

	/// <summary>
	/// Mirrors the weapon view horizontally by multiplying the projection by a scale of (-1, 1, 1).
	/// Each flip toggles the mirror, so it acts only when holdHand differs from the stored hand.
	/// Starting at 1, a call with 2 flips once, a second call with 2 does nothing, and a call with
	/// 1 flips back.
	/// </summary>
	public void FlipMainCamera(int holdHand)
	{
		if (m_cameraMainPlayer != null && holdHand != m_kWeaponHoldHand) {
			m_kWeaponHoldHand = holdHand;

			Matrix4x4 orgProject = m_cameraMainPlayer.projectionMatrix;
			orgProject *= Matrix4x4.Scale (new Vector3 (-1, 1, 1));
			m_cameraMainPlayer.projectionMatrix = orgProject;
		}
	}

    /// <summary>
    /// Restores both cameras to their base field of view with no multiplier, skipping whichever
    /// camera is missing.
    /// </summary>
    public void ResetCameraFov()
    {
        if (SceneCamera.singleton != null) {
			SceneCamera.singleton.fieldOfView = SceneFov;
        }

        if (m_cameraMainPlayer != null)
            m_cameraMainPlayer.fieldOfView =  MainFov;
    }

	private void ReloadConfig()
    {
    }

    /// <summary>
    /// Clears the move, fire and look bans for reuse and restarts the move sequence. The ForbidMove
    /// and ForbidFire writes reset only their "base" keys. The hand-type listener lets the battle
    /// settings UI flip the weapon camera live. Release removes both listeners.
    /// </summary>
    public override void ReActive()
    {
        base.ReActive();
		if (m_kMPC != null)
			m_kMPC.ReActive ();
		ForbidMove = false;
		ForbidFire = false;
		ForbidLookAround = false;

        IsHideView = false;

        m_sendTime = 0;

		GameDispatcher.AddEventListener ("tool_update_weapon_config_reference", ReloadConfig);
		GameDispatcher.AddEventListener<int>("UI_BATTLEPARAM_SETTING_HAND_TYPE", FlipMainCamera);
    }

	/// <summary>
	/// Detaches the scene camera from this player and removes the weapon camera from shake
	/// tracking, then clears the restriction flags. Only with releaseGO does it release and drop
	/// the helper managers, camera references and heal effect.
	/// </summary>
	public override void Release(bool releaseGO)
    {
        base.Release(releaseGO);

        if (SceneCamera.singleton != null) {
			SceneCamera.singleton.SetParent (null, false);
			if (SceneCamera.singleton.cameraShake != null)
				SceneCamera.singleton.cameraShake.RemoveCamera (m_cameraMainPlayer);
		}
		ForbidMove = false;
		ForbidFire = false;
		ForbidLookAround = false;
		ForbidJump = false;
		ForbidGravity = false;
		ForbidMainCam = false;
		ForbidSceneCam = false;
		m_bFirstLoad = false;

		if (releaseGO)
		{
			if (m_kMPC != null)
				m_kMPC.Release ();
			m_kMPC = null;
            if (m_kPSM != null)
                m_kPSM.Release();
            m_kPSM = null;
            if (m_kPSTM != null)
                m_kPSTM.Release();
            m_kPSTM = null;
            if (m_kKOMgr != null)
                m_kKOMgr.Release();
            m_kKOMgr = null;
            if (m_kABM != null)
                m_kABM.Release();
            m_kABM = null;
            m_deceMgr = null;

            m_cameraMainPlayer = null;
            m_transMainPlayerCamera = null;
            m_transSceneCameraSlot = null;
            m_transMainPlayerCameraSlot = null;
            m_transMainPlayerCameraShakeTarget = null;
            m_kMainPlayerCameraAnimation = null;
            m_kMPCS = null;
            if (m_addLifeEffect != null) {
                m_addLifeEffect.Destroy();
                m_addLifeEffect = null;
            }
		}
		else if (isDmmModel && m_kMPC != null)
		{
			// dmm部队的releaseGo一直是False,切换模型时需要释放m_kMPC
			m_kMPC.Release ();
		}
        // These removals pair with the AddEventListener calls in ReActive.
        GameDispatcher.RemoveEventListener ("tool_update_weapon_config_reference", ReloadConfig);
		GameDispatcher.RemoveEventListener<int>("UI_BATTLEPARAM_SETTING_HAND_TYPE", FlipMainCamera);
		
    }

	/// <summary>
	/// Loads or reuses the first-person model asynchronously. It returns early when the battle
	/// scene is not loaded, when there is no model name, or when the same model is already loaded.
	/// A cached instance goes straight to loadCallBack. Otherwise the CCGO container prefab is
	/// loaded and instantiated first and the model prefab second, so the callback can nest the
	/// model inside the container.
	/// </summary>
	public override void LoadRes()
	{
		if (!SceneManager.singleton.battleSceneLoaded)
			return;

		if (m_strModel == null)
			return;

		#region 主角没切换模型时，不需要重新加载模型
		
		if (m_strModelPre == m_strModel && m_loadModel)
			return;
		
		#endregion

		// Actor types 1 to 4 play the first cue, and types 1 and 4 also play the second.
		if (serverData.actor_type == 1 || serverData.actor_type == 2 || serverData.actor_type == 3 || serverData.actor_type == 4) 
		{
			AudioManager.PlayFightUISound("humenBecomeBio");
		}
		if (serverData.actor_type == 1 || serverData.actor_type == 4) 
		{
			AudioManager.PlayFightUISound("bioMotherShow");
		}

		// On the very first load, the current model is recorded as the previous one, so the change
		// check below sees no change.
		if (!m_loadModel)
		{
			m_strModelPre = m_strModel; 
			m_iModelTypePre = m_iModelType;
			m_loadModel = true;
		}

		m_kWeaponMgr.curWeapon = null;
		m_kWeaponMgr.preWeapon = null;

		// A different model while an object still exists: the change is flagged so the switch
		// animation is held back, the old object's hash is unregistered, and the old model is
		// destroyed.
		if (m_strModelPre != m_strModel && gameObject != null) 
		{
			m_bChangeModel = true;

			WorldManager.singleton.UnRegisterPlayerGOHash(m_kGo.GetHashCode());

			DestroyPlayerOldModel ();
		}
        string strModelPath = GetRolePrefablPath(m_iModelType, m_strModel);

        GameObject goCC = null;
        // Receives the model instance, or null when the load failed. The failure is only logged,
        // and the player keeps no model.
        System.Action<GameObject, uint> loadCallBack = (go, crc) => {
            if (go == null)
            {
                Logger.Error("MainPlayer model load failed, " + m_strModel + "   path:" + strModelPath);
                return;
            }
            var resName = GameObjectHelper.GetNameWithoutClone(go.name);
            // When a container exists and the model has no child named after itself, the container
            // takes the model's name and becomes the root, with the model reset under it. A cached
            // instance arrives with goCC still null and is used as it is.
            if (goCC != null)
            {
                if (!go.transform.FindChild(resName))
                {
                    goCC.name = resName;
                    go.transform.SetParent(goCC.transform);
                    go.transform.ResetLocal();
                    go = goCC;
                }
            }

			// If the player was released while the load was in flight, the instance is returned to
			// the cache and not used.
			if (released)
			{
				WorldManager.singleton.UnRegisterPlayerGOHash(go.GetHashCode());
                CacheGO(go);
				return;
			}

			// A slower load for an older model name can finish after the model changed. For
			// example, if A is requested and then B, A's result arrives with resName "A" while
			// m_strModel is "B", so it is cached and ignored.
			if (resName != m_strModel)
			{
				WorldManager.singleton.UnRegisterPlayerGOHash(go.GetHashCode());
                CacheGO(go);
				Logger.Warning("MainPlayer loaded model is not the current model,  " + resName + " " + m_strModel);
				return;
			}

			if (FPWatchPlayer.singleton != null && FPWatchPlayer.singleton.isWatching)
			{
				FPWatchPlayer.singleton.EndWatch ();
			}
			
			if (FreeViewPlayer.singleton != null && FreeViewPlayer.singleton.isRuning)
			{
				FreeViewPlayer.singleton.Stop ();
				GameDispatcher.Dispatch ("ui_reset_watch_type");
			}

            // The position is captured in the six-number form SetPosNow takes before SetGO
            // replaces the object. This lets a DMM model swapped within the same model type keep
            // its place. Every other load snaps to the server position.
            var pos = new float[] { position.x, position.y, position.z, eulerAngle.x, eulerAngle.y, eulerAngle.z };

            SetGO(go);

            if (modelType == m_iModelTypePre && isDmmModel)
            {
                SetPosNow(pos);
            }
            else
            {
                SetPosNow(this.serverData.pos);
            }

            #region 把战斗数据重新设置一下

            // Reapply battle data to the new object: unfreeze, apply the state, and for a living
            // player apply buffs from actorState or, when that is null, from roleData.
            SetFreeze(false, false);

			SetState(serverData.state);
			if (isAlive)
			{
				if(serverData.actorState != null)
				{
					SetBuff(serverData.actorState.buff_list);					
				}
				else if(serverData.actorState == null && serverData.roleData.buff_list != null)
				{
					SetBuff(serverData.roleData.buff_list);					
				}
			}

            #endregion

            #region 配合换枪时的动作

            // A switch animation deferred by WeaponAttachComplete plays here only on a load that
            // is not a model change. On a model change the flag stays set.
            if (!m_bChangeModel && m_bReplaySwitchWeapon)
            {
                if (curWeapon != null)
                    m_kPlayerAniController.Play(curWeapon.weaponConfigLine.MPSwitchAni);

                m_bReplaySwitchWeapon = false; 
            }
            #endregion

            m_bChangeModel = false;

			WorldManager.singleton.RegisterPlayerGOHash(go.GetHashCode(), this);
			GameDispatcher.Dispatch ("mainplayer_init_done");

			// Only the first successful load announces the join and tells the server that
			// resources are loaded.
			if (!m_bFirstLoad) 
			{
                m_bFirstLoad = true;

				BattleNoticeManager.Instance.OnPlayerJoin(this);

				NetLayer.Send (new tos_fight_res_load_done());
			}
        };

        // Cached instances are looked up under the model name plus "MP"; see GetCacheGO.
        GameObject go1 = GetCacheGO(m_strModel);

        if (go1 != null)
        {
            Logger.Log("获得缓存模型:" + m_strModel);
            loadCallBack(go1, 4399);
            return;
        }
        string strCCGOPath = PathHelper.GetRolePrefabPath("CCGO");

        // The container prefab is loaded before the model so that goCC is set by the time
        // loadCallBack runs.
        ResourceManager.LoadAsset(strCCGOPath, (Object obj) =>
        {            
			goCC = Object.Instantiate(obj) as GameObject;
			ResourceManager.LoadBattlePrefab (strModelPath, loadCallBack);
		});
	}

	/// <summary>
	/// Releases the controller before the base class destroys the model. It then removes the weapon
	/// camera from shake tracking and resets its mirror to hand 1 before dropping the reference.
	/// That leaves m_kWeaponHoldHand matching the unflipped projection of the next camera.
	/// </summary>
	protected override void DestroyPlayerOldModel()
	{
        m_kMPC.Release();
		base.DestroyPlayerOldModel ();
		if (m_cameraMainPlayer != null)
		{
			if(SceneCamera.singleton != null && SceneCamera.singleton.cameraShake != null) {
				SceneCamera.singleton.cameraShake.RemoveCamera(m_cameraMainPlayer);
			}
			FlipMainCamera (1);
			m_cameraMainPlayer = null;
		}
	}
	/// <summary>
	/// Wires a freshly loaded model. For types other than DMM it places the scene camera slot and
	/// weapon camera slot and builds the weapon camera. For every type it finds the hips bone,
	/// sizes the CharacterController and its matching trigger, binds controller and shaker, gives
	/// the sound players audio sources, and hides the object.
	/// </summary>
	protected override void SetGO(GameObject go)
    {
		base.SetGO(go);
        go.GetComponentsByTraverse<Renderer>().useLightProbes = true;

        if (m_iModelType != GameConst.ROLE_TYPE_DMM)
        {
            m_transSceneCameraSlot.localPosition = GameSetting.MAIN_PLAYER_SCENECAMERA_LOCALPOS;
            m_transSceneCameraSlot.localEulerAngles = GameSetting.MAIN_PLAYER_SCENECAMERA_LOCALROT;
            // The standing eye height is kept here. Crouch, Stand and SetScale all rescale the
            // slot from this value.
            m_fSceneCameraSlotLocalY = m_transSceneCameraSlot.localPosition.y;

            m_transMainPlayerCameraSlot = go.transform.CreateChildIfNotExisted("Slot_MainPlayerCamera").transform;

            // A zero vector in config counts as unset and falls back to the GameSetting default;
            // the rotation check below works the same way.
            if (configData.MPCameraSlot == Vector3.zero)
            {
                m_transMainPlayerCameraSlot.localPosition = GameSetting.MAIN_PLAYER_CAMERA_LOCALPOS;
            }
            else
            {
                m_transMainPlayerCameraSlot.localPosition = configData.MPCameraSlot;
            }


            if (configData.MPCameraSlotRot == Vector3.zero)
            {
                m_transMainPlayerCameraSlot.localEulerAngles = GameSetting.MAIN_PLAYER_CAMERA_LOCALROT;
            }
            else
            {
                m_transMainPlayerCameraSlot.localEulerAngles = configData.MPCameraSlotRot;
            }
            InitMainPlayerCamera();
        }
	
		m_transHips = null;
		// DMM models lose every child collider. The hips bone is found by the exact name Bip_Hips
		// and stays null if it is absent.
		go.transform.VisitChildByTraverse ((GameObject child) => {
			if(isDmmModel && child.GetComponent<Collider>() != null)
				child.gameObject.DestroyComponent<Collider>();
			if(child.name == "Bip_Hips")
			{
				m_transHips = child.transform;
			}
		});
		 
		height = GetPlayerHeightStand();

		m_kCharacterCtrler = go.AddMissingComponent<CharacterController>();
		m_kCharacterCtrler.radius = GetPlayerRadius();
		m_kCharacterCtrler.height = height;
        // The center is raised by PLAYER_CHARACTERCONTROLLER_CENTER_OFFSET, and SetPosNow lowers
        // server positions by the same amount.
        m_kCharacterCtrler.center = GetPlayerCenter() + new Vector3(0, GameSetting.PLAYER_CHARACTERCONTROLLER_CENTER_OFFSET, 0);
		m_kCharacterCtrler.slopeLimit = GameSetting.PlayerColliderSlope;
		m_kCharacterCtrler.stepOffset = GameSetting.MPStepOffset;

		// The trigger capsule copies the controller's size and center, so hit checks match the
		// movement shape.
		m_cc = go.AddMissingComponent<CapsuleCollider>();
		m_cc.isTrigger = true;
		m_cc.height = m_kCharacterCtrler.height;
		m_cc.radius = m_kCharacterCtrler.radius;
		m_cc.center = m_kCharacterCtrler.center;

		//控制组件
		m_kMPC = GameObjectHelper.GetComponent<MainPlayerController>(go);
		m_kMPC.BindPlayer (this);

		AutoAim.Init ();

		m_kMPCS = GameObjectHelper.GetComponent<MainPlayerCameraShaker>(go);
		m_kMPCS.BindMainPalyerCamera(m_transMainPlayerCameraShakeTarget);

		if(m_iModelType == GameConst.ROLE_TYPE_NEW && m_kPlayerAniController is PlayerAnimatorController)
		{
			m_kPlayerAniController.animator.cullingMode = AnimatorCullingMode.AlwaysAnimate; // 解决造成背后看不到导致攻击不了出了问题
		}

		// Step, heart and voice sounds play from audio sources on the scene camera, not on the
		// model.
		m_kStepSoundPlayer.SetAudioSource(SceneCamera.singleton.gameObject.AddComponent<AudioSource>());
		m_kHeartSoundPlayer.SetAudioSource(SceneCamera.singleton.gameObject.AddComponent<AudioSource>());
		m_kVoiceSoundPlayer.SetAudioSource(SceneCamera.singleton.gameObject.AddComponent<AudioSource>());

        // Snapshot of every Behaviour on the new model, taken after the controller and trigger
        // were added.
        m_arrBehaviour = m_kGo.GetComponentsInChildren<Behaviour>();

		// The model stays hidden until SetActive(true), which also enables the colliders and the
		// weapon camera.
		SetActive(false);
	}

	public override void SetState(int state,bool dataRevive = false)
	{
		base.SetState(state, dataRevive);

		// State 2 raises mainplayer_game_start_die after the base state change.
		if (state == 2)
		{
			GameDispatcher.Dispatch("mainplayer_game_start_die");
		}
	}

	/// <summary>
	/// The controller is reset after the base state is cleared, and only when a model has bound
	/// one.
	/// </summary>
	protected override void ClearState()
	{
		base.ClearState();
		
		if (m_kMPC != null)
			m_kMPC.Reset();
	}

	string GetArmModel()
    {
        return GameConst.ROLE_DEFAULT_ARM_MODEL;
    }

    /// <summary>
    /// Builds the chain slot, then shake target, then camera, reusing any child that already exists
    /// by name. The camera renders only the main player layer, clears depth only, and has its own
    /// depth value. It is registered with scene camera shake through its parent, the shake target.
    /// </summary>
    private void InitMainPlayerCamera()
    {
        m_transMainPlayerCameraShakeTarget = m_transMainPlayerCameraSlot.FindChild("MainPlayerCameraShakeTarget");
        if (m_transMainPlayerCameraShakeTarget == null)
        {
            GameObject go = new GameObject("MainPlayerCameraShakeTarget");
            m_transMainPlayerCameraShakeTarget = go.transform;
            m_transMainPlayerCameraShakeTarget.SetParent(m_transMainPlayerCameraSlot);
            m_transMainPlayerCameraShakeTarget.ResetLocal();
        }

        m_transMainPlayerCamera = m_transMainPlayerCameraShakeTarget.FindChild("MainPlayerCamera");
        if (m_transMainPlayerCamera == null)
        {
			GameObject go = new GameObject("MainPlayerCamera");
			m_transMainPlayerCamera = go.transform;
			m_transMainPlayerCamera.SetParent(m_transMainPlayerCameraShakeTarget);
			m_transMainPlayerCamera.ResetLocal();
		}
		m_cameraMainPlayer = GameObjectHelper.GetComponent<Camera>(m_transMainPlayerCamera.gameObject);
        m_cameraMainPlayer.orthographic = false;
		m_cameraMainPlayer.fieldOfView = GameSetting.FOV_MAINPLAYER_CAMERA;
		m_cameraMainPlayer.nearClipPlane = GameSetting.MAINPLAYER_CAMERA_NEARPLANE;
		m_cameraMainPlayer.farClipPlane = GameSetting.MAINPLAYER_CAMERA_FARPLANE;
		m_cameraMainPlayer.cullingMask = GameSetting.LAYER_MASK_MAIN_PLAYER;
		m_cameraMainPlayer.depth = GameSetting.CAMERA_DEEPTH_MAINPLAYER_CAMERA;
		// Clearing only depth draws the weapon view over whatever the scene camera rendered.
		m_cameraMainPlayer.clearFlags = CameraClearFlags.Depth;
		m_cameraMainPlayer.useOcclusionCulling = false;

		m_kMainPlayerCameraAnimation = GameObjectHelper.GetComponent<Animation>(m_transMainPlayerCamera.gameObject);
		m_kMainPlayerCameraAnimation.playAutomatically = false;

        // 确保所有内容在设置手的时候都已经初始化完成
        FlipMainCamera((int)GlobalBattleParams.singleton.GetBattleParam("HoldHand"));

        if (SceneCamera.singleton != null && SceneCamera.singleton.cameraShake != null) {
			SceneCamera.singleton.cameraShake.AddCamera (m_cameraMainPlayer, true, m_cameraMainPlayer.transform.parent);
		}

		// A story that is already playing keeps the new weapon camera off.
		if (StoryManager.singleton != null && StoryManager.singleton.isPlaying) {
			m_cameraMainPlayer.enabled = false;
		}
    }

	//设置gameObject的相关HighLayer
	public override void UpdateGameObjectLayer()
	{
		if (gameObject != null)
		{	
			if (m_iModelType == GameConst.ROLE_TYPE_NEW)
			{
				ExtendFuncHelper.ApplyLayer(gameObject, GameSetting.LAYER_VALUE_MAIN_PLAYER);
			}
			else
			{
				ExtendFuncHelper.ApplyLayer(gameObject, GameSetting.LAYER_VALUE_DMM_PLAYER);
			}
		}
	}


	/// <summary>
	/// Throttled position report, sent at most once per SendPosInterval of real time and only for a
	/// living, loaded player. A message goes out when position or rotation changed since the last
	/// send. While standing still, one goes out every PLAYER_NOTMOVE_SEND_POS_INTERVAL. Despite its
	/// name, motionless ends up true exactly when a message should be sent.
	/// </summary>
	public void SendPos()
    {
		if (m_bStopSendPos)
			return;

		float realTime = Time.realtimeSinceStartup;

        if (realTime - m_sendPosTime >= GlobalConfig.gameSetting.SendPosInterval)
        {
			if (m_kGo == null)
				return;

            if (!alive)
                return;

			var motionless = false;
			if (!IsPosInfoChanged())
			{
				// -1 means no idle timer is running. The first unchanged check starts it, and each
				// idle send restarts it.
				if (m_motionlessTime == -1.0f) {
					m_motionlessTime = realTime;
				}
				if (realTime - m_motionlessTime >= GameSetting.PLAYER_NOTMOVE_SEND_POS_INTERVAL) {
					m_motionlessTime = realTime;
					motionless = true;
				}
			} else {
				// Any change sends at once and cancels the idle timer.
				motionless = true;
				m_motionlessTime = -1.0f;
			}

			if (motionless == true)
			{
				var pos = position;
				var euler = transform.eulerAngles;

				var eulerAngles = GetPitchAngle();

				var msg = new tos_fight_move();
				// Positions go as hundredths of a unit and angles as fiftieths of a degree,
				// truncated to short; for example, x 12.345 becomes 1234 and yaw 90 becomes 4500.
				// Coordinates must stay within about ±327.67 to fit in a short.
				msg.pos = new short[] { (short)(pos.x * 100f)
                                , (short)(pos.y * 100f)
                                , (short)(pos.z * 100f)
                                , (short)(euler.y * 50f)
                                , (short)(eulerAngles * 50f)};

                // Yaw halved fits a byte: 0 to 360 degrees becomes 0 to 180.
                msg.angleY = (byte)(euler.y / 2f);
				msg.anglePitch = (byte)GetPitchAngle ();

                // Move state 2 while jumping, otherwise 1.
                msg.moveState = status.jump ? (byte)2 : (byte)1;

                //客户端第一移动速度
                msg.clientSpeed = (byte)(m_kMPC.moveSpeed * 10);
                msg.time = m_sendTime++;

                msg.timeStamp = Time.timeSinceLevelLoad;
                WorldManager.SendUdp(msg);
                // The message's sid starts a UDP ping that Act completes when the server echoes
                // the move.
                if (!ForbidMove)
                    UDPping.Instance.SendUDP(msg.sid);

                // These values are what IsPosInfoChanged compares against on the next check.
                m_vec3PosLastSend = pos;
                m_vec3AngleLastSend = euler;

                m_sendPosTime = Time.realtimeSinceStartup;
            }
        }
    }

	/// <summary>
	/// Pitch of the scene camera slot relative to its default rotation, halved. For example, a slot
	/// at 30 with a default of 10 gives 10. localEulerAngles is reported in 0 to 360, so a slot at
	/// 350 with a default of 0 gives 175.
	/// </summary>
	float GetPitchAngle()
	{
		if (m_transSceneCameraSlot == null)
			return 0;
		float x = m_transSceneCameraSlot.localEulerAngles.x - GameSetting.MAIN_PLAYER_SCENECAMERA_LOCALROT.x;
		x = x / 2.0f;
		return x;
	}
	
	// 换枪的时候,时间戳就不再叠加
	public void SendSwitchWeaponMsg(string weapon, int atkType = 1)
	{
		// Each sent switch raises the local weaponVer. OnData_FixBullet drops corrections whose
		// version differs, and OnData_Equip_Info compares versions to decide whether to stop a
		// reload.
		NetLayer.Send (new tos_fight_switch_weapon ()
		{
            weapon = weapon,
			atk_type = atkType
        });
		serverData.weaponVer++;
	}

    /// <summary>
    /// Unity's Vector3 equality tolerates differences below about 1e-5, so tiny drift counts as
    /// unchanged. Without a transform this reports no change.
    /// </summary>
    public bool IsPosInfoChanged()
    {
		if (m_kTrans != null) {
			if (m_vec3PosLastSend != m_kTrans.position || m_vec3AngleLastSend != m_kTrans.eulerAngles) {
				return true;
			}
		}
		return false;
    }


    #region 角色移动

	/// <summary>
	/// Ignored when the player is dead, frozen or already jumping. Otherwise the base jump runs,
	/// the start sound plays, and the weapon's jump spread is initialised.
	/// </summary>
	public override void Jump()
    {
		if (!alive || status.freeze)
			return;
		
		if (status.jump)
			return;

		base.Jump ();

        PlayJumpBeginSound();

        if (curWeapon != null)
        {
            if(curWeapon.weaponSpread != null)
            {
                curWeapon.weaponSpread.InitJumpSpread();
            }
        }
    }

	/// <summary>
	/// Ignored when the player is dead, frozen or already flying; otherwise the server is told with
	/// tos_fight_fly.
	/// </summary>
	public override void Fly()
	{
		if (!alive || status.freeze)
			return;
		
		if (status.fly)
			return;

		base.Fly ();

		NetLayer.Send (new tos_fight_fly());
	}

	/// <summary>
	/// Sets jump2 itself after the base call, so a second call returns early until that status is
	/// cleared.
	/// </summary>
	public override void Jump2()
	{
		if (!alive || status.freeze)
			return;
		
		if (status.jump2)
			return;

		base.Jump2 ();

		status.jump2 = true;

		SendJumpMsg (1);
	}

	/// <summary>
	/// Reports the top of a jump only while a jump is in progress.
	/// </summary>
	public override void JumpTopPoint()
	{
		if (!alive || status.freeze)
			return;

		if (!status.jump)
			return;

		SendJumpMsg (2);
    }

	/// <summary>
	/// After the base landing, an active ghost jump recording is closed with "jump_end" and the
	/// landing is reported.
	/// </summary>
	public override void JumpComplete()
	{
		if (!alive || status.freeze)
			return;
		
		if (!status.jump)
			return;

		base.JumpComplete ();

        if(ghostJumpRecord.isJumping)
            ghostJumpRecord.GhostJump("jump_end");

        SendJumpMsg (3);
    }

	/// <summary>
	/// 跳跃状态更新没有时间戳了,1.降速时上行坐标,2.跳跃顶点,3.跳跃结束
	/// </summary>
	/// <param name="jumpStage">Jump stage.</param>
	void SendJumpMsg(int jumpStage)
	{
		if (jumpStage == 3) {
			var pos = position;
			var euler = m_kTrans.eulerAngles;

			var __ePos = position;
			var __Eular = transform.eulerAngles;
			var msg = new tos_fight_move();
			msg.pos = new short[] {(short)(__ePos.x * 100f)
				, (short)(__ePos.y * 100f)
				, (short)(__ePos.z * 100f)
				, (short)(__Eular.y * 50f)
				, (short)(GetPitchAngle () * 50f)
			};

			msg.angleY = (byte)(__Eular.y / 2f);
			msg.anglePitch = (byte)GetPitchAngle ();

			msg.moveState = status.jump ? (byte)2 : (byte)1;

			//客户端第一移动速度
			msg.clientSpeed = (byte)(m_kMPC.moveSpeed * 10);
			msg.time = m_sendTime++;

			msg.timeStamp = Time.timeSinceLevelLoad;

			WorldManager.SendUdp (msg);

			m_vec3PosLastSend = __ePos;
			m_vec3AngleLastSend = __Eular;

			m_sendPosTime = Time.realtimeSinceStartup;
		}
    }

	/// <summary>
	/// Moves through the CharacterController, which may slide or stop against geometry, and then
	/// checks the result. With jumpUp, ending more than 0.02 beyond the requested distance is
	/// reported but still applied. With checkCheat, the distance from ctrlPos must not exceed the
	/// request by more than 1. For example, asking for 0.2 and ending 1.5 from ctrlPos gives a dif
	/// of 1.3, which is reported.
	/// </summary>
	public void Move(Vector3 vec3Move, bool checkCheat = true, bool jumpUp = false)
	{		
		if (!GameSetting.openMove || m_kCharacterCtrler == null)
			return;

		if (!alive || status.freeze)
			return;

        // The last action time is stored in milliseconds since the world's StartTime, and it is
        // stamped again after an accepted move.
        m_kServerData.last_act_time = (int)((Time.realtimeSinceStartup - WorldManager.singleton.StartTime)*1000);

        Vector3 moveBeforePos = transform.position;
		
		m_kCharacterCtrler.Move (vec3Move); //角色沿着 A 向量移动 B(100,20,0); 玩家真实移动向量B-A
        Vector3 posAfterCCMove = transform.position;

		if (jumpUp) {
            float charCtlMoveDist = vec3Move.magnitude;
            float charCtlRealMoveDist = (posAfterCCMove - moveBeforePos).magnitude;

            if (charCtlRealMoveDist - charCtlMoveDist > 0.02f)
            {
                AntiCheatManager.ReportError(AntiCheatManager.ECheatType.RISE_SPEED_EXCEPTION, charCtlMoveDist + "/" + charCtlRealMoveDist, true, false);
            }
		}

		if (checkCheat) {
			float dif = Vector3.Magnitude(posAfterCCMove - ctrlPos) - vec3Move.magnitude;
			
			if (dif > 1.0f) {
				string str2 = dif + ";" + vec3Move + ";" + position + ";" + ctrlPos + ";" + moveSpeed;
				AntiCheatManager.ReportError (AntiCheatManager.ECheatType.WRONG_MOVE, str2, true, false);
                // Returning here leaves ctrlPos unchanged. Later moves keep measuring from the
                // last accepted point until the position setter or a server update resets it.
                return;
			}
		}

		// ctrlPos advances only after a move passes the check.
		ctrlPos = position;

        m_kServerData.last_act_time = (int)((Time.realtimeSinceStartup - WorldManager.singleton.StartTime) * 1000);
    }


	/// <summary>
	/// Requires the player to be alive, not jumping, and grounded or climbing. For models other
	/// than DMM, the scene camera slot height is scaled by crouch over stand height and by the
	/// player scale. For example, stand 1.8, crouch 1.2 and slot Y 1.6 at scale 1 give about 1.07.
	/// A ratio of 4 or more is reported but still applied.
	/// </summary>
	public override void Crouch()
    {
		if (!alive || status.jump || (!IsGrounded() && !status.climb))
            return;

		status.stand = false;
		status.crouch = true;

        if (m_iModelType != GameConst.ROLE_TYPE_DMM)
        {
            float fRatio = GetPlayerHeightCrouch() / GetPlayerHeightStand();
            if (fRatio >= 4)
            {
                AntiCheatManager.ReportError(AntiCheatManager.ECheatType.HEIGHT_EXCEPTION, fRatio.ToString(), true, false);
            }

            Vector3 localPos = m_transSceneCameraSlot.localPosition;
            localPos.y = (m_fSceneCameraSlotLocalY * fRatio) * scale;
            m_transSceneCameraSlot.localPosition = localPos;
        }
		NetLayer.Send (new tos_fight_crouch());
	}

	/// <summary>
	/// Plays the current weapon's power-on animation after the base call.
	/// </summary>
	public override void PowerOn()
	{
		base.PowerOn ();
	
		m_kPlayerAniController.Play(curWeapon.weaponConfigLine.MPPowerOnAni);
	}

	/// <summary>
	/// With bNeedGrounded false, Revive can stand an airborne player. While flying and off the
	/// ground, the base stand and the server message are skipped. The slot is still put back to
	/// standing height, which is slot Y times scale.
	/// </summary>
	public override void Stand(bool bSend2Server = false, bool bNeedGrounded = true)
    {
		if (!alive || status.jump || (bNeedGrounded && !IsGrounded() && !status.climb))
        	return;

		if (!m_kStatus.fly || IsGrounded ())
			base.Stand(bSend2Server, bNeedGrounded);
		if (gameObject == null)
			return;

        if (m_iModelType != GameConst.ROLE_TYPE_DMM)
        {
            Vector3 localPos = m_transSceneCameraSlot.localPosition;
            localPos.y = m_fSceneCameraSlotLocalY * scale;
            m_transSceneCameraSlot.localPosition = localPos;
        }

        if (bSend2Server) {
			if (!m_kStatus.fly || IsGrounded ())
				NetLayer.Send (new tos_fight_stand ());
		}
    }

	//玩家按下某个键。比如按下空格时，发送消息：玩家 要跳起
	public static void SendMsg(string key, object value = null)
	{
		// Builds a generic "fight" packet with the given key. val is omitted when value is null.
		CDict data = new CDict();
		data["typ"] = "fight";
		data["key"] = key;
		
		if(value != null)
			data["val"] = value;
		
		NetLayer.SendPack(data);
	}

	/// <summary>
	/// Pitch turns the scene camera slot and yaw turns the body. The slot's x angle (0 to 360) is
	/// wrapped into -180 to 180 before clamping to the map range. For example, 350 with pitch -85
	/// gives 265, wraps to -95 and clamps to -90. The Rotate by -440 then lands on 270, which is
	/// -90.
	/// </summary>
	public void TouchLookRotate(float pitch, float yaw)
	{
        if (pitch == 0f && yaw == 0f)
        {
            return;
        }

        float localX = m_transSceneCameraSlot.localEulerAngles.x;
        localX += pitch;
        if (localX > 180f)
        {
            localX -= 360f;
        }
        else if (localX < -180f)
        {
            localX += 360f;
        }

        localX = Mathf.Clamp(localX, m_pitchRange[0], m_pitchRange[1]);
        m_transSceneCameraSlot.Rotate(localX - m_transSceneCameraSlot.localEulerAngles.x, 0, 0, Space.Self);

        // Yaw passes through QuickTurnManager before it is added to the body's local Y angle.
        yaw = QuickTurnManager.Ins.QuickTurnCheck(yaw);

        m_kTrans.localEulerAngles += new Vector3(0, yaw);

        if (m_kABM != null)
        {
            m_kABM.OnPlayerRotate();
        }
    }

    /// <summary>
    /// DMM models turn the follow camera instead, with pitch negated.
    /// </summary>
    public void DmmTouchLookRotate(float pitch, float yaw)
    {
        SceneCameraController.singleton.OnRotate(yaw, -pitch);

        if (m_kABM != null)
        {
            m_kABM.OnPlayerRotate();
        }
    }

    /// <summary>
    /// Same wrap and clamp as TouchLookRotate, but yDelta is subtracted. xDelta turns the body
    /// around its own up axis after the quick-turn check.
    /// </summary>
    public void KeyboardLookRotate(float xDelta, float yDelta)
    {
        if (xDelta == 0 && yDelta == 0)
        {
            return;
        }

        float localX = m_transSceneCameraSlot.localEulerAngles.x;
        localX -= yDelta;
        if (localX > 180f)
        {
            localX -= 360f;
        }
        else if (localX < -180f)
        {
            localX += 360f;
        }

        localX = Mathf.Clamp(localX, m_pitchRange[0], m_pitchRange[1]);
        m_transSceneCameraSlot.Rotate(localX - m_transSceneCameraSlot.localEulerAngles.x, 0, 0, Space.Self);

        xDelta = QuickTurnManager.Ins.QuickTurnCheck(xDelta);

        m_kTrans.Rotate(Vector3.up, xDelta);

        if (m_kABM != null)
        {
            m_kABM.OnPlayerRotate();
        }
    }

    /// <summary>
    /// DMM models pass the deltas to the follow camera unchanged.
    /// </summary>
    public void DmmLookRotate(float xDelta, float yDelta)
    {
        SceneCameraController.singleton.OnRotate(xDelta, yDelta);

        if (m_kABM != null)
        {
            m_kABM.OnPlayerRotate();
        }
    }

    internal override void Act(PlayerActParam param)
    {
        base.Act(param);

        if (param.type == PlayerActParam.Move) {
            // Server move echoes carry the sid sent in SendPos, which lets UDPping match its round
            // trip.
            UDPping.Instance.Receive(param.protoMove.sid);
        }
    }

    /// <summary>
    /// Records the server pos, then places the body there. It is lowered by the controller center
    /// offset and shifted by GameConst.SetPosOffset. The position setter also resets ctrlPos.
    /// </summary>
    public override void SetPosNow(float[] pos)
    {
        serverData.SetServerPos(pos, false);

        position = PlayerServerData.GetPos(pos) + new Vector3(0, -GameSetting.PLAYER_CHARACTERCONTROLLER_CENTER_OFFSET, 0) + GameConst.SetPosOffset;
		eulerAngle = PlayerServerData.GetRot(pos);
    }

    public override Vector3 position {
        get {
            return base.position;
        }
        // Every direct placement also moves ctrlPos, so teleports and respawns are not measured as
        // huge moves by Move.
        set {
            base.position = value;
            ctrlPos = position;
        }
    }

    /// <summary>
    /// Keeps Move's reference point on the latest server-confirmed position.
    /// </summary>
    void OnServerPosChanged()
    {
        ctrlPos = serverPos;
    }

	/// <summary>
	/// Parents the scene camera to the slot and resets both fields of view. DMM models hand the
	/// view to SceneCameraController with the freeze flag. Other models place the slot from config,
	/// where a zero vector falls back to the GameSetting default.
	/// </summary>
	public override void AttachSceneCamera()
    {
		SceneCamera.singleton.SetParent (m_transSceneCameraSlot, true);
        ResetCameraFov();
        if (isDmmModel)
        {
            SceneCameraController.singleton.FollowPlayer(this, FollowHeight, FollowDistance, IsFrezee, true);
        }
        else
        {
            if (configData.SceneCameraSlot == Vector3.zero)
            {
                m_transSceneCameraSlot.localPosition = GameSetting.MAIN_PLAYER_SCENECAMERA_LOCALPOS;
            }
            else
            {
                m_transSceneCameraSlot.localPosition = configData.SceneCameraSlot;
            }


            if (configData.SceneCameraSlotRot == Vector3.zero)
            {
                m_transSceneCameraSlot.localEulerAngles = GameSetting.MAIN_PLAYER_SCENECAMERA_LOCALROT;
            }
            else
            {
                m_transSceneCameraSlot.localEulerAngles = configData.SceneCameraSlotRot;
            }
        }

        GameDispatcher.Dispatch("mainplayer_attach_scene_camera");
		GameDispatcher.Dispatch<bool> ("ui_setcrosshairvisible", true);
    }
	bool m_bCameraMoveAniPlaying = false;
	bool m_bCameraIdleAniPlaying = false;

	public bool cameraMoveAniPlaing 
	{
		get { return m_bCameraMoveAniPlaying; }
	}
	public bool cameraIdleAniPlaying 
	{
		get { return m_bCameraIdleAniPlaying; }
	}

	/// <summary>
	/// Marks walk sway as playing even when the weapon has no matching clip. A found clip is
	/// cross-faded in over 0.3 s at speed 1 and set as the default clip. Clips exist only after
	/// AddMainPlayerCameraWalkAni's async load has finished.
	/// </summary>
	public void PlayCameraWalkAni()
	{
		m_bCameraIdleAniPlaying = false;
		if (m_kMainPlayerCameraAnimation != null) 
		{
			m_kMainPlayerCameraAnimation.enabled = false;
			m_kMainPlayerCameraAnimation.enabled = true;
			
			m_bCameraMoveAniPlaying = true;
			if (m_kWeaponMgr.curWeapon != null) 
			{
				string strCameraWalkAni = m_kWeaponMgr.curWeapon.weaponConfigLine.CameraWalkAni;
				
				AnimationState kCameraWalkAniState = m_kMainPlayerCameraAnimation[strCameraWalkAni];
				if(kCameraWalkAniState != null)
				{
					kCameraWalkAniState.speed = 1;
					m_kMainPlayerCameraAnimation.CrossFade(strCameraWalkAni, 0.3f);
					m_kMainPlayerCameraAnimation.clip = m_kMainPlayerCameraAnimation.GetClip(strCameraWalkAni);
				}
			}
		}
	}

	/// <summary>
	/// Returns before touching any flag when there is no current weapon; otherwise it mirrors
	/// PlayCameraWalkAni for the idle clip.
	/// </summary>
	public void PlayCameraIdleAni()
	{
		if (m_kWeaponMgr.curWeapon == null) 
		{
			return;
		}
		
		m_bCameraMoveAniPlaying = false;
		if(m_kMainPlayerCameraAnimation != null)
		{
			m_kMainPlayerCameraAnimation.enabled = false;
			m_kMainPlayerCameraAnimation.enabled = true;
			
			m_bCameraIdleAniPlaying = true;
			
			string strCameraIdleAni = m_kWeaponMgr.curWeapon.weaponConfigLine.CameraIdleAni;
			
			AnimationState kCameraIdleAniState = m_kMainPlayerCameraAnimation[strCameraIdleAni];
			if(kCameraIdleAniState != null)
			{
				kCameraIdleAniState.speed = 1;
				m_kMainPlayerCameraAnimation.CrossFade(strCameraIdleAni, 0.3f);
				m_kMainPlayerCameraAnimation.clip = m_kMainPlayerCameraAnimation.GetClip(strCameraIdleAni);
			}
		}
	}
	
	/// <summary>
	/// Speed 0 freezes the clip on its current pose instead of stopping it; the Play methods set
	/// the speed back to 1.
	/// </summary>
	public void StopCameraIdleAni()
	{
		if(m_kMainPlayerCameraAnimation != null)
		{
			m_bCameraIdleAniPlaying = false;
			string strCameraIdleAni = m_kWeaponMgr.curWeapon.weaponConfigLine.CameraIdleAni;
			
			AnimationState kCameraIdleAniState = m_kMainPlayerCameraAnimation[strCameraIdleAni];
			if(kCameraIdleAniState != null)
			{
				kCameraIdleAniState.speed = 0;
			}
		}
	}
	
	public void StopCameraWalkAni()
	{
		if(m_kMainPlayerCameraAnimation != null)
		{
			m_bCameraMoveAniPlaying = false;

			string strCameraWalkAni = m_kWeaponMgr.curWeapon.weaponConfigLine.CameraWalkAni;
			AnimationState kCameraWalkAniState = m_kMainPlayerCameraAnimation[strCameraWalkAni];
			if(kCameraWalkAniState != null)
			{
				kCameraWalkAniState.speed = 0;
			}
		}
	}

	/// <summary>
	/// Ignored when the server data says the player is dead. life is the stored life minus
	/// hitInfo.life, read before base.Behit runs. A positive value plays a hit sound, and a
	/// negative value from a same-camp attacker plays the heal effect.
	/// </summary>
	internal override void Behit(p_hit_info_toc hitInfo, BasePlayer kAttacker = null, Vector3 hitPos = default(Vector3), int skillId = 0, object arg = null)
	{
        if (!serverData.alive)
            return;

        int life = m_kServerData.life - hitInfo.life;

        base.Behit(hitInfo, kAttacker, hitPos);

        if (skillId != 0 && m_skillMgr != null)
        {
            m_skillMgr.HitBackDiatance(kAttacker, skillId);
        }

		if (kAttacker != null && transform != null)
		{
            // Zombie-type modes apply the attacker's hit-back speed and time unless hit-back has
            // been cancelled for this player.
            if (WorldManager.singleton.isZombieTypeModeOpen && !m_bIsCancelHitBack)
            {
                m_kMPC.HitBackSpeed(kAttacker.PlayerId, kAttacker.serverData.HitBackSpeed(18), kAttacker.serverData.HitBackTime(18));
            }

            // delay bullet impulse
            if (arg != null)
            {
                var bulletUid = (int)arg;

                var data = kAttacker.localPlayerData.GetDelayDamageData(bulletUid);
                if (data != null && data.impulse > 0f)
                {
                    var hitDir = position - hitPos;
                    m_kMPC.HitBackDistance(data.impulse, hitDir, data.impulseSpeed);
                }
            }
            else
            {
                //告诉角色此次被击中时的位置，
                //内部判定被击中的方向，若不被本角色站立朝向一致，则执行被击动作
                if (kAttacker.serverData.Impulse(18) > 0f)
                {
                    Vector3 vec3HitBackDir = position - kAttacker.position;
                    m_kMPC.HitBackDistance(kAttacker.serverData.Impulse(18), vec3HitBackDir, kAttacker.serverData.ImpulseSpeed(18));
                }
            }

            if (life > 0)
            {
                GameDispatcher.Dispatch<Vector3>("mainplayer_behit", kAttacker.position);
            }			
        }

        if (life > 0)
        {
            if (curWeapon != null)
            {
                // Knife and paw attackers use the knife material sound, and every other weapon
                // uses the gun sound.
                if (kAttacker != null &&
                    (kAttacker.curWeapon is WeaponKnife ||
                    kAttacker.curWeapon is WeaponPaw))
                {
                    curWeapon.PlayerHitSound(position, hitInfo.bodyPart, "mat_effect_knife", 0.5f);
                }
                else
                {
                    curWeapon.PlayerHitSound(position, hitInfo.bodyPart, "mat_effect_gun", 0.5f);
                }
            }
        }
        else if (life < 0)
        {
            // The healing branch checks kAttacker for null first. A heal from a player
            // in the same camp plays the heal effect, reusing one instance.
            if (kAttacker != null && kAttacker.Camp == Camp)
            {
                if (m_addLifeEffect != null) {
                    m_addLifeEffect.Play();
                } else {
                    m_addLifeEffect = UIEffect.ShowEffect(UIManager.GetPanel<PanelBattle>().transform, "UI_jiaxue_MP");
                }
            } 
        }
    }

	/// <summary>
	/// The base handling runs first, then the slowdown is queued in the deceleration manager, which
	/// scales move speeds until it expires.
	/// </summary>
	protected override void OnDecelerate(BasePlayer kAttacker, float value, float time)
	{
		base.OnDecelerate(kAttacker, value, time);
		m_deceMgr.Decelerate (value, time);
	}

	internal override void AtkWrong(toc_fight_atk_wrong proto)
	{
		base.AtkWrong(proto);

        if (!serverData.alive)
            return;

        // A rejected attack still raises mainplayer_behit, at the player's own position.
        GameDispatcher.Dispatch<Vector3>("mainplayer_behit", position);
    }
	/// <summary>
	/// Records where the player died and which way it faced. It locks the killer's kill position
	/// when the killer qualifies, then clears effects, freeze and the skill, reload and switch
	/// bans. With a model, it disables colliders and sway, detaches the scene camera, stops firing
	/// and starts the death camera switch. The model hides at once, or when the die effect has
	/// loaded.
	/// </summary>
	public override void Die(BasePlayer killer, int weapon, int hitPart = 2, Vector3 bulletDir = default(Vector3), Vector3 diePos = default(Vector3), Vector3 killerPos = default(Vector3))
	{
		base.Die(killer, weapon, hitPart, bulletDir, diePos, killerPos);

        this.diePos = diePos;
        this.dieFace = m_kTrans == null ? Vector3.forward : m_kTrans.forward;
        ConfigItemWeaponLine weaponLine = ConfigManager.GetConfig<ConfigItemWeapon>().GetLine(weapon);

        OtherPlayer op = killer as OtherPlayer;

        // Weapon classes 8, 11 and 12, unknown weapons, and killers of boss or object subtype skip
        // the kill-position lock.
        if (weaponLine != null && weaponLine.Class  != 8 && weaponLine.Class != 11 && weaponLine.Class != 12 &&
            op != null && op.configData != null && op.configData.SubType != GameConst.ROLE_SUBTYPE_BOSS && op.configData.SubType != GameConst.ROLE_SUBTYPE_OBJECT)
        {
            op.LockKillPos(killerPos, diePos, 0);
         }

		if (ScreenEffectManager.singleton != null)
		{
			ScreenEffectManager.singleton.HideAllEffect();
		}

        // Captured before FallOnTheGround moves the body, so the die effect appears where the
        // body's center was.
        Vector3 effectPos = centerPos;

		SetFreeze(false,false);

		ForbidUseSkill = false;
		ForbidReload = false;
		ForbidSwitch = false;

		FallOnTheGround();

		if (m_kMPC != null)
			m_kMPC.RemoveHitBack();

		GameDispatcher.Dispatch<bool>("ui_show_weapon_skill", false);
		GameDispatcher.Dispatch<bool>("mainplayer_switch_sub_weapon", false);

        if (gameObject != null)
		{
			m_cc.enabled = false;
			if(m_kMainPlayerCameraAnimation != null) m_kMainPlayerCameraAnimation.Stop();

            if (FreeViewPlayer.singleton != null && FreeViewPlayer.singleton.isRuning)
            {
                FreeViewPlayer.singleton.Stop();
                GameDispatcher.Dispatch("ui_reset_watch_type");
            }

            if (SceneCamera.singleton != null)
            {
				SceneCamera.singleton.SetParent (null,false);
            }

            SceneCameraController.singleton.StopControl();

			characterControler.enabled = false;

			if (curWeapon != null)
			{
				curWeapon.StopFire ();
				curWeapon.Reset();
			}

			// Without weapon config, die animation type 1 is used and the killer position falls
			// back to zero when there is no killer.
			int nPlayerDieAniType = weaponLine != null ? weaponLine.DieAniType : 1;

			Vector3 vec3KillerPos = killer != null ? killer.position : Vector3.zero;
            bool isSimpleDeadAni = GetOpModelIsSimpleDeadAni();
			// The ammo id resolves through extra equipment props, and the death camera shakes when
			// that bullet's config has a ShakeID.
			int ammo = weaponLine != null ? ConfigManager.GetConfig<ConfigGameEquipExtraProp>().GetExtraPropAmmoId(weaponLine.ID, weaponLine.AmmoID) : 0;

            var data = new PlayerDeadCameraSwitchData()
            {
                pos = diePos,
                face = transform.forward,
                killerPos = vec3KillerPos,
                killer = killer,
                model = m_configData.OPModel,
                isShowModel = m_configData.DeadDisappearTime == 0 ? false : true,
                isSimpleDeadAni = isSimpleDeadAni,
                isLoaded = false,
                isShake = ammo != 0 && ConfigManager.GetConfig<ConfigItemBullet>().GetLine(ammo).ShakeID != 0,
                deadAni = isSimpleDeadAni ? AniConst.GetSimpleDeadAni(m_kTrans.forward, m_kTrans.position, vec3KillerPos, status.stand)
                  : AniConst.GetPlayerDeadAni(m_kTrans.forward, m_kTrans.position, vec3KillerPos, nPlayerDieAniType, status.stand, hitPart == 1),
                deadDisappearTime = m_configData.DeadDisappearTime,
            };

			WorldManager.singleton.CameraSwitcher.PlayMainPlayerDeadSwitch(data);

            if (!string.IsNullOrEmpty(m_configData.DieEffect))
            {
                EffectManager.singleton.GetEffect<EffectTimeout>(m_configData.DieEffect, (effect) =>
                {
                    SetActive(false);
                    effect.Attach(effectPos);
                    effect.SetTimeOut(-1);
                    effect.Play();
                });
            }
            else
            {
                SetActive(false);
            }			
		} 
        // ClearState runs last, so the controller reset in ClearState happens after all death
        // handling.
        ClearState();
    }

    public bool IsShowOPModel()
    {
        // True when the role has no die effect configured.
        return string.IsNullOrEmpty(m_configData.DieEffect);
    }

	protected override void Lock()
	{
		// A slot with exactly one child has that child unparented, and a warning is logged, before
		// base.Lock runs.
		if(m_transSceneCameraSlot != null && m_transSceneCameraSlot.childCount == 1)
		{
			m_transSceneCameraSlot.GetChild(0).SetParent(null);
			Logger.Warning("MainPlayer Lock, Remove SceneCamera");
		}
		base.Lock();
	}

	/// <summary>
	/// Stops firing before the base revive. With a model, the body is nudged up 0.0001 before the
	/// controller is re-enabled, and the setter also resets ctrlPos. It then stands without a
	/// grounded check while telling the server, reattaches the camera and selects the default
	/// weapon. Cameras are re-enabled only when a StoryManager exists and is not playing.
	/// </summary>
	protected override void Revive(bool dataRevive)
    {
        Singleton<DeadPlayer>.Instance.HideRescue();

        skillMgr.flm.revive();

		if(curWeapon != null)
		{
			curWeapon.StopFire();
		}
		
		base.Revive(dataRevive);

        if (SceneCameraController.singleton != null)
        {
            SceneCameraController.singleton.StopControl();
        }

		if (gameObject != null)
		{
            position = position + new Vector3(0, 0.0001f, 0);
            characterControler.enabled = true;
			m_cc.enabled = true;

			m_bCameraIdleAniPlaying = false;
			m_bCameraMoveAniPlaying = false;
			m_kMPC.Reset();

			WorldManager.singleton.CameraSwitcher.StopSwitching();

			if(curWeapon != null) curWeapon.Reset();

			Stand(true, false);

			AttachSceneCamera();
            SwitchDefaultWeapon(false);

            if (StoryManager.singleton != null && !StoryManager.singleton.isPlaying)
            {
				SceneCamera.singleton.enableCamera = !ForbidSceneCam;
				EnableMainPlayerCamera(!ForbidMainCam);
			}
			if (Driver.singleton != null && Driver.singleton.controlMode == "input")
			{
				MainPlayerControlInputReceiver.singleton.enabled = true;
			}
			GameDispatcher.Dispatch<bool>("ui_show_fire_aim_point", true);
		}
    }

	#endregion

	#region 武器

	/// <summary>
	/// After the base attach, and unless the player is released, it plays or defers the switch
	/// animation. It loads recoil settings into the shaker with apply off, clears sway flags, and
	/// moves the weapon to the main player layer. A queued weapon skill or burst fire is then
	/// reused.
	/// </summary>
	public override void WeaponAttachComplete()
	{
		base.WeaponAttachComplete();

		if (released)
			return;
		
		// 如果因为换模型导致的换枪 或着因为开火导致了没有换枪动作
		if (!m_bChangeModel && !curWeapon.isFirePressed) 
		{
			m_kPlayerAniController.Play(curWeapon.weaponConfigLine.MPSwitchAni);
		}
		else
		{
			// 否则 走到这里
			m_bReplaySwitchWeapon = true;
		}

		ConfigItemWeaponLine weaponLine = curWeapon.weaponConfigLine;
		m_kMPCS.apply = false;
		m_kMPCS._RecoilValue = weaponLine.RecoilDis;
		m_kMPCS._RecoilRecoverSpeed = weaponLine.RecoilRecoverSpeed;
		
		m_bCameraIdleAniPlaying = false;
		m_bCameraMoveAniPlaying = false;

		if (curWeapon != null)
		{
			curWeapon.ApplyMainPlayerLayer();
        }

        if (!string.IsNullOrEmpty(reuseWeaponSkillType))
        {
            switch (reuseWeaponSkillType)
            {
                case "use_weapon":
                    m_skillMgr.UseWeaponSkill(reuseWeaponSkillParam);
                    break;
                case "burstfire":
                    m_skillMgr.UseWeaponBurstFire(reuseWeaponSkillParam);
                    break;
                default:
                    break;
            }
        }
	}

	public void UpdateMoveSpeed()
	{
	}
	/// <summary>
	/// Loads the current weapon's walk and idle sway clips, once per clip name, skipping a name
	/// already on the Animation. Clips loop. The callback checks the Animation again because
	/// Release can null it while the load is in flight.
	/// </summary>
	private void AddMainPlayerCameraWalkAni()
	{
        if (m_kMainPlayerCameraAnimation == null)
            return;
		string strCameraWalkAni = m_kWeaponMgr.curWeapon.weaponConfigLine.CameraWalkAni;
		if(!string.IsNullOrEmpty(strCameraWalkAni))
		{
			string strCameraWalkAniPath = PathHelper.GetCameraAni(strCameraWalkAni);
			if(m_kMainPlayerCameraAnimation.GetClip(strCameraWalkAni) == null)
			{
                ResourceManager.LoadAnimation(strCameraWalkAniPath, (AnimationClip kAniClip) =>
                {
                    if (kAniClip != null && m_kMainPlayerCameraAnimation != null)
                    {
                        kAniClip.wrapMode = WrapMode.Loop;
                        m_kMainPlayerCameraAnimation.AddClip(kAniClip, strCameraWalkAni);
                    }
                });
			}
		}
		
		string strCameraIdleAni = m_kWeaponMgr.curWeapon.weaponConfigLine.CameraIdleAni;
		if(!string.IsNullOrEmpty(strCameraIdleAni))
		{
			string strCameraIdleAniPath = PathHelper.GetCameraAni(strCameraIdleAni);
			if(m_kMainPlayerCameraAnimation.GetClip(strCameraIdleAni) == null)
			{
                ResourceManager.LoadAnimation(strCameraIdleAniPath, (AnimationClip kAniClip) =>
                {
                    if (m_kMainPlayerCameraAnimation != null && kAniClip != null)
                    {
                        kAniClip.wrapMode = WrapMode.Loop;
                        m_kMainPlayerCameraAnimation.AddClip(kAniClip, strCameraIdleAni);
                    }
                });
			}
		}
	}

    private void DoNoAmmo()
    {
		Logger.Log("没有弹药");
    }
	
	#endregion

    /// <summary>
    /// Null when no weapon manager exists yet, so callers can test it before a model has loaded.
    /// </summary>
    public override WeaponBase curWeapon
    {
        get
        {
            if (m_kWeaponMgr == null)
                return null;
            return m_kWeaponMgr.curWeapon;
        }
    }

	public override WeaponBase subWeapon
	{
		get
		{
			if (m_kWeaponMgr == null)
				return null;
			return m_kWeaponMgr.subWeapon;
		}
	}

	public override MainPlayerCameraShaker cameraShaker
	{
		get{ return m_kMPCS; }
	}

	public MainPlayerController mainplayerController
	{
		get { return m_kMPC; }
	}

	/// <summary>
	/// Ticks the death camera switcher, deceleration, kick-out, auto battle and UDP ping each
	/// frame. It relies on Init having built those managers.
	/// </summary>
	public override void Update()
	{
		base.Update();

		WorldManager.singleton.CameraSwitcher.Update();

		m_deceMgr.Update();

		m_kKOMgr.Update ();

        m_kABM.Update();

        UDPping.Instance.Update();
	}

	/// <summary>
	/// The colliders follow visibility. On activation the trigger and controller are told to ignore
	/// each other. The weapon camera shows only when active and no story is playing.
	/// </summary>
	public override void SetActive(bool value)
	{
		base.SetActive(value);
		
		if(m_cc != null) m_cc.enabled = value;
		if(m_kCharacterCtrler != null) m_kCharacterCtrler.enabled = value;

		if (value)
			Physics.IgnoreCollision(m_cc, m_kCharacterCtrler, true);

		if (m_cameraMainPlayer != null)
		{
			if (value == true &&
			    (StoryManager.singleton == null || !StoryManager.singleton.isPlaying)) {
				EnableMainPlayerCamera (true);
			} else {
				EnableMainPlayerCamera (false);
			}
		}
	}

	/// <summary>
	/// Casts a sphere of the controller's radius down from one radius above the feet, so the
	/// sphere's bottom starts at the feet. It hits building, other player, DMM player and air wall
	/// layers. Grounded means a hit within PLAYER_GROUNDED_OFFSET.
	/// </summary>
	public bool IsGrounded()
    {
        RaycastHit rayHitInfo;
        float fPlayerRadius = m_kCharacterCtrler.radius;
        Vector3 vec3RayOrg = position + Vector3.up * fPlayerRadius;
        if (Physics.SphereCast(vec3RayOrg, fPlayerRadius, Vector3.down, out rayHitInfo, GameSetting.GRAVITY_RAY_DISTANCE, GameSetting.LAYER_MASK_BUILDING | GameSetting.LAYER_MASK_OTHER_PLAYER | GameSetting.LAYER_MASK_DMM_PLAYER | GameSetting.LAYER_MASK_AIR_WALL)
        && rayHitInfo.distance <= GameSetting.PLAYER_GROUNDED_OFFSET)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Same cast, but also returns the hit distance through rayDis, or float.MaxValue when nothing
    /// is hit within GRAVITY_RAY_DISTANCE.
    /// </summary>
    public bool IsGrounded(out float rayDis)
    {
        RaycastHit rayHitInfo;
        float fPlayerRadius = m_kCharacterCtrler.radius;
        Vector3 vec3RayOrg = position + Vector3.up * fPlayerRadius;

        rayDis = float.MaxValue;
        if (Physics.SphereCast(vec3RayOrg, fPlayerRadius, Vector3.down, out rayHitInfo, GameSetting.GRAVITY_RAY_DISTANCE, GameSetting.LAYER_MASK_BUILDING | GameSetting.LAYER_MASK_OTHER_PLAYER | GameSetting.LAYER_MASK_DMM_PLAYER | GameSetting.LAYER_MASK_AIR_WALL))
        {
            rayDis = rayHitInfo.distance;

            if (rayHitInfo.distance <= GameSetting.PLAYER_GROUNDED_OFFSET)
            {
                return true;
            }
        }

        return false;
    }

	public void UseSkill(int skillId)
	{
		// Only requests the skill through the battle model; the effect is applied when the
		// server's toc_fight_use_skill arrives at the overload below.
		Singleton<PlayerBattleModel>.Instance.TosUseSkill (skillId);
	}

    internal override void UseSkill(toc_fight_use_skill proto)
    {
        if (m_skillMgr != null)
        {
            m_skillMgr.MPUseSkill(proto.skill_id, proto.pos, proto.target_ids, proto.skill_param, proto.tauntedPlayerId);
        }
    }

    internal override void UseWeaponAwakenSkill(toc_fight_weapon_awaken_skill proto)
	{
        // The server's life value is applied before the skill runs, and the weapon skill UI is
        // refreshed after.
        serverData.life = proto.life;

        if (m_skillMgr != null)
        {
            m_skillMgr.MPUseWeaponAwakenSkill(proto.awaken_id, proto.skill_id, proto.pos, proto.target_ids, "");
        }

        GameDispatcher.Dispatch<bool>("ui_refresh_weapon_skill", true);
	}

	#region 技能相关

	/// <summary>
	/// Bans move, look and jump until RushComplete clears them. ForbidMove uses its "base" key
	/// here.
	/// </summary>
	internal override void Rush(float distance, float time)
    {
		ForbidMove = true;
		ForbidLookAround = true;
		ForbidJump = true;

		m_kMPC.Rush(distance, time);
    }

	/// <summary>
	/// Lifts the rush bans and tells the server the rush finished.
	/// </summary>
	public void RushComplete()
    {
        ForbidMove = false;
        ForbidLookAround = false;
        ForbidJump = false;
        NetLayer.Send (new tos_fight_rush_done ());
    }

	public void FlyModeBegin()
	{
	}
	public void FlyModeEnd()
	{
	}

	internal override void BigJump(float jumpHeight)
	{
		m_kMPC.ForceJump (jumpHeight);
	}

	/// <summary>
	/// Uses its own "skillReady" key, so SkillReadyEnd lifts only this restriction and leaves any
	/// "base" ban in place.
	/// </summary>
	internal override void SkillReadyStart()
	{
		SetForbidFire("skillReady", true);
		SetForbidUseSkill("skillReady", true);
		SetForbidSwitch("skillReady", true);
		SetForbidReload("skillReady", true);
	}
	internal override void SkillReadyEnd()
	{
		SetForbidFire("skillReady", false);
		SetForbidUseSkill("skillReady", false);
		SetForbidSwitch("skillReady", false);
		SetForbidReload("skillReady", false);
	}
	#endregion

	public string GetMPPrefabPath()
	{
        return GetRolePrefablPath(m_iModelType, m_strModel);
	}
	public string GetMPOPPrefabPath()
	{
		if (configData != null) {
			return PathHelper.GetRolePrefabPath(configData.OPModel);
		}
		return "";
	}

	public string GetMPDefaultPrefabPath()
	{
		if (isGirl) {
			return PathHelper.GetRolePrefabPath(GameConst.ROLE_DEFAULT_ARM_MODEL_GIRL);
		} else {
			return PathHelper.GetRolePrefabPath(GameConst.ROLE_DEFAULT_ARM_MODEL);
		}
	}
	/// <summary>
	/// A missing role row falls back to a fixed model name; the two methods below follow the same
	/// pattern with their own config keys.
	/// </summary>
	public string GetMPDefaultMatrixZombiePath()
	{
		int zombieId = ConfigMisc.GetInt ("matrix_zombie_id");
		var config = ConfigManager.GetConfig<ConfigItemRole>().GetLine(zombieId);
		string model = config == null ? "arm_sishen" :config.MPModel;
		return PathHelper.GetRolePrefabPath(model);
	}

	public string GetMPDefaultEliteZombiePath()
	{
		int zombieId = ConfigMisc.GetInt ("elite_zombie_id");
		var config = ConfigManager.GetConfig<ConfigItemRole>().GetLine(zombieId);
		string model = config == null ? "arm_shenghuayouling" :config.MPModel;
		return PathHelper.GetRolePrefabPath(model);
	}

	public string GetMPDefaultUltimateZombiePath()
	{
		int zombieId = ConfigMisc.GetInt ("ultimate_zombie_id");
		var config = ConfigManager.GetConfig<ConfigItemRole>().GetLine(zombieId);
		string model = config == null ? "arm_queen" :config.MPModel;
		return PathHelper.GetRolePrefabPath(model);
	}
	/// <summary>
	/// 取得主角的控制器
	/// </summary>
	/// <value>The character controler.</value>
	public CharacterController characterControler
	{
		get{return m_kCharacterCtrler;}
	}

    public CapsuleCollider capsuleCollider
    {
        get { return m_cc; }
    }


    private bool m_bUseAdvAmmo = false;

    /// <summary>
    /// Setting true sticks only when the current weapon has a non-zero advNum and ammo in its clip;
    /// any other write yields false. serverSetUseAdvAmmo writes without these checks.
    /// </summary>
    public bool useAdvAmmo
    {
        get
        {
            return m_bUseAdvAmmo;
        }
        set
        {
            m_bUseAdvAmmo = false;
            if (value && curWeapon != null && curWeapon.advNum != 0 && curWeapon.hasAmmoCurClip)
            {
                m_bUseAdvAmmo = true;
            }
        }
    }

    public bool serverSetUseAdvAmmo
    {
        set
        {
            m_bUseAdvAmmo = value;
        }
    }

	/// <summary>
	/// Server stand speed times (1 - Weight/100), times ZoomMoveFactor while zoomed, times the
	/// deceleration factor. For example, speed 5 and weight 20 with no zoom or slowdown give 4.
	/// Zoomed with a factor of 0.5 they give 2. A weight of 100 gives 0.
	/// </summary>
	public float standMoveForwardSpeed
	{
		get{
            float weightFactor = 1.0f - Weight * 0.01f;
            if (curWeapon != null && curWeapon.isZoomOrOut)
            {
                weightFactor *= curWeapon.weaponConfigLine.ZoomMoveFactor;
            }
            return m_kServerData.standMoveSpeed(18) * weightFactor *  m_deceMgr.deceFactor;}
	}

	/// <summary>
	/// Side and back speeds scale the forward speed by the role's config factors; the crouch
	/// variants below work the same way.
	/// </summary>
	public float standMoveSideSpeed
	{
		get{return standMoveForwardSpeed * m_configData.SideMoveFactor;}
	}

	public float standMoveBackSpeed
	{
		get{return standMoveForwardSpeed * m_configData.BackMoveFactor;}
	}

	/// <summary>
	/// Same formula as standMoveForwardSpeed, but starting from the server crouch speed.
	/// </summary>
	public float crouchMoveForwardSpeed
	{
		get{
            float weightFactor = 1.0f - Weight * 0.01f;
            if (curWeapon != null && curWeapon.isZoomOrOut)
            {
                weightFactor *= curWeapon.weaponConfigLine.ZoomMoveFactor;
            }
            return m_kServerData.crouchMoveSpeed(18) * weightFactor *  m_deceMgr.deceFactor;}
	}

	public float crouchMoveSideSpeed
	{
		get{return crouchMoveForwardSpeed * m_configData.SideMoveFactor;}
	}

	public float crouchMoveBackSpeed
	{
		get{return crouchMoveForwardSpeed * m_configData.BackMoveFactor;}
	}

    /// <summary>
    /// Last accepted controller position, stored in MoveSpeedData. Move measures from it, and the
    /// position setter and the server position callback overwrite it.
    /// </summary>
    public EptVector3 ctrlPos
    {
        get { return m_moveSpeedData.ctrlPos.val; }
        set { m_moveSpeedData.ctrlPos.val = value; }
    }

	/// <summary>
	/// Server weight, plus the PvE extra in PvE and the zombie extra in zombie mode; both extras
	/// apply when both modes are on.
	/// </summary>
	public float Weight
	{
        get
        {
            float weight = serverData.weight(18);
            if (WorldManager.singleton.isPve)
                weight += serverData.PveExtraWeight(18);
            if (WorldManager.singleton.isZombieMode)
                weight += serverData.ZombieExtraWeight(18);
            return weight;
        }
	}

	public float moveSpeed
    {
        get
        {
            if (m_kMPC == null)
            {
                return 0;
            }
            return m_kMPC.moveSpeed;
        }
    }

	/// <summary>
	/// Created in Init. ctrlPos holds the reference position for Move's distance check.
	/// </summary>
	public class MoveSpeedData{
		public EptFloat standMoveForwardSpeed;
		public EptFloat standMoveSideSpeed;
		public EptFloat standMoveBackSpeed;
		
		public EptFloat crouchMoveForwardSpeed;
		public EptFloat crouchMoveSideSpeed;
		public EptFloat crouchMoveBackSpeed;

        public VtfVector3Cls ctrlPos = new VtfVector3Cls();
	}

    public MoveSpeedData m_moveSpeedData;

    public Vector3 moveDir
    {
        get {
            if (m_kMPC == null) {
                return Vector3.zero;
            }
            return m_kMPC.GetMoveDir();
        }
    }

    /// <summary>
    /// The map rule's Jump2MaxHeight when this player's camp is listed in CanJump2Camps, otherwise
    /// 0.
    /// </summary>
    private float jump2MaxHeightConfig
    {
        get
        {
            if (WorldManager.singleton.mapRuleLine != null)
            {
                int[] __campArr = WorldManager.singleton.mapRuleLine.CanJump2Camps;
                for (int i = 0; i < __campArr.Length; i++)
                {
                    if (this.Camp == __campArr[i])
                    {
                        return WorldManager.singleton.mapRuleLine.Jump2MaxHeight;
                    }
                }
            }

            return 0.0f;
        }
    }
    public float jumpMaxHeight
    {
        get
        {
            return WorldManager.singleton.jumpMaxHeightConfig + (serverData != null ? serverData.JumpHeightAdd(18) : 0);
        }
    }
    /// <summary>
    /// The server height bonus is added even when the camp cannot double jump, so that case yields
    /// just the bonus.
    /// </summary>
    public float jump2MaxHeight
    {
        get
        {
            return jump2MaxHeightConfig + (serverData != null ? serverData.JumpHeightAdd(18) : 0);
        }
    }

    public bool canJump2 
	{
		get{ return m_canJump2.val == 1; } 
		set{ m_canJump2.val = (value ? 1 : -1); }
	}

    public Vector3 diePos
    {
        get;
        set;
    }

    public Vector3 dieFace
    {
        get;
        set;
    }

	public override void SetModelName ()
	{
        // Guide stages use the model name with "_freshman" appended, and missing role config gives
        // an empty name.
        m_strModel = m_configData == null ? "" : RoomModel.IsGuideStage ? (m_configData.MPModel + "_freshman") : m_configData.MPModel;
	}

    /// <summary>
    /// Same camp test as jump2MaxHeightConfig, but the result is stored in canJump2; without a map
    /// rule the answer is false.
    /// </summary>
    void SetJumpInfo()
    {
        var mapRuleLine = WorldManager.singleton.mapRuleLine;
        if (mapRuleLine != null)
        {
            for (int i = 0; i < mapRuleLine.CanJump2Camps.Length; i++)
            {
                if (Camp == mapRuleLine.CanJump2Camps[i])
                {
                    canJump2 = true;
                    return;
                }
            }
        }
        canJump2 = false;
    }

	internal override void OnData_ActorState(p_actor_state_toc state)
	{
		var camp = serverData.camp;
		base.OnData_ActorState (state);

		// When the update changes this player's camp, every player's layer is recomputed.
		if (camp != serverData.camp) {
			foreach (var pair in WorldManager.singleton.allPlayer)
				pair.Value.UpdateGameObjectLayer ();
		}	
	}

	internal override void OnData_ActorProp(toc_fight_actorprop proto)
	{
		base.OnData_ActorProp(proto);

        UpdateMoveSpeed();

        var role = m_configData;
        if (role != null) {
			// A first or changed role id resets the fields of view and sends the scope UI a 0.
			if (m_localPlayerData.itemRoleID == 0 || m_localPlayerData.itemRoleID != role.ID) {
				m_localPlayerData.itemRoleID = role.ID;
                ResetCameraFov();
                GameDispatcher.Dispatch<int>("game_show_gunscope", 0);
			}
        }
	}

    internal override void OnData_ActorData(p_fight_role proto)
    {
        base.OnData_ActorData(proto);
        // Roles without config use the default scene field of view.
        m_sceneFov = m_configData == null ? GameSetting.FOV_SCENE_CAMERA_DEFAULT : m_configData.RealFov;
    }

	protected override void OnData_Actor()
	{
		base.OnData_Actor ();
        if (m_configData!= null)
            SetJumpInfo();
	}

	/// <summary>
	/// While reloading the weapon this update is about, it finds the clip count for the current
	/// weapon id, where the last matching entry wins. Then it stores the update, refreshes weapon
	/// data, reselects the default weapon, refreshes ammo and raises the UI events. The reload mask
	/// shows when the clip is empty but reserve ammo remains.
	/// </summary>
	internal void OnData_Equip_Info(toc_fight_equip_info proto)
	{
		if (status.reload && curWeapon != null && serverData.curWeaponSubType == proto.weapon)
		{
			int curWeaponID = serverData.curWeapon;
			int newClip = 0;
			for (int i = 0; i < proto.list.Length; i++)
			{
				if(proto.list[i].itemid == curWeaponID)
				{
					newClip = proto.list[i].cur_count;
				}
			}
			
			// Compares the old stored clip count, read before equipData is replaced below, with
			// the new one. For example, a local weaponVer of 5 and an update version of 4 give -1,
			// so an unchanged count stops the reload.
			if (serverData.GetEquipInfo(curWeaponID).cur_count == newClip &&
			    proto.weaponVer -  serverData.weaponVer == -1) {
				curWeapon.StopReload ();	
			}
		} 

		serverData.equipData = proto;
        m_localPlayerData.UpdateLocalWeaponData_EquipInfo();
		SwitchDefaultWeapon (proto.unswitch);
		if (curWeapon != null) {
						curWeapon.UpdateAmmoInfo ();
			}
		if (subWeapon != null) {
						subWeapon.UpdateAmmoInfo ();
			}
		GameDispatcher.Dispatch ("mainplayer_equipinfo_update");
		if (SceneManager.singleton.battleSceneLoaded) {
			GameDispatcher.Dispatch ("ui_equip_update");
		}

		if (curWeapon != null)
		{
			if (curWeapon.ammoNumInClip <= 0 && curWeapon.ammoNumLeft > 0) {
					GameDispatcher.Dispatch ("mainplayer_reloadbullet_cd_mask", Time.realtimeSinceStartup, true);			
			} else {
					GameDispatcher.Dispatch ("mainplayer_reloadbullet_cd_mask", Time.realtimeSinceStartup, false);
				}

        } 
    }

    /// <summary>
    /// sid floor for ammo corrections: OnData_FixBullet ignores any whose sid is not above it.
    /// </summary>
    uint m_fixBulletTime = 0;

	/// <summary>
	/// Applies a server ammo correction as deltas; for example, a clip of 10 with bulletCountD -2
	/// becomes 8. It is ignored when its weaponVer differs from the local one or its sid is not
	/// above the stored floor. The floor then becomes NetLayer.SessionId. Sub weapon types adjust
	/// the sub weapon; the rest adjust the current weapon, plus advNum for adv types.
	/// </summary>
	internal void OnData_FixBullet(toc_fight_fixbullet proto)
	{
		if (proto.weaponVer != serverData.weaponVer)
		{
			return;
		}
        
        if (proto.sid <= m_fixBulletTime)
            return;            

        m_fixBulletTime = NetLayer.SessionId;

        WeaponBase weapon = null;
		if( WeaponAtkTypeUtil.IsSubWeaponType(proto.atkType) )
		{
            weapon = m_kWeaponMgr.subWeapon;
            if (weapon == null)
                return;
            
			weapon.ammoNumInClip += proto.bulletCountD;
            weapon.UpdateAmmoInfo();
            Logger.Log("OnData_FixBullet SubWeapon atkType=" + proto.atkType + "  ammoNumInClip=" + weapon.ammoNumInClip + "  bulletCountD=" + proto.bulletCountD + "   weapon.advNum=" + weapon.advNum + "  proto.relyBulletCountD=" + proto.relyBulletCountD);
		}
		else
		{
			weapon = m_kWeaponMgr.curWeapon;
            if (weapon == null)
                return;

			weapon.ammoNumInClip += proto.bulletCountD;
			if( WeaponAtkTypeUtil.IsAdvWeaponType( proto.atkType ) )
				weapon.advNum += proto.relyBulletCountD;

            weapon.UpdateAmmoInfo();
            Logger.Log("OnData_FixBullet MainWeapon atkType=" + proto.atkType + "  ammoNumInClip=" + weapon.ammoNumInClip + "  bulletCountD=" + proto.bulletCountD + "   weapon.advNum=" + weapon.advNum + "  proto.relyBulletCountD=" + proto.relyBulletCountD);
        }

    }

    #region 开火与开火类型

    /// <summary>
    /// Clears the fire status and recoil application. Continuous-fire weapons also turn off the
    /// strafeFire animator flag.
    /// </summary>
    public override void StopFire()
    {
        status.fire = false;

        if (m_kMPCS != null)
        {
            m_kMPCS.apply = false;
        }

        if (curWeapon != null && curWeapon.curFireType == FireType.FIRE_CONTINUOUS)
        {
            m_kPlayerAniController.SetBool("strafeFire", false);
        }
    }

    #endregion

    #region 换弹相关
    public override void OnReload_Begin()
    {
		AudioManager.PlayFightUIVoice("reloading",true,1f);
    }

    public override void OnReload_NoAmmo()
    {
    }

    public override void OnReload_AmmoFull()
    {
    }
    public void CancleReloadAmmo()
    {
    }
    /// <summary>
    /// If the fire button is still held when the reload finishes, firing restarts through the input
    /// event.
    /// </summary>
    public override void OnReloadAmmoComplete()
    {
        base.OnReloadAmmoComplete();

        if (released)
            return;

        if (PanelBattle.IsShootDown)
        {
            GameDispatcher.Dispatch<bool>("input_fire_start", true);
        }
    }

    #endregion

    public void SwitchDefaultWeapon(bool sameSwitch)
	{
        // Reselects the server's current weapon without sending a message. sameSwitch forces the
        // switch even when that weapon is already held.
        SwitchWeapon (serverData.curWeapon.ToString (), false, sameSwitch);
    }

    /// <summary>
    /// Returns false when dead, without an active model, or when the base switch fails. It returns
    /// true at once when the weapon is already held and sameSwitch is false. On success it marks
    /// switching, queues sway clips, and completes after the weapon's SwitchTime, or at once when
    /// SwitchTime is 0 or less.
    /// </summary>
    public override bool SwitchWeapon(string strWeaponID, bool bSendMsg, bool sameSwitch = false, bool delaySendMsg = true)
    {
        if (!alive)
            return false;
        if (m_kGo == null || m_kGo.activeSelf == false)
            return false;

        if (!sameSwitch && curWeapon!= null &&  curWeapon.weaponId == strWeaponID) {
			return true;
		}

        if (!base.SwitchWeapon(strWeaponID, bSendMsg, sameSwitch, true))
        {
            return false;
        }

        status.switchWeapon = true;
		AddMainPlayerCameraWalkAni();

		UpdateMoveSpeed();

		if (m_iSwitchTimer != -1)
		{
			TimerManager.RemoveTimeOut(m_iSwitchTimer);
			m_iSwitchTimer = -1;
		}
        if (m_kWeaponMgr.curWeapon.weaponConfigLine.SwitchTime > 0)
        {
            m_iSwitchTimer = TimerManager.SetTimeOut(m_kWeaponMgr.curWeapon.weaponConfigLine.SwitchTime, SwitchWeaponComplete);
        }
        else
        {
            SwitchWeaponComplete();
        }
        // With delaySendMsg, the first switch sends now and opens a window. A later switch inside
        // it replaces the pending timer with one that sends the weapon held when it fires. For
        // example, if A sends now and then B and C follow within the window, only C is sent.
        if (bSendMsg)
        {
            if (delaySendMsg)
            {
                if (m_iSwitchSendProtoTimer != -1)
                {
                    TimerManager.RemoveTimeOut(m_iSwitchSendProtoTimer);
                    m_iSwitchSendProtoTimer = TimerManager.SetTimeOut(GameSetting.PLAYER_SWITCHWEAPON_SEND_PROTO_INTERVAL, () =>
                    {
                        if (!released && alive && m_kWeaponMgr.curWeapon != null)
                            SendSwitchWeaponMsg(curWeapon.weaponConfigLine.SubType, curWeapon.atkType);
                    });
                }
                else
                {
                    SendSwitchWeaponMsg(curWeapon.weaponConfigLine.SubType, curWeapon.atkType);
                    m_iSwitchSendProtoTimer = TimerManager.SetTimeOut(GameSetting.PLAYER_SWITCHWEAPON_SEND_PROTO_INTERVAL, () =>
                    {
                        m_iSwitchSendProtoTimer = -1;
                    });
                }
            }
            else
            {
                if (!released && alive)
                    SendSwitchWeaponMsg(curWeapon.weaponConfigLine.SubType, curWeapon.atkType);
            }
        }

        var weapon = m_kWeaponMgr.curWeapon;

        // The gun list UI gets the new weapon id whether or not a message was sent.
        GameDispatcher.Dispatch<string>("ui_update_gunlist", weapon.weaponId);

        return true;
    }

	public bool SwitchGrenade()
	{
        // Refuses only when local data exists and has no ammo. The switch message is sent at once,
        // without the delay window.
        LocalWeaponData data = localPlayerData.GetData(serverData.grenadeID);
        if (data != null && !data.hasAmmo)
            return false;

        return SwitchWeapon(serverData.grenadeID.ToString(), true, false, false);
	}

    public bool SwitchFlashBomb()
    {
        LocalWeaponData data = localPlayerData.GetData(serverData.flashBombID);
        if (data != null && !data.hasAmmo)
            return false;

        return SwitchWeapon(serverData.flashBombID.ToString(), true, false, false);
    }

    /// <summary>
    /// Skipped if the player was released, died or lost its weapon before the timer fired.
    /// Otherwise it ends the switch, refreshes ammo and resumes firing if the button is held.
    /// </summary>
    public virtual void SwitchWeaponComplete()
    {
        if (released || !alive || curWeapon == null)
            return;

        m_iSwitchTimer = -1;
        status.switchWeapon = false;
        curWeapon.UpdateAmmoInfo();

		if (subWeapon != null) {
            subWeapon.UpdateAmmoInfo();
        }

		if (PanelBattle.IsShootDown)
		{
			GameDispatcher.Dispatch<bool>("input_fire_start", true);
		}
    }

    /// <summary>
    /// A non-zero MPRadius in role config overrides the base radius; GetPlayerCenter does the same
    /// with a non-zero MPCenter.
    /// </summary>
    public override float GetPlayerRadius()
    {
        if (m_configData != null && m_configData.MPRadius != 0)
            return m_configData.MPRadius;

        return base.GetPlayerRadius();
    }

    public override Vector3 GetPlayerCenter()
    {
        if (m_configData != null && m_configData.MPCenter != Vector3.zero)
            return m_configData.MPCenter;

        return base.GetPlayerCenter();
    }

    /// <summary>
    /// Sets every freeze-related restriction to the same value; ForbidMove and ForbidFire write
    /// only their "base" key. With isSetSlot, freezing saves the scene camera slot's world position
    /// and rotation, and unfreezing puts them back.
    /// </summary>
    public void SetFreeze(bool isFreeze, bool isSetSlot = false)
    {
        IsFrezee = isFreeze;
        ForbidGravity = isFreeze;
        ForbidMove = isFreeze;
        ForbidLookAround = isFreeze;
        ForbidJump = isFreeze;
        ForbidFire = isFreeze;
        
        if (isSetSlot)
        {
            if (isFreeze)
            {
                m_vecSceneCamSlotFrezeePos = sceneCameraSlot.position;
                m_vceSceneCamSlotFrezeeRot = sceneCameraSlot.eulerAngles;
            }
            else
            {
                sceneCameraSlot.position = m_vecSceneCamSlotFrezeePos;
                sceneCameraSlot.eulerAngles = m_vceSceneCamSlotFrezeeRot;
            }
        }
        
        GameDispatcher.Dispatch<bool>("mainplayer_setfreeze", isFreeze);
    }

    /// <summary>
    /// Always saves or restores the camera slot, then raises the matching UI event.
    /// </summary>
    public void SetHideView(bool isHide)
    {
        if (isHide)
        {
            SetFreeze(true, true);
            GameDispatcher.Dispatch("ui_hide_chage_view");
        }
        else
        {
            SetFreeze(false, true);
            GameDispatcher.Dispatch("player_hide_switch_back");
        }
    }

    /// <summary>
    /// State 1 clears buffs and skills, refreshes the weapon skill UI outside survival modes, and
    /// ends any watch or free view. State 2 stops camera shake.
    /// </summary>
    protected override void OnUpdateBattleState(SBattleState data)
    {
		if (data == null)
			return;
		m_iOldState = -1;
        if (data.state == 1)
        {
            if (buffManager != null)
                buffManager.RemoveAllBuff();
			
			if (m_skillMgr != null)
				m_skillMgr.RemoveAll();

            if (!WorldManager.singleton.isSurvivalTypeModeOpen)
                GameDispatcher.Dispatch<bool>("ui_refresh_weapon_skill", true);

            if (FPWatchPlayer.singleton != null && FPWatchPlayer.singleton.isWatching)
            {
                FPWatchPlayer.singleton.EndWatch();
            }

            if (FreeViewPlayer.singleton != null && FreeViewPlayer.singleton.isRuning)
            {
                FreeViewPlayer.singleton.Stop();
                GameDispatcher.Dispatch("ui_reset_watch_type");
            }
        }
        else if (data.state == 2)
        {
            if(SceneCamera.singleton != null) {
                SceneCamera.singleton.StopShake();
            }
        }
    }

    /// <summary>
    /// Only the scene camera slot height changes here, as the standing slot Y times scale; it skips
    /// DMM models and missing models.
    /// </summary>
    public override void SetScale(float scale)
    {
        if (gameObject != null)
        {
            if (m_iModelType != GameConst.ROLE_TYPE_DMM)
            {
                Vector3 localPos = m_transSceneCameraSlot.localPosition;
                localPos.y = m_fSceneCameraSlotLocalY * scale;
                m_transSceneCameraSlot.localPosition = localPos;
            }
        }
    }

    /// <summary>
    /// Standing local Y of the scene camera slot, captured in SetGO.
    /// </summary>
    EptFloat m_fSceneCameraSlotLocalY = 0f;

    /// <summary>
    /// Stores the new base, then applies it with a multiplier of 1.
    /// </summary>
    public override void SetFov(float fov)
    {
        m_sceneFov = fov;
        SetSceneFov(1.0f);
    }

    public float SceneFov
    {
        get
        {
            return m_sceneFov;
        }
    }

    /// <summary>
    /// A fixed constant, independent of role or weapon.
    /// </summary>
    public float MainFov
    {
        get
        {
            return GameSetting.FOV_MAINPLAYER_CAMERA;
        }
    }

    /// <summary>
    /// Position and Euler angles from the last sent move; IsPosInfoChanged compares against them.
    /// </summary>
    Vector3 m_vec3PosLastSend;
    Vector3 m_vec3AngleLastSend;

    //other
    bool m_bChangeModel = false;
	bool m_bReplaySwitchWeapon = false;
    /// <summary>
    /// Real time of the last move message; SendPos and SendJumpMsg both update it.
    /// </summary>
    float m_sendPosTime = 0.0f;
    /// <summary>
    /// Real time the player was first seen idle, or -1 when not idle.
    /// </summary>
    float m_motionlessTime = -1.0f;
    bool m_bStopSendPos = false;

    /// <summary>
    /// Activity tracking for the kick-out manager. These calls do nothing after Release drops it,
    /// and the getters then return 0 or ActionType.NONE.
    /// </summary>
    public void SetLastAction(ActionType lastActionType)
    {
        if (m_kKOMgr != null)
            m_kKOMgr.SetLastAction(lastActionType);
    }

    public void SetLastAttack()
    {
        if (m_kKOMgr != null)
            m_kKOMgr.SetLastAttack();
    }

    public float GetLastActionTime()
    {
        if (m_kKOMgr != null)
            return m_kKOMgr.lastTime;
        return 0;
    }

    public ActionType GetLastActionType()
    {
        if (m_kKOMgr != null)
            return m_kKOMgr.lastActionType;
        return ActionType.NONE;
    }

    /// <summary>
    /// After the base caching, and unless the whole object is being released, it turns off the
    /// weapon camera when no model is current. It then stores the instance in PlayerManager under
    /// name plus "MP".
    /// </summary>
    protected override void CacheGO(GameObject go)
    {
        if (go == null)
            return;

        base.CacheGO(go);

        if (m_bReleaseGO)
            return;

        if (m_kGo == null)
        {
            EnableMainPlayerCamera(false);
        }

        PlayerManager.CacheGO(go.name + "MP", go);
    }

    protected override GameObject GetCacheGO(string name)
    {
        // Uses the same name plus "MP" key that CacheGO writes.
        return PlayerManager.GetGO(name + "MP");
    }

    public static void ReleaseCacheGO()
    {

    }
}
