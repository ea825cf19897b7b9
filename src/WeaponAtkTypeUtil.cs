/// <summary>
/// Attack types (ConfigAtkType, the index of a fighter's properties): the slot of the weapon's subtype,
/// moved up one band for advanced ammo and two bands for the sub weapon fired from it.
/// </summary>
public static class WeaponAtkTypeUtil
{
    private const int BAND = 5;
    private const int ADV_BAND = 1;
    private const int SUB_BAND = 2;

    public static int GetWeaponAtkType(string subType, bool useAdvAmmo, bool isSubWeapon)
    {
        int slot = GetSlot(subType);
        if (slot == 0)
        {
            return 0;
        }
        if (isSubWeapon)
        {
            return slot + SUB_BAND * BAND;
        }
        return useAdvAmmo ? slot + ADV_BAND * BAND : slot;
    }

    public static bool IsSubWeaponType(int atkType)
    {
        return atkType > SUB_BAND * BAND && atkType <= (SUB_BAND + 1) * BAND;
    }

    public static bool IsAdvWeaponType(int atkType)
    {
        return atkType > ADV_BAND * BAND && atkType <= (ADV_BAND + 1) * BAND;
    }

    private static int GetSlot(string subType)
    {
        switch (subType)
        {
            case GameConst.WEAPON_SUBTYPE_WEAPON1: return (int)EWeaponAttachSlot.primBody;
            case GameConst.WEAPON_SUBTYPE_WEAPON2: return (int)EWeaponAttachSlot.secBody;
            case GameConst.WEAPON_SUBTYPE_DAGGER: return (int)EWeaponAttachSlot.dagger;
            case GameConst.WEAPON_SUBTYPE_GRENADE: return (int)EWeaponAttachSlot.grenade;
            case GameConst.WEAPON_SUBTYPE_FLASHBOMB: return (int)EWeaponAttachSlot.flashbomb;
            default: return 0;
        }
    }
}
