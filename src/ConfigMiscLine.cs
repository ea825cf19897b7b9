/*
 * Serializable keyed row carrying both an int and a string value.
 */
using System;

[Serializable]
public class ConfigMiscLine
{
    public string Key;
    public int ValueInt;
    public string ValueStr;
}
