/*
 * Serializable map row for ConfigMapList with a string MapId; isCanUse decides from GameRules
 * whether a given game rule may use the map.
 */
using System;
using UnityEngine;

[Serializable]
public class ConfigMapListLine
{
    public string[] GameRules;
    public string MapId;
    public float BurstDistance;
    public int[] Hide_time;
    public bool HideInUserDefine;
    public string LightProbe;
    public string MapName;
    public int OwTarget;
    public bool PackageOutside;
    public float[] PitchRange;
    public Vector3 SightPos;
    public Vector3 SightRot;
    public string StrongPointDistance;
    public string StrongPointEffect;

    /// <summary>
    /// A map with no rule list takes every rule.
    /// </summary>
    public bool isCanUse(string rule)
    {
        // Example: GameRules {"A", "B"} allows "B" but not "a" or "C", since matching is exact; a
        // null or empty list allows any rule, even null.
        return GameRules == null || GameRules.Length == 0 || Array.IndexOf(GameRules, rule) != -1;
    }
}
