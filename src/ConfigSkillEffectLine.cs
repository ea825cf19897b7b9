/*
 * Serializable skill effect row: action names, camp, an effect with delay, slot type and time,
 * hit-back values, a float Range array and a type.
 */
using System;

[Serializable]
public class ConfigSkillEffectLine
{
    public int ID;
    public string[] Action;
    public int Camp;
    public int Directional;
    public string Effect;
    public int EffectDelay;
    public int EffectSlotType;
    public float EffectTime;
    public int HitBackDiatance;
    public int HitBackSpeed;
    public int PenetrateWall;
    public float[] Range;
    public int Type;
}
