using UnityEngine;

/// <summary>
/// Bow (weapon class 14): holding the trigger draws the string (the player's power-on), letting go
/// looses an arrow whose speed grows with the draw, up to the bullet's speed after MaxPowerOnTime.
/// The shot is reported with tos_fight_poweroff; other players' shots come back as attacks.
/// </summary>
public class WeaponBow : WeaponGun
{
    /// <summary>Share of the full speed an arrow loosed at once still gets.</summary>
    public const float MIN_DRAW = 0.3f;

    private int m_bulletIndex;

    public override void OnFireKeyDown()
    {
        PlayerStatus status = m_kPlayer.status;
        if (status.switchWeapon || status.reload || !canFire)
        {
            return;
        }
        if (Time.timeSinceLevelLoad - lastFireTime < fireRate || !hasAmmoCurClip)
        {
            return;
        }
        cdr = true;
        m_fFireKeyPressTime = Time.timeSinceLevelLoad;
        m_kPlayer.powerOnStartTime = Time.timeSinceLevelLoad;
        m_kPlayer.PowerOn();
        if (isMainPlayer)
        {
            PanelBattle.powerOn = true;
        }
        if (m_kWL.PowerOnAni != null && m_kWL.PowerOnAni.Length > 0 && m_kAni.GetClip(m_kWL.PowerOnAni[0]) != null)
        {
            m_kAni.Play(m_kWL.PowerOnAni[0]);
        }
    }

    public override void OnFireKeyUp()
    {
        if (!cdr)
        {
            return;
        }
        cdr = false;
        m_kPlayer.status.poweron = false;
        if (isMainPlayer)
        {
            PanelBattle.powerOn = false;
        }
        if (!m_kPlayer.alive || m_kPlayer.status.reload)
        {
            return;
        }
        TryToFire();
    }

    /// <summary>
    /// Nothing fires while the string is held; a draw the player can no longer finish (dead,
    /// switching, reloading) is let down.
    /// </summary>
    protected override void OnFireUpdate()
    {
        PlayerStatus status = m_kPlayer.status;
        if (canFire && m_kPlayer.alive && !status.switchWeapon && !status.reload)
        {
            return;
        }
        cdr = false;
        status.poweron = false;
        if (isMainPlayer)
        {
            PanelBattle.powerOn = false;
        }
    }

    protected override void TryToFire()
    {
        if (TestWeapon() != WEAPON_TEST_SUCCESS)
        {
            return;
        }
        lastFireTime = Time.timeSinceLevelLoad;
        m_kPlayer.powerOnEndTime = Time.timeSinceLevelLoad;
        ReduceAmmoNum();
        UpdateAmmoInfo();
        m_bulletIndex = ProjectileManager.GetNextBulletIndex();

        Ray aim = AutoAim.CurAimRay;
        RaycastHit hit;
        Vector3 target = Physics.Raycast(aim, out hit, 1000f, LayerUtil.GetHitableLayerMask()) ? hit.point : aim.origin + aim.direction * 50f;
        Vector3 startPos = firePoint;
        LooseArrow(startPos, target - startPos, m_bulletIndex, DrawSpeed(Time.timeSinceLevelLoad - m_kPlayer.powerOnStartTime));
        PlayShotEffect();

        NetLayer.Send(new tos_fight_poweroff()
        {
            firePose = 0,
            fireDir = target,
            index = m_bulletIndex,
            atkType = atkType,
            timeStamp = Time.timeSinceLevelLoad,
        });
    }

    /// <summary>
    /// Another player's arrow: from this bow toward the point the server names.
    /// </summary>
    internal override void Atk(toc_fight_atk arg)
    {
        if (gameObject == null || !m_kPlayer.serverData.alive)
        {
            return;
        }
        m_kPlayer.status.poweron = false;
        Vector3 startPos = firePoint;
        LooseArrow(startPos, arg.fireDir - startPos, arg.index, DrawSpeed(m_kPlayer.powerOnEndTime - m_kPlayer.powerOnStartTime));
        PlayShotEffect();
        PlayOpWeaponFire();
    }

    public override void StopFire()
    {
        if (cdr && m_kPlayer != null)
        {
            m_kPlayer.status.poweron = false;
            if (isMainPlayer)
            {
                PanelBattle.powerOn = false;
            }
        }
        base.StopFire();
    }

    public override void WeaponSwitchOff()
    {
        if (cdr && isMainPlayer)
        {
            PanelBattle.powerOn = false;
        }
        cdr = false;
        base.WeaponSwitchOff();
    }

    /// <summary>
    /// The arrow's speed after drawing for drawTime seconds; 0 lets the bullet's own speed stand.
    /// </summary>
    private float DrawSpeed(float drawTime)
    {
        if (m_kBL == null || m_kWL.MaxPowerOnTime <= 0f || drawTime <= 0f)
        {
            return 0f;
        }
        float draw = Mathf.Clamp(drawTime / m_kWL.MaxPowerOnTime, MIN_DRAW, 1f);
        return m_kBL.Speed * draw;
    }

    private void LooseArrow(Vector3 startPos, Vector3 dir, int index, float speed)
    {
        BulletBase arrow = BulletManager.CreateBullet(BulletManager.TYPE_ARROW, m_kWL, isFPV);
        arrow.Fire(startPos, Vector3.zero, dir, m_kWL, m_kPlayer, index, atkType, speed);
    }

    private void PlayShotEffect()
    {
        if (m_kWL.FireAni != null && m_kWL.FireAni.Length > 0 && m_kAni.GetClip(m_kWL.FireAni[0]) != null)
        {
            m_kAni.Stop();
            m_kAni.Play(m_kWL.FireAni[0]);
        }
        if (m_kWL.FireSound != null && m_kWL.FireSound.Length >= 2)
        {
            m_kSP.PlayOneShot(m_kWL.FireSound[1], AudioManager.FightSoundVolume);
        }
        if (isFPV && m_kEffectGunFire != null)
        {
            m_kEffectGunFire.Play();
        }
    }
}
