/*
 * One title row; FromTitle and ToTitle are string arrays written "a;b".
 */
using System;

[Serializable]
public class ConfigFamilyTitleLine
{
    public int ID;
    public string[] FromTitle;
    public string Name;
    public string[] ToTitle;
}
