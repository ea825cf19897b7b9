/*
 * Implements a throwable grenade: pressing fire pulls the pin and releasing it throws, after which
 * two timers spawn the projectile and then switch weapons. For the local player, Throw schedules
 * OnFireFrame, which raycasts from the scene camera, tilts the aim, sends the aim point with a
 * bullet index to the server and spawns the bullet. For other players, Atk takes that aim point
 * and index and replays the same timers. m_iFireFrameTimer and m_iFireEndTimer hold pending timer
 * ids, with -1 meaning none, and Release and WeaponSwitchOff cancel them. The flashbomb subclass
 * changes only the bullet type name.
 */
using UnityEngine;

public class WeaponGrenade : WeaponBase
{
	/// <summary>
	/// Start heights above the player's position, multiplied by player scale in GetStartPos;
	/// standing at scale 1.5 starts the projectile 3.0 units up.
	/// </summary>
	protected const float THROW_HEIGHT_STAND = 2.0f;
	protected const float THROW_HEGITH_CROUCH = 1.0f;
	/// <summary>
	/// Degrees the throw direction is rotated about the right axis (negated, so it tilts upward)
	/// when no bullet config supplies ThrowAngle.
	/// </summary>
	protected const float THROW_OFFSET_ANGLE = 5.0f;
	/// <summary>
	/// Fallback delays used only when FireDelay or FireAfterDelay is exactly 0; a negative delay
	/// runs the step at once instead.
	/// </summary>
	protected const float THROW_ANI_FRAME_TIME = 0.3f;
	protected const float THROW_ANI_TIME = 0.6f;

	// NetLayer.
	protected Vector3 m_vec3HitPos;
	/// <summary>
	/// Timer ids from TimerManager.SetTimeOut; -1 marks no pending timer.
	/// </summary>
	protected int m_iFireFrameTimer;
	protected int m_iFireEndTimer;
	/// <summary>
	/// Index that ties one projectile together across clients: taken from ProjectileManager in
	/// Throw for the local player, or from the server message in Atk for remote players.
	/// </summary>
	protected int m_bulletIndex = 0;

	// Effect.
	protected EffectGunFire m_kEffectGunFire;
	/// <summary>
	/// The second effect and fire point serve the second model given through SetGO2.
	/// </summary>
	protected EffectGunFire m_kEffectGunFire2;

	// Fire.
	protected Transform m_transFirePoint;
	protected Transform m_transFirePoint2;

	// 命中的子弹类型
	protected string m_bulletType = "";

	/// <summary>
	/// Indexes into MPFireAni: 0 is the pin-pull animation, 1 the throw animation.
	/// </summary>
	protected const int FIRE_POSE_PULLPIN = 0;// 拉环
	protected const int FIRE_POSE_THROW = 1;// 投

	public WeaponGrenade()
	{
		// Bullet type name passed to BulletManager.CreateBullet when the projectile spawns.
		m_bulletType = "grenade";
	}

	public override void Reset ()
	{
		base.Reset ();
	}

	public override void Release ()
	{
		base.Release();

		// Pending timers are cancelled so OnFireFrame or OnFireEndFrame cannot run against a
		// released weapon.
		if (m_iFireFrameTimer != -1)
		{
            TimerManager.RemoveTimeOut(m_iFireFrameTimer);
			m_iFireFrameTimer = -1;
		}
		if (m_iFireEndTimer != -1)
		{
            TimerManager.RemoveTimeOut(m_iFireEndTimer);
			m_iFireEndTimer = -1;
		}
		m_bulletIndex = 0;

		// Effects go back to the EffectManager pool rather than being destroyed.
		if (null != m_kEffectGunFire)
		{
            EffectManager.singleton.Reclaim(m_kEffectGunFire);
            m_kEffectGunFire = null;
		}
		if (null != m_kEffectGunFire2)
		{
            EffectManager.singleton.Reclaim(m_kEffectGunFire2);
            m_kEffectGunFire2 = null;
		}
		m_transFirePoint = null;
		m_transFirePoint2 = null;
	}

	public override void SetGO (GameObject go)
	{
		base.SetGO (go);

		// Without a Slot_Fire child, effects attach to the weapon's root transform.
		m_transFirePoint = GameObjectHelper.FindChildByTraverse (go.transform, "Slot_Fire", false);
		if (m_transFirePoint == null) {
			m_transFirePoint = m_kTrans;
		}

		InitCrossHair ();
	}

