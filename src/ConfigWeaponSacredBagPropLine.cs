/*
 * Serializable row for ConfigWeaponSacredBagProp: an int ID and a MaxHP.
 */
using System;

[Serializable]
public class ConfigWeaponSacredBagPropLine
{
    public int ID;
    public int MaxHP;
}
