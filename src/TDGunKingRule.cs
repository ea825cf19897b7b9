/*
 * Serializable data row of plain public fields, with no validation.
 */
using System;

[Serializable]
public class TDGunKingRule
{
    public int ID;
    public int CampNeedKill;
    public int CampScore;
    public int SoloNeedKill;
    public int WeaponTypeInt;
}
