/// <summary>
/// An item as the item renders show it: the depot record (sdata), its config line (info), and what the
/// panel attaches (extend, selected, overrideName). Id 0 stands for an empty slot, -1 for a locked one.
/// </summary>
public class CDItemData
{
    public p_item sdata;
    public ConfigItemLine info;
    public object extend;
    public bool selected;
    public string overrideName;

    public CDItemData(int itemId)
    {
        sdata = new p_item();
        UpdateData(itemId, 0, 0);
    }

    public CDItemData(p_item item)
    {
        sdata = item ?? new p_item();
        info = sdata.item_id > 0 ? ItemDataManager.GetItem(sdata.item_id) : null;
    }

    public void UpdateData(int itemId, int count, int timeLimit)
    {
        sdata.item_id = itemId;
        sdata.item_cnt = count;
        sdata.time_limit = (uint)timeLimit;
        info = itemId > 0 ? ItemDataManager.GetItem(itemId) : null;
    }

    /// <summary>
    /// The item's rarity; an accessory whose line gives none is rated by the number of properties it rolled.
    /// </summary>
    public int GetQuality()
    {
        if (info == null)
        {
            return 0;
        }
        if (info.RareType > 0 || !(info is ConfigItemAccessoriesLine) || sdata.accessory_values == null)
        {
            return info.RareType;
        }
        int quality = 0;
        for (int i = 0; i < sdata.accessory_values.Length; i++)
        {
            if (sdata.accessory_values[i] != 0)
            {
                quality++;
            }
        }
        return quality;
    }
}
