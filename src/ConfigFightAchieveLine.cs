/*
 * One row per kill Type: KillNum, Effect and Sound with priorities.
 */
using System;

[Serializable]
public class ConfigFightAchieveLine
{
    public string Type;
    public string Effect;
    public int EffectPriority;
    public int KillNum;
    public string Sound;
    public int SoundPriority;
}
