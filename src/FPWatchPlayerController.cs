/*
 * Drives the camera of a watched first-person player each frame. It swaps the camera's walk and
 * idle sway animations depending on whether the player is moving and whether it is firing,
 * reloading or switching weapons. It eases the camera slot's pitch toward a target. It also
 * periodically raycasts along the aim ray to show or cancel the aimed player's name in the UI.
 * BindPlayer must run first, because it caches the player and camera slot that Update and
 * SetPitchAngle use. SetPitchAngle only sets the target and speed, and Update applies the rotation
 * over later frames.
 */
using UnityEngine;

/// <summary>
/// 第一人称观察视角玩家控制者
/// </summary>

public class FPWatchPlayerController : BasePlayerController
{
	/// <summary>
	/// Set by BindPlayer and cleared by Release; while it is null, Update returns at once.
	/// </summary>
	protected FPWatchPlayer m_kPlayer;
	public override void Release ()
	{
		m_kPlayer = null;
	}
	public override void BindPlayer (BasePlayer kBP)
	{
		base.BindPlayer (kBP);
		this.m_kPlayer = kBP as FPWatchPlayer;
		// kBP must be an FPWatchPlayer: the as cast gives null otherwise, and this access throws.
		m_transSceneCameraSlot = m_kPlayer.sceneCameraSlot;
	}

	/// <summary>
	/// 准心射线检测计时
	/// </summary>
	private EptFloat m_fAimPointRayTestTick = (EptFloat)0f;

	/// <summary>
	/// Signed degrees that Update steps toward; m_pitchSpeed is in degrees per second.
	/// </summary>
	private float m_targetPitchAngle;
	private float m_pitchSpeed;
	/// <summary>
	/// Only Update writes this, and it is never read back from the transform, so it holds the last
	/// pitch Update applied, starting at 0.
	/// </summary>
	private float m_curPitchAngle;
	private Transform m_transSceneCameraSlot;

	/// <summary>
	/// 逻辑帧
	/// 1）相机晃动动画切换
	/// 2）俯仰角逐渐转向目标角度
	/// 3）准心射线检测调度
	/// </summary>
	protected override void Update ()
	{
		if(m_kPlayer == null)
		{
			return;
		}
		// smoothDeltaTime feeds only the raycast timer; the pitch easing below uses deltaTime.
		float fSec = Time.smoothDeltaTime;
		PlayerStatus statusTemp = m_kPlayer.status;

		// While any action is running, the sway for the current move state is stopped; otherwise
		// it is started. The playing flags make Play and Stop fire only on a change, not every
		// frame.
		if(statusTemp.fire || statusTemp.reload || statusTemp.switchWeapon)
		{
			// 如果当前处于移动动画播放中
			if(statusTemp.move && m_kPlayer.cameraMoveAniPlaing)
			{
				// 停止相机移动晃动动画
				m_kPlayer.StopCameraWalkAni();
			}

			// 如果当前处于静止动画播放中
			if(!statusTemp.move && m_kPlayer.cameraIdleAniPlaying)
			{
				// 停止相机静止晃动动画
				m_kPlayer.StopCameraIdleAni();
			}
		}
		else
		{
			// 如果当前处于移动状态
			if(statusTemp.move && !m_kPlayer.cameraMoveAniPlaing)
			{
				// 播放相机移动晃动动画
				m_kPlayer.PlayCameraWalkAni();
			}

			// 如果当前处于静止状态
			if(!statusTemp.move && !m_kPlayer.cameraIdleAniPlaying)
			{
				// 播放相机静止晃动动画
				m_kPlayer.PlayCameraIdleAni();
			}
		}

		if(m_curPitchAngle != m_targetPitchAngle )
		{
			float fTag = m_targetPitchAngle > m_curPitchAngle? 1 : -1;
			m_curPitchAngle  += Time.deltaTime * m_pitchSpeed * fTag;
			// Clamps overshoot. For example, current 10, target 12, speed 40 and deltaTime 0.1
			// give 14, which snaps to 12. With speed at float.MaxValue, a single frame overshoots
			// and snaps.
			if((fTag == 1f && m_curPitchAngle >= m_targetPitchAngle) || (fTag == -1f && m_curPitchAngle <= m_targetPitchAngle))
			{
				m_curPitchAngle = m_targetPitchAngle;
			}
			// Only the X angle is replaced; Y and Z are copied from the current transform.
			m_transSceneCameraSlot.localEulerAngles = new Vector3(m_curPitchAngle, m_transSceneCameraSlot.localEulerAngles.y, m_transSceneCameraSlot.localEulerAngles.z);
		}

		// 准心射线检测调度
		m_fAimPointRayTestTick = (EptFloat)(m_fAimPointRayTestTick + fSec);
		// The tick is reset to zero rather than reduced by the interval, so any leftover time past
		// the interval is dropped.
		if(m_fAimPointRayTestTick >= GameSetting.AIM_POINT_RAYTEST_INTERVAL)
		{	
			m_fAimPointRayTestTick = (EptFloat)0f;

			// In hide mode the timer still resets, but no name is shown or cancelled.
			if(!WorldManager.singleton.isHideModeOpen)
			{
				AimPointRayTest();
			}
		}
	}

