/*
 * Serializable row for ConfigNewLottery: an int ItemId array with weight, grade and limit ints.
 */
using System;

[Serializable]
public class ConfigNewLotteryLine
{
    public int ID;
    public int HighGrade;
    public int IsLimit;
    public int[] ItemId;
    public int ShowWeight;
    public int Type;
}
