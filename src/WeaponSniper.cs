/*
 * Drives sniper fire from the fire key and the scope. A short tap fires without zooming. Holding
 * the key past FIRE_ONE_SHOT_INVERTAL_TIME zooms in through OnFireUpdate, and releasing it fires
 * and zooms out. If the key is released while the zoom-in is still running, m_bFireBeforeZooming
 * holds the shot until ZoomInComplete. While zoomed, the main player's or watched player's camera
 * is switched off and the cancel-fire button is shown. Zooming out or switching weapons restores
 * them.
 */
using UnityEngine;
using Norvivan.Vt_;

public class WeaponSniper : WeaponGun {
    /// <summary>
    /// Set when the key is released during zoom-in; consumed by ZoomInComplete and reset by
    /// Release.
    /// </summary>
    protected bool m_bFireBeforeZooming;

    public override void Release() {
        base.Release();
        m_bFireBeforeZooming = false;
    }

    public override void OnFireKeyDown() {
        if(!canFire)
            return;
		if (Time.timeSinceLevelLoad - lastFireTime < fireRate) return;
        // With the scope button held, key down fires at once, but only when already zoomed.
        if (m_scopeButtonPressed)
        {
            if (m_kGunScope.isZoom)
            {
				m_fireType = FireType.FIRE_NORMAL;
                TryToFire();
            }
        }
        else
        {
            if (m_kGunScope.isIdle)
            {
                // cdr records a press begun with the scope idle; OnFireKeyUp does nothing without
                // it.
                cdr = true;
                m_fFireKeyPressTime = Time.timeSinceLevelLoad;
            }
        }
    }

    public override void OnFireKeyUp() {
        if (!cdr)
            return;
        cdr = false;
        PlayerStatus status = m_kPlayer.status;
        if (status.reload || status.switchWeapon)
            return;
        if (!m_scopeButtonPressed)
        {
            // Hold time since key down decides between a tap shot and a scoped shot.
            float time = Time.timeSinceLevelLoad - (float)m_fFireKeyPressTime;
            if (time < FIRE_ONE_SHOT_INVERTAL_TIME)
            {
                if (Time.timeSinceLevelLoad - lastFireTime >= fireRate)
                {
                    m_fireType = FireType.FIRE_NORMAL;
                    TryToFire();
                }
            }
            else
            {
                // Still zooming in, so the shot waits for ZoomInComplete.
                if (m_kGunScope.isZoomIn)
                {
                    m_bFireBeforeZooming = true;
                    return;
                }
                if (m_kGunScope.isZoom)
                {
					m_fireType = FireType.FIRE_NORMAL;
                    // Fires before zooming out, unlike the deferred shot in ZoomInComplete, which
                    // zooms out first.
                    TryToFire();
                    OnZoomOut();
                }
            }
        }
    }

    public override void Update() {
        base.Update();
    }

    protected override void OnFireUpdate() {
        PlayerStatus status = m_kPlayer.status;
        if (status.reload || status.switchWeapon)
            return;
        // ZoomIn returns unless the scope is idle, so repeated calls during a long hold start only
        // one zoom.
        if (Time.timeSinceLevelLoad - (float)m_fFireKeyPressTime >= FIRE_ONE_SHOT_INVERTAL_TIME)
            ZoomIn();
    }

    public override void OnZoomIn() {
        base.OnZoomIn();
    }

    public override void OnCancleFire() {
        // Clearing cdr makes the next key release fire nothing.
        cdr = false;
        ZoomOutImmediate();
    }

    protected override void ZoomIn() {
        if (!m_kGunScope.isIdle)
            return;
        base.ZoomIn();
    }

    protected override void ZoomOut() {
        base.ZoomOut();
        if (isMainPlayer)
        {
            MainPlayer.singleton.EnableMainPlayerCamera(true);
            return;
        }
        if (isFPWatchPlayer)
        {
            FPWatchPlayer.singleton.EnableMainPlayerCamera(true);
            return;
        }
    }

    public override void ZoomOutImmediate() {
        base.ZoomOutImmediate();
        if (isMainPlayer)
        {
            MainPlayer.singleton.EnableMainPlayerCamera(true);
            GameDispatcher.Dispatch<bool>("ui_show_cancle_fire_btn", false);
            return;
        }
        if (isFPWatchPlayer)
        {
            FPWatchPlayer.singleton.EnableMainPlayerCamera(true);
            return;
        }
    }

    protected override void ZoomInComplete() {
        base.ZoomInComplete();
        // The deferred shot still obeys fireRate and returns before the camera is switched off, so
        // the scope view is never shown.
        if (m_bFireBeforeZooming && Time.timeSinceLevelLoad - lastFireTime >= fireRate)
        {
            m_bFireBeforeZooming = false;
            m_fireType = FireType.FIRE_NORMAL;
            OnZoomOut();
            TryToFire();
            return;
        }
        if (isMainPlayer)
        {
            MainPlayer.singleton.EnableMainPlayerCamera(false);
            // Only the main player gets the cancel-fire button; a watched player only has its
            // camera toggled.
            GameDispatcher.Dispatch<bool>("ui_show_cancle_fire_btn", true);
            return;
        }
        if (isFPWatchPlayer)
        {
            FPWatchPlayer.singleton.EnableMainPlayerCamera(false);
            return;
        }
    }

    public override void WeaponSwitchOff() {
        base.WeaponSwitchOff();
        // Restores the player camera, which may have been switched off while zoomed.
        if (isMainPlayer)
        {
            MainPlayer.singleton.EnableMainPlayerCamera(true);
            return;
        }
        if (isFPWatchPlayer)
        {
            FPWatchPlayer.singleton.EnableMainPlayerCamera(true);
        }
    }

    public override string TestWeapon() {
        string reason = WEAPON_TEST_UNKNOW;
        // Sub weapons check only subAmmoNum.
        if (isSubWeapon)
        {
            if ((int)m_kLWD.subAmmoNum > 0)
            {
                reason = WEAPON_TEST_SUCCESS;
            }
            else
            {
                reason = WEAPON_TEST_NO_AMMO;
            }
        }
        else if ((int)m_kLWD.curClipAmmoNum > 0)
        {
            reason = WEAPON_TEST_SUCCESS;
        }
        else if ((int)m_kLWD.curClipAmmoNum <= 0)
        {
            // An empty clip needs a reload when extra ammo is above 0 or is -1; for example, clip
            // 0 with extra 30 gives NEED_RELOAD, and clip 0 with extra 0 gives NO_AMMO.
            if ((int)m_kLWD.extraAmmoNum > 0 || (int)m_kLWD.extraAmmoNum == -1)
            {
                reason = WEAPON_TEST_NEED_RELOAD;
            }
            else
            {
                reason = WEAPON_TEST_NO_AMMO;
            }
        }
        return reason;
    }
}