	public override void SetGO2(GameObject go)
	{
		base.SetGO2(go);

		m_transFirePoint2 = GameObjectHelper.FindChildByTraverse(go.transform, "Slot_Fire", false);
		if (null == m_transFirePoint2)
		{
			m_transFirePoint2 = m_kTrans2;
		}
	}

	public override string TestWeapon()
	{
		string testRes = WEAPON_TEST_UNKNOW;
		// Sub weapons check only subAmmoNum; main weapons treat -1 as unlimited, so clip 0 with
		// extra 3 gives NEED_RELOAD and clip 0 with extra 0 gives NO_AMMO.
		if (isSubWeapon)
		{
            if (m_kLWD.subAmmoNum > 0)
			{
				testRes = WEAPON_TEST_SUCCESS;
			}
            else
            {
				testRes = WEAPON_TEST_NO_AMMO;
			}
		}
		else
		{
			if (m_kLWD.curClipAmmoNum > 0 || m_kLWD.curClipAmmoNum == -1)
			{
				testRes = WEAPON_TEST_SUCCESS;
			}
			else if (m_kLWD.curClipAmmoNum <= 0)
			{
				if (m_kLWD.extraAmmoNum > 0 || m_kLWD.extraAmmoNum == -1)
				{
					testRes = WEAPON_TEST_NEED_RELOAD;
				}
				else
				{
					testRes = WEAPON_TEST_NO_AMMO;
				}
			}
		}

		return testRes;
	}

	// 拉环
	protected virtual void PullPin()
	{
		if (null != m_kEffectGunFire)
		{
			m_kEffectGunFire.Play();
		}
		if (null != m_kEffectGunFire2)
		{
			m_kEffectGunFire2.Play();
		}
        // FireSound[1] is the pin sound, so the array needs at least two entries.
        m_kPlayer.playerAniController.Play(m_kWL.MPFireAni[FIRE_POSE_PULLPIN], -1, 0f);

		// sound, 上膛音效.
		if (null != m_kWL.FireSound && m_kWL.FireSound.Length >= 2)
		{
			m_kSP.PlayOneShot(m_kWL.FireSound[1], AudioManager.FightSoundVolume);
		}
	}

	// 投
	protected virtual void Throw()
	{
		if (null != m_kEffectGunFire)
		{
			m_kEffectGunFire.Stop();
		}
		if (null != m_kEffectGunFire2)
		{
			m_kEffectGunFire2.Stop();
		}
        // Stays true until OnFireFrame spawns the projectile.
        m_weaponMgr.usingThrowWeapon = true;
		// Read by the fireRate check in OnFireKeyDown.
		lastFireTime = Time.timeSinceLevelLoad;
        m_bulletIndex = ProjectileManager.GetNextBulletIndex();
        m_kPlayer.playerAniController.CrossFade(m_kWL.MPFireAni[FIRE_POSE_THROW], FIRE_ANI_DEFAULT_LENGTH, -1);

		// Negative delay fires immediately, zero uses the constant, positive is used as given;
		// FireDelay 0 waits 0.3 s, FireAfterDelay 0 waits 0.6 s.
		if (m_kWL.FireDelay < 0f)
		{
			OnFireFrame();
		}
		else
		{
			m_iFireFrameTimer = TimerManager.SetTimeOut(m_kWL.FireDelay == 0f ? THROW_ANI_FRAME_TIME : m_kWL.FireDelay, OnFireFrame);
		}
		if (m_kWL.FireAfterDelay < 0f)
		{
			OnFireEndFrame();
		}
		else
		{
			m_iFireEndTimer = TimerManager.SetTimeOut(m_kWL.FireAfterDelay == 0f ? THROW_ANI_TIME : m_kWL.FireAfterDelay, OnFireEndFrame);
		}

		// sound, 投弹音效.
		if (null != m_kWL.FireSound && m_kWL.FireSound.Length >= 3)
		{
			m_kSP.PlayOneShot(m_kWL.FireSound[2], AudioManager.FightSoundVolume);
		}

		// 画面音效
		if (isFPV && null != m_kWL.FireSound && m_kWL.FireSound.Length >= 4) //画面抛弹字
		{
			AudioManager.PlayFightUIVoice(m_kWL.FireSound[3], true);
		}
	}

