/*
 * Serializable shop data row: a GameRule string and four int values.
 */
using System;

[Serializable]
public class ConfigGameShopLine
{
    public string GameRule;
    public int ShopId;
    public int Costs;
    public int Param;
    public int Type;
}
