/*
 * Serializable data row: public fields only, with no validation.
 */
using System;

[Serializable]
public class TDCorpsLotteryBox
{
    public int ID;
    public int CorpsLevel;
    public int Tribute;
}
