/*
 * Serializable row for ConfigMonthlySignIn: ID, Reward text and a VipDoubleIcon name.
 */
using System;

[Serializable]
public class ConfigMonthlySignInLine
{
    public int ID;
    public string Reward;
    public string VipDoubleIcon;
}
