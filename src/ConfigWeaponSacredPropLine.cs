/*
 * Serializable row for ConfigWeaponSacredProp whose only field is an ID.
 */
using System;

[Serializable]
public class ConfigWeaponSacredPropLine
{
    public int ID;
}
