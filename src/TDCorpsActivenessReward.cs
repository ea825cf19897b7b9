/*
 * Serializable data row: public fields only, with no logic.
 */
using System;

[Serializable]
public class TDCorpsActivenessReward
{
    public int ID;
    public int Activeness;
    public string Reward;
}
