/*
 * One achievement row: an int ID plus one string id field.
 */
using System;

[Serializable]
public class ConfigAchievementLine
{
    public int ID;
    public string GoogleAchieveId;
}
