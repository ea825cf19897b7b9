/*
 * Serializable row for ConfigWeaponSpecialAttr: an int ID, an Icon and a Name.
 */
using System;

[Serializable]
public class ConfigWeaponSpecialAttrLine
{
    public int ID;
    public string Icon;
    public string Name;
}
