/*
 * One event row; Params and Welfare are arrays written "a;b" in cells.
 */
using System;

[Serializable]
public class ConfigEventLine
{
    public int EventId;
    public string[] Params;
    public int[] Welfare;
}
