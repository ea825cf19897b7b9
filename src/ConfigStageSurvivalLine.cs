/*
 * Serializable survival stage row: StageId, DescStyle, MissionName and a Vector2 Pos.
 */
using System;
using UnityEngine;

[Serializable]
public class ConfigStageSurvivalLine
{
    public int StageId;
    public int DescStyle;
    public string MissionName;
    public Vector2 Pos;
}
