/*
 * Serializable title row: Title and Name strings plus an icon name array.
 */
using System;

[Serializable]
public class ConfigTitleLine
{
    public string Title;
    public string[] icon;
    public string Name;
}
