/*
 * Serializable data row of plain public fields. Nothing here checks the score bounds.
 */
using System;

[Serializable]
public class TDScoreTitle
{
    public int ID;
    public string BatteRoom8v8Bg;
    public string BatteRoomBg;
    public string BatteSettleBg;
    public string IconKey;
    public int Level;
    public string Name;
    public int range;
    public string RankRoomBG;
    public int ScoreLower;
}
