using System;

/// <summary>A legion level: the activeness it starts at, its shown name and how many corps it can hold.</summary>
[Serializable]
public class ConfigLegionLevelLine
{
    public int Level;
    public int Activeness;
    public string Disp;
    public int MaxCorps;
}
