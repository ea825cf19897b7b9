/*
 * Serializable row for ConfigMission: count, event and type ints plus description, icon and reward
 * text.
 */
using System;

[Serializable]
public class ConfigMissionLine
{
    public int ID;
    public int Count;
    public string Desc;
    public int EVENT;
    public string GoSystem;
    public string Icon;
    public string RewardId;
    public int Type;
}
