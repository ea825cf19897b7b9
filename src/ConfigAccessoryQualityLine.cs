/*
 * One accessory quality row: a string ID and an int AddType.
 */
using System;

[Serializable]
public class ConfigAccessoryQualityLine
{
    public string ID;
    public int AddType;
}
