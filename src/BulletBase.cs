/*
 * Wraps one pooled projectile whose model is loaded on its first Fire. Fire stores its arguments
 * and flies at once when the behaviour exists. Otherwise it starts a load, and the load callback
 * flies the bullet if a fire is still pending or hides the object if not. Explode hands the bullet
 * back to BulletManager for reuse, while Release destroys its object for good. m_loading and
 * m_released keep a late load callback from loading twice or bringing back a released bullet.
 */
using UnityEngine;

/// <summary>
/// A thrown or launched projectile of a weapon (grenade, flash bomb, arrow, a monster's missile): loads
/// its model once, puts the flight behaviour of its kind on it, and flies each Fire; back to
/// BulletManager's pool when it has exploded.
/// </summary>
public class BulletBase
{
    private readonly string m_type;
    private GameObject m_go;
    private MonoBulletBase m_mono;
    /// <summary>
    /// Only one load runs at a time; a Fire made during a load just overwrites the stored
    /// arguments, and the callback flies with the latest ones.
    /// </summary>
    private bool m_loading;
    /// <summary>
    /// Set by Release so that a load finishing afterwards destroys its object instead of keeping
    /// it.
    /// </summary>
    private bool m_released;

    private ConfigItemWeaponLine m_weaponConfig;
    private bool m_isFPV;
    private int m_bulletIndex;
    private int m_atkType;

    /// <summary>
    /// True between a Fire and the moment it is carried out, which may be after an asynchronous
    /// load.
    /// </summary>
    private bool m_pendingFire;
    private Vector3 m_startPos;
    private Vector3 m_startRot;
    private Vector3 m_fireDir;
    private BasePlayer m_player;
    private float m_param;

    public BulletBase(string type)
    {
        m_type = type;
    }

    public string type { get { return m_type; } }
    public ConfigItemWeaponLine weaponConfig { get { return m_weaponConfig; } }
    public int bulletIndex { get { return m_bulletIndex; } }
    public int atkType { get { return m_atkType; } }
    /// <summary>Thrown by the player the camera looks through.</summary>
    public bool isFPV { get { return m_isFPV; } }
    public GameObject gameObject { get { return m_go; } }

    internal void Init(ConfigItemWeaponLine wl, bool isFPV)
    {
        m_weaponConfig = wl;
        m_isFPV = isFPV;
        // A pooled bullet can come back through Init, so both flags are reset and no earlier shot
        // is replayed.
        m_released = false;
        m_pendingFire = false;
    }

    /// <summary>
    /// Flies from startPos along fireDir (startRot, when not zero, is its starting rotation); param,
    /// when positive, is the launch speed of an arrow or the flight time of a timed shell.
    /// </summary>
    public void Fire(Vector3 startPos, Vector3 startRot, Vector3 fireDir, ConfigItemWeaponLine wl, BasePlayer player, int bulletIndex, int atkType, float param = 0f)
    {
        m_weaponConfig = wl;
        m_startPos = startPos;
        m_startRot = startRot;
        m_fireDir = fireDir;
        m_player = player;
        m_bulletIndex = bulletIndex;
        m_atkType = atkType;
        m_param = param;
        // Must be set before DoFire or LoadModel, because the load callback reads it to choose
        // between firing and hiding.
        m_pendingFire = true;
        if (m_mono != null)
        {
            DoFire();
        }
        else
        {
            LoadModel();
        }
    }

    /// <summary>
    /// Called by the flight behaviour when the bullet is done.
    /// </summary>
    public void Explode()
    {
        m_pendingFire = false;
        m_player = null;
        // Reclaim hides the object and pushes the bullet onto the stack for its type and model,
        // where CreateBullet can pop it again.
        BulletManager.Reclaim(this);
    }

    internal void Hide()
    {
        if (m_go != null)
        {
            m_go.SetActive(false);
        }
    }

    internal void Release()
    {
        m_released = true;
        m_pendingFire = false;
        m_player = null;
        if (m_go != null)
        {
            Object.Destroy(m_go);
        }
        m_go = null;
        m_mono = null;
    }

    private void DoFire()
    {
        m_pendingFire = false;
        ConfigItemBulletLine cb = GetBulletLine(m_weaponConfig);
        if (cb == null)
        {
            Logger.Error("BulletBase: no bullet config for weapon " + (m_weaponConfig != null ? m_weaponConfig.ID : 0));
            Explode();
            return;
        }
        m_go.SetActive(true);
        // A param of 0 or less reaches the behaviour as null, while a positive one such as 2.5 is
        // passed as a boxed float.
        m_mono.Fire(m_startPos, m_startRot, m_fireDir, cb, m_player, m_param > 0f ? (object)m_param : null);
    }

    private void LoadModel()
    {
        if (m_loading || m_weaponConfig == null)
        {
            return;
        }
        m_loading = true;
        string path = PathHelper.GetWeaponPrefabPath(m_weaponConfig.OPModel);
        ResourceManager.LoadBattlePrefab(path, (GameObject go, uint crc) =>
        {
            m_loading = false;
            if (go == null)
            {
                Logger.Error("BulletBase: can't load " + path);
                if (m_pendingFire)
                {
                    // The bullet goes back to the pool with m_mono still null, so its next Fire
                    // tries the load again.
                    Explode();
                }
                return;
            }
            if (m_released)
            {
                Object.Destroy(go);
                return;
            }
            m_go = go;
            m_mono = AddBehaviour(go, m_type);
            m_mono.Init(this);
            if (m_pendingFire)
            {
                DoFire();
            }
            else
            {
                // A load that finishes without a pending fire leaves the model hidden until the
                // next Fire.
                go.SetActive(false);
            }
        }, EResType.Battle);
    }

    private static MonoBulletBase AddBehaviour(GameObject go, string type)
    {
        switch (type)
        {
            case BulletManager.TYPE_GRENADE: return go.AddMissingComponent<MonoBulletGrenade>();
            case BulletManager.TYPE_FLASHBOMB: return go.AddMissingComponent<MonoBulletFlashBomb>();
            case BulletManager.TYPE_ARROW: return go.AddMissingComponent<MonoBulletArrow>();
            case BulletManager.TYPE_PROJECTILE: return go.AddMissingComponent<MonoBulletProjectile>();
            default: return go.AddMissingComponent<MonoBulletBase>();
        }
    }

    private static ConfigItemBulletLine GetBulletLine(ConfigItemWeaponLine wl)
    {
        if (wl == null)
        {
            return null;
        }
        // The extra-prop table can replace the weapon's ammo. For example, with AmmoID 5 and a
        // line whose AmmoId is 0, the ID stays 5.
        int ammoId = ConfigManager.GetConfig<ConfigGameEquipExtraProp>().GetExtraPropAmmoId(wl.ID, wl.AmmoID);
        return ConfigManager.GetConfig<ConfigItemBullet>().GetLine(ammoId);
    }
}