	/// <summary>
	/// 准星瞄准玩家射线检测
	/// </summary>
	private void AimPointRayTest()
	{
		// 射线
		Ray aimerRay = AutoAim.CurAimRay;
		RaycastHit infoTemp;
		// Only other players, DMM players and buildings can be hit within 1000 units; a building
		// hit finds no player and falls through to the cancel event.
		if(Physics.Raycast(aimerRay, out infoTemp, 1000,
		                   GameSetting.LAYER_MASK_OTHER_PLAYER
		                   | GameSetting.LAYER_MASK_BUILDING
		                   | GameSetting.LAYER_MASK_DMM_PLAYER))
		{
			GameObject goHit = null;

			Transform trans = infoTemp.collider.transform.root;
            if(trans != null)
            {
                goHit = trans.gameObject;
            }
            else
            {
                goHit = infoTemp.collider.gameObject;
            }

			// Players are looked up by the hash code of the hit collider's root object.
			BasePlayer bp = WorldManager.singleton.GetPlayerWithGOHash(goHit.GetHashCode());
			// Only a live, visible player with server data shows its name, with a flag telling the
			// UI whether it is an enemy; the return skips the cancel event.
			if(bp != null && bp.serverData != null && bp.alive && bp.isVisible)
			{
				GameDispatcher.Dispatch<BasePlayer, bool>("ui_show_aim_player_name", bp, m_kPlayer.IsEnemy(bp));
				return;
			}
		}
		// 取消显示瞄准的玩家昵称
		GameDispatcher.Dispatch("ui_cancel_aim_player_name");
	}
	public override void StartJump ()
	{
		this.m_kPlayer.status.jump = true;
		this.jumpStatus = 1;
	}
	public override void JumpComplete ()
	{
		this.m_kPlayer.JumpComplete();
	}

	public override void SetPitchAngle (float angle,float tweenTime)
	{
		angle *= 2;  //绕X轴旋转角度为服务器传下来的角度的2倍
		// Adds the main player's base camera X rotation on top of the doubled server angle.
		angle += GameSetting.MAIN_PLAYER_SCENECAMERA_LOCALROT.x;
		// Both angles are mapped into -180..180, because localEulerAngles reports 0..360. For
		// example, 350 becomes -10, so a target of -10 against a current 5 gives a delta of -15.
		float targetEularX = angle > 180? angle - 360:angle;
		float curEularX = m_transSceneCameraSlot.localEulerAngles.x > 180? m_transSceneCameraSlot.localEulerAngles.x - 360: m_transSceneCameraSlot.localEulerAngles.x;
		float nDeltaAngle = targetEularX - curEularX;
		// Changes of 0.01 degrees or less are ignored, and the previous target and speed stay in
		// effect.
		if(nDeltaAngle == 360 || Mathf.Abs(nDeltaAngle) <= 0.01f)
		{
			return;
		}
		m_targetPitchAngle = targetEularX;
		if( tweenTime != 0)
		{
			// The speed covers the delta in tweenTime; for example, 15 degrees over 0.5 s gives 30
			// degrees per second.
			m_pitchSpeed = Mathf.Abs(nDeltaAngle) / tweenTime;
		}
		else
		{
			// A tween time of zero makes Update reach the target in its next frame.
			m_pitchSpeed = float.MaxValue;
		}

	}
}