	internal override void Atk(toc_fight_atk arg)
	{
        // Attack messages for dead players are ignored.
        if (!m_kPlayer.serverData.alive)
        {
            return;
        }
		m_vec3HitPos = arg.fireDir;
		// Remote players reuse the sender's index so their projectile matches the one spawned on
		// the throwing client.
		if (m_kPlayer is OtherPlayer)
		{
			m_bulletIndex = arg.index;
		}

		if (m_kPlayer is OtherPlayer)
		{
			if (m_bIsWalkWaggle && null!=m_kPlayer.playerAniController.animator && m_kPlayer.playerAniController.animator.GetBool("move"))
			{
				m_kPlayer.playerAniController.EnableWalkWaggleLayer(false);
			}

			if (null!=m_kWL.OPFireAni && m_kWL.OPFireAni.Length>0)
            {   
                m_kPlayer.playerAniController.CrossFade(m_kWL.OPFireAni[0], FIRE_ANI_DEFAULT_LENGTH, 1);
			}
			if (m_kWL.FireDelay < 0f)
			{
				OnFireFrame();
			}
			else
			{
                m_iFireFrameTimer = TimerManager.SetTimeOut(m_kWL.FireDelay == 0f ? THROW_ANI_FRAME_TIME : m_kWL.FireDelay, OnFireFrame);
			}
			if (m_kWL.FireAfterDelay < 0f)
			{
				OnFireEndFrame();
			}
			else
			{
                m_iFireEndTimer = TimerManager.SetTimeOut(m_kWL.FireAfterDelay == 0f ? THROW_ANI_TIME : m_kWL.FireAfterDelay, OnFireEndFrame);
			}
		}
		else
		{
			// The local player goes through Throw, which draws a fresh bullet index and
			// animations.
			Throw();
		}
	}

	// 子弹触发
	protected virtual void OnFireFrame()
	{
		// A timer can still fire after Release, so released weapons stop here.
		if (m_released)
		{
			return;
		}
		m_iFireFrameTimer = -1;

		// Hides the held grenade model once it leaves the hand.
		SetActive(false);
        ReduceAmmoNum();

		Vector3 dir = default(Vector3);
		Vector3 startPos = GetStartPos();

		if (isMainPlayer)
		{
			// do Ammo info updata in game UI.
			UpdateAmmoInfo();

			RaycastHit hit;
			Vector3 hitPoint = default(Vector3);

			// Aims at buildings and players within 1000 units; on a miss, the point 50 units ahead
			// of the camera is used.
			int mask = GameSetting.LAYER_MASK_BUILDING | GameSetting.LAYER_MASK_DMM_PLAYER | GameSetting.LAYER_MASK_OTHER_PLAYER_ENEMY;
			if (Physics.Raycast(SceneCamera.singleton.ray,out hit, 1000, mask))
			{
				hitPoint = hit.point;
				Vector3 hitDir = hit.point - startPos;
				// Not normalized: the vector runs from the throw start to the hit point and is
				// then rotated about the camera's right axis.
				dir = Quaternion.AngleAxis ((m_kBL == null ? THROW_OFFSET_ANGLE : m_kBL.ThrowAngle) * -1, SceneCamera.singleton.right) * (hitDir);
			}
			else
			{
				hitPoint = SceneCamera.singleton.position + SceneCamera.singleton.forward * 50.0f;
				dir = Quaternion.AngleAxis ((m_kBL == null ? THROW_OFFSET_ANGLE : m_kBL.ThrowAngle) * -1, SceneCamera.singleton.right) * SceneCamera.singleton.forward;
			}

			// Only the aim point is sent, so each remote client recomputes direction from its own
			// start position.
			NetLayer.Send (new tos_fight_atk ()
				{
					fireDir = hitPoint,
					index = m_bulletIndex,
					atkType = atkType
				}
			);
		}
		else
		{
			// Rotation here uses the player's right axis, since remote clients have no camera aim.
			dir = Vector3.Normalize (m_vec3HitPos - startPos);

			if (m_kPlayer.transform != null) {
				dir = Quaternion.AngleAxis ((m_kBL == null ? THROW_OFFSET_ANGLE : m_kBL.ThrowAngle) * -1, m_kPlayer.transform.right) * (dir);
			}
		}
        BulletBase kBullet = BulletManager.CreateBullet(m_bulletType, m_kWL, isFPV);
        kBullet.Fire(startPos, Vector3.zero, dir, m_kWL, m_kPlayer, m_bulletIndex, atkType);
        m_weaponMgr.usingThrowWeapon = false;
	}

