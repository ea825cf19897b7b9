/*
 * One welfare row; Item cells read "ID,cnt;ID,cnt" by ConfigCell's rule.
 */
using System;

[Serializable]
public class ConfigEventWelfareLine
{
    public int Id;
    public int[] Condition;
    public ItemInfo[] Item;
    public int Sign;
    public int Times;
}
