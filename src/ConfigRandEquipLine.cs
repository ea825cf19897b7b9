/*
 * Serializable row of integer equipment fields, including Weight and Limit, plus an IsGhost flag.
 */
using System;
[Serializable]
public class ConfigRandEquipLine
{
    public int Id;
	public int Camp;
	public int Weapon;
	public int Role;
	public int Weight;
	public int Limit;
	public bool IsGhost;
}
