/*
 * Serializable data row of plain public fields, with no checks.
 */
using System;

[Serializable]
public class TDCorpsLottery
{
    public int ID;
    public string Icon;
    public string ItemName;
    public string RewardId;
    public string Type;
}
