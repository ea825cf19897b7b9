/*
 * Serializable row holding a single string array, ModeGroup.
 */
using System;

[Serializable]
public class ConfigJokeModeGroupLine
{
    public string[] ModeGroup;
}
