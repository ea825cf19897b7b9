/*
 * Serializable survival stage row: map, level, role name and icon, and an int RoundList.
 */
using System;

[Serializable]
public class ConfigSurvivalStageLine
{
    public int Id;
    public string HeadIcon;
    public int Level;
    public int MapId;
    public string RoleName;
    public int[] RoundList;
    public string Type;
}
