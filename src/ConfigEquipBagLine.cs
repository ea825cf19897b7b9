/*
 * One bag row: a Price in the given EnumMoneyType per ID.
 */
using System;

[Serializable]
public class ConfigEquipBagLine
{
    public int ID;
    public EnumMoneyType MoneyType;
    public int Price;
}
