/*
 * Serializable data row with no behaviour. Array fields such as MPSkillAni and UsableGameType come
 * through exactly as the data provides them, unchecked.
 */
using System;
using UnityEngine;

[Serializable]
public class TDSKillInfo
{
    public int ID;
    public float CD;
    public int CDClearType;
    public string ClientParam;
    public string Effect;
    public string ICON;
    public string Mask;
    public Vector2 MaskOffset;
    public string[] MPSkillAni;
    public string[] OPSkillAni;
    public string Param;
    public float ReadyTime;
    public int[] UnlimitedChannel;
    public string[] UsableGameType;
}
