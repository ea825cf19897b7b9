/// <summary>
/// Replacements for a weapon's ammo and secondary weapon; 0 in a column keeps the weapon's own.
/// </summary>
public class ConfigGameEquipExtraProp : ConfigBase<ConfigGameEquipExtraPropLine>
{
    private ConfigGameEquipExtraProp()
        : base("WeaponId")
    {
    }

    public int GetExtraPropAmmoId(int weaponId, int ammoId)
    {
        ConfigGameEquipExtraPropLine line = GetLine(weaponId);
        return line != null && line.AmmoId != 0 ? line.AmmoId : ammoId;
    }

    /// <summary>
    /// 0 when the weapon keeps its own secondary.
    /// </summary>
    public int GetExtraPropSubWeaponId(int weaponId)
    {
        ConfigGameEquipExtraPropLine line = GetLine(weaponId);
        return line != null ? line.SubWeaponId : 0;
    }
}
