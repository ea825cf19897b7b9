/*
 * Serializable row for ConfigMaterial: effect and sound names with their times and ranges for
 * explosions, hits, the OP hit effect and knife hits.
 */
using System;

[Serializable]
public class ConfigMaterialLine
{
    public int ID;
    public string ExpEffect;
    public int ExpEffectTime;
    public string HitEffect;
    public float HitEffectMax;
    public float HitEffectMin;
    public string HitEffectOP;
    public int HitEffectRange;
    public float HitEffectTime;
    public string HitSound;
    public string KnifeEffect;
    public float KnifeEffectTime;
    public string KnifeHitSound;
}
