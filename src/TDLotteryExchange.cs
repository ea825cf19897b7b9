/*
 * Serializable data row: public fields only, with no logic.
 */
using System;

[Serializable]
public class TDLotteryExchange
{
    public int ID;
    public int ExchangePoints;
    public int ITEM;
}
