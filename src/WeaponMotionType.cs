/// <summary>
/// The motion of tos_fight_weapon_motion, as WeaponGun sends it: 0 zoom in, 1 zoom out, 2 zoom out at
/// once.
/// </summary>
public enum WeaponMotionType
{
    Weapon_ZoomIn = 0,
    Weapon_ZoomOut = 1,
    Weapon_ZoomOutImmediate = 2,
}
