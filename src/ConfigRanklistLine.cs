/*
 * Serializable rank list row: names, long and short info text, and a Special int.
 */
using System;

[Serializable]
public class ConfigRanklistLine
{
    public string Name;
    public string DataName;
    public string LongInfo;
    public string ShortInfo;
    public int Special;
}
