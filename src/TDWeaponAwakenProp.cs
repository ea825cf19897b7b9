using System;

[Serializable]
public class TDWeaponAwakenProp
{
    public int Id;
    public string Param;
    /// <summary>
    /// What the prop changes on the weapon (WeaponBase.SetAwakenInfo): "skill" or "revive_skill"
    /// (Param "skillId" or "skillId,pos"), "fire_line_color" (Param "r,g,b" on 0-255),
    /// "fire_effect" (Param the effect name).
    /// </summary>
    public string Type;
}
