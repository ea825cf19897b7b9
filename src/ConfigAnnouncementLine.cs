/*
 * One announcement row: an int ID, a Name and its Content text.
 */
using System;

[Serializable]
public class ConfigAnnouncementLine
{
    public int ID;
    public string Content;
    public string Name;
}
