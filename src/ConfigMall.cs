using System.Collections.Generic;

public class ConfigMall : ConfigBase<ConfigMallLine>
{
    private ConfigMall()
        : base("ID")
    {
    }

    /// <summary>
    /// The lines whose language is supported, in table order.
    /// </summary>
    public ConfigMallLine[] GetMallLineByLang()
    {
        List<ConfigMallLine> list = new List<ConfigMallLine>();
        for (int i = 0; i < m_dataArr.Length; i++)
        {
            if (Util.isLangSupported(m_dataArr[i].Lang))
                list.Add(m_dataArr[i]);
        }
        return list.ToArray();
    }

    /// <summary>
    /// The first line of a supported language selling itemId in the shop of that ShopType; a
    /// shopType below 0 takes any shop. Null when there is none.
    /// </summary>
    public ConfigMallLine GetMallLine(int itemId, int shopType = 0)
    {
        for (int i = 0; i < m_dataArr.Length; i++)
        {
            ConfigMallLine line = m_dataArr[i];
            if (line.ItemId == itemId && (shopType < 0 || line.ShopType == shopType) && Util.isLangSupported(line.Lang))
                return line;
        }
        return null;
    }
}
