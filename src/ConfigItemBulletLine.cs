/*
 * Serializable bullet row for ConfigItemBullet: ConfigItemLine plus speed and decay, flight and
 * ground times, gravity, damage radii, explosion and tail effects, and an Explodesound name array.
 */
using System;

[Serializable]
public class ConfigItemBulletLine : ConfigItemLine
{
    public float DamageMaxR;
    public float DamageMinR;
    public string ExplodeEffect;
    public string[] Explodesound;
    public int ExplodeType;
    public float FlyTime;
    public int Gravity;
    public float GroundTime;
    public bool Penetrable;
    public int Resilient;
    public float SafeDistance;
    public int ShakeID;
    public float Speed;
    public float SpeedDecay;
    public string TailEffect;
    public float TailEffectShowTime;
    public int ThrowAngle;
}
