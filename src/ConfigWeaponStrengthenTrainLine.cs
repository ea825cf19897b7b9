/*
 * Serializable row for ConfigWeaponStrengthenTrain: Coin, Diamond, Medal, NeedItem, Exp, Ratio,
 * ReqVip and Time values.
 */
using System;

[Serializable]
public class ConfigWeaponStrengthenTrainLine
{
    public int ID;
    public int Coin;
    public int Diamond;
    public int Exp;
    public int Medal;
    public int NeedItem;
    public float Ratio;
    public int ReqVip;
    public int Time;
}
