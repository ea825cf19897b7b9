/*
 * Serializable tips row: ID, an int Level array and a Type string.
 */
using System;

[Serializable]
public class ConfigTipsLine
{
    public int ID;
    public int[] Level;
    public string Type;
}
