/*
 * Serializable lottery cost row: count, type, an int Cost array, discount values and an ItemInfo
 * array.
 */
using System;

[Serializable]
public class ConfigNewLotteryCostLine
{
    public int Count;
    public string Type;
    public int[] Cost;
    public int DiscountCost;
    public int DiscountTime;
    public string DiscountTimeRange;
    public ItemInfo[] Items;
}
