/*
 * Serializable row for ConfigLocalPush: title and content, month, day, hour and minute as strings,
 * and isActive and type ints.
 */
using System;

[Serializable]
public class ConfigLocalPushLine
{
    public int ID;
    public string content;
    public string day;
    public string hour;
    public int isActive;
    public string minute;
    public string month;
    public string title;
    public int type;
}
