using System;

/// <summary>A mode of the quick start: the game rule, under a ConfigQuickStartType.</summary>
[Serializable]
public class ConfigQuickStartListLine
{
    public int Id;
    public int Type;
    public string Rule;
}
