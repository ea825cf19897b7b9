/// <summary>
/// A weapon's FireMode column (ConfigItemWeaponLine.FireMode): the values of WeaponBase.FIRE_MODE_*.
/// </summary>
public static class FireMode
{
    public const int FIREMODE_SHOT = WeaponBase.FIRE_MODE_SINGLETIME;
    public const int FIREMODE_BURST = WeaponBase.FIRE_MODE_BURST;
    public const int FIREMODE_kEEPON = WeaponBase.FIRE_MODE_RAPID;
}
