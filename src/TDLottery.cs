using System;

[Serializable]
public class TDLottery
{
    public ItemInfo[] Items;
    public int StartTime;
    public int EndTime;
    public int ID;
    public int IsRarity;
    public string ItemName;

    /// <summary>
    /// The first item of the card; null when the card has none.
    /// </summary>
    public CDItemData GetMainItem()
    {
        if (Items == null || Items.Length == 0)
            return null;
        CDItemData data = new CDItemData(Items[0].ID);
        data.sdata.item_cnt = Items[0].cnt;
        return data;
    }

    /// <summary>
    /// StartTime and EndTime are timestamps, both ends included; 0 leaves that end open.
    /// </summary>
    public bool InTime(int timeStamp)
    {
        return (StartTime == 0 || timeStamp >= StartTime) && (EndTime == 0 || timeStamp <= EndTime);
    }
}
