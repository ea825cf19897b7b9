/*
 * Serializable row for ConfigHalo: an int ID and an Effect string.
 */
using System;

[Serializable]
public class ConfigHaloLine
{
    public int ID;
    public string Effect;
}
