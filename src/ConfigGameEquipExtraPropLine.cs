/*
 * Serializable data row of three int ids: weapon, ammo and sub-weapon.
 */
using System;

[Serializable]
public class ConfigGameEquipExtraPropLine
{
    public int WeaponId;
    public int AmmoId;
    public int SubWeaponId;
}
