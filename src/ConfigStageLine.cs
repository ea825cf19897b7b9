/*
 * Serializable stage row: StageId, reward ids as strings, IsHard and a Vector2 Pos.
 */
using System;
using UnityEngine;

[Serializable]
public class ConfigStageLine
{
    public int StageId;
    public string FirstRewardID;
    public bool IsHard;
    public Vector2 Pos;
    public string RewardID;
}
