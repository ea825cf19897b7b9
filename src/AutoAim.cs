/*
 * Keeps the local player's aim-assist state in static fields and turns the player and camera
 * toward a chosen enemy. AutoAimTargetRayTest picks the lock target from a ray through the screen
 * centre, and Update advances the trace and cooldown timers. AutoBattleAim and LookFollow then
 * call DoAutoAim, which rotates gradually once the aim has been off target for a delay. Init must
 * run first, because it caches the camera that the ray and screen-position helpers read.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public static class AutoAim
{
	/// <summary>
	/// Also needs the battle parameter "AutoAim" to be exactly 1, so an unset or other value turns
	/// the feature off.
	/// </summary>
	public static bool	IsCanAutoAim {
		get {
			return m_enable && !IsSpecialWeapon && !IsSpecialGameRule && GlobalBattleParams.singleton.GetBattleParam("AutoAim") == 1f;
		}
	}

	public static bool	Enable {
		get {
			return m_enable;
		}
		set {
			m_enable = value;
		}
	}

	public static bool	IsLockTarget {
		get {
			return AutoAimTarget != null;
		}
	}
	
	/// <summary>
	/// The delay is only above zero while DoAutoAim is correcting a mismatch, so this reads as
	/// "currently pulling the aim".
	/// </summary>
	public static bool	IsAutoAiming {
		get {
			return (m_fAimBackCenterDelay>0.0f);
		}
	}

	/// <summary>
	/// True when no cooldown is pending, or when one is pending but the player has not given input
	/// since it started, because the cooldown only counts down after input.
	/// </summary>
	private static bool IsNotCding {
		get {
			return (m_cdTime <= 0.0f) || (m_cdTime > 0.0f && !m_operated);
		}
	}

	private static bool IsSpecialWeapon {
		get {
			if (MainPlayer.singleton == null)
				return false;
			WeaponBase weapon = MainPlayer.singleton.curWeapon;
			// && binds tighter than ||, so grenades are always excluded, and knives or paws only
			// when the weapon forbids auto aim, or in camp 3 when "ZombieAutoAim" is 0.
			return (weapon is WeaponGrenade) || ((weapon is WeaponKnife) || (weapon is WeaponPaw)) && (!weapon.canAutoAim || MainPlayer.singleton.Camp == 3 && GlobalBattleParams.singleton.GetBattleParam("ZombieAutoAim") == 0.0f);
		}
	}

	private static bool IsSpecialGameRule {
		get {
			return WorldManager.singleton.CheckGameTags(new string[] { "hide" });
		}
	}

	private static bool IsRecoil {
		get {
			if (MainPlayer.singleton == null || MainPlayer.singleton.curWeapon == null || MainPlayer.singleton.curWeapon.weaponSpread == null)
				return false;
			return MainPlayer.singleton.curWeapon.weaponSpread.IsRecoil();
		}
	}

	private static bool IsOperation {
		get {
			// The panel is looked up lazily and cached; Init and Clear null it so the next
			// battle's panel is fetched.
			if (m_panelBattle == null) {
				m_panelBattle = UIManager.GetPanel<PanelBattle>();
			}
			return m_panelBattle != null && m_panelBattle.IsOperation();
		}
	}
	
	//是否开启自动瞄准
	private static bool m_enable = true;

	//自动瞄准的目标对象

	//战斗自动瞄准的目标对象
	private static Transform m_autoBattleTarget;
	//战斗自动瞄准的目标对象 头
	private static Transform m_autoBattleTargetHead;
	//战斗自动瞄准的目标对象 臀部
	private static Transform m_autoBattleTargetPelvis;

	//手动自动瞄准的目标对象
	private static Transform m_autoAimTarget;
	//自动瞄准的目标对象 头
	private static Transform m_autoAimTargetHead;
	//自动瞄准的目标对象 臀部
	private static Transform m_autoAimTargetPelvis;
	//镜头
	private static Camera m_cameraScene;
	
	/// <summary>
	/// Camera is cached here, so TargetScreenPos, AutoAimTargetRay and ScreenCenterRay fail until
	/// Init has run.
	/// </summary>
	public static void Init()
	{
		m_cameraScene = SceneCamera.singleton.camera;
		m_panelBattle = null;
		SetCurAimPos(Vector2.zero);
	}
	public static void Clear()
	{
		m_panelBattle = null;
		m_cameraScene = null;
		AutoAimTarget = null;
	}

	/// <summary>
	/// When auto aiming stops, the trace window starts from config; a configured trace time of zero
	/// skips straight to the cooldown.
	/// </summary>
	private static void ResetAimingTime() {
		m_aimingTime = ConfigManager.GetConfig<ConfigRoleConst>().m_dataArr[0].autoAimTraceTime;
		if (m_aimingTime == 0.0f) {
			ResetCdTime();
		}
	}
	
	/// <summary>
	/// A new positive cooldown waits for fresh player input before it counts down, because Update
	/// only decrements it while m_operated is true.
	/// </summary>
	private static void ResetCdTime() {
		m_cdTime = ConfigManager.GetConfig<ConfigRoleConst>().m_dataArr[0].autoAimCoolDownTime;
		if (m_cdTime > 0.0f) {
			m_operated = false;
		}
	}

	/// <summary>
	/// Stores an offset from the screen centre as an absolute screen point; GetCurAimPos reverses
	/// the same shift.
	/// </summary>
	private static void SetCurAimPos(Vector2 aimUIPos)
	{
		m_curAimPos = aimUIPos + new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
	}

	public static Vector2 GetCurAimPos() {
		return m_curAimPos - new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
	}
	
	public static Ray CurAimRay {
		get {
			return SceneCamera.singleton.camera.ScreenPointToRay(m_curAimPos);
		}
	}
	
	public static Ray AutoAimTargetRay {
		get {
			return m_cameraScene.ScreenPointToRay(TargetScreenPos);
		}
	}
	
	public static Ray ScreenCenterRay {
		get {
			return m_cameraScene.ScreenPointToRay(new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0.0f));
		}
	}
	
	public static Vector2 CrossHairUIPos {
		get {
			return ((Vector2)(TargetScreenPos) - new Vector2(Screen.width * 0.5f, Screen.height * 0.5f));
		}
	}
	//准心当前位置
	private static Vector2 m_curAimPos;

	//AutoAssist专用的自动瞄准对象
	public static Transform AutoBattleTarget
	{
		get {
			return m_autoBattleTarget;
		}
		set {
			// Head and hip bones are only searched when the target changes; TargetHeadPosition and
			// TargetPelvisPosition assume both were found.
			if (value != m_autoBattleTarget)
			{
				if (value == null) {
					m_autoBattleTargetHead = null;
					m_autoBattleTargetPelvis = null;
				} else {
					m_autoBattleTargetHead = GameObjectHelper.FindChildByTraverse(value, "Bip_Head", false);
					m_autoBattleTargetPelvis = GameObjectHelper.FindChildByTraverse(value, "Bip_Hips", false);
				}
			}

			m_autoBattleTarget = value;
		}
	}

	public static Transform AutoAimTarget  {
		get {
			return m_autoAimTarget;
		}
		set {
			if (value != m_autoAimTarget) {
				if (value == null) {
					m_autoAimTargetHead = null;
					m_autoAimTargetPelvis = null;
				} else {
					m_autoAimTargetHead = GameObjectHelper.FindChildByTraverse(value, "Bip_Head", false);
					m_autoAimTargetPelvis = GameObjectHelper.FindChildByTraverse(value, "Bip_Hips", false);
				}
			}

			m_autoAimTarget = value;
		}
	}

	//被瞄点偏移
	private static Vector3 TargetHeadPosition {
		get {
			return m_autoAimTargetHead.position + new Vector3(0.0f, -0.12f, 0.0f);
		}
	}
	
	private static Vector3 TargetPelvisPosition {
		get {
			return m_autoAimTargetPelvis.position + new Vector3(0.0f, -0.08f, 0.0f);
		}
	}
	
	/// <summary>
	/// Without a target this returns the screen centre. With one, it returns the point on the
	/// screen line from hips to head that is level with the crosshair, or under recoil the head's x
	/// at centre height.
	/// </summary>
	public static Vector3 TargetScreenPos {
		get {
			if (m_autoAimTarget != null)
			{
				Vector3 def = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f);
				Vector3 head = m_cameraScene.WorldToScreenPoint(TargetHeadPosition);
				Vector3 pelvis = m_cameraScene.WorldToScreenPoint(TargetPelvisPosition);
				Vector3 target;
				target = new Vector3();
				if (m_enable && IsRecoil) {
					target.y = def.y;
					target.x = head.x;
					target.z = head.z;
				} else {
					// Example: pelvis.y 300, head.y 500, centre y 360 gives a fraction of 0.3, so
					// x lies 30% of the way from the pelvis x to the head x.
					target.y = Mathf.Clamp(def.y, (float)pelvis.y, (float)head.y);
					target.x = Mathf.Lerp((float)pelvis.x, (float)head.x, (target.y - (float)pelvis.y) / ((float)head.y - (float)pelvis.y));
					target.z = Mathf.Lerp((float)pelvis.z, (float)head.z, (target.y - (float)pelvis.y) / ((float)head.y - (float)pelvis.y));
				}
				// A negative z means the point is behind the camera, where the projected x is
				// mirrored, so it is flipped back.
				if (target.z < 0.0f) {
					target.x = -target.x;
				}
				return target;
			}
			return new Vector3(Screen.width * 0.5f, Screen.height * 0.5f);
		}
	}
	
	private static List<Transform> m_autoTargetList = new List<Transform>(10);

	//不断试探合适的自动瞄准目标
	public static void AutoAimTargetRayTest()
	{
		RaycastHit[] raycastResultArr = null;
		if (IsCanAutoAim) {
			// Only targets crossed by the ray through the screen centre are candidates, up to 1000
			// units away.
			raycastResultArr = Physics.RaycastAll(AutoAim.ScreenCenterRay, 1000f, GameSetting.LAYER_MASK_AUTOTARGET);
		}
		if (raycastResultArr != null && raycastResultArr.Length > 0)
		{
			int i;
			// The list is reused across calls: every entry is cleared, then the first count slots
			// are filled with each hit's root transform.
			for (i = 0; i < m_autoTargetList.Count; ++i) {
				m_autoTargetList[i] = null;
			}
			int count = raycastResultArr.Length;
			for (i = 0; i < raycastResultArr.Length; ++i) {
				if (i >= m_autoTargetList.Count) {
					m_autoTargetList.Add(raycastResultArr[i].transform.root);
				} else {
					m_autoTargetList[i] = raycastResultArr[i].transform.root;
				}
			}
			// Index 0 is the default without being validated; a later hit replaces it only if it
			// is a valid target closer to the centre horizontally.
			int closestTargetIndex = 0;
			Vector3 closestTargetPosition = m_cameraScene.WorldToScreenPoint(m_autoTargetList[0].position);
			for (i = 1; i < count; ++i) {
				Transform target = m_autoTargetList[i].root;
				Vector3 position = m_cameraScene.WorldToScreenPoint(target.position);
				if (Mathf.Abs(position.x - Screen.width * 0.5f) < Mathf.Abs(closestTargetPosition.x - Screen.width * 0.5f) && AutoAim.IsAutoAimTarget(target)) {
					closestTargetIndex = i;
					closestTargetPosition = position;
				}
			}
			// Index 0 still needs its own validity check here. Switching to a different target
			// clears the cooldown so the new lock is pulled at once.
			if (closestTargetIndex > 0 || AutoAim.IsAutoAimTarget(m_autoTargetList[closestTargetIndex])) {
				if (m_autoTargetList[closestTargetIndex] != AutoAimTarget) {
					m_cdTime = 0.0f;
					m_operated = false;
				}
				AutoAimTarget = m_autoTargetList[closestTargetIndex];
				return;
			}
		}
		AutoAimTarget = null;
	}
	
	public static bool IsAutoAimTarget(Transform target)
	{
		GameObject gameobject = target.gameObject as GameObject;
		// The root GameObject's hash code is the key used to find the matching player.
		BasePlayer bp = WorldManager.singleton.GetPlayerWithGOHash(gameobject.GetHashCode());
		return IsAutoAimTarget(bp);
	}
	
	public static bool IsAutoAimTarget(BasePlayer bpTarget)
	{
		Vector3 posCamera = MainPlayer.singleton.sceneCameraSlot.position;
		
		if (bpTarget != null &&
		    bpTarget.serverData != null &&
		    bpTarget.alive &&
		    !bpTarget.status.god &&
		    bpTarget.isVisible &&
		    MainPlayer.singleton.IsEnemy(bpTarget) &&
			MainPlayer.singleton.IsAutoAimTarget(bpTarget)) {
			// A target counts if either its head or its centre can be seen from the camera slot
			// through the building layer.
			bool success = !Physics.Linecast(posCamera, bpTarget.headPos, GameSetting.LAYER_MASK_BUILDING) || !Physics.Linecast(posCamera, bpTarget.centerPos, GameSetting.LAYER_MASK_BUILDING);
			return success;
		}
		return false;
	}

	public static void Update()
	{
		if (!UIManager.IsBattle() || MainPlayer.singleton == null)  {
			return;
		}
		
		// The aim point is reset to the screen centre every battle frame.
		SetCurAimPos(Vector2.zero);

		// When the trace window runs out, the cooldown starts.
		if (m_aimingTime > 0) {
			m_aimingTime -= Time.deltaTime;
			if (m_aimingTime <= 0) {
				m_aimingTime = 0;
				ResetCdTime();
			}
		}

		if (m_cdTime > 0) {
			if (m_operated) {
				m_cdTime -= Time.deltaTime;
				if (m_cdTime <= 0) {
					m_cdTime = 0;
				}
			} else if (IsOperation) {
				m_operated = true;
			}
		}

		// On the frame auto aiming stops, the trace timer restarts.
		if (!IsAutoAiming && m_lastIsAutoAiming) {
			ResetAimingTime();
		}
		m_lastIsAutoAiming = IsAutoAiming;
	}
	
	private static PanelBattle m_panelBattle;
	
	private static bool m_lastIsAutoAiming;

	private static bool m_operated = false;

	public static void DoAutoAim(Transform target, bool isAutoBattle) {
		if (target != null) {
			MainPlayer mainPlayer = MainPlayer.singleton;
			// In auto battle the aim is straight at the target's hips; otherwise it follows the
			// ray through TargetScreenPos.
			Vector3 eularAngles = Quaternion.LookRotation(isAutoBattle ? (m_autoBattleTargetPelvis.position - mainPlayer.sceneCameraSlot.position).normalized : AutoAim.AutoAimTargetRay.direction).eulerAngles;
			Vector3 playerEularAngles = mainPlayer.transform.localEulerAngles;
			Vector3 playerCameraEulerAngles = mainPlayer.sceneCameraSlot.localEulerAngles;
			// Yaw is compared against the player body and pitch against the camera slot, since
			// each turns only about that axis.
			float deltaPlayer = Mathf.Abs(playerEularAngles.y - eularAngles.y);
			float deltaCamera = Mathf.Abs(playerCameraEulerAngles.x - eularAngles.x);
			// Differences under 0.1 degrees count as aligned and reset the delay, which ends
			// IsAutoAiming.
			if (deltaPlayer > 0.1f || deltaCamera > 0.1f) {
				m_fAimBackCenterDelay += Time.deltaTime;
				if (IsOperation) {
					// Player input restarts the acceleration timer that getBackCenterStep reads.
					m_fAimTime = 0;
				} else {
					m_fAimTime += Time.deltaTime;
				}
				// Turning only begins after the mismatch has lasted the configured delay.
				if (m_fAimBackCenterDelay >= GameSetting.PLAYER_AIM_BACK_CENTER_DELAY) {
					float speed = getBackCenterStep();
					if (deltaPlayer > 0.1f) {
						playerEularAngles.y = eularAngles.y;
						Quaternion auxiliaryRot = Quaternion.Euler(playerEularAngles);
						mainPlayer.transform.localRotation = Quaternion.RotateTowards(mainPlayer.transform.localRotation, auxiliaryRot, speed);
					}
					// Yaw is always corrected, but outside auto battle pitch waits while the
					// weapon is recoiling or a cooldown is running.
					if (deltaCamera > 0.1f && (isAutoBattle || (!IsRecoil && IsNotCding))) {
						playerCameraEulerAngles.x = eularAngles.x;
						mainPlayer.sceneCameraSlot.localRotation = Quaternion.RotateTowards(mainPlayer.sceneCameraSlot.localRotation, Quaternion.Euler(playerCameraEulerAngles), speed);
					}
				}
			} else {
				m_fAimBackCenterDelay = 0.0f;
			}
		} else {
			m_fAimBackCenterDelay = 0.0f;
		}
	}

	private static float getBackCenterStep() {
		if (IsOperation) {
			return GameSetting.PLAYER_AIM_OPERATION_SPEED * Time.deltaTime;
		} else {
			// Speed holds at the initial value for the keep time, then grows by the acceleration
			// per second up to the maximum; with init 30, acc 60, keep 0.2 and aim time 0.7, speed
			// is 30 + 0.5*60 = 60.
			float keepTime = Mathf.Max(m_fAimTime - GameSetting.PLAYER_AIM_BACK_KEEP_INIT_SPEED_TIME, 0.0f);
			float speed = Mathf.Min(GameSetting.PLAYER_AIM_BACK_CENTER_INIT_SPEED + keepTime*GameSetting.PLAYER_AIM_BACK_CENTER_ACC, GameSetting.PLAYER_AIM_BACK_CENTER_MAX_SPEED);
			float step = (m_enable ? speed : GameSetting.PLAYER_AIM_ROTATE_SPEED) * Time.deltaTime;
			if(MainPlayer.singleton != null)
			{
				WeaponGun cur = MainPlayer.singleton.curWeapon as WeaponGun;
				if(cur != null && cur.isZoom)
				{
					// A zoomed scope divides the step by its zoom factor, so turning looks equally
					// fast through the scope.
					step /= cur.weaponConfigLine.ZoomFactor;
				}
			}
			return step;
		}
	}

	public static void AutoBattleAim()
	{
		// A battle target takes priority, and the delay is only cleared when neither target is
		// set.
		if (AutoBattleTarget != null) {
			DoAutoAim(AutoBattleTarget, true);
		}
		else if (AutoAimTarget == null)
		{
			m_fAimBackCenterDelay = 0.0f;
		}
	}
	
	public static void LookFollow()
	{
		// Does nothing while a battle target exists, so the two aim paths never both turn the
		// player in one frame.
		if (AutoBattleTarget == null) {
			if (AutoAimTarget != null) {
				DoAutoAim(AutoAimTarget, false);
			}
			else
			{
				m_fAimBackCenterDelay = 0.0f;
			}
		}
	}
	//回正到屏幕正中间 如果自动瞄准到对象才抬起鼠标 这段时间内维持自动瞄准
	private static float m_fAimBackCenterDelay;

	private static float m_aimingTime;
	private static float m_cdTime;
	
	private static float m_fAimTime;
	
}
