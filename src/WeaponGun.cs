/*
 * Implements gun behaviour for one weapon, or for a pair of guns held in both hands, covering fire
 * input, firing, reloading, scope zoom, and the animations, sounds and effects tied to each. Input
 * arrives through OnFireKeyDown, OnFireUpdate (called from Update while the key is held) and
 * OnFireKeyUp, which lead to TryToFire, then TestWeapon, then DoFireReally and DoWeaponFireLogic;
 * these ray-test the shot and send a tos_fight_fire over UDP, while Fire2 replays a shot reported
 * for another player. Reloads run as TimerManager chains whose pending id lives in m_iReloadTimer,
 * and m_iAniIndex chooses which of the two guns acts when both hands hold one. SetData must run
 * before SetGO or SetGO2, because both read the config line to load animation clips.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 枪械类武器
/// </summary>
public class WeaponGun : WeaponBase
{
	/// <summary>
	/// Animation wrapper for the gun model. The second one drives the second model attached through
	/// SetGO2 when both hands hold a gun.
	/// </summary>
	protected FPSAnimation m_kAni;
	protected FPSAnimation m_kAni2;

	/// <summary>
	/// Muzzle flash effects for the first and second gun. They are filled asynchronously by
	/// AttachFireEffect and AttachFireEffect2, and handed back to EffectManager in Release.
	/// </summary>
	protected EffectGunFire m_kEffectGunFire;
	protected EffectGunFire m_kEffectGunFire2;

	/// <summary>
	/// Mount points found by child name when the model is set: muzzle ("Slot_Fire"), shell ejection
	/// ("Slot_Cartridge") and grenade launch ("Slot_Liudan"). Any of them may stay null, so readers
	/// such as firePoint fall back when they are missing.
	/// </summary>
	protected Transform m_transFirePoint;
	protected Transform m_transFirePoint2;

	protected Transform m_transCartridge;
	protected Transform m_transCartridge2;

	protected Transform m_transRifleGrenadePoint;
	protected Transform m_transRifleGrenadePoint2;

	/// <summary>
	/// Created in SetData only when the weapon can zoom. Every zoom-related member checks it for
	/// null first.
	/// </summary>
	protected GunScope m_kGunScope;

	/// <summary>
	/// Counts calls to PlayOPFireLineEffect, so a tracer is drawn only once every
	/// BulletEffectFrequency shots.
	/// </summary>
	protected int m_iFireLineTick;

	/// <summary>
	/// Time.time at which the switch sound last played. WeaponSwitched uses it to hold back repeats
	/// that come sooner than SWITCH_WEAPON_SOUND_PLAY_MIN_INTERVAL.
	/// </summary>
	float m_switchSoundPlayTime;
	/// <summary>
	/// True while the UI scope button is in its pressed state. Zoom-out paths clear it and reset
	/// the button through an event.
	/// </summary>
	protected bool m_scopeButtonPressed;
	
	/// <summary>
	/// Throttle counter for DoOtherPlayerRayTest. A building-hit ray is cast only when it reaches
	/// OPHitBuildingInterval.
	/// </summary>
	protected int m_hitBuildingTick;
	/// <summary>
	/// Id of the pending reload-step timeout, or -1 when no reload step is scheduled. It is removed
	/// on StopReload, on switch-off and on Release.
	/// </summary>
	protected int m_iReloadTimer = -1;
    /// <summary>
    /// Set once the fire-begin (charge) animation has started, or once it is treated as already
    /// done. This lets a weapon with a FireDelay stop waiting on it. It is cleared in StopFire and
    /// Reset.
    /// </summary>
    protected bool m_bIsPlayFireBeginAni;
    /// <summary>
    /// Index into MPFireAni for the last shot. When both hands hold a gun, an even index means the
    /// first gun and an odd index the second. It is reset to -1 after a reload, a switch or
    /// Release.
    /// </summary>
    protected int m_iAniIndex = -1;
    /// <summary>
    /// Number of rounds another player's one-by-one reload will load, taken from the server
    /// message. OnReloadAni2End counts it down.
    /// </summary>
    protected EptInt m_reloadAmmoCount;

    //立即开枪判断,用于冲锋枪等快速开枪的武器
    protected virtual bool FireImmediately
    {
        // Subclasses return true to skip the FireDelay wait. Key-down then fires at once, and the
        // press-time check in shot and burst modes is bypassed.
        get { return false; }
    }

    public WeaponGun()
	{        
		// Spread and the first animation wrapper are always built. The second wrapper is used only
		// when a second model is set.
		m_kSpread = new WeaponSpread();
		m_kAni = new FPSAnimation();
        m_kAni2 = new FPSAnimation();
	}

	override public void SetData( ConfigItemWeaponLine kWL )
	{
        // Runs the base first so that m_kWL is set before spread init and the zoom check read it.
        base.SetData(kWL);
        if (m_kSpread != null)
        {
            m_kSpread.Init(this);
        }

        // Snipers always get a scope, and other guns get one only when ZoomMode is nonzero. The
        // null check keeps a repeated SetData from creating a second scope and registering its
        // callbacks again.
        if ((m_kWL.ZoomMode != 0) || (this is WeaponSniper))
        {
            if (m_kGunScope == null)
            {
                m_kGunScope = new GunScope(this);
                m_kGunScope.SetCallBack(ZoomInComplete, ZoomOutComplete);
            }
        }
	}
    
    public override void Reset()
    {
        base.Reset( );

        // Returns the weapon to its not-firing state and drops any zoom. ZoomOutImmediate only
        // acts when the weapon is in first-person view.
        m_iFireLineTick = 0;
        m_bIsPlayFireBeginAni = false;
        m_iReloadTimer = -1;
        ZoomOutImmediate();
    }

	public override void UpdateConfigReference()
	{
		base.UpdateConfigReference();

		if ( m_kGunScope != null )
			m_kGunScope.UpdateConfig();
	}

	override public void Update()
	{
		base.Update( );

        // cdr is set by OnFireKeyDown and cleared by OnFireKeyUp, so OnFireUpdate runs every frame
        // while the fire key is held.
        if (cdr == true)
        {
            OnFireUpdate();
        }



		if ( m_kGunScope != null )
			m_kGunScope.Update();

		if ( m_kSP != null )
			m_kSP.Update();
		
        // Spread and recoil are only simulated for a first-person-view weapon.
        if ((m_kSpread != null) && (isFPV == true))
        {
            m_kSpread.Update();
        }
	}

	override public void Release()
	{
		base.Release( );

		if( m_kAni != null )
			m_kAni.Release( );

		if (m_kAni2 != null)
			m_kAni2.Release( );

		if ( m_kEffectGunFire != null )
		{
			// Effects are returned to EffectManager rather than destroyed, and the fields are
			// nulled. This lets AttachFireEffect load fresh ones later.
			EffectManager.singleton.Reclaim( m_kEffectGunFire );
			m_kEffectGunFire = null;
		}
		if (m_kEffectGunFire2 != null)
		{
			EffectManager.singleton.Reclaim(m_kEffectGunFire2 );
			m_kEffectGunFire2 = null;
		}

		m_transFirePoint = null;
        m_transFirePoint2 = null;

        m_transCartridge = null;
        m_transCartridge2 = null;

        m_transRifleGrenadePoint = null;
        m_transRifleGrenadePoint2 = null;

		if ( m_kGunScope != null )
		{
			m_kGunScope.Release( );
			m_kGunScope = null;
		}

		m_iFireLineTick = 0;

		m_switchSoundPlayTime = 0;

		// Cancels any pending reload step, so ReloadAmmoComplete or an animation stage cannot fire
		// on a released weapon.
		if ( m_iReloadTimer != -1 )
		{
			TimerManager.RemoveTimeOut( m_iReloadTimer );
			m_iReloadTimer = -1;
		}

		m_scopeButtonPressed = false;

		m_hitBuildingTick = 0;

        m_bIsPlayFireBeginAni = false;

        m_iAniIndex = -1;
	}

	override public void SetGO( GameObject go )
	{
		base.SetGO( go );

		// 左手武器不用播动画
		if (this is WeaponPawGun)
			return;

		Animation kAni = GameObjectHelper.GetComponent<Animation>( go );
		// Clip playback is driven explicitly through FPSAnimation, so automatic playback of the
		// default clip is turned off.
		kAni.playAutomatically = false;
		m_kAni.SetAnimation( kAni );
		Transform trans = go.transform;
		// Walks the children and keeps the transform of each child whose name matches a mount
		// slot. If several children share a slot name, the last one visited wins.
		ExtendFuncHelper.VisitChild(trans, (child) =>
		{
			switch (child.name)
			{
			case "Slot_Fire":
				m_transFirePoint = child.transform;
				break;
			case "Slot_Cartridge":
				m_transCartridge = child.transform;
				break;
			case "Slot_Liudan":
				m_transRifleGrenadePoint = child.transform;
				break;
			default:
				break;
			}
		});

		if( m_transFirePoint == null )
			Logger.Warning( "找不到枪口火花挂接点!" );

		if( m_transCartridge == null )
			Logger.Warning( "找不到弹壳挂接点!" );

		// Clips load asynchronously, so calls such as m_kAni.GetClip may return null until the
		// load finishes; play calls check for that.
		LoadWeaponAni(m_kAni);
	}

    public override void SetGO2(GameObject go)
    {
        base.SetGO2(go);

        // 左手武器不用播动画
        if (this is WeaponPawGun)
            return;

        Animation kAni = GameObjectHelper.GetComponent<Animation>(go);
        kAni.playAutomatically = false;
        m_kAni2.SetAnimation(kAni);

        // The second model's slots are found by name one at a time. Missing fire or cartridge
        // slots log an error here, where SetGO only logs a warning.
        m_transFirePoint2 = GameObjectHelper.FindChildByTraverse(go.transform, "Slot_Fire", false);
        if (m_transFirePoint2 == null)
            Logger.Error("找不到枪口火花挂接点!");

        m_transCartridge2 = GameObjectHelper.FindChildByTraverse(go.transform, "Slot_Cartridge", false);
        if (m_transCartridge2 == null)
            Logger.Error("找不到弹壳挂接点!");

        m_transRifleGrenadePoint2 = GameObjectHelper.FindChildByTraverse(go.transform, "Slot_Liudan", false);

        LoadWeaponAni(m_kAni2);
    }

    override public string TestWeapon()
	{
		// WEAPON_TEST_UNKNOW is only returned if none of the branches below assign a result.
		string strError = WEAPON_TEST_UNKNOW;
		
		// An InitClipSize of -1 marks a weapon with no clip to check, so it always passes.
		if( m_kWL.InitClipSize == -1 )
			strError = WEAPON_TEST_SUCCESS;
		else
		{
			if( isSubWeapon == true )
			{
				// Sub weapons check subAmmoNum, where -1 means unlimited. For example, 0 gives
				// NO_AMMO, and 5 or -1 gives SUCCESS.
				if( m_kLWD.subAmmoNum > 0 || m_kLWD.subAmmoNum == -1 )
				{
					strError = WEAPON_TEST_SUCCESS;
				}
				else
				{
					strError = WEAPON_TEST_NO_AMMO;
				}
			}
			else
			{
				if( m_kLWD.curClipAmmoNum > 0 || m_kLWD.curClipAmmoNum == -1 )
				{
					strError = WEAPON_TEST_SUCCESS;
                    // A loaded gun still refuses to fire while the scope is mid-transition,
                    // reporting ZOOMINOUT instead of success.
                    if (m_kGunScope != null && m_kGunScope.isZoomInOrOut)
                        strError = WEAPON_TEST_ZOOMINOUT;
				}
				else if( m_kLWD.curClipAmmoNum <= 0 )
				{
					// An empty clip needs a reload if reserve ammo is above zero or unlimited
					// (-1). Otherwise the weapon is out of ammo entirely.
					if( m_kLWD.extraAmmoNum > 0 || m_kLWD.extraAmmoNum == -1)
						strError = WEAPON_TEST_NEED_RELOAD;
					else
						strError = WEAPON_TEST_NO_AMMO;
				}
			}
		}

		return strError;
	}

	override public void StopFire()
	{
        // Only continuous fire keeps the gun fire animation looping, so only that case stops it
        // here.
        if (m_fireType == FireType.FIRE_CONTINUOUS)
        {
            //停止播放主武器的开枪动画
			StopWeaponAni();
        }

        // The fire-end animations only play if the player was actually marked as firing and a body
        // fire-end animation is configured.
        if (m_kPlayer.status.fire == true && string.IsNullOrEmpty(m_kWL.MPFireEndAni) == false)
        {
            PlayerAniBaseController em = m_kPlayer.playerAniController;
            em.Play(m_kWL.MPFireEndAni);
            //需要播骨骼的开火结束动画
            if (m_kWL.FireEndAni.Length > 0)
            {
                if (m_kAni.GetClip(m_kWL.FireEndAni[0]) != null) m_kAni.Play(m_kWL.FireEndAni[0]);

                if (isBothHandSlot == true)
                {
                    // For example, FireEndAni {"a"} plays "a" on both guns, while {"a","b"} plays
                    // "a" on the first and "b" on the second.
                    int iCnt = m_kWL.FireEndAni.Length == 1 ? 0 : 1;  //如果双枪的骨骼动画只有一个，就都使用这个动画，否者第一把枪使用第一个动画，第二把枪使用第二个动画
                    if (m_kAni2.GetClip(m_kWL.FireEndAni[iCnt]) != null) m_kAni2.Play(m_kWL.FireEndAni[iCnt]);
                }
            }
        }

		base.StopFire();
        m_bIsPlayFireBeginAni = false;
        // Also ends any looping gun-fire sound started in DoWeaponFireLogic.
        m_kSP.EndGunFireSound();
	}
	
	override public void StopWeaponAni()
	{
		base.StopWeaponAni();
		m_kAni.Stop();
        if (isBothHandSlot == true)
        {
            m_kAni2.Stop();
        }
    }

    override public void JumpAni2End()
    {
        base.JumpAni2End();
        // Both wrappers jump to their end even when only one gun is held. The second one simply
        // has nothing loaded in that case.
        m_kAni.Jump2End();
        m_kAni2.Jump2End();
    }

	override public bool IsCurClipFull()
	{
		// Compares the clip with maxAmmoNum. ReloadAmmoComplete fills up to clipSize, so the two
		// config values must agree for the clip to read as full after a reload.
		return m_kLWD.curClipAmmoNum == m_kLWD.maxAmmoNum ? true : false;
	}

    public override bool isZoomOrOut
    {
        get
        {
            // The three scope properties below report false when the weapon has no scope.
            if (m_kGunScope == null)
                return false;

            return m_kGunScope.isZoomOrOut;
        }
    }

    public bool isZoom
    {
        get
        {
            if (m_kGunScope == null)
                return false;

            return m_kGunScope.isZoom;
        }
    }

    public bool isIdle
    {
        get
        {
            if (m_kGunScope == null)
                return false;

            return m_kGunScope.isIdle;
        }
    }

    public Vector3 rifleGrenadeFirePoint
    {
        get
        {
            // Rifle grenades launch from their own slot when the model has one, and otherwise from
            // the muzzle, or from the hand slot when there is no muzzle.
            if (m_transRifleGrenadePoint != null)
            {
                return m_transRifleGrenadePoint.position;
            }
            else
            {
                return firePoint;
            }
        }
    }

	/// <summary>
	/// 装载开火特效
	/// </summary>
	virtual protected void AttachFireEffect()
	{
		// Loads the flash only once per weapon. Release nulls the field, so it can be loaded again
		// after that.
		if( m_kEffectGunFire != null )
			return;

        string strEffect = "";
        // An awaken fire effect, when set, replaces the configured one. Otherwise first-person
        // view uses FireEffect[0] and other views use FireEffect2[0]; an empty array gives "" and
        // no effect.
        if (!string.IsNullOrEmpty(m_awakenFireEffect))
        {
            strEffect = m_awakenFireEffect;
        }
        else
        {
            strEffect = isFPV ? ( m_kWL.FireEffect.Length > 0 ? m_kWL.FireEffect[0] : "") : (m_kWL.FireEffect2.Length > 0 ? m_kWL.FireEffect2[0] : "");
        }
        
		if (string.IsNullOrEmpty(strEffect))
			return;
		
		EffectManager.singleton.GetEffect<EffectGunFire>( strEffect, (kEffect) =>
		{
			// The effect may arrive after the weapon was released, so it is released at once
			// instead of being attached.
			if( m_released == true )
			{
				kEffect.Release();
				return;
			}
			
			// If another load finished first, that effect goes back to the pool so only one flash
			// stays attached.
			if( m_kEffectGunFire != null )
				EffectManager.singleton.Reclaim( m_kEffectGunFire );
			
			m_kEffectGunFire = kEffect;
			// Kept hidden until a shot calls Play on it. First-person flashes go onto the
			// main-player layer, and others get a fade-out setting instead.
			m_kEffectGunFire.gameObject.TrySetActive( false );
			kEffect.Attach( m_transFirePoint );

            if (isFPV == true)
            {
                kEffect.SetLayer(GameSetting.LAYER_VALUE_MAIN_PLAYER);
            }
            else
            {
                kEffect.SetFadeOut(5.0f, 0.5f);
            }
		} );
	}

    virtual protected void AttachFireEffect2()
    {
        if (m_kEffectGunFire2 != null)
            return;

        string strEffect = "";
        if (!string.IsNullOrEmpty(m_awakenFireEffect))
        {
            strEffect = m_awakenFireEffect;
        }
        else
        {
            // The second gun prefers index 1 of the same arrays and falls back to index 0. For
            // example, FireEffect {"x"} gives "x" to both guns.
            strEffect = isFPV ? (m_kWL.FireEffect.Length > 1 ? m_kWL.FireEffect[1] : (m_kWL.FireEffect.Length > 0 ? m_kWL.FireEffect[0] : "")) :
                                        (m_kWL.FireEffect2.Length > 1 ? m_kWL.FireEffect2[1] : (m_kWL.FireEffect2.Length > 0 ? m_kWL.FireEffect2[0] : ""));
        }
  
        if (string.IsNullOrEmpty(strEffect))
            return;

        EffectManager.singleton.GetEffect<EffectGunFire>(strEffect, (kEffect) =>
        {
            if (m_released == true)
            {
                kEffect.Release();
                return;
            }

            if (m_kEffectGunFire2 != null)
                EffectManager.singleton.Reclaim(m_kEffectGunFire2);

            m_kEffectGunFire2 = kEffect;
            m_kEffectGunFire2.gameObject.TrySetActive(false);
            kEffect.Attach(m_transFirePoint2);

            if (isFPV == true)
            {
                kEffect.SetLayer(GameSetting.LAYER_VALUE_MAIN_PLAYER);
            }
            else
            {
                kEffect.SetFadeOut(5.0f, 0.5f);
            }
        });
    }

    void SetRendererTintColor(Renderer renderer, Color color)
    {
        if (renderer != null)
        {
            // Divides by 255, so a color given in 0–255 channels becomes a 0–1 color. For example,
            // 255 becomes 1.0.
            renderer.material.SetColor("_TintColor", color / 255.0f);
        }
    }

    virtual protected void LoadWeaponAni(FPSAnimation fpsAni)
    {
        // Requests every clip the config names for this model, including all FireAni entries. Each
        // name is only fetched if that wrapper lacks it.
        LoadWeaponAni(fpsAni, m_kWL.SwitchAni);
        LoadWeaponAni(fpsAni, m_kWL.IdleAni);
        LoadWeaponAni(fpsAni, m_kWL.ReloadAni);
        LoadWeaponAni(fpsAni, m_kWL.FireBeginAni);
        LoadWeaponAni(fpsAni, m_kWL.FireEndAni);
        LoadWeaponAni(fpsAni, m_kWL.PowerOnAni);
        LoadWeaponAni(fpsAni, m_kWL.OpWeaponFire);
        LoadWeaponAni(fpsAni, m_kWL.OpWeaponIdle);
        LoadWeaponAni(fpsAni, m_kWL.OpWeaponSwitch);

        if (m_kWL.FireAni != null)
        {
            foreach (var strAni in m_kWL.FireAni)
            {
                LoadWeaponAni(fpsAni, strAni);
            }
        }
    }

    public void PlayOpWeaponFire()
    {
        // Remote-view gun animations: the fire or switch clip plays first, and the idle clip is
        // queued to follow it.
        if (m_kWL.OpWeaponFire.Length != 0)
        {
            if (m_kAni.GetClip(m_kWL.OpWeaponFire[0]) != null)
                m_kAni.Play(m_kWL.OpWeaponFire[0]);
        }

        PlayOpWeaponIdle();
    }

    public void PlayOpWeaponSwitch()
    {
        if (m_kWL.OpWeaponSwitch.Length != 0)
        {
            if (m_kAni.GetClip(m_kWL.OpWeaponSwitch[0]) != null)
                m_kAni.Play(m_kWL.OpWeaponSwitch[0]);
        }

        PlayOpWeaponIdle();
    }

    public void PlayOpWeaponIdle()
    {
        if (m_kWL.OpWeaponIdle.Length != 0)
        {
            if (m_kAni.GetClip(m_kWL.OpWeaponIdle[0]) != null)
                m_kAni.PlayQueued(m_kWL.OpWeaponIdle[0]);
        }
    }

    void LoadWeaponAni(FPSAnimation fpsAni, string aniName)
    {
        // Checks the target animation for the clip, so each gun loads its own copy.
        if (string.IsNullOrEmpty(aniName) == false && fpsAni.GetClip(aniName) == null)
        {
            string strPath = PathHelper.GetWeaponAni(aniName);
            // The clip is added when loading completes. A null result is ignored, so that
            // animation simply never plays.
            ResourceManager.LoadAnimation(strPath, (kAniClip) =>
            {
                if (fpsAni != null && kAniClip != null)
                {
                    fpsAni.AddClip(kAniClip, aniName);
                }
            }, EResType.Battle);
        }
    }

    void LoadWeaponAni(FPSAnimation fpsAni, string[] arrName)
    {
        // A null name array is skipped, and null or empty names inside it are filtered by the
        // single-name overload.
        if (arrName == null)
            return;

        foreach (var aniName in arrName)
        {
            LoadWeaponAni(fpsAni, aniName);
        }
    }

    protected void AttachAndPlayCartridgeEffect()
    {
        // Shell ejection is skipped when no cartridge effect is configured or shells are turned
        // off in settings. Each call spawns a new effect instance at the cartridge slot.
        if (string.IsNullOrEmpty(m_kWL.CartridgeEffect) || GameSetting.enableGunShell == false)
            return;

        EffectManager.singleton.GetEffect<EffectTimeout>(m_kWL.CartridgeEffect, (kEffect) =>
        {
            kEffect.Attach(m_transCartridge);
            kEffect.SetLayer(GameSetting.LAYER_VALUE_MAIN_PLAYER);
            // A timeout of -1 is passed, so the effect's lifetime is left to EffectTimeout rather
            // than set here.
            kEffect.SetTimeOut(-1.0f);
            kEffect.Play();
        });
    }

    protected void AttachAndPlayCartridgeEffect2()
    {
        if (string.IsNullOrEmpty(m_kWL.CartridgeEffect) || GameSetting.enableGunShell == false)
            return;

        EffectManager.singleton.GetEffect<EffectTimeout>(m_kWL.CartridgeEffect, (kEffect) =>
        {
            kEffect.Attach(m_transCartridge2);
            kEffect.SetLayer(GameSetting.LAYER_VALUE_MAIN_PLAYER);
            kEffect.SetTimeOut(-1.0f);
            kEffect.Play();
        });
    }

    //播放视角武器射击特效
	protected void PlayOPFireLineEffect( Vector3 vec3RayHitPos )
	{
        // Tracers for observed players need both the global gun-fire effect switch and the quality
        // setting.
        if (GameSetting.enableGunFire == false || QualityManager.enableOPFileLine == false)
			return;
		
		// 弹道特效(非第一人称可能会出现穿帮,故限制非主角的弹道特效轨迹必须比较小)
		if (string.IsNullOrEmpty(m_kWL.BulletEffect2))
			return;
		
		// 频率计算
		m_iFireLineTick++;
		// For example, with BulletEffectFrequency 3, calls 1 and 2 return early and call 3 draws a
		// tracer and resets the count.
		if (m_iFireLineTick < m_kWL.BulletEffectFrequency)
			return;
		
		m_iFireLineTick = 0;

        Vector3 forwardDir;
        float dis = 50.0f;

        // When both hands hold a gun, an even m_iAniIndex uses the first muzzle and an odd one
        // uses the second. A single gun always uses the first.
        Vector3 firePoint = !isBothHandSlot || (m_iAniIndex % 2 == 0) ?
                            m_transFirePoint.position : m_transFirePoint2.position;

        // A zero hit position means no hit point was reported. The tracer then follows the
        // muzzle's forward axis for the default 50 units.
        if (vec3RayHitPos == Vector3.zero)
        {
            //用于非发射弹道射线的武器，bow手雷等
            forwardDir = !isBothHandSlot || (m_iAniIndex % 2 == 0) ?
                         m_transFirePoint.forward : m_transFirePoint2.forward;
        }
        else
        {
            forwardDir = vec3RayHitPos - firePoint;
            // This distance is the length from the muzzle to the hit point.
            dis = forwardDir.magnitude;
        }

        // The direction is normalized here, so the effect receives a unit vector together with a
        // separate travel distance.
        PlayFireLineEffect(Vector3.Normalize(forwardDir), firePoint, dis, m_kWL.BulletEffect2);
	}

    protected void PlayMPFireLineEffect(Ray ray, Vector3 targetPos)
    { }

    private void PlayFireLineEffect(Vector3 vec3Dir, Vector3 vec3StartPos, float fDis, string strBulletEffect)
    {
        EffectManager.singleton.GetEffect<EffectMove>(strBulletEffect, (kEffect) =>
        {
            if (kEffect == null)
                return;

            if (m_released == true)
            {
                kEffect.Release();
                return;
            }

            // A configured time of 0 or less keeps the effect prefab's own timeout. First-person
            // view and other views use separate time and speed fields.
            float fTime2 = isFPV ? m_kWL.BulletEffectTime1 : m_kWL.BulletEffectTime2;
            fTime2 = fTime2 > 0 ? fTime2 : kEffect.timeOut;

            kEffect.Attach(vec3StartPos, vec3Dir, Space.World, SceneManager.singleton.effectRoot, 0.01f);
            kEffect.distance = fDis;
            kEffect.speed = isFPV ? m_kWL.BulletEffectSpeed : m_kWL.BulletEffectSpeed2;
            kEffect.timeOut = fTime2;

            if (m_bUseawakenFireLineColor == true)
            {
                foreach (var renderer in kEffect.rendererList)
                {
                    SetRendererTintColor(renderer, m_awakenFireLineColor);
                }
            }

            kEffect.Play();
        });
    }

    protected EptInt GetMPWeaponFireType()
    {
        return FireType.FIRE_NORMAL;
    }

    protected virtual string GetMPWeaponFireAni(int fireType)
    {
        if (isBothHandSlot)
        {
            // With both hands holding a gun, the index cycles through MPFireAni. For a length of 2
            // it goes -1→0→1→0, alternating between the first and second gun on each shot.
            m_iAniIndex = m_iAniIndex == m_kWL.MPFireAni.Length - 1 ? 0 : m_iAniIndex + 1;
            return m_kWL.MPFireAni[m_iAniIndex];
        }

        // For a single gun, normal fire uses entry 0 and continuous fire uses entry 1. If the
        // array is too short the index stays -1 and "" is returned.
        m_iAniIndex = -1;
        if (fireType == FireType.FIRE_NORMAL)
        {
            if (m_kWL != null && m_kWL.MPFireAni.Length >= 1)
            {
                m_iAniIndex = 0;
            }
        }
        else if (fireType == FireType.FIRE_CONTINUOUS)
        {
            if (m_kWL != null && m_kWL.MPFireAni.Length >= 2)
            {
                m_iAniIndex = 1;
            }
        }
        if (m_iAniIndex != -1)
        {
            return m_kWL.MPFireAni[m_iAniIndex];
        }
        return "";
    }

	protected Vector3 firePoint
	{
		get 
		{ 
            // Without a muzzle slot, a nonzero SlotType falls back to the left-hand slot and 0
            // falls back to the right-hand slot.
            if( m_transFirePoint == null )
			{
                if (m_kWL.SlotType != 0)
                {
                    return m_kPlayer.leftHandSlot.position;
                }
                else
                {
                    return m_kPlayer.rightHandSlot.position;
                }
			}
            return m_transFirePoint.position;
        }
	}

    public bool hasScopeButton
    {
        get
        {
			// Snipers show the scope button only when ContinuousSniper is above 0. Other guns show
			// it when ZoomMode is nonzero, matching where SetData creates a scope.
			if(((this is WeaponSniper) && m_kWL.ContinuousSniper > 0) ||
				(!(this is WeaponSniper) && m_kWL.ZoomMode != 0))
				return true;

            return false;
        }
    }

    protected override float fireRate
    {
        get
        {
            // With no player, returns float.MaxValue, so no "time since last shot >= fireRate"
            // check can pass.
            if (m_kPlayer == null)
                return float.MaxValue;

            float iFireRate = 0;

            // The server rates are treated as per minute, giving seconds between shots. For
            // example, 600 gives 0.1 s. The zoomed rate is only used while scoped and when it is
            // above 1.0.
            if (isZoomOrOut && m_kPlayer.serverData.ZoomFireRate(atkType) > 1.0f)
                iFireRate = 60 / m_kPlayer.serverData.ZoomFireRate(atkType);
            else
                iFireRate = 60 / m_kPlayer.serverData.FireRate(atkType);

            return iFireRate;
        }
    }

    //先判断本地测试能否成功，再向下执行
    override protected void TryToFire()
    {
        base.TryToFire();

        // 弹药先不够自动换弹
        string strTestRst = TestWeapon();
        // Any result other than success stops firing first. ZOOMINOUT and UNKNOW then do nothing
        // more.
        if (strTestRst != WEAPON_TEST_SUCCESS)
            StopFire();

        switch (strTestRst)
        {
            case WEAPON_TEST_SUCCESS:
                {
                    DoFireReally();
                    break;
                }

            case WEAPON_TEST_NEED_RELOAD:
                {
                    // A reload is only started if none is already pending.
                    if (m_iReloadTimer == -1)
                    {
                        ReloadAmmo();
                    }

                    break;
                }

            case WEAPON_TEST_NO_AMMO:
                {
                    PlayFireEmptySound();
                    break;
                }
        }
    }

    override protected void DoFireReally()
    {
        m_kPlayer.status.fire = true;

        m_aimRay = AutoAim.CurAimRay;

        //播动画
        PlayerAniBaseController em = m_kPlayer.playerAniController;

        // The fire animation is chosen before the gun's animations are stopped. For guns in both
        // hands this call also advances m_iAniIndex, which later picks the muzzle and flash.
        string strFireAni = GetMPWeaponFireAni(m_fireType);
        StopWeaponAni();

        // Single shots and shotguns restart the body fire animation each time. Continuous fire
        // only starts it when it is not already playing, and it turns on camera shake and strafe
        // firing.
        if (m_fireType == FireType.FIRE_NORMAL || isShotGun == true)
        {
            em.Play(strFireAni, 0);
            em.SetBool("strafeFire", false);
            m_kPlayer.cameraShaker.apply = false;
        }
        else if (m_fireType == FireType.FIRE_CONTINUOUS)
        {
            if(em.IsCurrentAni(strFireAni) == false)
                em.Play(strFireAni, 0, FIRE_ANI_DEFAULT_LENGTH);
            em.SetBool("strafeFire", true);
            m_kPlayer.cameraShaker.apply = true;
        }

        //开枪射线判断
        if (m_skillState == SkillState.SkillFire && m_kWL.FireDelay > 0)
        {
            // Skill fire with a FireDelay defers the ray test. The callback drops the shot if the
            // player switched weapons in the meantime.
            m_iFireSkillTimerId = TimerManager.SetTimeOut(m_kWL.FireDelay, () =>
            {
                    m_iFireSkillTimerId = -1;
                    if (m_kPlayer.curWeapon != this)
                        return;

                    DoWeaponFireLogic();
            });    
        }
        else
        {
            DoWeaponFireLogic();
             // 单发
             if (m_fireType == FireType.FIRE_NORMAL)
             {
                 m_kSP.EndGunFireSound();
                 // m_bIsFireBefore is false when this shot consumed the key press in shot or burst
                 // mode, so the firing state ends here for a single shot.
                 if (m_bIsFireBefore == false)
                 {
                     StopFire();
                 }
             }
        }

        //双枪枪械兼容
        if (ammoNumInClip == 0 && hasAmmo == true && isBow == false)
        {
            TimerManager.SetTimeOut(fireRate, () =>
            {
                if (m_kPlayer == null || !m_kPlayer.serverData.alive || this != m_kPlayer.curWeapon )
                    return;

                this.ReloadAmmo();
            });
        }
    }
		
	// 开枪实际处理
    virtual protected void DoWeaponFireLogic()
    {
        // 计数
        int iShotTime = 1;
        // Defaults describe one shot with no gap. Burst mode below replaces both values.
        float fBurstCD = 0.0f;
        int fireMode = m_kWL.FireMode;
        int iHitNum = 0;
        // 点射
        if (fireMode == FireMode.FIREMODE_BURST)
        {
            int ammoNum = 0;
            if (isSkillWeapon)
            {
                // A skill weapon copies its ammo counts from the previously held weapon before the
                // burst size is worked out.
                LocalWeaponData data = m_kPlayer.localPlayerData.GetLocalWeaponData(m_weaponMgr.preWeapon);
                m_kLWD.subAmmoNum = data.subAmmoNum;
                m_kLWD.curClipAmmoNum = data.curClipAmmoNum;
            }
            ammoNum = (int) (isSubWeapon? m_kLWD.subAmmoNum : m_kLWD.curClipAmmoNum);

            int fireNum = (m_kWL.BurstNum > 0) ? m_kWL.BurstNum : 1;
            // The burst is limited by ammo. For example, BurstNum 3 with 2 rounds gives 2 shots,
            // and BurstRate 600 spaces them 60/600 = 0.1 s apart.
            iShotTime = ammoNum >= fireNum ? fireNum : ammoNum;

            if (m_kWL.BurstRate <= 0)
            {
                Logger.Warning("BurstRate <= 0 " + m_kWL.ID);
            }
            else
            {
                fBurstCD = 60 / m_kWL.BurstRate;
            }
        }

        //这里使用计数器的原因是同步是以最低射速算的，服务器可能会偶尔与单机计算的射速不符，所以有可能出现实际射速无法正常显示
        //射速的问题已经处理了，但还是使用计数器，以防再次出现类似的问题，这种计数法，最理想的情况是完全不丢射击点进行处理的
        if (m_kWL.FireSound != null && m_kWL.FireSound.Length >= 2)
            m_kSP.BeginGunFireSound(new string[] { m_kWL.FireSound[1] }, m_kWL.FireSoundProbability, m_kWL.FireSoundSpawn[0], m_kWL.FireSoundSpawn[1], AudioManager.FightSoundVolume);

        string strFireAni = "";
        if (m_kWL.FireAni != null)
        {
            if (m_kWL.FireAni.Length == 1)
            {
                strFireAni = m_kWL.FireAni[0];
            }
            else if (m_kWL.FireAni.Length == 2)
            {
                // A two-entry FireAni uses [0] for normal fire and [1] for continuous fire. A
                // single entry serves both.
                strFireAni = m_fireType == FireType.FIRE_NORMAL ? m_kWL.FireAni[0] : m_kWL.FireAni[1];
            }
        }
        if (m_kAni.GetClip(strFireAni))
        {
            m_kAni.Stop();
            m_kAni.Play(strFireAni);
        }

        PlayMPFireMountEffect();

        //枪械开火计时回调逻辑，这里使用TO的原因是，由于FREE的定时器不会响应拖动窗口影响
        Action<object> FireLogicAct = null;
        // Each run fires one shot and passes the remaining count as arg. For example, with
        // iShotTime 3, runs receive 3, 2 and 1. Runs with arg above 1 schedule the next one
        // fBurstCD later, and the run with arg 1 finishes the burst.
        FireLogicAct = (arg) =>
        {
            // A shot is abandoned if the player died or the current weapon's id changed before the
            // timer ran.
            if (!m_kPlayer.serverData.alive || weaponId != m_kPlayer.curWeapon.weaponId)
                return;

            //开枪下帧才去做同步，这里是为了解决跳帧的射击动作（射击过程中切换了副武器,武器3结束准备同步武器2的射线）
            // 玩家主武器的射线由 上次射击最后的瞄准射线确定
            WorldManager.singleton.EnableRoleBodyPartCollider(true, true);
            m_aimRay = AutoAim.CurAimRay;

            // 测试射线
            int curShotTime = (int)arg;

            if (GameSetting.enableGunFire == true)
            {
                if (isBothHandSlot == true)
                {
                    if (m_iAniIndex % 2 == 0)
                    {
                        //第一把枪的开火特效
                        if (m_kEffectGunFire != null)
                            m_kEffectGunFire.Play();

                        AttachAndPlayCartridgeEffect();
                    }
                    else
                    {
                        //第二把枪的开火特效
                        if (m_kEffectGunFire2 != null)
                            m_kEffectGunFire2.Play();

                        AttachAndPlayCartridgeEffect2();
                    }
                }
                else
                {
                    //播开火特效
                    if (m_kEffectGunFire != null)
                        m_kEffectGunFire.Play();

                    //弹壳飞出特效
                    AttachAndPlayCartridgeEffect();
                }
            }

            //减弹药
            ReduceAmmoNum( );

            // 所以射线检测
            int iPellets = m_kWL.Pellets <= 0 ? 1 : m_kWL.Pellets;
            int iBullCount = protoBulletCnt;
            bool hitRet = false;

            if (m_kSpread != null)
            {
                tos_fight_fire tosFire = DoMainPlayerRayTest(m_kSpread.ApplySpread(), iBullCount, true, out hitRet);

                List<p_hit_info[]> hitInfo = new List<p_hit_info[]>();
                hitInfo.AddRange(tosFire.hitList);

                for (int i = 1; i < iPellets; ++i)
                {
                    bool hit;
                    // Extra pellets only play hit effects while no earlier pellet has hit an
                    // enemy, so a shotgun blast shows at most one hit from a later pellet.
                    tos_fight_fire hitTemp = DoMainPlayerRayTest(m_kSpread.ApplySpread(), iBullCount, !hitRet, out hit);
                    if (!hitRet)
                        hitRet = hit;
                    hitInfo.AddRange(hitTemp.hitList);
                }

                tosFire.hitList = hitInfo.ToArray();
                tosFire.notPlayAni = 0;
                // Packs m_iAniIndex into bits 1–2 and clip ammo modulo 10 into bits 4–7, leaving
                // bit 0 clear. For example, index 1 with 27 rounds gives 2 + (7<<4) = 114. Fire2
                // reads bit 0 and bits 1–2 back.
                tosFire.notPlayAni += (byte)((m_iAniIndex << 1) & 0x6);
                tosFire.notPlayAni += (byte)((((int)localWeaponData.curClipAmmoNum) % 10 << 4) & 0xF0);
                tosFire.timeStamp = Time.timeSinceLevelLoad;
                WorldManager.SendUdp(tosFire);
            }

            if (hitRet)
            {
                // iHitNum is captured by the closure, so it counts hits across every shot of the
                // burst.
                iHitNum++;
            }
            else
            {
                GameDispatcher.Dispatch("mainplayer_wrong_atk");
            }

            UpdateAmmoInfo();

            //连射完毕检查自动换弹
            if (!isSubWeapon && fireMode == (int)FireMode.FIREMODE_BURST)
            {
                // Burst mode also checks for an empty clip after each shot and schedules the
                // automatic reload.
                if (ammoNumInClip == 0 && hasAmmo == true)
                {
                    TimerManager.SetTimeOut(fireRate, () =>
                    {
                        if (m_kPlayer == null || !m_kPlayer.serverData.alive || this != m_kPlayer.curWeapon)
                            return;

                        this.ReloadAmmo();
                    });
                }
            }

            // 计数
            --iShotTime;
            if (curShotTime > 1)
            {
                TimerManager.SetTimeOut(fBurstCD, FireLogicAct, iShotTime);
            }
            else
            {
                //弹道计算完毕,开枪逻辑执行完毕回调
                if (m_fireCallBack != null)
                {
                    Action hitAct;
                    hitAct = () =>
                    {
                        m_fireCallBack();
						m_fireCallBack = null;
                        m_iFireSkillTimerId = -1;
                    };

                    // The completion callback runs once after the last shot, after FireAfterDelay
                    // if one is set. Its timer id is stored, and the callback is cleared once it
                    // has run.
                    if(m_kWL.FireAfterDelay > 0)
                        m_iFireSkillTimerId = TimerManager.SetTimeOut(m_kWL.FireAfterDelay, hitAct);
                    else
                        hitAct();
                }
            }
            WorldManager.singleton.EnableRoleBodyPartCollider(false, true);

            GameDispatcher.Dispatch(GameEvent.GAME_BATTLE_SUPERHEROHIT, UsingBurstFire, iHitNum, isZoom);
        };
        // Even the first shot goes through a zero-delay timeout, so the ray test runs in a later
        // timer tick rather than inside the key handler.
        TimerManager.SetTimeOut(0, FireLogicAct, iShotTime);
    }

    internal virtual tos_fight_fire DoMainPlayerRayTest(float spread, int bulletCnt, bool isPlayHit, out bool isHitEnemy)
    {
        isHitEnemy = false;

        int layerMask = LayerUtil.GetBattleInteractiveLayerMask();

        // While zoomed, the spread is scaled by the server's sights factor.
        if (isZoomOrOut == true)
        {
            spread *= m_kPlayer.serverData.SpreadSightsFactor(atkType);
        }

        Ray aimRay = m_aimRay;

        List<RaycastHit> hitList;
        // Picks a random spread between StandSpreadMinFactor × spread and spread, then turns it
        // into a yaw angle with SpreadYawFactor.
        float iSpread = UnityEngine.Random.Range(spread * m_kWL.StandSpreadMinFactor, spread);
        float fMinYaw = iSpread * m_kWL.SpreadYawFactor;
        if (GlobalConfig.showSpreadDebugInfo == true)
            Logger.Log("散射值：" + spread.ToString() + " 最终散射值：" + fMinYaw + "\n");

        // Tilts forward by the yaw angle, then spins it by a random whole degree from 0 to 359
        // around forward to scatter it in a cone. The vertical part is rescaled by pitch/yaw, and
        // the result is rotated into the aim ray's frame.
        Vector3 spreadDir = Quaternion.AngleAxis(fMinYaw, Vector3.up) * Vector3.forward;
        spreadDir = Quaternion.AngleAxis(UnityEngine.Random.Range(0, 360), Vector3.forward) * spreadDir;
        // A zero yaw zeros the vertical part directly, which also skips the pitch/yaw division.
        if (fMinYaw == 0)
            spreadDir.y = 0;
        else
            spreadDir.y = spreadDir.y * (m_kWL.SpreadPitchFactor / m_kWL.SpreadYawFactor);
        aimRay.direction = Quaternion.LookRotation(m_aimRay.direction) * spreadDir;

        // All hits within 1000 units are collected and sorted nearest first, so index 0 is the
        // first surface the bullet meets.
        RaycastHit[] hitArray = Physics.RaycastAll(aimRay, 1000.0f, layerMask);
        hitList = new List<RaycastHit>(hitArray);
        hitList.Sort((RaycastHit kRH1, RaycastHit kRH2) =>
        {
            return kRH1.distance - kRH2.distance >= 0 ? 1 : -1;
        });

        List<p_hit_info> hitInfoList = new List<p_hit_info>();

        bool isPlayHitSound = true;

        int iLen = hitList.Count;
        // Penetration is limited to the server's MaxHitCount when that is nonzero, then capped
        // again at 3 hits for shotguns and 10 for other guns.
        int maxHitCnt = m_kPlayer.serverData.MaxHitCount(atkType);
        if (maxHitCnt != 0)
        {
            iLen = hitList.Count > maxHitCnt ? maxHitCnt : hitList.Count;
        }
        if (isShotGun)
        {
            iLen = iLen > 3 ? 3 : iLen;
        }
        else
        {
            iLen = iLen > 10 ? 10 : iLen;
        }

        RaycastHit kRH;
        List<BasePlayer> list_hit_player = new List<BasePlayer>();
        List<BasePlayer> list_no_damage_player = new List<BasePlayer>();
        bool isPlayEnvEffect = false;
        // 客户端瞄准点
        Vector3 vTargetPoint = Vector3.zero;
        for (int i = 0; i < iLen; ++i)
        {
            kRH = hitList[i];

            GameObject kGO = kRH.collider.gameObject;
            Transform trans = kGO.transform;

            //播放击中场景物件的特效
            int matType;
            // The building impact effect plays only when the nearest hit is a building with a
            // non-default material.
            if (i == 0 && isPlayEnvEffect == false && LayerUtil.IsBuildLayer(kGO.layer))
            {
                matType = SceneManager.GetMaterialType(kGO);
                if (matType != PhysicsMaterialType.Default)
                {
                    isPlayEnvEffect = true;
                    PlayHitBuildingEffect(kRH.point, kRH.normal, matType, GameSetting.GUN_EFFECT_MAT_TYPE, 0);
                }
            }

            // The first hit point becomes the reported target. The check against Vector3.zero
            // means a hit exactly at the origin is not kept.
            if (vTargetPoint == Vector3.zero)
                vTargetPoint = kRH.point;

            p_hit_info rst = null;

            // A building hit is only reported when its material is not Default, and other layers
            // add nothing to the list.
            if( LayerUtil.IsBuildLayer( kGO.layer ) == true )
            {
                matType = SceneManager.GetMaterialType(kGO);
                if (matType != PhysicsMaterialType.Default)
                {
                    rst = new p_hit_info(){ matType = matType };
                }
            }
            else if( LayerUtil.IsPlayerLayer( kGO.layer ) == true )
            {
                GameObject hitPlayerGO = null;

                // Colliders belong to body-part children, so the root object's hash is used to
                // look up the player.
                Transform kRootTransform = trans.root;
                if (kRootTransform != null)
                    hitPlayerGO = kRootTransform.gameObject;
                else
                    hitPlayerGO = kGO;

                BasePlayer hitPlayer = WorldManager.singleton.GetPlayerWithGOHash(hitPlayerGO.GetHashCode ());

                // Skips unknown players, players already hit by this ray, players that may not be
                // attacked, players already marked as no-damage, and colliders rejected by the
                // anti-cheat check.
                if ( hitPlayer == null || list_hit_player.Contains (hitPlayer) == true || WeaponBase.CanAttack( hitPlayer ) == false || list_no_damage_player.IndexOf(hitPlayer) != -1 || AntiCheatManager.CheatCollider(hitPlayer, kRH.collider, kRH.point) )
                    continue;

                int bodyID = BasePlayer.GetBodyPartID( kGO.name );
                // A hit on the shadow body part marks that player as no-damage, so their later
                // colliders on this ray are ignored too.
                if (bodyID == BasePlayerBodyPart.BP_SHADOW)
                {
                    list_no_damage_player.Add(hitPlayer);
                    continue;
                }

                // Each player is reported at most once per ray, even if the ray passes through
                // several of their colliders.
                list_hit_player.Add(hitPlayer);

                rst = new p_hit_info()
                {
                    matType = SceneManager.GetMaterialType(kGO),
                    bodyPart = bodyID,
                    actorId = hitPlayer.serverData.id,
                    pos = hitPlayer.beShotPos
                };

				// The hit-player effect only plays when the nearest collider is a non-friendly
				// player and the caller allows hit effects. The hit sound below plays for every
				// accepted player.
				if(i == 0 && isPlayHit == true)
				{
					if(isPlayHitSound == true && !LayerUtil.IsFriendPlayerLayer(kGO.layer))
					{
						PlayHitPlayerEffect(hitPlayer, kRH.point, kRH.normal, rst.bodyPart, GameSetting.GUN_EFFECT_MAT_TYPE);
						isPlayHitSound = false;
					}
				}

                PlayerHitSound(m_kPlayer.position, rst.bodyPart, GameSetting.GUN_EFFECT_MAT_TYPE, 1.0f);

                isHitEnemy = true;
            }

            if (rst != null)
            {
                hitInfoList.Add(rst);
            }
        }

		// 自己枪口射出的弹道射线
		if (hitList.Count > 0)
		{
			RaycastHit kHitInfo = hitList[0];
            PlayMPFireLineEffect(aimRay, kHitInfo.point);
		}

        tos_fight_fire tosfire;

        if (GameSetting.openFireHitInfo == true)
        {
            // Debug logging of each hit player's reported and server positions, done only when
            // openFireHitInfo is enabled.
            string strHitInfoList = "";
            for (int i = 0; i < hitInfoList.Count; ++i)
            {
                if (hitInfoList[i].actorId != 0)
                {
                    strHitInfoList += "id=" + hitInfoList[i].actorId + " hitPos=" + hitInfoList[i].pos;

                    BasePlayer kRole = WorldManager.singleton.GetPlayerById(hitInfoList[i].actorId);
                    if (kRole != null)
                        strHitInfoList += " serverPos=" + kRole.serverPos;
                }
            }

            if (!strHitInfoList.IsNullOrEmpty())
                Logger.Log("HitInfo: " + strHitInfoList + " firePos=" + m_kPlayer.position);
        }

        // With no hit, the target falls back to a point 20 units along the ray from the camera.
        vTargetPoint = vTargetPoint == Vector3.zero ? SceneCamera.singleton.position + aimRay.direction * 20 : vTargetPoint;
        {
            tosfire = new tos_fight_fire()
            {
                hitPos = vTargetPoint,
                hitList = new p_hit_info[][] { hitInfoList.ToArray() },
                bulletCount = bulletCount,
                weaponVer = m_kPlayer.serverData.weaponVer,
                isZoom = this.isZoomOrOut,
                relyBulletCount = relyBulletCount,
                atkType = WeaponAtkTypeUtil.GetWeaponAtkType(isSubWeapon ? m_kPlayer.curWeapon.weaponConfigLine.SubType : m_kWL.SubType, MainPlayer.singleton.useAdvAmmo, isSubWeapon),
				firePos = m_kPlayer.position,
				cameraRot = new short[]{(short)(50 * SceneCamera.singleton.localEulerAngles.x), (short)(50 * SceneCamera.singleton.localEulerAngles.y)}
            };
        }

        return tosfire;
    }

    override internal void Fire2(toc_fight_fire arg)
	{
		if (gameObject == null || !m_kPlayer.alive)
			return;

        if (m_kPlayer is OtherPlayer)
        {
            // Decodes the flags packed by the shooter: bit 0 means the animation is skipped, and
            // bits 1–2 hold the fire animation index. An index beyond OPFireAni falls back to 0.
            bool bIsNotPlayAni = ((arg.notPlayAni & 0x1) == 1);
            int  iAniIdx = (arg.notPlayAni >> 1) & 0x3;
            if (!bIsNotPlayAni)
            {
                // The walk-waggle animation layer is turned off while the observed player fires on
                // the move.
                if (m_bIsWalkWaggle == true &&
                    m_kPlayer.playerAniController.animator != null &&
                    m_kPlayer.playerAniController.animator.GetBool("move") == true)
                {
                    m_kPlayer.playerAniController.EnableWalkWaggleLayer(false);
                }

                int iFireAniCount = iAniIdx < m_kWL.OPFireAni.Length ? iAniIdx : 0;
                m_kPlayer.playerAniController.Play(m_kWL.OPFireAni[iFireAniCount]);

                // 开枪特效
                if (GameSetting.enableGunFire == true && m_kPlayer.isRendererVisible == true)
                {
                    PlayOPFireMountEffect(iFireAniCount);

                    // A single gun always flashes the first muzzle. With a gun in both hands, an
                    // even index flashes the first muzzle and an odd index the second.
                    if (isBothHandSlot == false || iAniIdx % 2 == 0)
                    {
                        if (m_kEffectGunFire != null)
                            m_kEffectGunFire.Play();
                    }
                    else
                    {
                        if (m_kEffectGunFire2 != null)
                            m_kEffectGunFire2.Play();
                    }
                }

                if (m_kWL.FireSound != null && m_kWL.FireSound.Length >= 2 && GameSetting.enableSound == true)
                    m_kSP.PlayOneShot(m_kWL.FireSound[1], AudioManager.FightSoundVolume);
            }

			// 播放视角武器弹道特效
			PlayOPFireLineEffect(arg.hitPos);
        }
        else
        {
            // Any player that is not an OtherPlayer replays the shot with first-person-style
            // animation, sound and gun clips here, but without firing rays.
            m_kPlayer.status.fire = true;
            m_kPlayer.status.reload = false;

            m_aimRay = AutoAim.CurAimRay;

            PlayerAniBaseController em = m_kPlayer.playerAniController;

            int fireAniType = FireType.FIRE_NORMAL;
            string strFireAni = GetMPWeaponFireAni(fireAniType);
            StopWeaponAni();

            em.Play(strFireAni, 0);

            // 开枪声音相关
            if (m_kWL.FireSound != null && m_kWL.FireSound.Length >= 2)
                m_kSP.PlayOneShot(m_kWL.FireSound[1], AudioManager.FightSoundVolume);

            PlayMPFireMountEffect();

            if (m_kWL.FireAni != null && m_kWL.FireAni.Length != 0)
            {
                string strGunFireAni = "";
                if (isBothHandSlot == false)
                {
                    if (m_kWL.FireAni.Length == 1)
                    {
                        strGunFireAni = m_kWL.FireAni[0];
                    }
                    else if (m_kWL.FireAni.Length == 2)
                    {
                        strGunFireAni = m_fireType == FireType.FIRE_NORMAL ? m_kWL.FireAni[0] : m_kWL.FireAni[1];
                    }

                    if (m_kAni.GetClip(strGunFireAni) != null)
                    {
                        m_kAni.Stop();
                        m_kAni.Play(strGunFireAni);
                    }
                }
                else
                {
                    // With a gun in both hands, m_iAniIndex (just advanced by GetMPWeaponFireAni)
                    // picks the gun. The second gun uses FireAni[1] when it exists and FireAni[0]
                    // otherwise.
                    if (m_iAniIndex % 2 == 0)
                    {
                        strGunFireAni = m_kWL.FireAni[0];
                        if (m_kAni.GetClip(strGunFireAni) != null)
                        {
                            m_kAni.Stop();
                            m_kAni.Play(strGunFireAni);
                        }
                    }
                    else
                    {
                        strGunFireAni = m_kWL.FireAni.Length == 1 ? m_kWL.FireAni[0] : m_kWL.FireAni[1];
                        if (m_kAni2.GetClip(strGunFireAni) != null)
                        {
                            m_kAni2.Stop();
                            m_kAni2.Play(strGunFireAni);
                        }
                    }
                }

            }

            // 播放开火特效
            float fBurstCD = 0;
            // 点射
            if (m_kWL.FireMode == FireMode.FIREMODE_BURST)
            {

                if (m_kWL.BurstRate <= 0)
                {
                    Logger.Warning("BurstRate <= 0 " + m_kWL.ID);
                }
                else
                {
                    fBurstCD = 60 / m_kWL.BurstRate;
                }
            }

            // Flashes are delayed by one burst interval, or fire at once when not in burst mode.
            // Both muzzles flash when both effects exist.
            TimerManager.SetTimeOut(fBurstCD, () =>
            {
                if (m_released || !m_kPlayer.serverData.alive || this != m_kPlayer.curWeapon)
                    return;

                if (GameSetting.enableGunFire == true)
                {
                    if (m_kEffectGunFire != null) m_kEffectGunFire.Play();
                    if (m_kEffectGunFire2 != null) m_kEffectGunFire2.Play();

                    AttachAndPlayCartridgeEffect();
                }
            });

        }

        // Both branches cast the impact ray from this weapon's fire point toward the reported hit
        // position.
        DoOtherPlayerRayTest(firePoint, Vector3.Normalize(arg.hitPos - firePoint), GameSetting.GUN_EFFECT_MAT_TYPE);     
    }

    protected virtual void DoOtherPlayerRayTest(Vector3 rayPos, Vector3 rayDir, string matEffectType)
	{
        if (GameSetting.enableOPRayTest == false)
			return;
		
		m_hitBuildingTick++;
		// A first-person watched player casts every time. Others cast only every
		// OPHitBuildingInterval calls.
		if(isFPWatchPlayer || m_hitBuildingTick >= GlobalConfig.gameSetting.OPHitBuildingInterval)
		{
			m_hitBuildingTick = 0;
			RaycastHit kRH;
			if (Physics.Raycast(rayPos, rayDir, out kRH, 1000.0f, GameSetting.LAYER_MASK_BUILDING))
			{
				// The impact effect shows when the player is being watched, in spectate mode, when
				// the main player is dead, or when the hit is within HitBuildingEffectDis of the
				// main player. Squared distances are compared.
				if( isFPWatchPlayer || WorldManager.singleton.isViewBattleModel || (MainPlayer.singleton != null && (!MainPlayer.singleton.isAlive || Vector3.SqrMagnitude(kRH.point - MainPlayer.singleton.position) <= Mathf.Pow(GlobalConfig.gameSetting.HitBuildingEffectDis, 2))))
				{
					int matType = SceneManager.GetMaterialType(kRH.collider.gameObject);
					PlayHitBuildingEffect(kRH.point, kRH.normal, matType, matEffectType, 0, rayDir, rayPos, true);
				}
			}
		}
	}
	
	override public void SkillBurstFire(int burstNum, System.Action fireEndCB)
    {
        int ammo = this.ammoNumInClip;

        // With no ammo or a non-positive count, the callback runs immediately and no shot is
        // fired.
        if (ammo <= 0 || burstNum <= 0)
        {
            if (fireEndCB != null)
                fireEndCB();

            return;
        }

        base.SkillBurstFire(burstNum, fireEndCB);

        // For example, 2 rounds and burstNum 5 give 2 shots. Each later shot is scheduled FireRate
        // after the previous one.
        int burstFireCount = ammo >= burstNum ? burstNum : ammo;
        Action SkillFire = null;
        SkillFire = delegate 
        {
            // The chain stops quietly if the weapon or player was released or the player died. In
            // that case fireEndCB is never called.
            if (released == true || m_kPlayer == null || m_kPlayer.released == true || m_kPlayer.isAlive == false)
                return;

            this.TryToFire();

            if ((-- burstFireCount) > 0)
            {
                TimerManager.SetTimeOut(FireRate, SkillFire);
            }
            else
            {

                if (fireEndCB != null)
                    fireEndCB();

                m_skillState = SkillState.None;

				GameDispatcher.Dispatch(GameEvent.GAME_BATTLE_SUPERHEROHIT, UsingBurstFire, 0, false);
            }
        };
        
        // Weapons configured for burst fire run the skill shots as continuous fire, and others as
        // single shots.
        if (m_kWL.FireMode == FireMode.FIREMODE_BURST)
            m_fireType = FireType.FIRE_CONTINUOUS;
        else
            m_fireType = FireType.FIRE_NORMAL;

        SkillFire();
    }

    // 换弹
    override public void ReloadAmmo()
    {
        switch (m_kWL.ReloadType)
        {
            case WeaponReloadType.RET_WHOLLY:
                ReloadAmmoWholly();
                break;

            case WeaponReloadType.RET_ONE_BY_ONE:
                ReloadAmmoOneByOne();
                break;

            default:
                // Unknown reload types are logged and then handled as a whole-clip reload.
                Logger.Error("ReloadAmmo ReloadType Err! Use Wholly Reload!");
                ReloadAmmoWholly();
                break;
        }
    }

    internal override void ReloadAmmo2(toc_fight_reload arg)
    {
        switch (m_kWL.ReloadType)
        {
            case WeaponReloadType.RET_WHOLLY:
                ReloadAmmo2Wholly(arg);
                break;

            case WeaponReloadType.RET_ONE_BY_ONE:
                ReloadAmmo2OneByOne(arg);
                break;

            default:
                Logger.Error("ReloadAmmo2 ReloadType Err! Use Wholly Reload!");
                ReloadAmmo2Wholly(arg);
                break;
        }
    }

    override public void ReloadAmmoComplete()
    {
        if (m_released == true || m_kPlayer == null || !m_kPlayer.alive)
            return;

        // Fills the clip up to clipSize from reserve, where -1 means unlimited reserve. For
        // example, clipSize 30, 12 loaded and 10 in reserve gives 10 moved, leaving 22 loaded and
        // 0 in reserve.
        int iNeedAmmo = m_kLWD.clipSize - m_kLWD.curClipAmmoNum;

        if (m_kLWD.extraAmmoNum == -1)
        {
            m_kLWD.curClipAmmoNum += iNeedAmmo;
        }
        else
        {
            if (m_kLWD.extraAmmoNum <= iNeedAmmo)
                iNeedAmmo = m_kLWD.extraAmmoNum;

            m_kLWD.extraAmmoNum -= iNeedAmmo;
            m_kLWD.curClipAmmoNum += iNeedAmmo;
        }
        // The reload is over, so the timer id, the alternation index and spread or recoil are all
        // reset.
        m_iReloadTimer = -1;
        m_iAniIndex = -1;
        if (m_kSpread != null)
        {
            m_kSpread.ClearRecoilAndSpread();
        }

        if (m_kPlayer is MainPlayer)
        {
            UpdateAmmoInfo();
        }
        m_kPlayer.OnReloadAmmoComplete();
        // Sends the reload message with false at the end of any reload. A one-by-one cancel sends
        // true.
        SendReloadMsg(false);
    }

    public override void StopReload()
    {
        // Cancels the pending step but leaves ammo as it is. Rounds already loaded one by one stay
        // in the clip.
        if (m_iReloadTimer != -1)
            TimerManager.RemoveTimeOut(m_iReloadTimer);

        m_iReloadTimer = -1;

        if (m_kPlayer != null && m_kPlayer.status != null && m_kPlayer.status.reload == true)
        {
            m_kPlayer.OnReloadAmmoComplete();

            // 杆枪换弹在取消时不会自动播换弹结束动画,其他类型换弹取消时播放换弹结束动画
            if (m_kWL.ReloadType == WeaponReloadType.RET_ONE_BY_ONE)
            {
                StopWeaponAni();
                m_kPlayer.playerAniController.CrossFade(m_kWL.MPIdleAni, FIRE_ANI_DEFAULT_LENGTH);

                SendReloadMsg(true);
            }
        }
    }

    // 整体换弹
    virtual internal void ReloadAmmoWholly()
    {
        if (isMainPlayer == true)
        {
            // The main player always leaves the scope on reload, even if the reload is then
            // refused below.
            ZoomOutImmediate();
			if (m_scopeButtonPressed)
				GameDispatcher.Dispatch(GameEvent.UI_SET_GUNSCOPE_BUTTON_STATUS, 0);

            // Refuses when already reloading, when there is no reserve, or when the clip is full.
            // Each refusal is reported to the player object.
            if( m_kPlayer.status.reload == true )
                return;
            
            if( hasExtAmmo == false )
            {
                m_kPlayer.OnReload_NoAmmo();
                return;
            }
            
            if( IsCurClipFull() == true )
            {
                m_kPlayer.OnReload_AmmoFull();        
                return;
            }
        }

        StopFire();
        StopWeaponAni();
        m_kPlayer.status.reload = true;

        //播放枪械换弹骨骼
        PlayerAniBaseController em = m_kPlayer.playerAniController;
        if (m_kWL.MPReloadAni.Length != 0)
        {
            em.Play(m_kWL.MPReloadAni[0]);
        }

        m_kPlayer.OnReload_Begin();

        if (m_kWL.ReloadAni.Length != 0)
        {
            if (m_kAni.GetClip(m_kWL.ReloadAni[0]) != null)
                m_kAni.Play(m_kWL.ReloadAni[0]);

            if (isBothHandSlot == true)
            {
                // Same pairing rule as the other paired animations: a single entry plays on both
                // guns, and otherwise the second gun uses entry 1.
                int iCnt = m_kWL.ReloadAni.Length == 1 ? 0 : 1;  //如果双枪的骨骼动画只有一个，就都使用这个动画，否者第一把枪使用第一个动画，第二把枪使用第二个动画
                if (m_kAni2.GetClip(m_kWL.ReloadAni[iCnt]) != null)
                    m_kAni2.Play(m_kWL.ReloadAni[iCnt]);
            }
        }

        //播放音效
        if (m_kWL.ReloadSound != null && m_kWL.ReloadSound.Length >= 3)
        {
            // Entry 0 is skipped and later entries are read in pairs of delay and sound name. For
            // example, length 5 gives pairs (1,2) and (3,4). An even length would read past the
            // end on its last pair.
            for (int i = 1; i < m_kWL.ReloadSound.Length; i += 2)
            {
                DelayPlayOneShot(float.Parse(m_kWL.ReloadSound[i]), m_kWL.ReloadSound[i + 1]);
            }
        }

        // 换弹计时
        m_iReloadTimer = TimerManager.SetTimeOut(m_kLWD.reloadTime, ReloadAmmoComplete);

        // 通知服务器
		if (isMainPlayer == true)
		{
            NetLayer.Send(new tos_fight_reload { reloadTime = m_kPlayer.serverData.reloadTime(atkType) });
			GameDispatcher.Dispatch(GameEvent.MAINPLAYER_RELOADBULLET_CD_MASK, Time.realtimeSinceStartup, true);
		}
    }

    virtual internal void ReloadAmmo2Wholly(toc_fight_reload arg)
    {
        if (m_released == true || m_kPlayer == null || m_kPlayer.playerAniController == null)
            return;

        if (gameObject == null || !m_kPlayer.serverData.alive)
            return;

        if (m_kPlayer is OtherPlayer)
        {
            float reloadTime = arg.reloadTime;
            // A reload time of 0 from the server falls back to the configured ReloadTime.
            if (reloadTime == 0)
                reloadTime = m_kWL.ReloadTime;


            m_kPlayer.playerAniController.Play(m_kWL.OPReloadAni);
            // For another player the timer only returns the body to idle. Ammo is not simulated
            // for them.
            m_iReloadTimer = TimerManager.SetTimeOut(reloadTime, () =>
            {
                m_iReloadTimer = -1;

                if (m_kPlayer == null || m_kPlayer.playerAniController == null)
                    return;

                // 不停止开火可以导致开火和换弹同时进入，导致动画乱播
                m_kPlayer.playerAniController.CrossFade(m_kWL.OPIdleAni, FIRE_ANI_DEFAULT_LENGTH);
            });
        }
        else if (m_kPlayer is FPWatchPlayer)
        {
            // A first-person watched player runs the full local reload flow so the view shows the
            // real animations.
            ReloadAmmo();
        }


    }

    // 逐颗换弹
    virtual internal void ReloadAmmo2OneByOne(toc_fight_reload arg)
    {
        //杆枪换弹只发1次协议
        m_reloadAmmoCount = arg.reloadConut;

        // The count is stored first because the shared path may reach ReloadAmmoOneByOne through
        // ReloadAmmo, which reads it.
        ReloadAmmo2Wholly(arg);
    }

    virtual internal void ReloadAmmoOneByOne()
    {
        if (isMainPlayer == true)
        {
            if (hasExtAmmo == false)
            {
                m_kPlayer.OnReload_NoAmmo();
                return;
            }

            if (IsCurClipFull() == true)
            {
                m_kPlayer.OnReload_AmmoFull();
                return;
            }
        }
        else if (isFPWatchPlayer == true)
        {
            //看视角逐发换弹没有子弹时不播放换弹动画
            if (m_reloadAmmoCount == 0)
            {
                m_kPlayer.OnReload_NoAmmo();
                return;
            }
        }

        // A reload cannot start until one fire interval has passed since the last shot.
        if (Time.timeSinceLevelLoad - this.lastFireTime < this.fireRate)
        {
            Logger.Warning("冷却没完成，不能装弹");
            return;
        }

        StopFire();
        m_kPlayer.status.reload = true;

        // 这里用到了Array参数顺序，所以如果调整Array数量，一定要修改我！
        float reloadBeginTime = float.Parse(m_kWL.MPReloadAni[1]);
        float reloadEndTime = float.Parse(m_kWL.MPReloadAni[5]);
        // Per-round time spreads the remaining reload time over a full clip. For example,
        // reloadTime 3, begin 0.5, end 0.5 and max 8 give 0.25 s per round.
        float reloadOneTime = ((float)m_kLWD.reloadTime - reloadBeginTime - reloadEndTime) / m_kLWD.maxAmmoNum;

        m_kPlayer.OnReload_Begin();

        m_kPlayer.playerAniController.Play(m_kWL.MPReloadAni[0]);


        if (m_kWL.ReloadAni.Length == 3 && !string.IsNullOrEmpty(m_kWL.ReloadAni[0]))
            m_kAni.Play(m_kWL.ReloadAni[0]);

        if (m_iReloadTimer != -1)
        {
            TimerManager.RemoveTimeOut(m_iReloadTimer);
        }
        // Starts the chain begin, then PlayReloadAni2 once per round via OnReloadAni2End, then
        // PlayReloadAni3, and finally ReloadAmmoComplete. Each step stores its timer in
        // m_iReloadTimer.
        m_iReloadTimer = TimerManager.SetTimeOut(reloadBeginTime, () =>
        {
            PlayReloadAni2();
        });

        //计算装弹总数
        int iNeedCnt = 0;
        if (isSubWeapon == false)
        {
            // Rounds to load are the room in the clip, limited by reserve. For example, max 8, 5
            // loaded and 10 in reserve give 3, so the reported time is 0.5 + 0.5 + 0.25 × 3 = 1.75
            // s.
            iNeedCnt = m_kLWD.maxAmmoNum - m_kLWD.curClipAmmoNum;
            if (m_kLWD.extraAmmoNum <= iNeedCnt)
                iNeedCnt = m_kLWD.extraAmmoNum;
        }

		//自己的查找是本地完成的，所以需要上报end动画
		if(isMainPlayer == true)
		{
			NetLayer.Send(new tos_fight_reload { reloadTime = reloadBeginTime + reloadEndTime + reloadOneTime * iNeedCnt, reloadConut = iNeedCnt});
		}

        //播放音效
        if (m_kWL.ReloadSound != null && m_kWL.ReloadSound.Length >= 3)
        {
            // Only the first delay and sound pair plays at the start. Later pairs belong to the
            // per-round and end stages.
            DelayPlayOneShot(float.Parse(m_kWL.ReloadSound[1]), m_kWL.ReloadSound[2]);
        }
    }

    internal void PlayReloadAni2()
    {
        float reloadBeginTime = float.Parse(m_kWL.MPReloadAni[1]);
        float reloadEndTime = float.Parse(m_kWL.MPReloadAni[5]);
        float reloadOneTime = ((float)m_kLWD.reloadTime - reloadBeginTime - reloadEndTime) / m_kLWD.maxAmmoNum;
        // The second-to-last ReloadAni entry is the per-round gun clip, and the last entry is the
        // closing clip used by PlayReloadAni3.
        if (m_kWL.ReloadAni.Length >= 2 && !string.IsNullOrEmpty(m_kWL.ReloadAni[m_kWL.ReloadAni.Length - 2]))
            m_kAni.Play(m_kWL.ReloadAni[m_kWL.ReloadAni.Length - 2]);
        m_kPlayer.playerAniController.Play(m_kWL.MPReloadAni[2]);
        m_iReloadTimer = TimerManager.SetTimeOut(reloadOneTime, OnReloadAni2End);

        if (m_kWL.ReloadSound != null && m_kWL.ReloadSound.Length >= 5)
            DelayPlayOneShot(float.Parse(m_kWL.ReloadSound[3]), m_kWL.ReloadSound[4]);
    }

    internal void PlayReloadAni3()
    {
        if (m_kWL.ReloadAni.Length >= 2 && !string.IsNullOrEmpty(m_kWL.ReloadAni[m_kWL.ReloadAni.Length - 1]))
            m_kAni.Play(m_kWL.ReloadAni[m_kWL.ReloadAni.Length - 1]);

        m_kPlayer.playerAniController.CrossFade(m_kWL.MPReloadAni[4], FIRE_ANI_DEFAULT_LENGTH);

        if (m_kWL.ReloadSound != null && m_kWL.ReloadSound.Length >= 7)
            DelayPlayOneShot(float.Parse(m_kWL.ReloadSound[5]), m_kWL.ReloadSound[6]);

        float reloadEndTime = float.Parse(m_kWL.MPReloadAni[5]);
        m_iReloadTimer = TimerManager.SetTimeOut(reloadEndTime, () =>
        {
            ReloadAmmoComplete();
        });
    }

    internal void OnReloadAni2End()
    {
        // If the reload was cancelled, the round is not loaded and the chain stops.
        if (m_kPlayer.status.reload == false)
            return;

        m_iReloadTimer = -1;

        if (isMainPlayer == true)
        {
            // The main player moves one round from reserve into the clip each step. A reserve of
            // -1 is unlimited and is not reduced.
            if (m_kLWD.extraAmmoNum != -1)
                m_kLWD.extraAmmoNum--;
            m_kLWD.curClipAmmoNum++;

            UpdateAmmoInfo();
            SendReloadMsg(true);

            // Loads the next round only while the clip has room and reserve ammo remains,
            // otherwise it plays the closing animation. A reserve of -1 is unlimited.
            if (IsCurClipFull() == false && (m_kLWD.extraAmmoNum > 0 || m_kLWD.extraAmmoNum == -1))
                PlayReloadAni2();
            else
                PlayReloadAni3();
        }
        else
        {
            //对方玩家不能在客户端换弹，所以要减少换弹量，当子弹换弹完成才播换弹结束动画
            m_reloadAmmoCount--;

            if (m_reloadAmmoCount > 0)
                PlayReloadAni2();
            else
                PlayReloadAni3();
        }
    }

    public override void WeaponSwitchOff()
    {
        base.WeaponSwitchOff();
        // Leaving the weapon drops zoom, spread, the firing and reloading flags, the alternation
        // index and any pending reload step.
        ZoomOutImmediate();

        if (m_kSpread != null)
        {
            m_kSpread.ClearRecoilAndSpread();
        }

        m_kPlayer.status.reload = false;
        m_kPlayer.status.fire = false;
        m_iAniIndex = -1;

        // 换弹取消
        if (m_iReloadTimer != -1)
            TimerManager.RemoveTimeOut(m_iReloadTimer);

        // 跳到Idle状态动作，防止重新模型重载播放动画出问题
        m_kAni.Jump2End();
        if (isBothHandSlot == true)
        {
            m_kAni2.Jump2End();
        }

        //停火结束音效
        m_kSP.EndGunFireSound();

        if (m_kPlayer is MainPlayer && hasScopeButton == true)
        {
            GameDispatcher.Dispatch(GameEvent.UI_SHOW_GUNSCOPE_BUTTON, false);
        }
    }

    public override void WeaponSwitched()
    {
        base.WeaponSwitched( );

        // WeaponSwitched may run on a released weapon, so nothing is attached in that case.
        if (m_released == true)
            return;

        m_iAniIndex = -1;
        // Flash effects are loaded on each switch-in, and the second one only when a second model
        // exists.
        AttachFireEffect();
        if (m_kGO2 != null)
            AttachFireEffect2();

        // Switch and idle animations and sounds play for the main player, and for a watched player
        // only after the view switch is done.
        if (isMainPlayer == true || (isFPWatchPlayer == true && ((FPWatchPlayer)m_kPlayer).isSwitchViewDone == true))
        {
            // Switch
            if (m_kWL.SwitchAni.Length != 0)
            {
                if (m_kAni.GetClip(m_kWL.SwitchAni[0]) != null)
                    m_kAni.Play(m_kWL.SwitchAni[0]);

                //如果是双枪兼容，切枪时两把枪都要播放切枪动画
                if (isBothHandSlot == true)
                {
                    int iCnt = m_kWL.SwitchAni.Length > 1 ? 1 : 0;
                    if (m_kAni2.GetClip(m_kWL.SwitchAni[iCnt]) != null)
                        m_kAni2.Play(m_kWL.SwitchAni[iCnt]);
                }
            }

            // Idle Have Ammo
            if (m_kWL.IdleAni.Length != 0)
            {
                // The first idle clip plays when reserve ammo is above 0. Otherwise the second
                // idle clip crossfades in, except in games tagged with the bow tag.
                if (m_kLWD.extraAmmoNum > 0)
                {
                    if (m_kAni.GetClip(m_kWL.IdleAni[0]) != null)
                        m_kAni.PlayQueued(m_kWL.IdleAni[0]);
                }
                else
                {
                    if (m_kWL.IdleAni.Length >= 2 && m_kAni.GetClip(m_kWL.IdleAni[1]) != null)
                    {
                        if(WorldManager.singleton.CheckGameTags(ConstDefine.CLIENT_GAME_TAG_BOW) == false)
                            m_kAni.CrossFadeQueued(m_kWL.IdleAni[1], 0.5f);
                    }
                }
            }

            // Limits how often the switch sound can repeat during rapid swaps. SwitchSound uses
            // the same delay and name pairs as ReloadSound.
            if (Time.time - m_switchSoundPlayTime >= GameSetting.SWITCH_WEAPON_SOUND_PLAY_MIN_INTERVAL)
            {
                m_switchSoundPlayTime = Time.time;

                //播放切换音效
                if (m_kWL.SwitchSound != null && m_kWL.SwitchSound.Length >= 3)
                {
                    for (int i = 1; i < m_kWL.SwitchSound.Length; i += 2)
                    {
                        DelayPlayOneShot(float.Parse(m_kWL.SwitchSound[i]), m_kWL.SwitchSound[i + 1]);
                    }
                }

            }

            if (m_kPlayer is MainPlayer && hasScopeButton == true)
            {
                GameDispatcher.Dispatch(GameEvent.UI_SHOW_GUNSCOPE_BUTTON, true);
            }
        }

        // 自动填充子弹
        if (m_kPlayer is MainPlayer)
        {
            // Switching to an empty gun with ammo left starts a reload one fire interval later, if
            // it is still the current weapon then.
            if (ammoNumInClip == 0 && hasAmmo == true)
            {

                TimerManager.SetTimeOut(fireRate, () =>
                {
                    if (m_released || m_kPlayer == null || !m_kPlayer.serverData.alive || this != m_kPlayer.curWeapon)
                        return;

                    this.ReloadAmmo();
                });
            }
        }


        //播放远程玩家切枪的动作
        if (this.m_kPlayer is OtherPlayer)
        {
            PlayOpWeaponSwitch();
        }
    }


    //主角开火键按下和抬起的事件
    public override void OnFireKeyDown()
    {
        PlayerStatus pStatus = m_kPlayer.status;

        if (pStatus.switchWeapon == true)
            return;

        // A press during a one-by-one reload cancels it and goes on to fire. A press during a
        // whole-clip reload is ignored.
        if (pStatus.reload == true)
        {
            if (m_kWL.ReloadType == WeaponReloadType.RET_ONE_BY_ONE)
            {
                StopReload();
            }
            else
            {
                return;
            }
        }

        // Marks the key as held so Update starts calling OnFireUpdate. The press time and the
        // fire-before flag are set even if firing is not yet possible.
        cdr = true;
        m_fFireKeyPressTime = Time.timeSinceLevelLoad;
         m_bIsFireBefore = true;

        if (!canFire)
            return;

        // 点击开火运行
        if( m_kWL.FireDelay > 0 && !FireImmediately)
        {
            // If enough time has passed since the last shot (FireAfterDelay), the charge animation
            // starts. Otherwise the charge counts as done and the press time is set to 0, so the
            // measured press time is the whole level time and normally meets FireDelay at once.
            if (Time.timeSinceLevelLoad - lastFireTime > m_kWL.FireAfterDelay)
            {
                PlayFireBeginAni();
            }
            else
            {
                m_bIsPlayFireBeginAni = true;
                m_fFireKeyPressTime = 0;
            }
            return;
        }


        float fireTime = fireRate;
        // 点射
        if (m_kWL.FireMode == FireMode.FIREMODE_BURST)
        {            
            // In burst mode the wait between presses is one burst interval, for example 60/600 =
            // 0.1 s, instead of fireRate.
            fireTime = 60 / m_kWL.BurstRate;
        }

        if (Time.timeSinceLevelLoad - lastFireTime >= fireTime)
        {
            // A shot fired on key-down in shot or burst mode clears m_bIsFireBefore, so neither
            // the update loop nor key-up fires again for the same press.
            if (m_kWL.FireMode == FireMode.FIREMODE_SHOT || m_kWL.FireMode == FireMode.FIREMODE_BURST)
            {
                m_bIsFireBefore = false;
            }
            m_fireType = FireType.FIRE_NORMAL;
            TryToFire();
        }
    }

    public override void OnFireKeyUp()
    {
        if (cdr == false)
            return;
        cdr = false;

        PlayerStatus pStatus = m_kPlayer.status;

        if (pStatus.reload == true || pStatus.switchWeapon == true || !canFire)
            return;

        //计算射击时间（与点射有关）
        float fireTime = fireRate;
        // 点射
        if (m_kWL.FireMode == FireMode.FIREMODE_BURST)
        {
            // 射速和射间隔相同
            fireTime = 60 / m_kWL.BurstRate;
        }

        // If the charge animation never started, the press time is set to now. The measured time
        // is then 0, so key-up fires only for FireImmediately weapons.
        if (m_kWL.FireDelay > 0 && !m_bIsPlayFireBeginAni )
        {
            m_fFireKeyPressTime = Time.timeSinceLevelLoad;
        }

        float keyPressTime = Time.timeSinceLevelLoad - m_fFireKeyPressTime;

        // 单发 | 点射
        if (m_kWL.FireMode == FireMode.FIREMODE_SHOT || m_kWL.FireMode == FireMode.FIREMODE_BURST)
        {
            // !F1
            //在点按开火模式下，已经执行了开火逻辑代码，但即将进入切枪时，不再执行开火逻辑
            if (m_bIsFireBefore == true && (keyPressTime >= m_kWL.FireDelay || FireImmediately) && Time.timeSinceLevelLoad - lastFireTime >= fireTime )
            {
                m_bIsFireBefore = false;
                m_fireType = FireType.FIRE_NORMAL;
                TryToFire();
            }   
        }
        else if (m_kWL.FireMode == FireMode.FIREMODE_kEEPON)
        {
            // !F2
            float curTime = Time.timeSinceLevelLoad - lastFireTime;
            // In hold-to-fire mode, a release fires one last normal shot if the key was held
            // longer than the one-shot interval and the cooldown has passed.
            if (keyPressTime >= m_kWL.FireDelay && curTime >= fireTime && keyPressTime > FIRE_ONE_SHOT_INVERTAL_TIME)
            {
                m_fireType = FireType.FIRE_NORMAL;

                TryToFire();
            }
        }

        if (pStatus.fire == true)
        {
            StopFire();
            pStatus.fire = false;
        }

        m_fFireKeyPressTime = 0;
    }

    protected override void OnFireUpdate()
    {
        PlayerStatus kStatus = m_kPlayer.status;

        if (kStatus.reload == true || kStatus.switchWeapon == true || !canFire)
            return;

        // While the key is held, the charge animation is started once, using the same
        // FireAfterDelay rule as on key-down.
        if (m_kWL.FireDelay > 0 && !m_bIsPlayFireBeginAni)
        {
            if (Time.timeSinceLevelLoad - lastFireTime > m_kWL.FireAfterDelay)
            {
                m_fFireKeyPressTime = Time.timeSinceLevelLoad;

                PlayFireBeginAni();
            }
            else
            {
                m_fFireKeyPressTime = 0;
                m_bIsPlayFireBeginAni = true;
            }
        }

        float keyPressTime = Time.timeSinceLevelLoad - m_fFireKeyPressTime;

        // 计算射击时间（与点射有关）
        float fireTime = fireRate;
        if (m_kWL.FireMode == FireMode.FIREMODE_BURST)
        {
            // 点射：射速和射间隔相同
            fireTime = 60 / m_kWL.BurstRate;
        }

        // 单发 | 点射
        if (m_kWL.FireMode == FireMode.FIREMODE_SHOT || m_kWL.FireMode == FireMode.FIREMODE_BURST)
        {
            // !F1
            if (m_bIsFireBefore == true && (keyPressTime >= m_kWL.FireDelay || FireImmediately) && Time.timeSinceLevelLoad - lastFireTime >= fireTime )
            {
                m_bIsFireBefore = false;

                // 开枪
                m_fireType = FireType.FIRE_NORMAL;

                TryToFire();
            }   
        }
        else if (m_kWL.FireMode == FireMode.FIREMODE_kEEPON)
        {
            // !F2
            float curTime = Time.timeSinceLevelLoad - lastFireTime;

            // Hold-to-fire keeps firing continuous shots each time fireRate elapses, once the
            // press passes FireDelay and the one-shot interval. This check uses fireRate even for
            // burst settings.
            if (keyPressTime >= m_kWL.FireDelay && curTime >= fireRate && keyPressTime > FIRE_ONE_SHOT_INVERTAL_TIME)
            {
                // 持续开枪
                m_fireType = FireType.FIRE_CONTINUOUS;
                TryToFire();
            }
        }
    }


    public override void OnZoomIn()
	{
		// Button handlers record the button state and then run the shared zoom logic.
		m_scopeButtonPressed = true;

		ZoomIn();
	}

	public override void OnZoomOut()
	{
		m_scopeButtonPressed = false;
		
		ZoomOut();
	}

    override protected void ZoomIn()
    {
        if(m_kGunScope != null)
        {
            // Only the main player reports scope motions to the server, sending a different motion
            // code for zoom in, zoom out and instant zoom out.
            if(isMainPlayer)
                NetLayer.Send(new tos_fight_weapon_motion() { weapon_id = m_kWL.ID, motion = 0 });
            
            m_kGunScope.ZoomIn( true );
        }
    }

    override protected void ZoomOut()
    {
        if(m_kGunScope != null)
        {
            if(isMainPlayer)
                NetLayer.Send(new tos_fight_weapon_motion() { weapon_id = m_kWL.ID, motion = 1 });
                
            m_kGunScope.ZoomOut();
        }

        m_scopeButtonPressed = false;
    }

    public override void ZoomInImmediate()
    {
        // Instant zoom changes only apply to a first-person-view weapon.
        if (!isFPV)
            return;
        
        if(m_kGunScope != null)
        {
            m_kGunScope.ZoomInImmediate( );
        }
    }

    /// <summary>
    /// 快速非瞄准状态
    /// </summary>
    public override void ZoomOutImmediate()
    {
        if (!isFPV)
            return;
        
        if (m_kGunScope != null)
        {
            if(isMainPlayer)
                NetLayer.Send(new tos_fight_weapon_motion() { weapon_id = m_kWL.ID, motion = 2 });
                
            m_kGunScope.ZoomOutImmediate();
        }

        // Movement speed is refreshed because it depends on zoom state, and the scope button UI is
        // reset.
        if (isMainPlayer == true)
        {
            // 瞄准移动速度
            MainPlayer.singleton.UpdateMoveSpeed();

            m_scopeButtonPressed = false;

            if (hasScopeButton == true)
            {
                GameDispatcher.Dispatch(GameEvent.UI_SET_GUNSCOPE_BUTTON_STATUS, 0);
            }
        }
    }

    protected override void ZoomInComplete()
    {
        // Scope callbacks may arrive after release, and only the main player's move speed depends
        // on them.
        if (m_released)
            return;

        if (m_kPlayer is MainPlayer)
            MainPlayer.singleton.UpdateMoveSpeed();
    }

    protected override void ZoomOutComplete()
    {
        if (m_released)
            return;

        if (m_kPlayer is MainPlayer)
            MainPlayer.singleton.UpdateMoveSpeed();
    }

    protected void PlayFireBeginAni()
    {
        //播放骨骼动画
        if (string.IsNullOrEmpty(m_kWL.MPFireBeginAni) == false)
        {
            PlayerAniBaseController em = m_kPlayer.playerAniController;
            em.Play(m_kWL.MPFireBeginAni);
        }

        if (m_kWL.FireBeginAni.Length != 0)
        {
            if (m_kAni.GetClip(m_kWL.FireBeginAni[0]) != null)
                m_kAni.Play(m_kWL.FireBeginAni[0]);

            if (isBothHandSlot == true)
            {
                int iCnt = m_kWL.FireBeginAni.Length == 1 ? 0 : 1;  //如果双枪的骨骼动画只有一个，就都使用这个动画，否者第一把枪使用第一个动画，第二把枪使用第二个动画
                if (m_kAni2.GetClip(m_kWL.FireBeginAni[iCnt]) != null)
                    m_kAni2.Play(m_kWL.FireBeginAni[iCnt]);
            }
        }

        // Marks the charge as started, so the FireDelay press-time checks in the update loop and
        // on key-up can pass.
        m_bIsPlayFireBeginAni = true;
    }

	override public void PlayMPFireMountEffect()
    {
        //播放模型开枪特效
        if (m_kWL.MPFireMountEffect != null && m_kWL.MPFireMountEffect.Length != 0)
        {
            string strName = "";

            if (m_kWL.MPFireMountEffect.Length == 1)
            {
                strName = m_kWL.MPFireMountEffect[0];
            }
            else if (m_kWL.MPFireMountEffect.Length == 2)
            {
                // A two-entry MPFireMountEffect uses [0] for normal fire and [1] for continuous
                // fire.
                strName = m_fireType == FireType.FIRE_NORMAL ? m_kWL.MPFireMountEffect[0] : m_kWL.MPFireMountEffect[1];
            }

            Transform trans = null;
            // Mount lookups are cached by name, including failed ones stored as null, so a missing
            // mount is searched for only once. It is tried first directly under the player
            // transform and then under the child with the player's own name.
            if (!m_fireModelMountEffect.TryGetValue(strName, out trans))
            {
                trans = m_kPlayer.transform.FindChild(strName);
                //找不到可能是武器特效在主角模型下面
                if (trans == null)
                    trans = m_kPlayer.transform.FindChild(m_kPlayer.transform.name + "/" + strName);
                m_fireModelMountEffect.Add(strName, trans);
            }

            if (trans != null)
                EffectManager.PlayEffect(trans, true);
            
        }
    }
}
