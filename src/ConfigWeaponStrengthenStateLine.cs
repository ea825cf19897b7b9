/*
 * Serializable row: an ItemInfo Consume array with State, Weapon and DisplayStuff ints.
 */
using System;

[Serializable]
public class ConfigWeaponStrengthenStateLine
{
    public ItemInfo[] Consume;
    public int DisplayStuff;
    public int State;
    public int Weapon;
}
