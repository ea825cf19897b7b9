/// <summary>
/// A weapon's Class column (ConfigItemWeaponLine.Class); 1 to 14 are the weapon types WeaponManager
/// builds (WeaponManager.WEAPON_TYPE_*), WEAPON_BUFF the next class, an item used from the bag.
/// </summary>
public enum WeaponClass
{
    WEAPON_BUFF = WeaponManager.WEAPOM_TYPE_BOW + 1,
}
