/// <summary>
/// How a gun is firing now (WeaponBase.m_fireType): one shot at a time or a held strafe; the values of
/// WeaponBase.WEAPON_FIRE_TYPE_*.
/// </summary>
public static class FireType
{
    public const int FIRE_NORMAL = WeaponBase.WEAPON_FIRE_TYPE_ONESHOT;
    public const int FIRE_CONTINUOUS = WeaponBase.WEAPON_FIRE_TYPE_STRAFE;
}
