using System;

[Serializable]
public class ConfigQuickStartListLine
{
    public int Id;
}
