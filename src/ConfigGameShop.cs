using System.Collections.Generic;

/// <summary>
/// The in-battle shop of each rule; Type groups the goods (1 ammo refill, 3 buffs, ...) and Param
/// is what a good gives (a buff ID, a refill time).
/// </summary>
public class ConfigGameShop : ConfigBase<ConfigGameShopLine>
{
    private ConfigGameShop()
        : base("ShopId")
    {
    }

    /// <summary>
    /// The first good of that type in the rule's shop; -1 when there is none.
    /// </summary>
    public int GetGameShopId(string rule, int type)
    {
        for (int i = 0; i < m_dataArr.Length; i++)
        {
            if (m_dataArr[i].GameRule == rule && m_dataArr[i].Type == type)
                return m_dataArr[i].ShopId;
        }
        return -1;
    }

    /// <summary>
    /// The good of that type whose Param is param; -1 when there is none.
    /// </summary>
    public int GetGameShopIdByParam(string rule, int type, int param)
    {
        for (int i = 0; i < m_dataArr.Length; i++)
        {
            ConfigGameShopLine line = m_dataArr[i];
            if (line.GameRule == rule && line.Type == type && line.Param == param)
                return line.ShopId;
        }
        return -1;
    }

    /// <summary>
    /// The goods of that type in table order; param 0 takes every Param, another value only that one.
    /// </summary>
    public List<ConfigGameShopLine> GetGameShopList(string rule, int type, int param)
    {
        List<ConfigGameShopLine> list = new List<ConfigGameShopLine>();
        for (int i = 0; i < m_dataArr.Length; i++)
        {
            ConfigGameShopLine line = m_dataArr[i];
            if (line.GameRule == rule && line.Type == type && (param == 0 || line.Param == param))
                list.Add(line);
        }
        return list;
    }
}
