/*
 * One row of an ID and Type with Content and Sound texts.
 */
using System;

[Serializable]
public class ConfigFightDirectionLine
{
    public int ID;
    public int Type;
    public string Content;
    public string Sound;
}
