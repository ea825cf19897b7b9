using UnityEngine;

/// <summary>
/// A gun's bullet spread for the player who fires it: the pose's initial spread, widened by each shot
/// up to the pose's maximum, by moving and by a jump, and easing back between shots. The values are
/// the fighter's properties for the gun's attack type.
/// </summary>
public class WeaponSpread
{
    /// <summary>Seconds the spread takes to ease from its maximum back to the initial value.</summary>
    public const float RECOVER_TIME = 0.5f;

    private WeaponGun m_weapon;
    private float m_recoverSpeed;
    private float m_fireSpread;
    private float m_jumpSpread;
    private int m_recoilCount;
    private float m_lastShotTime = -1f;

    public void Init(WeaponGun weapon)
    {
        m_weapon = weapon;
        UpdateConfig(weapon != null ? weapon.weaponConfigLine : null);
        ClearRecoilAndSpread();
    }

    public void UpdateConfig(ConfigItemWeaponLine wl)
    {
        m_recoverSpeed = wl != null ? wl.RecoilRecoverSpeed : 0f;
    }

    /// <summary>
    /// The spread of the shot fired now; the shot then widens the next one.
    /// </summary>
    public float ApplySpread()
    {
        PlayerServerData data = ServerData;
        if (data == null)
        {
            return 0f;
        }
        int atkType = m_weapon.atkType;
        bool crouch = IsCrouch;
        float initial = crouch ? data.CrouchSpreadInitial(atkType) : data.StandSpreadInitial(atkType);
        float max = crouch ? data.CrouchSpreadMax(atkType) : data.StandSpreadMax(atkType);
        float spread = initial + m_fireSpread + MoveSpread(data, atkType) + m_jumpSpread;
        spread = Mathf.Max(spread, data.SpreadDispMin(atkType));

        float fireAdd = crouch ? data.CrouchSpreadFireAdd(atkType) : data.StandSpreadFireAdd(atkType);
        m_fireSpread = Mathf.Min(m_fireSpread + fireAdd, Mathf.Max(0f, max - initial));
        int recoilMax = data.RecoilCountMax(atkType);
        m_recoilCount = recoilMax > 0 ? Mathf.Min(m_recoilCount + 1, recoilMax) : m_recoilCount + 1;
        m_lastShotTime = Time.time;
        return spread;
    }

    /// <summary>
    /// True while shots follow each other closely enough for the recoil to build up.
    /// </summary>
    public bool IsRecoil()
    {
        return m_recoilCount > 1;
    }

    public void InitJumpSpread()
    {
        PlayerServerData data = ServerData;
        m_jumpSpread = data != null ? data.SpreadJumpMax(m_weapon.atkType) : 0f;
    }

    public void ClearRecoilAndSpread()
    {
        m_fireSpread = 0f;
        m_jumpSpread = 0f;
        m_recoilCount = 0;
        m_lastShotTime = -1f;
    }

    public void Update()
    {
        if (m_weapon == null || m_weapon.ower == null)
        {
            return;
        }
        float dt = Time.deltaTime;
        // After a pause longer than two shots the recoil run is over.
        if (m_lastShotTime >= 0f && Time.time - m_lastShotTime > 2f * Mathf.Max(m_weapon.FireRate, 0.05f))
        {
            m_recoilCount = 0;
            PlayerServerData data = ServerData;
            float span = data != null ? Mathf.Max(data.StandSpreadMax(m_weapon.atkType), 0.01f) : 1f;
            float speed = m_recoverSpeed > 0f ? m_recoverSpeed : span / RECOVER_TIME;
            m_fireSpread = Mathf.Max(0f, m_fireSpread - speed * dt);
        }
        if (m_jumpSpread > 0f && !m_weapon.ower.status.jump)
        {
            m_jumpSpread = 0f;
        }
    }

    private PlayerServerData ServerData
    {
        get
        {
            if (m_weapon == null || m_weapon.ower == null)
            {
                return null;
            }
            return m_weapon.ower.serverData;
        }
    }

    private bool IsCrouch
    {
        get { return m_weapon.ower.status != null && m_weapon.ower.status.crouch; }
    }

    private float MoveSpread(PlayerServerData data, int atkType)
    {
        BasePlayer player = m_weapon.ower;
        return player.status != null && player.status.move ? data.SpreadMovementMax(atkType) : 0f;
    }
}
