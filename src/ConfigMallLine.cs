/*
 * Serializable mall row: item id, an ItemMallPrice array, money type, discount, purchase limits,
 * unlock levels, sort indexes, and int start and end times for the discount, hot and sale periods.
 */
using System;

[Serializable]
public class ConfigMallLine
{
    public string Lang;
    public int ID;
    public float Discount;
    public int DiscountEndTime;
    public int DiscountStartTime;
    public int HotEndTime;
    public int HotStartTime;
    public int ItemId;
    public int LimitAmount;
    public int LimitTime;
    public EnumMoneyType MoneyType;
    public string Name;
    public int NormalIndex;
    public ItemMallPrice[] Price;
    public int SaleEndTime;
    public int SaleStartTime;
    public int ShopType;
    public string SubType;
    public int TopIndex;
    public string Type;
    public int UnlockLevel;
    public int UnlockVipLevel;
}
