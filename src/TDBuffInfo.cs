/*
 * Serializable data row of public fields with no behaviour. Values are used as stored; nothing
 * here checks ranges or links ID to other tables.
 */
using System;
using UnityEngine;

[Serializable]
public class TDBuffInfo
{
    public int ID;
    public string BuffIcon;
    public string BuffMask;
    public Vector2 BuffMaskOffset;
    public string BuffText;
    public float DamageRate;
    public string Desc;
    public BuffType EffectType;
    public int Fov;
    public int IconValue;
    public int IsCancelHitBack;
    public int LimitState;
    public int MaxHP;
    public string MPEffectArg;
    public string Name;
    public string OPEffectArg;
    public float Time;
}
