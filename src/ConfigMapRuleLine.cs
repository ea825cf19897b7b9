/*
 * Serializable per-map, per-rule row: jump heights, overtime, a CanJump2Camps int array, and
 * UseSpring and UseStrongPoint ints.
 */
using System;

[Serializable]
public class ConfigMapRuleLine
{
    public int MapId;
    public string GameRule;
    public int[] CanJump2Camps;
    public float Jump2MaxHeight;
    public float JumpMaxHeight;
    public float Overtime;
    public int UseSpring;
    public int UseStrongPoint;
}
