/// <summary>
/// Slot of a weapon kind among a fighter's properties (PlayerServerData.propWeapon): the plain attack
/// type of the weapons of that subtype. 0 is the base slot, 18 the current weapon.
/// </summary>
public enum EWeaponAttachSlot
{
    primBody = 1,
    secBody = 2,
    dagger = 3,
    grenade = 4,
    flashbomb = 5,
}
