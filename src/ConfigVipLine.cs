/*
 * Serializable row giving one VIP ID its AccDiamonds threshold, weekly gifts, cosmetic ids and a
 * description.
 */
using System;

[Serializable]
public class ConfigVipLine
{
    public int ID;
    public int AccDiamonds;
    public int WeeklyGifts;
    public int MissionType;
    public int AntiKick;
    public int Face;
    public int ChatBg;
    public int HeadBg;
    public int RoomColor;
    public string Desc;
}
