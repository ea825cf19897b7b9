/*
 * One exchange row; Item is an ItemInfo array written "ID,cnt;ID,cnt".
 */
using System;

[Serializable]
public class ConfigExchangeLine
{
    public int Id;
    public int Condition;
    public string ExchangeIcon;
    public ItemInfo[] Item;
    public int Times;
    public int Type;
}
