/*
 * Serializable level row with Soul and Halo values, a Skills id array and a Tip string.
 */
using System;

/// <summary>
/// 等级配置行
/// </summary>
[Serializable]
public class CongigTeamHeroLevelLine
{
    public int Level;
    public int Soul;
    public int Halo;
    public int[] Skills;
    public String Tip;
}
