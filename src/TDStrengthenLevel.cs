/*
 * Serializable data row of plain public fields with no behaviour. Group and Level are not checked
 * against each other here.
 */
using System;

[Serializable]
public class TDStrengthenLevel
{
    public int Group;
    public float DispAccuracy;
    public float DispClipCap;
    public float DispDamage;
    public float DispFireRange;
    public float DispPierce;
    public float DispRecoil;
    public float DispShootSpeed;
    public float DispWeight;
    public int Level;
    public int NeedExp;
    public int State;
}
