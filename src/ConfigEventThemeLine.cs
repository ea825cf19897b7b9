/*
 * One theme row; EventList holds int ids written "1;2" in cells.
 */
using System;

[Serializable]
public class ConfigEventThemeLine
{
    public int Id;
    public string AdvertPic;
    public string EndTime;
    public string EndTimeDec;
    public int[] EventList;
    public string PageType;
}