	// 子弹触发后，换枪
	protected virtual void OnFireEndFrame()
	{
		if (m_released)
		{
			return;
		}
		m_iFireEndTimer = -1;

		// Main weapon for the local player: during skill fire the callback runs once; otherwise it
		// re-equips the grenade if ammo remains, or else switches to the next weapon. Sub weapons
		// return to the current weapon.
		if (!isSubWeapon)
		{
			if (m_kPlayer is MainPlayer)
			{
				// do SwitchWeapon in game UI.
				if (m_skillState == SkillState.SkillFire)
				{
					if (m_fireCallBack != null)
					{
						m_fireCallBack();
						m_fireCallBack = null;
					}
				}
				else
				{
					if (hasAmmoCurClip || hasExtAmmo)
					{
						m_kPlayer.SwitchWeapon(m_kWL.ID.ToString(), false, true, true);
					}
					else
					{
						m_kPlayer.weaponMgr.preWeapon = m_kPlayer.GetNextWeaponID(false, true);
						m_kPlayer.SwitchWeapon(m_kPlayer.weaponMgr.preWeapon, true, false, true);
					}
				}
			}
			else
			{
				m_kPlayer.SwitchWeapon(m_kWL.ID.ToString(), false, true, true);
			}
		}
		else
		{
			m_kPlayer.SwitchWeapon(m_kPlayer.weaponMgr.curWeapon.weaponId, true, true, true);
		}
	}

	// 获取子弹的起始点
	protected virtual Vector3 GetStartPos()
	{
        Vector3 ret = m_kPlayer.position;
		// Neither standing nor crouching leaves the start at the player's position.
		if (m_kPlayer.status.stand)
		{
			ret.y += THROW_HEIGHT_STAND * m_kPlayer.scale;
		}
		else if (m_kPlayer.status.crouch)
		{
			ret.y += THROW_HEGITH_CROUCH * m_kPlayer.scale;
		}

		return ret;
	}

	protected override void TryToFire()
	{
		base.TryToFire();

		// Reload-needed or empty results skip the throw entirely.
		if (TestWeapon() == WEAPON_TEST_SUCCESS)
		{
			Throw();
		}
	}

	/// <summary>
	/// Left empty because the projectile spawns from OnFireFrame on a timer.
	/// </summary>
	protected override void DoFireReally()
	{
	}

	public override void StopFire()
	{
		base.StopFire ();
	}

	public override void WeaponSwitched()
	{
		if (m_released)
		{
			return;
		}

        SetAwakenInfo();

		AttachFireEffect();
		if (null != m_kGO2)
		{
			AttachFireEffect2();
		}
		if (null != m_kEffectGunFire)
		{
			m_kEffectGunFire.Stop();
		}
		if (null != m_kEffectGunFire2)
		{
			m_kEffectGunFire2.Stop();
		}

		// auto reload when switch weapon.
		if (m_kLWD.curClipAmmoNum <= 0 && m_kLWD.curClipAmmoNum != -1)
		{
			int AddAmmoNum = m_kLWD.clipSize - m_kLWD.curClipAmmoNum;
			if (m_kLWD.extraAmmoNum <= AddAmmoNum)
			{
				AddAmmoNum = m_kLWD.extraAmmoNum;
			}

			m_kLWD.extraAmmoNum -= AddAmmoNum;
			m_kLWD.curClipAmmoNum += AddAmmoNum;

			SendReloadMsg (false);
		}

		// From index 1, SwitchSound holds pairs of delay in seconds and sound name, read two
		// entries per loop.
		if (m_kPlayer is MainPlayer && m_kWL.SwitchSound != null && m_kWL.SwitchSound.Length >= 3)
		{
			for (int i = 1; i < m_kWL.SwitchSound.Length; i = i + 2)
			{
				DelayPlayOneShot(float.Parse(m_kWL.SwitchSound[i]), m_kWL.SwitchSound[i + 1]);
			}
		}
	}

	public override void WeaponSwitchOff()
	{
		base.WeaponSwitchOff();

		// While this is still the current weapon, pending timers are kept so an in-progress throw
		// completes.
		if (m_kPlayer.weaponMgr.curWeapon == this)
		{
			// do nothing.
			return;
		}

		if (m_iFireFrameTimer != -1)
		{
            TimerManager.RemoveTimeOut(m_iFireFrameTimer);
		}

		if (m_iFireEndTimer != -1)
		{
            TimerManager.RemoveTimeOut(m_iFireEndTimer);
		}
	}

