/// <summary>
/// Depot entries made on the client for balances the server keeps on the role: the event coin 002 as
/// a stack of its money item, so item views count it like any item.
/// </summary>
public static class FakeItem
{
    private const int FAKE_UID_EVENTCOIN_002 = -2;

    private static readonly p_item s_eventCoin002 = new p_item { uid = FAKE_UID_EVENTCOIN_002 };

    public static p_item EVENTCOIN_002
    {
        get
        {
            if (s_eventCoin002.item_id == 0)
            {
                s_eventCoin002.item_id = FindMoneyItemId(EnumMoneyType.EVENTCOIN_002);
            }
            return s_eventCoin002;
        }
    }

    /// <summary>
    /// The money item whose subtype is the currency's name; 0 while the item table is not loaded.
    /// </summary>
    private static int FindMoneyItemId(EnumMoneyType moneyType)
    {
        ConfigItemOther config = ConfigManager.GetConfig<ConfigItemOther>();
        if (config == null)
        {
            return 0;
        }
        string name = moneyType.ToString();
        foreach (ConfigItemOtherLine line in config.m_dataArr)
        {
            if (line != null && line.Type == GameConst.ITEM_TYPE_MONEY && string.Equals(line.SubType, name, System.StringComparison.OrdinalIgnoreCase))
            {
                return line.ID;
            }
        }
        return 0;
    }
}
