/*
 * Serializable data row with two ints, ID and ReviveCoinCure.
 */
using System;

[Serializable]
public class ConfigRobotLine
{
    public int ID;
    public int ReviveCoinCure;
}
