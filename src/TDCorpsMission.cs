/*
 * Serializable data row of plain public fields, with no logic.
 */
using System;

[Serializable]
public class TDCorpsMission
{
    public int ID;
    public int CorpsCoin;
    public string Desc;
}
