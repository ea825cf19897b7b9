/*
 * Serializable data row of plain public fields. Nothing here validates them, so flags such as
 * Display, DisplayInIOS and Sell hold whatever the data gives.
 */
using System;

[Serializable]
public class TDRecharge
{
    public int ID;
    public int AdditionalDiamond;
    public string AppStoreId;
    public int Associator;
    public bool Display;
    public bool DisplayInIOS;
    public int FirstbuyAdd;
    public int GiftBagId;
    public float Guarantee;
    public string HeadTitle;
    public string Icon;
    public string Name;
    public string PlatformCost;
    public int Recommend;
    public bool Sell;
    public string Tag;
}
