/*
 * Serializable row for ConfigMemberPrivilege: an ID plus six int amounts.
 */
using System;

[Serializable]
public class ConfigMemberPrivilegeLine
{
    public int ID;
    public int Coin;
    public int Diamond;
    public int Exp;
    public int MaxTrain;
    public int Medal;
    public int TrainHour;
}
