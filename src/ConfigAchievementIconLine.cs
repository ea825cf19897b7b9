/*
 * One icon row pairing an int ID with a Name string.
 */
using System;

[Serializable]
public class ConfigAchievementIconLine
{
    public int ID;
    public string Name;
}