	public override void OnFireKeyDown ()
	{
		PlayerStatus status = m_kPlayer.status;
		if (status.reload || !canFire)
		{
			return;
		}

		// 射击频率.
		if (Time.timeSinceLevelLoad - lastFireTime < fireRate)
		{
			return;
		}

		// cdr arms the throw so the key-up handler fires; sub weapons skip the pin animation.
		if (hasAmmoCurClip)
		{
			cdr = true;

			if (!isSubWeapon)
			{
				PullPin();
			}
		}
	}

	public override void OnFireKeyUp ()
	{
		// A key-up without an armed press does nothing.
		if (!cdr)
		{
			return;
		}

		PlayerStatus status = m_kPlayer.status;
		if (!m_kPlayer.alive || status.reload)
		{
			return;
		}

		cdr = false;

		TryToFire();
	}

	protected void AttachFireEffect()
	{
		if (null != m_kEffectGunFire)
		{
			return;
		}

		// An awaken effect overrides the config; otherwise first-person uses FireEffect[0] and
		// third-person FireEffect2[0].
		string effectID = m_awakenFireEffect;
		if (string.IsNullOrEmpty(effectID))
		{
			effectID = isFPV ? ((m_kWL.FireEffect.Length > 0) ? m_kWL.FireEffect[0] : "") : ((m_kWL.FireEffect2.Length > 0) ? m_kWL.FireEffect2[0] : "");
		}
		
		if (string.IsNullOrEmpty(effectID))
		{
			return;
		}

		// Loading is asynchronous: the callback drops the effect if the weapon was released,
		// reclaims any effect attached meanwhile, and keeps it hidden until PullPin plays it.
		EffectManager.singleton.GetEffect<EffectGunFire>(effectID, delegate(EffectGunFire kEffect)
			{
				if (m_released)
				{
					kEffect.Release();
					return;
				}

				if (null != m_kEffectGunFire)
				{
					EffectManager.singleton.Reclaim(m_kEffectGunFire);
				}
				
				m_kEffectGunFire = kEffect;
				m_kEffectGunFire.gameObject.TrySetActive(false);
				
				kEffect.Attach(m_transFirePoint);
				if (isFPV)
				{
					kEffect.SetLayer(GameSetting.LAYER_VALUE_MAIN_PLAYER);
				}
				else
				{
					kEffect.SetFadeOut(5.0f, 0.5f);
				}
			});
	}

	protected void AttachFireEffect2()
	{
		if (null != m_kEffectGunFire2)
		{
			return;
		}
		
		string effectID = m_awakenFireEffect;
		if (string.IsNullOrEmpty(effectID))
		{
			// Prefers the second entry and falls back to the first when only one is configured.
			effectID = isFPV ? ((m_kWL.FireEffect.Length > 1) ? m_kWL.FireEffect[1] : ((m_kWL.FireEffect.Length > 0) ? m_kWL.FireEffect[0] : "")) : ((m_kWL.FireEffect2.Length > 1) ? m_kWL.FireEffect2[1] : (m_kWL.FireEffect2.Length > 0) ? m_kWL.FireEffect2[0] : "");
		}
		
		if (string.IsNullOrEmpty(effectID))
		{
			return;
		}

		EffectManager.singleton.GetEffect<EffectGunFire>(effectID, delegate(EffectGunFire kEffect)
			{
				if (m_released)
				{
					kEffect.Release();
					return;
				}

				if (null != m_kEffectGunFire2)
				{
					EffectManager.singleton.Reclaim(m_kEffectGunFire2);
				}
				
				m_kEffectGunFire2 = kEffect;
				m_kEffectGunFire2.gameObject.TrySetActive(false);
				
				kEffect.Attach(m_transFirePoint2);
				if (isFPV)
				{
					kEffect.SetLayer(GameSetting.LAYER_VALUE_MAIN_PLAYER);
				}
				else
				{
					kEffect.SetFadeOut(5.0f, 0.5f);
				}
			});
	}
}

/// <summary>
/// Same throw flow as the grenade; only the spawned bullet type differs.
/// </summary>
public class WeaponFlashbomb : WeaponGrenade
{
    public WeaponFlashbomb()
    {
        m_bulletType = "flashbom";
    }
}
