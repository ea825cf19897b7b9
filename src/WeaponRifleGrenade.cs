using UnityEngine;

/// <summary>
/// Rifle grenade (weapon class 11): the sub weapon of a rifle, launched from the rifle's grenade slot
/// (Slot_Liudan) the moment the trigger is let go, with no pin and no throwing motion; the shell flies
/// and bursts like a grenade.
/// </summary>
public class WeaponRifleGrenade : WeaponGrenade
{
    public WeaponRifleGrenade()
    {
        m_bulletType = BulletManager.TYPE_GRENADE;
    }

    public override void OnFireKeyDown()
    {
        PlayerStatus status = m_kPlayer.status;
        if (status.reload || !canFire)
        {
            return;
        }
        if (Time.timeSinceLevelLoad - lastFireTime < fireRate)
        {
            return;
        }
        if (hasAmmoCurClip)
        {
            cdr = true;
        }
    }

    /// <summary>
    /// Launches at once: the shell leaves on this frame and the switch back follows FireAfterDelay.
    /// </summary>
    protected override void Throw()
    {
        m_weaponMgr.usingThrowWeapon = true;
        lastFireTime = Time.timeSinceLevelLoad;
        m_bulletIndex = ProjectileManager.GetNextBulletIndex();
        if (m_kWL.MPFireAni != null && m_kWL.MPFireAni.Length > 0)
        {
            m_kPlayer.playerAniController.Play(m_kWL.MPFireAni[0], -1, 0f);
        }
        if (m_kWL.FireSound != null && m_kWL.FireSound.Length >= 2)
        {
            m_kSP.PlayOneShot(m_kWL.FireSound[1], AudioManager.FightSoundVolume);
        }
        OnFireFrame();
        if (m_kWL.FireAfterDelay <= 0f)
        {
            OnFireEndFrame();
        }
        else
        {
            m_iFireEndTimer = TimerManager.SetTimeOut(m_kWL.FireAfterDelay, OnFireEndFrame);
        }
    }

    /// <summary>
    /// The rifle's grenade slot when this is its sub weapon, else the base throwing height.
    /// </summary>
    protected override Vector3 GetStartPos()
    {
        WeaponGun rifle = relateWeapon as WeaponGun;
        if (rifle != null && rifle.gameObject != null)
        {
            return rifle.rifleGrenadeFirePoint;
        }
        return base.GetStartPos();
    }
}
