/*
 * One cost row: the coin amounts for buyback and unequip at each Quality.
 */
using System;

[Serializable]
public class ConfigAccessoryCostLine
{
    public int Quality;
    public int BuybackCoin;
    public int UnequipCoin;
}
