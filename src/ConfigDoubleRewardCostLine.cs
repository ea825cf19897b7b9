/*
 * One row pairing a Times count with a Diamond amount.
 */
using System;

[Serializable]
public class ConfigDoubleRewardCostLine
{
    public int Diamond;
    public int Times;
}
